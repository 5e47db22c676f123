/*
 * Builds a serializable holder of three sample axis entities with fixed coordinates: a line, a
 * circle of radius 25, and a clothoide made from a ClothoideInfo, a line and a circle of radius
 * 40.
 */
using System;
using Teigha.Geometry;
using Utility;

namespace Klotoida
{
    [Serializable]
    public class TestSerial
    {
        public Axis.Entity first;
        public Axis.Entity second;
        public Axis.Entity third;
        public TestSerial()
        {
            first = new Axis.LineEntity(new LineInfo(new Point3d(2, 3, 0), new Point3d(3, 4, 0)));
            second = new Axis.CircleEntity(new CircularArc2d(new Point2d(3, 3), 25));
            third = new Axis.ClothoideEntity(new ClothoideInfo(10, 50, 2,2,new Point2d(2,3), new Point2d(3,4)), new LineInfo(new Point3d(2, 3, 0), new Point3d(3, 4, 0)), new CircleInfo(new Point3d(5, 6, 0), 40));
        }
    }
}
