/*
 * Sets the invariant culture on the startup thread, then scans the command-line arguments for
 * "-helpdir" followed by an existing directory, which becomes the help page directory with a
 * trailing backslash appended.
 */
using Reggae.Models.MyRegistry;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
namespace Reggae
{
	public partial class App:Application
	{
		public static RegistryManager RegistryManager { get; } = new RegistryManager();

		public App()
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			var args = Environment.GetCommandLineArgs();
			for(var i = 0; i<args.Length; i++)
			{
				if(args[i]=="-helpdir")
				{
					if(i+1<args.Length)
					{
						string path = args[i+1];
						if(Directory.Exists(path))
							Models.ImportExports.IOSettings.HtmlPagesDirectory = path+"\\";
					}
					// Skips the value after the flag so it is not scanned again as an argument;
					// this also happens when the directory does not exist.
					i++;
				}
			}
		}
	}
}
