using System;
using System.Linq;

namespace CadPlugin.HatchToolbars.Data
{
    /// <summary>
    /// Height and width of an outline that is a rectangle: the side nearer the X axis is the width
    /// (Breite), the other the height (Hoehe).
    /// </summary>
    public static class HoheBreiteCalculator
    {
        /// <summary>False (and both values left as they are) when the points are not the corners of a rectangle.</summary>
        public static bool Calculate(ref double hoehe, ref double breite, MyUtilities.Geometry.Point3d[] points)
        {
            var pts = points.ToList();
            // a closing vertex repeating the first one is not a corner
            if (pts.Count == 5 && Distance(pts[0], pts[4]) < 1e-7)
                pts.RemoveAt(4);
            if (pts.Count != 4)
                return false;
            double[] dx = new double[4], dy = new double[4];
            for (int i = 0; i < 4; i++)
            {
                dx[i] = pts[(i + 1) % 4].X - pts[i].X;
                dy[i] = pts[(i + 1) % 4].Y - pts[i].Y;
            }
            double a = Math.Sqrt(dx[0] * dx[0] + dy[0] * dy[0]), b = Math.Sqrt(dx[1] * dx[1] + dy[1] * dy[1]);
            if (a < 1e-7 || b < 1e-7)
                return false;
            for (int i = 0; i < 4; i++)
            {
                var next = (i + 1) % 4;
                double len = Math.Sqrt(dx[i] * dx[i] + dy[i] * dy[i]), lenNext = Math.Sqrt(dx[next] * dx[next] + dy[next] * dy[next]);
                // right angle at every corner and opposite sides of equal length
                if (Math.Abs(dx[i] * dx[next] + dy[i] * dy[next]) > 1e-6 * len * lenNext || Math.Abs(len - (i % 2 == 0 ? a : b)) > 1e-6 * Math.Max(a, b))
                    return false;
            }
            bool firstIsWidth = Math.Abs(dx[0]) >= Math.Abs(dy[0]);
            breite = firstIsWidth ? a : b;
            hoehe = firstIsWidth ? b : a;
            return true;
        }

        static double Distance(MyUtilities.Geometry.Point3d p, MyUtilities.Geometry.Point3d q)
            => Math.Sqrt((p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y) + (p.Z - q.Z) * (p.Z - q.Z));
    }
}
