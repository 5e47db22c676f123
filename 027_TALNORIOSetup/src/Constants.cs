/*
 * Collects the setup's shared strings: German user texts, file names, install paths, registry key
 * paths and registry value names. Members declared static are computed once, at type
 * initialization, from Application.StartupPath, the folder of the running executable. Their paths
 * therefore follow wherever the setup is launched from. The const members are fixed at compile
 * time and copied into every place that uses them.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace _TALNORIO_Setup
{
	public class Constants
	{
		/// <summary>
		/// Besides labelling texts, this value is the name fragment the uninstaller searches
		/// shortcut file names for.
		/// </summary>
		public const string s123Cad_Version = "TALNORIO 4.0";
		public const string s123cad_file_prefix = "TALNORIO_4.0_";

		/// <summary>
		/// Because both parts are const, the version is joined in at compile time. The "\n" breaks
		/// the prompt onto a second line.
		/// </summary>
		public const string sInstall_ChooseCADText = "Bitte wählen Sie die Versionen von AutoCAD, zu denen " + s123Cad_Version + "\ninstalliert werden soll.";
		public static string sInstall_LogFilePath = Application.StartupPath + "\\install.log";

		public static string sInstall_LTExInstallPath = Application.StartupPath + "\\LT-Extender-DE_Setup.exe";
		/// <summary>
		/// The leading backslash means this is a relative piece to be appended to some base folder,
		/// not a full path.
		/// </summary>
		public static string sInstall_BibloPath_ = "\\TALNORIO Blöcke";
		public static string sInstall_ARXFilePath = Application.StartupPath;

		public const string sInstall_ReplaceSupportFile_1 = "_talnorio.mns_";
		public const string sInstall_ReplaceSupportFile_3 = "_talnorio.cui_";
		/// <summary>
		/// Backslashes on both ends let it sit directly between a base path and a file name.
		/// </summary>
		public const string sInstall_ReplaceSupportDir = "\\Support\\";
		public static string sInstall_ReplaceSupportPath = Application.StartupPath;

		public static string sInstall_IconLocation = Application.StartupPath + "\\Support\\talnorio.ico";
		public const string ReggaeExeName = "Reggae.exe";
		public const string ReggaeExeShortcut = "Reggae.lnk";
		public static string sInstall_ReggaeIconLocation = Application.StartupPath + "\\Support\\reggae_win_all.ico";

		public const string sInstall_StartMenuDir = "TALNORIO ingenieursoftware";
		public const string sInstall_Title_0 = "TALNORIO 4.0 wird jetzt an Ihr System angepasst";
		public const string sInstall_Title_1 = "Systemaktualisierung wird durchgeführt";

		public static string sInstall_NET_Autocad = Application.StartupPath + "\\Autocad.dll";
		public static string sInstall_NET_Bricscad = Application.StartupPath + "\\Bricscad_8.dll";

		public const string sRegPath_LTExtender = @"SOFTWARE\TM-CAD Engineering";
		/// <summary>
		/// Registry key names are case-insensitive, so "Software" here and "SOFTWARE" in the HKLM
		/// entries name the same subkeys.
		/// </summary>
		public const string sRegPath_FullAutoCAD = @"Software\Autodesk\AutoCAD";
		public const string sRegPath_LTAutoCAD = @"Software\Autodesk\AutoCAD LT";
		public const string sRegPath_HKLM_FullAutoCAD = @"SOFTWARE\Autodesk\AutoCAD";
		public const string sRegPath_HKLM_LTAutoCAD = @"SOFTWARE\Autodesk\AutoCAD LT";
		public static string sRegPath_HKLM_Bricscad = @"SOFTWARE\Bricsys\Bricscad";
		/// <summary>
		/// Wow6432Node is where 64-bit Windows keeps the 32-bit view of HKLM\SOFTWARE.
		/// </summary>
		public const string sRegPath_HKLM_Bricscad6432bitNode = @"SOFTWARE\Wow6432Node\Bricsys\Bricscad";
		public const string sRegPath_HKCU_ADesk_Home = @"SOFTWARE\Autodesk";
		public const string sRegPath_Block = @"Software\talnorio\BlockPaths";
		public const string sRegPath_talnoRio = @"Software\talnorio";

		public const string sRegValueName_PathFull = @"AcadLocation";
		public const string sRegValueName_PathLT = @"Location";
		public const string sRegValueName_PathBricscad = @"InstallDir";
		public const string sRegValueName_Language = @"Language";
		public const string sRegValueName_ProductName = @"ProductName";

		public const string sError_NoProfilTool = "Diese AutoCAD-Version wurde noch nicht gestartet oder wurde deinstalliert!";
		public const string sError_NoProfil = "Kein Profil vorhanden";
		public const string sError_NoAutoCAD = "Keine (geeignete) Version von AutoCAD wurde gefunden";
		public const string sError_NoLTExtender = "\nKein LT Extender installiert!";

		public const string sReplaceStr = "<!--<INSTDIR>-->";
	}
}
