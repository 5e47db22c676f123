/*
 * Reads the install and documents locations once, in the static constructor, from one current-user
 * registry key, and builds every file and directory path from them. The first access to any member
 * runs that constructor. A missing install location shows a message and throws.
 */
using Microsoft.Win32;
using System;
using System.Windows;

namespace Reggae.Models.ImportExports
{
    public class IOSettings
    {
        public const string RegggaeXmlFileName = "Reggae.xml";
        public static string SourceFile { get; }
        public static string DestFile { get; }
        public static string HtmlPagesDirectory { get; set; }
        public static string DefaultDirectory { get; set; }
        public static string DocumentsDirectory { get; set; }

        static IOSettings()
        {
            string regPath = "Software\\talnorio";

            using (var registryKey = Registry.CurrentUser.OpenSubKey(regPath))
            {
                string locationDir = registryKey?.GetValue("LocationDir") as string;

                if (string.IsNullOrEmpty(locationDir))
                {
                    MessageBox.Show("TALNORIO is not installed!\nProgram will close.");
                    throw new NotSupportedException("TALNORIO not installed");
                }

                // The names are appended directly, so the stored location must already end in a
                // backslash.
                SourceFile = locationDir + RegggaeXmlFileName;
                DestFile = locationDir + "Reggae export.xml";
                HtmlPagesDirectory = locationDir + @"Hilfe\";
                DefaultDirectory = locationDir + @"Reggae default\";
            }

            // This runs only after the first block found the key with a location, so the key is
            // not null here. A missing documents value leaves DocumentsDirectory empty.
            using (var registryKey = Registry.CurrentUser.OpenSubKey(regPath))
            {
                var documentsDir = registryKey.GetValue("DocumentsDir") as string;
                if (!string.IsNullOrEmpty(documentsDir))
                {
                    DocumentsDirectory = documentsDir + @"Reggae\";
                }
                else
                {
                    DocumentsDirectory = "";
                }
            }
        }
    }
}
