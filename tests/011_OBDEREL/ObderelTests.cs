/*
 * Tests the OBDEREL earthwork plug-in against the shared static C123Yard, which each test clears
 * and fills first. Some tests type a session into the host, where scripted lines set dialog fields
 * or press buttons by control name. Others call the GUI entry points directly and answer their
 * modal WinForms dialogs from Application.Idle, reaching private controls by reflection through
 * Field. QSect and Settlement build one axis with cross sections of known area, so the volumes in
 * the settlement dialog can be worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using OBDEREL;
using Xunit;
using Application = Bricscad.ApplicationServices.Application;

namespace Tests.Obderel
{
    [Collection("CadHost")]
    public class ObderelTests
    {
        static string Session(params string[] lines) => Session(null, lines);

        static string Session(Action setup, params string[] lines)
        {
            var input = new Queue<string>(lines);
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(C123Host.Commands).Assembly.Location });
                // Setup runs after the plug-in is loaded and before any command is read, so it can
                // fill C123Yard for the session.
                setup?.Invoke();
                CadHost.Host.Run();
            }
            finally { Application.Output = Console.Out; }
            return output.ToString();
        }

        /// <summary>
        /// A field is tried first and then a property of that name; a field that holds null is also
        /// passed over in favour of the property.
        /// </summary>
        static T Field<T>(object o, string name) => (T)(o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(o)
            ?? o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o));

        /// <summary>Runs an entry point; act gets each dialog that comes up, with its depth (0 = the entry's).</summary>
        static bool Modal(Func<bool> entry, Action<Form, int> act)
        {
            // Each dialog is handled once; its depth is how many different dialogs were seen
            // before it.
            var seen = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                // Idle fires repeatedly, so the last visible modal form is taken as the one on top
                // and skipped if it was already handled.
                var f = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                if (f == null || !seen.Add(f)) return;
                act(f, seen.Count - 1);
            };
            System.Windows.Forms.Application.Idle += idle;
            // The entry point's result is passed back to the test.
            try { return entry(); }
            finally
            {
                // Unhooked so that dialogs of later tests are not answered by this handler.
                System.Windows.Forms.Application.Idle -= idle;
                // the closed dialogs' windows are destroyed before the next test makes its own (Mono's X11 layer)
                for (int i = 0; i < 20; i++) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(5); }
            }
        }

        [Fact]
        public void CrossSectionOptionsShowTheSectionAndStoreTheScale()
        {
            C123Yard.Clear();
            // Handle 35 is given to 123AXIS and 36 to 123SECTION for cross section Q50 at station
            // 50; the dialog answers set the scale factor and press OK.
            var output = Session("PLINE", "0,0", "100,0", "", "PLINE", "-10,100", "0,101", "10,99.5", "",
                "123AXIS", "35", "A1", "0", "123SECTION", "Cross", "Q50", "50", "36",
                "123QSOPT", "txtScaleFactor=2.5", "btnOk", "", "QUIT");
            // The whole transcript is the failure message.
            Assert.True(output.Contains("Dialog \"Querschnitt Optionen - Q50\""), output);
            Assert.Contains("txtStation=50.000", output);
            Assert.Contains("123QSOPT: OK", output);
            Assert.Equal(2.5, C123Yard.Sections[0].ScaleFactor);
        }

        [Fact]
        public void OptionsAfterAnInsertOpenTheInsertedSection()
        {
            C123Yard.Clear();
            var output = Session("PLINE", "0,0", "100,0", "", "123AXIS", "35", "A1", "0", "123SURFACE", "Gel",
                "123QS", "btnAdd", "20,0", "txtQSectDescription=Q20", "", "123QSOPT", "*", "QUIT");
            Assert.True(output.Contains("Dialog \"Querschnitt Optionen - Q20\""), output);
        }

        static C123Section QSect(double station, double width)
        {
            // Each section has one Abtrag area, a rectangle of the given width and height 1, so
            // its area equals the width.
            var s = new C123Section { AxisIndex = 0, QSStation = station, Description = "Q" + station };
            s.Areas.Add(new C123Area { Name = "AREA_0", AreaType = "Abtrag", Vertices = { new[] { 0.0, 0 }, new[] { width, 0 }, new[] { width, 1 }, new[] { 0.0, 1 } } });
            return s;
        }

        static C123Axis Settlement()
        {
            C123Yard.Clear();
            var a = new C123Axis { Name = "A1", Description = "Achse 1" };
            a.Points.Add(new double[] { 0, 0, 0 });
            a.Points.Add(new double[] { 100, 0, 0 });
            a.AccountPositions.Add(new C123AccountPos { Position = "01.01", Description = "Bodenabtrag" });
            C123Yard.Axes.Add(a);
            C123Yard.AreaTypes.Add("Abtrag");
            // Areas of 2, 4 and 4 at stations 0, 10 and 30 of the 100-long axis A1.
            C123Yard.Sections.Add(QSect(0, 2));
            C123Yard.Sections.Add(QSect(10, 4));
            C123Yard.Sections.Add(QSect(30, 4));
            C123Yard.CurrentAxis = 0;
            return a;
        }

        [Fact]
        public void QuantitySettlementSumsVolumesAndAssignsTheAccountPosition()
        {
            var a = Settlement();
            string total = null;
            // The settlement dialog lists the three sections' areas; the third row's total volume
            // is read before OK.
            bool ok = Modal(() => new Co123GUI().Execute123QSELLING(), (f, depth) =>
            {
                var list = Field<ListView>(f, "_lstQSectAreas");
                Assert.Equal(3, list.Items.Count);
                // (2 + 4) / 2 * 10 + (4 + 4) / 2 * 20
                total = list.Items[2].SubItems[C123EllingQSectBase.COL_TOTAL_VOL].Text;
                // Index 1 of the position list together with the Negative box yields the Abtrag
                // entry with sign -1 on the first account position.
                Field<ComboBox>(f, "_cmbAreaPosition").SelectedIndex = 1;
                Field<CheckBox>(f, "_chkNegative").Checked = true;
                Field<Button>(f, "_btnOk").PerformClick();
            });
            Assert.True(ok);
            // 30 + 80 = 110, shown with two decimals.
            Assert.Equal("110.00", total);
            Assert.Equal(("Abtrag", (short)-1, 0.0), a.AccountPositions[0].AreaTypes.Single());
        }

        [Fact]
        public void LevelLinesOfA066FileAreReadWithAllFourPointsOfARecord()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // Coordinates are written as thousandths in seven digits followed by a space; for
            // example, P(1.5, 100.25) gives "0001500" and "0100250".
            string P(double x, double y) => ((int)Math.Round(x * 1000)).ToString("D7") + ((int)Math.Round(y * 1000)).ToString("D7") + " ";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".066");
            File.WriteAllLines(file, new[]
            {
                "00 Kopf",
                "66  000001 00010000   " + P(1.5, 100.25) + P(2, 100.5) + P(3.125, 101) + P(4, 99.75),
                "66  000001 00010000   " + P(5, 98),
                "66  000002 00020000   " + P(0.75, 97.5),
            });
            List<Station066> stations = null;
            // Load shows a file dialog; its form's private owner field holds the FileDialog, which
            // is answered with the temp file. A null result from Load leaves stations null.
            Modal(() => { stations = new Load066().Load()?.ToList(); return true; }, (f, depth) =>
            {
                var fd = (FileDialog)f.GetType().GetField("owner", any).GetValue(f);
                Tests.FileDialogAnswer.Answer(fd, file);
            });
            // Stations come back as the raw integers from the records.
            Assert.Equal(new[] { 10000, 20000 }, stations.Select(s => s.Station));
            var line = stations[0].Levellines.Single();
            Assert.Equal(1, line.LineNumber);
            // The continuation record adds a fifth point to the same line.
            Assert.Equal(new[] { 1.5, 2, 3.125, 4, 5 }, line.Points.Select(p => p.X));
            Assert.Equal(new[] { 100.25, 100.5, 101, 99.75, 98 }, line.Points.Select(p => p.Y));
            Assert.Equal(0.75, stations[1].Levellines[0].Points[0].X);
        }

        [Fact]
        public void LongitudinalSectionOptionsStoreTheHeightFactor()
        {
            C123Yard.Clear();
            // Same setup as the cross-section session, but with a longitudinal section LS1; the
            // entered height factor is stored on it.
            var output = Session("PLINE", "0,0", "100,0", "", "PLINE", "0,10", "100,12", "", "123AXIS", "35", "A1", "0",
                "123SECTION", "Longitudinal", "LS1", "36", "123LSOPT", "txtHeightFactor=10", "btnOk", "", "QUIT");
            Assert.Contains("Dialog \"Längenschnitt Optionen - LS1\"", output);
            Assert.Contains("123LSOPT: OK", output);
            Assert.Equal(10, C123Yard.Sections[0].HeightFactor);
        }

        [Fact]
        public void AccountPositionsAreExportedAsRebAndDa11()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string reb = Path.Combine(dir, "P.REB"), d11 = Path.Combine(dir, "P.D11");
            // Setup gives the first account position an Abtrag entry with sign 1, so the exported
            // quantity is positive.
            var output = Session(() => Settlement().AccountPositions[0].AreaTypes.Add(("Abtrag", 1, 0.0)),
                "123QSELLING", "btnSummery", "btnREB21003", reb, "btnExportDA11", d11, "", "", "QUIT");
            // The REB file carries position 01.01 with the 110 volume of the Settlement sections
            // at three decimals.
            Assert.Contains("22 01.01        110.000", File.ReadAllLines(reb));
            Assert.Equal(3, File.ReadAllLines(d11).Count(l => l.StartsWith("1101.01")));
        }

        static C123Section Rows(double station)
        {
            var s = QSect(station, 2);
            // Two rows per section; the dialog hides one by setting its Draw to 0.
            s.Rows.Add(new C123Row { Name = "ROW_0", Title = "Gelände" });
            s.Rows.Add(new C123Row { Name = "ROW_1", Title = "Stationen" });
            return s;
        }

        [Fact]
        public void RowHiddenInOneSectionIsHiddenInTheOtherChosenSectionsToo()
        {
            C123Yard.Clear();
            C123Yard.Sections.AddRange(new[] { Rows(0), Rows(10), Rows(20) });
            C123Yard.CurrentSection = 0;
            bool ok = Modal(() => new Co123GUI().Execute123QSOPT(), (f, depth) =>
            {
                var rows = Field<usrRowTab>(f, "usrRowTab");
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabRows");
                // Apply-to-multi with the third section chosen makes the change reach section 2 as
                // well as the current section.
                Field<CheckBox>(rows, "_CheckBoxApplyToMulti").Checked = true;
                Field<ListBox>(rows, "_ListBoxMultiProfiles").SelectedIndex = 2;
                Field<ListView>(rows, "_lstVisibleRows").Items[0].Selected = true;
                Field<Button>(rows, "_btnRowInvisible").PerformClick();
                Field<Button>(f, "btnOk").PerformClick();
            });
            Assert.True(ok);
            // Row 0 is hidden in sections 0 and 2 but stays visible in the unchosen section 1; row
            // 1 is unchanged everywhere.
            Assert.Equal(new[] { 0, 1, 0 }, C123Yard.Sections.Select(s => s.Rows[0].Draw));
            Assert.All(C123Yard.Sections, s => Assert.Equal(1, s.Rows[1].Draw));
        }

        [Fact]
        public void SlopeFixSetsTheSelectedOrTheNextVertexHeightFromThePercent()
        {
            C123Yard.Clear();
            var s = QSect(0, 2);
            var t = new C123Terrain { Name = "TERR_0", Description = "Gelände" };
            // Vertices 20 apart at heights 100, 100, 101 and 102.
            foreach (var (x, z) in new[] { (0.0, 100.0), (20.0, 100.0), (40.0, 101.0), (60.0, 102.0) })
                t.Vertices.Add(new C123COMTerrainVertex { dStation = x, dOwnStation = x, dX = x, dZ = z, bReal = 1, bValid = 1, cDescription = "" });
            s.Terrains.Add(t);
            C123Yard.Sections.Add(s);
            C123Yard.CurrentSection = 0;
            bool startAtFirst = false, startAtLast = true;
            Modal(() => new Co123GUI().Execute123QSOPT(), (f, depth) =>
            {
                var terr = Field<UsrTerrTab>(f, "usrTerrTab");
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabTerrains");
                Field<ListBox>(terr, "_lstTerrains").SelectedIndex = 0;
                var vertices = Field<ListView>(terr, "_lstVertices");
                Field<TextBox>(terr, "_textBoxSlope").Text = "5";
                vertices.Items[2].Selected = true;
                // Fix Start on vertex 2 takes the height of vertex 3 and adds 5% of the 20 between
                // them: 102 + 1 = 103.
                Field<Button>(terr, "_buttonChangeStartSlope").PerformClick();
                vertices.Items[2].Selected = false;
                vertices.Items[0].Selected = true;
                startAtFirst = Field<Button>(terr, "_buttonChangeStartSlope").Enabled;
                // Fix End on vertex 0 sets vertex 1 from it: 100 − 1 = 99. Both fixes give a 5%
                // fall toward the higher station.
                Field<Button>(terr, "_buttonChangeEndSlope").PerformClick();
                // the last vertex has no next one to take the height from
                vertices.Items[0].Selected = false;
                vertices.Items[3].Selected = true;
                startAtLast = Field<Button>(terr, "_buttonChangeStartSlope").Enabled;
                Field<Button>(f, "btnOk").PerformClick();
            });
            Assert.Equal(new[] { 100.0, 99, 103, 102 }, t.Vertices.Select(v => v.dZ));
            // "Fix Start" takes the height from the next vertex, which the first one has
            Assert.True(startAtFirst);
            Assert.False(startAtLast);
        }

        [Fact]
        public void TerrainEditAfterASectionIsErasedGoesToTheSectionShownNext()
        {
            C123Yard.Clear();
            foreach (var station in new[] { 0.0, 10, 20 })
            {
                var s = QSect(station, 2);
                s.Terrains.Add(new C123Terrain { Name = "TERR_0", Description = "Gelände " + station });
                C123Yard.Sections.Add(s);
            }
            C123Yard.CurrentSection = 2;
            Assert.True(Modal(() => new Co123GUI().Execute123QSOPT(), (f, depth) =>
            {
                var terr = Field<UsrTerrTab>(f, "usrTerrTab");
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabTerrains");
                // the last section is erased; the one before it is shown on the terrain tab
                Field<Button>(f, "btnRemoveSection").PerformClick();
                Field<TextBox>(Field<UsrCtrlTerrain>(terr, "_usrCtrlTerrain"), "_txtDescription").Text = "Urgelände";
                Field<Button>(f, "btnOk").PerformClick();
            }));
            // Only the sections at stations 0 and 10 remain, and the new description lands on the
            // one at station 10.
            Assert.Equal(new[] { "Gelände 0", "Urgelände" }, C123Yard.Sections.Select(s => s.Terrains[0].Description));
        }

        [Fact]
        public void AreaRemovedFromTheChosenSectionsOnly()
        {
            Settlement();
            C123Yard.CurrentSection = 0;
            Modal(() => new Co123GUI().Execute123QSOPT(), (f, depth) =>
            {
                // The nested dialog asks which sections the deletion applies to; section 1 is
                // deselected there.
                if (depth > 0)
                {
                    Field<ListBox>(f, "_ListBoxProfiles").SetSelected(1, false);
                    Field<Button>(f, "_ButtonOk").PerformClick();
                    return;
                }
                var areas = Field<UsrAreaTab>(f, "usrAreaTab");
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabAreas");
                Field<ListView>(areas, "lstAreas").Items[0].Selected = true;
                Field<Button>(areas, "ButtonDeleteMulti").PerformClick();
                Field<Button>(f, "btnOk").PerformClick();
            });
            // The area is removed from sections 0 and 2 and stays in the deselected section 1; the
            // current section stays 0.
            Assert.Equal(new[] { 0, 1, 0 }, C123Yard.Sections.Select(s => s.Areas.Count));
            Assert.Equal(0, C123Yard.CurrentSection);
        }

        [Fact]
        public void PropRulesOfALongitudinalSectionKeepTheCrossSectionFlag()
        {
            Settlement();
            // A longitudinal section appended as index 3, after the three cross sections.
            C123Yard.Sections.Add(new C123Section { IsLSect = true, AxisIndex = 0, Description = "LS1" });
            C123Yard.CurrentSection = 3;
            Assert.True(Modal(() => new Co123GUI().Execute123LSOPT(), (f, depth) =>
            {
                var props = Field<UsrPropTab>(f, "usrPropTab");
                Field<TabControl>(f, "tabMain").SelectedTab = Field<TabPage>(f, "tabProps");
                foreach (var c in new[] { "chkPropsRegular", "chkPropAtEndVisible", "chkPropsAtQSects" }) Field<CheckBox>(props, c).Checked = true;
                Field<ComboBox>(props, "cmbRegPropDist").Text = "25";
                Field<Button>(f, "btnOk").PerformClick();
            }));
            // The three ticked rules combine to 1 | 4 | 8 = 13, and the distance typed into the
            // combo is stored as 25.
            Assert.Equal((1 | 4 | 8, 25.0), (C123Yard.Sections[3].PropDrawRules, C123Yard.Sections[3].PropRegularDistance));
        }

        [Fact]
        public void NullSectionBetweenTwoSectionsCutsTheVolumeThere()
        {
            // A null section for Abtrag at station 20 splits the 20-long interval between stations
            // 10 and 30.
            Settlement().NullQSects.Add(new C123NullQSect { Station = 20, AreaType = "Abtrag" });
            string total = null;
            Modal(() => new Co123GUI().Execute123QSELLING(), (f, depth) =>
            {
                var list = Field<ListView>(f, "_lstQSectAreas");
                // (2 + 4) / 2 * 10 + (4 + 0) / 2 * 10 + (0 + 4) / 2 * 10
                total = list.Items[list.Items.Count - 1].SubItems[C123EllingQSectBase.COL_TOTAL_VOL].Text;
                Field<Button>(f, "_btnOk").PerformClick();
            });
            // 30 + 20 + 20 = 70, against 110 without the null section.
            Assert.Equal("70.00", total);
        }

        [Fact]
        public void BorderlineAreaTypeGetsItsUpperBorder()
        {
            C123Axis a = null;
            var output = Session(() =>
            {
                a = Settlement();
                // Every section gets a second terrain with the borderline 0815.
                foreach (var s in C123Yard.Sections) s.Terrains.Add(new C123Terrain { Name = "TERR_1", Borderline = "0815" });
            }, "123QSELLING", "btnNewREB21013", "txtDescription=Oberboden", "cmbUpperBorder=0815", "btnOk", "", "QUIT");
            // The new area type's borderline array holds the chosen upper border first, followed
            // by three empty entries.
            Assert.Equal(new[] { "0815", "", "", "" }, a.Borderlines["Oberboden"]);
        }
    }
}
