/*
 * CAD command entry points that start a session tied to one drawing, open the vehicle selector,
 * and step a vehicle while drawing its outline for debugging. Static fields hold the single
 * session: its drawing, whether it runs, and the selector controller. Document-manager events show
 * the selector only while that drawing is current and dispose it when the drawing closes.
 * tryStart123Track rebuilds myPlugin.DI for the active drawing, so it runs before the start
 * commands resolve any service. The outline-debug loop waits after each step until the continue or
 * stop command cancels its token source.
 */
using Autotrack.debugging;
using Autotrack.debugging.Diagnostics;
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;
using Autotrack.Views.VehicleSelectorView;
using Bricscad.ApplicationServices;
using MyLog;
using MyUtilities.Geometry;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = Bricscad.ApplicationServices.Application;
using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using ComplexBuilderFactory = Autotrack.Models.ComplexBuilderFactory;
using Point2d = Teigha.Geometry.Point2d;
using Polyline = Teigha.DatabaseServices.Polyline;
using Task = System.Threading.Tasks.Task;
using Vector2d = Teigha.Geometry.Vector2d;
using Exception = System.Exception;

namespace Autotrack;

public class myCommands
{
    static Document doc = Application.DocumentManager.MdiActiveDocument;
    /// <summary>
    /// Only one session may run across all open drawings. It is cleared when the selector window
    /// closes.
    /// </summary>
    static bool is123TrackStarted = false;
    static VehicleSelectorController? controller;

    /// <summary>
    /// Runs once, before the type is first used, so each handler is subscribed a single time for
    /// the process.
    /// </summary>
    static myCommands()
    {
        Application.DocumentManager.DocumentBecameCurrent += DocumentManager_DocumentBecameCurrent;
        Application.DocumentManager.DocumentToBeActivated += DocumentManager_DocumentToBeActivated;
        Application.DocumentManager.DocumentToBeDestroyed += DocumentManager_DocumentToBeDestroyed;

    }

    private static void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
    {
        // Reacts only when the session's own drawing is closed.
        if (e.Document != doc) return;
        controller?.Dispose();
    }

    private static void DocumentManager_DocumentToBeActivated(object sender, DocumentCollectionEventArgs e)
    {
    }

