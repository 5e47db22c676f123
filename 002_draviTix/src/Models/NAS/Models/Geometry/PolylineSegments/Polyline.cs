/*
 * Multi-point segment. The constructor builds AllPoints once, as start, then the inner points in
 * order, then end. AllPoints is therefore a fixed list, while InnerPoints keeps the caller's
 * sequence exactly as it was passed.
 */
using System.Collections.Generic;
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Geometry.PolylineSegments
{
    internal class Polyline : PolylineSegment
    {
        public Polyline(Point3d start, Point3d end, IEnumerable<Point3d> innerPoints) : base(start, end)
        {
            InnerPoints = innerPoints;
            var allPoints = new List<Point3d>();
            allPoints.Add(start);
            allPoints.AddRange(innerPoints);
            allPoints.Add(end);
            AllPoints = allPoints;
        }
        public IEnumerable<Point3d> InnerPoints { get; }
        public IEnumerable<Point3d> AllPoints { get; }
    }
}
