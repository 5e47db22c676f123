/*
 * Builds an InterpolatedArc from three fixed points and radius 25 and asks for the point at
 * distance 26; the result is not checked.
 */
using CadPlugin.Inventories;
using CadPlugin.Inventories.Pipes.Segments;

namespace CadPlugin.Tests.Inventories
{
    class InterpolatedArcTest
    {
        public void GetPointAtDistance1()
        {
            var A = new Teigha.Geometry.Point3d(-1, 0, 0);
            var E = new Teigha.Geometry.Point3d(0, 1, 1);
            var C = new Teigha.Geometry.Point3d(1, 0, 2);
            double R = 25;
            InterpolatedArc arc = new InterpolatedArc(null, A, C, E, R);
            var pos = arc.GetPointAtDistance(26);
        }
    }
}
