/*
 * COM-visible entry point that opens the section option dialogs modally and reports whether the
 * user confirmed with OK. Each Execute method switches the calling thread to en-US culture, builds
 * a fresh C123SECTOPT for its section type and hands it to the dialog's Initialize before
 * ShowDialog; the culture stays changed after the call returns.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace OBDEREL
{
	
	[ComVisible(true)]
	[Guid("8889A78B-0E2D-4CEB-BCC7-1306DEDC74CD")]
	public class Co123GUI : ICo123GUI
	{
		/// <summary>
		/// Written by ExecuteSectDialog and read right after it by the longitudinal and
		/// cross-section callers.
		/// </summary>
		private DialogResult result;
		
		public Co123GUI()
		{
		}
		
		public bool Execute123LSOPT()
		{
			//statt: frmLSOPT.ShowDialog
			
			ExecuteSectDialog(C123SECTOPT.ESectType.eLSect);
			
			return result == DialogResult.OK;
		}
		
		public bool Execute123QSOPT()
		{
			//statt: frmQSOPT.ShowDialog
			
			ExecuteSectDialog(C123SECTOPT.ESectType.eQSect);
			
			return result == DialogResult.OK;
		}
		
		public bool Execute123QSELLING()
		{
			//element drchfhrung im quer
			
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			C123SECTOPT tC123SectOpt = new C123SECTOPT(C123SECTOPT.ESectType.eQSElling);
			
			//dlg123QSElling of type Windows Forms
			var tViewAsElling = new dlg123QSElling();
			tViewAsElling.Initialize(ref tC123SectOpt);
			
			DialogResult dialogResult = tViewAsElling.ShowDialog();
			
			return dialogResult == DialogResult.OK;
		}
		
		void ExecuteSectDialog(C123SECTOPT.ESectType eType)
		{
			//hilfsroutine
			
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			C123SECTOPT tC123SectOpt = new C123SECTOPT(eType);
			
			//dlgSectOpt of type Windows Forms
			var frm = new dlgSectOpt();
			frm.Initialize(ref tC123SectOpt);
			
			result = frm.ShowDialog();
		}
		
		public bool Execute123AXOPT()
		{
			// Shows no dialog and always reports false.
			bool functionReturnValue = false;
			
			return functionReturnValue;
		}
	}
}
