/*
 * Drives the hatch (area) and linetype (length) toolbars through scripted CadHost sessions, then
 * checks the LIST output, the exported CSV and XML files and the selections they leave. Each test
 * passes Session a callback and a token list. The tokens are commands, picked handles, points and
 * window actions such as button names or "name=value" settings. The callback closes open toolbars
 * or, where a counter is kept, inspects or changes the drawing on later runs. Assertions cut the
 * output at command echoes such as "Command: GRIP", so that each part shows the drawing at one
 * step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    /// <summary>Hatch and linetype toolbars: worked in CadHost through their window (FORM), changes tracked through myPlugin.cs's document hooks.</summary>
    [Collection("CadHost")]
    public class ToolbarTests
    {
        /// <summary>The user closes the open toolbars.</summary>
        static void CloseToolbars(Database db)
        {
            // Only modeless forms are closed, so a modal dialog still waiting for an answer stays.
            // ToList copies the forms first because closing one removes it from OpenForms, which
            // would break an enumeration over the live collection.
            foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !f.Modal).ToList())
                f.Close();
        }

        /// <summary>
        /// Takes the last matching line, so when the text holds several LIST runs, the entity's
        /// latest state is checked. Last throws when no listed line contains start, which fails the
        /// test.
        /// </summary>
        static string Line(string output, string start) => Listed(output).Last(l => l.Contains(start));

        [Fact]
        public void AreaOfAPolylineGoesIntoATableThatFollowsItsChangesAndIsExported()
        {
            var csv = Path.Combine(Path.GetTempPath(), "hatchtable.csv");
            // File.Delete does not throw when the file is absent; deleting first keeps a CSV from
            // an earlier run from passing the final check.
            File.Delete(csv);
            var output = Session(CloseToolbars, "PLINE", "0,0", "10,0", "10,5", "0,5", "C", "@",
                "123HatchToolbar", "FORM", "buttonDraw", "Polylinie", "35", "20,20", "comboBoxPrefix=A1", "", "buttonCreateTable", "43", "40,0", "",
                "LIST", "", "GRIP", "36", "2", "12,5", "LIST", "", "FORM", "buttonExportCsv", "71", csv, "", "@");
            // The text before the last GRIP echo shows the drawing before the corner moves, and
            // the text from it on shows the state after.
            var first = output.Substring(0, output.LastIndexOf("Command: GRIP"));
            // Before the edit, the label and the table cell both carry 10·5 = 50 m²; the cell sits
            // in the area column at x 45.2 of the first data row at y -6.
            Assert.Contains("MTEXT \"A1: 50.00 m²\" at (20,20,0)", Line(first, " 43 MTEXT".Trim()));
            Assert.Contains("MTEXT \"50.00\" at (45.2,-6,0)", Line(first, "8A MTEXT"));
            var second = output.Substring(output.LastIndexOf("Command: GRIP"));
            // After the edit, the outline (0,0),(10,0),(12,5),(0,5) is a trapezoid of (10 + 12) /
            // 2 · 5 = 55 m², and both the label and the cell follow it.
            Assert.Contains("MTEXT \"A1: 55.00 m²\"", Line(second, "43 MTEXT"));
            Assert.Contains("MTEXT \"55.00\"", Line(second, "8A MTEXT"));
            // One CSV row holds the prefix, the area and 32.39, which equals the changed perimeter
            // 10 + √29 + 12 + 5.
            Assert.Equal("A1,55.00,32.39", File.ReadAllText(csv).Trim());
        }
    

        [Fact]
        public void LengthOfALineGoesIntoATableThatFollowsItsChangesAndLosesItWhenErased()
        {
            var csv = Path.Combine(Path.GetTempPath(), "linetable.csv");
            File.Delete(csv);
            // The drawn line (0,0),(10,0),(10,10) is 20 m long; the grip edit on 37 moves the
            // vertex at index 2 to (10,20), which makes 10 + 20 = 30 m.
            var output = Session(CloseToolbars, "@", "123LinetypeToolbar", "FORM", "buttonDraw", "0,0", "10,0", "10,10", "", "20,0",
                "comboBoxPrefix=L1", "", "buttonCreateTable", "3E", "40,0", "", "GRIP", "37", "2", "10,20", "LIST", "",
                "FORM", "buttonExportCsv", "66", csv, "", "ERASE", "37", "LIST", "", "@");
            // Substring takes a start and a length, so this is the text from the GRIP echo up to,
            // but not including, the ERASE echo.
            var second = output.Substring(output.IndexOf("Command: GRIP"), output.IndexOf("Command: ERASE") - output.IndexOf("Command: GRIP"));
            Assert.Contains("MTEXT \"L1: 30.00 m\"", Line(second, "3E MTEXT"));
            Assert.Contains("MTEXT \"30.00\" at (45.2,-6,0)", Line(second, "7F MTEXT"));
            Assert.StartsWith("L1,", File.ReadAllText(csv));
            Assert.EndsWith(",30.00", File.ReadAllText(csv).Trim());
            var erased = Listed(output.Substring(output.IndexOf("Command: ERASE")));
            Assert.DoesNotContain(erased, l => l.StartsWith("3E ") || l.StartsWith("7F ") || l.StartsWith("7A "));
            // string.Join rebuilds one text from the listed lines so that Line can search it.
            Assert.Contains("MTEXT \"-\"", Line(string.Join("\n", erased), "8C MTEXT"));
        }

        [Fact]
        public void AreaIsRemovedFromAndAddedToATableAndTheTableIsDeletedWithItsRows()
        {
            var output = Session(CloseToolbars, "PLINE", "0,0", "10,0", "10,5", "0,5", "C", "@", "123HatchToolbar", "FORM", "buttonDraw", "Polylinie", "35", "20,20",
                "comboBoxPrefix=A1", "", "buttonCreateTable", "43", "40,0", "buttonRemoveFromTable", "85", "", "LIST", "",
                "FORM", "buttonAddToTable", "43", "71", "", "LIST", "", "FORM", "buttonDeleteTable", "71", "", "LIST", "", "@");
            // Splitting at each LIST echo and skipping the text before the first gives one listing
            // per step: parts[0] after the removal, parts[1] after adding 43 back, parts[2] after
            // deleting table 71.
            var parts = output.Split(new[] { "Command: LIST" }, System.StringSplitOptions.None).Skip(1).Select(Listed).ToArray();
            Assert.DoesNotContain(parts[0], l => l.Contains("MTEXT \"A1\""));
            Assert.Contains(parts[1], l => l.Contains("MTEXT \"50.00\" at (45.2,-6,0)"));
            Assert.Contains(parts[1], l => l.Contains("MTEXT \"A1\" at (40,-6,0)"));
            Assert.Equal(new[] { "35", "36", "3D", "43", "44", "45" }, parts[2].Select(l => l.Split(' ')[0]));
        }

        [Fact]
        public void AreaPartsOfATableAndTablesOfAnAreaAreSelectedAndTheAreaLinksExported()
        {
            var xml = "extensionDic_Hatch.xml";
            File.Delete(xml);
            var selected = new List<string>();
            // Records the handles of the implied (pick-first) selection as one space-separated
            // string; SelectImplied().Value is null when nothing is selected, and then this
            // throws.
            void Take(Database db) => selected.Add(string.Join(" ", Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied().Value.GetObjectIds().Select(i => i.Handle.ToString())));
            int calls = 0;
            // calls counts the callback's runs: the first closes the toolbars and each later run
            // records a selection, so exactly two selections are expected below.
            Session(db => { if (calls++ == 0) CloseToolbars(db); else Take(db); }, "PLINE", "0,0", "10,0", "10,5", "0,5", "C", "@", "123HatchToolbar", "FORM", "buttonDraw", "Polylinie", "35", "20,20",
                "comboBoxPrefix=A1", "", "buttonCreateTable", "43", "40,0", "buttonAllAreasToSelection", "71", "", "@", "FORM", "buttonTablesToSelection", "3D", "", "@",
                "123HatchToolbarExportExtensionDic", "36");
            Assert.Equal(new[] { "43 44 45 36 3D", "6D" }, selected);
            var text = File.ReadAllText(xml);
            Assert.Contains("<TALNORIO_HT_AttText_Link type=\"1:Text\" val=\"43\" />", text);
            Assert.Contains("<T_0>", text);
        }

        [Fact]
        public void LineExportSkipsATableNameTheDrawingDoesNotHave()
        {
            // the label names a table T_9 that this drawing has not (e.g. a label copied from another drawing)
            void Stale(Database db)
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    // GetObjectId with false creates no id when handle 3E is absent; the table
                    // name T_9 goes into that entity's extension data.
                    global::CadPlugin.ToolbarDataExtensions.SaveExtensionData(tr.GetObject(db.GetObjectId(false, new Handle(0x3E), 0), OpenMode.ForRead), tr,
                        "TALNORIO_LT_Table", new TypedValue((int)DxfCode.Text, "T_9"));
                    // Without Commit, the change would be rolled back when the transaction is
                    // disposed.
                    tr.Commit();
                }
            }
            int calls = 0;
            var o = Session(db => { if (calls++ == 0) CloseToolbars(db); else Stale(db); }, "@", "123LinetypeToolbar", "FORM", "buttonDraw", "0,0", "10,0", "10,10", "", "20,0",
                "comboBoxPrefix=L1", "", "", "@", "123LinetypeToolbarExportExtensionDic", "37");
            // (the written file is then opened, which needs a shell handler this machine lacks)
            Assert.DoesNotContain("not in dictionary", o);
        }

        [Fact]
        public void ChosenColumnsGiveTheTableHeightAndWidthOfARectangle()
        {
            var output = Session(CloseToolbars, "PLINE", "0,0", "10,0", "10,5", "0,5", "C", "@", "123HatchToolbar", "FORM", "buttonTableSettings", "checkBoxHoehe=true", "checkBoxBreite=true", "",
                "buttonDraw", "Polylinie", "35", "20,20", "comboBoxPrefix=A1", "", "buttonCreateTable", "43", "40,0",
                "buttonTableSettings", "checkBoxHoehe=false", "checkBoxBreite=false", "", "", "LIST", "", "@");
            // Keeps the MTEXT lines whose text has ",-", meaning a negative y below the table
            // origin at (40,0), and cuts each from its first quote so that only text, position and
            // height are compared.
            var texts = Listed(output).Where(l => l.Contains("MTEXT") && l.Contains(",-")).Select(l => l.Substring(l.IndexOf('"'))).ToList();
            Assert.Equal(new[] { "\"Name\" at (40,-3,0), height 1", "\"Fläche [m²]\" at (45.2,-3,0), height 1", "\"Höhe [m]\" at (56,-3,0), height 1",
                "\"Breite [m]\" at (64.4,-3,0), height 1" }, texts.Take(4));
            // The 10×5 rectangle gives height 5 and width 10. Both sit in the data row at y -6,
            // under their headers at x 56 and 64.4.
            Assert.Contains("\"5.00\" at (56,-6,0), height 1", texts);
            Assert.Contains("\"10.00\" at (64.4,-6,0), height 1", texts);
        }

        [Fact]
        public void ToolbarComesBackAtStartOnlyWhenItWasOpenAtQuit()
        {
            bool Open() => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(f => f.Text == "Flächen" && !f.IsDisposed);
            Session(CloseToolbars, "@", "123HatchToolbar", "@");
            global::CadPlugin.Commands.HatchToolbar.ApplicationInitialized();
            Assert.False(Open());
            // Quitting with the toolbar open closes it, and the start-up code then opens it again.
            Session(db => Application.Quit(), "123HatchToolbar", "@");
            Assert.False(Open());
            global::CadPlugin.Commands.HatchToolbar.ApplicationInitialized();
            Assert.True(Open());
            CloseToolbars(null);
        }

        [Fact]
        public void RectangleGivesHeightAndWidthAndOtherOutlinesNone()
        {
            var output = Session("PLINE", "0,0", "4,0", "4,2", "0,2", "C", "123RectangleAlgorithmTest", "35",
                "PLINE", "0,0", "4,0", "5,2", "0,2", "C", "123RectangleAlgorithmTest", "36");
            // Only the 4×2 rectangle gets hoehe 2 and bre 4; the outline with its corner moved to
            // (5,2) reports NO and zeros.
            Assert.Contains("Rectangle: YES\nhoehe: 2.00 bre: 4.00", output);
            Assert.Contains("Rectangle: NO\nhoehe: 0.00 bre: 0.00", output);
        }
    }
}
