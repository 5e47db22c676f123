/*
 * Pairs a 3D point with a string EdgeKey, with no behaviour of its own.
 */
using Teigha.Geometry;

namespace DTM.Draw;

public class IsolineEdgePoint
{
    public Point3d Point { get; set; }

    public string EdgeKey { get; set; }
}
