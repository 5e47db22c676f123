/*
 * Builds an egg-shaped profile from two closed four-vertex bulged polylines: the inner outline
 * becomes the hole and the outer one the solid. Both are drawn around a local origin one radius
 * below the inner top, then lifted by CenterToBottom so the inner bottom rests on y = 0.
 * Calculated derives the inner dimensions, and the outer outline repeats the same formulas inline
 * with wider corners. GetOuterDiameter builds a temporary outer outline only to measure its width.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class EggProfile
    {
        #region Private Struct

        /// <summary>
        /// Inner dimensions for a diameter d with radius r: total height H = 1.5d, upper chord d,
        /// lower chord r. For d = 2 this gives H = 3, BottomRadius = 0.5, TopToBottomArcDistance =
        /// 1.5 and CenterToBottom = 2.
        /// </summary>
        private class Calculated
        {
            public double H { get; }
            public double TopRadius { get; }
            public double BottomRadius { get; }
            public double TopBulge { get; }
            public double BottomBulge { get; }
            public double SideBulge { get; }
            public double TopBulgeOffset { get; }
            public double BottomBulgeOffset { get; }
            public double TopToBottomArcDistance { get; }
            public double CenterToBottom { get => TopToBottomArcDistance + BottomRadius; }

            public Calculated(double diameter)
            {
                TopBulge = 1.100;
                BottomBulge = 0.500;
                SideBulge = 0.100;

                double radious = diameter / 2;
                // An arc with bulge 1.1 rises 1.1 half-chords above its chord. Lowering the chord
                // by 0.1r therefore puts the top exactly r above the origin.
                TopBulgeOffset = (TopBulge - 1) * radious;
                H = 1.5 * diameter;
                BottomRadius = radious / 2;
                TopToBottomArcDistance = H - radious - BottomRadius;

                // This value is negative (-0.25 for d = 2), which moves the bottom chord a further
                // 0.5 × BottomRadius down. The bottom arc then dips another 0.5 × BottomRadius and
                // ends exactly at -CenterToBottom.
                BottomBulgeOffset = (BottomBulge - 1) * BottomRadius;
            }
        }

        #endregion Private Struct

        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var outer = CreateBaseOuter(diameter);
            var inner = CreateBaseInner(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            retVal.InnerEntities.Add(inner);
            return retVal;
        }

        /// <summary>
        /// CenterToBottom equals H − r, the same lift CreateBaseInner applies. For d = 2 this
        /// returns 2.
        /// </summary>
        public static double GetBottom(double diameter)
        {
            return new Calculated(diameter).CenterToBottom;
        }

        /// <summary>
        /// The width is measured instead of computed, because the top arc's bulge above 1 spans
        /// more than a half circle and reaches slightly past the 1.2r corners. The outline is
        /// disposed once it has been measured.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            var entity = CreateBaseOuter(diameter);
            var retVal = entity.GeometricExtents.MaxPoint.X - entity.GeometricExtents.MinPoint.X;
            entity.Dispose();
            return retVal;
        }

        public static Entity CreateBaseInner(double diameter)
        {
            var radius = diameter / 2;
            Calculated calculated = new(diameter);

            Point2d center = new Point2d(0.0, 0.0);

            var tempPoliline = new Point2d[]
            {
                new Point2d(-radius, -calculated.TopBulgeOffset),
                new Point2d(radius, -calculated.TopBulgeOffset),
                new Point2d(calculated.BottomRadius, -(calculated.TopToBottomArcDistance - calculated.BottomBulgeOffset)),
                new Point2d(-calculated.BottomRadius, -(calculated.TopToBottomArcDistance - calculated.BottomBulgeOffset)),
            };

            var poliline = new Polyline();
            poliline.Closed = true;
            // Negative bulges make every segment a clockwise arc, so each edge curves outward: a
            // tall top arc, slightly bowed sides and a shallow bottom arc.
            poliline.AddVertexAt(0, tempPoliline[0], -calculated.TopBulge, 0, 0);
            poliline.AddVertexAt(1, tempPoliline[1], -calculated.SideBulge, 0, 0);
            poliline.AddVertexAt(2, tempPoliline[2], -calculated.BottomBulge, 0, 0);
            poliline.AddVertexAt(3, tempPoliline[3], -calculated.SideBulge, 0, 0);

            // Lifts by H − r so the lowest point, at -CenterToBottom, lands on y = 0.
            var translate = new Point2d(0, calculated.CenterToBottom);
            poliline.TransformBy(Matrix3d.Displacement(translate.GetAs3d().GetAsVector()));

            return poliline;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            var radius = diameter / 2;

            double topBulge = 1.100;
            double bottomBulge = 0.500;
            var wallThickness = 0.05;

            var defaultTopBulgeOffset = (topBulge - 1) * radius;
            var defaultHeight = 1.5 * diameter;
            var defaultBottomRadius = radius / 2;

            var defultArcDistance = defaultHeight - radius - defaultBottomRadius;
            var defaultBottomBulgeOffset = (bottomBulge - 1) * defaultBottomRadius;

            Point2d center = new Point2d(0.0, 0.0);

            // The top corners sit 1.2r out and the bottom corners 1.5 × BottomRadius out, with a
            // flat bottom. For d = 2 the corners are (±1.2, -0.1) and (±0.75, -2.25).
            var tempPoliline = new Point2d[]
            {
                new Point2d(-radius * 1.2, -defaultTopBulgeOffset),
                new Point2d(radius * 1.2, -defaultTopBulgeOffset),
                new Point2d((defaultBottomRadius) * 1.5, -(defaultHeight - radius + 0.5 * defaultBottomRadius)),
                new Point2d((-defaultBottomRadius) * 1.5, -(defaultHeight - radius + 0.5 * defaultBottomRadius)),
            };

            var poliline = new Polyline();
            poliline.Closed = true;
            poliline.AddVertexAt(0, tempPoliline[0], -topBulge, 0, 0);
            // The sides use wallThickness as their bulge, and the bottom segment gets 0, which
            // makes it straight.
            poliline.AddVertexAt(1, tempPoliline[1], -wallThickness, 0, 0);
            poliline.AddVertexAt(2, tempPoliline[2], 0, 0, 0);
            poliline.AddVertexAt(3, tempPoliline[3], -wallThickness, 0, 0);

            // This is the same lift as the inner outline (2 for d = 2), so the outer floor ends at
            // y = -0.25, below the inner bottom.
            var translate = new Point2d(0, defultArcDistance + defaultBottomRadius);
            poliline.TransformBy(Matrix3d.Displacement(translate.GetAs3d().GetAsVector()));

            return poliline;
        }
    }
}
