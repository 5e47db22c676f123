/*
 * Builds a mouth-shaped profile from two closed polylines taken from fixed reference coordinates
 * and scaled by diameter / 5.5486. The inner outline is built first because it reports, through
 * bottomHeightPart, how far its lowest point lies below the reference origin. The outer outline is
 * then lifted by that same amount, so the inner bottom lands on y = 0 and the outer floor sits
 * below it. CreateProfile and GetOuterDiameter both rely on this call order.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class MouthProfile
    {
        #region Private Struct

        /// <summary>
        /// Fixed reference coordinates and bulges for the inner outline. The diameter argument is
        /// never read, so every size starts from these numbers and is scaled afterwards.
        /// </summary>
        private class CalculationInner
        {
            public double DefaultDiameter { get; }
            public double TopX { get; }
            public double TopY { get; }
            public double BottomX { get; }
            public double BottomY { get; }
            public double TopBulge { get; }
            public double BottomBulge { get; }
            public double SideBulge { get; }

            public CalculationInner(double diameter)
            {
                DefaultDiameter = 5.5486;
                TopX = 2.520;
                TopY = 0.560;
                BottomX = 2.500;
                BottomY = 0.790;
                TopBulge = 0.5;
                BottomBulge = 0.3;
                SideBulge = 0.35;
            }
        }

        #endregion Private Struct

        public static ComplexSolidProfile? CreateProfile(double diameter)
        {
            // This stays 0 until CreateBaseInner fills it. The outer outline must therefore be
            // built second.
            double bottomHeightPart = 0;
            var entInt = CreateBaseInner(diameter, ref bottomHeightPart);
            Entity entOut = CreateBaseOuter(diameter, bottomHeightPart);

            var retVal = new ComplexSolidProfile(entOut);
            retVal.InnerEntities.Add(entInt);

            return retVal;
        }

        /// <summary>
        /// Only the outer x extents matter, and the upward shift does not change them; both
        /// temporary outlines are disposed. At diameter 5.5486 the side arcs bow about 0.23 past x
        /// = ±3.1228, giving roughly 6.70.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            double bottomHeightPart = 0;
            var entInt = CreateBaseInner(diameter, ref bottomHeightPart);
            Entity entOut = CreateBaseOuter(diameter, bottomHeightPart);
            var retVal = entOut.GeometricExtents.MaxPoint.X - entOut.GeometricExtents.MinPoint.X;

            entInt.Dispose();
            entOut.Dispose();

            return retVal;
        }

        public static Entity CreateBaseInner(double diameter, ref double bottomHeightPart)
        {
            var calc = new CalculationInner(diameter);

            var tempPoliline = new Point2d[]
            {
                new Point2d(-calc.TopX, calc.TopY),
                new Point2d(calc.TopX, calc.TopY),
                new Point2d(calc.BottomX, -calc.BottomY),
                new Point2d(-calc.BottomX, -calc.BottomY),
            };

            var poliline = new Polyline();
            poliline.Closed = true;
            poliline.AddVertexAt(0, tempPoliline[0], -calc.TopBulge, 0, 0);
            poliline.AddVertexAt(1, tempPoliline[1], -calc.SideBulge, 0, 0);
            poliline.AddVertexAt(2, tempPoliline[2], -calc.BottomBulge, 0, 0);
            poliline.AddVertexAt(3, tempPoliline[3], -calc.SideBulge, 0, 0);
            // Depth from the reference origin to the lowest point of the bottom arc. It is the
            // chord depth 0.79 plus the arc's sagitta 5 / 2 × 0.3 = 0.75, giving 1.54, and it is
            // returned unscaled.
            bottomHeightPart = (calc.BottomY) + (tempPoliline[2].GetVectorTo(tempPoliline[3]).Length / 2 * calc.BottomBulge);
            // Diameter 5.5486 keeps the reference size, while 11.0972 doubles it.
            double scale = diameter / calc.DefaultDiameter;
            poliline.TransformBy(Matrix3d.Scaling(scale, new Point3d()));

            // Scaling the depth by the same factor puts the bottom arc's lowest point exactly on y
            // = 0.
            var translate = new Point2d(0, bottomHeightPart * scale);
            poliline.TransformBy(Matrix3d.Displacement(translate.GetAs3d().GetAsVector()));
            return poliline;
        }

        public static Entity CreateBaseOuter(double diameter, double bottomHeightPart)
        {
            double defaultDiameter = 5.5486;
            var defaultTopX = 3.1228;
            var topBulge = 0.5;
            var defaultBottomY = 3.1228;

            var defaultBottomX = 0.787;
            var defaultMaxX = 2.5;
            var defaultMaxY = 2.16;
            var sideBulge = 0.5;
            var bottomBulge = 0.35;

            // Six corners: (±3.1228, 0.5) at the top and (±3.1228, -0.787) where the sides end.
            // The flat floor lies at y = -2.16 between x = ±2.5.
            var tempPoliline = new Point2d[]
            {
                new Point2d(-defaultTopX, topBulge),
                new Point2d(defaultTopX, topBulge),
                new Point2d(defaultBottomY, -defaultBottomX),
                new Point2d(defaultMaxX, -defaultMaxY),
                new Point2d(-defaultMaxX, -defaultMaxY),
                new Point2d(-defaultBottomY, -defaultBottomX),
            };

            var poliline = new Polyline();
            poliline.Closed = true;
            // The top arc (bulge -0.5) and the two side arcs (-0.35) curve outward. The three
            // lower segments are straight.
            poliline.AddVertexAt(0, tempPoliline[0], -sideBulge, 0, 0);
            poliline.AddVertexAt(1, tempPoliline[1], -bottomBulge, 0, 0);
            poliline.AddVertexAt(2, tempPoliline[2], 0, 0, 0);
            poliline.AddVertexAt(3, tempPoliline[3], 0, 0, 0);
            poliline.AddVertexAt(4, tempPoliline[4], 0, 0, 0);
            poliline.AddVertexAt(5, tempPoliline[5], -bottomBulge, 0, 0);

            // Uses the same reference size as the inner outline, so both scale together.
            double scale = diameter / defaultDiameter;
            poliline.TransformBy(Matrix3d.Scaling(scale, new Point3d()));

            // Reuses the inner depth, so the outer floor ends (2.16 − 1.54) × scale = 0.62 × scale
            // below the inner bottom.
            var translate = new Point2d(0, bottomHeightPart * scale);
            poliline.TransformBy(Matrix3d.Displacement(translate.GetAs3d().GetAsVector()));

            return poliline;
        }
    }
}
