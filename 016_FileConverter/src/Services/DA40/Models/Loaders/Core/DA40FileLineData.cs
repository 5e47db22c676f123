/*
 * Holds the values of one DA40 file line. Readers consume it in pairs, and writers fill it in a
 * shared buffer and hand out copies.
 */
using Teigha.Geometry;

namespace FileConverter.Services.DA40.Models.Loaders.Core;

internal class DA40FileLineData
{
    public int Axis { get; set; }
    public double Station { get; set; }
    public double Length { get; set; }
    public double Radius { get; set; }
    public double ClothoideA { get; set; }
    public Vector2d Direction { get; set; }
    public Point2d Point { get; set; }

    public void Clear()
    {
        Axis = 0;
        Station = Length = Radius = ClothoideA = 0.0;
        // A cleared line points along the X axis from the origin, not with a zero direction
        // vector.
        Direction = Vector2d.XAxis;
        Point = Point2d.Origin;
    }

    /// <summary>
    /// The writers call Clone on their single buffer, so a returned object keeps its values after
    /// that buffer is cleared and refilled.
    /// </summary>
    public DA40FileLineData Clone()
    {
        return new DA40FileLineData
        {
            Axis = Axis,
            Station = Station,
            Length = Length,
            Radius = Radius,
            ClothoideA = ClothoideA,
            Direction = Direction,
            Point = Point
        };
    }
}
