/*
 * Builds a circular cross-section profile around one circle whose diameter is raised to 0.01 when
 * below 0.001.
 */
using CadPlugin.Common;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.PipeProfileDrawers
{
    public class CircleProfile
    {
        public static ComplexSolidProfile CreateProfile(double diameter)
        {
            var baseCircle = CreateBase(diameter);

            var csp = new ComplexSolidProfile(baseCircle);

            return csp;
        }

        public static Entity CreateBase(double diameter)
        {
            Circle circle = new Circle();

            if (diameter < 0.001) diameter = 0.01;
            circle.Diameter = diameter;

            // Moving the center up by half the diameter puts the circle's lowest point on the
            // origin; for diameter 2 the center is (0,1).
            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));

            var m = Matrix3d.Rotation(System.Math.PI, Vector3d.ZAxis, new Point3d(0, 0, 0));

            return circle;
        }

    }
}
