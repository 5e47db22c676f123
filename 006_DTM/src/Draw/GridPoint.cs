/*
 * Holds one grid node's position and whether it was draped onto the terrain.
 */
using Teigha.Geometry;

namespace DTM.Draw;

public class GridPoint
{
    public Point3d Point { get; set; }
    public bool IsOnDtm { get; set; } = false;
}
