/*
 * Draws a sewage pipe through a transaction wrapper. It first ensures the KDraw layers and
 * linetypes exist, then draws the pipe graphics and optionally a gravity or pressure label. A
 * KDrawResult observer is attached around these steps so the created entities are recorded, and it
 * is detached before returning. DrawFinal separately builds a 3d polyline from the given points
 * and returns only its id. Pipe graphics are either three parallel lines or three wide polylines,
 * chosen by diameter.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.SewageHelpers;
using MyLog;
using SewageUtilities.Helpers;
using SewageUtilities.Pipes.PipeCreate;
using SewageUtilities.PipeLabels;
using SharedUtilities.CAD;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static SewageUtilities.Pipes.PipeCreate.KDrawLinetypeManager;

namespace SewageUtilities.Pipes.PipeCreaters;

public class KDraw
{
    public KDrawResult DrawPipe(TransactionWrapper tw, KDrawOptions options, KDrawDataSinglePipe data)
    {
        var tr = tw.Tr;
        var lt = tw.LinetypeTable;

        // Layers and linetypes must be in place before createPipe, which places entities on these
        // layers and looks linetypes up by name.
        KDrawLayerManager.InitializeLayers(tr, tw.LayerTable);

        // initalize our custom linetypes
        KDrawLinetypeManager.LoadLinetypes(tr, lt);

        var result = new KDrawResult();
        // Attaching before any drawing lets the result record entities reported to it from here
        // until RemoveObserver, including label texts.
        tw.AddObserver(result);

        if (options.DrawPipe)
        {
            createPipe(tw: tw, options: options, data: data);
        }

        var xAxis2d = data.StartPipe
            .To2d()
            .GetVectorTo(data.EndPipe.To2d());

        var dir = data.StartPipe.GetVectorTo(data.EndPipe);
        var rotationAngle = xAxis2d.GetAngleTo(Vector2d.XAxis);

        if (xAxis2d.Y < 0)
            rotationAngle = 2 * Math.PI - rotationAngle;

        // The label length is the 2d distance between shafts where given, falling back to the pipe
        // end on each side. For example, a start shaft at (0,0) with no end shaft and a pipe end
        // at (3,4) gives 5.
        var startLength = data.StartShaft ?? data.StartPipe;
        var endLength = data.EndShaft ?? data.EndPipe;
        var length = startLength.GetAs2d().GetDistanceTo(endLength.GetAs2d());

        if (options.DrawLabels)
        {
            // A pressure system other than the two cases below draws no label.
            switch (options.PipeSystem)
            {
                case PipePressureSystem.Freispiegelleitung:
                {
                    // Initializers run in order, so StartPoint and EndPoint each trigger a slope
                    // refresh; the slope is final only once both are set.
                    var pipeData = new PipeData()
                    {
                        Diameter = options.PipeDiameter,
                        Layer = KDrawLayerManager.pipeTextLayerName,
                        Material = options.PipeMaterial,
                        StartPoint = data.StartPipe,
                        EndPoint = data.EndPipe,
                        Length2d = length,
                    };
                    PipeLabelDrawer.DrawLabel(tw, pipeData);
                    break;
                }
                case PipePressureSystem.Druckleitung:
                {
                    // Same as the gravity case, plus the pressure value, which selects the
                    // pressure text provider.
                    var pipeData = new PipeDataPressure()
                    {
                        Diameter = options.PipeDiameter,
                        Layer = KDrawLayerManager.pipeTextLayerName,
                        Material = options.PipeMaterial,
                        StartPoint = data.StartPipe,
                        EndPoint = data.EndPipe,
                        PipePressure = options.PipePressure,
                        Length2d = length,
                    };
                    PipeLabelDrawer.DrawLabel(tw, pipeData);
                    break;
                }
            }
        }
        // Detaching makes the result drop ids of entities that were erased during drawing.
        tw.RemoveObserver(result);
        return result;
    }

    /// <summary>
    /// Unlike DrawPipe, this method initializes no layers and attaches no observer; it fills the
    /// result by hand with the single polyline id.
    /// </summary>
    public KDrawResult DrawFinal(TransactionWrapper tw, KDrawDataFinal data)
    {
        var p3d = tw.CreateEntity<Polyline3d>(KDrawLayerManager.pipe3dPolyLayerName);
        p3d.AddPoints(data.Points.ToArray());

        MyTraceSource.Information("Created 3d poly for pipe.");

        var result = new KDrawResult();
        result.CreatedObjects.Add(p3d.Id);
        return result;
    }

    private static void createPipe(TransactionWrapper tw, KDrawOptions options, KDrawDataSinglePipe data, bool useGraphic = true)
    {
        // Holds a linetype name, not an id; the table indexer below resolves it and expects the
        // name to be present.
        var lineTypeId = KDrawLinetypeManager.GetLineTypeforPipe(options.PipeType);
        var color = SewageColorsDefinitions.GetEntwaesserungsartColor(options.PipeType);

        var linetypeId = tw.LinetypeTable[lineTypeId];

        var sV = data.StartPipe.GetAsVector();
        var eV = data.EndPipe.GetAsVector();
        var diff = eV - sV;
        diff = new Vector3d(diff.X, diff.Y, 0);
        var normal = diff.GetNormal();

        var startPt = new Point3d(sV.X, sV.Y, sV.Z);
        var endPt = new Point3d(eV.X, eV.Y, eV.Z);

        // A diameter under 0.001, or useGraphic set to false, gives three lines: the axis and two
        // copies shifted sideways by half the diameter. These lines ignore the LHP points and the
        // color.
        if (options.PipeDiameter < 0.001 || !useGraphic)
        {
            var line = tw.CreateEntity<Line>(KDrawLayerManager.PipeLayerName);
            line.StartPoint = startPt;
            line.EndPoint = endPt;
            line.LinetypeId = linetypeId;

            var normalDir = (line.EndPoint.GetAsVector() - line.StartPoint.GetAsVector()).GetNormal();
            // A quarter turn of the axis direction about Z gives the sideways direction used for
            // the offsets.
            var newNormalDir = normalDir.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            var offset = newNormalDir * options.PipeDiameter / 2;

            var m = Matrix3d.Displacement(offset);

            var line2 = tw.CreateEntity<Line>(KDrawLayerManager.PipeLayerName);
            line2.StartPoint = line.StartPoint;
            line2.EndPoint = line.EndPoint;
            line2.LinetypeId = linetypeId;
            line2.TransformBy(m);

            // Turning the offset by 180° moves the third line to the opposite side.
            offset = offset.RotateBy(Math.PI, Vector3d.ZAxis);
            m = Matrix3d.Displacement(offset);

            var line3 = tw.CreateEntity<Line>(KDrawLayerManager.PipeLayerName);
            line3.StartPoint = line.StartPoint;
            line3.EndPoint = line.EndPoint;
            line3.LinetypeId = linetypeId;
            line3.TransformBy(m);
            return;
        }
        // The diameter is split into sixths: a centre band of 4/6 and side bands of 1/6. For
        // example, 0.3 gives a 0.2 centre and 0.05 sides, with the side centres offset by ±0.125,
        // so the three bands touch and span 0.3.
        var sideWidth = options.PipeDiameter / 6d;
        var centerWidth = sideWidth * 4;

        //expand LHP points on both sides of water pipe
        var pl = tw.CreateEntity<Polyline>(KDrawLayerManager.pipeColoredLayerName);

        // The route runs from the start through the LHP points in order to the end, flattened to
        // 2d, so all three polylines follow the same plan path.
        var list = new List<Point2d>() { startPt.To2d() };
        list.AddRange(data.LHPPoints.Select(x => x.To2d()));
        list.Add(endPt.To2d());

        pl.AddPoints(list
            .Select(x => new PolylineVertex<Point2d>(x, centerWidth, centerWidth)));

        pl.LinetypeId = linetypeId;
        // Only the centre polyline is given the water type color here; the side polylines are
        // given none.
        pl.Color = color;

        var points = CADCommonHelper.CreateOffsetPoints(list, -(centerWidth + sideWidth) / 2);

        var pl1 = tw.CreateEntity<Polyline>(KDrawLayerManager.pipeColoredLayerName);
        pl1.AddPoints(points
            .Select(x => new PolylineVertex<Point2d>(x, sideWidth, sideWidth)));

        pl1.LinetypeId = linetypeId;

        var points2 = CADCommonHelper.CreateOffsetPoints(list, +(centerWidth + sideWidth) / 2);
        var pl2 = tw.CreateEntity<Polyline>(KDrawLayerManager.pipeColoredLayerName);
        pl2.AddPoints(points2
            .Select(x => new PolylineVertex<Point2d>(x, sideWidth, sideWidth)));
        pl2.LinetypeId = linetypeId;
    }
}
