/*
 * Collects loaded survey points in file order and, when edge values are enabled, tracks the lowest
 * and highest Z and the smallest coordinate step between consecutive points along X and along Y.
 */
using MyUtilities.Geometry;

namespace CadPlugin.PointReduction
{
    internal class Points
    {
        public IEnumerable<Point3d> AllPoints => points;
        public int TotalPoints => points.Count;
        public double MaximumHeight { get; set; }
        public double MinimumHeight { get; set; }
        Point3d lastPoint { get; set; }
        public bool CalculateEdgeValues { get; }
        private List<Point3d> points { get; set; } = new List<Point3d>();
        public double MinimumDistanceX { get; set; } = 1;
        public double MinimumDistanceY { get; set; } = 1;

        /// <summary>
        /// totalPoints only presizes the list; zero or less falls back to a capacity of 100.
        /// </summary>
        public Points(bool edgeValues = true, int totalPoints = 0)
        {
            CalculateEdgeValues = edgeValues;
            points = new List<Point3d>(totalPoints > 0 ? totalPoints : 100);
        }
        public void AddPoint(Point3d pt)
        {
            points.Add(pt);
            if (!CalculateEdgeValues) return;
            if (points.Count == 1)
            {
                MaximumHeight = pt.Z;
                MinimumHeight = pt.Z;
            }
            else
            {
                // Each point is compared only with the one before it, and since the minima start
                // at 1, only steps between 0.0001 and 1 change them. Example: X values 0, 0.5, 0.7
                // give 0.2.
                var distance = Math.Abs(pt.X - lastPoint.X);
                //too small values is not worth to calculate
                //10^-4 is under 1mm
                if (distance > 0.0001 && distance < MinimumDistanceX)
                    MinimumDistanceX = distance;
                distance = Math.Abs(pt.Y - lastPoint.Y);
                if (distance > 0.0001 && distance < MinimumDistanceY)
                    MinimumDistanceY = distance;

                if (MaximumHeight < pt.Z) MaximumHeight = pt.Z;
                if (MinimumHeight > pt.Z) MinimumHeight = pt.Z;
            }
            lastPoint = pt;
        }
    }
}
