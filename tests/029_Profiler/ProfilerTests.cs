/*
 * Exercises the Profiler editor end to end, and its model directly. The UI tests pass Run a start
 * action and a list of steps. A Windows Forms timer hands the top visible window to the current
 * step every 300 ms. A step returns false to be tried again on the next tick and true to be
 * dequeued, so steps must be listed in the order their windows appear. Get reaches controls by
 * field, property or control name, so the tests depend on those names. The model tests build
 * stations through Stations and end with DisposeModel, because Provider, Selection and Level keep
 * their state between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Format066Holder;
using Profiler;
using Profiler.Condition;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Forms;
using Profiler.IntersectionPoint;
using Profiler.Language;
using Profiler.Select;
using Profiler.Settings;
using Xunit;

namespace Tests.Profiler
{
    /// <summary>
    /// Drives the editor as a user would: a timer acts on the window on top, one step at a time.
    /// </summary>
    public class ProfilerTests
    {
        /// <summary>
        /// Lets reflection also reach private and static members: fields, Main, the static Dispose
        /// methods and LoadConstruction are all looked up with it.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// A road in 066 text with two stations, written to disk under a fresh name by each UI test
        /// that opens the editor.
        /// </summary>
        const string Road =
            "66     10        0 1  -12000  99200   -6000  99700       0  99800    6000  99600\r\n" +
            "66     20        0 1   -3000  99940       0 100000    3000  99940\r\n" +
            "66     10    20000 1  -12000  99700   -6000 100200       0 100300    6000 100100\r\n" +
            "66     20    20000 1   -3000 100440       0 100500    3000 100440\r\n";
        /// <summary>
        /// The line for level 21 that each export must contain. Its x values divided by 1000 are
        /// the -4.998, -3, 0, 3 asserted at the end of the second test.
        /// </summary>
        const string Line21 = "66     21    20000 1   -4998 100360   -3000 100440       0 100500    3000 100440";

        /// <summary>
        /// Tries a field first, then a property, then any nested control with that name. If no
        /// control matches, Find returns an empty array and the index throws. The result is cast to
        /// T, so asking for the wrong T throws InvalidCastException.
        /// </summary>
        static T Get<T>(object o, string name) =>
            (T)(o.GetType().GetField(name, Any)?.GetValue(o) ?? o.GetType().GetProperty(name, Any)?.GetValue(o) ?? ((Control)o).Controls.Find(name, true)[0]);
        /// <summary>
        /// The click is posted rather than run here. That way the step returns and is dequeued
        /// before any dialog the button opens starts its own modal loop, where further ticks would
        /// otherwise run the same step again.
        /// </summary>
        static void Click(Form f, string button) => f.BeginInvoke(new Action(() => Get<Button>(f, button).PerformClick()));
        static bool Is<T>(Form f) => f is T;
        static void Tab(Form f, string control, string page) => Get<TabControl>(f, control).SelectedTab = Get<TabPage>(f, page);

        static void Run(Action start, params Func<Form, bool>[] steps)
        {
            var queue = new Queue<Func<Form, bool>>(steps);
            // A Windows Forms timer ticks on the UI thread only while a message loop runs. Its
            // ticks therefore happen inside the loops that start enters, including those of modal
            // dialogs.
            var timer = new Timer { Interval = 300 };
            // One minute for the whole run, not for each step.
            DateTime end = DateTime.Now.AddMinutes(1);
            timer.Tick += (s, e) =>
            {
                // OpenForms lists forms in the order they were opened, so the last visible one is
                // taken as the window on top.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                // Once every step is done the timer stops acting, so the last step itself has to
                // lead the program to close; otherwise start never returns.
                if (top == null || queue.Count == 0) return;
                // A step that never finds its window: close the windows so the run ends and fails.
                if (DateTime.Now > end) top.Close();
                // A failed shell open of the written PDF is only reported: acknowledge it.
                else if (top.GetType().Name == "MessageBoxForm" && top.Controls.OfType<Button>().Any(b => b.Text == "OK"))
                    top.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                else if (queue.Peek()(top)) queue.Dequeue();
            };
            timer.Start();
            // start blocks until the program's message loop ends. The timer is disposed even if
            // start throws.
            try { start(); } finally { timer.Dispose(); }
            // Fails when the deadline closed the windows before every step had run.
            Assert.Empty(queue);
        }

        /// <summary>
        /// Picks the second station of the first axis in the tree, which is the one at 20 m in
        /// Road. Returns false until the main window is on top.
        /// </summary>
        static bool SingleStation20(Form f)
        {
            if (!Is<MainForm>(f)) return false;
            Get<RadioButton>(f, "radioButtonSingleSelection").Checked = true;
            TreeView tree = Get<TreeView>(f, "treeViewStations");
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            return true;
        }

        /// <summary>
        /// The editable combo box is taken as the file name field, which tells it apart from the
        /// dialog's drop-down list. Then Save is pressed.
        /// </summary>
        static Func<Form, bool> SaveAs(string file) => f =>
        {
            if (f.GetType().Name != "DialogForm") return false;
            f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
            f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            return true;
        };

        [Fact]
        public void LanguageFileSetsTheTextsOfTheChosenLanguage()
        {
            // The path climbs from the test output folder to the source folder. Restoring English
            // in finally keeps later tests from seeing German texts.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../029_Profiler/src/language.xml");
            try
            {
                LanguageLoader.LoadLanguageFile(file, Languages.German);
                Assert.Equal("Höhenlinien", MainFormText.TabLevellines);
                Assert.Equal("Bedingung hinzufügen", ConditionText.AddCondition);
            }
            finally { LanguageLoader.LoadLanguageFile(file, Languages.English); }
            Assert.Equal("Levellines", MainFormText.TabLevellines);
        }

        [Fact]
        public void LevellineFromPointsIsSavedReopenedAndExported()
        {
            // A fresh file name keeps a project saved by an earlier run from being offered. The
            // first run below therefore starts without a message box.
            string dir = Installation.Make();
            string road = Path.Combine(dir, "road" + Guid.NewGuid().ToString("N") + ".066");
            File.WriteAllText(road, Road);
            string out1 = Path.Combine(dir, "out1.066"), out2 = Path.Combine(dir, "out2.066"), pdf = Path.Combine(dir, "out.pdf");
            // Found with Any, so its access level does not matter. Invoke gets the string array
            // wrapped as Main's single argument.
            MethodInfo main = typeof(Program).GetMethod("Main", Any);

            Run(() => main.Invoke(null, new object[] { new[] { road } }),
                SingleStation20,
                f =>
                {
                    // Opens the Construction tab and then its Points page before posting the click
                    // on the add button.
                    Tab(f, "tabControlConstruction", "tabPageConstruction");
                    Tab(f, "tabControConstruction", "tabPagePoints");
                    Click(f, "buttonAddPoint");
                    return true;
                },
                f =>
                {
                    // P1 goes from L at -4 % over 2. L is (-3, 100.44) at the station at 20 m. The
                    // numbers fit a length taken along the slope: 2 / sqrt(1 + 0.04²) ≈ 1.998,
                    // giving x ≈ -4.998 and y ≈ 100.44 - 0.08 = 100.36, the first pair of Line21.
                    if (!Is<PointForm>(f)) return false;
                    Get<TextBox>(f, "textBoxName").Text = "P1";
                    Get<ComboBox>(f, "comboBoxFromPoint").SelectedItem = "L";
                    Get<RadioButton>(f, "radioButtonPercent").Checked = true;
                    Get<TextBox>(f, "textBoxValue").Text = "-4";
                    Get<TextBox>(f, "textBoxLenght").Text = "2";
                    Get<Button>(f, "buttonAdd").PerformClick();
                    return true;
                },
                f => { if (!Is<MainForm>(f)) return false; Tab(f, "tabControConstruction", "tabPagePolylines"); Click(f, "buttonAddPolyline"); return true; },
                f =>
                {
                    if (!Is<PolylineForm>(f)) return false;
                    // Adds P1, L, A and R in that order. Each row whose first cell holds the name
                    // is made current before add is pressed, and that order becomes the order of
                    // the polyline's points.
                    DataGridView points = Get<DataGridView>(f, "DataGridViewPoints");
                    foreach (string name in new[] { "P1", "L", "A", "R" })
                    {
                        points.CurrentCell = points.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == name).Cells[0];
                        Get<Button>(f, "buttonAddObject").PerformClick();
                    }
                    Get<Button>(f, "buttonOk").PerformClick();
                    return true;
                },
                f => { if (!Is<MainForm>(f)) return false; Click(f, "buttonApplyPolyline"); return true; },
                f => { Tab(f, "tabControlConstruction", "tabPageLevellines"); Click(f, "buttonExport066File"); return true; },
                SaveAs(out1),
                f => { if (!Is<MainForm>(f)) return false; Click(f, "buttonPDFExport"); return true; },
                f => { if (!Is<SimpleItemsSelection>(f)) return false; f.AcceptButton.PerformClick(); return true; },
                SaveAs(pdf),
                f => { if (!Is<MainForm>(f) || !File.Exists(pdf)) return false; Click(f, "buttonImportBCad"); return true; });

            Assert.Contains(Line21, File.ReadAllText(out1));
            // Reading the PDF as text is enough to find the header and the MediaBox entry.
            string pdfText = File.ReadAllText(pdf);
            Assert.StartsWith("%PDF", pdfText);
            // 1190.551 × 841.89 points are 420 × 297 mm at 72 points per inch.
            Assert.Contains("/MediaBox[0 0 1190.551 841.89]", pdfText); // one A3 landscape sheet

            // The project of the first run is offered again; loading it replays the construction.
            AxesHolder axes = File066.LoadFile(road);
            bool exported = false;
            // The road file is opened under the same name, so the message box offers the first
            // run's project and Yes loads it. exported is set from the return value once the
            // windows are closed.
            Run(() => exported = Program.TestStartProfilerExternally(Path.GetFileName(road), axes, ProgramType.BRICSCAD),
                f =>
                {
                    if (f.GetType().Name != "MessageBoxForm") return false;
                    f.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                    return true;
                },
                SingleStation20,
                f => { Click(f, "buttonExport066File"); return true; },
                SaveAs(out2),
                f => { if (!Is<MainForm>(f) || !File.Exists(out2)) return false; Click(f, "buttonImportBCad"); return true; });

            // Replaying the saved steps must give the same export text as building them by hand.
            Assert.Equal(File.ReadAllText(out1), File.ReadAllText(out2));
            Assert.True(exported);
            // The run writes level 21 back into the passed AxesHolder, at its second station.
            Level066 level = axes.GetAllAxes()[0].GetStations()[1].GetLevel(21);
            Assert.Equal(new[] { -4.998, -3, 0, 3 }, level.Points.Select(p => Math.Round(p.X, 3)));
        }

        [Fact]
        public void ProjectWithEmptySelectionAndEditStepsIsReplayedWhole()
        {
            // A selection by condition is stored as an empty SELECT, an edit as the edited data;
            // the steps after them must still be replayed.
            string dir = Installation.Make();
            string name = "road" + Guid.NewGuid().ToString("N");
            // DefaultProjectFolder is joined by plain concatenation, so it has to end with a
            // separator. The project is named after the road file so that it is offered at start.
            Directory.CreateDirectory(AppSettings.DefaultProjectFolder);
            // The steps select by master, crown of the road, ground level and a single station,
            // then give an empty SELECT. They add intersection S1 and edit it with its lines
            // swapped, then build the same P1 and polyline on level 21 as the second test and
            // apply it.
            File.WriteAllText(AppSettings.DefaultProjectFolder + name + ".123prj",
                "<PROFILER version=\"2.0.0\"><STEPS>" +
                "<SELECT><MASTER /></SELECT><SELECT><COTR level=\"20\" /></SELECT><SELECT><GL level=\"10\" /></SELECT>" +
                "<SELECT><SINGLE axis=\"0\" station=\"20000\" /></SELECT><SELECT />" +
                "<ADD><INTERSECTION><basic name=\"S1\" side=\"R\" /><lines first=\"GroundLevel\" second=\"CrownOfTheRoad\" /></INTERSECTION></ADD>" +
                "<EDIT><INTERSECTION><basic name=\"S1\" side=\"R\" /><lines first=\"CrownOfTheRoad\" second=\"GroundLevel\" /></INTERSECTION></EDIT>" +
                "<ADD><POINT><basic name=\"P1\" side=\"L\" fromPoint=\"L\" prefix=\"\" draw=\"T\" label=\"T\" />" +
                "<parameters type=\"%\" value=\"-4.00\" lenght=\"2.00\" delta=\"0.00\" useDeltaHorizontally=\"F\" /></POINT></ADD>" +
                "<ADD><POLYLINE><basic name=\"Asphaltdecke\" levelline=\"21\" draw=\"T\" label=\"T\" /><object name=\"P1\" side=\"L\" />" +
                "<object name=\"L\" side=\"L\" /><object name=\"A\" side=\"A\" /><object name=\"R\" side=\"R\" /></POLYLINE></ADD>" +
                "<APPLY><POLYLINE name=\"Asphaltdecke\" /></APPLY></STEPS></PROFILER>");
            string road = Path.Combine(dir, name + ".066"), out1 = Path.Combine(dir, "out1.066");
            File.WriteAllText(road, Road);
            AxesHolder axes = File066.LoadFile(road);

            Run(() => Program.TestStartProfilerExternally(name + ".066", axes, ProgramType.BRICSCAD),
                f =>
                {
                    if (f.GetType().Name != "MessageBoxForm") return false;
                    f.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                    return true;
                },
                SingleStation20,
                f => { Click(f, "buttonExport066File"); return true; },
                SaveAs(out1),
                f => { if (!Is<MainForm>(f) || !File.Exists(out1)) return false; Click(f, "buttonImportBCad"); return true; });

            // Gives the same line as the hand-built run, so the steps after the empty SELECT and
            // the EDIT were replayed as well.
            Assert.Contains(Line21, File.ReadAllText(out1));
        }

        /// <summary>
        /// One axis with stations every 20 m, each holding the given level lines (level, then x, y
        /// pairs); returns the first.
        /// </summary>
        static Station Stations(int count, params double[][] levellines)
        {
            // Axis 0 is created on the shared Provider, so every caller must end with
            // DisposeModel.
            Provider.Instance.CreateAxis(0, "");
            Axis axis = Provider.Instance.GetAxis(0);
            for (int n = 0; n < count; n++)
            {
                // Stations at 0, 20, 40 … m. The ID is derived from the distance, and the distance
                // as text is passed as the last argument.
                Station station = new Station(new ID(0, Station.CreateIdFromDistance(20 * n), "", DisplaySide.MIDDLE), axis, (20 * n).ToString());
                // l.Length / 2 counts the x, y pairs by integer division. For example, 7 values
                // give 3 points, read from indices 1–2, 3–4 and 5–6.
                foreach (double[] l in levellines)
                    station.AddNewLevelline((int)l[0], Enumerable.Range(0, l.Length / 2).Select(i => new Point2D(l[1 + 2 * i], l[2 + 2 * i])).ToList(), "");
                axis.AddNewStation(station);
            }
            return axis.GetAllStations()[0];
        }

        static void DisposeModel()
        {
            // Each static Dispose is called through reflection so that the next test starts from
            // an empty model.
            foreach (Type t in new[] { typeof(Provider), typeof(Selection), typeof(Level) })
                t.GetMethod("Dispose", Any).Invoke(null, null);
        }

        [Fact]
        public void LevellineEndingOnTheAxisIsNoCrownOfTheRoad()
        {
            try
            {
                // Level 30 runs from x = -6 to x = 0 and ends on the axis. Level 20 spans -3 to 3
                // and is the only one returned.
                Stations(1, new double[] { 20, -3, 99.94, 0, 100, 3, 99.94 }, new double[] { 30, -6, 99.5, 0, 99.8 });
                Assert.Equal(new[] { 20 }, Level.GetLevellinesForCOTR());
            }
            finally { DisposeModel(); }
        }

        [Fact]
        public void ConditionWithTheGroundLevelFirstComparesInItsOrder()
        {
            try
            {
                Station station = Stations(1, new double[] { 10, -12, 99.2, -6, 99.7, 0, 99.8, 6, 99.6 }, new double[] { 20, -3, 99.94, 0, 100, 3, 99.94 });
                Provider.Instance.SetCrownOfTheRoad(20);
                Provider.Instance.SetGroundLevel(10);
                // The ground at R (x = 3) is at 99.7, R itself at 99.94.
                var condition = new ConditionSingle("c", DisplaySide.RIGHT, ComparingProperties.HEIGHT, Operations.GREATER, "GroundLevel", "R");
                // 99.7 is interpolated on level 10 between (0, 99.8) and (6, 99.6). Since 99.7 >
                // 99.94 is false, the condition is false.
                Assert.False(condition.GetValue(station));
                // The ground line stays the first point, so the operands were not swapped.
                Assert.Equal("GroundLevel", condition.FirstPoint);
            }
            finally { DisposeModel(); }
        }

        [Fact]
        public void MiddlePointIsDeletedFromSeveralStations()
        {
            try
            {
                // Two stations, so the selection covers more than one.
                Stations(2, new double[] { 20, -3, 99.94, 0, 100, 3, 99.94 });
                Provider.Instance.SetCrownOfTheRoad(20);
                Selection.SetStationsRange(new SingleSelection("all", null, new List<StringBoolPair>(), new List<StringBoolPair>()));
                Station selected = Selection.SelectedStation;
                // A middle point built from A at 90 degrees with length 1.
                selected.AddConstructionObject(new PointData { Name = "M1", Side = DisplaySide.MIDDLE, FromPoint = "A", Parameter = new PointParameter(PointParameterType.DEGREE, 90, 1, 0, false) });

                selected.DeleteConstructionObject("M1", DisplaySide.MIDDLE);
                Assert.DoesNotContain(selected.GetAllPoints(), p => p.Name == "M1");
            }
            finally { DisposeModel(); }
        }

        [Fact]
        public void DegreeParameterToAPointStraightBelowGoesDown()
        {
            // Built from two points: going from (2, 100) to (2, 98) is 2 straight down, so the
            // relative result is (0, -2). Both values are compared to 9 decimals, and the station
            // argument is passed as null.
            var parameter = new PointParameter(new Point2D(2, 100), new Point2D(2, 98));
            Point2D relative = parameter.GetRelativeCoordinates(null, DisplaySide.RIGHT);
            Assert.Equal(0, relative.X, 9);
            Assert.Equal(-2, relative.Y, 9);
        }

        [Fact]
        public void ConstructionFileThatFailsToLoadIsReported()
        {
            // P2 is built from a point that the file does not hold.
            string point = "<POINT><basic name=\"{0}\" side=\"L\" fromPoint=\"{1}\" prefix=\"\" draw=\"T\" label=\"T\" />" +
                "<parameters type=\"%\" value=\"-4.00\" lenght=\"2.00\" delta=\"0.00\" useDeltaHorizontally=\"F\" /></POINT>";
            // A temp file with a unique name, written only for this test.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cns");
            File.WriteAllText(file, "<PROFILER version=\"2.1.3\"><CONSTRUCTION>" + string.Format(point, "P1", "L") + string.Format(point, "P2", "P9") +
                "</CONSTRUCTION><CONDITIONS /><INTERSECTION /></PROFILER>");
            bool reported = false;
            var timer = new Timer { Interval = 300 };
            // The failed load shows a modal box, and its message loop keeps this timer ticking.
            // The timer records that the box appeared and presses OK so the load can return.
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                reported = true;
                box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            try
            {
                Station station = Stations(1, new double[] { 20, -3, 99.94, 0, 100, 3, 99.94 });
                Provider.Instance.SetCrownOfTheRoad(20);
                // The station is selected before its construction is loaded.
                Selection.SetSingleStation(station.MyID);
                timer.Start();
                // The string overload is picked by its parameter list, and Any makes its access
                // level irrelevant. Invoke returns only after the box has been closed.
                typeof(Station).GetMethod("LoadConstruction", Any, null, new[] { typeof(string) }, null).Invoke(station, new object[] { file });
            }
            finally { timer.Dispose(); DisposeModel(); }
            Assert.True(reported);
        }

        [Fact]
        public void UncheckingTheFirstAxisHidesThatAxis()
        {
            string dir = Installation.Make();
            string name = "road" + Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(dir, name + ".066"), Road);
            AxesHolder axes = File066.LoadFile(Path.Combine(dir, name + ".066"));
            // The file is loaded a second time to get a separate axis object. It is renumbered 1
            // and named B, so two axes exist.
            Axis066 second = File066.LoadFile(Path.Combine(dir, name + ".066")).GetAllAxes()[0];
            second.Id = 1;
            second.Name = "B";
            axes.AddAxis(second);
            bool[] shown = null;

            Run(() => Program.TestStartProfilerExternally(name + ".066", axes, ProgramType.BRICSCAD),
                f =>
                {
                    if (!Is<MainForm>(f)) return false;
                    // Unchecks list item 1. The assertion below expects axis 0 to be hidden and
                    // axis 1 to stay shown.
                    Get<CheckedListBox>(f, "checkedListBoxAxes").SetItemChecked(1, false);
                    shown = new[] { Provider.Instance.IsAxisDisplayed(0), Provider.Instance.IsAxisDisplayed(1) };
                    // The flags are read before closing the main window, which ends the run.
                    f.Close();
                    return true;
                });

            Assert.Equal(new[] { false, true }, shown);
        }

        [Fact]
        public void IntersectionPointOfTheRightSideIsEditedAndDeleted()
        {
            // The instance is shared between tests, so it is reset before and after.
            IntersectionPoints.Dispose();
            IntersectionPoints points = IntersectionPoints.Instance;
            try
            {
                foreach (DisplaySide side in new[] { DisplaySide.LEFT, DisplaySide.RIGHT })
                    points.AddIntersectionPoint(new IntersectionPointData { Name = "S1", Side = side, FirstLine = "GroundLevel", SecondLine = "CrownOfTheRoad" });

                // Only the right-side S1 is replaced; the left one keeps GroundLevel as its first
                // line.
                points.EditIntersectionPoint(new IntersectionPointData { Name = "S1", Side = DisplaySide.RIGHT, FirstLine = "HumusLine", SecondLine = "CrownOfTheRoad" });
                Assert.Equal("GroundLevel", points.GetIntersectionPoint("S1", DisplaySide.LEFT).FirstLine);
                Assert.Equal("HumusLine", points.GetIntersectionPoint("S1", DisplaySide.RIGHT).FirstLine);

                // Deleting by name and side removes only the right one.
                points.DeleteIntersectionPoint("S1", DisplaySide.RIGHT);
                Assert.NotNull(points.GetIntersectionPoint("S1", DisplaySide.LEFT));
                Assert.Null(points.GetIntersectionPoint("S1", DisplaySide.RIGHT));
            }
            finally { IntersectionPoints.Dispose(); }
        }
    }
}
