/*
 * Builds a map from damage code text to an icon path relative to the sewage images directory by
 * reading two definition.txt files, first from PipeDamages and then from ShaftDamages. Each usable
 * line has the form code;file, and an entry is kept only when that icon file exists in the same
 * folder. Because shaft entries are read second, a code listed in both files ends up with the
 * shaft path. A missing directory, definition file or icon is logged, and one warning box is shown
 * at the end. The partly filled map is still returned.
 */
using MyLog;
using System;
using System.Collections.Generic;
using System.IO;

namespace CadPlugin.Inventories.DataDrawers
{
    using Common;
    using Inventories;
    using System.Windows.Forms;

    /// <summary>
    /// Due to settings in file definition.txt
    /// Returns dictionary of all used in loaders pair value (Conversion Text, Image path)
    /// </summary>
    class CadImageAssociationsLoader
    {
        public static Dictionary<string, string> Load()
        {
            Dictionary<string, string> codeImage = new Dictionary<string, string>();

            // The stored values keep this folder prefix and its trailing backslash, so callers
            // such as CadImageDrawerWrapper prepend InstallationSewageImagesDir to get a full
            // path.
            string relativePath = "PipeDamages\\";
            string relativeShaftPath = "ShaftDamages\\";
            string definitionFile = "definition.txt";

            string fullPath = GlobalConfig.DirectoryManager.Instance.InstallationSewageImagesDir + relativePath;
            string fullPathSh = GlobalConfig.DirectoryManager.Instance.InstallationSewageImagesDir + relativeShaftPath;
            string fullDefPath = fullPath + definitionFile;
            string fullDefPathSh = fullPathSh + definitionFile;

            bool allSuccessful = true;

            // A missing folder only marks the load as failed; reading still goes on, and the
            // File.Exists checks below then fail on their own.
            if (!Directory.Exists(fullPath) || !Directory.Exists(fullPathSh))
                allSuccessful = false;

            if (File.Exists(fullDefPath))
            {
                // FileShare.ReadWrite lets the file be opened even while another process holds it
                // open for writing.
                using (var fs = new FileStream(fullDefPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(fs);
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();

                        // Lines shorter than five characters are skipped, so "AB;x" (4 characters)
                        // is ignored. The length test runs first, so line[0] is never read on an
                        // empty line.
                        if (line.Length < 5 || line[0] == '#')
                            continue;

                        // Fields after the second are ignored; "BAB;bab.png;note" maps BAB to
                        // bab.png.
                        string[] parts = line.Split(';');
                        if (parts.Length < 2)
                            continue;

                        string text = parts[0];
                        string fileName = parts[1];
                        if (!File.Exists(fullPath + fileName))
                        {
                            allSuccessful = false;
                            MyTraceSource.Warning($@"Icon ""{fileName} "" for pipe code {text} not found!");
                            continue;
                        }
                        // The indexer overwrites a repeated code with the later line instead of
                        // throwing.
                        codeImage[text] = relativePath + fileName;
                    }
                }
            }
            else
            {
                MyTraceSource.Warning(@"File """ + fullDefPath + @""" has not been found!");
                allSuccessful = false;
            }

            if (File.Exists(fullDefPathSh))
            {
                using (var fs = new FileStream(fullDefPathSh, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(fs);
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();

                        if (line.Length < 5 || line[0] == '#')
                            continue;

                        string[] parts = line.Split(';');
                        if (parts.Length < 2)
                            continue;

                        string text = parts[0];
                        string fileName = parts[1];
                        if (!File.Exists(fullPathSh + fileName))
                        {
                            allSuccessful = false;
                            MyTraceSource.Warning($@"Icon ""{fileName} "" for pipe code {text} not found!");
                            continue;
                        }
                        // This assignment runs after the pipe loop, so a shaft entry replaces a
                        // pipe entry with the same code.
                        codeImage[text] = relativeShaftPath + fileName;
                    }
                }
            }
            else
            {
                MyTraceSource.Warning(@"File """ + fullDefPathSh + @""" has not been found!");
                allSuccessful = false;
            }

            // Only one message box appears for all problems, and only after both files have been
            // processed.
            if (!allSuccessful)
                MessageBox.Show("Some problems appeared with loading Sewage Damage icons. Check log file for details.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return codeImage;
        }
    }
}
