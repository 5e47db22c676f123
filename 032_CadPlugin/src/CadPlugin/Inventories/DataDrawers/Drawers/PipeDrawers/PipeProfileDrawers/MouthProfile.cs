/*
 * Builds a mouth-shaped cross-section from two closed polylines drawn at a fixed reference size
 * and scaled by diameter / TopSectionWidht. CreateBaseInner must run first because it returns,
 * through its ref parameter, how far its lowest point lies below its local origin. CreateBaseOuter
 * uses that value for the same upward shift, so both shapes stay aligned with the inner shape's
 * lowest point on the origin.
 */
using CadPlugin.Common;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class MouthProfile
    {
        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            double bottomHeightPart = 0;

            var baseInner = CreateBaseInner(diameter, ref bottomHeightPart);
            var baseOuter = CreateBaseOuter(diameter, bottomHeightPart);

            var profile = new ComplexSolidProfile(baseOuter);
            profile.InnerEntities.Add(baseInner);

            return profile;
        }

        /// <summary>
        /// The inner shape is built only to produce bottomHeightPart; both temporary entities are
        /// disposed after the outer X extent is measured. That extent includes the outward bow of
        /// the upper side arcs, so it exceeds the span of the outer vertices.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            double bottomHeightPart = 0;

            var baseInner = CreateBaseInner(diameter, ref bottomHeightPart);
            var baseOuter = CreateBaseOuter(diameter, bottomHeightPart);
                                    
            var dim = baseOuter.GeometricExtents.MaxPoint.X - baseOuter.GeometricExtents.MinPoint.X;

            baseInner.Dispose();
            baseOuter.Dispose();

            return dim;
        }

        public static Entity CreateBaseInner(double diameter, ref double bottomHeightPart)
        {
            double TopSectionWidht = 5.5486;

            double topHeight = 2.52;

            double topRadiusHeight = 0.56;
            
            double bottomWidth = 2.5;

            double bottomHeight = 0.79;
            
            double topRadiusHof = 0.5;

            double topRadiusB = 0.3;
            double bottomRadiusS = 0.3;
            
            double bottomRadiusB = 0.35;
            
            Point2d[] points = new Point2d[4];

            points[0] = new Point2d(-topHeight, topRadiusHeight);
            points[1] = new Point2d(topHeight, topRadiusHeight);
            points[2] = new Point2d(bottomWidth, -bottomHeight);
            points[3] = new Point2d(-bottomWidth, -bottomHeight);

            Polyline polyline = new Polyline();

            polyline.Closed = true;

            // Every bulge is negative, so each segment arcs clockwise: the top edge bows upward,
            // the sides outward and the bottom edge downward.
            polyline.AddVertexAt(0, points[0], -topRadiusHof, 0, 0);
            polyline.AddVertexAt(1, points[1], -bottomRadiusB, 0, 0);
            polyline.AddVertexAt(2, points[2], -bottomRadiusS, 0, 0);
            polyline.AddVertexAt(3, points[3], -bottomRadiusB, 0, 0);

            // The bottom arc sags by its bulge times half its chord, so the lowest point lies 0.79
            // + 2.5 × 0.3 = 1.54 below the local origin.
            bottomHeightPart = bottomHeight + (points[2].GetVectorTo(points[3]).Length / 2) * bottomRadiusS;

            double attenuation = diameter / TopSectionWidht;            
            double scalefactor = attenuation;

            // Scaling about the origin comes before the shift, so the shift is multiplied by the
            // same factor; a diameter equal to TopSectionWidht keeps the drawn sizes.
            var m = Matrix3d.Scaling(scalefactor, new Point3d());
            polyline.TransformBy(m);

            Point2d OffsetPoint = new Point2d(0, bottomHeightPart * attenuation);            

            polyline.TransformBy(Matrix3d.Displacement(OffsetPoint.GetAs3d().GetAsVector()));

            return polyline;
        }

        public static Entity CreateBaseOuter(double diameter, double bottomHeightPart)
        {
            double TopSectionWidht = 5.5486;

            double topHeight = 3.1228;
            double topRadiusHeight = 0.5;

            double secFirstWidth = 3.1228;
            double secFirstHeight = 0.787;

            double secSecWidth = 2.5;
            double secSecHeight = 2.16;

            double roundRadiusHof = 0.5;
            double RingRadiusB = 0.35;

            Point2d[] points = new Point2d[6];

            points[0] = new Point2d(-topHeight, topRadiusHeight);
            points[1] = new Point2d(topHeight, topRadiusHeight);

            points[2] = new Point2d(secFirstWidth, -secFirstHeight);

            points[3] = new Point2d(secSecWidth, -secSecHeight);
            points[4] = new Point2d(-secSecWidth, -secSecHeight);

            points[5] = new Point2d(-secFirstWidth, -secFirstHeight);            

            Polyline polyline = new Polyline();

            polyline.Closed = true;

            // Only the top edge and the two upper side edges are arcs; the segments from vertex 2
            // through vertex 5 are straight, giving a flat base.
            polyline.AddVertexAt(0, points[0], -roundRadiusHof, 0, 0);
            polyline.AddVertexAt(1, points[1], -RingRadiusB, 0, 0);
            polyline.AddVertexAt(2, points[2], 0, 0, 0);
            polyline.AddVertexAt(3, points[3], 0, 0, 0);
            polyline.AddVertexAt(4, points[4], 0, 0, 0);
            polyline.AddVertexAt(5, points[5], -RingRadiusB, 0, 0);            
            
            double attenuation = diameter / TopSectionWidht;            
            double scalefactor = attenuation;

            var m = Matrix3d.Scaling(scalefactor, new Point3d());
            polyline.TransformBy(m);

            // With the inner shape's 1.54 shift, the flat outer base at -2.16 moves to -0.62
            // before scaling, below the inner shape's lowest point at 0.
            Point2d OffsetPoint = new Point2d(0, bottomHeightPart * attenuation);            

            polyline.TransformBy(Matrix3d.Displacement(OffsetPoint.GetAs3d().GetAsVector()));

            return polyline;
        }
    }
}
