/*
 * Holds the inputs for placing a connection pipe on a main element: names, diameters, an initial
 * angle, and the 3D connection point, main direction and pipe start point.
 */
using MyUtilities.Geometry;

namespace BrameFen.Views.ConnectionPositionsViews.Model
{
    public class InputData
    {
        public string MainElementName { get; set; }
        public string ConnectionPipeName { get; set; }
        public double InitialAngleDeg { get; set; }
        public double MainDiameter { get; set; }
        public double ConnectionPipeDiameter { get; set; }
        public Point3d ConnectionPoint { get; set; }
        public Vector3d MainDirection { get; set; }
        public Point3d ConnectionPipeStartPoint { get; set; }

        public InputData()
        {
        }
    }
}
