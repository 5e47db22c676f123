/*
 * Exercises the slope-marker plugin in two ways: most tests type commands into a CadHost session
 * with the plugin loaded and match the entity lines its closing LIST prints, while the rest build
 * polylines in a new document and call view models, MainService, the jig or the facade directly.
 * Numbers such as 35, 36 and 38 in typed input pick entities by the handles the session gave the
 * polylines drawn just before. Application.ReadLine, Application.Output, the active document and
 * PostCalculationService.Current are process-wide, so the class joins the CadHost collection and
 * restores output and the post-processing chain in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Services;
using SlopeMarker.Markings.Services.PostProcessors;
using SlopeMarker.ViewModels.Overrule;
using SlopeMarker.ViewModels;
using SlopeMarker.ViewModels.AdjustPolylines;
using SlopeMarker.ViewModels.SlopeViews;
using SlopeMarker.ViewModels.SlopeView;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests.SlopeMarker
{
    /// <summary>
    /// Tests in the same collection never run in parallel with one another, which the shared host
    /// state needs.
    /// </summary>
    [Collection("CadHost")]
    public class SlopeMarkerTests
    {
        /// <summary>A typed CadHost session with 034 loaded; returns the entities LIST shows at the end.</summary>
        static List<string> Session(params string[] lines)
        {
            // LIST, an empty answer and QUIT are appended so every session ends by listing the
            // drawing and leaving Run.
            var input = new Queue<string>(lines.Concat(new[] { "LIST", "", "QUIT" }));
            var output = new StringWriter();
            // Once the queue is empty, ReadLine returns null instead of waiting for input.
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(global::SlopeMarker.MyPlugin).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            // Carriage returns are dropped so Windows line ends split the same way; only lines
            // containing " layer " are kept, which leaves LIST's entity lines and filters out
            // prompts and messages.
            return output.ToString().Replace("\r", "").Split('\n').Where(l => l.Contains(" layer ")).ToList();
        }

        /// <summary>Top edge y=3 and bottom edge y=0, both 10 long.</summary>
        static (ObjectId, ObjectId) TwoEdges(Document doc)
        {
            using (var tw = doc.StartTransaction(true))
            {
                var top = tw.CreateEntity<Polyline>();
                var bottom = tw.CreateEntity<Polyline>();
                top.AddPoints(new Point2d(0, 3), new Point2d(10, 3));
                bottom.AddPoints(new Point2d(0, 0), new Point2d(10, 0));
                return (top.Id, bottom.Id);
            }
        }

        [Fact]
        public void AdjustOpensTwoClosedPolylinesAtFacingPoints()
        {
            // Inner square 10 by 10 (35) and outer square 14 by 14 (36), both closed; the opened
            // copies appear as 39 and 3A, each starting and ending at x 0.01 on its bottom side,
            // with lengths 40 = 4×10 and 56 = 4×14 equal to the closed perimeters.
            var listed = Session("PLINE", "0,0", "10,0", "10,10", "0,10", "C", "PLINE", "-2,-2", "12,-2", "12,12", "-2,12", "C", "Command_AdjustTest", "35", "36");
            Assert.Contains("39 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 40, vertices (0.01,0) (10,0) (10,10) (0,10) (0,0) (0.01,0)", listed);
            Assert.Contains("3A LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 56, vertices (0.01,-2) (12,-2) (12,12) (-2,12) (-2,-2) (0.01,-2)", listed);
        }

        [Fact]
        public void MarksAlternateLongAndShortFromTheHigherEdgeEveryUnit()
        {
            // bottom edge 35, top edge 36; the first pick counts as the higher one
            var listed = Session("PLINE", "0,0", "10,0", "", "PLINE", "0,3", "10,3", "", "Command_SlopeMarker", "36", "35");
            var full = listed.Where(l => l.Contains("layer 1234_Lines:")).ToList();
            Assert.Equal(10, full.Count);
            // At x 2 a long mark spans the whole 3 from the top edge to the bottom one; at x 3 a
            // short mark stops half-way, at y 1.5.
            Assert.Contains(full, l => l.Contains("from (2,3,0) to (2,0,0), length 3"));
            Assert.Contains(full, l => l.Contains("from (3,3,0) to (3,1.5,0), length 1.5"));
            Assert.Equal(5, listed.Count(l => l.Contains("layer 1234_Lines_short:")));
        }

        [Fact]
        public void TooLongMarksArePulledBackJustPastThePreviousEnd()
        {
            // the bottom edge (36) has a notch, then drops by 7 at x 4.5: the mark at x 5 would be over twice the last one
            var listed = Session("PLINE", "0,3", "10,3", "", "PLINE", "0,0", "1.5,0", "1.5,-1", "2.5,-1", "2.5,0", "4.5,0", "4.5,-7", "10,-7", "",
                "Command_SlopeMarker", "35", "36");
            // From (4.55,1.5) to (4.1,0) the length is √(0.45² + 1.5²) = √2.4525 ≈ 1.566; the end
            // lies on the y 0 part of the bottom edge before the drop, and no
            // 1234_Intersection_fix entity may be drawn.
            Assert.Contains(listed, l => l.EndsWith("1234_Lines_short: LINE from (4.55,1.5,0) to (4.1,0,0), length 1.566"));
            Assert.DoesNotContain(listed, l => l.Contains("1234_Intersection_fix"));
        }

        [Fact]
        public void ThreeDimensionalEdgesGetMarksDownToTheLowerEdgeInSpace()
        {
            // bottom 35 (z 0), top 38 (z 5); the top is the left edge walking along +x
            var listed = Session("3DPOLY", "0,0,0", "10,0,0", "", "3DPOLY", "0,3,5", "10,3,5", "", "Command_SlopeMarkerNew", "35", "38", "right");
            var marks = listed.Where(l => l.Contains("LINE layer 123_ShortLine:")).ToList();
            Assert.Equal(10, marks.Count);
            // Both ends move in space: at x 2 the mark drops from z 5 to z 0, giving √(3² + 5²) =
            // √34 ≈ 5.831; the short mark at x 3 stops at (1.5, 2.5) in y and z, giving √(1.5² +
            // 2.5²) = √8.5 ≈ 2.9155.
            Assert.Contains(marks, l => l.Contains("from (2,3,5) to (2,0,0), length 5.831"));
            Assert.Contains(marks, l => l.Contains("from (3,3,5) to (3,1.5,2.5), length 2.9155"));
        }

        [Fact]
        public void SampleGroupsLoadDrawInColumnsAndGetMarked()
        {
            var listed = Session("Command_SlopeMarkerDefault");
            // one framed cell per embedded group, the 3D group in the second column
            Assert.Contains(listed, l => l.Contains("TEXT \"Open.Straight2d\" at (0,-9.064,0)"));
            Assert.Contains(listed, l => l.Contains("TEXT \"Open3d.Straight3d\" at (14.3,-0.264,0)"));
            Assert.Equal(2, listed.Count(l => l.Contains("POLYLINE (3d)")));
            // This mark on 1234_Lines spans 3 in y, from -11.7 to -14.7, at x 2.15.
            Assert.Contains(listed, l => l.Contains("layer 1234_Lines: LINE from (2.15,-11.7,0) to (2.15,-14.7,0), length 3"));
        }

        [Fact]
        public void AdjustDialogModelSwapsTheSides()
        {
            var doc = Application.DocumentManager.Add("");
            ObjectId a, b;
            using (var tw = doc.StartTransaction(true))
            {
                a = tw.CreateEntity<Polyline>().Id;
                b = tw.CreateEntity<Polyline>().Id;
                tw.GetObjectWrite<Polyline>(a).AddPoints(new Point2d(0, 0), new Point2d(5, 0));
                tw.GetObjectWrite<Polyline>(b).AddPoints(new Point2d(0, 2), new Point2d(5, 2));
            }
            // The source records a as the left edge and b as the right; after SwitchLeftRight the
            // same source object holds them swapped, so the view model writes through to the
            // source passed in.
            var source = AdjustPolylinesSource.Create(doc, a, b);
            using (var vm = new AdjustPolylinesViewModel(source, doc))
                vm.SwitchLeftRight.Execute(null);
            Assert.Equal(new[] { b, a }, new[] { source.LeftId, source.RightId });
        }

        [Fact]
        public void AdjustDialogBreaksClosedEdgesAndKeepsTheOpenedOnes()
        {
            var doc = Application.DocumentManager.Add("");
            ObjectId a, b;
            using (var tw = doc.StartTransaction(true))
            {
                var inner = tw.CreateEntity<Polyline>(); inner.AddPoints(new Point2d(0, 0), new Point2d(10, 0), new Point2d(10, 10), new Point2d(0, 10)); inner.Closed = true;
                var outer = tw.CreateEntity<Polyline>(); outer.AddPoints(new Point2d(-2, -2), new Point2d(12, -2), new Point2d(12, 12), new Point2d(-2, 12)); outer.Closed = true;
                (a, b) = (inner.Id, outer.Id);
            }
            var source = AdjustPolylinesSource.Create(doc, a, b);
            using (var vm = new AdjustPolylinesViewModel(source, doc))
                vm.BreakClosed.Execute(null);
            using (var tw = doc.StartTransaction())
                Assert.Equal(new[] { "open 40", "open 56" }, new[] { source.LeftId, source.RightId }.Select(id => tw.GetObjectRead<Polyline>(id)).Select(p => (p.Closed ? "closed " : "open ") + p.Length));
        }

        [Fact]
        public void NewEngineMarksTheDialogsEdgesFromTheChosenSide()
        {
            var doc = Application.DocumentManager.Add("");
            var (top, bottom) = TwoEdges(doc);
            // the dialog's calculate step: MainService.Draw with the picked edges, after the adjust dialog
            MainService.Draw(doc, top, bottom, new PathConfig(), PathSectionSide.Left, PathSectionSide.Left);
            using (var tw = doc.StartTransaction())
            {
                // Only model-space lines on the config's short-line layer are counted, and points
                // are compared exactly, without tolerance.
                var marks = tw.MS.Cast<ObjectId>().Select(id => tw.GetObjectRead<Entity>(id)).OfType<Line>().Where(l => l.Layer == new PathConfig().LayerShortLine).ToList();
                Assert.Equal(10, marks.Count);
                Assert.Contains(marks, l => l.StartPoint == new Point3d(2, 3, 0) && l.EndPoint == new Point3d(2, 0, 0));
                Assert.Contains(marks, l => l.StartPoint == new Point3d(3, 3, 0) && l.EndPoint == new Point3d(3, 1.5, 0));
            }
        }

        /// <summary>
        /// Close and CloseAndOpen do nothing, so the commands can run without a window.
        /// </summary>
        class Navigation : ISlopeViewNavigation { public void Close() { } public void CloseAndOpen() { } }

        [Fact]
        public void DialogCalculatesSectionsAndColoursCutFillUntilSwitchedOff()
        {
            var doc = Application.DocumentManager.Add("");
            var (top, bottom) = TwoEdges(doc);
            var model = new SlopeViewModel(new PathConfig());
            var commands = new SlopeViewCommands(doc, new Navigation());
            model.InitializeCommands(commands);
            // Initialisation with the preselected pair must report true; Calculate then yields
            // exactly one section.
            Assert.True(commands.InitializeAndOptionallySelectPolylines(model, new PreselectedPolylines(top, bottom, false, true)));
            model.CommandCalculate.Execute(null);
            Assert.Single(model.Sections);
            // Counts model-space polylines drawn with lineweight 0.30 mm: setting CutFillDraw
            // alone must add two such polylines, and clearing it must remove them, with no further
            // command.
            Func<int> coloured = () =>
            {
                using (var tw = doc.StartTransaction())
                    return tw.MS.Cast<ObjectId>().Select(id => tw.GetObjectRead<Entity>(id)).Count(e => e is Polyline && e.LineWeight == LineWeight.LineWeight030);
            };
            model.CutFillDraw = true;
            Assert.Equal(2, coloured());
            model.CutFillDraw = false;
            Assert.Equal(0, coloured());
        }

        [Fact]
        public void BreakSplitsAnOpenPolylineInTwoAndOpensAClosedOneAtThePoint()
        {
            var listed = Session("PLINE", "0,0", "10,0", "", "Command_Break", "35", "4,0",
                "PLINE", "0,0", "10,0", "10,10", "0,10", "C", "Command_Break", "38", "10,5", "Command_Break", "38", "5,5");
            Assert.Contains(listed, l => l.EndsWith("length 4, vertices (0,0) (4,0)"));
            Assert.Contains(listed, l => l.EndsWith("length 6, vertices (4,0) (10,0)"));
            Assert.Contains(listed, l => l.EndsWith("open, elevation 0, length 40, vertices (10,5) (10,10) (0,10) (0,0) (10,0) (10,5)"));
            // a point off the curve adds nothing
            Assert.Equal(5, listed.Count);
        }

        [Fact]
        public void ProbesFromThe3dLineReachTheOtherLineInPlan()
        {
            var listed = Session("Intersection3dLines", "0", "Intersection3d", "35", "38");
            var lines = listed.Where(l => l.Contains(" LINE layer 0")).ToList();
            // 13 samples of the 15 long line reach the V below it (x 0..10), plus the reused probe
            Assert.Equal(14, lines.Count);
            // Probes keep the x of their sample and run in -y down to z 0: √(2.64² + 1.6²) =
            // √9.5296 ≈ 3.087 and √(5.52² + 5.2²) = √57.5104 ≈ 7.5836.
            Assert.Contains(lines, l => l.EndsWith("from (0.8,0,1.6) to (0.8,-2.64,0), length 3.087"));
            Assert.Contains(lines, l => l.EndsWith("from (5.6,0,5.2) to (5.6,-5.52,0), length 7.5836"));
        }

        [Fact]
        public void JigSnapsTheCursorOntoTheInnerEdgeAndLinksTheNearestOuterPoint()
        {
            // The command draws the closed 10 by 10 inner square; the jig below is then built
            // directly so its last drawn geometry can be inspected.
            var listed = Session("Command_JigTest", "20,3");
            Assert.Contains(listed, l => l.EndsWith("closed, elevation 0, length 40, vertices (-5,-5) (5,-5) (5,5) (-5,5)"));
            var doc = Application.DocumentManager.MdiActiveDocument;
            var inner = new Polyline(); inner.AddPoints(new Point2d(-5, -5), new Point2d(5, -5), new Point2d(5, 5), new Point2d(-5, 5)); inner.Closed = true;
            var outer = new Polyline(); outer.AddPoints(new Point2d(-15, -15), new Point2d(15, -15), new Point2d(15, 15));
            var jig = new BreakClosedPolylinesJig(Point3d.Origin, inner, outer);
            // Drag takes its point from ReadLine here, so (20,3) is the cursor position.
            Application.ReadLine = () => "20,3";
            doc.Editor.Drag(jig);
            var drawn = jig.LastDraw.Geometry.Drawn.Select(d => (Line)d.Key).ToList();
            // The cursor (20,3) snaps to (5,3), the nearest point on the inner square's right
            // side, and the first line runs from there to (15,3), the nearest point on the open
            // outer polyline; the second line joins the cursor to the snapped point.
            Assert.Equal((new Point3d(5, 3, 0), new Point3d(15, 3, 0)), (drawn[0].StartPoint, drawn[0].EndPoint));
            Assert.Equal((new Point3d(20, 3, 0), new Point3d(5, 3, 0)), (drawn[1].StartPoint, drawn[1].EndPoint));
        }

        [Fact]
        public void PrintPolyWritesThePairAsJsonBeforeTheClipboard()
        {
            // Runs its own session without LIST, since the check is on the JSON text PrintPoly
            // writes, not on entity lines.
            var input = new Queue<string>(new[] { "PLINE", "0,0", "10,0", "", "3DPOLY", "0,3,1", "5,3,2", "", "PrintPoly", "35", "36", "", "QUIT" });
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try { CadHost.Host.Start(new[] { typeof(global::SlopeMarker.MyPlugin).Assembly.Location }); CadHost.Host.Run(); }
            finally { Application.Output = System.Console.Out; }
            var text = output.ToString();
            Assert.Contains("\"Name\": \"P0_1\"", text);
            Assert.Contains("\"Name\": \"P0_2\"", text);
            // The 3D polyline's second vertex (5,3,2) must be written with indented properties and
            // one decimal place.
            Assert.Contains("\"X\": 5.0,\n        \"Y\": 3.0,\n        \"Z\": 2.0", text.Replace("\r", ""));
        }

        [Fact]
        public void DiagnosticsOfTheMainCommandPrintEachPointInAFrame()
        {
            var doc = Application.DocumentManager.Add("");
            var (top, bottom) = TwoEdges(doc);
            // The chain lives on a process-wide singleton, so it is cleared before the printer is
            // added and again in finally, leaving nothing for later tests.
            PostCalculationService.Current.ClearChain();
            PostCalculationService.Current.Chain.Add(new PostMessagePrint(doc, 0.2));
            try { MainService.Draw(doc, top, bottom, new PathConfig { DrawDiagnostics = true }, PathSectionSide.Left, PathSectionSide.Left); }
            finally { PostCalculationService.Current.ClearChain(); }
            using (var tw = doc.StartTransaction())
            {
                var ents = tw.MS.Cast<ObjectId>().Select(id => tw.GetObjectRead<Entity>(id)).ToList();
                var texts = ents.OfType<MText>().Select(t => t.Contents).ToList();
                Assert.Contains("[Source pt] Section 0, point 3", texts);
                Assert.Contains("[IP pt] Section 0, point 3", texts);
                Assert.True(ents.OfType<Polyline>().Count(p => p.Closed) >= 10);
                // every text lies inside a frame
                var frames = ents.OfType<Polyline>().Where(p => p.Closed).Select(p => p.GeometricExtents).ToList();
                // Each MText's extents must lie inside the extents of some closed polyline; frames
                // are matched by bounding box, not by shape.
                Assert.All(ents.OfType<MText>().Select(t => t.GeometricExtents), t => Assert.Contains(frames, f =>
                    f.MinPoint.X <= t.MinPoint.X && f.MinPoint.Y <= t.MinPoint.Y && t.MaxPoint.X <= f.MaxPoint.X && t.MaxPoint.Y <= f.MaxPoint.Y));
            }
        }

        [Fact]
        public void GuiFor2dRefusesThreeDimensionalEdges()
        {
            var doc = Application.DocumentManager.Add("");
            ObjectId a, b;
            using (var tw = doc.StartTransaction(true))
            {
                // Empty 3D polylines are enough for the 2D GUI entry to throw
                // NotSupportedException.
                a = tw.CreateEntity<Polyline3d>().Id;
                b = tw.CreateEntity<Polyline3d>().Id;
            }
            Assert.Throws<NotSupportedException>(() => global::SlopeMarker.SlopeMarkerFacade.StartGUIFor2d(doc, a, b, PathSectionSide.Left));
        }
    }
}
