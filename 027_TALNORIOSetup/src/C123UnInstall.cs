/*
 * Removes the product's shortcuts. Uninstall only calls DeleteShortcuts. DeleteShortcuts deletes
 * the matching desktop and Start-menu files, then removes the Start-menu folder once it holds no
 * files.
 */
using System;
using System.IO;

namespace _TALNORIO_Setup
{
	public class C123UnInstall
	{
		public C123UnInstall()
		{
		}

		public void Uninstall()
		{
			this.DeleteShortcuts();
		}

		public void DeleteShortcuts()
		{
			string sDesktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory).Trim();
			string sStartMenuDir = Environment.GetFolderPath(Environment.SpecialFolder.Programs).Trim() + @"\" + Constants.sInstall_StartMenuDir;

			if (sDesktopDir == null || sStartMenuDir == null)
				return;

			//desktop
			string[] asDesktopLinks = Directory.GetFiles(sDesktopDir, "*" + Constants.s123Cad_Version + " *");
			// The space after the version in the pattern keeps names like "TALNORIO 4.01.lnk" from
			// matching.
			foreach (string sFile in asDesktopLinks)
				File.Delete(sFile);

			//start menue
			string[] asStartMenueLinks = Directory.GetFiles(sStartMenuDir, "*" + Constants.s123Cad_Version + " *");
			foreach (string sFile in asStartMenueLinks)
				File.Delete(sFile);

			// Only files are counted here. The non-recursive Directory.Delete also requires the
			// folder to contain no subdirectories.
			if (Directory.GetFiles(sStartMenuDir).Length == 0)
				Directory.Delete(sStartMenuDir);
		}
	}
}
