/*
 * PolylineData adds nothing to PolylineData2d, so lightweight and 2D polylines differ only by
 * type. PolylineData3d holds bare 3D points, while the base carries the name, open flag, pair id
 * and inversion flag.
 */
using MyUtilities.Geometry;

namespace SlopeMarker.Samples.Create.Model;

internal class PolylineData : PolylineData2d { }

internal class PolylineData2d : PolylineDataBase
{
    public double Elevation { get; set; }

    public PolylineVertex2d[] Vertices { get; set; }
}

internal class PolylineData3d : PolylineDataBase
{
    public Point3d[] Vertices { get; set; }
}

internal abstract class PolylineDataBase
{
    public string Name { get; set; }

    public bool IsOpened { get; set; }

    public int PairId { get; set; }

    public bool Inverted { get; set; }
}
