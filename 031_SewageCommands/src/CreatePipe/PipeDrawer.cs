/*
 * Draws one pipe from the user's choices. It maps the chosen pipe type and system to drawing
 * options and passes pipe-out to pipe-in points to KDraw. A private overload draws a pipe directly
 * as lines or wide polylines. Two label classes build the label text pieces for normal and
 * pressure pipe systems from the same options object.
 */
using MyLog;
using SewageCommands.CreatePipe.Selections;
using SewageUtilities.PipeLabels;
using SewageUtilities.Pipes;
using SewageUtilities.Pipes.PipeCreate;
using SewageUtilities.Pipes.PipeCreaters;
using Teigha.Geometry;

namespace SewageCommands.CreatePipe;

internal class PipeDrawer
{
    /// <summary>
    /// Converts the selection state into KDraw options and one pipe record, then draws it inside
    /// the caller's transaction. The caller commits.
    /// </summary>
    public static void createPipe(TransactionWrapper tw, PipePoints points, UserSelectOptions opts_)
    {
        //
        // Create the pipe, from pipe out to pipe in (in order to get the bay notches right).
        //

        KDraw drawer = new KDraw();
        PipeWaterType pipeWaterType;
        switch (opts_.SelectedPipeType)
        {
            case PipeType.REGENWASSER:
                pipeWaterType = PipeWaterType.REGENWASSER;
                break;
            case PipeType.SCHMUTZWASSER:
                pipeWaterType = PipeWaterType.SCHMUTZWASSER;
                break;
            case PipeType.MISCHWASSER:
                pipeWaterType = PipeWaterType.MISCHWASSER;
                break;
            // Only the three listed pipe types can be drawn; any other value throws before
            // anything is added.
            default: throw new Exception("Unknown pipe type");
        }

        // The diameter is converted from millimetres to metres, so 300 becomes 0.3. Any system
        // other than Druckleitung is drawn as Freispiegelleitung.
        KDrawOptions kopts = new KDrawOptions()
        {
            PipeType = pipeWaterType,
            PipeDiameter = opts_.SelectedDiameterMM / 1000d,
            PipeMaterial = opts_.SelectedMaterial,
            PipePressure = opts_.SelectedPipePressure,
            PipeSystem = opts_.PipeSystem == PipeSystem.Druckleitung ? PipePressureSystem.Druckleitung : PipePressureSystem.Freispiegelleitung
        };

        var data = new KDrawDataSinglePipe();
        data.StartPipe = points.PipeOut;
        data.EndPipe = points.PipeIn;
        // Shaft centers are passed only with inner slope; otherwise the record holds just the two
        // pipe ends.
        if (opts_.InnerSlope == ShaftInnerSlope.Exists)
        {
            data.StartShaft = points.StartShaftCenter;
            data.EndShaft = points.EndShaftCenter;
        }

        drawer.DrawPipe(tw, kopts, data);
    }

    /// <summary>
    /// Draws a pipe straight into model space. It uses three thin lines when the diameter is 0 or
    /// useGraphic is false; otherwise it uses three wide lightweight polylines that together span
    /// the diameter.
    /// </summary>
    private static void createPipe(
        Teigha.DatabaseServices.Transaction tr,
        Teigha.DatabaseServices.BlockTableRecord modelSpace,
        Teigha.DatabaseServices.LinetypeTable lineType,
        Teigha.DatabaseServices.LayerTable layerT,
        Point3d startPoint,
        Point3d endPoint,
        int diameterMM,
        PipeType pipeType,
        bool useGraphic = true)
    {
        string lineTypeId = LinetypeManager.GetLineTypeforPipe(pipeType);

        // Any pipe type outside the three listed keeps black.
        var color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Black);
        switch (pipeType)
        {
            case PipeType.REGENWASSER: color = Teigha.Colors.Color.FromRgb(14, 81, 141); break;
            case PipeType.MISCHWASSER: color = Teigha.Colors.Color.FromRgb(241, 154, 242); break;
            case PipeType.SCHMUTZWASSER: color = Teigha.Colors.Color.FromRgb(210, 146, 134); break;
        }

        var lineTypeOb = lineType[lineTypeId];

        var start_ = startPoint.GetAsVector();
        var end_ = endPoint.GetAsVector();
        var vect_ = end_ - start_;
        vect_ = new Vector3d(vect_.X, vect_.Y, 0);
        var normal = vect_.GetNormal();

