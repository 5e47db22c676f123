/*
 * Runs an interactive command that draws a chain of pipes between shafts, one pipe per loop pass.
 * The first pass asks for slope, system type, pipe type and material, which then hold for the
 * whole chain; every pass asks for the selection, pressure if needed, and diameter. Each pipe is
 * drawn and committed in its own transaction, and its points are collected in a list. After the
 * loop that list drives the shaft marks, one 3D polyline through all pipes, and the printed
 * totals. Cancelling in the first pass returns with nothing drawn; cancelling later ends the chain
 * and keeps the pipes already committed.
 */
using System.Globalization;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyLog;
using SewageCommands.CreatePipe.Selections;
using SewageUtilities.Pipes;
using SewageUtilities.Pipes.PipeCreate;
using SewageUtilities.Pipes.PipeCreaters;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Document = Bricscad.ApplicationServices.Document;
using PromptEntityOptions = Bricscad.EditorInput.PromptEntityOptions;
using PromptResult = Bricscad.EditorInput.PromptResult;

namespace SewageCommands.CreatePipe;

internal class CreatePipeCommand
{
    public static void CreatePipe(Document doc)
    {
        // The editor comes from the active document, not from doc, so both are expected to be the
        // same document.
        Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        var db = doc.Database;

        //
        // Select the pipe and points
        //
        UserSelectedEntities selectedEntities = new();
        UserSelectOptions opts_ = new(ed);
        // This flag selects which prompts are asked and how a cancel is handled: in the first pass
        // a cancel aborts the whole command, later it only ends the chain.
        bool isFirstIteration = true;
        List<PipePoints> pipes = [];
        int pipeNumber = 0;
        // These are running totals over all committed pipes, reported once after the loop.
        double finalPipesLength3d = 0d;
        double finalPipesLength2d = 0d;
        while (true)
        {
            try
            {
                // Slope and system type are asked once and apply to every pipe in the chain.
                if (isFirstIteration)
                {
                    if (!opts_.SelectInnerSlope())
                        throw new UserAbortedException();

                    if (!opts_.SelectSystemType())
                        throw new UserAbortedException();
                }

                // On later passes selectedEntities already holds the start shaft, copied from the
                // previous end shaft before the next pass.
                if (!selectedEntities.PerformSelection(doc, isFirstIteration, opts_.InnerSlope))
                    throw new UserAbortedException();

                if (!opts_.SelectPipePressureIfNeeded())
                    throw new UserAbortedException();

                if (isFirstIteration)
                {
                    if (!opts_.SelectPipeType())
                        throw new UserAbortedException();
                }

                // The diameter is asked on every pass, so pipes in one chain may differ in
                // diameter.
                if (!opts_.SelectDiameter())
                    throw new UserAbortedException();

                if (isFirstIteration)
                {
                    if (!opts_.SelectMaterial())
                        throw new UserAbortedException();
                }

                // Each pipe gets its own committed transaction, so a cancel in a later pass cannot
                // undo earlier pipes.
                using (var tr = doc.StartTransaction())
                {
                    var modelSpace = tr.ModelSpace;
                    modelSpace.UpgradeOpen();
                    // Linetypes and layers are loaded before drawing because the drawing code
                    // looks them up by name.
                    LinetypeManager.LoadLinetypes(tr, tr.LinetypeTable);
                    LayerManager.InitializeLayers(tr, tr.LayerTable);

                    var startShaft = tr.GetObjectRead<BlockReference>(selectedEntities.StartShaftId)!;
                    var pipeOut = tr.GetObjectRead<BlockReference>(selectedEntities.PipeOutId)!;
                    var pipeIn = tr.GetObjectRead<BlockReference>(selectedEntities.PipeInId)!;
                    var endSchaft = tr.GetObjectRead<BlockReference>(selectedEntities.EndShaftId)!;

                    // The 2D length uses the two pipe-end blocks, while the 3D length below uses
                    // the shaft centers, so the two totals measure different spans.
                    var pipeOutPos = pipeIn.Position;
                    var pipeInPos = pipeOut.Position;

                    double dist3d = (endSchaft.Position - startShaft.Position).Length;
                    finalPipesLength3d += dist3d;

                    // Z is flattened to 0, so only the horizontal distance counts; pipe ends at
                    // (0,0,5) and (3,4,2) add 5.
                    dist3d = (new Point3d(pipeInPos.X, pipeInPos.Y, 0) - new Point3d(pipeOutPos.X, pipeOutPos.Y, 0)).Length;
                    finalPipesLength2d += dist3d;
                    pipeNumber++;

                    var points = new PipePoints
                    {
                        StartShaftCenter = startShaft.Position, //in
                        PipeOut = pipeOut.Position,
                        PipeIn = pipeIn.Position,
                        EndShaftCenter = endSchaft.Position //out
                    };
                    // If the start shaft and the pipe-out entity are the same, the pipe ends are
                    // moved off the shaft centers by half of each symbol diameter. For example,
                    // centers (0,0,0) and (10,0,0) with diameters 1.0 and 1.2 give PipeOut
                    // (0.5,0,0) and PipeIn (9.4,0,0).
                    if (startShaft == pipeOut) // pipe connect in one point
                    {
                        var startR = startShaft.GetSymbolDiameter(tr);
                        var endR = endSchaft.GetSymbolDiameter(tr);
                        var dir = startShaft.Position.GetVectorTo(endSchaft.Position).GetNormal();

                        points.PipeOut = startShaft.Position.Add(dir.MultiplyBy(startR / 2));
                        points.PipeIn = endSchaft.Position.Add(dir.Negate().MultiplyBy(endR / 2));
                    }

                    // The list is kept for the shaft marks and the 3D polyline drawn after the
                    // loop.
                    pipes.Add(points);
                    PipeDrawer.createPipe(tr, points, opts_);

                    tr.Commit();
                }

                //
                // Prompt before going to the next iteration
                //
                var promptEnd = new PromptStringOptions("ESC für Beenden, ENTER für nächstes Rohr: ");
                promptEnd.AllowSpaces = true;
                promptEnd.UseDefaultValue = true;
                // Enter returns OK and continues with the next pipe; Escape or any other non-OK
                // status leaves the loop with all drawn pipes kept.
                var resfinish = ed.GetString(promptEnd);
                if (resfinish.Status != PromptStatus.OK) break;

                //
                // Prepare for next iteration
                //
                selectedEntities.StartShaftId = selectedEntities.EndShaftId;
                // From here on the once-only prompts are skipped and a cancel only ends the chain.
                isFirstIteration = false;
            }
            catch (UserAbortedException)
            {
                MyTraceSource.Warning("Pipe creating stopped. " + (isFirstIteration ? " in the first iteration, nothing is created!" : ""));
                // Every abort is thrown before the pass's transaction starts, so a first-pass
                // abort leaves the drawing untouched and skips the summary.
                if (isFirstIteration)
                {
                    ed.WriteMessage("Canceled!\n");
                    return;
                }

                break;
            }
        }

        var drawer = new KDraw();
        KDrawDataFinal drawdatasFinal = new();
        // Without inner slope each shaft gets one point: each pipe's start shaft, plus the last
        // end shaft. With inner slope each shaft gets an (incoming end, center, outgoing start)
        // triple. For two pipes that gives A(null, A, p0.Out), B(p0.In, B, p1.Out), C(p1.In, C,
        // null).
        for (int i = 0; i < pipes.Count; i++)
        {
            var pipe = pipes[i];
            if (opts_.InnerSlope == ShaftInnerSlope.NoInnerSlope)
            {
                drawdatasFinal.AddShaft(pipe.StartShaftCenter);
                if (i + 1 == pipes.Count) drawdatasFinal.AddShaft(pipe.EndShaftCenter);
            }
            else
            {
                var previousPipe = i == 0 ? null : pipes[i - 1];
                drawdatasFinal.AddShaft(previousPipe?.PipeIn, pipe.StartShaftCenter, pipe.PipeOut);
                if (i + 1 == pipes.Count) drawdatasFinal.AddShaft(pipe.PipeIn, pipe.EndShaftCenter, null);
            }
        }

        using (var tw = doc.StartTransaction(true))
        {
            drawer.DrawFinal(tw, drawdatasFinal);
        }

        // An empty list is handled inside the polyline method, which logs a warning and draws
        // nothing.
        CreateSingle3dPoly(doc, ed, db, pipes, opts_.InnerSlope);

        MyTraceSource.Information("Total pipes created: " + pipeNumber);
        MyTraceSource.Information("Total 3d lenght of pipes: " + finalPipesLength3d.ToString("0.00") + "m");
        MyTraceSource.Information("Total 2d lenght of pipes: " + finalPipesLength2d.ToString("0.00") + "m");
        MyTraceSource.Information("Done");
        ed.WriteMessage("Gesamt-Rohre: " + pipeNumber.ToString() + "\n");
        // The editor output uses the invariant culture, so the decimal separator is a point
        // regardless of the system locale.
        ed.WriteMessage("Gesamt-Länge in 3D: " + finalPipesLength3d.ToString("0.00", CultureInfo.InvariantCulture) + "m\n");
        ed.WriteMessage("Gesamt-Länge in 2D: " + finalPipesLength2d.ToString("0.00", CultureInfo.InvariantCulture) + "m\n");
        ed.WriteMessage("\n");
    }

