/*
 * Reads a whitespace-separated XYZ text file into a Points table. The first line starting with a
 * digit fixes where the X, Y and Z columns sit; every data line is then cut at those same
 * character positions rather than split, so the file must use fixed column widths. Lines that are
 * empty or start with anything other than a digit, such as headers, are skipped.
 */
using System.Globalization;
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class PointsFileLoader
    {
        public const int IncludeAllPoints = -1;
        /// <summary>
        /// Caps how many lines are read; IncludeAllPoints (-1) reads the whole file.
        /// </summary>
        public static int MaximumNumberOfPoints = IncludeAllPoints;

        //loads coordinates index from file
        private static Indexes CheckIndexes(string s)
        {
            // Consecutive separators produce empty pieces, each advancing startIndex by one.
            // Example: "10.5  20.25 3" gives X at 0 length 4, Y at 6 length 5, Z at 12 length 1.
            var sPieces = s.Split(' ', '\t');
            var maximumCoordinatesOnLineEdge = false;

            var Xloaded = false;
            var Yloaded = false;
            var Zloaded = maximumCoordinatesOnLineEdge;
            var ind = new Indexes();
            var startIndex = 0;
            for (int i = 0; i < sPieces.Length; i++)
            {
                var s2 = sPieces[i];
                if (s2.Trim() == "")
                {
                    startIndex += s2.Length + 1;
                    continue;
                }
                // The value is discarded; double.Parse throws if one of the first three pieces is
                // not an invariant-culture number.
                var val = Parse(s2);
                if (!Xloaded)
                {
                    ind.X.StartIndex = startIndex;
                    ind.X.Length = s2.Length;
                    Xloaded = true;
                }
                else if (!Yloaded)
                {
                    ind.Y.StartIndex = startIndex;
                    ind.Y.Length = s2.Length;
                    Yloaded = true;
                }
                else if (!Zloaded)
                {
                    ind.Z.StartIndex = startIndex;
                    ind.Z.Length = s2.Length;
                    Zloaded = true;
                    // Pieces after Z, if any, are not examined.
                    break;
                }
                startIndex += s2.Length + 1;
            }
            return ind;
        }

        private static double Parse(string s)
        {
            return double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        //parse coordinates XYZ as string
        private static string[] GetCoordinates(string s, Indexes ind)
        {
            var coordinates = new string[3];
            coordinates[0] = s.Substring(ind.X.StartIndex, ind.X.Length);
            coordinates[1] = s.Substring(ind.Y.StartIndex, ind.Y.Length);
            var len = ind.Z.Length;
            //in case we will have point id and we will try to load it from fileLine index array
            //can apzear that len will be wrong
            if (ind.Z.StartIndex + len > s.Length) len = s.Length - ind.Z.StartIndex;
            coordinates[2] = s.Substring(ind.Z.StartIndex, len);
            return coordinates;
        }

        public static Points LoadPoints(System.IO.StreamReader fileStream)
        {
            var pointIndex = 0;
            Points table = null;
            using (var pb = new ProgressBar())
            {
                IEnumerable<string> list = null;
                //load all file
                var loadingList = new List<string>(MaximumNumberOfPoints > 0 ? MaximumNumberOfPoints : 1);
                int linesLoaded = 0;
                // With a positive maximum, the post-increment stops after exactly
                // MaximumNumberOfPoints lines.
                while (!fileStream.EndOfStream && (MaximumNumberOfPoints == IncludeAllPoints || linesLoaded++ < MaximumNumberOfPoints))
                {
                    loadingList.Add(fileStream.ReadLine());
                }
                list = loadingList;
                // First throws if no line starts with a digit, so the file needs at least one data
                // line.
                var ind = CheckIndexes(list.First(x => !string.IsNullOrEmpty(x) && '0' <= x[0] && x[0] <= '9'));
                //read rest of the file
                var totalNumberOfPoints = list.Count();
                var calculateEdge = true;
                table = new Points(calculateEdge, totalNumberOfPoints);

                pb.Start((uint)totalNumberOfPoints, "Loading points");
                pb.PerformIteration();
                var pointsLoadedToTable = 0;
                foreach (var line in list)
                {
                    pointIndex++;
                    // A negative coordinate or a leading blank in the first column makes the line
                    // skipped here.
                    if (string.IsNullOrEmpty(line) || !('0' <= line[0] && line[0] <= '9'))
                        continue;
                    var coordinates = GetCoordinates(line, ind);
                    {
                        var x = Parse(coordinates[0]);
                        var y = Parse(coordinates[1]);
                        var z = Parse(coordinates[2]);
                        table.AddPoint(new Point3d(x, y, z));
                        pointsLoadedToTable++;
                        pb.PerformIteration();
                    }
                }
                pb.Stop();
            }
            return table;
        }

        /// <summary>
        /// Character position and width of one coordinate field within a data line.
        /// </summary>
        class CoordinateString
        {
            public int StartIndex { get; set; }
            public int Length { get; set; }
        }

        class Indexes
        {
            public CoordinateString X { get; set; } = new CoordinateString();
            public CoordinateString Y { get; set; } = new CoordinateString();
            public CoordinateString Z { get; set; } = new CoordinateString();
        }
    }
}
