/*
 * Lazily builds one shared instance that, when constructed, reads the install directory from the
 * LocationDir value under HKCU Software\talnorio and keeps the path of config.xml there only if
 * that file exists. GetSection then reloads the file on every call and returns the named child of
 * its root CAD element, or null when no file was found or the root or section is absent.
 */
using System.IO;
using System.Xml;

using Microsoft.Win32;


namespace GlobalConfig
{
    public class ConfigManager
    {
        #region Properties
        public static ConfigManager Instance
        {
            get { return __Instance ?? (__Instance = new ConfigManager()); }
        }

        public string LogConfigSection { get; private set; }
        #endregion

        #region Constructors
        private ConfigManager()
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\talnorio"))
            {
                // Look for installation directory value
                if (regKey != null)
                {
                    string installationDirectory = regKey.GetValue(WELBEBEXRegistryPaths.ValueLocationDir) as string;
                    if (installationDirectory != null)
                    {
                        // Plain concatenation, so the stored directory must end in a backslash:
                        // "C:\App\" gives "C:\App\config.xml", but "C:\App" would give
                        // "C:\Appconfig.xml".
                        string fileName = installationDirectory + "config.xml";
                        if (File.Exists(fileName))
                        {
                            // Installation directory contains config file
                            configFileName = fileName;
                        }
                    }
                }

                // Set whether or not the registry key or the file was found.
                LogConfigSection = "logs";
            }
        }
        #endregion

        #region Public methods
        public XmlNode GetSection(string sectionName)
        {
            // configFileName stays null when no file was found, and File.Exists returns false for
            // null, so this returns null.
            if (!File.Exists(configFileName))
                return null;

            XmlDocument xml = new XmlDocument();
            // Read fresh on each call, so edits to the file are seen without restarting; malformed
            // XML throws here.
            xml.Load(configFileName);
            XmlElement root = xml["CAD"];
            if (root == null)
                return null;

            root = root[sectionName];
            return root;
        }
        #endregion

        #region Private members
        private static ConfigManager __Instance;

        private string configFileName;
        #endregion
    }
}