    /// <summary>
    /// Returns the shaft's XY with Z set to the average of the incoming and outgoing pipe ends; Z
    /// values of 10.20 and 10.10 give 10.15.
    /// </summary>
    private static Point3d pipeshaftCenter(Point3d pipeIn, Point3d pipeOut, Point3d shaftCenter)
    {
        var z = (pipeOut.Z + pipeIn.Z) / 2;
        var res = new Point3d(shaftCenter.X, shaftCenter.Y, z);
        return res;
    }

    /// <summary>
    /// Builds one Polyline3d through the whole chain. The first shaft uses its own center; every
    /// later shaft uses the averaged pipe height, with the pipe ends added when inner slope exists;
    /// the last end shaft center comes last. For n pipes that is n+1 vertices without inner slope
    /// and 3n+1 with it.
    /// </summary>
    private static void CreateSingle3dPoly(Document doc, Editor ed, Teigha.DatabaseServices.Database db, List<PipePoints> pipes, ShaftInnerSlope inner)
    {
        if (pipes.Count == 0)
        {
            MyTraceSource.Warning("No pipes found for Poly3d");
            return;
        }

        using var tr = db.TransactionManager.StartTransaction();
        var bt = (Teigha.DatabaseServices.BlockTable)tr.GetObject(doc.Database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead);
        var btr = (Teigha.DatabaseServices.BlockTableRecord)tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite);
        var layerT = (Teigha.DatabaseServices.LayerTable)tr.GetObject(doc.Database.LayerTableId, Teigha.DatabaseServices.OpenMode.ForRead);

