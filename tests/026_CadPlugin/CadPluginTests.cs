/*
 * Runs CadPlugin commands in scripted CadHost sessions and checks LIST lines, printed messages and
 * written files. For parts with no command-line path, it calls plug-in types by reflection.
 * Session appends QUIT and returns the output with "\r" removed. An "@" line runs a callback on
 * the active drawing's Database, either to add what no command draws or to drive a window's code
 * directly. Before each session, the static edited and erased sets of the hatch and linetype
 * toolbars are cleared by reflection, because they outlive a host. Entities are picked by the hex
 * handles LIST prints, starting at 35 in a fresh drawing. AddDictionaries and AddSectionData build
 * the dictionaries and Xrecords that the dictionary and slope-label commands read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class CadPluginTests
    {
        /// <summary>Runs a typed session of the command line with the plug-in loaded; returns what it printed.</summary>
        internal static string Session(params string[] lines) => Session(null, lines);

        /// <summary>A line "@" in the input runs the given action on the active drawing (what no command draws) and is skipped.</summary>
        internal static string Session(System.Action<Database> at, params string[] lines)
        {
            var input = new Queue<string>(lines.Concat(new[] { "QUIT" }));
            var output = new StringWriter();
            Application.ReadLine = () =>
            {
                // The callback runs before the next line is handed out, so the command after "@"
                // already sees its changes.
                if (input.Count > 0 && input.Peek() == "@") { input.Dequeue(); at(Application.DocumentManager.MdiActiveDocument.Database); }
                return input.Count > 0 ? input.Dequeue() : null;
            };
            Application.Output = output;
            // the previous test's drawing goes with its host: the changes the toolbars still keep for it (each one's update
            // queues the other's) go too, instead of being applied in this test's drawing
            foreach (var plugin in new[] { "HatchToolbars.HatchPlugin", "LinetypeToolbars.LinetypePlugin" })
                foreach (var set in new[] { "edited", "erased" })
                    ((HashSet<ObjectId>)typeof(global::CadPlugin.MyCommands).Assembly.GetType("CadPlugin." + plugin)
                        .GetField(set, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            try
            {
                CadHost.Host.Start(new[] { typeof(global::CadPlugin.MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            // Carriage returns are removed so that asserts can compare exact "\n"-separated text.
            return output.ToString().Replace("\r", "");
        }

        /// <summary>The LIST lines of a session's output.</summary>
        internal static List<string> Listed(string output) => output.Split('\n').Where(l => l.Contains(" layer ")).ToList();

        [Fact]
        public void CommandsCompiledAtLoadOpenTheirWindowsAndTheTerrainModelStaysBehindItsActivation()
        {
            // Each command's window is cancelled with "*". Three window titles must be printed,
            // while 123DTM_NEW must not open its terrain model window here.
            var output = Session("123DTM_NEW", "*", "123DC", "*", "123Inventary", "*");
            Assert.Contains("Dialog \"DcDialog\"", output);
            Assert.Contains("Dialog \"INVENTARY - Kanalmanagement\"", output);
            Assert.Contains("Dialog \"Connect\"", output);
            Assert.DoesNotContain("Digitales Geländemodell", output);
        }

        [Fact]
        public void AlignTurnsATextToTheLine()
        {
            // The text at (5,5) has rotation 0 and the line runs at 45°. 123Align picks the text
            // (35) and the line (36), so the asserted rotation of 45° comes from the line.
            var output = Session("TEXT", "5,5", "1", "0", "hello", "LINE", "0,0", "10,10", "", "123Align", "35", "36", "", "*", "LIST", "");
            Assert.Contains("Loaded LoaderBricscad", output);
            Assert.Contains("35 TEXT layer 0: TEXT \"hello\" at (5,5,0), height 1, rotation 45°", Listed(output));
        }
        [Fact]
        public void BreakPolylineSplitsOpenAndOpensClosedWithAGap()
        {
            // The open polyline 35 is broken at (5,0) into 36 and 37, of lengths 5 and 15. The
            // closed 4 × 4 square 38 is broken at (4,2) with a gap of 0.5. That yields 39, which
            // starts at (4,2), runs round the square and stops at (4,1.5): 16 − 0.5 = 15.5.
            var listed = Listed(Session("PLINE", "0,0", "10,0", "10,10", "", "123BreakPolyline", "35", "5,0",
                "PLINE", "0,0", "4,0", "4,4", "0,4", "C", "123BreakPolyline", "38", "4,2", "0.5", "LIST", ""));
            Assert.Equal(new[] {
                "36 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 5, vertices (0,0) (5,0)",
                "37 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 15, vertices (5,0) (10,0) (10,10)",
                "39 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 15.5, vertices (4,2) (4,4) (0,4) (0,0) (4,0) (4,1.5)" }, listed);
        }

        [Fact]
        public void Bogen3dFollowsTheArcAndRisesEvenly()
        {
            // The arc has radius 10 from 0° to 90°, with points 36 at z 0 and 37 at z 5. The
            // expected vertices lie at 0, 0.5, 1 and 1.5 rad (10·cos 0.5 = 8.7758…) plus the arc's
            // end, and z rises 1.25 per vertex from 0 to 5.
            var listed = Listed(Session("ARC", "0,0", "10", "0", "90", "POINT", "10,0,0", "POINT", "0,10,5", "123Bogen3d", "35", "36", "37", "5", "LIST", ""));
            Assert.Contains("38 POLYLINE layer 0: POLYLINE (3d) open, length 16.7471, vertices (10,0,0) (8.7758256189,4.794255386,1.25) (5.4030230587,8.4147098481,2.5) (0.7073720167,9.974949866,3.75) (0,10,5)", listed);
        }

        [Fact]
        public void Bogen3dOnAnArcAtAnElevationRisesFromTheStartToTheEndHeight()
        {
            // The arc is at z 2, yet the expected vertices are the same as in the test above, so
            // the heights come from the two points alone.
            var listed = Listed(Session("ARC", "0,0,2", "10", "0", "90", "POINT", "10,0,0", "POINT", "0,10,5", "123Bogen3d", "35", "36", "37", "5", "LIST", ""));
            Assert.Contains(listed, l => l.StartsWith("38 POLYLINE") && l.EndsWith("vertices (10,0,0) (8.7758256189,4.794255386,1.25) (5.4030230587,8.4147098481,2.5) (0.7073720167,9.974949866,3.75) (0,10,5)"));
        }

        [Fact]
        public void BlockExplodeTurnsAttributesIntoTexts()
        {
            // This inserts AW_Schacht at (10,10) with S1 and 100.5 as its first two attribute
            // values. 123BlockExplode is run on the insert 3E with "Nein". The insert must still
            // list its attribute tags, and texts 46 and 47 must carry the two values.
            var listed = Listed(Session("INSERT", "AW_Schacht", "10,10", "", "", "S1", "100.5", "", "", "", "", "", "123BlockExplode", "3E", "Nein", "LIST", ""));
            Assert.Contains(listed, l => l.StartsWith("3E INSERT") && l.EndsWith("attributes BEZEICHNUNG= DECKELHOEHE= SOHLHOEHE= TIEFE= E= A= DURCHMESSER="));
            Assert.Contains("46 TEXT layer 0: TEXT \"S1\" at (11.5,10,0), height 0.5", listed);
            Assert.Contains("47 TEXT layer 0: TEXT \"100.5\" at (11.5,9.4,0), height 0.5", listed);
        }

        [Fact]
        public void Offset3dOffsetsToThePickedSideAndRaises()
        {
            // The offset is 1 to the side of (5,−5) with a rise of 0.5. Every vertex moves out by
            // 1 and up by 0.5: (0,0,0) → (0,−1,0.5) and the corner (10,0,1) → (11,−1,1.5).
            var listed = Listed(Session("3DPOLY", "0,0,0", "10,0,1", "10,10,2", "", "123Offset3d", "35", "1", "0.5", "5,-5", "LIST", ""));
            Assert.Contains(listed, l => l.EndsWith("POLYLINE (3d) open, length 22.0907, vertices (0,-1,0.5) (11,-1,1.5) (11,10,2.5)"));
        }

        [Fact]
        public void Polyred2ReplacesASplineByPointsAtTheInterval()
        {
            // The spline 35 is replaced by one 3D polyline, 36, that keeps the spline's start
            // (0,0,0) and end (3,4,1).
            var listed = Listed(Session("SPLINE", "0,0,0", "3,0,0", "3,4,1", "", "123Polyred2", "35", "2", "LIST", ""));
            Assert.Equal(new[] { "36 POLYLINE layer 0: POLYLINE (3d) open, length 6.5373, vertices (0,0,0) (2,0,0) (3,0.9701425001,0.242535625) (3,2.9104275004,0.7276068751) (3,4,1)" }, listed);
        }

        [Fact]
        public void Polyred2KeepsTheEndPointNearlyAnIntervalAfterTheLastPoint()
        {
            // a straight spline 3.9 long at the interval 2: the end lies 1.9 after the last point
            var listed = Listed(Session("SPLINE", "0,0,0", "2,0,0", "3.9,0,0", "", "123Polyred2", "35", "2", "LIST", ""));
            // Single also asserts that the end point, only 1.9 past (2,0,0), is kept rather than
            // dropped or doubled.
            Assert.Single(listed, l => l.EndsWith("vertices (0,0,0) (2,0,0) (3.9,0,0)"));
        }

        [Fact]
        public void CleanPolylineDropsVerticesCloserThanTheDistance()
        {
            // Vertex 1.001 lies 0.001 from 1 and vertex 1.0005 lies 0.0005 from 1, both within
            // 0.01, so both go. The handles 35 and 36 stay, so both polylines are cleaned in
            // place.
            var listed = Listed(Session("PLINE", "0,0", "1,0", "1.001,0", "2,0", "", "3DPOLY", "0,0,0", "1,0,0", "1.0005,0,0", "2,0,1", "",
                "123CleanPolyline", "35 36", "0.01", "Ja", "LIST", ""));
            Assert.Equal(new[] {
                "35 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 2, vertices (0,0) (1,0) (2,0)",
                "36 POLYLINE layer 0: POLYLINE (3d) open, length 2.4142, vertices (0,0,0) (1,0,0) (2,0,1)" }, listed);
        }

        [Fact]
        public void CleanPolylineKeepsTheCleanedVerticesOfA2dPolyline()
        {
            // the command line draws no old-style 2d polyline: it is added as entity 35, at elevation 5
            var listed = Listed(Session(db =>
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    // The vertices are given at z 0 with elevation 5, and the cleaned polyline
                    // must list them at z 5.
                    var pl = new Polyline2d(Poly2dType.SimplePoly, new Teigha.Geometry.Point3dCollection(new[] {
                        new Teigha.Geometry.Point3d(0, 0, 0), new Teigha.Geometry.Point3d(1, 0, 0), new Teigha.Geometry.Point3d(1.001, 0, 0), new Teigha.Geometry.Point3d(2, 0, 0) }), 5, false, 0, 0, null);
                    ms.AppendEntity(pl);
                    tr.AddNewlyCreatedDBObject(pl, true);
                    tr.Commit();
                }
            }, "@", "123CleanPolyline", "35", "0.01", "LIST", ""));
            // The Substring drops the handle and layer prefix before the ": ".
            Assert.Equal("POLYLINE (2d) open, elevation 5, vertices (0,0,5) (1,0,5) (2,0,5)", listed.Last().Substring(listed.Last().IndexOf(": ") + 2));
        }

        [Fact]
        public void GeneratedDuplicatePointsAreRemoved()
        {
            // The generated points get handles 35–3C, which the removal command is given together
            // with "Ja", followed by a second listing.
            var output = Session("123PointGeneration", "2", "2", "1", "2", "0,0,0", "LIST", "",
                "123DuplicatePointsRemoval", "35 36 37 38 39 3A 3B 3C", "Ja", "LIST", "");
            // Only the listing after the removal message is taken, and its four points carry new
            // handles 3D–40.
            var second = Listed(output.Substring(output.IndexOf("Punkte entfernt")));
            Assert.Contains("Total points generated: 8", output);
            Assert.Equal(8, Listed(output).Count - second.Count);
            Assert.Equal(new[] { "3D POINT layer 0: POINT at (0,0,0)", "3E POINT layer 0: POINT at (0,1,0)", "3F POINT layer 0: POINT at (1,0,0)", "40 POINT layer 0: POINT at (1,1,0)" }, second);
        }

        [Fact]
        public void DuplicatePointsAcrossAWholeHeightAreRemoved()
        {
            // The two points are 0.0002 apart in z but on either side of 1. Only one point, with
            // the lower z and a new handle 37, remains.
            var listed = Listed(Session("POINT", "0,0,0.9999", "POINT", "0,0,1.0001", "123DuplicatePointsRemoval", "35 36", "Ja", "LIST", ""));
            Assert.Equal(new[] { "37 POINT layer 0: POINT at (0,0,0.9999)" }, listed);
        }

        [Fact]
        public void DTMBalanceDrawsTheBoundaryAtTheBalancedHeight()
        {
            // The two 3D faces make a 10 × 10 square whose height runs from 0 to 10. The boundary
            // is drawn at elevation 5, with perimeter 40.
            var listed = Listed(Session("3DFACE", "0,0,0", "10,0,0", "0,10,10", "", "3DFACE", "10,0,0", "10,10,10", "0,10,10", "", "123DTMBalance", "35 36", "LIST", ""));
            Assert.Contains("37 LWPOLYLINE layer 0: LWPOLYLINE closed, elevation 5, length 40, vertices (0,0) (10,0) (10,10) (0,10)", listed);
        }

        [Fact]
        public void ClothoideIsDrawnBetweenItsTwoCircles()
        {
            var listed = Listed(Session("123Clothoide", "245.445", "43.3", "33.404", "LIST", ""));
            // The circle's radius is the second parameter, 43.3.
            Assert.Equal("36 CIRCLE layer 0: CIRCLE center (12.8469030313,43.937009547,0), radius 43.3", listed[1]);
            // From A²/R1 = 4.546 to A²/R2 = 25.770 along the curve, in 0.5 steps.
            Assert.StartsWith("38 LWPOLYLINE layer 0: LWPOLYLINE open, elevation 0, length 21.2235, vertices (4.5461005357,0.0140338691) (5.04607383,", listed[3]);
            Assert.EndsWith(" (25.5424279509,2.5399849316)", listed[3]);
            // A start radius of 0 is infinite: the curve starts at the origin.
            Assert.Contains(Listed(Session("123Clothoide", "0", "43.3", "33.404", "LIST", "")), l => l.Contains("LWPOLYLINE open, elevation 0, length 25.7696, vertices (0,0) "));
            // Turned by 90° about its start, then moved to the offset (10,0), as the window's Update draws it.
            var asm = typeof(global::CadPlugin.MyCommands).Assembly;
            // The drawer is built through its non-public constructor. Redraw gets parameters with
            // offset (10,0) and 90°, and null as its previous result. Worked: centre (12.847,
            // 43.937) turned by 90° gives (−43.937, 12.847), which the offset moves to (−33.937,
            // 12.847).
            var turned = Listed(Session(db => asm.GetType("CadPlugin.Clothoide.ClothoideDrawer").GetMethod("Redraw").Invoke(System.Activator.CreateInstance(asm.GetType("CadPlugin.Clothoide.ClothoideDrawer"), true),
                new[] { System.Activator.CreateInstance(asm.GetType("CadPlugin.Clothoide.ClothoideParameters"), 245.445, 43.3, 33.404, new Teigha.Geometry.Point2d(10, 0), 90.0), null }), "@", "LIST", ""));
            Assert.Equal("36 CIRCLE layer 0: CIRCLE center (-33.937009547,12.8469030313,0), radius 43.3", turned[1]);
        }
        [Fact]
        public void ClothoideIsRedrawnAfterOneOfItsEntitiesWasErased()
        {
            // The WPF window does not run under Mono: the first two "@" redraw as its Update button would, at x 10
            // after the first, the third saves to a layer as its Save button would.
            var asm = typeof(global::CadPlugin.MyCommands).Assembly;
            // The drawer is created once. current keeps Redraw's result and is passed back in, so
            // each redraw replaces what the last one drew.
            object drawer = null, current = null;
            int step = 0;
            var listed = Listed(Session(db =>
            {
                drawer ??= System.Activator.CreateInstance(asm.GetType("CadPlugin.Clothoide.ClothoideDrawer"), true);
                // The third "@" saves the current result to a layer instead of redrawing.
                if (++step == 3)
                {
                    current.GetType().GetProperty("LayerName").SetValue(current, "Klothoide");
                    drawer.GetType().GetMethod("SaveToLayer").Invoke(drawer, new[] { current });
                    return;
                }
                var param = System.Activator.CreateInstance(asm.GetType("CadPlugin.Clothoide.ClothoideParameters"),
                    245.445, 43.3, 33.404, new Teigha.Geometry.Point2d(current == null ? 0 : 10, 0), 0.0);
                current = drawer.GetType().GetMethod("Redraw").Invoke(drawer, new[] { param, current });
            }, "@", "ERASE", "37", "@", "ERASE", "35", "@", "LIST", ""));
            // The script redraws, erases 37, redraws at x 10, erases 35 and saves. The three
            // entities left are 36, 38 and 39.
            Assert.Equal(new[] { "36 CIRCLE", "38 LWPOLYLINE", "39 LWPOLYLINE" }, listed.Select(l => l.Substring(0, l.IndexOf(" layer "))));
            // The circle has moved by the offset (12.847 + 10 = 22.847) and was saved to layer
            // Klothoide.
            Assert.Contains("36 CIRCLE layer Klothoide: CIRCLE center (22.8469030313,43.937009547,0), radius 43.3", listed);
        }

        [Fact]
        public void QSectionsConnectJoinsTheSidesOfTheCrossSections()
        {
            // The axis 35 runs along X, with cross sections 36 at x 5 and 37 at x 15. Matching
            // side points are joined on layer 123QS_connection, each link sqrt(10² + 0.5²) =
            // 10.0125 long. Skip(3) drops the three drawn polylines.
            var listed = Listed(Session("PLINE", "0,0", "20,0", "", "3DPOLY", "5,-3,1", "5,0,2", "5,3,1", "", "3DPOLY", "15,-3,1.5", "15,0,2.5", "15,3,1.5", "",
                "123QSectionsConnect", "35", "36", "LIST", ""));
            Assert.Equal(new[] {
                "3F POLYLINE layer 123QS_connection: POLYLINE (3d) open, length 10.0125, vertices (5,3,1) (15,3,1.5)",
                "42 POLYLINE layer 123QS_connection: POLYLINE (3d) open, length 10.0125, vertices (5,-3,1) (15,-3,1.5)" }, listed.Skip(3));
        }

        [Fact]
        public void QSectionsConnectJoinsPointsCountedFromTheAxisWhenASectionHasMore()
        {
            // The section at x 5 has an extra point at y −6. Points are paired counting from the
            // axis outward, so (5,−3,1) joins (15,−3,1.5) and (5,−6) stays unpaired.
            var listed = Listed(Session("PLINE", "0,0", "20,0", "", "3DPOLY", "5,-6,1", "5,-3,1", "5,0,2", "5,3,1", "", "3DPOLY", "15,-3,1.5", "15,0,2.5", "15,3,1.5", "",
                "123QSectionsConnect", "35", "36", "LIST", ""));
            Assert.Contains("43 POLYLINE layer 123QS_connection: POLYLINE (3d) open, length 10.0125, vertices (5,-3,1) (15,-3,1.5)", listed);
        }

        /// <summary>Gives entity 35 an extension dictionary with an Xrecord, and the drawing a dictionary in its NOD.</summary>
        static void AddDictionaries(Database db)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // Handle 0x35 is the line drawn just before "@" in the dump test.
                var line = (Entity)tr.GetObject(db.GetObjectId(false, new Handle(0x35), 0), OpenMode.ForWrite);
                line.CreateExtensionDictionary();
                var ext = (DBDictionary)tr.GetObject(line.ExtensionDictionary, OpenMode.ForWrite);
                var rec = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, "abc"), new TypedValue((int)DxfCode.Int32, 7)) };
                ext.SetAt("DATA", rec);
                tr.AddNewlyCreatedDBObject(rec, true);
                line.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ACAD"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, "x1"));
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                var inner = new DBDictionary();
                // Values are stored below a named sub-dictionary so that the NOD dump must descend
                // one level to reach VALUE.
                nod.SetAt("C123_TEST", inner);
                tr.AddNewlyCreatedDBObject(inner, true);
                var rec2 = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Real, 1.5)) };
                inner.SetAt("VALUE", rec2);
                tr.AddNewlyCreatedDBObject(rec2, true);
                tr.Commit();
            }
        }

        [Fact]
        public void DictionaryDumpsShowTheExtensionDictionaryAndTheNod()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Entity 35 is dumped by two commands, then the NOD is dumped. The printed "Handle:
            // 53" is 0x35 in decimal.
            var output = Session(AddDictionaries, "LINE", "0,0", "1,1", "", "@", "123ExtensionDictionary", "35", "123ExtensionDic", "35", "123NODExport");
            Assert.Contains("Handle: 53\n[ (1 (Text) : abc ][ (90 (Int32) : 7 ]\nitem (ExtendedDataRegAppName) : ACAD\nitem (ExtendedDataAsciiString) : x1\n", output);
            var home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // The dump is written; opening it needs a shell handler this machine lacks.
            var ext = File.ReadAllText(Path.Combine(home, "extensionDic.xml"));
            Assert.Contains("<DATA>", ext);
            Assert.Contains("<entry type=\"90:Int32\">7</entry>", ext);
            var nod = File.ReadAllText(Path.Combine(home, "nod.xml"));
            Assert.Contains("<entry name=\"C123_TEST\" type=\"DBDictionary\">", nod);
            // The regex allows any type name after group code 40 and any whitespace between the
            // entry and its value.
            Assert.Matches("<entry name=\"VALUE\" type=\"Xrecord\">\\s*<value type=\"40:\\w+\">1.5</value>", nod);
        }
        [Fact]
        public void SpecialAsciiLoaderDrawsTheGridAndHidesFlatAndEmptyCells()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".asc");
            // The grid is 3 × 3 with cell size 1 at corner (100,200), with one NODATA cell and one
            // cell at 10.05, read with tolerance 0.1.
            File.WriteAllText(file, "ncols 3\nnrows 3\nxllcorner 100\nyllcorner 200\ncellsize 1\nNODATA_value -9999\n10 10 10\n10 10.05 10\n10 10 -9999\n");
            var output = Session("123SpecialAsciiLoader", file, "0.1", "LIST", "");
            Assert.Contains("Total points created: 7 \nTotal points skipped: 2 \nTotal points found: 9", output);
            var listed = Listed(output);
            Assert.Equal(9, listed.Count);
            Assert.Contains("37 POINT layer reducted_0.100: POINT at (100,200,10)", listed);
            // The last data row lies at yllcorner, so the NODATA cell sits at (102,200) and the
            // 10.05 cell at (101,201); both land on the skipped layer.
            Assert.Contains("39 POINT layer reducted_0.100_skipped_points: POINT at (102,200,-9999)", listed);
            Assert.Contains("3B POINT layer reducted_0.100_skipped_points: POINT at (101,201,10.05)", listed);
        }

        [Fact]
        public void AxOrtho66DrawsTheChosenLevelAcrossTheAxisAtEachStation()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".066");
            // There are two 01 level lines at two stations and one 02 line at the second station.
            File.WriteAllLines(file, new[] {
                "66     01        001   -5000 100000       0 101000    5000 100000",
                "66     01    1000001   -5000 100500       0 101500    5000 100500",
                "66     02    1000001   -2000  99000    2000  99000" });
            // The first list-box item is chosen, and the expected polylines come from the 01
            // lines. Skip(1) drops the axis polyline.
            var o = Session("PLINE", "0,0", "20,0", "", "123AxOrtho66", "35", file, "listBoxLevellines=1", "button1", "LIST", "");
            var listed = Listed(o);
            // Each offset/height pair lands at a thousandth of its value, with negative offsets on
            // the +Y side: −5000 / 100000 becomes (0,5,100).
            Assert.Equal(new[] {
                "36 POLYLINE layer 0: POLYLINE (3d) open, length 10.198, vertices (0,5,100) (0,0,101) (0,-5,100)",
                "3A POLYLINE layer 0: POLYLINE (3d) open, length 10.198, vertices (10,5,100.5) (10,0,101.5) (10,-5,100.5)" }, listed.Skip(1));
        }

        [Fact]
        public void Loading066KeepsEachLineOfAStationApart()
        {
            // All three lines share station 1000 and so load as a single station. The counts 2, 3
            // and 1 are the pairs on each line, and GL and COTR are the second fields of the first
            // two lines.
            var station = global::CadPlugin.ImportExport066.LoadFileSpecific(new[] {
                "66     10     1000 1   -5000 100000    5000 100000",
                "66     20     1000 1   -3000 100500       0 101000    3000 100500",
                "66     30     1000 1   -1000  99000" }).Single();
            Assert.Equal(new[] { 2, 3, 1, 10, 20 }, new[] { station.NumberOfGLPoints, station.NumberOfCOTRPoints, station.PPREASPoints.Count, station.GL, station.COTR });
        }

        /// <summary>What the 123 application keeps for one axis (1) with a levelline (5) and one cross section whose marker is circle 35 and levelline polyline 36.</summary>
        static void AddSectionData(Database db)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // These local helpers create a child entry under parent and register it with the
                // open transaction, as every new database object needs.
                DBDictionary Dict(DBDictionary parent, string key)
                {
                    var d = new DBDictionary();
                    parent.SetAt(key, d);
                    tr.AddNewlyCreatedDBObject(d, true);
                    return d;
                }
                void Rec(DBDictionary parent, string key, params TypedValue[] values)
                {
                    var x = new Xrecord { Data = new ResultBuffer(values) };
                    parent.SetAt(key, x);
                    tr.AddNewlyCreatedDBObject(x, true);
                }
                TypedValue Text(string v) => new TypedValue((int)DxfCode.Text, v);
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                Rec(Dict(Dict(nod, "C123_AXIS"), "1"), "DATA", Text(""), Text(""), Text("Achse 1"));
                Rec(Dict(Dict(Dict(nod, "C123_AXIS_DATA"), "1"), "PROFILER_DATA"), "5",
                    new TypedValue((int)DxfCode.Bool, false), Text("Percent"), new TypedValue((int)DxfCode.Real, 0.5), Text("Gelaende"));
                var section = Dict(Dict(nod, "C123_QSECT"), "1");
                Rec(section, "SECT_DATA", new TypedValue((int)DxfCode.Int16, (short)1));
                Rec(section, "MORE", new TypedValue((int)DxfCode.Real, 20.0));
                // The marker is stored as the handle text "35", which links the section to the
                // circle drawn first in the labels test.
                Rec(section, "START_POS_MARKER", Text("35"));
                // The levelline polyline is referenced by handle text "36".
                Rec(Dict(section, "PROFILER_POLYLINES"), "5", Text("36"), Text(""), Text(""));
                tr.Commit();
            }
        }

        [Fact]
        public void SlopeLabelsAreShownRefreshedAndCleared()
        {
            // Circle 35 is the marker and polyline 36 runs from (0,0) to (10,1). The "@" then adds
            // the section data. 123Labels switches on level 5 labels and confirms with an empty
            // line. LIST follows 123Labels, 123LabelsRefresh and 123LabelsClear.
            var output = Session(AddSectionData, "CIRCLE", "20,0", "0.5", "PLINE", "0,0", "10,1", "", "@",
                "123Labels", "A1L5Display=True", "", "LIST", "", "123LabelsRefresh", "LIST", "", "123LabelsClear", "LIST", "");
            // The dialog prints its values as it opens, before A1L5Display is set.
            Assert.Contains("Dialog \"Beschriftung Neigungen\": RatioDecimals=2, PercentDecimals=2, A1L-1Display=False, A1L-1Type=RATIO, A1L-1TextSize=0.2, A1L5Display=False, A1L5Type=PERCENT, A1L5TextSize=0.5", output);
            // Splitting at each LIST command gives lists[0] after 123Labels, lists[1] after the
            // refresh and lists[2] after the clear.
            var lists = output.Split(new[] { "Command: LIST" }, System.StringSplitOptions.None).Skip(1).Select(Listed).ToList();
            // Right after 123Labels the label exists but is still empty at the origin; its text
            // and position are filled in only by the refresh.
            Assert.Contains("49 MTEXT layer 123_QSchnitt_Neigungs_Beschriftung: MTEXT \"\" at (0,0,0), height 2.5", lists[0]);
            // 10 % rising away from the section centre (the marker less MORE), above the middle of the segment.
            Assert.Contains("49 MTEXT layer 123_QSchnitt_Neigungs_Beschriftung: MTEXT \"↑  10.00 % \" at (2.7561911361,0.8283622728,0), height 0.5, rotation 5.71°", lists[1]);
            Assert.DoesNotContain(lists[2], l => l.Contains("MTEXT"));
        }
        [Fact]
        public void SewagePipeIsAHollowSolidAlongThePolyline()
        {
            // Picks polyline 35, answers the first prompt with an empty line and gives 0.6.
            var listed = Listed(Session("PLINE", "0,0", "10,0", "", "123SewagePipe", "35", "", "0.6", "LIST", ""));
            // Outer cylinder along the path, ends trimmed, the inner cylinder (0.6 - 2 × 0.05) taken out last.
            Assert.Contains(listed, l => l.StartsWith("36 3DSOLID layer 0: 3DSOLID sweep of Circle along Polyline (length 10);")
                && l.EndsWith("minus sweep of Circle along Polyline (length 10), extents (-0.32,-0.325,-0.325) - (10.375,0.325,0.325)"));
        }
    }
}
