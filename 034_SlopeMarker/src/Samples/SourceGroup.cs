/*
 * Keeps a sample group's polyline data and, once in the constructor, computes an XY bounding box
 * over every vertex of every data item.
 */
using MyUtilities.Geometry;
using Teigha.DatabaseServices;

using SlopeMarker.Samples.Create.Model;

namespace SlopeMarker.Samples;

/// <summary>
/// Polyline data of a sample group together with its bounding box.
/// </summary>
internal class SourceGroup
{
    /// <summary>
    /// The box is computed only in the constructor, so later changes to the items inside Data do
    /// not update it.
    /// </summary>
    public Extents3d Box { get; private set; }

    public string? Name { get; set; }

    public IEnumerable<PolylineDataBase> Data { get; private set; }

    public SourceGroup(IEnumerable<PolylineDataBase> data, string? name = null)
    {
        Data = data;
        Name = name;
        CalculateBorder();
    }

    private void CalculateBorder()
    {
        double maxX = double.MinValue;
        double maxY = double.MinValue;
        double minX = double.MaxValue;
        double minY = double.MaxValue;

        // Example: vertices (1, 2) and (4, -1) give a box from (1, -1, 0) to (4, 2, 0), and the
        // box's Z is always 0.
        Action<Point3d> includePoint = pt =>
        {
            maxX = Math.Max(maxX, pt.X);
            maxY = Math.Max(maxY, pt.Y);
            minX = Math.Min(minX, pt.X);
            minY = Math.Min(minY, pt.Y);
        };

        foreach (var item in Data)
        {
            if (item is PolylineData plData)
            {
                foreach (var v in plData.Vertices)
                {
                    includePoint(v.Point.GetAsPoint3d());
                }
            }
            else if (item is PolylineData2d plData2d)
            {
                foreach (var v in plData2d.Vertices)
                {
                    includePoint(v.Point.GetAsPoint3d());
                }
            }
            else if (item is PolylineData3d plData3d)
            {
                foreach (var v in plData3d.Vertices)
                {
                    includePoint(v);
                }
            }
        }

        // With no vertices at all, the minimums stay double.MaxValue and the maximums
        // double.MinValue, so the corners passed here are inverted.
        Box = new Extents3d(
            new Teigha.Geometry.Point3d(minX, minY, 0),
            new Teigha.Geometry.Point3d(maxX, maxY, 0));
    }
}
