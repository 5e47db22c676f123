/*
 * Holds sphere settings in a builder class: bottom centre, radius and diameter starting at 1 and
 * 2, material, theta and phi step counts and a list of base points; Sphere3d declares no members.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using MyUtilities.Geometry;

namespace WpfLibrary.Solid
{
    public class SphereBuilder
    {
        public Point3d BottomCenter { get; set; } = default;

        public double Radius { get; private set; } = 1;
        public double Diameter { get; private set; } = 2;

        public Material Material { get; private set; }

        public double StepsTheta { get; private set; }

        public double StepsPhi { get; private set; }

        public List<Point3d> BasePoints { get; } = new();
    }

    public class Sphere3d
    {
    }

}
