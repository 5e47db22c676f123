/*
 * Represents one CAD profile as a checkable ListView row and carries out the per-profile install
 * steps. BuildText fills and checks the row. The checked state, read through GetsInstalled,
 * decides whether CreateShortcut, WriteMenuToProfile and the two autoload writers do any work;
 * unchecked rows return true at once. The writers build registry paths from the parent product's
 * Version, CurVersion and AcadCode and from this profile's Name, so BuildProductInfos must have
 * run on the product first. The Reggae shortcut and the autoload writers read the install folder
 * from the LocationDir value under HKCU Software\talnorio.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using IWshRuntimeLibrary;
using System.IO;

namespace _TALNORIO_Setup
{
    /// <summary>
    /// Represents an AutoCAD Profile.
    /// </summary>
    public class AcadProfile : ListViewItem
    {
        /// <summary>
        /// Product associated with this profile
        /// </summary>
        protected AcadProduct m_pParent;
        /// <summary>
        /// Name od the AutoCAD profile.
        /// </summary>
        private String m_sName;
        /// <summary>
        /// Infofenster-Objekt
        /// </summary>
        private ToolTip m_ToolTip;

        #region Zugriffsfunktionen

        /// <summary>
        /// Gibt den zugehörgen Produkt-Eintrag zurück.
        /// </summary>
        public AcadProduct Parent
        {
            get
            {
                return m_pParent;
            }
        }

        /// <summary>
        /// Name des AutoCAD-Profils.
        /// </summary>
        public String Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        #endregion

        /// <summary>
        /// Erstellt und initialisiert einen neuen Profil-Eintrag
        /// </summary>
        /// <param name="pParent">ACAD-Produkt zu welchem das Profil gehört.</param>
        public AcadProfile(AcadProduct pParent)
        {
            m_pParent = pParent;
        }

        /// <summary>
        /// Puts the product name in the row text and the profile name in the second column, and
        /// checks the row so the profile is installed by default. FindProfiles calls it once per
        /// profile; each further call adds another subitem.
        /// </summary>
        public virtual void BuildText()
        {
            Text = m_pParent.ProductName;
            SubItems.Add(m_sName);
            Checked = true;
        }

        /// <summary>
        /// Für diesen Eintrag kann ein Infofenster ('ToolTip') zugewiesen werden.
        /// </summary>
        public void SetToolTip(ToolTip tToolTip)
        {
            m_ToolTip = tToolTip;
        }

        /// <summary>
        /// Infotext sofort anzeigen.
        /// </summary>
        /// <param name="control">ListViewItem, für welches das Fenster angezeigt werden soll.</param>
        public void ShowToolTip(Control control)
        {
            // Nothing is shown until SetToolTip has assigned a ToolTip.
            if (m_ToolTip == null) { return; }
            m_ToolTip.SetToolTip(control, GetTooltipText());
        }

        /// <summary>
        /// Gibt den Text zurück, der für diesen Eintrag im Infofenster angezeigt werden soll.
        /// </summary>
        public virtual String GetTooltipText()
        {
            String sText = m_pParent.Path;
            // LT products get an extra warning line when the installer's LT extender check returns
            // false.
            if (m_pParent.IsLT && !m_pParent.Installer.IsLTExtenderInstalled())
            {
                sText += "\nKein LT Extender installiert!";
            }
            return sText;
        }

        /// <summary>
        /// Gibt zurück, ob dieses Produkt installiert wird.
        /// </summary>
        public virtual Boolean GetsInstalled()
        {
            // Installation follows the row's checkbox; NullAcadProfile overrides this and always
            // returns false.
            return Checked;
        }

        /// <summary>
        /// Creates a Start-menu shortcut to Reggae.exe in the folder read from LocationDir. It
        /// returns false if the talnorio key is missing or any WSH call throws. The shortcut folder
        /// is not created here; CreateShortCuts calls this after the profile shortcuts, whose code
        /// creates that folder.
        /// </summary>
        public static Boolean CreateReggaeShortcut()
        {
            IWshRuntimeLibrary.WshShell wsWshShell = new IWshRuntimeLibrary.WshShell();
            String sShortcutFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Programs).Trim() + "\\TALNORIO ingenieursoftware";
            String sShortcutName = "\\Reggae.lnk";

            try
            {
                RegistryKey rkloc = Registry.CurrentUser.OpenSubKey("Software\\talnorio");
                if (rkloc == null) { return false; }
                String rkloc2 = (String)rkloc.GetValue("LocationDir");

                String sLongMenuEntryPath = sShortcutFolder + sShortcutName;
                // LocationDir is joined without a separator, so it must end with a backslash for
                // the target path to be correct.
                String sPathToExe = rkloc2 + "Reggae.exe";
                IWshShortcut shLong = (IWshShortcut)wsWshShell.CreateShortcut(sLongMenuEntryPath);
                shLong.TargetPath = sPathToExe;
                shLong.IconLocation = Constants.sInstall_ReggaeIconLocation;
                shLong.Save();
                return true;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Erstellt eine AutoCAD-Verknüpfung für dieses Profil auf dem Desktop (wenn ausgewählt)
        /// und im Programme-Ordner.
        /// </summary>
        public Boolean CreateShortcut()
        {
            // Unchecked profiles count as success so they do not spoil the installer's combined
            // result. Otherwise one shortcut is saved on the desktop and one in the Start-menu
            // folder, and true is returned only if both were saved.
            if (!GetsInstalled()) { return true; }

            // Verknüpfungs-Pfad auf dem Desktop bzw. im Menü-Ordner
            String sShortcutFolder_Desktop = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory).Trim();
            String sShortcutFolder_StartMenu = System.Environment.GetFolderPath(Environment.SpecialFolder.Programs).Trim() + "\\TALNORIO ingenieursoftware";

            if (sShortcutFolder_Desktop == null || sShortcutFolder_StartMenu == null || Parent == null)
            {
                Parent.Installer.Output.Write("Fehler beim Erstellen der Verknüpfungen: Desktop- oder Startmenüordner konnten nicht ermittelt werden");
                return false;
            }

            // Dateinamen festlegen
            String sFilepath, sShortcutName;
            // The executable depends on the kind: LT uses acadlt.exe for R18 to R20 and aclt.exe
            // for other LT versions, Bricscad uses bricscad.exe, and full AutoCAD uses acad.exe.
            if (Parent.IsLT)
            {
                bool bLTVersion = (Parent.LT_Version.StartsWith("R18") || Parent.LT_Version.StartsWith("R19")
                || Parent.LT_Version.StartsWith("R20"));
                sFilepath = Parent.Path + "\\" + (bLTVersion ? "acadlt.exe" : "aclt.exe");
            }
            else
            {
                if(Parent.IsBricscad)
                {
                    sFilepath = Parent.Path + "\\" + "bricscad.exe";
                }
                else
                    sFilepath = Parent.Path + "\\" + "acad.exe";
            }

            // A product with a single profile gets a shortcut named after the product alone,
            // "TALNORIO 4.0 (<product name>).lnk". With several profiles the profile name is added
            // as " - <profile>", so the shortcut names stay distinct.
            if (Parent.Profiles.Count == 1)
            {
                sShortcutName = "\\" + "TALNORIO 4.0" + " (" + Parent.ProductName + ")" + ".lnk";
            }
            else
            {

                // Characters that are invalid in paths are removed from the profile name, because
                // it becomes part of the file name.
                String sProductName = Name;
                // Ungültige Zeichen aus Profil-Namen entfernen
                foreach (Char c in Path.InvalidPathChars)
                {
                    sProductName = sProductName.Replace(c.ToString(), "");
                }
                sShortcutName = "\\" + "TALNORIO 4.0" + " (" + Parent.ProductName + " - " + sProductName + ")" + ".lnk";
            }

            IWshRuntimeLibrary.WshShell wsWshShell = new IWshRuntimeLibrary.WshShell();
            // Auf dem Desktop
            bool bDesktop = false;
            try
            {
                String sShortPath = sShortcutFolder_Desktop + sShortcutName;
                IWshRuntimeLibrary.IWshShortcut shShort = (IWshRuntimeLibrary.IWshShortcut)wsWshShell.CreateShortcut(sShortPath);
                shShort.TargetPath = sFilepath;
                shShort.IconLocation = Constants.sInstall_IconLocation;
                shShort.Save();
                bDesktop = true;
            }
            catch
            {
                Parent.Installer.Output.Write("Desktop-Verknüpfung zu " + m_pParent.ProductName + ", Profil: " + m_sName + " konnte nicht erstellt werden!");
            }

            // Im Programme-Menü
            if (!Directory.Exists(sShortcutFolder_StartMenu))
            {
                // The Start-menu folder is created if it is missing, before the menu shortcut is
                // saved.
                Directory.CreateDirectory(sShortcutFolder_StartMenu);
            }

            bool bStartmenu = false;
            try
            {
                String sLongMenuEntryPath = sShortcutFolder_StartMenu + sShortcutName;
                IWshRuntimeLibrary.IWshShortcut shLong = (IWshRuntimeLibrary.IWshShortcut)wsWshShell.CreateShortcut(sLongMenuEntryPath);
                shLong.TargetPath = sFilepath;
                shLong.IconLocation = Constants.sInstall_IconLocation;
                // AutoCAD and LT start in their install folder. For Bricscad, the first .brx file
                // in the ARX folder whose name contains the product code (for code "V26" the
                // pattern is "*V26*.brx") is passed as the argument; if nothing matches, no
                // argument is set.
                if (!Parent.IsBricscad)
                {
                    shLong.WorkingDirectory = Parent.Path;
                }
                else if (Directory.Exists(Constants.sInstall_ARXFilePath))
                {
                    String[] files = Directory.GetFiles(Constants.sInstall_ARXFilePath, "*" + Parent.AcadCode + "*.brx");
                    if (files.Length > 0)
                    {
                        shLong.Arguments = files[0];
                    }
                }
                shLong.Save();
                bStartmenu = true;
            }
            catch
            {
                Parent.Installer.Output.Write("Eintrag im Startmenü zu " + m_pParent.ProductName + ", Profil: " + m_sName + " konnte nicht erstellt werden!");
            }

            // The success message is logged only when both shortcuts were saved; each failure has
            // already been logged separately.
            if (bStartmenu && bDesktop)
            {
                Parent.Installer.Output.Write("Verknüpfungen zu " + m_pParent.ProductName + ", Profil: " + m_sName + " wurden erstellt.");
            }

            return bStartmenu && bDesktop;
        }

        /// <summary>
        /// Static, so it is shared by all profiles and the Bricscad hint is shown at most once per
        /// run.
        /// </summary>
        static bool menuMessageDisplayed = false;

        /// <summary>
        /// Schreibt Menü-Eintrag ins Profil.
        /// </summary>
        public Boolean WriteMenuToProfile()
        {
            // Bricscad profiles get only a one-time hint and return false, so any checked Bricscad
            // profile makes the installer's menu step report failure. For version "R16.2", or a
            // code ordering at or after "R17", the menu is converted to CUI format using the
            // profile's MenuFile value. Older versions instead get a GroupN value under the
            // profile's Menus key.
            if (!GetsInstalled()) { return true; }
            if (m_pParent.IsBricscad)
            {
                if(!menuMessageDisplayed)
                {
                    MessageBox.Show("Bitte verwenden Sie eventuell Befehl: MFLEISTE.", "TALNORIO Menüs und Werkzeugleisten");
                }
                menuMessageDisplayed = true;
                return false;
            }

            String sSoftwartePath;
            String sDirPath;
            if (m_pParent.IsLT)
            {
                sSoftwartePath = "Software\\Autodesk\\AutoCAD LT";
                sDirPath = "TALNORIO " + Application.StartupPath + "\\Support\\TALNORIO";

            }
            else
            {
                sSoftwartePath = "Software\\Autodesk\\AutoCAD";
                sDirPath = "TALNORIO " + Application.StartupPath + "\\Support\\TALNORIO";

            }

            // CompareOrdinal compares character by character, so codes "R18" and "R24" pass and
            // "R16" fails; R16.2 is matched by its full version name instead.
            if (m_pParent.Version == "R16.2" || string.CompareOrdinal(m_pParent.AcadCode, "R17") >= 0)
            {
                //in das CuiFormat umwandeln
                CAcadCuiUpdater cuiOperator = new CAcadCuiUpdater(Constants.sInstall_ReplaceSupportPath + "\\Support");


                String Cui = sSoftwartePath + "\\" + m_pParent.Version + "\\" + m_pParent.CurVersion + "\\Profiles\\" + m_sName + "\\General Configuration";

                // The profile's General Configuration key is opened read-only, and if it is
                // missing the step fails.
                RegistryKey FirstbiologyGenerator = Registry.CurrentUser.OpenSubKey(Cui);
                if (FirstbiologyGenerator == null)
                { return false; }
                // MenuFile holds the menu's base name. ".CUI" is appended and the result is passed
                // to the updater, which was built with the Support folder under the install path.
                bool bGeneratedCui = cuiOperator.Run(FirstbiologyGenerator.GetValue("MenuFile")?.ToString() + ".CUI");
                FirstbiologyGenerator.Close();
                if (!bGeneratedCui)
                { return false; }
                Parent.Installer.Output.Write("Menü-Einträge zu " + m_pParent.ProductName + ", Profil: " + m_sName + " wurden erstellt.");
                return true;
            }

            //in das standard Menüs Format schreiben: *.mnu
            sSoftwartePath = sSoftwartePath + "\\" + m_pParent.Version + "\\" + m_pParent.CurVersion + "\\Profiles\\" + m_sName + "\\Menus";

            // Opened writable because a group value is added below.
            RegistryKey rkVersion = Registry.CurrentUser.OpenSubKey(sSoftwartePath, true);
            if (rkVersion == null) { return false; }

            int nGroup = 0;
            string sGroupName;
            Object oGroup;

            // Die Gruppen sind nach aufsteigenden Nummern "Group1", "Group2", ... benannt.
            do
            {
                // Tries Group1, Group2 and so on, and stops at the first number with no value. For
                // example, with Group1 and Group2 present, sGroupName ends at "Group3".
                nGroup++;
                sGroupName = "Group" + nGroup.ToString();
                oGroup = rkVersion.GetValue(sGroupName);
                if (oGroup != null && oGroup is String && ((String)oGroup).Length >= 7
                    && ((String)oGroup).Substring(0, 7) == "TALNORIO ")
                { break; } // schon vorhanden
            } while (oGroup != null);
            // The value is "TALNORIO " followed by the Support\TALNORIO path under the
            // application's startup folder; it is the same for LT and full AutoCAD.
            rkVersion.SetValue(sGroupName, sDirPath);

            Parent.Installer.Output.Write("Menü-Einträge zu " + m_pParent.ProductName + ", Profil: " + m_sName + " wurden erstellt.");

            return true;
        }

        /// <summary>
        /// Läd NET-Module für TALNORIO automatisch
        /// </summary>
        public Boolean WriteAutoloadNETToProfile()
        {

            // Registers the .NET module for loading under HKLM. LOADCTRLS 2 has the host load it
            // at startup and MANAGED 1 marks it as a .NET assembly. Any exception shows a message
            // box and returns false.
            if (!GetsInstalled()) { return true; }

            try
            {
                RegistryKey rkloc = Registry.CurrentUser.OpenSubKey("Software\\talnorio");
                if (rkloc == null) { return false; }

                String rkloc2 = (String)rkloc.GetValue("LocationDir");
                String sBasePath = "";
                String sPath = "";
                String sAppName = "TALNORIO ingenieursoftware NET";

                if (m_pParent.IsLT)
                {
                    sBasePath = "SOFTWARE\\Autodesk\\AutoCAD LT";
                    sBasePath += "\\" + m_pParent.Version + "\\" + m_pParent.CurVersion + "\\Applications\\" + sAppName;
                    sPath = "Autocad.dll";
                }
                else if (m_pParent.IsBricscad)
                {
                    // Bricscad on a 32-bit OS, or with an "x64" code, uses the native ObjectDRX
                    // key; a 32-bit Bricscad on a 64-bit OS is registered under Wow6432Node.
                    // Unlike AutoCAD, the Bricscad path has no current-version level.
                    if (!Environment.Is64BitOperatingSystem || m_pParent.AcadCode.Contains("x64"))
                    {
                        sBasePath = "Software\\Bricsys\\ObjectDRX\\";
                    }
                    else
                    {
                        sBasePath = "Software\\Wow6432Node\\Bricsys\\ObjectDRX\\";
                    }
                    sBasePath += m_pParent.Version + "\\Applications\\" + sAppName;
                    sPath = "Bricscad_8.dll";
                }
                else
                {
                    sBasePath = "SOFTWARE\\Autodesk\\AutoCAD";
                    sBasePath += "\\" + m_pParent.Version + "\\" + m_pParent.CurVersion + "\\Applications\\" + sAppName;
                    sPath = "Autocad.dll";
                }

                // CreateSubKey opens the key if it already exists, so a rerun overwrites the same
                // values. The loader path is LocationDir joined directly with the DLL name.
                RegistryKey rkVersion = Registry.LocalMachine.CreateSubKey(sBasePath);
                rkVersion.SetValue("DESCRIPTION", "TALNORIO 4.0");
                rkVersion.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                rkVersion.SetValue("MANAGED", 1, RegistryValueKind.DWord);
                rkVersion.SetValue("LOADER", (rkloc2 + sPath));
                return true;

            }
            catch (Exception)
            {
                MessageBox.Show("Unable to initialize autoload for:" + m_pParent.Version + " " + m_pParent.CurVersion);
            }
            return false;
        }

        /// <summary>
        /// Läd ObjectARX-Module für TALNORIO automatisch
        /// </summary>
        public Boolean WriteAutoloadObjectRXToProfile()
        {
            // Registers the native ARX or BRX module the same way as the .NET writer, but without
            // MANAGED. It has no try/catch, so registry exceptions reach the caller, and it
            // returns false when the talnorio key is missing.
            if (!GetsInstalled()) { return true; }

            RegistryKey rkloc = Registry.CurrentUser.OpenSubKey("Software\\talnorio");
            if (rkloc == null) { return false; }

            String rkloc2 = (String)rkloc.GetValue("LocationDir");
            String sBasePath = "";
            String sPath = "";
            String sAppName = "TALNORIO ingenieursoftware";

            if (m_pParent.IsBricscad)
            {
                bool a64Bit = m_pParent.AcadCode.Contains("x64");
                if (Environment.Is64BitOperatingSystem == false || a64Bit == true)
                {
                    sBasePath = "Software\\Bricsys\\ObjectDRX\\";
                    // E.g. Version "V26" with an x64 code gives "TALNORIO_4.0_V26_x64.brx".
                    sPath = "TALNORIO_4.0_" + m_pParent.Version.Substring(0, 3) + (a64Bit ? "_x64" : "") + ".brx";
                }
                else
                {
                    // A 32-bit Bricscad on a 64-bit OS loads the Win32 build, for example
                    // "TALNORIO_4.0_V26_Win32.brx", registered under Wow6432Node.
                    sBasePath = "Software\\Wow6432Node\\Bricsys\\ObjectDRX\\";
                    sPath = "TALNORIO_4.0_" + m_pParent.Version.Substring(0, 3) + "_Win32.brx";
                }
                sBasePath += m_pParent.Version + "\\Applications\\" + sAppName;
            }
            else
            {
                // AutoCAD and LT use the same path layout and differ only in the root key. Version
                // must have at least three characters, because its first three form part of the
                // file name.
                sBasePath = m_pParent.IsLT ? "SOFTWARE\\Autodesk\\AutoCAD LT" : "SOFTWARE\\Autodesk\\AutoCAD";
                sBasePath += "\\" + m_pParent.Version + "\\" + m_pParent.CurVersion + "\\Applications\\" + sAppName;
                // The fifth character of the version becomes a suffix unless it is "0", e.g.
                // "R18.2" gives "_2", while "R18.0" and "R18" give none. A 64-bit OS then gives
                // "TALNORIO_4.0_R18_2_x64.arx".
                String sPostFix = m_pParent.Version.Length > 4 ? m_pParent.Version.Substring(4, 1) : "0";
                sPostFix = sPostFix != "0" ? "_" + sPostFix : "";
                // On a 64-bit OS the _x64 file is chosen here whatever the product's own bitness.
                if (Environment.Is64BitOperatingSystem)
                {
                    sPath = "TALNORIO_4.0_" + m_pParent.Version.Substring(0, 3) + sPostFix + "_x64.arx";
                }
                else
                {
                    sPath = "TALNORIO_4.0_" + m_pParent.Version.Substring(0, 3) + sPostFix + ".arx";
                }
            }
            // Values go to HKLM, so this step needs write access to that hive.
            RegistryKey rkVersion = Registry.LocalMachine.CreateSubKey(sBasePath);
            rkVersion.SetValue("DESCRIPTION", "TALNORIO 4.0");
            rkVersion.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            rkVersion.SetValue("LOADER", (rkloc2 + sPath));

            return true;
        }
    }
}
