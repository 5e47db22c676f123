/*
 * Drives the Autotrack plug-in through a scripted command line. Session starts the host with the
 * plug-in assembly and runs the typed lines. Typed continues the same session. Listed runs LIST on
 * the active drawing and keeps its entity lines. All three draw prompt answers from one static
 * queue, so answers must be enqueued before the call whose prompts read them, and any answers left
 * over go to the next prompt. The longer scenarios run inside Isolated.Run, and the string they
 * pass to Isolated.Return is what the test asserts on.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autotrack;
using Autotrack.Helpers;
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.Drawing.NonVehicleDrawers;
using Autotrack.Models.ImportExport;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.PathTracking;
using Autotrack.Runners;
using Bricscad.ApplicationServices;
using Xunit;

namespace Tests.Autotrack
{
    /// <summary>
    /// The xUnit collection keeps these tests from running in parallel with others in it, since
    /// they share the static queue, Application's hooks and CadHost.Host.
    /// </summary>
    [Collection("CadHost")]
    public class AutotrackTests
    {
        /// <summary>
        /// Prompt answers are consumed first in, first out, by whichever prompt reads next, across
        /// Session, Typed, Listed and direct calls into the plug-in.
        /// </summary>
        static readonly Queue<string> input = new Queue<string>();

        /// <summary>A typed command-line session with the plug-in loaded; returns what it printed.</summary>
        static string Session(params string[] lines)
        {
            Installation.Make();
            // Once the queue is empty, every read gets null instead of blocking.
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            CadHost.Host.Start(new[] { typeof(myPlugin).Assembly.Location });
            return Typed(lines);
        }

        /// <summary>Goes on with the command line of the session.</summary>
        static string Typed(params string[] lines)
        {
            foreach (var l in lines) input.Enqueue(l);
            var output = new StringWriter();
            Application.Output = output;
            // Output goes back to the console in the finally block even if Run throws, so a failed
            // test does not leave later ones writing into a dead writer.
            try { CadHost.Host.Run(); }
            finally { Application.Output = System.Console.Out; }
            // Carriage returns are stripped so callers can split on '\n' alone.
            return output.ToString().Replace("\r", "");
        }

        static List<string> Listed(params string[] answers)
        {
            var output = new StringWriter();
            Application.Output = output;
            foreach (var l in answers) input.Enqueue(l);
            try { CadHost.Host.Execute(Application.DocumentManager.MdiActiveDocument, "LIST"); }
            finally { Application.Output = System.Console.Out; }
            // Only lines containing " layer " survive, which are the entity lines of the listing;
            // the echoed prompts are dropped.
            return output.ToString().Split('\n').Where(l => l.Contains(" layer ")).ToList();
        }

        [Fact]
        public void PluginLoadsAndRegistersItsSixCommands()
        {
            Session("QUIT");
            Assert.NotNull(ThreadManager.Manager);
            foreach (var c in new[] { "123DCNeu", "123DCNeuDefault", "VehicleSelectorDiagnose", "OutlineDebug", "OutlineDebugContinue", "OutlineDebugStop" })
                Assert.Contains(c, CadHost.Host.Commands);
        }

        [Fact]
        public void TruckWithSemiTrailerDrivenAlongADrawnPolylineDrawsItsSweptPath()
        {
            var listed = Isolated.Run(Drive).Split('\n');
            Assert.Contains(listed, l => l.Contains("layer 123_Track_Konstruktion: LWPOLYLINE"));
            Assert.Contains(listed, l => l.Contains("layer 123_Track_Fahrzeug"));
        }

        static void Drive()
        {
            // Draws a three-vertex polyline from 0,0 to 30,45; the empty line ends PLINE and QUIT
            // ends the session.
            Session("PLINE", "0,0", "10,30", "30,45", "", "QUIT");
            var doc = Application.DocumentManager.MdiActiveDocument;
            // Single also asserts that the drawing holds exactly one entity before the vehicle is
            // placed.
            var path = Listed("").Single();
            myPlugin.InitializeFor(doc);
            // What the dashboard controller does under its windows: place, draw, outline, then the path run.
            myPlugin.DI.Get<GlobalSettings>().Layers.InitializeLayers(doc);
            var builder = myPlugin.DI.Get<BuilderManager>().CustomBuilders.First(b => b.Name == "Sattelzug");
            // Three positions answer the prompts of GetPosition, which is asked for one body more
            // than the builder has trailers.
            foreach (var l in new[] { "0,0", "0,-5", "0,-12" }) input.Enqueue(l);
            var offset = ComplexVehiclePositionSelection.GetPosition(doc, builder.TrailerBuilders.Count + 1);
            var vehicle = myPlugin.DI.Get<ComplexBuilderFactory>().CreateInstance(builder, CADGraphicsConverter.FromCADPoint(offset.Start), offset.Directions.Select(CADGraphicsConverter.FromCADVector).ToArray());
            var drawManager = myPlugin.DI.Get<DrawManager>();
            drawManager.Draw(vehicle, DrawParts.All);
            var calculator = new OutlineCalculator(vehicle);
            drawManager.AddDrawers(vehicle, new[] { new OutlineDrawer(vehicle.FrontVehicle, calculator) });
            vehicle.Speed = new Speed(1, SpeedUnit.MS);
            var runner = new PathRunner(doc, vehicle, calculator, new FrontAxlePathTracker(vehicle, 0, null));
            // "Move fast" checked in the drive window: real time would take about a minute.
            new global::Autotrack.Views.DriveView.DriveModel(vehicle, runner).FastMove = true;
            // The first word of the polyline's listing line answers the runner's path prompt, and
            // the empty line after it answers the next prompt.
            input.Enqueue(path.Split(' ')[0]);
            input.Enqueue("");
            var run = runner.Start();
            // Wait returns false after 30 seconds without completion, which fails the test rather
            // than hanging it.
            Assert.True(run.Wait(30000));
            // The run has to end with the front point within 0.5 of the polyline's last vertex.
            Assert.True(vehicle.FrontVehicle.Position.FrontPoint.GetAsPoint3d().GetDistanceTo(new global::MyUtilities.Geometry.Point3d(30, 45, 0)) < 0.5);
            Isolated.Return(string.Join("\n", Listed("")));
        }

        [Fact]
        public void OutlineDebugStepsTheDefaultVehicleAndStops()
        {
            var listed = Isolated.Run(OutlineDebug).Split('\n');
            Assert.Contains("Command: OutlineDebugStop", listed);
            Assert.Contains(listed, l => l.Contains("layer 123_Track_Fahrzeug: LWPOLYLINE closed"));
            Assert.Contains(listed, l => l.Contains("layer 123_Track_Konstruktion: LWPOLYLINE"));
        }

        static void OutlineDebug()
        {
            // The start command sets up the session and stops at its (WPF) selector window.
            var output = Session("123DCNeu", "OutlineDebug", "OutlineDebugStop", "QUIT");
            Isolated.Return(output + "\n" + string.Join("\n", Listed("")));
        }

        [Fact]
        public void ExportedVehiclesImportAgainAsTheSame() => Isolated.Run(ExportImport);

        static void ExportImport()
        {
            Session("QUIT");
            myPlugin.InitializeFor(Application.DocumentManager.MdiActiveDocument);
            var mgr = myPlugin.DI.Get<BuilderManager>();
            var copy = mgr.Duplicate(mgr.CustomBuilders.First(b => b.Name == "Sattelzug"));
            copy.TruckBuilder.Dimensions.WheelBase = 4.2;
            // The random directory name keeps parallel or repeated runs apart, and the file name
            // contains a space.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Last Vehicles.123vh");
            new BuilderManagerExport().Export(file, mgr);
            // Exactly one line of the export starts with '#', and that line is the start marker.
            Assert.Equal(new[] { "##START##" }, File.ReadLines(file).Where(l => l.StartsWith("#")));
            var imported = new BuilderManager();
            Assert.True(new BuilderManagerExport().Import(file, imported));
            var back = imported.CustomBuilders.Single();
            // The imported builder keeps its name and truck builder type, and takes the Id 100.
            Assert.Equal((copy.Name, copy.TruckBuilder.GetType(), 100), (back.Name, back.TruckBuilder.GetType(), back.Id));
            Assert.Equal(copy.TruckBuilder.Dimensions, back.TruckBuilder.Dimensions);
            Assert.Equal(copy.TrailerBuilders.Select(t => t.Dimensions), back.TrailerBuilders.Select(t => t.Dimensions));
            // The selector's "standard 2001" adds the 2001 set, whose vehicles are built as well.
            mgr.LoadStandard2001(false, true);
            Assert.Equal(12, mgr.CustomBuilders.Count(b => b.Name.EndsWith(" (2001)")));
            var standard = mgr.CustomBuilders.Single(b => b.Name == "Sattelzug (2001)");
            // Builders of the 2001 set refuse renaming.
            Assert.Throws<System.NotSupportedException>(() => standard.Name = "Renamed");
            Assert.NotNull(myPlugin.DI.Get<ComplexBuilderFactory>().CreateInstance(mgr.CustomBuilders.Single(b => b.Name == "Sattelzug (2001)"), new global::MyUtilities.Geometry.Point2d(), new[] { global::MyUtilities.Geometry.Vector2d.YAxis, global::MyUtilities.Geometry.Vector2d.YAxis, global::MyUtilities.Geometry.Vector2d.YAxis }));
            // A file with version 0.1 and only the start marker is rejected with
            // FileFormatException, not with a false return.
            Assert.Throws<global::Autotrack.Exceptions.FileFormatException>(() => new BuilderManagerExport().Import(Write("Version:0.1\n##START##\n"), imported));
        }

        static string Write(string content)
        {
            var f = Path.GetTempFileName();
            File.WriteAllText(f, content);
            return f;
        }
    }
}
