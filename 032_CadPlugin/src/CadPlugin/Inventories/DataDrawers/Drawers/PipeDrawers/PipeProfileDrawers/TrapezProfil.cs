/*
 * Builds a trapezoid cross-section as one closed outline, made from a trapezoid path and the path
 * CreateOffsetPoints derives from it at a distance of 0.2 × radius.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class TrapezProfil
    {
        private static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var baseOuter = CreateBaseOuter(diameter);

            var profile = new ComplexSolidProfile(baseOuter);

            return profile;
        }

        public static double GetOuterDiameter(double diameter)
        {
            return diameter * (1 + WallThicknessPercent);
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            double radius = diameter / 2;
            double height = radius * WallThicknessPercent;

            Polyline polyLine = new Polyline();
            polyLine.Closed = true;

            double mLen = radius;

            List<Point2d> points = new List<Point2d>();

            Point2d p = new Point2d(-radius - height, 0);
            
            Point2d p2 = p;
            points.Add(p);


            points.Clear();

            // The trapezoid is as wide as the diameter at the top and half as wide at its base,
            // one radius lower.
            p2 = new Point2d(-radius, 0);
            points.Add(p2);

            p2 = new Point2d(-radius / 2, -radius);
            points.Add(p2);

            p2 = new Point2d(radius / 2, -radius);
            points.Add(p2);

            p2 = new Point2d(radius, 0);
            points.Add(p2);

            var resultPoints = CADCommonHelper.CreateOffsetPoints(points, height);
            

            // The outline follows the four offset points, then returns along the original path in
            // reverse, so CreateOffsetPoints must return at least four points.
            var enlarge = new Point2d[] { resultPoints[0], resultPoints[1], resultPoints[2], resultPoints[3], points[3], points[2], points[1], points[0] };



            Point2d OffsetPoint = new Point2d(0, mLen);
            polyLine.AddPoints(enlarge);

            // Lifting by the radius puts the trapezoid's base on the origin; with diameter 2 its
            // points become (-1,1), (-0.5,0), (0.5,0) and (1,1).
            var m = Matrix3d.Displacement(OffsetPoint.GetAs3d().GetAsVector());
            polyLine.TransformBy(m);
            
            return polyLine;
        }

    }
}
