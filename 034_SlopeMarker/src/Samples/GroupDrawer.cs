/*
 * Recreates a sample group's polylines in the drawing and registers them on the GroupDisplayed.
 * Items that share a PairId are drawn together and registered with AddPolylinePair, and an item
 * without a partner goes through AddPolyline. Each curve gets a name label at its start point,
 * registered with AddOther. Create maps each data type to the matching entity and reverses the
 * vertex order when Inverted is set.
 */
using CadPlugin.Common;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;

using SlopeMarker.Models;
using SlopeMarker.Samples.Create.Model;

namespace SlopeMarker.Samples;

/// <summary>
/// Draws a group of polylines into the drawing. Ensures
/// the correct polylines are linked together and the group
/// is meaningful.
/// </summary>
internal class GroupDrawer
{
    public static void Create(TransactionWrapper tw, GroupDisplayed group)
    {
        CreatePolylines(tw, group);
    }

    protected static void CreatePolylines(TransactionWrapper tw, GroupDisplayed s)
    {
        var source = s.Source;

        // Holds the PairIds already drawn. A partner found below is skipped later because its
        // PairId is in this set, so a third item with the same PairId is never drawn.
        var alreadyProcessedIds = new HashSet<int>();
        foreach (var item in source.Data)
        {
            if (alreadyProcessedIds.Contains(item.PairId))
            {
                continue;
            }
            alreadyProcessedIds.Add(item.PairId);

            var curveOne = Create(tw, item);
            DisplayName(tw, s, curveOne, item);

            // x != item compares references, so a partner with equal contents still counts as the
            // other item, and the first match is taken.
            var curveTwo = source.Data
                .FirstOrDefault(x =>
                    x != item &&
                    x.PairId == item.PairId);

            if (curveTwo is not null)
            {
                var curveTwoResult = Create(tw, curveTwo);
                DisplayName(tw, s, curveTwoResult, curveTwo);

                s.AddPolylinePair(
                    curveOne.Id, curveTwoResult.Id,
                    curveOne.GeometricExtents,
                    curveTwoResult.GeometricExtents);

                continue;
            }

            s.AddPolyline(curveOne.Id, curveOne.GeometricExtents);
        }
    }

    private static void DisplayName(
        TransactionWrapper tw,
        GroupDisplayed s,
        Curve c,
        PolylineDataBase data)
    {
        var pt = c.StartPoint;
        var text = tw.CreateEntity<DBText>();
        text.Position = pt;
        text.TextString = data.Name;
        text.Height = .1;

        s.AddOther(text.Id);
    }

    private static Teigha.Geometry.Point3d[] Convert(bool invert, Point3d[] pts)
    {
        if (invert)
        {
            // Example: vertices A, B, C become C, B, A before being converted to drawing points.
            pts = [.. pts.Reverse()];
        }

        return [.. pts.Select(x => x.ToCADPoint())];
    }

    private static PolylineVertex<Teigha.Geometry.Point2d>[] Convert(bool invert, PolylineVertex<Point2d>[] pts)
    {
        if (invert)
        {
            pts = [.. pts.Reverse()];
        }

        return [.. pts.Select(
            x => new PolylineVertex<Teigha.Geometry.Point2d>(
                x.Point.ToCADPoint(), x.Bulge, x.StartWidth, x.EndWidth))];
    }

    private static Curve Create(TransactionWrapper tw, PolylineDataBase item)
    {
        Curve? result = null;
        switch (item)
        {
            // PolylineData derives from PolylineData2d, so this case must stay ahead of the
            // PolylineData2d case, or lightweight polylines would be built as Polyline2d.
            case PolylineData plData:
                Polyline p = tw.CreateEntity<Polyline>();
                p.Closed = !plData.IsOpened;
                p.Elevation = plData.Elevation;
                p.AddPoints(Convert(item.Inverted, plData.Vertices));

                result = p;
                break;
            case PolylineData2d plData2d:
                Polyline2d p2d = tw.CreateEntity<Polyline2d>();
                p2d.Closed = !plData2d.IsOpened;
                p2d.Elevation = plData2d.Elevation;
                p2d.AddVertices(Convert(item.Inverted, plData2d.Vertices));

                result = p2d;
                break;
            case PolylineData3d plData3d:
                Polyline3d p3d = tw.CreateEntity<Polyline3d>();
                // 3D data has no elevation, so only the closed flag and the points are applied.
                p3d.Closed = !plData3d.IsOpened;
                p3d.AddPoints(Convert(item.Inverted, plData3d.Vertices));

                result = p3d;
                break;
        }

        return result;
    }
}
