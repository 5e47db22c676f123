/*
 * Builds a solid profile from a single circle of the given diameter, lifted so its lowest point
 * touches y = 0. GetBottom gives the distance from that bottom up to the centre, which is the
 * radius.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Pipe3dProfiles.PipeProfileCreators.PipeProfileBases
{
    public class CircleProfile
    {
        public static ComplexSolidProfile? CreateProfile(double diameter)
        {
            var outer = CreateBase(diameter);
            ComplexSolidProfile retVal = new ComplexSolidProfile(outer);
            return retVal;
        }

        public static double GetBottom(double diameter)
        {
            return diameter / 2;
        }

        public static Entity CreateBase(double diameter)
        {
            var circle = new Circle();

            // Diameters under 0.001, including zero and negatives, become 0.01, so the circle
            // keeps a usable size.
            if (diameter < 0.001)
                diameter = 0.01;

            circle.Diameter = diameter;

            // Moving the centre up by the radius puts the bottom on y = 0. For diameter 2 the
            // centre ends at (0, 1).
            circle.Center = circle.Center.Add(new Vector3d(0, diameter / 2, 0));

            Matrix3d curentUCSMatrix = Matrix3d.Rotation(System.Math.PI, Vector3d.ZAxis, new Point3d(0, 0, 0));
            return circle;
        }
    }
}
