/*
 * Holds one DTM triangle as three vertex indexes plus three corner points. The constructor sets
 * only the indexes, so Point0 to Point2 keep their default Point3d until assigned.
 */
using Teigha.Geometry;

namespace DTM;

public class TriangleDtm
{
    private int _p0;
    private int _p1;
    private int _p2;

    private Point3d _point0;
    private Point3d _point1;
    private Point3d _point2;


    public int P0
    {
        get => _p0;
        set => _p0 = value;
    }

    public int P1
    {
        get => _p1;
        set => _p1 = value;
    }

    public int P2
    {
        get => _p2;
        set => _p2 = value;
    }


    public Point3d Point0
    {
        get => _point0;
        set => _point0 = value;
    }

    public Point3d Point1
    {
        get => _point1;
        set => _point1 = value;
    }

    public Point3d Point2
    {
        get => _point2;
        set => _point2 = value;
    }

    /// <summary>
    /// Index and point properties are independent; setting one never updates the other.
    /// </summary>
    public TriangleDtm(int p0, int p1, int p2)
    {
        _p0 = p0;
        _p1 = p1;
        _p2 = p2;
    }
}
