/*
 * Builds a ring cross-section: the larger circle is the profile base and the circle of the given
 * diameter is added to its InnerEntities.
 */
using CadPlugin.Common;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class CircleRingProfile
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
        /// Matches the diameter CreateBaseOuter draws for inputs of 0.001 or more; below that the
        /// circle uses the raised 0.01 instead.
        /// </summary>
        public static double GetOuterDiameter(double diameter)
        {
            return diameter * (1 + WallThicknessPercent);
        }

        public static Entity CreateBaseInner(double diameter)
        {
            Circle circle = new Circle();

            if (diameter < 0.001) diameter = 0.01;
            circle.Diameter = diameter;

            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));

            return circle;
        }

        public static Entity CreateBaseOuter(double diameter)
        {
            Circle circle = new Circle();

            if (diameter < 0.001) diameter = 0.01;
            circle.Diameter = diameter * (1 + WallThicknessPercent);

            // The center uses the unscaled half diameter, so both circles share it. For diameter 1
            // the center is (0,0.5), the inner circle touches the origin and the outer one, radius
            // 0.6, reaches 0.1 below it.
            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));

            return circle;
        }
    }
}