        var pline = new Teigha.DatabaseServices.Polyline3d();
        // This layer is created by InitializeLayers during the per-pipe transactions.
        pline.LayerId = layerT[LayerManager.pipe3dPolyLayerName];
        btr.AppendEntity(pline);
        tr.AddNewlyCreatedDBObject(pline, true);

        PipePoints? lastPipe = null;
        foreach (var pipe in pipes)
        {
            if (lastPipe != null)
            {
                // The shaft between two pipes sits at the mean height of the previous pipe's end
                // and this pipe's start.
                var inner_ = pipeshaftCenter(lastPipe.PipeIn, pipe.PipeOut, pipe.StartShaftCenter);
                var v1 = new Teigha.DatabaseServices.PolylineVertex3d(inner_);
                pline.AppendVertex(v1);
                v1.Dispose();
            }
            else
            {
                var v1 = new Teigha.DatabaseServices.PolylineVertex3d(pipe.StartShaftCenter);
                pline.AppendVertex(v1);
                v1.Dispose();
            }

            if (inner == ShaftInnerSlope.Exists)
            {
                var v2 = new Teigha.DatabaseServices.PolylineVertex3d(pipe.PipeOut);
                pline.AppendVertex(v2);
                v2.Dispose();
                var v3 = new Teigha.DatabaseServices.PolylineVertex3d(pipe.PipeIn);
                pline.AppendVertex(v3);
                v3.Dispose();
            }


            lastPipe = pipe;
        }

        // lastPipe is non-null here because an empty list returned early.
        pline.AppendVertex(new Teigha.DatabaseServices.PolylineVertex3d(lastPipe!.EndShaftCenter));

        tr.Commit();
        MyTraceSource.Information("Created 3d poly for pipe.");
    }

    /// <summary>
    /// A private marker exception that unwinds from any cancelled prompt to the single catch in the
    /// loop.
    /// </summary>
    private class UserAbortedException : Exception
    {
    }
}
