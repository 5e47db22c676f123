/*
 * Keeps a station's level lines keyed by level number. Static fields record which level acts as
 * crown of the road, ground level and humus line for every Level instance at once. The setters
 * store the chosen number and then check it against this instance's own lines, and the getters and
 * draw helpers look the number up again in whichever instance they are called on.
 * RefreshLevellines scans every station of every axis and keeps the levels present everywhere. It
 * then caches which of those levels qualify as crown of the road, meaning a point at X zero
 * flanked by negative and positive X, and lists all of them as ground or humus candidates. Adding
 * or removing a line clears that cache.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Select;
using Profiler.Settings;

namespace Profiler.Construction
{
    public class Level : IDrawable
    {
        /// <summary>
        /// The lines of this instance are ordered by level number, so Draw and GetAllLevellines
        /// walk them from the lowest level up.
        /// </summary>
        protected SortedDictionary<int, Levelline> levellines = new SortedDictionary<int, Levelline>();

        /// <summary>
        /// This is the position of the X-zero point on this instance's crown line, and
        /// GetCrownOfTheRoadPoints reads the points on either side of it.
        /// </summary>
        protected int crownOfTheRoadAxisPointIndex { get; set; }

        /// <summary>
        /// These values are shared by all instances, and -1 means unset.
        /// </summary>
        private static int crownOfTheRoad = -1;
        private static int groundLevel = -1;
        private static int humusLine = -1;

        /// <summary>
        /// False forces RefreshLevellines to rescan before either candidate list is returned.
        /// </summary>
        private static bool areLevellinesValid = false;
        private static SortedDictionary<int, bool> levellinesForCOTR = new SortedDictionary<int, bool>();
        private static SortedDictionary<int, bool> levellinesForGLAndHL = new SortedDictionary<int, bool>();

        public static bool IsGroundLevelSet => groundLevel != -1;
        public static bool IsCrownOfTheRoadSet => crownOfTheRoad != -1;
        public static bool IsHumusLineSet => humusLine != -1;

        public static int Groundlevel => groundLevel;
        public static int CrownOfTheRoad => crownOfTheRoad;
        public static int HumusLevel => humusLine;


        /// <summary>
        /// Only levels that Selection reports as displayed are drawn.
        /// </summary>
        public virtual void Draw(IDrawer drawer)
        {
            foreach (int level in levellines.Keys)
                if (Selection.IsLevellineDisplayed(level))
                    levellines[level].Draw(drawer);
        }

        public virtual void SetGroundLevel(int level)
        {
            // The shared value is stored before the existence check, so it stays set even when the
            // exception is thrown. A value of -1 unsets it and skips the check.
            groundLevel = level;
            if (level == -1)
                return;

            if (!levellines.ContainsKey(level))
                throw new System.Exception();
        }

        public virtual void SetHumusLine(int level)
        {
            humusLine = level;
            if (level == -1)
                return;

            if (!levellines.ContainsKey(level))
                throw new System.Exception();
        }

        public virtual void SetCrownOfTheRoad(int level)
        {
            crownOfTheRoad = level;
            if (level == -1)
                return;

            if (!levellines.ContainsKey(level))
                throw new System.Exception();

            List<Point2D> points = levellines[level].GetPoints();

            // The loop counts points until the first one whose X passes IsZero, and with no such
            // point the index ends at the point count. For example, X -3, 0, 2 gives 1.
            crownOfTheRoadAxisPointIndex = 0;

            foreach (var point in points)
            {
                if (point.X.IsZero())
                {
                    break;
                }
                crownOfTheRoadAxisPointIndex++;
            }

        }

        public virtual Levelline GetGroundlevel() => groundLevel < 0 ? null : levellines[groundLevel];

        public virtual Levelline GetHumusline() => humusLine < 0 ? null : levellines[humusLine];

        public virtual Levelline GetCrownOfTheRoad() => crownOfTheRoad < 0 ? null : levellines[crownOfTheRoad];

        /// <summary>
        /// Returns the neighbour before the axis point, the axis point itself and the neighbour
        /// after. The index must lie between 1 and the count minus 2, or the list indexer throws.
        /// </summary>
        public virtual List<Point2D> GetCrownOfTheRoadPoints()
        {
            if (crownOfTheRoad >= 0)
            {
                List<Point2D> points = new List<Point2D>(3);
                Levelline levelline = GetCrownOfTheRoad();
                List<Point2D> list = levelline.GetPoints();
                points.Add(list[crownOfTheRoadAxisPointIndex - 1]);
                points.Add(list[crownOfTheRoadAxisPointIndex]);
                points.Add(list[crownOfTheRoadAxisPointIndex + 1]);

                return points;
            }
            return null;
        }

        public virtual List<Point2D> GetLevellinePoints(int level)
        {
            if (!levellines.ContainsKey(level))
                throw new System.Exception();
            return levellines[level].GetPoints();
        }

        public virtual Levelline GetLevelline(int level)
        {
            if (!levellines.ContainsKey(level))
                throw new System.Exception();

            return levellines[level];
        }

        public virtual bool DoesLevellineExist(int level) => levellines.ContainsKey(level);

        /// <summary>
        /// The default name is BasicObjectsNames.DefaultLevellineName, a space and the level
        /// number.
        /// </summary>
        public virtual void AddLevelline(int level, List<Point2D> points)
        {
            // The cache is invalidated first, even when the add then throws.
            areLevellinesValid = false;
            if (points.Count < 1)
                throw new System.Exception();
            AddLevelline(level, points, BasicObjectsNames.DefaultLevellineName + " " + level.ToString());

        }

        public virtual void AddLevelline(int level, List<Point2D> points, string name)
        {
            areLevellinesValid = false;
            if (points.Count < 1)
                throw new System.Exception();
            // SortedDictionary.Add throws on a level that is already present.
            levellines.Add(level, new Levelline(level, name, points));
        }

        public virtual void RemoveLevelline(int level)
        {
            areLevellinesValid = false;
            if (levellines.ContainsKey(level))
                levellines.Remove(level);

            // The level is also dropped from the shared candidate lists, so they match the
            // remaining lines until the next refresh.
            if (levellinesForCOTR.ContainsKey(level))
                levellinesForCOTR.Remove(level);

            if (levellinesForGLAndHL.ContainsKey(level))
                levellinesForGLAndHL.Remove(level);
        }


        internal virtual void DrawCrownOfTheRoad(IDrawer drawer)
        {
            Levelline cotr = GetCrownOfTheRoad();
            if (cotr != null)
                cotr.Draw(drawer);
        }

        internal virtual void DrawGroundLevel(IDrawer drawer)
        {
            Levelline gl = GetGroundlevel();
            if (gl != null)
                gl.Draw(drawer);
        }

        internal virtual void DrawHumusLine(IDrawer drawer)
        {
            Levelline hl = GetHumusline();
            if (hl != null)
                hl.Draw(drawer);
        }

        internal virtual List<Levelline> GetAllLevellines()
        {
            return levellines.Values.ToList();
        }

        public static List<int> GetLevellinesForCOTR()
        {
            // Both candidate getters return the keys in ascending order from the sorted
            // dictionaries.
            RefreshLevellines();
            return levellinesForCOTR.Keys.ToList();
        }

        public static List<int> GetLevellinesForGLAndHL()
        {
            RefreshLevellines();
            return levellinesForGLAndHL.Keys.ToList();
        }

        private static void RefreshLevellines()
        {
            if (areLevellinesValid)
                return;


            // Maps each level to its crown-candidate flag. Every level that survives becomes a
            // ground/humus candidate whatever its flag.
            Dictionary<int, bool> levellinesCalced = new Dictionary<int, bool>();
            List<int> firstStationLevellines = new List<int>();
            bool first = false;

            // Pass one takes the levels of the first station met and drops any level that a later
            // station lacks. With no stations at all, both lists end up empty.
            foreach (Axis axis in Provider.Instance.GetAllAxes())
                foreach (Station station in axis.GetAllStations())
                {
                    if (!first)
                    {
                        foreach (Levelline line in station.GetAllLevellines())
                        {
                            levellinesCalced.Add(line.Level, true);
                            firstStationLevellines.Add(line.Level);
                        }

                        first = true;
                    }
                    else
                    {
                        foreach (int level in firstStationLevellines)
                        {
                            if (!station.StationLevel.DoesLevellineExist(level))
                                if (levellinesCalced.ContainsKey(level))
                                    levellinesCalced.Remove(level);
                        }
                    }

                    first = true;
                }

            int[] levels = levellinesCalced.Keys.ToArray();

            foreach (Axis axis in Provider.Instance.GetAllAxes())
                foreach (Station station in axis.GetAllStations())
                {
                    // Pass two checks each common level at every station. The levels array and the
                    // dictionary count stay in agreement because this pass only changes values and
                    // never removes keys.
                    for (int j = 0; j < levellinesCalced.Count; j++)
                    {
                        List<Point2D> points = station.StationLevel.GetLevellinePoints(levels[j]);

                        // This finds the index of the first point with X exactly 0.0, and with
                        // none it equals the count.
                        int oIndex = 0;
                        foreach (Point2D p in points)
                        {
                            if (p.X == 0.0)
                            {
                                break;
                            }
                            else
                            {
                                oIndex += 1;
                            }
                        }

                        // A zero point that is first, last or absent rules the level out. For
                        // example, X 0, 2, 5 gives index 0, and X -2, 1, 4 gives 3, which equals
                        // the count.
                        if (oIndex == 0 || oIndex >= points.Count - 1)
                        {
                            levellinesCalced[levels[j]] = false;
                            continue;
                        }

                        if (!levellinesCalced[levels[j]])
                            continue;

                        // Otherwise the neighbours must lie on opposite sides. X -4, -1, 0, 3
                        // gives index 2, with -1 below zero and 3 above, so the level stays a
                        // candidate. When the test fails, the level is dropped and that station's
                        // axis index is set to oIndex.
                        if (!(points[oIndex - 1].X < 0.0 && points[oIndex].X.IsZero()) || !(points[oIndex + 1].X > 0.0))
                        {
                            levellinesCalced[levels[j]] = false;
                            station.StationLevel.crownOfTheRoadAxisPointIndex = oIndex;
                        }
                    }
                }

            // The lists are rebuilt from scratch, and the bool stored in the ground/humus list is
            // never read by the getters.
            levellinesForCOTR = new SortedDictionary<int, bool>();
            levellinesForGLAndHL = new SortedDictionary<int, bool>();

            foreach (KeyValuePair<int, bool> p in levellinesCalced)
            {
                if (p.Value)
                    levellinesForCOTR.Add(p.Key, true);

                levellinesForGLAndHL.Add(p.Key, false);
            }

            areLevellinesValid = true;
        }


        /// <summary>
        /// Unsets the three shared choices and empties both candidate lists, while each instance
        /// keeps its own lines.
        /// </summary>
        internal static void Dispose()
        {
            crownOfTheRoad = groundLevel = humusLine = -1;
            levellinesForCOTR = new SortedDictionary<int, bool>();
            levellinesForGLAndHL = new SortedDictionary<int, bool>();
        }
    }
}
