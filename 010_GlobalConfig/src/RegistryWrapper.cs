/*
 * WELBEBEXRegistryPaths gathers constant registry key paths and value names. RegistryWrapper reads
 * and writes string values under a chosen hive and view, defaulting to HKCU with the 64-bit view.
 * Every method opens the base key afresh. The readers return null or leave the dictionary as it is
 * when the subkey is missing, while the writers create the subkey first.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;

using Microsoft.Win32;


namespace GlobalConfig
{
    /// <summary>
    /// Static-like class that defines the application and it's subkeys' paths in the registry
    /// - the values can simply access.
    /// </summary>
    public class WELBEBEXRegistryPaths
    {
        /// <summary>
        /// Ends in a backslash so the subpaths below can be appended directly, e.g. with
        /// SubpathSewageShafts giving Software\talnorio\Sewage\Shafts\.
        /// </summary>
        public const string ApplicationHKCUPath = @"Software\talnorio\";

        /// <summary>
        /// Value name that ConfigManager and DirectoryManager read to find the install directory.
        /// </summary>
        public const string ValueLocationDir = @"LocationDir";  // Application's install directory
        public const string ValueHelpFileLocation = "Help.chm";  // Application Help file's name
        public const string ValueSupportDir = @"v3.7.0.0.Support.Directory";  // Helper files directory name

        public const string SubpathSewage = @"Sewage\";
        public const string SubpathSewageShafts = @"Sewage\Shafts\";
        public const string SubpathAttributes = @"Attributes\";
    }

    public class RegistryWrapper
    {
        public string Path { get; private set; }
        public RegistryHive Hive { get; }
        public RegistryView View { get; }

        public RegistryWrapper(RegistryHive hive = RegistryHive.CurrentUser, RegistryView view = RegistryView.Registry64)
        {
            Hive = hive;
            View = view;
        }

        #region Get/Set methods
        public RegistryKey OpenSubkey(string path)
        {
            RegistryKey regKey = RegistryKey.OpenBaseKey(Hive, View);
            // Returns null when the subkey is missing; otherwise the caller owns the returned key
            // and must dispose it.
            return regKey.OpenSubKey(path);
        }
        public string GetValue(string path, string valueKey)
        {
            RegistryKey regKey = RegistryKey.OpenBaseKey(Hive, View);
            RegistryKey subKey = regKey.OpenSubKey(path);
            if (subKey == null)
                return null;

            using (subKey)
            {
                // The as cast turns a missing value, or a non-string value such as a DWORD, into
                // null.
                return subKey.GetValue(valueKey) as string;
            }
        }
        public void SetValue(string path, string valueKey, string value)
        {
            RegistryKey regKey = RegistryKey.OpenBaseKey(Hive, View);

            using (RegistryKey subKey = regKey.CreateSubKey(path))
            {
                try
                {
                    // A SecurityException is swallowed; Debug.Fail only reports it in debug
                    // builds, so release callers get no sign that the write failed.
                    subKey.SetValue(valueKey, value);
                }
                catch (SecurityException ex)
                {
                    // Possible scenario: installed by non-admin user, running as non-admin user, but HKLM writes
                    Debug.Fail("RegistryWrapper.SetValue faile! " + ex.Message);
                }
            }
        }
        public void GetValues(string path, Dictionary<string, string> keyValuePairs)
        {
            RegistryKey regKey = RegistryKey.OpenBaseKey(Hive, View);
            RegistryKey subKey = regKey.OpenSubKey(path);
            if (subKey == null)
                return;

            using (subKey)
            {
                // Keys are copied to a list first because assigning to the dictionary while
                // enumerating its Keys would throw; values absent from the registry become null.
                foreach (string valueKey in new List<string>(keyValuePairs.Keys))
                    keyValuePairs[valueKey] = subKey.GetValue(valueKey) as string;
            }
        }
        public void SetValues(string path, Dictionary<string, string> keyValuePairs)
        {
            RegistryKey regKey = RegistryKey.OpenBaseKey(Hive, View);
            RegistryKey subKey = regKey.CreateSubKey(path);

            using (subKey)
            {
                // Unlike SetValue, nothing is caught here, so a failed write propagates to the
                // caller.
                foreach (KeyValuePair<string, string> pair in keyValuePairs)
                    subKey.SetValue(pair.Key, pair.Value);
            }
        }
        #endregion
    }
}
