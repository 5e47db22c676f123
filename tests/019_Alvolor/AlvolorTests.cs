/*
 * Drives the 019 island and hatch commands through a scripted CadHost command-line session and
 * checks the LIST lines printed at its end, plus one direct call into IslandFactory for the
 * crossing angle. Session queues the typed lines and appends LIST, an empty answer and QUIT. It
 * points Application.ReadLine at that queue and Application.Output at a StringWriter, then puts
 * console output back. Listed keeps only lines containing " layer ". Test inputs are pipe-joined
 * strings whose "{0}" is the secondary axis end, filled per case by string.Format before
 * splitting. The "CadHost" collection keeps these tests from running in parallel with other tests
 * on the shared static host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvolor;
using Alvolor.Islands;
using Bricscad.ApplicationServices;
using Teigha.Geometry;
using Utility;
using Xunit;

namespace Tests.Alvolor
{
    [Collection("CadHost")]
    public class AlvolorTests
    {
        /// <summary>A typed CadHost session with 019 loaded; returns the entities LIST printed.</summary>
        static List<string> Listed(params string[] lines) => Session(lines).Split('\n').Where(l => l.Contains(" layer ")).ToList();

        /// <summary>The same session; returns all it printed.</summary>
        static string Session(params string[] lines)
        {
            // The tests list only the commands they need, because every session ends with LIST, an
            // empty answer and QUIT.
            var input = new Queue<string>(lines.Concat(new[] { "LIST", "", "QUIT" }));
            var output = new StringWriter();
            // Once the queue is exhausted the reader returns null instead of letting Dequeue throw
            // on an empty queue.
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                // Start loads the assembly that holds MyCommands, so the 019 commands exist; Run
                // then consumes the queued lines.
                CadHost.Host.Start(new[] { typeof(MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                // This is restored in finally so that a session that throws does not leave later
                // tests writing into this test's StringWriter.
                Application.Output = System.Console.Out;
            }
            return output.ToString();
        }

        /// <summary>
        /// Main axis from (0,0) to (100,0), secondary from (50,0) to the "{0}" end, then 123Island.
        /// Each "||" becomes an empty line that ends the LINE command before it.
        /// </summary>
        const string Axes = "LINE|0,0|100,0||LINE|50,0|{0}||123Island|";
        /// <summary>
        /// The dialog buttons are answered with 35 and 36, the handles of the first two entities
        /// drawn. Big leaves out its OK button so that each case can set further options before
        /// pressing okBTN_BI.
        /// </summary>
        const string Small = "mainRoadBTN_SI|35|secundaryRoadBTN_SI|36|textbSmallRoad=6|okBTN_SI";
        const string Big = "mainRoadBTN_BI|35|secondaryRoadBTN_BI|36|";

        /// <summary>Main axis along X, the secondary axis from (50,0) at 50, 100 and 150 gon (and a roundabout circle).</summary>
        [Theory]
        [InlineData(Axes + Small, "100,50", "123_Knoten_Inseln", 6, "ARC center (126.7106781187,6,0), radius 50, from 162.65° to 170.92°")]
        [InlineData(Axes + Small, "50,80", "123_Knoten_Inseln", 6, "LINE from (51.0072150179,19.3464335142,0) to (51.0745616835,12.1117007359,0)")]
        [InlineData(Axes + Small, "0,50", "123_Knoten_Inseln", 6, "ARC center (-26.7106781187,6,0), radius 50, from 9.08° to 17.35°")]
        [InlineData(Axes + Big + "okBTN_BI", "100,50", "123_Knoten_Inseln", 6, "ARC center (82.8869683406,28.4081012962,0), radius 0.75, from 347.29° to 154.1°")]
        [InlineData("LINE|0,0|100,0||LINE|50,0|50,80||LINE|50,0|{0}||123Island|" + Big + "displayTriangleCB_BI=true|calculateTriangleRB_BI=true|secondaryRoadBTN_BI|37|okBTN_BI", "100,50", "123_Knoten_Inseln", 6, "ARC center (82.8869683406,28.4081012962,0), radius 0.75, from 347.29° to 154.1°")]
        [InlineData(Axes + Big + "okBTN_BI", "50,80", "torvolio_Knoten_Inseln", 6, "ARC center (50.5941449888,28.4985035014,0), radius 0.75, from 0.36° to 180.36°")]
        [InlineData(Axes + Big + "displayTriangleCB_BI=true|calculateTriangleRB_BI=true|okBTN_BI", "50,80", "123_Knoten_Inseln", 6, "LINE from (64.8670951407,4,0) to (58.0067398297,4,0)")]
        [InlineData(Axes + Big + "displayTriangleCB_BI=true|fixedTriangleRB_BI=true|okBTN_BI", "50,80", "123_Knoten_Inseln", 6, "LINE from (67.2172147807,4,0) to (58.9986485308,4,0)")]
        [InlineData(Axes + Big + "okBTN_BI", "0,50", "123_Knoten_Inseln", 6, "ARC center (-6.8294295793,13.3940486765,0), radius 30, from 1.26° to 32.8°")]
        [InlineData("LINE|50,-60|50,50||CIRCLE|50,50|20|123Island|secondaryRoadBTN_CI|35|circleBTN_CI|36|okBTN_CI", "", "123_Knoten_Inseln", 8, "ARC center (50,20,0), radius 1.25, from 180° to 360°")]
        [InlineData("LINE|50,-60|50,50||CIRCLE|50,50|20|123Island|secondaryRoadBTN_CI|35|circleBTN_CI|36|circleBTN_CI|*|okBTN_CI||circleBTN_CI|36|okBTN_CI", "", "123_Knoten_Inseln", 8, "ARC center (50,20,0), radius 1.25, from 180° to 360°")]
        [InlineData("123Island|secondaryRoadBTN_CI|2P|50,-60|50,50|circleBTN_CI|CR|50,50|20|okBTN_CI", "", "123_Knoten_Farbfüllung_2", 1, "HATCH SOLID, 1 loop(s), extents (48.6874608886,22,0) - (51.3125391114,24.5,0)")]
        public void IslandIsDrawnOnItsLayer(string input, string secondaryEnd, string layer, int count, string entity)
        {
            // Format runs before Split, so the placeholder may sit anywhere in the joined string.
            // Cases without "{0}" pass secondaryEnd as "", and Format leaves them unchanged.
            var listed = Listed(string.Format(input, secondaryEnd).Split('|'));
            // The layer is matched together with the trailing ": ", so "123_Knoten_Inseln" does
            // not also count lines on longer layer names that start with it.
            var onLayer = listed.Where(l => l.Contains(" layer " + layer + ": ")).ToList();
            // count is the number of entities on that layer; entity only has to be a substring of
            // one of them.
            Assert.Equal(count, onLayer.Count);
            Assert.Contains(onLayer, l => l.Contains(entity));
        }

        [Fact]
        public void BigIslandHatchesOfTheHatchDialogAreStripedBelowTheIsland()
        {
            // Spacing 3 is set in the hatch dialog, which is confirmed with okBtn; hatches are
            // then switched on in the big-island dialog before its OK.
            var listed = Listed(string.Format(Axes + Big + "editHatchesBTN_BI|distanceBetweenLinesTB=3|okBtn|displayHatchesCB_BI=true|okBTN_BI", "100,50").Split('|'));
            Assert.Equal(6, listed.Count(l => l.Contains("layer 123_Knoten_Sperrflächen: HATCH SOLID")));
            Assert.Contains(listed, l => l.Contains("layer 123_Knoten_Sperrflächen: LWPOLYLINE closed") && l.Contains("(79.4216774913,23.1029640192)"));
        }

        [Fact]
        public void ClosedPolylineGetsItsStripes()
        {
            // This is a closed 20 × 10 rectangle that receives handle 35. 123Hatches gets spacing
            // 3 and OK, then picks the rectangle.
            var listed = Listed("PLINE", "0,0", "20,0", "20,10", "0,10", "C", "123Hatches", "distanceBetweenLinesTB=3", "okBtn", "35");
            var stripes = listed.Where(l => l.Contains("layer 123_Knoten_Sperrflächen: LWPOLYLINE closed")).ToList();
            // Each stripe outline must have exactly one solid hatch on the same layer.
            Assert.Equal(listed.Count(l => l.Contains("layer 123_Knoten_Sperrflächen: HATCH SOLID")), stripes.Count);
            // 150° stripes 0.25 wide, 3 * sin 150° + 0.25 = 1.75 apart across (3.5 along X), kept 0.05 inside the edges
            Assert.Contains(stripes, l => l.Contains("vertices (3.9133974596,0.05) (0.05,2.2805335633) (0.05,2.5692086979) (4.4133974596,0.05)"));
            Assert.Contains(stripes, l => l.Contains("vertices (7.4133974596,0.05) (0.05,4.3012595055)"));
            Assert.Equal(10, stripes.Count);
        }

        [Fact]
        public void StripesAlongTheXAxisAreAllDrawn()
        {
            // Y axis turned by 270° points along +X: its angle is just below 2π, the stripes' just above 0
            var listed = Listed("PLINE", "0,0", "20,0", "20,10", "0,10", "C", "123Hatches", "distanceBetweenLinesTB=3", "referenceVectorCB=Y-Axis", "angleTB=270", "okBtn", "35");
            var stripes = listed.Where(l => l.Contains("layer 123_Knoten_Sperrflächen: LWPOLYLINE closed")).ToList();
            // Stripes whose angle lies just above 0 must not be lost against an axis angle just
            // below 2π, or this count would fall below three.
            Assert.Equal(3, stripes.Count);
            Assert.Contains(stripes, l => l.Contains("vertices (0.05,8.5) (19.95,8.5) (19.95,8.25) (0.05,8.25)"));
        }

        [Fact]
        public void ACustomReferenceVectorPickedAgainIsTheOneUsed()
        {
            // The reference vector is picked twice: first along X, then along Y. The expected
            // vertices are the ClosedPolylineGetsItsStripes ones mapped by (x, y) → (20 − y, x).
            // For example, (0.05, 2.2805335633) becomes (17.7194664367, 0.05). So the second pick
            // is the one that turns the stripes.
            var listed = Listed("PLINE", "0,0", "20,0", "20,10", "0,10", "C", "123Hatches", "customBtn", "0,0", "1,0", "customBtn", "0,0", "0,1", "distanceBetweenLinesTB=3", "okBtn", "35");
            Assert.Contains(listed, l => l.Contains("LWPOLYLINE closed") && l.Contains("vertices (19.95,3.9133974596) (17.7194664367,0.05) (17.4307913021,0.05) (19.95,4.4133974596)"));
        }

        [Theory]
        [InlineData("mainRoadBTN_SI|35|secundaryRoadBTN_SI|36|okBTN_SI")]
        [InlineData("mainRoadBTN_BI|35|secondaryRoadBTN_BI|36|okBTN_BI")]
        public void ParallelAxesAreReportedAndDrawNothing(string dialog)
        {
            // The two lines run 10 apart and never cross. Exactly two layer lines in the output
            // means only the two LINEs exist and nothing was drawn.
            var output = Session(("LINE|0,0|100,0||LINE|0,10|100,10||123Island|" + dialog).Split('|'));
            Assert.Contains("Die Linien sind parallel!", output);
            Assert.DoesNotContain("Error in", output);
            Assert.Equal(2, output.Split('\n').Count(l => l.Contains(" layer ")));
        }

        [Fact]
        public void OpenPolylineAndCancelledDialogDrawNothing()
        {
            // The polyline is left open by ending it with an empty line instead of "C". 123Hatches
            // is then run once with OK and once cancelled with "*", and 123Island is cancelled.
            // Single means only the polyline remains.
            var listed = Listed("PLINE", "0,0", "20,0", "20,10", "", "123Hatches", "okBtn", "35", "123Hatches", "*", "123Island", "*");
            Assert.Single(listed);
        }

        [Theory]
        [InlineData(100, 50, 50)]
        [InlineData(50, 80, 100)]
        [InlineData(0, 50, 150)]
        public void AngleIsMeasuredFromTheCrossingWithTheSecondaryStartingThere(double x, double y, double gon)
        {
            // The secondary axis is given from its far end to the crossing. The assert below shows
            // that the call reorders it so that StartPoint becomes (50,0). The expected 50, 100
            // and 150 gon follow from 400 gon per turn: (50,80) stands at a right angle to the
            // main axis.
            var main = new LineInfo(new Point3d(0, 0, 0), new Point3d(100, 0, 0));
            var secondary = new LineInfo(new Point3d(x, y, 0), new Point3d(50, 0, 0));
            Assert.Equal(gon, IslandFactory.CalculatePointsAndAngle(main, secondary).RadToGon(), 6);
            Assert.Equal(new Point3d(50, 0, 0), secondary.StartPoint);
        }
    }
}
