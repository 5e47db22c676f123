/*
 * Holds the level lines for one station profile. NullStationLevel is a Level that keeps its
 * crown-of-the-road, ground-level and humus-line choices in its own fields with set-flags, not in
 * the static fields shared through Level. Levelline is one named polyline with a running bounding
 * box. Draw joins consecutive points, and AddPoint keeps the bounds current while it inserts by X.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Settings;
using Profiler.Select;

namespace Profiler.Construction
{
    public class NullStationLevel : Level
    {
        /// <summary>
        /// These are the level numbers chosen for this instance. Each one counts only while its
        /// flag below is true, because 0 is also the unset default.
        /// </summary>
        private int groundLevel, humusLine, crownOfTheRoad;

        /// <summary>
        /// The getters return null unless the matching flag is set, so a stale number is never
        /// looked up.
        /// </summary>
        private bool glSet = false;
        private bool hlSet = false;
        private bool cotrSet = false;

        /// <summary>
        /// Unlike the base version, this ignores a duplicate level instead of throwing and accepts
        /// an empty point list.
        /// </summary>
        public override void AddLevelline(int level, List<Point2D> points, string name)
        {
            if (levellines.ContainsKey(level))
                return;
            levellines.Add(level, new Levelline(level, name, points));
        }

        /// <summary>
        /// Any negative level clears the flag. The number is stored without checking that the
        /// levelline exists, so the getter's dictionary lookup needs that line to be present.
        /// </summary>
        public override void SetCrownOfTheRoad(int level)
        {
            if (level > -1)
                cotrSet = true;
            else
                cotrSet = false;

            crownOfTheRoad = level;

            // The index is fixed at 1 here rather than searched for a zero X as in Level, so
            // GetCrownOfTheRoadPoints reads points 0, 1 and 2 of the line.
            crownOfTheRoadAxisPointIndex = 1;
        }

        public override void SetGroundLevel(int level)
        {
            if (level > -1)
                glSet = true;
            else
                glSet = false;

            groundLevel = level;
        }

        public override void SetHumusLine(int level)
        {
            if (level > -1)
                hlSet = true;
            else
                hlSet = false;

            humusLine = level;
        }

        /// <summary>
        /// Every flag whose stored number matches is cleared, so the getters stop returning the
        /// removed line.
        /// </summary>
        public override void RemoveLevelline(int level)
        {
            if (groundLevel == level)
                glSet = false;

            if (humusLine == level)
                hlSet = false;

            if (crownOfTheRoad == level)
                cotrSet = false;

            base.RemoveLevelline(level);
        }

        public override Levelline GetCrownOfTheRoad() => !cotrSet ? null : levellines[crownOfTheRoad];

        public override Levelline GetGroundlevel() => !glSet ? null : levellines[groundLevel];

        public override Levelline GetHumusline() => !hlSet ? null : levellines[humusLine];
    }

    public class Levelline : IDrawable
    {
        /// <summary>
        /// This is the caller's list itself, not a copy, and GetPoints hands it back out, so
        /// changes made through either side are shared.
        /// </summary>
        List<Point2D> points;

        /// <summary>
        /// These bounds are kept in step by the constructor and AddPoint, and they stay 0 while
        /// there are no points.
        /// </summary>
        public double XMin { get; private set; }
        public double XMax { get; private set; }
        public double YMin { get; private set; }
        public double YMax { get; private set; }

        public int Level { get; private set; }
        public string Name { get; private set; }

        public virtual List<Point2D> GetPoints() => points;

        /// <summary>
        /// Each point is joined to the next one, so fewer than two points draw nothing.
        /// </summary>
        public void Draw(IDrawer drawer)
        {
            Point2D last = null;
            foreach (Point2D point in points)
            {
                if (last is not null)
                    drawer.DrawLine(last.X, last.Y, point.X, point.Y, AppSettings.LevelLineDraw);

                last = point;
            }
        }

        public Levelline(int level, string name) : this(level, name, new List<Point2D>())
        {
        }

        public Levelline(int level, string name, List<Point2D> points)
        {
            Level = level;
            Name = name;
            this.points = points;

            // The first point seeds all four bounds, and later points can only widen them.
            bool firstRun = false;
            foreach (Point2D point in points)
            {
                if (!firstRun)
                {
                    XMax = XMin = point.X;
                    YMax = YMin = point.Y;
                    firstRun = true;
                }
                else
                {
                    double x = point.X;
                    double y = point.Y;

                    if (x < XMin)
                        XMin = x;
                    else if (x > XMax)
                        XMax = x;

                    if (y < YMin)
                        YMin = y;
                    else if (y > YMax)
                        YMax = y;
                }
            }
        }

        public void AddPoint(Point2D point)
        {
            double x = point.X;
            double y = point.Y;

            // An empty list has no bounds yet, so the new point seeds them before the comparisons.
            if (points.Count == 0)
            {
                XMax = XMin = x;
                YMax = YMin = y;
            }

            if (x < XMin)
                XMin = x;
            else if (x > XMax)
                XMax = x;

            if (y < YMin)
                YMin = y;
            else if (y > YMax)
                YMax = y;

            // The point goes in before the first existing point with a smaller X, so a list
            // already in descending X stays that way. For example, X 5, 3, 1 plus 4 gives 5, 4, 3,
            // 1, and an equal X lands after its equals.
            int i = 0;
            foreach (Point2D p in points)
            {
                if (x - p.X > 0)
                {
                    break;
                }

                i += 1;
            }

            if (i == points.Count)
                points.Add(point);
            else
                points.Insert(i, point);
        }

        public void AddPoints(List<Point2D> pointList)
        {
            foreach (Point2D p in pointList)
                AddPoint(p);
        }
    }
}
