/*
 * Builds a closed rectangular profile: a solid outline with a rectangular hole. The hole is one
 * diameter wide and half a diameter tall, with its floor on y = 0. The outer rectangle surrounds
 * it with the same margin on every side. For diameter 2 the inner corners are (±1, 0) and (±1, 1),
 * and the outer ones are (±1.1, -0.1) and (±1.1, 1.1).
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class RectangleProfileClosed
    {
        static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            // The outer rectangle becomes the solid, and the inner one is added as its hole.
            var outer = CreateBaseOuter(diameter);
            var inner = CreateBaseInner(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            retVal.InnerEntities.Add(inner);
            return retVal;
        }

        public static double GetOuterDiameter(double diameter)
        {
            return diameter + 2 * (diameter * 0.05);
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            // The outer margin is 5% of the diameter on each side, so the outline is 1.1 ×
            // diameter wide, as GetOuterDiameter reports.
            var delta = diameter * 0.05;
            var radius = diameter / 2;
            // Starting one margin above y = 0 and one margin left of the inner edge places this
            // corner one margin outside the inner top-left corner once both outlines are lifted.
            var startPoint = new Point2d(-(radius + delta), 0 + delta);
            Vector2d offset = new Point2d().GetVectorTo(startPoint);
            Point2d pnt2 = startPoint;
            List<Point2d> points = new List<Point2d>();
            var poliline = new Polyline();
            poliline.Closed = true;

            double height = radius;
            points.Add(startPoint);
            // Going down by the height plus two margins ends one margin below the inner floor.
            pnt2 = pnt2.Add(new Vector2d(0, -height - (2 * delta)));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(2 * radius + 2 * delta, 0));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(0, height + 2 * delta));
            points.Add(pnt2);

            // Both outlines get the same lift by the radius, so the margins stay equal on all four
            // sides.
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

        public static Entity CreateBaseInner(double diameter)
        {
            var radius = diameter / 2;
            var poliline = new Polyline();
            poliline.Closed = true;

            // The hole is as tall as the radius, so its height is half its width.
            double height = radius;
            var delta = radius * WallThicknessPercent;
            var startPoint = new Point2d(-(radius), 0);
            Vector2d offset = new Point2d().GetVectorTo(startPoint);
            Point2d pnt2 = startPoint;
            List<Point2d> points = new List<Point2d>();
            points.Add(startPoint);
            pnt2 = pnt2.Add(new Vector2d(0, -height));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(2 * radius, 0));
            points.Add(pnt2);
            pnt2 = pnt2.Add(new Vector2d(0, height));
            points.Add(pnt2);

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
