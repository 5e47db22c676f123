/*
 * Decides whether a point lies inside a polyline's outline by ray casting. A line starts at the
 * point and runs away from the closest point on the polyline, and an odd number of hits means
 * inside. One point collection and one Line are reused across calls and freed in Dispose, so an
 * instance cannot be used after disposal. An open polyline is closed for the duration of the test
 * and then reopened.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SharedUtilities.Geometry.PointCheck
{
    /// <summary>
    /// Holds the verdict with the original test point, the nearest polyline point and the unit
    /// direction from the test point to that nearest point.
    /// </summary>
    public struct PointInsideCheckResult
    {
        public Point3d TestPoint { get; }
        public Point3d ClosestPoint { get; }
        public Vector3d TestToClosestDirection { get; }

        public bool IsInside { get; }

        public PointInsideCheckResult(bool isInside, Point3d testPoint, Point3d closestPoint)
        {
            IsInside = isInside;
            TestPoint = testPoint;
            ClosestPoint = closestPoint;
            TestToClosestDirection = testPoint.GetVectorTo(closestPoint).GetNormal();
        }
    }

    public class PointLocationCheck : System.IDisposable
    {
        Point3dCollection collection;
        Line line;

        public PointLocationCheck()
        {
            collection = new Point3dCollection();
            line = new Line();
        }

        public PointInsideCheckResult CheckIsInside(Polyline polyline, Point3d testPoint)
        {

            double elevation = polyline.Elevation;
            // The point is moved to the polyline's elevation so the closest-point and intersection
            // queries work in the polyline's plane.
            var testPointSameElevation = testPoint.GetOnZ(elevation);

            collection.Clear();

            var excuteAfter = new System.Action(() => { });
            var executeBefore = new System.Action(() => { });

            // Closing the polyline brings its closing segment into both queries. Setting Closed
            // needs write access, so a polyline opened for read is upgraded first and downgraded
            // afterwards.
            if (!polyline.Closed)
            {
                if (!polyline.IsWriteEnabled)
                {
                    polyline.UpgradeOpen();
                    executeBefore = () => polyline.DowngradeOpen();
                }

                polyline.Closed = true;
                excuteAfter = () => polyline.Closed = false;
            }

            var closetPoint = polyline.GetClosestPointTo(testPointSameElevation, false);

            // Get vector from closest Point to Test point
            //  then extend it to make intersection going through possible closed polyline

            var closestVec = closetPoint.GetVectorTo(testPointSameElevation);
            // The length is the point-to-polyline distance plus the whole polyline length,
            // doubled, so the line reaches past every part of the outline; e.g. distance 3 and
            // length 40 give 86.
            var len = (closestVec.Length + polyline.Length) * 2;

            var extentedDirection = closestVec.GetNormal() * len;

            line.StartPoint = testPointSameElevation;
            line.EndPoint = line.StartPoint.Add(extentedDirection);

            // Intersect mode 0 (OnBothOperands) counts only hits that lie on both the polyline and
            // the finite line.
            polyline.IntersectWith(line, 0, collection, System.IntPtr.Zero, System.IntPtr.Zero);
            // Closed is reset while the polyline is still write-enabled, so this call must come
            // before the downgrade.
            excuteAfter();
            executeBefore();

            // For example, a point inside a convex outline gives one crossing, and a point outside
            // gives none because the line points away from the shape.
            var isInside = collection.Count % 2 == 1;

            var result = new PointInsideCheckResult(isInside, testPoint, closetPoint);

            return result;
        }

        /// <summary>
        /// Runs the single-point check for each point in order, reusing the same buffers; an empty
        /// array gives an empty list.
        /// </summary>
        public IEnumerable<PointInsideCheckResult> CheckIsInside(Polyline polyline, params Point3d[] testPoints)
        {
            var results = new List<PointInsideCheckResult>();
            foreach (var p in testPoints)
            {
                results.Add(CheckIsInside(polyline, p));
            }

            return results;
        }

        /// <summary>
        /// The fields are set to null so that a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            collection?.Dispose();
            line?.Dispose();

            collection = null;
            line = null;
        }
    }
}
