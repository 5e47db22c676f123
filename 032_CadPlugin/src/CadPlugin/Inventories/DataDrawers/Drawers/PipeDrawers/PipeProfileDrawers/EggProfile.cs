/*
 * Builds an egg-shaped cross-section from two closed, bulged polylines: the outer shape is the
 * profile base and the inner one is added to its InnerEntities. Both are laid out in units of the
 * radius and then shifted up so the inner shape's lowest point sits on the origin.
 * GetOuterDiameter builds a temporary outer shape only to measure it.
 */
using CadPlugin.Common;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class EggProfile
    {
        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var baseOuter = CreateBaseOuter(diameter);
            var baseInner = CreateBaseInner(diameter);

            var profile = new ComplexSolidProfile(baseOuter);
            profile.InnerEntities.Add(baseInner);

            return profile;
        }

        /// <summary>
        /// The width comes from the geometric extents, so it includes the top arc bulging past its
        /// end vertices and is slightly more than their 2.4 × radius span.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            var baseOuter = CreateBaseOuter(diameter);

            var dim = baseOuter.GeometricExtents.MaxPoint.X - baseOuter.GeometricExtents.MinPoint.X;

            baseOuter.Dispose();

            return dim;
        }

        public static Entity CreateBaseInner(double diameter)
        {            
            double radius = diameter / 2.0;
            double MainCenterHof = 1.1;
            double SubCenterHof = 0.5;
            double TeilHeightHof = 0.1;
            double TeilBreitHof = 1.5;

            double ConRadOuter = (MainCenterHof - 1.0) * radius;
            
            double TeilHeight = 1.5 * diameter;
            double SubRadOuter = radius / 2;
            double TeilRadOuter = TeilHeight - radius - SubRadOuter;

            double HeightEggSub = (SubCenterHof - 1.0) * SubRadOuter;

            Point2d center = new Point2d(0, 0);
            var points = new Point2d[4];

            points[0] = new Point2d(-radius, -ConRadOuter);
            points[1] = new Point2d(radius, -ConRadOuter);
            points[2] = new Point2d(SubRadOuter, -(TeilRadOuter - HeightEggSub));
            points[3] = new Point2d(-SubRadOuter, -(TeilRadOuter - HeightEggSub));

            Polyline polyline = new Polyline();
            polyline.Closed = true;

            // Negative bulges arc each segment clockwise; the top bulge of 1.1 exceeds 1, making
            // that arc more than a half circle, and the bottom bulge of 0.5 sags a quarter radius.
            polyline.AddVertexAt(0, points[0], -MainCenterHof, 0, 0);
            polyline.AddVertexAt(1, points[1], -TeilHeightHof, 0, 0);
            polyline.AddVertexAt(2, points[2], -SubCenterHof, 0, 0);
            polyline.AddVertexAt(3, points[3], -TeilHeightHof, 0, 0);

            // Shifting up by two radii keeps the inner shape between 0 and 1.5 diameters. With
            // diameter 2 the vertices become (-1,1.9), (1,1.9), (0.5,0.25) and (-0.5,0.25); the
            // bottom sag of 0.25 brings the lowest point to 0 and the top sag of 1.1 the top to
            // 3.0.
            Point2d OffsetPoint = new Point2d(0, TeilRadOuter + SubRadOuter);            

            polyline.TransformBy(Matrix3d.Displacement(OffsetPoint.GetAs3d().GetAsVector()));

            return polyline;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            double radius = diameter / 2.0;            
            double MainCenterB = 1.1;
            double MainCenterS = 0.5;
            double TeilHeightB = 0.05;
            double TeilBreitB = 1.5;

            double RadOuter = (MainCenterB - 1.0) * radius;
            double ConRadHeight = (MainCenterS - 1.0) * (radius / 2);

            double TeilHeight = 1.5 * diameter;

            double TeilBreitOuter = TeilBreitB * (radius / 2);
            double TeilRadHeight = TeilHeight - radius + (MainCenterS * (radius / 2));
            
            Point2d center = new Point2d(0, 0);            
            var points = new Point2d[4];

            points[0] = new Point2d(-radius * 1.2, -RadOuter);
            points[1] = new Point2d(radius * 1.2, -RadOuter);
            points[2] = new Point2d(TeilBreitOuter, -TeilRadHeight);
            points[3] = new Point2d(-TeilBreitOuter, -TeilRadHeight);

            Polyline polyline = new Polyline();
            polyline.Closed = true;
            
            polyline.AddVertexAt(0, points[0], -MainCenterB, 0, 0);
            polyline.AddVertexAt(1, points[1], -TeilHeightB, 0, 0);
            // A zero bulge keeps the bottom edge straight, giving the outer shape a flat base.
            polyline.AddVertexAt(2, points[2], 0, 0, 0);
            polyline.AddVertexAt(3, points[3], -TeilHeightB, 0, 0);

            // The same two-radius shift as the inner shape keeps both aligned; the flat outer base
            // ends a quarter radius below the origin.
            Point2d OffsetPoint = new Point2d(0, TeilHeight - radius);

            polyline.TransformBy(Matrix3d.Displacement(OffsetPoint.GetAs3d().GetAsVector()));

            return polyline;
        }

    }
}