        var start = new Point3d(start_.X, start_.Y, start_.Z);
        var end = new Point3d(end_.X, end_.Y, end_.Z);

        // single line
        if (diameterMM == 0 || !useGraphic)
        {
            var pipe = new Teigha.DatabaseServices.Line();
            pipe.StartPoint = start;
            pipe.EndPoint = end;
            pipe.LinetypeId = lineTypeOb;

            pipe.LayerId = layerT[LayerManager.PipeLayerName];
            modelSpace.AppendEntity(pipe);
            tr.AddNewlyCreatedDBObject(pipe, true);

            // The two extra lines are shifted half the diameter to either side of the centerline,
            // perpendicular in plan; with diameter 0 the shift is zero and they lie on the
            // centerline.
            var dir = pipe.EndPoint.GetAsVector() - pipe.StartPoint.GetAsVector();
            var mtr = dir.GetNormal().RotateBy(Math.PI / 2, Vector3d.ZAxis);
            mtr = mtr * (diameterMM / 1000d) / 2;
            var mtx = Teigha.Geometry.Matrix3d.Displacement(mtr);

            var pipe2 = new Teigha.DatabaseServices.Line(pipe.StartPoint, pipe.EndPoint);
            pipe2.LinetypeId = lineTypeOb;
            pipe2.LayerId = layerT[LayerManager.PipeLayerName];
            modelSpace.AppendEntity(pipe2);
            tr.AddNewlyCreatedDBObject(pipe2, true);
            pipe2.TransformBy(mtx);

            // Turning the offset by 180° gives the same shift to the opposite side.
            mtr = mtr.RotateBy(Math.PI, Vector3d.ZAxis);
            mtx = Teigha.Geometry.Matrix3d.Displacement(mtr);
            var pipe3 = new Teigha.DatabaseServices.Line(pipe.StartPoint, pipe.EndPoint);
            pipe3.LinetypeId = lineTypeOb;
            pipe3.LayerId = layerT[LayerManager.PipeLayerName];
            modelSpace.AppendEntity(pipe3);
            tr.AddNewlyCreatedDBObject(pipe3, true);
            pipe3.TransformBy(mtx);
        }
        // double line with double square corners
        else
        {
            // 2 thin lines in the middle
            var w1 = diameterMM / 1000d / 6;
            // For 300 mm, w1 is 0.05 and the center band is 0.2 wide, covering ±0.1. The edge
            // bands of width 0.05 are shifted by (0.2+0.05)/2 = 0.125 and cover 0.1 to 0.15, so
            // the three bands fill exactly 0.3.
            var linew = w1 * 4;
            var pline = new Teigha.DatabaseServices.Polyline();
            // Lightweight polyline vertices are 2D, so the Z of the start and end points is
            // dropped here.
            Func<Point3d, Point2d> pointConv = (p) => new Point2d(p.X, p.Y);
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(start, 0, linew, linew, 0);
                pline.AddVertexAt(0, pointConv(start), 0, linew, linew);
                vert.Dispose();
            }
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(end, 0, linew, linew, 0);
                pline.AddVertexAt(1, pointConv(end), 0, linew, linew);
                vert.Dispose();
            }

            pline.LinetypeId = lineTypeOb;
            // Only the center band gets the pipe-type color; the edge bands keep their layer's
            // color.
            pline.Color = color;

            pline.LayerId = layerT[LayerManager.pipeColoredLayerName];
            modelSpace.AppendEntity(pline);
            tr.AddNewlyCreatedDBObject(pline, true);

            var mtr = (pline.EndPoint.GetAsVector() - pline.StartPoint.GetAsVector()).GetNormal().RotateBy(Math.PI / 2, Vector3d.ZAxis);
            mtr = mtr * (linew + w1) / 2;
            var mtx = Teigha.Geometry.Matrix3d.Displacement(mtr);

            var pline2 = new Teigha.DatabaseServices.Polyline();
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(pline.StartPoint, 0, w1, w1, 0);
                pline2.AddVertexAt(0, pointConv(pline.StartPoint), 0, w1, w1);
                vert.Dispose();
            }
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(pline.EndPoint, 0, w1, w1, 0);
                pline2.AddVertexAt(1, pointConv(pline.EndPoint), 0, w1, w1);
                vert.Dispose();
            }

            pline2.LinetypeId = lineTypeOb;
            pline2.LayerId = layerT[LayerManager.pipeColoredLayerName];
            modelSpace.AppendEntity(pline2);
            tr.AddNewlyCreatedDBObject(pline2, true);

            // The edge band is built on the center band's axis and then shifted sideways to sit
            // against it.
            pline2.TransformBy(mtx);

            mtr = mtr.RotateBy(Math.PI, Vector3d.ZAxis);
            mtx = Teigha.Geometry.Matrix3d.Displacement(mtr);

            var pline3 = new Teigha.DatabaseServices.Polyline();
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(pline.StartPoint, 0, w1, w1, 0);
                pline3.AddVertexAt(0, pointConv(pline.StartPoint), 0, w1, w1);
                vert.Dispose();
            }
            {
                var vert = new Teigha.DatabaseServices.Vertex2d(pline.EndPoint, 0, w1, w1, 0);
                pline3.AddVertexAt(1, pointConv(pline.EndPoint), 0, w1, w1);
                vert.Dispose();
            }

            pline3.LinetypeId = lineTypeOb;
            pline3.LayerId = layerT[LayerManager.pipeColoredLayerName];
            modelSpace.AppendEntity(pline3);
            tr.AddNewlyCreatedDBObject(pline3, true);

            pline3.TransformBy(mtx);
        }
    }
}

