using System;
using System.Collections.Generic;
using System.IO;

namespace _123ASCII
{

    /// <summary>
    /// Handles the locations of the ASCII and format files.
    /// Singleton class.
    /// </summary>
    public class FileHandler
    {
        private string workingDir;

        private FileHandler()
        {
            workingDir = GlobalConfig.DirectoryManager.Instance.DocumentsAsciiDir;
            // The folder name is appended with no separator, so this is a subfolder only if
            // DocumentsAsciiDir ends in one.
            FormatDir = workingDir + "formats";
        }

        public string AsciiDir
        {
            get { return workingDir; }
        }

        public string FormatDir {get; private set;}

        private static FileHandler _this;
        public static FileHandler Instance
        {
            get
            {
                if (_this == null)
                    _this = new FileHandler();
                return _this;
            }
        }


        public string GetFileForFormat(string format)
        {
            // Only builds the path and does not check that the file exists; for example, format
            // "csv" gives FormatDir\csv.fmt.
            string fileURL = FormatDir + @"\" + format + ".fmt";
            return fileURL;
        }

        public IEnumerable<string> GetSupportedFormats()
        {
            List<string> formats = GetFormatFiles();
            // Keeps only the bare name, so "...\formats\csv.fmt" becomes "csv".
            formats = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(formats, x => Path.GetFileNameWithoutExtension(x)));
            return formats;
        }


        public List<string> GetFormatFiles()
        {
            try
            {
                List<string> outputs = new List<string>();

                // A missing folder is created, so the next call finds it, and the first call
                // reports no formats.
                if (!Directory.Exists(FormatDir))
                {
                    // if directory doesnt exist, create it and return an empty list
                    Directory.CreateDirectory(FormatDir);
                    return outputs;
                }

                string[] files = Directory.GetFiles(FormatDir);

                // EndsWith here is case-sensitive, so a file ending in ".FMT" is not listed.
                foreach (string file in files)
                    if (file.EndsWith(".fmt"))
                        outputs.Add(file);

                return outputs;
            } catch
            {
                // Any failure, such as a folder that cannot be read, also gives an empty list, so
                // callers cannot tell an error from having no formats.
                return new List<string>();
            }
        }

        public void AddFormatFile(string fileName, string comments, int choice, string val, int[]? decimals)
        {
            // A null or empty decimals array writes a three-line file with no decimals line.
            int liniesNum = (decimals is not null && decimals.Length > 0) ? 4 : 3;

            string[] lines = new string[liniesNum];
            lines[0] = comments;
            lines[1] = choice.ToString();
            lines[2] = val;

            if (liniesNum == 4)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Each number is followed by a space, so {2, 3} becomes "2 3 " with a trailing
                // space.
                for (int i = 0; i < decimals.Length; i++)
                    sb.Append(decimals[i].ToString() + ' ');

                lines[3] = sb.ToString();
            }

            // Overwrites any file of the same name; with ASCII encoding, non-ASCII characters in
            // the comments are written as '?'.
            File.WriteAllLines(FormatDir + "\\" + fileName + ".fmt", lines, System.Text.Encoding.ASCII);
        }



        public void GetFormatFileData(string file, out string comments, out int choice, out string val, out int[]? decimalPlaces)
        {
            string[] lines = File.ReadAllLines(file);
            comments = lines[0];
            choice = int.Parse(lines[1]);
            val = lines[2];

            decimalPlaces = null;
            try
            {
                if (lines.Length > 3)
                    if (!string.IsNullOrWhiteSpace(lines[3]))
                    {
                        // "2 3 " splits into "2", "3" and "", so the array has length 3 and its
                        // last entry stays 0.
                        string[] presarki = lines[3].Split(' ');
                        // The array is assigned before parsing, so if a later entry fails to
                        // parse, the catch below leaves a partly filled array rather than null.
                        decimalPlaces = new int[presarki.Length];

                        for (int i = 0; i < presarki.Length; i++)
                            if (!string.IsNullOrWhiteSpace(presarki[i]))
                                decimalPlaces[i] = int.Parse(presarki[i]);
                    }
            }
            catch (Exception)
            {
            }
        }

        public void SetLastUsedMaskFile(string file)
        {
            // Changes only the in-memory setting; it persists when the settings are saved, which
            // Program.ShowDialog does in its finally block.
            Properties.Settings.Default.LastLoadedMaskFile = file;
        }

        /// <summary>
        /// Returns last used mask file.
        /// Returns null, if the file doesnt exist.
        /// </summary>
        /// <returns> The filepath.</returns>
        public string? GetLastUsedMaskFile()
        {
            string filePath = Properties.Settings.Default.LastLoadedMaskFile;
            // File.Exists is false for null or empty paths too, so an unset setting also returns
            // null.
            if (!File.Exists(filePath))
                return null;
            return filePath;
        }

        public void SetLastUsedInputFile(string file)
        {
            Properties.Settings.Default.LastLoadedCoordinatesFile = file;
        }

        /// <summary>
        /// Returns the last used input file.
        /// Returns null, if the file doesnt exist.
        /// </summary>
        /// <returns> The filepath.</returns>
        public string? GetLastUsedInputFile()
        {
            string filepath = Properties.Settings.Default.LastLoadedCoordinatesFile;
            if (!File.Exists(filepath))
                return null;
            return filepath;
        }
    }
}
