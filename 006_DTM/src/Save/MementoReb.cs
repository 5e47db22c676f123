/*
 * Converts DTM surfaces to and from a fixed-column text format of two-digit record types.
 * PrepareSettings derives two values from the surfaces (the overall Z span and the longest
 * horizontal triangle edge) and adds one export entry per surface. It then shows the SaveREB
 * dialog, and ConvertToReb takes the settings it returns. ConvertToReb merges vertices shared
 * between surfaces into one global numbering and emits records in the order 00, 45, 49, 57, 58,
 * 59, 99, each group only when its flag is set. ConvertFromReb parses only 45, 49 and 58 records
 * into one MementoRebData per two-character section code, then renumbers each section's vertices
 * from zero.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using System.Linq;
using System.IO;
using DTM.DTM;
using Teigha.DatabaseServices;
using System.Windows.Forms;
using System.Text;
using DTM.DTM.Views;

namespace DTM.Save
{
    public class MementoReb
    {
        /// <summary>
        /// Filled only by ConvertFromReb, with one entry per section code found in the file.
        /// </summary>
        public List<MementoRebData> MementoRebDataList;

        /// <summary>
        /// Returns the highest vertex Z minus the lowest over all surfaces; surfaces with null or
        /// empty Vertices are skipped, and with none left both ends are 0. For example, a lowest Z
        /// of 101.2 and a highest of 118.7 give 17.5.
        /// </summary>
        private static double FindZOffset(IEnumerable<DtmObject> list)
        {
            var zValues = list.Where(x => x.Vertices?.Any() == true).Select(x => x.Vertices.Min(y => y.Value.Z));
            var zMin = zValues.Any() ? zValues.Min() : 0;

            zValues = list.Where(x => x.Vertices?.Any() == true).Select(x => x.Vertices.Max(y => y.Value.Z));
            var zMax = zValues.Any() ? zValues.Max() : 0;

            return zMax - zMin;
        }

        /// <summary>
        /// Returns the squared XY distance without a square root; comparing squares keeps the same
        /// order, so findXYOffset takes the root only once at the end.
        /// </summary>
        private static double getLength(double x1, double x2, double y1, double y2)
        {
            var xLength = x1 - x2;
            var yLength = y1 - y2;
            return (xLength * xLength) + (yLength * yLength);
        }

        /// <summary>
        /// Returns the XY length of the longest triangle edge over all surfaces, or 0 when no
        /// triangle can be measured.
        /// </summary>
        private static double findXYOffset(IEnumerable<DtmObject> list)
        {
            var longestEdge = -1.0;
            // Looks a vertex id up in every surface in list order and takes the first match, so a
            // triangle may resolve against another surface's vertex with the same key.
            Func<int, Point3d?> getPoint = (int id) =>
            {
                foreach (var obj in list)
                {
                    if (obj.Vertices.ContainsKey(id))
                        return obj.Vertices[id];
                }
                return null;
            };

            bool foundAll = true;
            int first = 0;
            foreach (var obj in list)
            {
                if (obj.Triangles == null || !obj.Triangles.Any())
                    continue;

                foreach (var item in obj.Triangles)
                {
                    var p0 = getPoint(item.Value.P0);
                    var p1 = getPoint(item.Value.P1);
                    var p2 = getPoint(item.Value.P2);
                    // A triangle with any unresolved corner is skipped rather than stopping the
                    // scan.
                    if (!p0.HasValue || !p1.HasValue || !p2.HasValue)
                    {
                        // Keeps only the key of the first such triangle for the warning shown
                        // after the loop.
                        if (foundAll)
                            first = item.Key;
                        foundAll = false;
                        continue;
                    }

                    var a = p0.Value;
                    var b = p1.Value;
                    var c = p2.Value;

                    var length01 = getLength(a.X, b.X, a.Y, b.Y);
                    var length02 = getLength(a.X, c.X, a.Y, c.Y);
                    var length21 = getLength(c.X, b.X, c.Y, b.Y);

                    // Largest of the three squared edges; with squared edges of 9, 16 and 25 the
                    // local maximum is 25.
                    var localMax = length01;
                    if (length02 > length01)
                        localMax = length02;
                    if (localMax < length21)
                        localMax = length21;

                    if (longestEdge < localMax)
                        longestEdge = localMax;
                    if (longestEdge < 0)
                        longestEdge = localMax;
                }
            }
            if (!foundAll)
            {
                var message = $"One or more vertices not found! First of them: {first}";
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The -1 start value means no triangle was measured and maps to 0; otherwise the root
            // of the largest square is taken, for example 25 gives 5.
            var result = Math.Sqrt(longestEdge >= 0 ? longestEdge : 0);
            return result;
        }

        /// <summary>
        /// Builds the export settings and lets the user edit them in a modal dialog; returns null
        /// when the dialog is not confirmed, so callers must check before calling ConvertToReb.
        /// </summary>
        public static RebExportSettings PrepareSettings(List<DtmObject> dtmList)
        {
            var settings = new RebExportSettings();
            settings.KWZ = FindZOffset(dtmList);
            settings.KWXY = findXYOffset(dtmList);
            
            for (int i = 0; i < dtmList.Count; i++)
            {
                // Names are stored trimmed, and ConvertToReb matches on the trimmed surface name.
                // Export names default to the 1-based position in the list: "1", "2", and so on.
                var horizon = new RebHorizont() 
                { 
                    ShouldExport = true, 
                    Name = dtmList[i].Name.Trim(),
                    ExportName = (i+1).ToString().Trim()
                };
                settings.Horizonts.Add(horizon);
            }

            var window = new SaveREB(settings);
            var result = window.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK)
                return null;

            return settings;
        }

        /// <summary>
        /// Assembles the whole output in memory streams and string builders, and opens the target
        /// file only at the end.
        /// </summary>
        public void ConvertToReb(string filePath, List<DtmObject> dtmList, RebExportSettings settings)
        {
            StringBuilder triangles = new StringBuilder();
            StringBuilder positions = new StringBuilder();
            StringBuilder mapping = new StringBuilder();
            using (Writer45 writer45 = new Writer45())
            {
                using (Writer49 writer49 = new Writer49(writer45))
                {
                    using (MemoryStream mainStream = new MemoryStream())
                    using (MemoryStream temp = new MemoryStream())
                    {
                        // UTF8Encoding(false) writes no byte order mark.
                        TextWriter fileWriter = new StreamWriter(mainStream, new UTF8Encoding(false));
                        TextWriter writer98 = new StreamWriter(temp, new UTF8Encoding(false));

                        List<Point3d> pointsList = new List<Point3d>();
                        int countHorizontCadToRebt = 1;
                        if (settings.Export00)
                        {
                            // Record 00 is "00", eight spaces and Value00; it is written straight
                            // to the main stream and so comes first.
                            var line00str = "00 " + "".PadLeft(7) + settings.Value00;
                            fileWriter.WriteLine(line00str);
                        }

                        if (settings.Export57)
                        {
                            // Record 57: "57" padded to 24 columns, then KWXY and KWZ in
                            // thousandths, truncated to int. For example, KWXY 12.3456 becomes "
                            // 12345" (6 columns), and KWZ 4.5 becomes 4500 right-aligned in 10
                            // columns.
                            var str = "57".PadRight(24);
                            var xyString = ((int)(settings.KWXY * 1000)).ToString().PadLeft(6);
                            var zString = ((int)(settings.KWZ * 1000)).ToString().PadLeft(6).PadLeft(10);
                            var line57str = str + xyString + zString;
                            triangles.AppendLine(line57str);
                        }

                        if (settings.Export59)
                        {
                            foreach (var pos in settings.Positions)
                            {
                                // Record 59 layout: Text right-aligned in 7 columns, 31 spaces,
                                // OutputName1 in 2, 8 spaces, OutputName2 in 2, 8 spaces. PadLeft
                                // never cuts, so longer values shift the later columns.
                                positions.Append($"59{pos.Text.PadLeft(7, ' ')}");
                                positions.Append(string.Join("", Enumerable.Repeat(' ', 31)));

                                positions.Append($"{pos.OutputName1.PadLeft(2, ' ')}");
                                positions.Append(string.Join("", Enumerable.Repeat(' ', 8)));
                                positions.Append($"{pos.OutputName2.PadLeft(2, ' ')}");
                                positions.Append(string.Join("", Enumerable.Repeat(' ', 8)));

                                positions.AppendLine();
                            }
                        }

                        // Keyed by global point index; it is filled only when Export45 is on, and
                        // below it only gates the 49 records.
                        Dictionary<int, Point3d> usedPoints = new Dictionary<int, Point3d>();
                        foreach (var dtmObject in dtmList)
                        {
                            // Maps this surface's vertex keys to global indices into pointsList,
                            // so points shared by several surfaces get a single number.
                            Dictionary<int, int> dictionary = new Dictionary<int, int>();
                            if (dtmObject.Vertices != null)
                            {
                                foreach (KeyValuePair<int, Point3d> vertex in dtmObject.Vertices)
                                {
                                    int num2 = 0;
                                    
                                    // Linear search over all points collected so far; on a match,
                                    // num2 is that point's global index.
                                    foreach (var point in pointsList)
                                    {
                                        if (vertex.Value == point)
                                        {
                                            dictionary.Add(vertex.Key, num2);
                                            break;
                                        }
                                        num2++;
                                    }
                                    // num2 reaches Count only when no match broke the loop. If
                                    // surface one holds A and B and surface two holds B and C,
                                    // surface two maps B to 1 and C to the new index 2.
                                    if (num2 == pointsList.Count)
                                    {
                                        dictionary.Add(vertex.Key, num2);
                                        pointsList.Add(vertex.Value);
                                        // With Export45 off, points are still numbered for the 58
                                        // records, but no 45 output is produced and usedPoints
                                        // stays empty.
                                        if (settings.Export45)
                                        {
                                            usedPoints.Add(num2, vertex.Value);
                                            writer45.Add(vertex.Value.X, vertex.Value.Y, vertex.Value.Z);
                                        }
                                    }
                                }
                            }
                            // Because usedPoints fills only under Export45, 49 records are written
                            // only when 45 export is on and some point has been added for this or
                            // an earlier surface.
                            if (settings.Export49 && usedPoints.Any())
                            {
                                var horizontName = settings.GetExportHorizontName(dtmObject.Name.Trim());
                                if (dtmObject.InnerBoundaryList != null)
                                {
                                    // Inner and outer boundary lines are both written with the
                                    // Boundary type; breaklines are passed as one list to
                                    // AddLine3.
                                    foreach (var line in dtmObject.InnerBoundaryList)
                                        writer49.AddLine2(DA49LineType.Boundary, horizontName, line);
                                }

                                if (dtmObject.OuterBoundaryList != null)
                                {
                                    foreach (var line in dtmObject.OuterBoundaryList)
                                        writer49.AddLine2(DA49LineType.Boundary, horizontName, line);
                                }

                                if (dtmObject.SelectedBreaklinesList != null)
                                    writer49.AddLine3(DA49LineType.Breakline, horizontName, dtmObject.SelectedBreaklinesList);
                            }

                            if (settings.Export58)
                            {
                                // Throws if no entry matches the surface name; PrepareSettings
                                // stores trimmed names, so the surface name is trimmed before the
                                // lookup.
                                var horizon = settings.Horizonts.First(x => x.Name == dtmObject.Name.Trim());
                                // Surfaces unchecked in the dialog, or without triangles, produce
                                // no 58 records.
                                if (horizon.ShouldExport && dtmObject.Triangles != null)
                                {
                                    int num3 = 1;
                                    foreach (var item in dtmObject.Triangles)
                                    {
                                        // Export name forced to exactly two characters: "1"
                                        // becomes " 1", and "123" becomes "12".
                                        var dtmName = horizon.ExportName.PadLeft(2).Substring(0, 2);
                                        var num3F = num3.ToString();
                                        // Triangle vertices are written as global point numbers;
                                        // the mapping is built even when Export45 is off.
                                        var p0 = dictionary[item.Value.P0].ToString();
                                        var p1 = dictionary[item.Value.P1].ToString();
                                        var p2 = dictionary[item.Value.P2].ToString();

                                        // Record 58 layout: "58" plus five spaces, the 2-character
                                        // name, a triangle number in 11 columns restarting at 1
                                        // for each surface, then three global point indices in 7
                                        // columns, each after three spaces.
                                        var line = $"58     {dtmName,2}{num3F,11}   {p0,7}   {p1,7}   {p2,7}";
                                        mapping.AppendLine(line);
                                        num3++;
                                    }
                                    countHorizontCadToRebt++;
                                }
                            }
                        }
                        if (settings.Export99)
                            writer98.Write("99");

                        // Rewound so the copy below starts at the first record wherever the
                        // writers left the position.
                        var stream45 = writer45.GetStream();
                        stream45.Seek(0, SeekOrigin.Begin);
                        var stream49 = writer49.GetStream();
                        stream49.Seek(0, SeekOrigin.Begin);

                        // Copied line by line, so each line ends with fileWriter's newline.
                        using (TextReader tr3 = new StreamReader(stream45, Encoding.UTF8))
                        {
                            string line;
                            while ((line = tr3.ReadLine()) != null)
                            {
                                fileWriter.WriteLine(line);
                            }
                        }

                        using (TextReader tr3 = new StreamReader(stream49, Encoding.UTF8))
                        {
                            string line;
                            while ((line = tr3.ReadLine()) != null)
                            {
                                fileWriter.WriteLine(line);
                            }
                        }

                        // The builders already hold newline-terminated lines, so Write adds no
                        // extra break.
                        fileWriter.Write(triangles.ToString());
                        fileWriter.Write(mapping.ToString());
                        fileWriter.Write(positions.ToString());

                        // Without this flush, "99" could still sit in the StreamWriter buffer and
                        // temp would read back empty.
                        writer98.Flush();

                        temp.Seek(0, SeekOrigin.Begin);
                        using (TextReader tr1 = new StreamReader(temp, Encoding.UTF8))
                        {
                            string line;
                            while ((line = tr1.ReadLine()) != null)
                            {
                                fileWriter.WriteLine(line);
                            }
                        }

                        // Flushes buffered text into mainStream before it is rewound and copied to
                        // the file.
                        fileWriter.Flush();
                        mainStream.Seek(0, SeekOrigin.Begin);

                        try
                        {
                            // FileMode.Truncate needs an existing file, so an empty one is created
                            // first.
                            if (!File.Exists(filePath))
                                File.WriteAllText(filePath, "");
                            using (FileStream file = new FileStream(filePath, FileMode.Truncate, FileAccess.Write))
                            {
                                mainStream.CopyTo(file);
                            }
                        }
                        catch (Exception ex)
                        {
                            var message = "Error saving REB to file!\n" + ex.Message;
                            MessageBox.Show(message);
                        }
                        
                        fileWriter.Dispose();
                        
                    }
                }
            }
        }

        /// <summary>
        /// Parses the file into MementoRebDataList. Point numbers in the file are replaced by keys
        /// from GetPointKey, and points must be defined by 45 records before any 49 or 58 record
        /// uses them.
        /// </summary>
        public void ConvertFromReb(string filePath)
        {
            string line;
            Dictionary<int, Point3d> pointList;
            Dictionary<string, MementoRebData> dataDictionary;
            using (StreamReader reader = new StreamReader(filePath))
            {
                pointList = new Dictionary<int, Point3d>();
                dataDictionary = new Dictionary<string, MementoRebData>();
                var pointKeys = new Dictionary<string, int>();
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines are trimmed first, so all column positions below count from the first
                    // non-blank character.
                    line = line.Trim();
                    if (line.Equals(""))
                        continue;

                    var recordType = line.Substring(0, 2);
                    if (recordType == "45")
                    {
                        // Point indices are stored as a key assigned to the trimmed index text, not
                        // as the parsed number, so the 49 and 58 records must reference points by
                        // exactly the same text after trimming.
                        var index = GetPointKey(line.Substring(2, 7), pointKeys);
                        // Coordinates are stored in thousandths: "    123456" becomes 123.456.
                        var x = long.Parse(line.Substring(10, 10)) / 1000.0;
                        var y = long.Parse(line.Substring(20, 10)) / 1000.0;
                        var z = long.Parse(line.Substring(30, 10)) / 1000.0;
                        // Throws on a point number that has already been defined.
                        pointList.Add(index, new Point3d(x, y, z));
                        // A record of 80 or more characters holds a second point in the same
                        // layout, starting at column 42.
                        if (line.Length >= 80)
                        {
                            index = GetPointKey(line.Substring(42, 7), pointKeys);
                            x = long.Parse(line.Substring(50, 10)) / 1000.0;
                            y = long.Parse(line.Substring(60, 10)) / 1000.0;
                            z = long.Parse(line.Substring(70, 10)) / 1000.0;
                            pointList.Add(index, new Point3d(x, y, z));
                        }
                    }

                    if (recordType == "49")
                    {
                        // Records shorter than 30 characters cannot hold both point fields and are
                        // skipped.
                        if (line.Length < 30)
                            continue;
                        // A '1' in column 4 marks a boundary segment; any other character marks a
                        // breakline.
                        char intercharacter = line[4];
                        var point1 = line.Substring(10, 10);
                        var point2 = line.Substring(20, 10);

                        var p1 = GetPointKey(point1, pointKeys);
                        var p2 = GetPointKey(point2, pointKeys);
                        // The two-character section code groups records into one imported surface
                        // named "import" plus the code.
                        var section = line.Substring(7, 2);
                        if(!dataDictionary.ContainsKey(section))
                        {
                            var element = new MementoRebData();
                            element.Name = "import" + section;
                            element.Vertices = new Dictionary<int, Point3d>();
                            element.Triangles = new Dictionary<int, TriangleDtm>();
                            dataDictionary.Add(section, element);
                        }
                        
                        if(intercharacter - '0' == 1)
                            dataDictionary[section].Boundaries.Add(new LineDTM(p1, p2));
                        else
                            dataDictionary[section].Breaklines.Add(new LineDTM(p1, p2));
                        
                        // Looks the points up in pointList, so it throws when a segment uses a
                        // point with no earlier 45 record.
                        AddVertices(section, new int[] { p1, p2 }, dataDictionary, pointList);
                    }

                    if (recordType == "58")
                    {
                        var section = line.Substring(7, 2);
                        // The triangle number from the file becomes the dictionary key, so a
                        // duplicate number within a section throws at the Add below.
                        var index = int.Parse(line.Substring(9, 11));
                        var point0 = GetPointKey(line.Substring(20, 10), pointKeys);
                        var point1 = GetPointKey(line.Substring(30, 10), pointKeys);
                        var pointCount = line.Length > 49 ? 10 : line.Length - 40; // Some programs can create different number of characters for this field and use spaces as a terminal character
                        var point2 = GetPointKey(line.Substring(40, pointCount), pointKeys); 
                        if(!dataDictionary.ContainsKey(section))
                        {
                            var element = new MementoRebData();
                            element.Name = "import" + section;
                            element.Vertices = new Dictionary<int, Point3d>();
                            element.Triangles = new Dictionary<int, TriangleDtm>();
                            dataDictionary.Add(section, element);
                        }

                        var dtmObject = new TriangleDtm(point0, point1, point2);

                        // Coordinates are resolved here, so a missing point throws.
                        dtmObject.Point0 = pointList[point0];
                        dtmObject.Point1 = pointList[point1];
                        dtmObject.Point2 = pointList[point2];

                        dataDictionary[section].Triangles.Add(index, dtmObject);

                        AddVertices(section, new int[] { point0, point1, point2 }, dataDictionary, pointList);
                    }
                }
                
                // Every section is renumbered only after the whole file is read, because later
                // records can still add vertices to any section.
                MementoRebDataList = dataDictionary.Values.ToList();
                foreach (var item in MementoRebDataList)
                {
                    item.NormalizeData();
                }
            }
        }

        /// <summary>
        /// Gives each distinct trimmed text a sequential id starting at 0. " 17" and "17" share an
        /// id, while "017" gets its own.
        /// </summary>
        private static int GetPointKey(string text, Dictionary<string, int> keys)
        {
            var key = text.Trim();
            int id;
            if (!keys.TryGetValue(key, out id))
            {
                id = keys.Count;
                keys.Add(key, id);
            }
            return id;
        }

        /// <summary>
        /// Adds each referenced point to the section once, in first-reference order; this order
        /// sets the final numbering in NormalizeData.
        /// </summary>
        private static void AddVertices(string name, int[] points, Dictionary<string, MementoRebData> dataDictionary, Dictionary<int, Point3d> pointList)
        {
            var element = dataDictionary[name];
            foreach (var point in points)
            {
                if (!element.Vertices.ContainsKey(point))
                    element.Vertices.Add(point, pointList[point]);
            }
        }
    }

    /// <summary>
    /// One imported section; ConvertFromReb creates Vertices and Triangles, and the line lists
    /// exist from construction.
    /// </summary>
    public class MementoRebData
    {
        public Dictionary<int, Point3d> Vertices;
        public Dictionary<int, TriangleDtm> Triangles;
        public List<LineDTM> Breaklines { get; } = new List<LineDTM>();
        public List<LineDTM> Boundaries { get; } = new List<LineDTM>();
        public string Name;

        /// <summary>
        /// Replaces the import-time vertex keys with consecutive indices 0..n-1 in the order the
        /// vertices were added, then rewrites every triangle and line end through the same mapping.
        /// All referenced keys must be present in Vertices, which AddVertices guarantees during
        /// import.
        /// </summary>
        public void NormalizeData()
        {
            // For example, keys added in the order 4, 0, 7 become 0, 1, 2, and a triangle (7, 4,
            // 0) becomes (2, 0, 1).
            int counter = 0;
            Dictionary<int, Point3d> _vertices = new Dictionary<int, Point3d>();
            Dictionary<int, int> _conversion = new Dictionary<int, int>();
            foreach (var item in Vertices)
            {
                _vertices.Add(counter, item.Value);
                _conversion.Add(item.Key, counter);
                counter++;
            }

            foreach (var tri in Triangles)
            {
                // Only the index fields change; the stored corner coordinates are still valid.
                tri.Value.P0 = _conversion[tri.Value.P0];
                tri.Value.P1 = _conversion[tri.Value.P1];
                tri.Value.P2 = _conversion[tri.Value.P2];
            }

            foreach (var line in Breaklines)
            {
                line.P1 = _conversion[line.P1];
                line.P2 = _conversion[line.P2];
            }

            foreach (var line in Boundaries)
            {
                line.P1 = _conversion[line.P1];
                line.P2 = _conversion[line.P2];
            }

            // The vertex map is swapped only after every lookup, so all the rewrites above use the
            // old keys.
            Vertices = _vertices;
        }
    }
}
