/*
 * Builds a U-shaped channel cross-section as one closed outline: walls a tenth of the diameter
 * thick surround a trough one diameter wide and half a diameter deep, open at the top.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class RectangleProfileOpen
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
            // Matches the outline's width, the diameter plus two walls of 0.2 × radius each.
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

            // The path runs down the outside, across the outer base, up the right wall, then back
            // in along the trough; closing the polyline joins the trough's top left corner to this
            // start.
            Point2d p = new Point2d(-radius - height, 0);
            
            Point2d p2 = p;

            points.Add(p);

            p2 = p2.Add(new Vector2d(0, -mLen - height));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(height + 2 * radius + height, 0));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(0, height + mLen));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(-height, 0));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(0, -mLen));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(-2 * radius, 0));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(0, mLen));
            points.Add(p2);

            // After the lift by the radius, diameter 2 gives (-1.2,1), (-1.2,-0.2), (1.2,-0.2),
            // (1.2,1), (1,1), (1,0), (-1,0) and (-1,1).
            Point2d OffsetPoint = new Point2d(0, mLen);            
            var offSetVec = OffsetPoint.GetAsVector();

            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                point = point.Add(offSetVec);

                polyLine.AddVertexAt(i, point, 0, 0, 0);
            }
            
            
            return polyLine;
        }
    }
}
