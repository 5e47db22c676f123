/*
 * Builds a rectangular cross-section with a wall. The inner rectangle, one diameter wide and half
 * a diameter tall with its base on the origin, is added to the InnerEntities of an outer
 * rectangle. The outer rectangle frames it by 5 percent of the diameter on every side.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class RectangleProfileClosed
    {
        private static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var baseOuter = CreateBaseOuter(diameter);
            var baseInner = CreateBaseInner(diameter);

            var profile = new ComplexSolidProfile(baseOuter);
            profile.InnerEntities.Add(baseInner);

            return profile;
        }

        /// <summary>
        /// Equals the outer rectangle's width, the diameter plus the wall on both sides; diameter 2
        /// gives 2.2.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            return diameter + 2 * (diameter * 0.05);
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            double height = diameter * 0.05;
            double radius = diameter / 2;

            Polyline polyLine = new Polyline();
            polyLine.Closed = true;

            double mLen = radius;

            List<Point2d> points = new List<Point2d>();

            // Starting one wall thickness above and left of the inner corner, each side is
            // lengthened by two wall thicknesses.
            Point2d p = new Point2d(-radius - height, height);

            Vector2d offset = new Point2d().GetVectorTo(p);

            Point2d p2 = p;
            points.Add(p);

            p2 = p2.Add(new Vector2d(0, -mLen - 2 * height));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(2 * radius + 2 * height, 0));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(0, mLen + 2 * height));
            points.Add(p2);

            // Both rectangles are lifted by the radius, so with diameter 2 the outer corners end
            // at (-1.1,1.1), (-1.1,-0.1), (1.1,-0.1) and (1.1,1.1).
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

        /// <summary>
        /// Uses the same lift as the outer rectangle; with diameter 2 its corners are (-1,1),
        /// (-1,0), (1,0) and (1,1), a wall of 0.1 inside the outer one.
        /// </summary>
        public static Entity CreateBaseInner(double diameter)
        {
            double radius = diameter / 2;
            double height = radius * WallThicknessPercent;

            Polyline polyLine = new Polyline();
            polyLine.Closed = true;

            double mLen = radius;

            List<Point2d> points = new List<Point2d>();

            Point2d p = new Point2d(-radius, 0);

            Vector2d offset = new Point2d().GetVectorTo(p);

            Point2d p2 = p;
            points.Add(p);

            p2 = p2.Add(new Vector2d(0, -mLen));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(2 * radius, 0));
            points.Add(p2);

            p2 = p2.Add(new Vector2d(0, mLen));
            points.Add(p2);
                        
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
