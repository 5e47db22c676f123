/*
 * Opens the dialog when started without arguments; otherwise it loads the defaults file silently
 * and runs -force or -init, with args[1] as the directory prefix.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Runtime;

namespace C123Defs
{
	class ApplicationStartup
	{

		[STAThread]
		static void Main(string[] args)
		{
			// With en-US, doubles are parsed and written with a dot.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			if (args.Length == 0)
				new FormMain().ShowDialog();
			else
			{
				C123Execute pExecute = new C123Execute(new COutputBase());

				if (args.Length >= 2)
					pExecute.SetTargetPath(args[1]);

				if (!pExecute.LoadFile())
					return;

				if (args[0] == "-force")
					pExecute.Force();
				else if (args[0] == "-init")
					pExecute.Init();
			}

				
		}
	}
}
