/*
 * Builds a trapezoid channel profile as one closed polyline: a band between the trapezoid line and
 * the offset copy that CADCommonHelper.CreateOffsetPoints returns for 20 % of the radius. The
 * trapezoid is one diameter wide at the top, half that at the floor and one radius deep. GetBottom
 * returns that depth, the same amount the outline is lifted by, while GetOuterDiameter computes
 * 1.2 × diameter without measuring.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class TrapezProfil
    {
        static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var outer = CreateBaseOuter(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            return retVal;
        }

        public static double GetBottom(double diameter)
        {
            return diameter / 2;
        }

        public static double GetOuterDiameter(double diameter)
        {
            return diameter * (1 + WallThicknessPercent);
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            var radius = diameter / 2;
            var poliline = new Polyline();
            poliline.Closed = true;

            double height = radius;
            var delta = radius * WallThicknessPercent;
            var startPoint = new Point2d(-(radius + delta), 0);
            Point2d pnt2 = startPoint;
            List<Point2d> points = new List<Point2d>();
            points.Add(startPoint);
            {
                points.Clear();
                // Trapezoid line before the lift. For diameter 2 the points are (-1, 0), (-0.5,
                // -1), (0.5, -1) and (1, 0).
                pnt2 = new Point2d(-radius, 0);
                points.Add(pnt2);
                {
                    pnt2 = new Point2d(-radius / 2, -radius);
                    points.Add(pnt2);
                    pnt2 = new Point2d(radius / 2, -radius);
                    points.Add(pnt2);
                }
                pnt2 = new Point2d(radius, 0);
                points.Add(pnt2);
            }
            var tempPoints = CADCommonHelper.CreateOffsetPoints(points, radius * WallThicknessPercent);

            var curentPoint = new Point2d(0, height);
            // The offset points are walked forward and the trapezoid points backward, so the
            // outline goes out along one line and returns along the other.
            poliline.AddPoints([
                tempPoints[0],
                tempPoints[1],
                tempPoints[2],
                tempPoints[3],
                points[3],
                points[2],
                points[1],
                points[0]]);

            // Lifts by the radius so the trapezoid floor sits on y = 0.
            var translate = curentPoint.GetAs3d().GetAsVector();

            var matrix = Matrix3d.Displacement(translate);
            poliline.TransformBy(matrix);

            return poliline;
        }
    }
}