/// <summary>
/// creator for LabelData class for normal pipe systems. 
/// </summary>
internal class NormalPipeSystemLabel : IPipeLabelData
{
    /// <summary>
    /// Length and slope come from the constructor; diameter and material are read from the shared
    /// options when the texts are built.
    /// </summary>
    private double length { get; set; }
    private double pipeSlope { get; set; }
    private UserSelectOptions opts { get; set; }

    /// <param name="pipeLength2d">pipe length - for label. Use 2d to match the CAD measurement tool.</param>
    public NormalPipeSystemLabel(double pipeLength2d, double pipeSlopePermille, UserSelectOptions options)
    {
        length = pipeLength2d;
        opts = options;
        pipeSlope = pipeSlopePermille;
    }

    /// <summary>
    /// Returns diameter, material, length and slope as separate text pieces in that order. The
    /// middle two also carry a variant with " - " appended. Absolute values are used, so a negative
    /// length or slope prints as positive.
    /// </summary>
    public IEnumerable<PipeLabelDatas.SingleText> GetTexts()
    {
        string t;
        List<PipeLabelDatas.SingleText> lines = [];

        t = opts.SelectedDiameterMM.ToString() + " ";
        lines.Add(new PipeLabelDatas.SingleText(t, false));

        // A null material becomes an empty piece, so the list always has four entries.
        t = opts.SelectedMaterial ?? "";
        lines.Add(new PipeLabelDatas.SingleText(t, t + " - ", true));

        t = DoubleHelper.ToStringInvariant(Math.Abs(length), 2) ?? "";
        lines.Add(new PipeLabelDatas.SingleText(t, t + " - ", true));

        // The slope is printed with one decimal followed by the per-mille sign.
        t = DoubleHelper.ToStringInvariant(Math.Abs(pipeSlope), 1) + "‰";
        lines.Add(new PipeLabelDatas.SingleText(t, true));
        return lines;
    }
}

/// <summary>
/// Builds label pieces for pressure pipe systems: diameter, material, PN pressure and length, with
/// no slope.
/// </summary>
internal class PressuredPipeSystemLabel : IPipeLabelData
{
    private double length { get; set; }
    private UserSelectOptions opts { get; set; }

    public PressuredPipeSystemLabel(double pipeLength2d, UserSelectOptions options)
    {
        length = pipeLength2d;
        opts = options;
    }

    public IEnumerable<PipeLabelDatas.SingleText> GetTexts()
    {
        string t;
        List<PipeLabelDatas.SingleText> lines = [];

        t = opts.SelectedDiameterMM.ToString() + " ";
        lines.Add(new PipeLabelDatas.SingleText(t, false));

        t = opts.SelectedMaterial ?? "";
        lines.Add(new PipeLabelDatas.SingleText(t, t + " - ", true));

        // The pressure is read from the options at call time, so its value when the label is built
        // is what gets printed.
        t = "PN " + DoubleHelper.ToStringInvariant(Math.Abs(opts.SelectedPipePressure), 1);
        lines.Add(new PipeLabelDatas.SingleText(t, t + " - ", true));

        // The last part formats the length to 1 decimal.
        t = DoubleHelper.ToStringInvariant(Math.Abs(length), 1) ?? "";
        lines.Add(new PipeLabelDatas.SingleText(t, true));
        return lines;
    }
}
