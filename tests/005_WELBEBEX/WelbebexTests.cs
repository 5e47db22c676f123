/*
 * Exercises WELBEBEX commands and dialogs inside the CadHost test host, either by typing lines
 * into a host session or by driving modal forms directly. Session queues the lines as the host's
 * input, captures what it prints, loads the assembly holding C123Host.Commands, runs an optional
 * setup in the opened drawing and then runs the host until the input is used up. Modal runs an
 * entry point while an Application.Idle handler passes each newly shown modal form to a callback
 * with a depth number. Field and Call reach non-public fields and export types by reflection. Axis
 * resets the shared C123Yard and builds one known axis that several tests then edit and check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Application = Bricscad.ApplicationServices.Application;
using Interop.C123YardXRXLib;
using Teigha.DatabaseServices;
using WELBEBEX;
using Xunit;

namespace Tests.Welbebex
{
    /// <summary>
    /// Tests of one xUnit collection never run in parallel. These tests need that because they
    /// share the static host, Application.ReadLine and Output, C123Yard and the current user's
    /// registry key.
    /// </summary>
    [Collection("CadHost")]
    public class WelbebexTests
    {
        /// <summary>
        /// Passing null for setup makes the setup?.Invoke step in the other overload do nothing.
        /// </summary>
        static string Session(params string[] lines) => Session(null, lines);

        /// <summary>A typed session; setup runs in the opened drawing before the first line.</summary>
        static string Session(Action setup, params string[] lines)
        {
            var input = new Queue<string>(lines);
            var output = new StringWriter();
            // Each prompt the host reads takes the next queued line, and once the queue is empty
            // every read gets null.
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            // Output is redirected for the whole run and put back to Console.Out in finally, so a
            // failing run does not leave later tests writing into this writer.
            Application.Output = output;
            try
            {
                // Order matters here: Start loads the command assembly and opens the drawing that
                // setup works in, and setup must finish before Run reads the first typed line.
                CadHost.Host.Start(new[] { typeof(C123Host.Commands).Assembly.Location });
                setup?.Invoke();
                CadHost.Host.Run();
            }
            finally { Application.Output = Console.Out; }
            return output.ToString();
        }

        /// <summary>
        /// Looks up an instance field, public or not, by its exact name on the object's runtime
        /// type. A wrong name makes GetField return null and the GetValue call throw, and a field
        /// of another type fails the cast.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        /// <summary>Runs an entry point; act gets each dialog that comes up, with its depth (0 = the entry's).</summary>
        static bool Modal(Func<bool> entry, Action<Form, int> act)
        {
            // Idle fires over and over while a dialog waits, so seen makes act run once per form.
            // seen.Count - 1 then numbers forms in the order they appear: 0 for the entry's dialog
            // and 1, 2, ... for each later one, nested or not.
            var seen = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                // The last visible modal form in OpenForms is taken as the one now waiting, and
                // forms already handled are skipped by the Add check.
                var f = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                if (f == null || !seen.Add(f)) return;
                act(f, seen.Count - 1);
            };
            // Hooked before entry is called, because entry blocks inside ShowDialog and only that
            // message loop raises Idle.
            System.Windows.Forms.Application.Idle += idle;
            try { return entry(); }
            finally
            {
                // Unhooked in finally so a later test's dialogs never reach this test's callback,
                // even when entry throws.
                System.Windows.Forms.Application.Idle -= idle;
                // the closed dialogs' windows are destroyed before the next test makes its own (Mono's X11 layer)
                for (int i = 0; i < 20; i++) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(5); }
            }
        }

        /// <summary>
        /// Clears C123Yard and adds axis A1 from (0,0,10) to (100,0,12), starting at station 1000.
        /// Widths[0] gets 3 at 1000 and 3.5 at 1100, and Widths[1] gets 2.75 at 1000; the width
        /// file test reads these back as its left and right sides.
        /// </summary>
        static C123Axis Axis()
        {
            C123Yard.Clear();
            var a = new C123Axis { Name = "A1", Description = "A1", StartStation = 1000 };
            a.Points.Add(new double[] { 0, 0, 10 });
            a.Points.Add(new double[] { 100, 0, 12 });
            a.Widths[0].Add(new C123Vertex { Station = 1000, Value = 3 });
            a.Widths[0].Add(new C123Vertex { Station = 1100, Value = 3.5 });
            a.Widths[1].Add(new C123Vertex { Station = 1000, Value = 2.75 });
            C123Yard.Axes.Add(a);
            // Made the current axis; the Execute123AXOPT calls below take no axis argument and
            // still edit this one.
            C123Yard.CurrentAxis = 0;
            return a;
        }

        [Fact]
        public void AxisOptionsCommandShowsTheAxisAndStoresTheDescription()
        {
            C123Yard.Clear();
            // The polyline runs 0,0 → 100,0 → 200,50 and the empty line ends it. 123AXIS takes the
            // entity with handle 35, names it A1 and starts it at station 1000, then 123AXOPT gets
            // a field assignment and a button press.
            var output = Session("PLINE", "0,0", "100,0", "200,50", "", "123AXIS", "35", "A1", "1000",
                "123AXOPT", "txtDescription=Achse Nord", "btnOk", "", "QUIT");
            Assert.Contains("Dialog \"Achse Optionen - A1\"", output);
            // End station = start + polyline length = 1000 + 100 + √(100² + 50²) = 1000 + 211.803
            // = 1211.803.
            Assert.Contains("txtVisiEndStation=1211.803", output);
            Assert.Contains("123AXOPT: OK", output);
            Assert.Equal("Achse Nord", C123Yard.Axes[0].Description);
        }

        [Fact]
        public void ChangedWidthIsStoredInTheAxisOnOk()
        {
            var a = Axis();
            bool ok = Modal(() => new CoSELVINOR().Execute123AXOPT(), (f, depth) =>
            {
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabWidth");
                var widths = Field<CUsrTabWidths>(f, "usrWidths");
                // The left list is the listView inside lstLeftWidth, and it holds the two vertices
                // that Axis put into Widths[0].
                var list = Field<ListView>(Field<CUsrStationValueList>(widths, "lstLeftWidth"), "listView");
                Assert.Equal(2, list.Items.Count);
                // Selecting the 1100 row loads its station into txtStation, which the next line
                // checks before the value box is changed.
                list.Items[1].Selected = true;
                Assert.Equal("1100.000", Field<TextBox>(widths, "txtStation").Text);
                Field<TextBox>(widths, "txtValue").Text = "4.25";
                // Modal returns what Execute123AXOPT returned after this OK.
                Field<Button>(f, "btnOk").PerformClick();
            });
            Assert.True(ok);
            // Only the selected vertex changed: index 1 is now 4.25 and index 0 is still 3.
            Assert.Equal(4.25, a.Widths[0][1].Value);
            Assert.Equal(3, a.Widths[0][0].Value);
        }

        /// <summary>
        /// Finds a static method, public or not, of a type in the WELBEBEX.Export namespace of
        /// ComManager's assembly. sig picks the overload by exact parameter types, and the result
        /// comes back as object so later calls work on its runtime type.
        /// </summary>
        static object Call(string type, string method, Type[] sig, params object[] args)
            => typeof(ComManager).Assembly.GetType("WELBEBEX.Export." + type).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, sig, null).Invoke(null, args);

        [Fact]
        public void WidthFileHoldsBothSidesAndReadsBack()
        {
            Axis();
            // SetActiveAxis(0) gives an axis object over the first yard axis, the one Axis just
            // made.
            var axis = new ComManager().SetActiveAxis(0);
            // Builds one CRoadWidthItem per vertex of one side from the axis accessors; true asks
            // for the left side, and the index is passed as short.
            List<CRoadWidthItem> Items(bool left) => Enumerable.Range(0, axis.RoadWidthVertexCount(left)).Select(i =>
            {
                axis.GetRoadWidthVertex(left, (short)i, out double s, out double v, out ERoadWidthConnType t, out bool err);
                var item = new CRoadWidthItem();
                item.Set((short)i, s, v, t, err, false);
                return item;
            }).ToList();
            var sig = new[] { typeof(IReadOnlyList<CRoadWidthItem>) };
            object left = Call("AxisWidthExport", "GetItems", sig, Items(true)), right = Call("AxisWidthExport", "GetItems", sig, Items(false));
            // CreateColumns is looked up by the runtime types that GetItems returned, since those
            // types are not named in this code.
            var columns = Call("AxisWidthExport", "CreateColumns", new[] { left.GetType(), right.GetType() }, left, right);
            var table = Activator.CreateInstance(typeof(ComManager).Assembly.GetType("WELBEBEX.Export.ExportTable"), columns);
            var lines = (List<string>)table.GetType().GetMethod("Create").Invoke(table, null);
            // The three vertices are expected to give two 's' lines: station 1000 has a value on
            // both sides and 1100 only on the left. Every non-empty line starts with '#' or 's'.
            Assert.All(lines.Where(l => l.Length > 0), l => Assert.True(l[0] == '#' || l[0] == 's'));
            Assert.Equal(2, lines.Count(l => l.StartsWith("s")));
            Assert.Contains("|", lines.First(l => l.StartsWith("s")));

            // The table is written to a temporary file and loaded again with AxisWidthImport.Load,
            // whose Left and Right lists are then compared with the input.
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            var back = Call("AxisWidthImport", "Load", new[] { typeof(string) }, file);
            var l2 = (List<WELBEBEX.Export.StationData>)back.GetType().GetProperty("Left").GetValue(back);
            var r2 = (List<WELBEBEX.Export.StationData>)back.GetType().GetProperty("Right").GetValue(back);
            Assert.Equal(new[] { 1000.0, 1100.0 }, l2.Select(d => d.Station));
            Assert.Equal(new[] { 3.0, 3.5 }, l2.Select(d => d.Value));
            // The right side reads back a single value, so the 1100 line added nothing on that
            // side.
            Assert.Equal(new[] { 2.75 }, r2.Select(d => d.Value));
        }

        [Fact]
        public void TextColumnsBecomeDa11RecordsSummedPerPosition()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // A fresh folder per run keeps this test's input and output apart from any other file.
            string dir = Path.Combine(Path.GetTempPath(), "da11-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "Mengen.txt"), output = Path.Combine(dir, "Mengen.d11");
            // A header line comes first, then position, quantity and factor. 01.01 appears twice,
            // once with factor 2 and once with no factor.
            File.WriteAllText(input, "Pos Menge Faktor\n01.01 2.5 2\n01.02 1.25\n01.01 1\n");
            // Int_DA11_Start_With_Page_Number is set to 4 under the current user before the run
            // and read again at the end.
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\talnorio\REB"))
                key.SetValue("Int_DA11_Start_With_Page_Number", 4);
            bool ok = Modal(() => new CoSELVINOR().Execute123TXT2DA11(), (f, depth) =>
            {
                // A form whose non-public owner field holds a FileDialog stands for that file
                // dialog, and it is handed to Tests.FileDialogAnswer.Answer with the output path.
                // Any other later form is closed with OK.
                if (f.GetType().GetField("owner", any)?.GetValue(f) is FileDialog fd)
                {
                    Tests.FileDialogAnswer.Answer(fd, output);
                }
                else if (depth > 0)
                    f.DialogResult = DialogResult.OK;
                else
                {
                    // The input path goes straight into m_strFileIn and the text into rtbInput.
                    // The first line is skipped as a header, and columns 0, 1 and 2 are taken as
                    // position, quantity and factor.
                    f.GetType().GetField("m_strFileIn", any).SetValue(f, input);
                    Field<RichTextBox>(f, "rtbInput").Text = File.ReadAllText(input);
                    Field<CheckBox>(f, "chkIgnoreFirstLine").Checked = true;
                    Field<ComboBox>(f, "cmbPosColumn").SelectedIndex = 0;
                    Field<ComboBox>(f, "cmbValueColumn").SelectedIndex = 1;
                    Field<ComboBox>(f, "cmbFactorColumn").SelectedIndex = 2;
                    // btnSave_Click runs while this dialog is still open, so the file dialog and
                    // any message it brings up arrive as later forms in this same callback before
                    // OK closes the main one.
                    f.GetType().GetMethod("btnSave_Click", any).Invoke(f, new object[] { null, EventArgs.Empty });
                    f.DialogResult = DialogResult.OK;
                }
            });
            Assert.True(ok);
            // Sorted so the check does not depend on the order in which positions are written.
            var lines = File.ReadAllLines(output).OrderBy(l => l).ToList();
            Assert.Equal(2, lines.Count);
            // 01.01 sums to 2.5 × 2 + 1 = 6 and 01.02 is 1.25. They are written as 6000 and 1250,
            // in thousandths without a decimal point.
            Assert.StartsWith("11   01.01  Z                       6000=", lines[0]);
            Assert.StartsWith("11   01.02  Z                       1250=", lines[1]);
            // Both records carry 0005 after the registry value 4, and the stored value reads 5
            // afterwards.
            Assert.All(lines, l => Assert.Contains("=                            0005", l));
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\talnorio\REB"))
                Assert.Equal(5, Convert.ToInt32(key.GetValue("Int_DA11_Start_With_Page_Number")));
        }

        [Fact]
        public void AxisAdministrationListsTheAppletsAndDeletesOne()
        {
            var a = Axis();
            a.Applets.AddRange(new[] { "Teil 1", "Teil 2" });
            var mgr = new ComManager();
            // BuildRoadAxesArray is called before Dlg123FAXISADMIN is given mgr.
            mgr.BuildRoadAxesArray();
            List<string> shown = null;
            Modal(() => new Dlg123FAXISADMIN(mgr).ShowDialog() == DialogResult.OK, (f, depth) =>
            {
                // Any later form is accepted with OK, so a prompt raised by the delete does not
                // block the test.
                if (depth > 0) { f.DialogResult = DialogResult.OK; return; }
                var applets = Field<ListBox>(f, "lstAxes");
                // The list is copied before the delete, so the check at the end sees what the
                // dialog showed first.
                shown = applets.Items.Cast<object>().Select(o => o.ToString()).ToList();
                applets.SelectedIndex = 1;
                Field<Button>(f, "btnAppletDelete").PerformClick();
                f.DialogResult = DialogResult.OK;
            });
            Assert.Equal(new[] { "Teil 1", "Teil 2" }, shown);
            // Deleting index 1 reaches the axis's own Applets list, leaving "Teil 1".
            Assert.Equal(new[] { "Teil 1" }, a.Applets);
        }

        /// <summary>Block PKT with attribute NR, inserted at each point with its value.</summary>
        static Action Blocks(params (double X, double Y, string Nr)[] refs) => () =>
        {
            // Runs as a Session setup, after the drawing is open. The definition PKT with one
            // attribute NR is committed before any insert names it.
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var def = new BlockTableRecord { Name = "PKT" };
                bt.Add(def); tr.AddNewlyCreatedDBObject(def, true);
                var ad = new AttributeDefinition { Tag = "NR", Prompt = "Nr" };
                def.AppendEntity(ad); tr.AddNewlyCreatedDBObject(ad, true);
                tr.Commit();
            }
            // Each point becomes an insert at (X, Y, 0) with NR set to its value. With no points
            // only the definition is made, which the label tests pick by name.
            foreach (var r in refs) C123Drawing.InsertBlock("PKT", new[] { r.X, r.Y, 0 }, 0, new Dictionary<string, string> { { "NR", r.Nr } });
        };

        /// <summary>
        /// Carriage returns are removed first so EndsWith checks see each line's true end. Only
        /// lines containing " layer " are kept.
        /// </summary>
        static List<string> Listed(string output) => output.Replace("\r", "").Split('\n').Where(l => l.Contains(" layer ")).ToList();

        [Fact]
        public void CrossSectionInsertAddsThePickedStationWithItsWidths()
        {
            C123Yard.Clear();
            // The axis starts at station 0, so picking 20,0 on the line from 0,0 gives station 20.
            // The surface is named Gel.
            var output = Session("PLINE", "0,0", "100,0", "", "123AXIS", "35", "A1", "0", "123SURFACE", "Gel",
                "123QS", "btnAdd", "20,0", "txtQSectDescription=Q20", "txtLeftWidth=5", "txtRightWidth=6", "", "QUIT");
            Assert.Contains("1 cross sections inserted.", output);
            var q = C123Yard.Sections.Single();
            // Left width 5 is stored as visible start -5, and right width 6 as visible end 6.
            Assert.Equal((20.0, "Q20", -5.0, 6.0, "Gel"), (q.QSStation, q.Description, q.VisibleStartStation, q.VisibleEndStation, q.Terrains[0].Description));
        }

        [Fact]
        public void Da66GridLayoutIsKeptForTheNextImport()
        {
            var output = Session("123DA66IMPORT", "txtRowDistance=30", "chkFillRowsFirst=True", "", "123DA66IMPORT", "*", "QUIT");
            Assert.Contains("123DA66IMPORT: OK", output);
            // Only the text after the last grid dialog dump is checked, which is the second
            // 123DA66IMPORT. It must show the values set in the first, with 30 printed as 30.00.
            var second = output.Substring(output.LastIndexOf("Dialog \"CDlg123QS_Grid\""));
            Assert.Contains("chkFillRowsFirst=True", second);
            Assert.Contains("txtRowDistance=30.00", second);
        }

        [Fact]
        public void AreaProofOptionsStoreTheDescriptionAndDrawThePerimeter()
        {
            C123Yard.Clear();
            // The closed 10 × 10 square gives area 100 and perimeter 4 × 10 = 40, which is drawn
            // as "U = 40.00 m".
            var output = Session("PLINE", "0,0", "10,0", "10,10", "0,10", "C", "123AREA", "35", "Flaeche", "123FLAECHEOPT",
                "txtDescription=Nord", "chkDrawPerimeterValue=True", "btnUpdate", "", "LIST", "", "QUIT");
            Assert.Contains("txtAreaValue=100.00", output);
            Assert.Equal("Nord", C123Yard.AreaProofs[0].Description);
            Assert.Contains(Listed(output), l => l.Contains("\"U = 40.00 m\""));
        }

        [Fact]
        public void LinesOverBlocksJoinTheBlocksInAttributeOrder()
        {
            // Blocks are inserted with NR 1, 3, 2. The lines follow NR order 1 → 2 → 3, that is
            // (0,0) → (10,0) → (20,5), and not the insert order.
            var output = Session(Blocks((0, 0, "1"), (20, 5, "3"), (10, 0, "2")), "123LINIE", "cmbLineObject=Linien", "txtBeginRange=2", "chkRangeAll=True", "btnStart", "", "", "LIST", "", "QUIT");
            var lines = Listed(output).Where(l => l.Contains(" LINE ")).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains(lines, l => l.Contains("from (0,0,0) to (10,0,0)"));
            Assert.Contains(lines, l => l.Contains("from (10,0,0) to (20,5,0)"));
        }

        [Fact]
        public void BlockCheckListsValuesThatOccurMoreThanOnce()
        {
            List<string> found = null;
            // The session only draws three PKT inserts with NR 7, 7 and 8; the block check dialog
            // then runs on its own.
            Session(Blocks((0, 0, "7"), (5, 0, "7"), (9, 0, "8")), "QUIT");
            bool ok = Modal(() => new CoSELVINOR().Execute123BLOCKPRUEF(), (f, depth) =>
            {
                if (depth > 0) { f.DialogResult = DialogResult.OK; return; }
                Field<Button>(f, "btnCheck").PerformClick();
                // Each result row is read as value x count. Only 7 occurs more than once, twice.
                found = Field<ListView>(f, "lstResult").Items.Cast<ListViewItem>().Select(i => i.Text + "x" + i.SubItems[1].Text).ToList();
                f.DialogResult = DialogResult.OK;
            });
            Assert.Equal(new[] { "7x2" }, found);
        }

        [Fact]
        public void TerrainLinePickReturnsTheChosenLine()
        {
            C123Yard.Clear();
            var output = Session("PLINE", "0,0", "100,0", "", "123AXIS", "35", "A1", "0", "PLINE", "0,10", "100,12", "",
                "123SECTION", "Longitudinal", "LS1", "36", "123PICKTERRAIN", "Yes", "cmbTerrainLine=Gelände", "", "QUIT");
            Assert.Contains("123PICKTERRAIN: OK", output);
            Assert.Contains("Terrain line: TERR_0", output);
        }

        [Fact]
        public void AxisLabelAtAPointCarriesItsStation()
        {
            C123Yard.Clear();
            // The axis starts at 1000, so the label at 30,0 shows station 1030, and precision 0.0
            // gives "1030.0".
            var output = Session(Blocks(), "PLINE", "0,0", "100,0", "", "123AXIS", "37", "A1", "1000", "123AXKOTE", "30,0", "",
                "cmbBlocks=PKT", "lstAttributeFunctions=Station", "cmbAttributes=NR", "cmbPrecision=0.0", "btnOk", "LIST", "", "QUIT");
            Assert.Contains(Listed(output), l => l.Contains("INSERT PKT at (30,0,0)") && l.EndsWith("NR=1030.0"));
        }

        [Fact]
        public void PolylineSegmentsAreLabelledWithTheirLengthAtTheMiddle()
        {
            // The segments are (0,0)–(30,40), length √(30² + 40²) = 50 with midpoint (15,20), and
            // (30,40)–(60,40), length 30 with midpoint (45,40).
            var output = Session(Blocks(), "PLINE", "0,0", "30,40", "60,40", "", "123POLYSEG", "",
                "cmbBlocks=PKT", "lstAttributeFunctions=2D-Länge des Segments", "cmbAttributes=NR", "", "37", "LIST", "", "QUIT");
            var labels = Listed(output).Where(l => l.Contains("INSERT PKT")).ToList();
            Assert.Equal(2, labels.Count);
            Assert.Contains(labels, l => l.Contains("at (15,20,0)") && l.EndsWith("NR=50.00"));
            Assert.Contains(labels, l => l.Contains("at (45,40,0)") && l.EndsWith("NR=30.00"));
        }

        [Fact]
        public void SlopeFileOfTheDialogLoadsBackIntoAnotherAxis()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var a = Axis();
            a.Slopes[0].AddRange(new[] { new C123Vertex { Station = 1000, Value = 2.5 }, new C123Vertex { Station = 1050, Value = -1 } });
            a.Slopes[1].Add(new C123Vertex { Station = 1000, Value = -2.5 });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".slp");
            // run opens the axis options and goes to the cross slope tab. It presses the named
            // button of usrCrossSlopes, answers the file dialog with file, accepts any other later
            // form with OK and closes with OK.
            Func<string, bool> run = button => Modal(() => new CoSELVINOR().Execute123AXOPT(), (f, depth) =>
            {
                if (f.GetType().GetField("owner", any)?.GetValue(f) is FileDialog fd)
                {
                    Tests.FileDialogAnswer.Answer(fd, file);
                    return;
                }
                if (depth > 0) { f.DialogResult = DialogResult.OK; return; }
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabXSlope");
                Field<Button>(Field<CUsrTabCrossSlope>(f, "usrCrossSlopes"), button).PerformClick();
                Field<Button>(f, "btnOk").PerformClick();
            });
            run("buttonExport");
            // Two station lines are written, for 1000 and 1050.
            Assert.Equal(2, File.ReadAllLines(file).Count(l => l.StartsWith("s")));
            // The axis then loses the 1050 vertex and both remaining values become 7, so the
            // import must bring back all three vertices from the file.
            a.Slopes[0].RemoveAt(1);
            a.Slopes[0][0].Value = 7;
            a.Slopes[1][0].Value = 7;
            Assert.True(run("buttonImport"));
            Assert.Equal(new[] { (1000.0, 2.5), (1050.0, -1.0) }, a.Slopes[0].Select(v => (v.Station, v.Value)));
            Assert.Equal(new[] { (1000.0, -2.5) }, a.Slopes[1].Select(v => (v.Station, v.Value)));
        }

        [Fact]
        public void SlopeFileStartingAfterTheAxisSlopesReplacesThemAll()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var a = Axis();
            // Here the axis slopes start at 1050. After the export they are replaced by one vertex
            // at 1000, which lies before the file's first station.
            a.Slopes[0].AddRange(new[] { new C123Vertex { Station = 1050, Value = 2.5 }, new C123Vertex { Station = 1100, Value = -1 } });
            a.Slopes[1].Add(new C123Vertex { Station = 1050, Value = -2.5 });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".slp");
            Func<string, bool> run = button => Modal(() => new CoSELVINOR().Execute123AXOPT(), (f, depth) =>
            {
                if (f.GetType().GetField("owner", any)?.GetValue(f) is FileDialog fd)
                {
                    Tests.FileDialogAnswer.Answer(fd, file);
                    return;
                }
                if (depth > 0) { f.DialogResult = DialogResult.OK; return; }
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabXSlope");
                Field<Button>(Field<CUsrTabCrossSlope>(f, "usrCrossSlopes"), button).PerformClick();
                Field<Button>(f, "btnOk").PerformClick();
            });
            run("buttonExport");
            a.Slopes[0].Clear();
            a.Slopes[0].Add(new C123Vertex { Station = 1000, Value = 7 });
            // The Slopes[1] vertex is moved to 1000 too, so neither side keeps an exported
            // station.
            a.Slopes[1][0].Station = 1000;
            Assert.True(run("buttonImport"));
            // The import replaces each side whole: the 1000 vertices are gone and the file's
            // stations are back.
            Assert.Equal(new[] { (1050.0, 2.5), (1100.0, -1.0) }, a.Slopes[0].Select(v => (v.Station, v.Value)));
            Assert.Equal(new[] { (1050.0, -2.5) }, a.Slopes[1].Select(v => (v.Station, v.Value)));
        }

        [Fact]
        public void SlopeFileOfAnAxisWithoutSlopesHoldsTheHeaderOnly()
        {
            // An empty slope list is used for both sides.
            var none = Call("AxisSlopeExport", "GetItems", new[] { typeof(IReadOnlyList<CRoadCrossSlopeItem>) }, new List<CRoadCrossSlopeItem>());
            var columns = Call("AxisSlopeExport", "CreateColumns", new[] { none.GetType(), none.GetType() }, none, none);
            var table = Activator.CreateInstance(typeof(ComManager).Assembly.GetType("WELBEBEX.Export.ExportTable"), columns);
            var lines = (List<string>)table.GetType().GetMethod("Create").Invoke(table, null);
            Assert.NotEmpty(lines);
            // Lines come out, but each starts with '#', so no station line is written.
            Assert.All(lines, l => Assert.StartsWith("#", l));
        }

        [Fact]
        public void NegativeQuantityIsWrittenWithItsSign()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            string dir = Path.Combine(Path.GetTempPath(), "da11-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "Mengen.txt"), output = Path.Combine(dir, "Mengen.d11");
            // There is no factor column here, and 2.5 is expected to come out as 2500.
            File.WriteAllText(input, "Pos Menge\n01.01 2.5\n01.02 -1.25\n");
            Assert.True(Modal(() => new CoSELVINOR().Execute123TXT2DA11(), (f, depth) =>
            {
                if (f.GetType().GetField("owner", any)?.GetValue(f) is FileDialog fd)
                    Tests.FileDialogAnswer.Answer(fd, output);
                else if (depth > 0)
                    f.DialogResult = DialogResult.OK;
                else
                {
                    f.GetType().GetField("m_strFileIn", any).SetValue(f, input);
                    Field<RichTextBox>(f, "rtbInput").Text = File.ReadAllText(input);
                    Field<CheckBox>(f, "chkIgnoreFirstLine").Checked = true;
                    Field<ComboBox>(f, "cmbPosColumn").SelectedIndex = 0;
                    Field<ComboBox>(f, "cmbValueColumn").SelectedIndex = 1;
                    // cmbFactorColumn is left untouched, unlike in the summing test.
                    f.GetType().GetMethod("btnSave_Click", any).Invoke(f, new object[] { null, EventArgs.Empty });
                    f.DialogResult = DialogResult.OK;
                }
            }));
            var lines = File.ReadAllLines(output).OrderBy(l => l).ToList();
            Assert.Equal(2, lines.Count);
            Assert.StartsWith("11   01.01  Z                       2500=", lines[0]);
            // -1.25 gives -1250 and uses one more leading character than 2500, so the '=' stays in
            // the same column for both records.
            Assert.StartsWith("11   01.02  Z                      -1250=", lines[1]);
        }
    }
}
