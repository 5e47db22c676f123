/*
 * Stores the three 3D corners of a terrain triangle together with their XY bounding box, which is
 * recomputed on every SetPoints call. Each instance gets a sequential Id from a static counter.
 * Height interpolation, centroid and point-in-triangle queries convert the corners to CAD points
 * and delegate to helper calculation classes.
 */
using MyUtilities.Geometry;
using MyUtilities.Helpers;

using SharedUtilities.Geometry;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public class Triangle
    {
        /// <summary>
        /// Counter shared by all instances. Each construction increments it atomically, so the
        /// first triangle after a reset gets Id 1.
        /// </summary>
        private static int id;

        public Point3d P1 { get; private set; }
        public Point3d P2 { get; private set; }
        public Point3d P3 { get; private set; }
        public double MaxX { get; private set; }
        public double MinX { get; private set; }
        public double MaxY { get; private set; }
        public double MinY { get; private set; }

        /// <summary>
        /// Creates a triangle with three default points, so its bounding box is zero until
        /// SetPoints is called.
        /// </summary>
        public Triangle() : this(default, default, default)
        { }

        public int Id { get; } = Interlocked.Increment(ref id);

        public Triangle(Point3d p1, Point3d p2, Point3d p3)
        {
            SetPoints(p1, p2, p3);
        }

        public static void ResetId() => id = 0;

        public IEnumerable<Point3d> GetPoints() => new[] { P1, P2, P3 };

        public void SetPoints(Point3d p1, Point3d p2, Point3d p3)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;

            // The bounds are seeded from p1 and then widened by p2 and p3. For (0,0), (4,-2) and
            // (1,3) the result is MinX 0, MaxX 4, MinY -2 and MaxY 3.
            MaxX = MinX = p1.X;
            MaxY = MinY = p1.Y;

            if (p2.X > MaxX) MaxX = p2.X;
            if (p2.X < MinX) MinX = p2.X;
            if (p2.Y > MaxY) MaxY = p2.Y;
            if (p2.Y < MinY) MinY = p2.Y;

            if (p3.X > MaxX) MaxX = p3.X;
            if (p3.X < MinX) MinX = p3.X;
            if (p3.Y > MaxY) MaxY = p3.Y;
            if (p3.Y < MinY) MinY = p3.Y;
        }

        public void SetPoints(IEnumerable<Point3d> pts)
        {
            // Requires at least three points; any further points are ignored.
            SetPoints(pts.ElementAt(0), pts.ElementAt(1), pts.ElementAt(2));
        }

        public double GetHeight(Point3d p)
        {
            // Only the X and Y of p are used. The plane through P1, P2 and P3 supplies the height
            // at that position.
            return Calculations.PointHeightInPlane(P1, P2, P3, new Point2d(p.X, p.Y));
        }

        public Point3d GetCenterOfGravity()
        {
            var pt = TriangleCalculations.GetCenterOfGravity(
                P1.ToCADPoint(),
                P2.ToCADPoint(),
                P3.ToCADPoint());

            return pt.FromCADPoint();
        }

        public bool IsPointInside(Point3d p)
        {
            var result = TriangleCalculations.IsPointInside(
                P1.ToCADPoint(),
                P2.ToCADPoint(),
                P3.ToCADPoint(),
                p.ToCADPoint());

            return result;
        }
    }
}
