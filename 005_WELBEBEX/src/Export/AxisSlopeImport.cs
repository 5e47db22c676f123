/*
 * Reads a slope text file back into left and right StationData lists and hands them to an axis.
 * Only lines whose first character is the station marker are parsed; all other lines, such as
 * headers, are skipped. Each station line holds four fields split by the column separator: left
 * station and value, then right station and value.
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
    class AxisSlopeImport
    {
        /// <summary>
        /// Loads stations from the file and place it to the axis
        /// </summary>
        /// <param name="axis">Axis, where stations to set</param>
        public static void Load(IAxisSlopeStations axis)
        {
            // Any failure, including a malformed line, is written to debug output and shown to
            // the user, and the axis is left unchanged.
            try
            {
                var dg = new OpenFileDialog();
                string extention = "slp";
                dg.Filter = $"Slope file (.{extention})|*.{extention}|All files | *.*";

                if (dg.ShowDialog() == DialogResult.OK)
                {
                    // The whole file is parsed before either side is replaced.
                    var result = Load(dg.FileName);

                    axis.Replace(result.Left, Side.Left);
                    axis.Replace(result.Right, Side.Right);

                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error import slope: " + ex);
                MessageBox.Show("Error import slope: " + ex.Message, "Import slope", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static AxisImportResult Load(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);

            var leftList = new List<StationData>();
            var rightList = new List<StationData>();

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Leading whitespace is not trimmed before the marker test, so an indented station
                // line is skipped like any other line.
                if (string.IsNullOrEmpty(line)) continue;

                if (line[0] == Definitions.LineStationChar)
                {
                    // Тут важная информация по станциям
                    string[] values = line.Substring(1).Split(Definitions.ColumnSeparator).Select(x => x.Trim()).ToArray();

                    // Reported with a 1-based line number.
                    if (values.Length != 4)
                    {
                        throw new InvalidDataException($"Station line {i + 1} is invalid");
                    }

                    Action<int, List<StationData>> addValues = (fistIndex, stationData) =>
                    {
                        // An empty station field leaves that side out for this line, so "s 10.0 |
                        // 2.5 | | " adds a left vertex only. A nonempty station with an empty
                        // value makes double.Parse throw, which aborts the load.
                        if(string.IsNullOrEmpty(values[fistIndex]))
                        {
                            return;
                        }
                    
                        var station =  ParseStation(values[fistIndex], values[fistIndex + 1]);
                        station.StationString = values[fistIndex];
                        station.ValueString = values[fistIndex + 1];
                        stationData.Add(station);
                    };

                    addValues(0, leftList);
                    addValues(2, rightList);
                }
            }

            var result = new AxisImportResult
            {
                Left = leftList,
                Right = rightList,
            };

            return result;
        }

        private static StationData ParseStation(string station, string value)
        {
            // Invariant culture makes the decimal separator a point regardless of the user's
            // locale; the index is -1, unlike the 0-based positions set on export.
            double doubleStation = double.Parse(station, NumberStyles.Float, CultureInfo.InvariantCulture);
            double doubleValue = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return new StationData(doubleStation, doubleValue, -1);
        }
    }
}
