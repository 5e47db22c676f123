/*
 * Computed geometry of an arc: start, end and interpolated points, angle, radius, arc length,
 * concave or convex type, and min and max points; Refresh takes a Point2D.
 */
using Format066Holder;
using Profiler.Enums;
using System.Collections.Generic;

namespace Profiler.Construction
{
    public interface IArcParameter
    {
        Point2D GetStartPoint();
        Point2D EndPoint { get; }
        List<Point2D> InterpolatedPoints { get; }
        Angle ArcAngle { get; }
        double Radius { get; }
        double ArcLenght { get; }
        ArcType TypeOfArc { get; }
        void Refresh(Point2D p);
        Point2D MinPoint { get; }
        Point2D MaxPoint { get; }
    }
}
