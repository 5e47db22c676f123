/*
 * Drives the installation. The constructor scans HKLM at once for AutoCAD, AutoCAD LT and
 * Bricscad, including the Wow6432Node Bricscad key on 64-bit systems. It keeps each product whose
 * BuildProductInfos succeeds, together with its profiles. Execute then runs the steps in order:
 * shortcuts, profile menu entries, support-file rewriting, block paths, the install-path step, and
 * .NET and ARX autoload entries. Most steps loop over every product and profile, and each step's
 * success flag is ANDed into the overall result. Progress and errors are written through the
 * IOutput given to the constructor.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace _TALNORIO_Setup
{
    /// <summary>
    /// Installer für TALNORIO.
    /// </summary>
    public class C123Install
    {
        /// <summary>
        /// Product kinds to search for. eBricscadx64 selects the Wow6432Node Bricscad key, and
        /// products found there are still flagged as Bricscad.
        /// </summary>
        public enum EAcadType
        {
            eAcadFull,
            eAcadLT,
            eBricscad,
            eBricscadx64,
            eUnknown
        }

        /// <summary>
        /// Batch file that RegisterCOM runs from the application folder.
        /// </summary>
        private const String register = "register_8.bat";
        private const String unregister = "unregister_8.bat";
        /// <summary>
        /// Object for output-operations
        /// </summary>
        private IOutput _pOutput;
        /// <summary>
        /// Collection of all installed AutoCADs
        /// </summary>
        private ArrayList _aAllVersions;

        /// <summary>
        /// Initialise new TALNORIO-Installer
        /// </summary>
        /// <param name="pOutput"></param>
        public C123Install(IOutput pOutput)
        {
            _pOutput = pOutput;
            _aAllVersions = new ArrayList();
            // Detection runs in the constructor, so AcadVersions is filled as soon as the
            // installer exists. The output object must already work, because detection logs
            // through it.
            DetectAcad();
        }

        // schreibt die OCX/DLL-Dateien ins System und führt regsrv32 aus  
        public void RegisterCOM()
        {
            // Runs the register batch file from the application's base folder and waits at most 20
            // seconds for it; a message box is shown if it cannot be started.
            String sCurrDir = Assembly.GetExecutingAssembly().Location;
            sCurrDir = AppContext.BaseDirectory;
            // Cuts after the last backslash so the folder ends with a separator before the file
            // name is appended.
            sCurrDir = sCurrDir.Substring(0, sCurrDir.LastIndexOf('\\') + 1);
            try
            {
                using (Process proc = Process.Start(sCurrDir + register))
                {
                    proc.WaitForExit(20000);
                }
            }
            catch
            {
                MessageBox.Show("Unable to run register_8.bat . ");
            }
        }


        /// <summary>
        /// Collection of all installed AutoCADs
        /// </summary>
        public ArrayList AcadVersions
        {
            get
            {
                return _aAllVersions;
            }
        }

        /// <summary>
        /// Object for output-operations
        /// </summary>
        public IOutput Output
        {
            get
            {
                return _pOutput;
            }
        }

        /// <summary>
        /// Opens the HKLM root for the given kind. Each subkey is treated as a version (such as
        /// "R24.0") and each of its subkeys as a current version, giving one AcadProduct per pair.
        /// sPathRegValueName tells BuildProductInfos which value holds the install folder.
        /// </summary>
        private void DetectAcadByType(EAcadType eAcadType)
        {
            RegistryKey Acad = null;
            String sPathRegValueName = null;
            if(eAcadType == EAcadType.eAcadFull)
            {
                Acad = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Autodesk\\AutoCAD");
                sPathRegValueName = "AcadLocation";
            }
            else if (eAcadType == EAcadType.eAcadLT)
            {
                Acad = Registry.LocalMachine.OpenSubKey("Software\\Autodesk\\AutoCAD LT");
                sPathRegValueName = "Location";
            }
            else if (eAcadType == EAcadType.eBricscad)
            {
                Acad = Registry.LocalMachine.OpenSubKey(Constants.sRegPath_HKLM_Bricscad);
                sPathRegValueName = "InstallDir";
            }
            else if (eAcadType == EAcadType.eBricscadx64)
            {
                Acad = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Bricsys\\Bricscad");
                sPathRegValueName = "InstallDir";
            }
            // If the root key is missing, the kind is not installed and nothing is added.
            if (Acad == null || Acad.GetSubKeyNames() == null)
            {
                return;
            }

            // Versionen untersuchen
            foreach (String sVersionName in Acad.GetSubKeyNames())
            {
                _pOutput.Write("Untersuche AutoCAD Version " + sVersionName, true);
                if (Acad.OpenSubKey(sVersionName).GetSubKeyNames() != null)
                {
                    // Aktuelle Versionen untersuchen
                    foreach (String sCurVersionName in Acad.OpenSubKey(sVersionName).GetSubKeyNames())
                    {
                        _pOutput.Write("Untersuche aktuelle Version " + sCurVersionName, true);
                        AcadProduct pVersion = new AcadProduct(this);
                        if (pVersion != null)
                        {
                            // The flags are set before BuildProductInfos, because its checks and
                            // the code it derives depend on them.
                            pVersion.IsLT = eAcadType == EAcadType.eAcadLT;
                            pVersion.IsBricscad = eAcadType == EAcadType.eBricscad || eAcadType == EAcadType.eBricscadx64;

                            // Only products that pass the checks are kept; rejected ones leave no
                            // trace apart from the log lines above.
                            if (pVersion.BuildProductInfos(Acad, sCurVersionName, sVersionName, sPathRegValueName))
                            {
                                _aAllVersions.Add(pVersion);
                            }
                        }
                    }
                }
            }
        }

        private ArrayList DetectAcad()
        {
            DetectAcadByType(EAcadType.eAcadFull);
            DetectAcadByType(EAcadType.eAcadLT);
            DetectAcadByType(EAcadType.eBricscad);
            // The Wow6432Node Bricscad key is searched only on 64-bit Windows.
            if (Environment.Is64BitOperatingSystem == true)
            {
                DetectAcadByType(EAcadType.eBricscadx64);
            }

            return _aAllVersions;
        }

        /// <summary>
        /// Reports whether a fixed HKLM software key exists; in this code only the LT tooltip
        /// warning uses it.
        /// </summary>
        public Boolean IsLTExtenderInstalled()
        {
            return Registry.LocalMachine.OpenSubKey("SOFTWARE\\TM-CAD Engineering") != null;
        }

        /// <summary>
        /// Each step is called in its own statement before the flags are combined, so a failing
        /// step does not stop the later ones.
        /// </summary>
        public Boolean Execute()
        {
            Boolean bLinks = CreateShortCuts();
            Boolean bProfil = MakeAcadProfileEntry();
            Boolean bRXFiles = true;
            Boolean bSupport = ReplaceInSupportFile();
            Boolean bPath = MakeBlockPathEntry();
            Boolean bInstallPath = MakeRegInstallPath();
            Boolean bAutoloadNet = AutomaticLoadNetModules();
            Boolean bAutoloadRx = AutomaticLoadRXModules();
            return bLinks && bProfil && bRXFiles && bSupport && bPath && bInstallPath && bProfil && bAutoloadNet && bAutoloadRx;
        }

        /// <summary>
        /// Calls the .NET autoload writer for every profile. With &amp;= the result stays true only
        /// if all profiles succeed, and unchecked profiles count as success.
        /// </summary>
        private Boolean AutomaticLoadNetModules()
        {
            Boolean bRetVal = true;

            foreach (AcadProduct pVersion in _aAllVersions)
            {
                foreach (AcadProfile pProfile in pVersion.Profiles)
                {
                    bRetVal &= pProfile.WriteAutoloadNETToProfile();
                }
            }

            return bRetVal;

        }

        private Boolean AutomaticLoadRXModules()
        {
            Boolean bRetVal = true;

            foreach (AcadProduct pVersion in _aAllVersions)
            {
                foreach (AcadProfile pProfile in pVersion.Profiles)
                {
                    bRetVal &= pProfile.WriteAutoloadObjectRXToProfile();
                }
            }

            return bRetVal;

        }

        /// <summary>
        /// Erstellt die TALNORIO-Verknüpfungen
        /// </summary>
        private Boolean CreateShortCuts()
        {
            Boolean bRetVal = true;

            // Pro Produkt und pro Profil wird eine Verknüpfung erstellt
            foreach (AcadProduct pVersion in _aAllVersions)
            {
                foreach (AcadProfile pProfile in pVersion.Profiles)
                {
                    bRetVal &= pProfile.CreateShortcut();
                }
            }
            // The Reggae shortcut is created once, after all profile shortcuts, and its result
            // does not affect the return value.
            AcadProfile.CreateReggaeShortcut();
            return bRetVal;
        }

        /// <summary>
        /// Erstellt die ARX-Dateien
        /// </summary>
        private Boolean CreateRXFiles()
        {
            // Writes one ACAD.rx per release, R18 to R21, listing each .arx file in the ARX folder
            // whose name contains that release (for example "*R19*.arx"). A missing ARX folder
            // fails the whole step.
            Boolean bRetVal = true;

            // Sicherstellen das die Dateien present sind
            if (Directory.Exists(Constants.sInstall_ARXFilePath))
            {
                String[] files18 = Directory.GetFiles(Constants.sInstall_ARXFilePath, "*R18*.arx");
                String[] files19 = Directory.GetFiles(Constants.sInstall_ARXFilePath, "*R19*.arx");
                String[] files20 = Directory.GetFiles(Constants.sInstall_ARXFilePath, "*R20*.arx");
                String[] files21 = Directory.GetFiles(Constants.sInstall_ARXFilePath, "*R21*.arx");

                // Wir erstellen jetzt die Dateien
                bRetVal &= CreateRXFile("R18", files18);
                bRetVal &= CreateRXFile("R19", files19);
                bRetVal &= CreateRXFile("R20", files20);
                bRetVal &= CreateRXFile("R21", files21);
            }
            else
            {
                bRetVal = false;
                _pOutput.Write("ACAD.RX-Dateien konnten nicht erstellt werden: Ordner nicht vorhanden");
            }
            // Und melden unseren Erfolg
            if (bRetVal)
            {
                _pOutput.Write("ACAD.RX-Dateien wurden erstellt.");
            }

            return bRetVal;
        }

        /// <summary>
        /// Writes the given paths, one per line, to ACAD.rx in the version's subfolder of the ARX
        /// folder and overwrites any earlier file. A null argument is logged and returns false.
        /// </summary>
        private Boolean CreateRXFile(String version, String[] files)
        {
            if (files == null || version == null)
            {
                _pOutput.Write("CreateRXFile(string version, string[] files) have a null parameter", true);
                return false;
            }
            // bRetVal becomes true once the list has been written; an exception from the writer
            // propagates instead of returning false.
            Boolean bRetVal = false;
            // Das Directory muss bestehen
            if (Directory.Exists(Constants.sInstall_ARXFilePath + "0\\" + version))
            {
                // schreiben
                using (StreamWriter stream = new StreamWriter(Constants.sInstall_ARXFilePath + "\\" + version + "\\ACAD.rx"))
                {
                    foreach (String file in files)
                    {
                        stream.WriteLine(file);
                    }
                    bRetVal = true;
                }
            }
            else
            {
                Directory.CreateDirectory(Constants.sInstall_ARXFilePath + "\\" + version);
                // schreiben
                using (StreamWriter stream = new StreamWriter(Constants.sInstall_ARXFilePath + "\\" + version + "\\ACAD.rx"))
                {
                    foreach (String file in files)
                    {
                        stream.WriteLine(file);
                    }
                    bRetVal = true;
                }
            }

            if (!bRetVal)
            {
                _pOutput.Write("Fehler beim Erstellen der Dateien für " + version + ".");
            }
            return bRetVal;
        }

        /// <summary>
        /// Ersetzt die Pfade in den Support-Dateien.
        /// </summary>
        private Boolean ReplaceInSupportFile()
        {
            // Pfade einlesen
            Boolean bFilesExist = File.Exists(Constants.sInstall_ReplaceSupportPath + "\\Support\\_talnorio.mns_")
                                  && File.Exists(Constants.sInstall_ReplaceSupportPath + "\\Support\\_talnorio.cui_");
            // Both templates must exist, or nothing is written. In each template every
            // "<!--<INSTDIR>-->" is replaced by the install path with forward slashes (C:\A\B
            // becomes C:/A/B). The result is saved under the name without the underscores, such as
            // talnorio.mns, in the system default encoding.
            if (!bFilesExist) { return false; }

            StreamReader sr = new StreamReader(Constants.sInstall_ReplaceSupportPath + "\\Support\\_talnorio.mns_", System.Text.Encoding.Default);
            string text = sr.ReadToEnd();

            // Pfad entsprechend ändern
            text = text.Replace("<!--<INSTDIR>-->", Constants.sInstall_ReplaceSupportPath.Replace("\\", "/"));

            // Neue Datei schreiben
            StreamWriter sw;
            // Passing false for append overwrites any existing output file.
            sw = new StreamWriter(Constants.sInstall_ReplaceSupportPath + "\\Support\\" + "talnorio.mns", false,
                                  System.Text.Encoding.Default);
            sw.Write(text);


            // Dateien schließen
            sr.Close();
            sw.Close();

            // CUI
            StreamReader sr2 = new StreamReader(Constants.sInstall_ReplaceSupportPath + "\\Support\\_talnorio.cui_", System.Text.Encoding.Default);
            string text2 = sr2.ReadToEnd();

            // Pfad entsprechend ändern
            text2 = text2.Replace("<!--<INSTDIR>-->", Constants.sInstall_ReplaceSupportPath.Replace("\\", "/"));

            // Neue Datei schreiben
            StreamWriter sw2;
            sw2 = new StreamWriter(Constants.sInstall_ReplaceSupportPath + "\\Support\\" + "talnorio.cui", false,
                                  System.Text.Encoding.Default);
            sw2.Write(text2);

            // Dateien schließen
            sr2.Close();
            sw2.Close();

            _pOutput.Write("Menü-Dateien wurden erfolgreich angepasst.");
            return true;
        }

        /// <summary>
        /// Erstellt die Pfade für die Blöcke.
        /// </summary>
        private Boolean MakeBlockPathEntry()
        {
            // Pfade zu den Bibliotheken auswerten
            String[] sBloecke = null;
            // Block library folder under Common Program Files. Each .dwg file in it gets a value
            // under HKCU Software\talnorio\BlockPaths, named after the file without its extension.
            String sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + Constants.sInstall_BibloPath_;
            if (Directory.Exists(sPath)) { sBloecke = Directory.GetFiles(sPath, "*.dwg"); }

            // The step fails if the folder is missing or holds no drawings.
            if (sBloecke == null || sBloecke.Length == 0)
            {
                _pOutput.Write("Keine Bibliotheks-Dateien gefunden.");
                return false;
            }


            // Pfade in Registry hinzufügen
            int nPathChanged = 0;
            Boolean bRetVal = true;
            foreach (String sBlock in sBloecke)
            {
                String sName = Path.GetFileNameWithoutExtension(sBlock);

                RegistryKey rkVersion = Registry.CurrentUser.CreateSubKey("Software\\talnorio\\BlockPaths");
                if (rkVersion != null)
                {
                    // An existing value is kept only if it points to a file that still exists.
                    // Otherwise it is set to the drawing in the library folder, so stale entries
                    // are rewritten on a rerun.
                    if (rkVersion.GetValue(sName) == null || !File.Exists((String)rkVersion.GetValue(sName)))
                    {
                        String sValue = sPath + "\\" + sName + ".dwg";
                        rkVersion.SetValue(sName, sValue);
                        ++nPathChanged;
                    }
                    else
                    {
                        _pOutput.Write("Eintrag für Block " + sBlock + " ist bereits vorhanden.", true);
                    }
                }
                else
                {
                    bRetVal = false;
                    _pOutput.Write("RegistryKey is null (Block: " + sBlock + ")", true);
                }
                rkVersion.Close();
            }

            return bRetVal;

        }
        private Boolean MakeRegInstallPath()
        {
            return true;
        }
        /// <summary>
        /// Fügt in allen Profilen neue Pfade für die Blöcke
        /// und Menüs für die Werkzeugleisten hinzu.
        /// </summary>
        private Boolean MakeAcadProfileEntry()
        {
            // Writes menu entries into every profile. Because WriteMenuToProfile returns false for
            // Bricscad, any checked Bricscad profile makes this step report failure.
            Boolean bRetVal = true;
            foreach (AcadProduct pVersion in _aAllVersions)
            {
                foreach (AcadProfile pProfile in pVersion.Profiles)
                {
                    bRetVal &= pProfile.WriteMenuToProfile();
                    

                }
            }
            return bRetVal;
        }
    }
}
