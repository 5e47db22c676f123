/*
 * Fixes the vertex point type to the geometry library's Point2d, each constructor forwarding to
 * its matching base constructor. Json.NET builds instances through the point-only constructor when
 * deserializing.
 */
using CadPlugin.Common;

using MyUtilities.Geometry;

namespace SlopeMarker.Samples.Create.Model;

internal class PolylineVertex2d : PolylineVertex<Point2d>
{
    [Newtonsoft.Json.JsonConstructor]
    public PolylineVertex2d(Point2d pt)
        : base(pt)
    { }

    public PolylineVertex2d(Point2d pt, double bulge)
        : base(pt, bulge)
    { }

    public PolylineVertex2d(Point2d pt, double startWidth, double endWidth)
        : base(pt, startWidth, endWidth)
    { }

    public PolylineVertex2d(Point2d pt, double bulge, double startWidth, double endWidth)
        : base(pt, bulge, startWidth, endWidth)
    { }
}
