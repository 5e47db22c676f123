/*
 * Builds a ring profile from two circles with one shared centre: an outer circle 1.2 times the
 * diameter, and an inner circle of the diameter itself added as the hole. The inner bottom lies on
 * y = 0 and the outer bottom lies 0.1 × diameter below it.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class CircleRingProfile
    {
        /// <summary>
        /// Extra fraction of the diameter added to the outer circle. GetOuterDiameter and
        /// CreateBaseOuter both read it, so their sizes agree.
        /// </summary>
        static double WallThicknessPercent = 0.2;

        public static ComplexSolidProfile? CreateProfile(double diameter)
        {
            var outer = CreateBaseOuter(diameter);
            var inner = CreateBaseInner(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            retVal.InnerEntities.Add(inner);
            return retVal;
        }

        public static double GetOuterDiameter(double diameter)
        {
            return diameter * (1 + WallThicknessPercent);
        }

        public static Entity CreateBaseInner(double diameter)
        {
            var circle = new Circle();

            if (diameter < 0.001)
                diameter = 0.01;

            circle.Diameter = diameter;
            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));
            return circle;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            var circle = new Circle();
            if (diameter < 0.001)
                diameter = 0.01;
            circle.Diameter = diameter * (1 + WallThicknessPercent);
            // The shift uses half the inner diameter, not the outer radius, so both circles share
            // one centre. With diameter 1 the outer circle (radius 0.6) reaches down to y = -0.1.
            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));

            return circle;
        }
    }
}
