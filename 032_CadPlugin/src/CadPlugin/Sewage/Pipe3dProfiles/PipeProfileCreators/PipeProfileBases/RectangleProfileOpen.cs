/*
 * Builds an open rectangular channel as one closed U-shaped polyline that traces the outside of
 * the walls and floor and comes back along the inside, leaving the top open. The walls and floor
 * are 20 % of the radius thick, so the total width is 1.2 × diameter, the value GetOuterDiameter
 * returns.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class RectangleProfileOpen
    {
        static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var outer = CreateBaseOuter(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            return retVal;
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
            // The first four points trace the outside (down, across, up), and the last four step
            // in by the wall and trace the inside. Closing the polyline joins the last point to
            // the first across the top of the left wall.
            var startPoint = new Point2d(-(radius + delta), 0);
            Point2d pnt2 = startPoint;
            List<Point2d> points = new List<Point2d>();
            points.Add(startPoint);
            pnt2 = pnt2.Add(new Vector2d(0, -(height + delta)));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(delta + 2 * radius + delta, 0));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(0, delta + height));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(-(delta), 0));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(0, -(height)));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(-2 * radius, 0));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(0, height));
            points.Add(pnt2);

            // Lifting by the radius puts the inner floor on y = 0. For diameter 2 (wall 0.2) the
            // outer edges are at x = ±1.2, the underside of the floor at y = -0.2, and the wall
            // tops at y = 1.
            var curentPoint = new Point2d(0, height);
            var offsetPoint = curentPoint.GetAsVector();

            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];

                point = point.Add(offsetPoint);
                poliline.AddVertexAt(i, point, 0, 0, 0);
            }

            return poliline;
        }
    }
}
