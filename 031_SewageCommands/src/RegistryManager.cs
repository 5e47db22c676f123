/*
 * Stores and reads string values under one fixed key in the current user's registry hive. The
 * static constructor creates the key if it is absent before either method runs, so SetValue and
 * GetValue only open it. SetValue reports success as a bool and GetValue returns null when the key
 * or a string value is missing; the caught exceptions are written to the debug output instead of
 * being rethrown.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace SewageCommands
{
    public static class RegistryManager
    {
        static string applicationEntry;
        static RegistryManager()
        {
            applicationEntry = "Software\\talnorio\\Sewage\\Shafts\\Dialog";
            // The key is first opened writable and only created when that returns null; the handle
            // is disposed at once because this step only makes sure the key exists.
            var subKey = Registry.CurrentUser.OpenSubKey(applicationEntry, true);
            if (subKey == null)
                subKey = Registry.CurrentUser.CreateSubKey(applicationEntry);
            subKey.Dispose();
        }

        public static bool SetValue(string name, string value)
        {
            try
            {
                using (var subKey = Registry.CurrentUser.OpenSubKey(applicationEntry, true))
                {
                    // A null value is stored as an empty string, since the registry call rejects a
                    // null value.
                    if (value == null)
                        value = "";

                    subKey.SetValue(name, value);
                }
                return true;
            }
            catch (ObjectDisposedException ex)
            {
                Debug.WriteLine("Exception: " + ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                Debug.WriteLine("Security exception" + ex.Message);
            }
            catch (ArgumentNullException ex)
            {
                Debug.WriteLine("Argument null: " + ex.Message);
            }
            return false;
        }
        public static string GetValue(string name)
        {
            try
            {
                // Opened read-only, so reading works without write access to the key.
                using var subKey = Registry.CurrentUser.OpenSubKey(applicationEntry, false);
                if (subKey == null)
                    return null;

                // A value of another kind, such as a number, also yields null, the same as a
                // missing name.
                if (subKey.GetValue(name) is not string value)
                    return null;
                return value;
            }
            catch (ObjectDisposedException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                Debug.WriteLine(ex.Message);
            }
            return null;

        }

    }
}
