/*
 * Wraps either a 2D line segment or a circular arc so that callers can intersect, measure
 * distance, pick a sample point and draw without checking which kind it is. The isLine flag, set
 * once by the chosen constructor, decides which of the two segment fields is used. Each instance
 * takes a sequential id from a static counter shared by all wrappers.
 */
using Teigha.Geometry;

namespace Alvolor.Hatches
{
    public class WraperEntity
    {
        public readonly LineSegment2d lineSegment;
        public readonly CircularArc2d arcSegment;
        /// <summary>
        /// Each constructor reads this counter and then increments it, so ids start at 0 and rise
        /// by one for each wrapper created.
        /// </summary>
        static int staticId = 0;
        public readonly int id;

        public readonly bool isLine;
        public WraperEntity(LineSegment2d lineSegment2d)
        {
            this.lineSegment = lineSegment2d;
            this.isLine = true;
            id = staticId++;
        }
        public WraperEntity(CircularArc2d circularArc2d)
        {
            this.arcSegment = circularArc2d;
            this.isLine = false;
            id = staticId++;
        }
        public Point2d[] IntersectWith(LinearEntity2d lineEntity)
        {
            if (isLine)
            {
                return lineSegment.IntersectWith(lineEntity);
            }
            else
            {
                var result = arcSegment.IntersectWith(lineEntity);
                if (result is null) return result;
                // A second point at exactly (0,0) is treated as an empty slot, so the result is
                // cut down to a one-element array holding the first point.
                if(result[1].X==0 &&result[1].Y==0)
                {
                    var p = result[0];
                    result = new Point2d[1];
                    result[0] = p;
                }
                return result;
            }
        }
        public Point2d GetRandomPoint()
        {

            if (isLine) return lineSegment.PointOnLine;
            else
            {
                // The angle is converted to degrees, advanced by 0.1 and converted back. This
                // gives a direction just past the start of the arc, turned the same way the arc
                // runs.
                var a = arcSegment.StartAngle;
                a = Helper.RadToDegree(a);
                a += 0.1;
                a = Helper.DegreeToRad(a);
                var vec = arcSegment.ReferenceVector.RotateBy(arcSegment.IsClockWise ? -a : a);
                // The line runs through the center along that direction, so its first intersection
                // with the arc is returned as the sample point.
                var line = new Line2d(arcSegment.Center, vec);
                var pf = arcSegment.IntersectWith(line);
                return pf[0];
            }

        }
        public double GetDistanceTo(Line2d line2d)
        {
            if (isLine) return lineSegment.GetDistanceTo(line2d);
            else return arcSegment.GetDistanceTo(line2d);
        }
        public double GetDistanceTo(Point2d point2d)
        {
            if (isLine) return lineSegment.GetDistanceTo(point2d);
            else return arcSegment.GetDistanceTo(point2d);
        }
        public void Draw()
        {
            if (isLine)
            {
                Helper.DrawLine(
                    Helper.ToPoint3d_Em(lineSegment.StartPoint),
                    Helper.ToPoint3d_Em(lineSegment.EndPoint)
                    );
            }
            else
            {
                Helper.DrawArc(Helper.ToPoint3d_Em(arcSegment.Center),
                    arcSegment.Radius,
                    arcSegment.StartAngle, arcSegment.EndAngle);
            }
        }
    }
}
