/*
 * Copies property values between the Data tree and the subkeys of one current-user registry key,
 * using one subkey per section key. Loading fills both the current value and the registry copy of
 * each value found. Saving writes only properties flagged IsRegistryDifferent and then sets
 * RegistryValue to the written text. A child section that shares its parent's key uses the same
 * subkey; any other child uses its own subkey directly under the top key.
 */
using Microsoft.Win32;
using System.Windows;

namespace Reggae.Models.MyRegistry
{
    public class RegistryManager
    {
        private const string entry = "Software\\talnorio";

        public void LoadValuesFromRegistry(FileData data)
        {
            // A missing top key makes loading a silent no-op and leaves the properties untouched.
            using (var r = Registry.CurrentUser.OpenSubKey(entry))
            {
                if (r == null)
                    return;
            }

            using (var topKey = Registry.CurrentUser.OpenSubKey(entry))
            {
                foreach (var d in data.Data)
                {
                    // Opened read-only; the key may be null when the section was never saved, and
                    // loadValues copes with a null key.
                    var key = topKey.OpenSubKey(d.Key, false);

                    loadValues(topKey, key, d);
                }
            }
        }

        private void loadValues(RegistryKey topKey, RegistryKey key, Data d)
        {
            foreach (var p in d.Properties)
            {
                string name = p.Name;
                var v = key?.GetValue(name);
                if (v != null)
                {
                    var pv = v.ToString();

                    double dpv;
                    // Stored doubles are normalised to two decimals in the current culture, so
                    // "3.14159" becomes "3.14"; text that does not parse is kept as it is.
                    if (p.Type == SupportedType.Double &&
                        double.TryParse(pv, out dpv))
                        pv = dpv.ToString("0.00");

                    p.Value = pv;
                    p.RegistryValue = pv;
                }
                else
                {
                    p.Value = p.Value; // ! We have to write the default here into the current values
                }
            }

            foreach (var dch in d.Children)
            {
                // A child with the same key as its parent reads from the parent's subkey.
                // Otherwise its subkey is looked up under the top key, not under the parent's
                // subkey.
                var containerKey = key;
                if (dch.Key != d.Key)
                {
                    containerKey = topKey.OpenSubKey(dch.Key, true);
                }
                loadValues(topKey, containerKey, dch);
            }
        }

        public void SaveChangedValuesToRegistry(FileData data)
        {
            // With the top key missing, the user is told and nothing is written.
            using (var r = Registry.CurrentUser.OpenSubKey(entry))
            {
                if (r == null)
                {
                    showNotInstalled();
                    return;
                }
            }

            using (var topKey = Registry.CurrentUser.OpenSubKey(entry, true))
            {
                foreach (var d in data.Data)
                {
                    if (d.HasChangedProperties)
                    {
                        var key = topKey.OpenSubKey(d.Key, true);
                        if (key == null)
                        {
                            key = topKey.CreateSubKey(d.Key); // ! If not, the key is not created.
                        }

                        saveChanges(topKey, key, d);
                    }
                }
            }
        }

        /// <summary>
        /// The only WPF call, in its own method, so saving also runs where WPF is missing.
        /// </summary>
        private static void showNotInstalled()
        {
            MessageBox.Show("TALNORIO not installed!", "", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Writes one section's flagged properties, then recurses into children that report
        /// changes.
        /// </summary>
        private void saveChanges(RegistryKey topKey, RegistryKey key, Data d)
        {
            foreach (var p in d.Properties)
            {
                if (p.IsRegistryDifferent)
                {
                    string name = p.Name;
                    object value;
                    switch (p.Type)
                    {
                        // Bool and Int values are stored as integers, so a registry DWORD is
                        // written. Their text must parse as an int, for example "1", or int.Parse
                        // throws and saving stops at that property.
                        case SupportedType.Bool:
                            value = int.Parse(p.Value);
                            break;
                        case SupportedType.Int:
                            value = int.Parse(p.Value);
                            break;

                        default:
                            value = p.Value;
                            break;
                    }

                    key.SetValue(name, value);
                    // Recording the written value makes the property match the registry again.
                    p.RegistryValue = p.Value;
                }
            }

            foreach (var dch in d.Children)
            {
                if (dch.HasChangedProperties)
                {
                    var containerKey = key;
                    if (dch.Key != d.Key)
                    {
                        containerKey = topKey.OpenSubKey(dch.Key, true);
                        // A missing child subkey is created, writable, under the top key.
                        if (containerKey == null)
                        {
                            containerKey = topKey.CreateSubKey(dch.Key, true);
                        }
                    }
                    saveChanges(topKey, containerKey, dch);
                }
            }
        }

        /// <summary>
        /// Reads one property's stored text from the subkey named by its parent section's key.
        /// Returns null when the top key, the subkey or the value is absent.
        /// </summary>
        public string GetValueForProperty(SingleProperty p)
        {
            using (var r = Registry.CurrentUser.OpenSubKey(entry))
            {
                if (r == null)
                    return null;
            }

            using (var topKey = Registry.CurrentUser.OpenSubKey(entry))
            {
                var k = topKey.OpenSubKey(p.Parent.Key, true);
                var v = k?.GetValue(p.Name);
                return v?.ToString();
            }
        }
    }
}
