/*
 * Builds a single-outline cross-section: a rectangle one diameter wide and half a diameter tall
 * whose bottom edge is an arc bowing downward, lifted so the arc's lowest point is on the origin.
 */
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class RectangleProfilArc
    {
        private static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var baseOuter = CreateBaseOuter(diameter);

            var profile = new ComplexSolidProfile(baseOuter);

            return profile;
        }

        /// <summary>
        /// The bottom arc's bulge is below 1, so it stays within the side walls and the width stays
        /// the diameter.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            return diameter;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            double radius = diameter / 2;

            Polyline polyLine = new Polyline();
            polyLine.Closed = true;
                        
            double mLen = radius;
            double mLen2 = radius;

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

            double heightDisplace = 0;
            for (int i=0; i < points.Count; i++)
            {
                var point = points[i];
                point = point.Add(offSetVec);

                double bulge = 0;
                // Only the bottom edge, from vertex 1 to vertex 2, is bulged; its sag is the bulge
                // times half the chord, 0.5 × radius.
                if (i == 1)
                {
                    bulge = .5;
                    double len = points[i].GetVectorTo(points[i + 1]).Length;
                    heightDisplace = bulge * (len / 2);
                }

                polyLine.AddVertexAt(i, point, bulge, 0, 0);
            }

            // Lifting by that sag puts the arc's lowest point at 0; with diameter 2 the vertices
            // end at (-1,1.5), (-1,0.5), (1,0.5) and (1,1.5).
            var m = Matrix3d.Displacement(new Vector3d(0, heightDisplace, 0));
            polyLine.TransformBy(m);

            return polyLine;
        }
    }
}
