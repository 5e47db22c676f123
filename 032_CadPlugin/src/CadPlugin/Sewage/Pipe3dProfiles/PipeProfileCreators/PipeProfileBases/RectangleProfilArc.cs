/*
 * Builds a channel profile with an arched floor as one closed polyline: two vertical sides, a
 * floor arc between them and a straight top edge that closes the shape. It has no hole. The bulge
 * below 1 keeps the arc between its corners, so the width equals the diameter, which
 * GetOuterDiameter returns unchanged.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class RectangleProfilArc
    {
        #region Private Struct

        private class CalculatedInner
        {
            public double ArcDepth { get; }
            public double Height { get; }
            public double Width { get; }

            public double TotalDepth { get => Height + ArcDepth; }
        }

        #endregion Private Struct

        static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var outer = CreateBaseOuter(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            return retVal;
        }

        public static double GetOuterDiameter(double diameter)
        {
            return diameter;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            // Side height and half-width both equal the radius. For diameter 2 the corners are
            // (-1, 1), (-1, 0), (1, 0) and (1, 1) before the final lift.
            var radius = diameter / 2;
            var height = radius;
            var width = radius;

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

            var poliline = new Polyline();
            poliline.Closed = true;

            double deltaY = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];

                point = point.Add(offsetPoint);
                var bulge = 0.0;
                // The segment from the second to the third corner becomes the floor. Bulge 0.5
                // (counterclockwise) bends it downward by half its half-chord, which is radius /
                // 2.
                if (i == 1)
                {
                    bulge = 0.5;
                    var distanseV = (points[i].GetVectorTo(points[i + 1]));
                    var radiousArc = bulge * (distanseV.Length / 2);
                    // This is the arc's depth, taken from the unshifted points, whose distance the
                    // offset does not change. For diameter 2 it is 0.5.
                    deltaY = radiousArc;
                }

                poliline.AddVertexAt(i, point, bulge, 0, 0);
            }

            // Lifting by the arc depth puts the lowest point of the arc on y = 0. For diameter 2
            // the corners end at y = 0.5 and 1.5.
            var displacement = Matrix3d.Displacement(new Vector3d(0, deltaY, 0));
            poliline.TransformBy(displacement);
            return poliline;
        }
    }
}
