/*
 * Arc segment through a start point, a middle point and an end point. Its bulge is computed once
 * here from the 2D projections, so Z is ignored and later point changes don't update Bulge.
 */
using MyUtilities.Geometry;
using CadPlugin.Common;

namespace _draviTix.Models.NAS.Models.Geometry.PolylineSegments
{
    public class Arc : PolylineSegment
    {
        public Arc(Point3d start, Point3d end, Point3d middle) : base(start, end)
        {
            Middle = middle;
            Bulge = CADPolylineHelper.GetBulgeArc(
                CADGraphicsConverter.ToCADPoint(start.GetAs2d()),
                CADGraphicsConverter.ToCADPoint(middle.GetAs2d()),
                CADGraphicsConverter.ToCADPoint(end.GetAs2d()));
        }
        public Point3d Middle { get; set; }
        public double Bulge { get; private set; }
    }
}
