/*
 * Describes one CAD product found in the registry (AutoCAD, AutoCAD LT or Bricscad) and collects
 * its profiles. The installer creates an instance and sets IsLT and IsBricscad. It then calls
 * BuildProductInfos, which checks the version key, fills version, language, path, product name and
 * short code, and finally calls FindProfiles. FindProfiles reads the user's profile subkeys for
 * the product's kind and wraps each in an AcadProfile list row; if it finds none, it adds one
 * NullAcadProfile so the product still appears. The two flags must be set before
 * BuildProductInfos, because its checks and the code it derives depend on them.
 */
using System;
using Microsoft.Win32;
using _TALNORIO_Setup;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace _TALNORIO_Setup
{
    /// <summary>
    /// An installed product of AutoCAD
    /// </summary>
    public class AcadProduct
    {
        /// <summary>
        /// DWGVersion (eg. R15)
        /// </summary>
        private string m_version;
        /// <summary>
        /// First three characters of the version key name, set only for LT products in
        /// BuildProductInfos; it stays null for the other kinds.
        /// </summary>
        private string m_sLT_Version;
        /// <summary>
        /// Name of the current version subkey
        /// </summary>
        private string m_curVersion;
        /// <summary>
        /// Language of the product (eg. enu)
        /// </summary>
        private string m_language;
        /// <summary>
        /// Product name (eg. Autodesk Autocad 2004)
        /// </summary>
        private string m_productname;
        /// <summary>
        /// Installation path
        /// </summary>
        private string m_path;
        /// <summary>
        /// Contains all profiles for this product
        /// </summary>
        private ArrayList m_profiles;
        /// <summary>
        /// Type of product
        /// </summary>
        private bool m_bIsLT;
        /// <summary>
        /// True for products found under a Bricscad registry path. The constructor sets it to false
        /// and the installer sets it before BuildProductInfos.
        /// </summary>
        private bool m_bIsBricscad;
        /// <summary>
        /// Zugerhöriger TALNORIO-Installer
        /// </summary>
        private C123Install m_pInstall;
        /// <summary>
        /// Short code used to match file names and registry paths. For AutoCAD and LT it is the
        /// first three characters of the version name (for example "R24.0" gives "R24"); for
        /// Bricscad it is the whole version name.
        /// </summary>
        private String m_cCode;

        #region accessors

        /// <summary>
        /// Gets or sets the AcadProduct's DWG version code
        /// </summary>
        public String Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// Gets the AcadProducts LT version (if it is one)
        /// </summary>
        public String LT_Version
        {
            get
            {
                return m_sLT_Version;
            }
        }

        /// <summary>
        /// Gets or sets the name of the current version subkey
        /// </summary>
        public String CurVersion
        {
            get
            {
                return m_curVersion;
            }
            set
            {
                m_curVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the AcadProducts language
        /// </summary>
        public String Language
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
            }
        }

        /// <summary>
        /// Gets or sets the Name of the Product
        /// </summary>
        public String ProductName
        {
            get
            {
                return m_productname;
            }
            set
            {
                m_productname = value;
            }
        }

        /// <summary>
        /// Gets or sets the installation path
        /// </summary>
        public String Path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }

        /// <summary>
        /// Gets the AcadProducts associated profiles
        /// </summary>
        public ArrayList Profiles
        {
            get
            {
                return m_profiles;
            }
            set
            {
                m_profiles = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this AcadProduct is an LT version or not
        /// </summary>
        public Boolean IsLT
        {
            get
            {
                return m_bIsLT;
            }
            set
            {
                m_bIsLT = value;
            }
        }

        /// <summary>
        /// Selects Bricscad handling in the profile search, the product name, the shortcut target
        /// and the autoload paths.
        /// </summary>
        public Boolean IsBricscad
        {
            get
            {
                return m_bIsBricscad;
            }
            set
            {
                m_bIsBricscad = value;
            }
        }

        /// <summary>
        /// The installer that created this product; profiles use it for logging and for the LT
        /// extender check.
        /// </summary>
        public C123Install Installer
        {
            get
            {
                return m_pInstall;
            }
        }

        /// <summary>
        /// Null until BuildProductInfos succeeds.
        /// </summary>
        public String AcadCode
        {
            get
            {
                return m_cCode;
            }
        }

        #endregion

        /// <summary>
        /// Initializes this AcadProduct
        /// </summary>
        /// <param name="pInstall">Associated TALNORIO_Install</param>
        public AcadProduct(C123Install pInstall)
        {
            m_pInstall = pInstall;
            // Profiles starts empty and is filled only by FindProfiles.
            m_profiles = new ArrayList();
            m_bIsBricscad = false;
        }

        /// <summary>
        /// Finds profiles which are associated with this products installation path
        /// </summary>
        public void FindProfilesByType(C123Install.EAcadType eAcadType)
        {
            RegistryKey rkUserProfiles;
            // A branch runs only when the product's flags match eAcadType. Since the installer
            // never sets both flags, at most one of the three calls made by FindProfiles adds
            // profiles.
            if (!m_bIsLT && !m_bIsBricscad && eAcadType == C123Install.EAcadType.eAcadFull)
            {
                m_pInstall.Output.Write("Suche Acad Profile in Software\\Autodesk\\AutoCAD\\" + m_version + "\\" + m_curVersion + "\\Profiles", true);
                // Profiles are stored per user under HKCU, at version\current-version\Profiles,
                // and are opened read-only.
                rkUserProfiles = Registry.CurrentUser.OpenSubKey("Software\\Autodesk\\AutoCAD\\" + m_version + "\\" + m_curVersion + "\\Profiles");
            }
            else if (m_bIsLT && eAcadType == C123Install.EAcadType.eAcadLT)
            {
                m_pInstall.Output.Write("Suche Acad LT Profile in Software\\Autodesk\\AutoCAD LT\\" + m_version + "\\" + m_curVersion + "\\Profiles", true);
                rkUserProfiles = Registry.CurrentUser.OpenSubKey("Software\\Autodesk\\AutoCAD LT\\" + m_version + "\\" + m_curVersion + "\\Profiles");
            }
            else if(m_bIsBricscad && eAcadType == C123Install.EAcadType.eBricscad)
            {
                // Bricscad profiles are not read from the registry. A single profile with an empty
                // name stands for the whole product, so it gets one shortcut and one set of
                // autoload entries.
                AcadProfile pProfile = new AcadProfile(this);
                pProfile.Name = "";
                m_profiles.Add(pProfile);
                return;
            }
            else 
                return;
            // A missing Profiles key leaves the list empty, and FindProfiles then adds a
            // NullAcadProfile.
            if (rkUserProfiles == null)
            {
                m_pInstall.Output.Write("  Subkey -> null", true);
            }
            if (rkUserProfiles == null) { return; }

            string[] paUserProfiles = rkUserProfiles.GetSubKeyNames();
            if (paUserProfiles == null)
            {
                m_pInstall.Output.Write("  Subkeys -> null", true);
            }
            if (paUserProfiles == null) { return; }

            // Each subkey name becomes one profile. The name is later used in that profile's
            // registry paths and in its shortcut name.
            foreach (string s in rkUserProfiles.GetSubKeyNames())
            {
                AcadProfile pProfile = new AcadProfile(this);
                pProfile.Name = s;
                m_profiles.Add(pProfile);
            }

            return;
        }

        /// <summary>
        /// Runs all three kind-specific searches, then builds the row text of each profile. The
        /// list is not cleared first, so each call appends again.
        /// </summary>
        public void FindProfiles()
        {
            FindProfilesByType(C123Install.EAcadType.eAcadFull);
            FindProfilesByType(C123Install.EAcadType.eAcadLT);
            FindProfilesByType(C123Install.EAcadType.eBricscad);

            // With no profiles the product is still listed, as a greyed NullAcadProfile that is
            // never installed.
            if (m_profiles.Count == 0)
            {
                AcadProfile tmp = new NullAcadProfile(this);
                m_profiles.Add(tmp);
                tmp.BuildText();
                return;
            }

            foreach (Object p in m_profiles)
            {
                ((AcadProfile)p).BuildText();
            }
        }

        /// <summary>
        /// Reads the product's data from subkey sVersionName\sCurVersionName of AcadKey and returns
        /// false if a required key or value is missing. sRegValueNameLocation names the value that
        /// holds the install folder, which differs by kind (AcadLocation, Location or InstallDir).
        /// On success it sets version, language, path, product name and code, then collects the
        /// profiles.
        /// </summary>
        public Boolean BuildProductInfos(RegistryKey AcadKey, String sCurVersionName, String sVersionName, String sRegValueNameLocation)
        {
            if (AcadKey == null || sCurVersionName == null || sVersionName == null || sRegValueNameLocation == null)
            {
                return false;
            }

            // CurVersion is set before the checks, so it stays set even when the call returns
            // false.
            CurVersion = sCurVersionName;
            RegistryKey rkVersion = AcadKey.OpenSubKey(sVersionName + "\\" + CurVersion);

            // For Bricscad keys whose version name contains "V26", only the install-path value is
            // required; Language and ProductName are not checked.
            if (m_bIsBricscad && sVersionName.Contains("V26"))
            {
                if (AcadKey.OpenSubKey(sVersionName) == null || rkVersion == null || rkVersion.GetValue(sRegValueNameLocation) == null)
                {
                    return false;
                }
            }
            else if (!(sVersionName.Contains("R18") ||
                sVersionName.Contains("R19") ||
                sVersionName.Contains("R20") ||
                sVersionName.Contains("R21") ||
                sVersionName.Contains("R22") ||
                sVersionName.Contains("R23") ||
                sVersionName.Contains("R24"))
                || (AcadKey.OpenSubKey(sVersionName) == null || rkVersion == null || rkVersion.GetValue("Language") == null
                || ((!m_bIsBricscad && rkVersion.GetValue("ProductName") == null)
                   || rkVersion.GetValue(sRegValueNameLocation) == null)))
            {
                // Every other key is accepted only if its version name contains R18 to R24 and it
                // has Language, the path value and, except for Bricscad, ProductName. For example,
                // "R17.2" or a Bricscad "V25" key is rejected here.
                return false;
            }

            Version = sVersionName;

            if (m_bIsBricscad && sVersionName.Contains("V26"))
            {
                // For V26 Bricscad, the current-version subkey name is used as the language.
                Language = sCurVersionName;
            }
            else
            {
                if (rkVersion.GetValue("Language") == null)
                {
                    return false;
                }
                Language = rkVersion.GetValue("Language").ToString();
            }
            Path = (rkVersion.GetValue(sRegValueNameLocation).ToString());
            // Bricscad gets a built name such as "Bricscad V26"; the other kinds use the
            // registry's ProductName.
            ProductName = m_bIsBricscad == false ? rkVersion.GetValue("ProductName").ToString() : "Bricscad " + sVersionName;

            if (m_bIsLT)
            {
                // Takes up to three characters: "R18.1" gives "R18", and a two-character name is
                // kept whole.
                m_sLT_Version = sVersionName.Substring(0, sVersionName.Length > 2 ? 3 : sVersionName.Length);
                m_cCode = m_sLT_Version;
            }
            else
            {
                if (m_bIsBricscad)
                {
                    // The whole version name is kept, so checks such as Contains("x64") in
                    // AcadProfile see every character of it.
                    m_cCode = sVersionName;
                }
                else
                    m_cCode = sVersionName.Substring(0, 3);
            }

            // Profiles are gathered last because their row text uses the ProductName set above.
            FindProfiles();

            return true;
        }
    }
}
