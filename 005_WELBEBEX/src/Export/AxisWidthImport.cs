/*
 * Reads a width file back into left and right StationData lists and hands them to an
 * IAxisWidthStations target. Only lines that start with 's' are parsed; empty lines, '#' header
 * lines and all other lines are ignored. Each data line must split into exactly six '|'-separated
 * cells. The first three cells belong to the left side and the last three to the right.
 */
using WELBEBEX.ExportImport.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WELBEBEX.Export
{
    class AxisWidthImport
    {
        /// <summary>
        /// Any failure, whether in reading, parsing or Replace, is written to the debug
        /// output and shown to the user.
        /// </summary>
        public static void Load(IAxisWidthStations axis)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                var ext = FileNameManager.WidthFileExtension;
                dialog.Filter = $"Width file (." + ext + ")|*." + ext + "|" + "All files | *.*";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    var result = Load(dialog.FileName);

                    // Left is replaced before right, so if the right-side Replace throws, the left
                    // side has already been changed.
                    axis.Replace(result.Left, Side.Left);
                    axis.Replace(result.Right, Side.Right);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error import width: " + ex);
                MessageBox.Show("Error import width: " + ex.Message, "Import width", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static AxisImportResult Load(string fileName)
        {
            var lines = File.ReadAllLines(fileName);
            var left = new List<StationData>();
            var right = new List<StationData>();
            for (int lineNumber = 0; lineNumber < lines.Length; lineNumber++)
            {
                var line = lines[lineNumber];
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                switch (line[0])
                {
                    case 's':
                        {
                            // Substring(1) drops the 's' marker. Trimming turns the single-space
                            // padding cells of a shorter side into empty strings.
                            var items = line.Substring(1).Split('|').Select(x => x.Trim()).ToArray();
                            if (items.Length != 6)
                            {
                                throw new InvalidDataException($"Station line {lineNumber + 1} is invalid");
                            }

                            // A half whose station cell is empty is skipped, so a side with fewer
                            // rows simply ends early. The trimmed original texts replace the
                            // default number formatting in StationString and ValueString.
                            Action<int, List<StationData>> addHalf = (int fistIndex, List<StationData> stationData) =>
                            {
                                if (string.IsNullOrEmpty(items[fistIndex]))
                                {
                                    return;
                                }

                                var item = ParseStation(items[fistIndex], items[fistIndex + 1], items[fistIndex + 2]);

                                item.StationString = items[fistIndex];
                                item.ValueString = items[fistIndex + 1];

                                stationData.Add(item);
                            };
                            addHalf(0, left);
                            addHalf(3, right);
                            break;
                        }
                }
            }

            var ret = new AxisImportResult
            {
                Left = left,
                Right = right,
            };

            return ret;
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, so "-12.5" and "1.2E3" are
        /// accepted, but "12,5" throws a FormatException. The connection code goes into ExtraValue,
        /// and Index is -1 because the position in the file is not kept.
        /// </summary>
        private static StationData ParseStation(string station, string value, string connection)
        {
            var s = double.Parse(station, NumberStyles.Float, CultureInfo.InvariantCulture);
            var sc = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);

            var item = new StationData(s, sc, -1)
            {
                ExtraValue = int.Parse(connection)
            };

            return item;
        }
    }
}