    private static void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
    {
        // With no session nothing happens. While the dashboard is running the selector keeps its
        // state. Otherwise the selector is shown only when the session's drawing becomes current.
        if (is123TrackStarted is false) return;
        if (controller.IsDashboardStarted) return;
        if (e.Document != doc) controller.Hide();
        else controller.Show();
    }

    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorDiagnose, CommandFlags.Modal)]
    public void Command_VehicleSelectorDiagnose()
    {
        startTrack(diagnose: true);
    }


    private void initializeDiagnose()
    {
        var dialog = new StartDiagnosticsWindow();
        var run = dialog.ShowDialog().GetValueOrDefault();
        // A cancelled dialog leaves the diagnostic settings unchanged and skips the builder reset.
        if (run == false) return;

        var settings = myPlugin.DI.Get<GlobalSettings>();
        settings.DIAGNOSE_EXPORT = dialog.Export;
        settings.DIAGNOSE_ON = dialog.Diagnose;

        // Export implies diagnosis. For example, Export true with Diagnose false still gives
        // DIAGNOSE_ON true.
        settings.DIAGNOSE_ON = settings.DIAGNOSE_EXPORT ? true : settings.DIAGNOSE_ON;

        dialog.Closed += (_, _) =>
        {
            settings.DIAGNOSE_ON = false;
            settings.DIAGNOSE_EXPORT = false;
        };
        var builder = myPlugin.DI.Get<BuilderManager>();
        builder.ResetToDefaults(true, true);
    }

    private void startTrack(bool diagnose = false)
    {
        // A refused start also skips the diagnostic dialog and the selector.
        if (tryStart123Track() is false) return;
        if (diagnose) initializeDiagnose();
        showSelector();
    }

    // The selector window is opened in its own method, so that the session above is started
    // also where WPF types cannot load (Mono); there only this method fails.
    private void showSelector()
    {
        controller = new VehicleSelectorController(doc);
        controller.Show();
        // Clearing the flag on Closing lets the next start command open a new session.
        controller.Window.Closing += (_, _) => stop123Track();
    }


    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorNew, CommandFlags.Modal)]
    public void Command_123DCNeu()
    {
        startTrack();
    }

    private bool tryStart123Track()
    {
        if (is123TrackStarted)
        {
            // doc is not reassigned yet, so the message names the drawing that holds the running
            // session.
            var msg = $"123TRACK ist in weiterer Zeichnung ({doc.Name}) geöffnet. !\n Bitte schließen Sie diese.";
            showMessage(msg);
            return false;
        }

        is123TrackStarted = true;
        // doc is set before InitializeFor, so the DrawManager factory registered there uses this
        // drawing.
        doc = Application.DocumentManager.MdiActiveDocument;
        myPlugin.InitializeFor(doc);
        return true;
    }

    // Kept apart for the same reason as showSelector (WPF message box).
    private static void showMessage(string msg) => MessageBox.Show(msg);

    private void stop123Track()
    {
        is123TrackStarted = false;
    }

    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorNewDefault, CommandFlags.Modal)]
    public void Command_123DCNeuDefault()
    {
        if (tryStart123Track() is false) return;
        // Swaps the DrawManager for one bound to doc (this rebuilds the container) and resets the
        // builders, then opens the selector without diagnostics.
        myPlugin.DI.Rebind<DrawManager>().ToConstant(new DrawManager(doc));

        var builder = myPlugin.DI.Get<BuilderManager>();
        builder.ResetToDefaults(true, true);

        controller = new VehicleSelectorController(doc);
        controller.Show();
        controller.Window.Closed += (_, _) => stop123Track();
    }

    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorOutlineDebug, CommandFlags.Modal)]
    public async void Command_OutlineDebug()
    {
        // Starts no session itself, so it relies on myPlugin.DI having been set by an earlier
        // start command.
        var settings = myPlugin.DI.Get<GlobalSettings>();
        settings.Layers.InitializeLayers(doc);
        settings.TrackVehiclePosition = false;
        var factory = myPlugin.DI.Get<ComplexBuilderFactory>();
        var bMgd = myPlugin.DI.Get<BuilderManager>();
        bMgd.ResetToDefaults(true, true);
        ComplexBuilder complexBuilder = bMgd.GetComplexBuilder(-1);
        complexBuilder = bMgd.GetComplexBuilder(-1);
        // Starts at the origin (default Point2d), heading along +Y.
        var start = CADGraphicsConverter.FromCADPoint(default(Point2d));
        var directions = new[] { Vector2d.YAxis };
        var dirs = directions.Select(x => x.FromCADVector()).ToArray();
        var vehicle = factory.CreateInstance(complexBuilder, start, dirs);

        vehicle.Steer(-30);

        var calculator = new OutlineCalculator(vehicle);
        var outlineDrawer =
            new Models.Drawing.NonVehicleDrawers.OutlineDrawer(vehicle.First(), calculator);
        var drawer = myPlugin.DI.Get<DrawManager>();
        drawer.AddDrawers(vehicle, new[] { outlineDrawer });
        var thread = myPlugin.DI.Get<ThreadManager>();
        // 1000 steps of 0.1 each move the vehicle up to 100 drawing units. With drawAtStep 0, only
        // the iterations of the first step are drawn.
        var steps = 1000;
        var distance = 0.1;
        var drawAtStep = 0;
        var currentStep = 0;
        settings.DIAGNOSE_ON = true;
        calculator.LayoutPointsIteration += (LayoutIterationEventArgs args) =>
        {
            // Each drawn iteration puts the current points in blue and the points in orange, then
            // waits for Enter at the command line.
            if (drawAtStep != currentStep) return;
            drawPl(args.CurrentPoints, args.Iteration, Color.Blue, LineWeight.LineWeight035);
            drawPl(args.Points, args.Iteration, Color.Orange, LineWeight.LineWeight035);
            thread.RunOnUiThread(() => doc.Editor.GetString("Enter to continue"));
        };

        calculator.LayoutPointsCalculated += (LayoutCreatedEventArgs args) =>
        {
            // On an error, its points are drawn in red and a DBPoint is placed at the split point.
            if (args.Error != null)
            {
                var eArgs = args.Error;
                drawPl(eArgs.Points, 1, Color.Red, LineWeight.LineWeight035);
                thread.RunOnUiThread(() =>
                {
                    using (var tr = doc.StartTransaction())
                    {
                        var pt = tr.CreateEntity<DBPoint>();
                        pt.Position = eArgs.SplitPoint.GetAs3d(0);
                        tr.Commit();
                    }
                });
            }
        };

        debugStop = false;
        for (; currentStep < steps; currentStep++)
        {
            vehicle.Move(distance);
            // An exception from one step's calculation is ignored, so the loop still draws and
            // pauses.
            try
            {
                calculator.Calculate();
            }
            catch (Exception)
            {
            }

            drawer.Draw(vehicle, DrawParts.All);
            // A new source is made for every step. The background task polls it every 100 ms, and
            // the await resumes once the continue or stop command cancels it.
            tokensource = new CancellationTokenSource();
            await Task.Run(() =>
            {
                while (true)
                {
                    Thread.Sleep(100);
                    if (tokensource.IsCancellationRequested) return;
                }
            }, tokensource.Token);
            // Stop sets this before cancelling, so the loop ends after the current pause. Continue
            // only cancels, so the next step runs.
            if (debugStop)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Adds the polyline in its own transaction on the UI thread. A null color draws black, and
    /// index becomes the linetype scale.
    /// </summary>
    private void drawPl(IEnumerable<Point2d> points, int index, Color? color = default, LineWeight lineWeight = LineWeight.LineWeight035)
    {
        Action action = () =>
        {
            using (var tr = doc.StartTransaction())
            {
                var pl = tr.CreateEntity<Polyline>();
                pl.AddPoints(points.ToArray());
                pl.Color = Teigha.Colors.Color.FromColor(color ?? Color.Black);
                pl.LineWeight = lineWeight;
                pl.LinetypeScale = index;
                tr.Commit();
            }
        };
        myPlugin.DI.Get<ThreadManager>().RunOnUiThread(action);
    }


    /// <summary>
    /// These are instance fields, so the continue and stop commands reach a loop only through the
    /// same myCommands instance.
    /// </summary>
    private System.Threading.CancellationTokenSource? tokensource;
    private bool debugStop = false;

    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorOutlineDebugContinue, CommandFlags.Modal)]
    public void Command_OutlineDebugContinue()
    {
        tokensource?.Cancel();
    }

    [CommandMethod(CommandConstants.Group, CommandConstants.VehicleSelectorOutlineDebugStop, CommandFlags.Modal)]
    public void Command_OutlineDebugStop()
    {
        debugStop = true;
        tokensource?.Cancel();
    }
}
