/*
 * Reads a fixed-column text file chosen by the user and groups its point records by station and
 * line number. Each record line that starts with "66" carries a line number, a station and up to
 * four X/Y pairs. Load creates a Station066 on the first record of a station and a Levelline on
 * the first record of a line number within it, then appends the record's points in file order. The
 * remaining classes are plain data holders for the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
    /// <summary>
    /// Load066
    /// </summary>
    [ComVisible(false)]
    public class Load066
    {
        /// <summary>
        /// Default constructor Load066
        /// </summary>
        public Load066()
        {
        }

        /// <summary>
        /// IEnumerable<Station066> Load
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Station066> Load()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "066 files (*.066,*.66)|*.066;*.66";
            // Returns null when the dialog is cancelled.
            if (dialog.ShowDialog() != DialogResult.OK)
                return null;

            Dictionary<string, Station066> stations = new Dictionary<string, Station066>();
            // The whole file is read at once, and I/O errors propagate to the caller.
            string[] lines = File.ReadAllLines(dialog.FileName);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Lines without this prefix are ignored.
                if (!line.StartsWith("66", StringComparison.Ordinal))
                    continue;

                // Characters 4 to 9 hold the line number and characters 11 to 18 the station.
                string strLineNumber = line.Substring(4, 6);
                string strStation = line.Substring(11, 8);

                // Stations are keyed by their raw text, so two different texts for the same number
                // give separate stations.
                if (!stations.ContainsKey(strStation))
                {
                    Station066 newStation = new Station066();
                    newStation.Station = Conversions.ToInteger(strStation);
                    newStation.Levellines = new List<Levelline>();
                    stations.Add(strStation, newStation);
                }

                Station066 station = stations[strStation];
                // int.Parse throws FormatException on text that is not an integer, and with no
                // try/catch one bad record ends the load.
                int lineNumber = int.Parse(strLineNumber);
                // Line numbers are matched only within this station.
                Levelline levelline = station.Levellines.FirstOrDefault(l => l.LineNumber == lineNumber);
                if (levelline == null)
                {
                    levelline = new Levelline();
                    levelline.LineNumber = lineNumber;
                    levelline.Points = new List<LevelPoint>();
                    station.Levellines.Add(levelline);
                }

                // The first pair sits at columns 22 and 29, 7 characters each, in thousandths, so
                // "0012345" becomes 12.345.
                string strX = line.Substring(22, 7);
                string strY = line.Substring(29, 7);
                LevelPoint point = new LevelPoint();
                point.X = int.Parse(strX) / 1000d;
                point.Y = int.Parse(strY) / 1000d;
                levelline.Points.Add(point);

                // Further pairs sit at 37/44, 52/59 and 67/74, and each is read only when the line
                // length reaches the threshold before it.
                if (line.Length >= 49)
                {
                    strX = line.Substring(37, 7);
                    strY = line.Substring(44, 7);
                    point = new LevelPoint();
                    point.X = int.Parse(strX) / 1000d;
                    point.Y = int.Parse(strY) / 1000d;
                    levelline.Points.Add(point);
                }

                if (line.Length >= 64)
                {
                    strX = line.Substring(52, 7);
                    strY = line.Substring(59, 7);
                    point = new LevelPoint();
                    point.X = int.Parse(strX) / 1000d;
                    point.Y = int.Parse(strY) / 1000d;
                    levelline.Points.Add(point);
                }

                if (line.Length >= 79)
                {
                    strX = line.Substring(67, 7);
                    strY = line.Substring(74, 7);
                    point = new LevelPoint();
                    point.X = int.Parse(strX) / 1000d;
                    point.Y = int.Parse(strY) / 1000d;
                    levelline.Points.Add(point);
                }
            }

            // Returns the dictionary's values, one per distinct station text.
            return stations.Values;
        }
    }

    /// <summary>
    /// LevelPoint
    /// </summary>
    [ComVisible(false)]
    public class LevelPoint
    {
        /// <summary>
        /// Double X
        /// </summary>
        public double X;

        /// <summary>
        /// Double Y
        /// </summary>
        public double Y;

        /// <summary>
        /// Default constructor LevelPoint
        /// </summary>
        public LevelPoint()
        {
        }
    }

    /// <summary>
    /// Levelline
    /// </summary>
    [ComVisible(false)]
    public class Levelline
    {
        /// <summary>
        /// Int LineNumber
        /// </summary>
        public int LineNumber;

        /// <summary>
        /// List<LevelPoint> Points
        /// </summary>
        public List<LevelPoint> Points;

        /// <summary>
        /// Default constructor Levelline
        /// </summary>
        public Levelline()
        {
        }
    }

    /// <summary>
    /// Station066
    /// </summary>
    [ComVisible(false)]
    public class Station066
    {
        /// <summary>
        /// Int Station
        /// </summary>
        public int Station;

        /// <summary>
        /// List<Levelline> Levellines
        /// </summary>
        public List<Levelline> Levellines;

        /// <summary>
        /// Default constructor Station066
        /// </summary>
        public Station066()
        {
        }
    }
}
