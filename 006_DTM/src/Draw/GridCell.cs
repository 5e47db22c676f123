/*
 * Holds one DTM grid cell: four corner points walked in the order 1-2-3-4, and a text label for
 * each corner that GridDraw joins in pairs to name each side.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace DTM.Draw
{
    public class GridCell
    {
        public Point3d Point1 { get; set; }
        public Point3d Point2 { get; set; }
        public Point3d Point3 { get; set; }
        public Point3d Point4 { get; set; }

        public string P1 { get; set; }
        public string P2 { get; set; }
        public string P3 { get; set; }
        public string P4 { get; set; }
    }
}
