/*
 * Reads and writes fixed-column text records whose lines start with "66", each giving a level
 * number, a station distance in millimetres and up to four X/Y point pairs in millimetres.
 * LoadFile makes two passes: _readStations first creates one Station066 per distinct station
 * value, then the main loop groups consecutive records into Level066 objects, converts to metres
 * and returns everything as a single axis in a new AxesHolder. SaveFile goes the other way through
 * writeSingleLevelline, taking its stations from the static axis field and writing the chosen
 * level numbers in the order the Export066Order value selects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;

namespace Format066Holder
{
    /// <summary>
    /// ORDER_BY_STATION writes every chosen line of one station before the next station; ORDER_BY_LEVEL
    /// writes one line number across all stations before the next.
    /// </summary>
    public enum Export066Order { ORDER_BY_STATION, ORDER_BY_LEVEL }

    public class File066
    {
        /// <summary>
        /// SaveFile reads its stations from this field; LoadFile fills a local axis of the same
        /// name and does not assign it, so the field must be set before SaveFile is called.
        /// </summary>
        public static Axis066 axis;

        /// <summary>
        /// Read file in 60 and 66 format.
        /// </summary>
        public static AxesHolder LoadFile(String fileName)
        {
            AxesHolder ah = new AxesHolder();
            Axis066 axis = new Axis066("");
            string[] text = null;

            text = File.ReadAllLines(fileName, Encoding.ASCII);

            // The station pass must run first so that every station value met in the loop already
            // has a Station066 to receive its levels.
            Hashtable stations = _readStations(text);

            // The -1 sentinels make the first record always start a new level.
            int station_old = -1;
            int levelNumber_old = -1;
            int station = 0, levelNumber = 0;

            Level066 lvl = null;
            Point2D p;
            int line = 0;
            foreach (string item in text)
            {
                string trimedItem = item.Trim();

                // Only trimmed lines longer than 20 characters that begin with "66" are data
                // records; all others are skipped.
                if (!(trimedItem.Length > 20 && trimedItem[0] == '6' && trimedItem[1] == '6'))
                {
                    line++;
                    continue;
                }

                try
                {

                    // Columns 9-17 hold the station value and columns 7-8 the level number, the
                    // same places writeSingleLevelline writes them.
                    station = int.Parse(trimedItem.Substring(9, 9));
                    levelNumber = int.Parse(trimedItem.Substring(7, 2));

                    // Consecutive records with the same station and level number continue the
                    // current level, since a level with more than four points spans several
                    // records; any change starts a new Level066. A station's records for one level
                    // number must therefore be contiguous, because a later repeat reaches
                    // AddLevel's dictionary with a duplicate key and throws.
                    if (station == station_old && levelNumber == levelNumber_old)
                    {
                    }
                    else
                    {
                        lvl = new Level066("", levelNumber);
                        Station066 st = (Station066)stations[station];
                        st.AddLevel(lvl);
                        station_old = station;
                        levelNumber_old = levelNumber;
                    }

                    // Each pair is a 7-character X field and a 7-character Y field; a pair with
                    // either field blank is skipped, and parsed values are divided by 1000, so
                    // 12345 becomes 12.345.
                    string tmp1, tmp2;
                    tmp1 = trimedItem.Substring(21, 7).Trim();
                    tmp2 = trimedItem.Substring(28, 7).Trim();
                    if (!String.IsNullOrEmpty(tmp1) && !String.IsNullOrEmpty(tmp2))
                    {
                        p = new Point2D(0.0, 0.0);
                        p.X = double.Parse(trimedItem.Substring(21, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                        p.Y = double.Parse(trimedItem.Substring(28, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                        lvl.AddPoint(p);
                    }
                    // The second, third and fourth pairs are read only when the line reaches past
                    // the previous length threshold.
                    if (trimedItem.Length > 47)
                    {
                        tmp1 = trimedItem.Substring(36, 7).Trim();
                        tmp2 = trimedItem.Substring(43, 7).Trim();
                        if (!String.IsNullOrEmpty(tmp1) && !String.IsNullOrEmpty(tmp2))
                        {
                            p = new Point2D(0.0, 0.0);
                            p.X = double.Parse(trimedItem.Substring(36, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                            p.Y = double.Parse(trimedItem.Substring(43, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                            lvl.AddPoint(p);
                        }
                        if (trimedItem.Length > 62)
                        {
                            tmp1 = trimedItem.Substring(51, 7).Trim();
                            tmp2 = trimedItem.Substring(58, 7).Trim();
                            if (!String.IsNullOrEmpty(tmp1) && !String.IsNullOrEmpty(tmp2))
                            {
                                p = new Point2D(0.0, 0.0);
                                p.X = double.Parse(trimedItem.Substring(51, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                                p.Y = double.Parse(trimedItem.Substring(58, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                                lvl.AddPoint(p);
                            }
                            if (trimedItem.Length > 76)
                            {
                                tmp1 = trimedItem.Substring(66, 7).Trim();
                                tmp2 = trimedItem.Substring(73, 7).Trim();
                                if (!String.IsNullOrEmpty(tmp1) && !String.IsNullOrEmpty(tmp2))
                                {
                                    p = new Point2D(0.0, 0.0);
                                    p.X = double.Parse(trimedItem.Substring(66, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                                    p.Y = double.Parse(trimedItem.Substring(73, 7), System.Globalization.CultureInfo.InvariantCulture) / 1000.0;
                                    lvl.AddPoint(p);
                                }
                            }
                        }
                    }
                }
                catch (Exception ce)
                {
                    // Any parse or lookup failure inside a record, such as a station not found or
                    // a duplicate level, becomes a FormatException naming the line; only the inner
                    // message is kept, not the inner exception.
                    throw new FormatException("Line " + (line + 1) + " has data in invalid format" + "\n" + ce.Message);
                }
                line++;
            }
            // Stations are copied out of the Hashtable, whose order is unspecified, and sorted by
            // ascending Distance while it still holds the raw station value.
            List<Station066> lt = new List<Station066>();
            Station066[] ss = new Station066[stations.Count];

            stations.Values.CopyTo(ss, 0);
            foreach (Station066 s in ss)
            {
                lt.Add(s);
            }
            lt.Sort(new Comparison<Station066>(delegate (Station066 s1, Station066 s2) { if (s1.Distance == s2.Distance) return 0; else if (s1.Distance < s2.Distance) return -1; else return 1; }));

            foreach (Station066 s in lt)
            {
                // Distances become metres only after sorting, e.g. station 12500 becomes 12.5.
                s.Distance /= 1000.0;
            }
            // All stations go into one Axis066 with an empty name and Id 0, the only axis in the
            // returned holder.
            axis.AddStations(lt);
            ah.AddAxis(axis);
            return ah;
        }

        /// <summary>
        /// Maps each distinct station value to a new Station066 whose Distance is that value.
        /// Unlike the main loop it tests the untrimmed line and needs only a length above 2, and a
        /// parse failure here escapes as the parse exception without a line number.
        /// </summary>
        private static Hashtable _readStations(string[] source)
        {
            int stationOld = -1;
            Hashtable stations = new Hashtable();
            int station = 0;
            foreach (string item in source)
            {
                if (!(item.Length > 2 && item[0] == '6' && item[1] == '6'))
                {
                    continue;
                }

                station = int.Parse(item.Substring(9, 9));
                // Skips a repeat of the previous record's station at once; ContainsKey still
                // guards against a station that reappears later in the file.
                if (stationOld == station)
                {
                    continue;
                }

                stationOld = station;
                if (!stations.ContainsKey(station))
                    stations.Add(station, new Station066(station));
            }
            return stations;
        }

        /// <summary>
        /// For each requested level number that a station has, writes that level's records; missing
        /// levels are skipped, a number listed twice is written twice, and an empty list gives an
        /// empty file.
        /// </summary>
        public static void SaveFile(String fileName, List<Int32> orderedLevellines, Export066Order order)
        {
            StringBuilder sb = new StringBuilder();
            List<Station066> stations = axis.GetStations();

            if (order == Export066Order.ORDER_BY_STATION)
            {
                foreach (Station066 station in stations)
                {
                    foreach (int levelNumber in orderedLevellines)
                    {
                        Level066 lvl;
                        if ((lvl = station.GetLevel(levelNumber)) != null)
                        {
                            writeSingleLevelline(sb, lvl, station.Distance);
                        }
                    }
                }
            }
            else if (order == Export066Order.ORDER_BY_LEVEL)
            {
                foreach (int levelNumber in orderedLevellines)
                {
                    foreach (Station066 station in stations)
                    {
                        Level066 lvl;
                        if ((lvl = station.GetLevel(levelNumber)) != null)
                            writeSingleLevelline(sb, lvl, station.Distance);
                    }
                }
            }
            // The whole text is built in memory and written in one call, replacing any existing
            // file.
            File.WriteAllText(fileName, sb.ToString());
        }

        /// <summary>
        /// Writes ceil(n/4) records numbered from 1 with at most four points each, e.g. 9 points
        /// give 3 records. Distance and coordinates are written as millimetres rounded to the
        /// nearest whole millimetre.
        /// </summary>
        private static void writeSingleLevelline(StringBuilder destination, Level066 level, double distance)
        {
            // x full groups of four plus one partial group when the count is not a multiple of 4;
            // a level with zero points writes no record.
            int x = level.NumberOfPoints / 4;
            int y = level.NumberOfPoints % 4 == 0 ? 0 : 1;
            for (int i = 0, groups = x + y; i < groups; i++)
            {
                // Fields are right-aligned: "66" and five spaces, level number in 2 columns,
                // distance in 9, 1-based record index in 2, then each point as X in 8 and Y in 7
                // columns, so each X lands in the 7 columns LoadFile reads after one separating
                // column. String.Format pads but never truncates, so a value wider than its field
                // shifts every later column. Math.Round sends exact halves to the even neighbour.
                destination.Append("66     " + String.Format("{0,2}", level.LevelNumber)
                    + String.Format("{0,9}", (int)Math.Round(distance * 1000.0))
                    + String.Format("{0,2}", (i + 1)) +
                    String.Format("{0,8}", (int)Math.Round(level.Points[i * 4].X * 1000.0)) +
                    String.Format("{0,7}", (int)Math.Round(level.Points[i * 4].Y * 1000.0)));
                // Each further point is appended only if it exists, so the last record of a level
                // can hold one to three points.
                if ((i * 4 + 1) < level.NumberOfPoints)
                {
                    destination.Append(
                    String.Format("{0,8}", (int)Math.Round(level.Points[i * 4 + 1].X * 1000.0)) +
                    String.Format("{0,7}", (int)Math.Round(level.Points[i * 4 + 1].Y * 1000.0)));
                    if ((i * 4 + 2) < level.NumberOfPoints)
                    {
                        destination.Append(
                            String.Format("{0,8}", (int)Math.Round(level.Points[i * 4 + 2].X * 1000.0)) +
                            String.Format("{0,7}", (int)Math.Round(level.Points[i * 4 + 2].Y * 1000.0))
                            );
                        if ((i * 4 + 3) < level.NumberOfPoints)
                        {
                            destination.Append(
                                String.Format("{0,8}", (int)Math.Round(level.Points[i * 4 + 3].X * 1000.0)) +
                                String.Format("{0,7}", (int)Math.Round(level.Points[i * 4 + 3].Y * 1000.0))
                            );
                        }
                    }
                }
                // Every record ends with CRLF.
                destination.Append("\r\n");
            }
        }


        /// <summary>
        /// Writes every level number present on any station, in ascending order, with stations in
        /// axis order for each. Unlike writeSingleLevelline it casts Distance and coordinates
        /// straight to int, truncating toward zero without scaling by 1000, so values are written
        /// in the units they are stored in. It returns true whenever WriteAllText does not throw.
        /// </summary>
        private static bool SaveFileByLevellines(Axis066 axis, String path)
        {
            List<int> levelNumbers = new List<int>();
            StringBuilder data = new StringBuilder();
            List<Station066> stations = axis.GetStations();
            foreach (Station066 s in axis.GetStations())
            {
                foreach (Level066 l in s.GetLevels())
                {
                    if (!levelNumbers.Contains(l.LevelNumber))
                        levelNumbers.Add(l.LevelNumber);
                }
            }
            levelNumbers.Sort(new Comparison<int>(delegate (int i1, int i2) { if (i1 < i2) return -1; else if (i1 == i2) return 0; else return 1; }));
            data = new StringBuilder();
            stations = axis.GetStations();
            foreach (int levelNumber in levelNumbers)
            {
                foreach (Station066 s in stations)
                {
                    // Linear search for this station's level with the current number; -1 means the
                    // station has none and is skipped.
                    int ind = s.GetLevels().FindIndex(delegate (Level066 l)
                                {
                                    if (l.LevelNumber == levelNumber)
                                        return true;
                                    else
                                        return false;
                                });
                    if (ind > -1)
                    {
                        Level066 l = s.GetLevels()[ind];
                        // Same record count as writeSingleLevelline: 9 points give 2 full lines
                        // plus 1 short line.
                        int long_lines = l.NumberOfPoints / 4;
                        int short_lines = l.NumberOfPoints % 4 == 0 ? 0 : 1;
                        int numberOfLines = long_lines + short_lines;
                        for (int i = 0; i < numberOfLines; i++)
                        {
                            data.Append("66     " + String.Format("{0,2}", l.LevelNumber) + String.Format("{0,9}", (int)s.Distance) + String.Format("{0,2}", (i + 1)) +
                                String.Format("{0,8}", (int)l.Points[i * 4].X) + String.Format("{0,7}", (int)l.Points[i * 4].Y));
                            if ((i * 4 + 1) < l.NumberOfPoints)
                            {
                                data.Append(String.Format("{0,8}", (int)l.Points[i * 4 + 1].X) + String.Format("{0,7}", (int)l.Points[i * 4 + 1].Y));
                                if ((i * 4 + 2) < l.NumberOfPoints)
                                {
                                    data.Append(String.Format("{0,8}", (int)l.Points[i * 4 + 2].X) + String.Format("{0,7}", (int)l.Points[i * 4 + 2].Y));
                                    if ((i * 4 + 3) < l.NumberOfPoints)
                                    {
                                        data.Append(String.Format("{0,8}", (int)l.Points[i * 4 + 3].X) + String.Format("{0,7}", (int)l.Points[i * 4 + 3].Y));
                                    }
                                }
                            }
                            data.Append("\r\n");
                        }
                    }
                }
            }
            File.WriteAllText(path, data.ToString());
            return true;
        }
    }
}
