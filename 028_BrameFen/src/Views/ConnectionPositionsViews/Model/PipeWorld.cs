/*
 * Converts between world 3D points and 2D coordinates in a plane across a pipe. It uses a frame
 * centred on the given point whose Z axis runs against the pipe direction. ConvertFrom2d places a
 * 2D point in that plane and maps it to world coordinates; ConvertTo2d maps back and keeps the
 * in-plane coordinates.
 */
using MyUtilities.Geometry;

namespace BrameFen.Views.ConnectionPositionsViews.Model
{
    class PipeWorld : IWorld2dConverter
    {
        public Point3d Center3d { get; set; }
        ModelSpace3d worldMatrix { get; }

        public PipeWorld(Vector3d pipeDirection, Point3d center)
        {
            Center3d = center;

            Vector3d xAxis = pipeDirection.CrossProduct(Vector3d.ZAxis);
            // A pipe parallel to world Z gives a zero cross product, so the world X axis is used
            // instead.
            if (xAxis.Length < 0.0001) xAxis = Vector3d.XAxis;
            // Z runs against the pipe, so Y points up and the frame stays right-handed.
            Vector3d zAxis = pipeDirection.Negate();
            Vector3d yAxis = zAxis.CrossProduct(xAxis);

            // The frame is built once, so assigning Center3d later does not move it.
            worldMatrix = new ModelSpace3d(xAxis, yAxis, zAxis, center);
        }

        public Point3d ConvertFrom2d(Point2d pt)
        {
            Point3d conv = pt.GetAsPoint3d();
            conv = worldMatrix.ModelToWorld(conv);

            return conv;
        }
        public Point2d ConvertTo2d(Point3d pt)
        {
            Point3d vector = worldMatrix.WorldToModel(pt);

            Point2d res = vector.GetAs2d();
            return res;
        }
    }
}
