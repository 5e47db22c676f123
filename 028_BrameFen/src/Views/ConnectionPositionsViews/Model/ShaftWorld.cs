/*
 * Converts between world 3D points and 2D coordinates by shifting by the shaft centre and nothing
 * else; with centre (10, 20, 5), world point (11, 22, 5) maps to (1, 2).
 */
using MyUtilities.Geometry;

namespace BrameFen.Views.ConnectionPositionsViews.Model
{
    class ShaftWorld : IWorld2dConverter
    {
        public Point3d Center3d { get; set; }

        public ShaftWorld(Point3d shaftCenter)
        {
            Center3d = shaftCenter;
        }

        public Point3d ConvertFrom2d(Point2d pt)
        {
            Point3d conv = pt.GetAsPoint3d();
            conv = conv.Add(Center3d.GetAsVector());

            return conv;
        }
        public Point2d ConvertTo2d(Point3d pt)
        {
            Point3d vector = pt.Add(Center3d.GetAsVector().Negate());

            Point2d res = vector.GetAs2d();
            return res;
        }
    }
}
