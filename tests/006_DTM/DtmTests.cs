/*
 * Drives the DTM dialog and commands through typed CadHost sessions and checks the entities,
 * export files and DtmManager state they leave. Session appends QUIT, loads the DTM assembly,
 * registers DtmEntry's DTMTEST command through the host's non-public Register and returns the
 * output without carriage returns. Terrain draws four corners, a summit and a breakline, whose
 * handles later steps type after selectPointsBtn and selectBreaklinesBtn. Most tests end with LIST
 * and compare the Listed lines with worked coordinates, lengths, areas and volumes. The last test
 * instead follows the colour range window's XAML bindings on its view model.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Bricscad.ApplicationServices;
using DTM;
using DTM.DTM.Views.ColorRangesModels;
using Teigha.Runtime;
using Xunit;

namespace Tests.DTM
{
    /// <summary>The DTM dialog's entry as 026 calls it behind its activation check (the check itself is 026's).</summary>
    public static class DtmEntry
    {
        /// <summary>
        /// Typing DTMTEST calls CommandDtm directly.
        /// </summary>
        [CommandMethod("DTMTEST")]
        public static void Dtm() => new MyCommands().CommandDtm();
    }

    [Collection("CadHost")]
    public class DtmTests
    {
        /// <summary>A typed CadHost session with 006 loaded (and the entry above); returns what it printed.</summary>
        static string Session(params string[] lines)
        {
            // QUIT is added after the given lines so the host stops once they are used.
            var input = new Queue<string>(lines.Concat(new[] { "QUIT" }));
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(MyCommands).Assembly.Location });
                // Register is called after Start and before Run, so DTMTEST is known by the time
                // it is typed.
                typeof(CadHost.Host).GetMethod("Register", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { typeof(DtmEntry) });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            return output.ToString().Replace("\r", "");
        }

        /// <summary>
        /// There are no carriage returns left to strip, since Session already removed them.
        /// </summary>
        static List<string> Listed(string output) => output.Split('\n').Where(l => l.Contains(" layer ")).ToList();

        // terrain 1: four corners, a summit (handles 35..39) and a breakline (3A) through it
        static readonly string[] Terrain = { "POINT", "0,0,10", "POINT", "10,0,12", "POINT", "10,10,14", "POINT", "0,10,11", "POINT", "5,5,20", "3DPOLY", "2,2,15", "8,8,15", "" };

        [Fact]
        public void DtmTriangulatesDrawsFacesAndIsolines()
        {
            // Points 35–39 and breakline 3A are picked and triangulated. The result is then drawn
            // once as 3D faces and once as isolines.
            var output = Session(Terrain.Concat(new[] { "DTMTEST", "selectPointsBtn", "35 36 37 38 39", "selectBreaklinesBtn", "3A", "triangulateBtn",
                "selectDrawCB=3D-Flächen", "drawBtn", "selectDrawCB=Höhenschichten", "drawBtn", "", "LIST", "" }).ToArray());
            var listed = Listed(output);
            // 7 vertices (the breakline is split at the summit), 4 on the hull: 2*7-4-2 = 8 triangles, none across the breakline
            Assert.Equal(8, listed.Count(l => l.Contains("3DFACE layer 123_DGM_Gelände_dtm1")));
            // One face joins the summit, the breakline end (2,2,15) and the corner (10,0,12).
            Assert.Contains(listed, l => l.Contains("3DFACE (5,5,20) (2,2,15) (10,0,12)"));
            // No face spans the diagonal from (0,0,10) to (10,10,14), the diagonal on which the
            // breakline lies.
            Assert.DoesNotContain(listed, l => l.Contains("3DFACE") && l.Contains("(0,0,10)") && l.Contains("(10,10,14)"));
            // main isoline 15 runs along the breakline; secondary 19 rings the summit
            Assert.Contains(listed, l => l.Contains("layer 123_DGM_Isolinien_I: LWPOLYLINE open, elevation 15") && l.Contains("(8,8)") && l.Contains("(2,2)"));
            Assert.Contains(listed, l => l.Contains("layer 123_DGM_Isolinien_II: LWPOLYLINE open, elevation 19, length 3.5381"));
        }

        [Fact]
        public void AsciiExportAndLabels()
        {
            var xyz = Path.Combine(Path.GetTempPath(), "dtm.xyz");
            // The old export is deleted first, so a file left by an earlier run cannot pass the
            // check.
            File.Delete(xyz);
            var listed = Listed(Session(Terrain.Concat(new[] { "DTMTEST", "selectPointsBtn", "35 36 37 38 39", "selectBreaklinesBtn", "3A", "triangulateBtn",
                "buttonExportAscii", "buttonOk", xyz, "", "DTMTEST", "markBtn", "pointNumberingBtn", "DTMTEST", "markBtn", "triangleAreaBtn", "LIST", "" }).ToArray()));
            // The fifth line is the summit, with each coordinate in a six-wide field with three
            // decimals.
            Assert.Equal(" 5.000  5.000 20.000", File.ReadAllLines(xyz)[4]);
            // Point "7" is labelled 0.2 right of and above the breakline end (8,8,15), at text
            // height 1.
            Assert.Contains(listed, l => l.EndsWith(" TEXT layer 123_DGM_InfoTXT_PunktName_dtm1: TEXT \"7\" at (8.2,8.2,15), height 1"));
            // 3D area of the face (2,2,15) (0,0,10) (10,0,12): |(-4,-46,20)| / 2
            Assert.Contains(listed, l => l.EndsWith(" TEXT layer 123_DGM_InfoTXT_DreiecksFlaeche_dtm1: TEXT \"25.159\" at (5.5,0.5,12.25), height 1"));
        }

        [Fact]
        public void SlopeOfAnOpenPolylineMeetsTheTerrain()
        {
            // a level line at 21 m above the terrain (3D); fill slope 45° on its left side
            var listed = Listed(Session(Terrain.Concat(new[] { "3DPOLY", "3,3,21", "7,3,21", "",
                "DTMTEST", "selectPointsBtn", "35 36 37 38 39", "selectBreaklinesBtn", "3A", "triangulateBtn", "slopeBtn", "selectPolylineBtn", "3D", "", "LIST", "" }).ToArray()));
            // 1.625 m to the side and 1.625 m down, on the breakline (2,2,15)-(5,5,20)
            Assert.Contains(listed, l => l.Contains("layer torvolio_DGM_Damm: POLYLINE (3d) open") && l.Contains("(3.75,6.25,17.75) (4.625,4.625,19.375)"));
        }

        [Fact]
        public void MassesAgainstASecondTerrainWithReport()
        {
            // Deleted first, as in the ASCII export test.
            var report = Path.Combine(Path.GetTempPath(), "dtm mass report.txt");
            File.Delete(report);
            // Four more points at z = 5 (handles 3D to 40) become terrain T2. Then dtm1 is
            // selected and the mass calculation runs against T2 with a report, and 20,0 is the
            // last input.
            var output = Session(Terrain.Concat(new[] { "POINT", "0,0,5", "POINT", "10,0,5", "POINT", "10,10,5", "POINT", "0,10,5",
                "DTMTEST", "selectPointsBtn", "35 36 37 38 39", "selectBreaklinesBtn", "3A", "triangulateBtn",
                "dtmNameTB=T2", "createDtmBtn", "selectPointsBtn", "3D 3E 3F 40", "triangulateBtn", "",
                "DTMTEST", "selectDtmCB=dtm1", "massCalculationBtn", "reportCB=True", "selectFileBtn", report, "okBtn", "20,0" }).ToArray());
            // the drawing keeps both terrains (NOD 123DTM): the second run lists them
            Assert.Contains("selectDtmCB=T2", output);
            // volume of terrain 1 above the plane z = 5, triangle by triangle: 2830/3
            Assert.Contains("Auftragsvolumen: 943.333333333333", output);
            // No cut is expected, because terrain 1 lies above z = 5 everywhere (its lowest point
            // is at 10).
            Assert.Contains("Abtragsvolumen: 0\n", output);
            var text = File.ReadAllText(report);
            Assert.Contains("Horizont: dtm1", text);
            Assert.Contains("\tT2", text);
            Assert.Contains("2000004", text);
        }

        [Fact]
        public void LandXmlAndRebWrittenAndReadBackGiveTheSameTerrain()
        {
            var xml = Path.Combine(Path.GetTempPath(), "dtm.xml");
            var reb = Path.Combine(Path.GetTempPath(), "dtm.reb");
            File.Delete(xml);
            File.Delete(reb);
            Session(Terrain.Concat(new[] { "DTMTEST", "selectPointsBtn", "35 36 37 38 39", "selectBreaklinesBtn", "3A", "triangulateBtn", "exportXmlBtn", xml,
                "DTMTEST", "exportRebBtn", "", reb,
                "DTMTEST", "importXmlBtn", xml, "DTMTEST", "importRebBtn", reb }).ToArray());
            // DtmManager.Instance still holds the terrains after the session has ended.
            var dtms = DtmManager.Instance.GetDtmListInfo();
            string Triangles(string name)
            {
                DtmManager.Instance.SelectActiveDtm(dtms.FindIndex(d => d.Name == name));
                var d = DtmManager.Instance.ActiveDtm;
                // Each triangle becomes its three points sorted as text, and the triangles are
                // sorted too. This way neither vertex order nor triangle numbering affects the
                // comparison.
                var pts = d.Triangles.Values.Select(t => string.Join(" ", new[] { t.Point0, t.Point1, t.Point2 }.Select(p => p.ToString()).OrderBy(s => s)));
                return string.Join("\n", pts.OrderBy(s => s));
            }
            var original = Triangles("dtm1");
            // 8 triangles, as in the triangulation test.
            Assert.Equal(8, original.Split('\n').Length);
            // each import makes its own terrain: the XML one under the surface's name made unique, the REB one "import 1"
            Assert.Equal(original, Triangles("dtm1_1"));
            Assert.Equal(original, Triangles("import 1"));
        }

        [Fact]
        public void MassesOfAnIslandInsideOneTriangleCountOnceOnEachSide()
        {
            // terrain 1 a level square at 10 m; T2 a pyramid (corners 8 m, top 10.5 m at (60,10)) that rises above it
            // in a small square around its top, inside one triangle of terrain 1 (an island of cut in fill)
            var output = Session("POINT", "0,0,10", "POINT", "100,0,10", "POINT", "100,100,10", "POINT", "0,100,10",
                "POINT", "0,0,8", "POINT", "100,0,8", "POINT", "100,100,8", "POINT", "0,100,8", "POINT", "60,10,10.5",
                "DTMTEST", "selectPointsBtn", "35 36 37 38", "triangulateBtn",
                "dtmNameTB=T2", "createDtmBtn", "selectPointsBtn", "39 3A 3B 3C 3D", "triangulateBtn", "",
                "DTMTEST", "selectDtmCB=dtm1", "massCalculationBtn", "okBtn", "20,0");
            // cut: the top of the pyramid above 10 m, 8333.33 * 0.2^3; fill: 10000 * 10 - (10000 * 8 + 8333.33) + 66.67
            Assert.Contains("Auftragsvolumen: 11733.3333333333\n", output);
            Assert.Contains("Abtragsvolumen: 66.666666666667\n", output);
        }

        [Fact]
        public void LandXmlWithTwoSurfacesOfOneNameImportsBothUnderNamesOfTheirOwn()
        {
            var xml = Path.Combine(Path.GetTempPath(), "dtm two surfaces.xml");
            // Each surface is one triangle at height z, and both surfaces use the same name,
            // Gelände.
            string Surface(int z) => $"<Surface name=\"Gelände\"><Definition surfType=\"TIN\"><Pnts><P id=\"1\">0 0 {z}</P><P id=\"2\">0 10 {z}</P><P id=\"3\">10 0 {z}</P></Pnts><Faces><F>1 2 3</F></Faces></Definition></Surface>";
            File.WriteAllText(xml, "<?xml version=\"1.0\"?><LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><Surfaces>" + Surface(10) + Surface(20) + "</Surfaces></LandXML>");
            Session("DTMTEST", "importXmlBtn", xml);
            var dtms = DtmManager.Instance.GetDtmListInfo();
            Assert.Equal(new[] { "dtm1", "Gelände", "Gelände_1" }, dtms.Select(d => d.Name));
            DtmManager.Instance.SelectActiveDtm(2);
            // Index 2, "Gelände_1", has every vertex at 20, so the renamed terrain is the second
            // surface.
            Assert.All(DtmManager.Instance.ActiveDtm.Vertices.Values, p => Assert.Equal(20, p.Z));
        }

        [Fact]
        public void MeshOutlineTerrainIntersectionAndDrape()
        {
            // a plane at z = 13 (35..38), terrain 1 (39..3D, breakline 3E) and a line to drape (41)
            var output = Session(new[] { "POINT", "0,0,13", "POINT", "10,0,13", "POINT", "10,10,13", "POINT", "0,10,13" }.Concat(Terrain).Concat(new[] {
                "LINE", "1,5", "9,5", "",
                "DTMTEST", "selectPointsBtn", "39 3A 3B 3C 3D", "selectBreaklinesBtn", "3E", "triangulateBtn", "drawBtn", "",
                "123OutlineMesh", "42",
                "DTMTEST", "dtmNameTB=T2", "createDtmBtn", "selectPointsBtn", "35 36 37 38", "triangulateBtn", "selectDtmCB=dtm1", "intersectTerrainBtn", "",
                "DTMTEST", "drapeBtn", "41", "LIST", "" }).ToArray());
            var listed = Listed(output);
            // The hull outline length is √109 + √101 + √104 + √104 = 10.440 + 10.050 + 10.198 +
            // 10.198 = 40.886.
            Assert.Contains("54 POLYLINE layer 0: POLYLINE (3d) closed, length 40.8863, vertices (10,10,14) (0,10,11) (0,0,10) (10,0,12)", listed);
            // the intersection with the plane is the 13 m contour
            Assert.Contains(listed, l => l.Contains("layer 123_Gelände_Schnittlinien_(dtm1_T2)") && l.Contains("(1.2,1.2,13) (1,6,13) (1.1111111111,8.8888888889,13) (4,9,13)"));
            // the line takes the terrain's heights where it crosses the edges, over the summit
            Assert.Contains(listed, l => l.Contains("layer 123_DGM_Projeziert: POLYLINE (3d) open") && l.Contains("(1,5,12.9) (1.25,5,13.5) (5,5,20)") && l.EndsWith("(8.75,5,13.875) (9,5,13.7)"));
            Assert.DoesNotContain(listed, l => l.StartsWith("41 LINE"));
        }

        [Fact]
        public void QuickDrapeTakesTheBreaklineHeightWhereTheLineCrossesIt()
        {
            // The line x = 5 crosses the 3D polyline halfway along, where the height is (10 + 20)
            // / 2 = 15.
            var listed = Listed(Session("3DPOLY", "0,0,10", "10,0,20", "", "LINE", "5,-5", "5,5", "", "DrapeCommand", "35", "38", "LIST", ""));
            Assert.Contains("39 POLYLINE layer 123_DGM_Projeziert: POLYLINE (3d) open, length 0, vertices (5,0,15)", listed);
        }

        [Fact]
        public void OutlineOfFacesAndMeshAndHeightFlatten()
        {
            var output = Session(
                "3DFACE", "0,0,1", "10,0,2", "10,10,3", "", "3DFACE", "0,0,1", "10,10,3", "0,10,4", "",
                "123Outline3dFaces", "35 36",
                "123EntityHeightFlatten", "35", "No", "MAX",
                "123EntityHeightFlatten", "36", "Yes", "7.5",
                "LIST", "");
            // The outline length is √101 + √101 + √101 + √109 = 3 × 10.050 + 10.440 = 40.590.
            var listed = Listed(output);
            // the outline is drawn closed (a segment back to the start), along the four outer edges
            Assert.Contains("37 POLYLINE layer 0: POLYLINE (3d) closed, length 40.5899, vertices (0,0,1) (10,0,2) (10,10,3) (0,10,4)", listed);
            // Face 35, flattened with "No" and MAX, takes the highest height, 3, in place; its
            // fourth corner repeats the third.
            Assert.Contains("35 3DFACE layer 0: 3DFACE (0,0,3) (10,0,3) (10,10,3) (10,10,3)", listed);
            // Face 36, given "Yes" and 7.5, is left as it was, and a further face at 7.5 is
            // listed.
            Assert.Contains("36 3DFACE layer 0: 3DFACE (0,0,1) (10,10,3) (0,10,4) (0,10,4)", listed);
            Assert.Contains(listed, l => l.EndsWith("3DFACE (0,0,7.5) (10,10,7.5) (0,10,7.5) (0,10,7.5)"));
        }

        [Fact]
        public void ColorRangesWindowAddsSelectsAndRemovesRangesThroughItsBindings()
        {
            // WPF does not run here: the window's bindings are read from its XAML and followed on the model it is given (ColorRangeController.Run)
            var xaml = XDocument.Load(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../006_DTM/src/DTM/Views/ColorRangesWindow.xaml"));
            // Takes the first element with the given name that has the attribute, reads the word
            // after "{Binding " and returns that property of the given type. A binding path not
            // found on the type gives null.
            PropertyInfo Bound(System.Type type, string element, string attribute) => type.GetProperty(Regex.Match(xaml.Descendants()
                .First(e => e.Name.LocalName == element && e.Attribute(attribute) != null).Attribute(attribute).Value, @"^\{Binding (\w+)").Groups[1].Value);
            var model = new ColorRangesViewModel();
            var ranges = Bound(typeof(ColorRangesViewModel), "ListBox", "ItemsSource");
            var selected = Bound(typeof(ColorRangesViewModel), "ListBox", "SelectedItem");
            var rowText = Bound(typeof(ColorRangeModel), "TextBlock", "Text");
            // The text box's bound property is set to 30 before AddRange is called.
            Bound(typeof(ColorRangesViewModel), "TextBox", "Text").SetValue(model, "30");
            model.AddRange();
            var rows = (List<ColorRangeModel>)ranges.GetValue(model);
            // The new range is selected after adding and runs to 39.9, just below the next start,
            // 40.
            Assert.Equal("Intervall: [    30.0 % ,     39.9 %]", rowText.GetValue(selected.GetValue(model)));
            selected.SetValue(model, rows[1]);
            Assert.True((bool)Bound(typeof(ColorRangesViewModel), "Button", "IsEnabled").GetValue(model));
            model.RemoveRange();
            rows = (List<ColorRangeModel>)ranges.GetValue(model);
            // After rows[1] is selected and removed, the starts 0, 30, 40, 60 and 80 remain.
            Assert.Equal(new[] { 0d, 30, 40, 60, 80 }, rows.Select(r => r.Source.Start));
            // The first row shows "-" as its lower end and stops at 29.9, just below the next
            // start, 30.
            Assert.Equal("Intervall: [         - ,     29.9 %]", rowText.GetValue(rows[0]));
            Assert.NotNull(Bound(typeof(ColorRangeModel), "Button", "Background"));
        }
    }
}
