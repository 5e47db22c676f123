/*
 * Tests the 123ASCII import from start to finish. A small coordinate text file is written to a
 * fresh folder, loaded and split into columns through _123ASCIIController, and the result is
 * checked against masks, line connections, format files and manual column cuts. MakeMask builds a
 * mask in code, together with a block drawing from MakeBlock, and saves it as XML. Drive runs the
 * real dialogs: a WinForms timer finds the top visible form, fills one field and presses one
 * button per step. Tests that go through Program share its static fields (ASCIIController,
 * MyManager, Layers, MyMaskController, LineTypes), so each test sets the ones it needs before
 * showing a dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _123ASCII;
using _123ASCII.ASCII;
using _123ASCII.Models;
using _123ASCII.Models.LoadSave;
using _123ASCII.Views.ManualColumnModels;
using MyBlocks;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests.Ascii
{
    public class AsciiTests
    {
        // Rows 0, 1, 6 are comments, row 5 is blank; columns: number, X, Y, Z, code, connection.
        const string Coordinates = "# Aufnahme 12.2026\n# Nr X Y Z Code Verbindung\n1 100.0 200.0 10.50 KANTE +\n2 110.0 200.0 10.63 KANTE +\n" +
            "3 120.0 205.0 10.7 KANTE -\n\n# Baeume\n4 130.0 210.0 11.28 BAUM\n5 140.0 215.0 11.2 BAUM 4\n";

        /// <summary>
        /// Ends in a directory separator, so callers append file names directly, as in dir +
        /// "points.txt".
        /// </summary>
        static string NewFolder() => Path.Combine(Installation.Make(), "work") + Path.DirectorySeparatorChar;

        /// <summary>A block drawing with the attribute definitions NR and H.</summary>
        static void MakeBlock(string file)
        {
            // A new drawing with two attribute definitions, NR and H, in model space. MakeMask
            // saves it as Marker.dwg, and the mask's attributes refer to those two tags.
            var db = new Database(true, true);
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                foreach (var tag in new[] { "NR", "H" })
                {
                    var att = new AttributeDefinition { Tag = tag };
                    ms.AppendEntity(att);
                    tr.AddNewlyCreatedDBObject(att, true);
                }
                tr.Commit();
            }
            db.SaveAs(file, DwgVersion.Current);
        }

        /// <summary>Grouped by the code column; each group its block, layer and attributes; lines on the groups' layers.</summary>
        static string MakeMask(string dir)
        {
            Directory.CreateDirectory(dir);
            MakeBlock(dir + "Marker.dwg");
            // Columns 1 to 3 hold X, Y and Z. Groups are built from the values in column 4, the
            // code column, so each code (KANTE, BAUM) becomes a group.
            var m = new MaskController { XCoordinate = 1, YCoordinate = 2, ZCoordinate = 3, BlockPath = dir };
            m.SetToBlock();
            m.SetNewMultipleGroups(new List<string> { "KANTE", "BAUM" }, 4);
            foreach (var g in new[] { ("KANTE", "Kanten", ""), ("BAUM", "Baeume", "B") })
            {
                m.SetCurrentGroup(m.Groups.FindIndex(x => x.GroupName == g.Item1));
                m.SaveCurrentGroup("Marker.dwg", g.Item2);
                // NR gets a per-group prefix ("B" only for BAUM). H reads column 3, the height,
                // rounded to one decimal place, which is why the first test expects the table cell
                // "11.3" for 11.28.
                m.SetAttributesToCurrentGroup(new List<MyAttribute> { new MyAttribute("NR") { Prefix = g.Item3 }, new MyAttribute("H") { Column = 3, DecimalPlaces = 1 } });
                m.LineConnectionSettings.GroupsLayers[g.Item1] = g.Item2;
            }
            // Column 0 gives each point its name and column 5 holds the connection marker: "+" and
            // "-" on the KANTE rows, and for point 5 the name of the point it joins.
            m.LineConnectionSettings.PointNameColumnIndex = 0;
            m.LineConnectionSettings.ConnectionPointColumnIndex = 5;
            m.LineConnectionSettings.DrawOnSingleLayer = false;
            MaskSave.SaveToFile(dir + "mask.xml", m, true);
            return dir + "mask.xml";
        }

        /// <summary>Shows a dialog; each step waits for its form on top, sets one field (text or list item) and presses a button (\"-\": none). Other forms (message boxes) are collected and closed.</summary>
        static T Drive<T>(Func<T> show, List<string> messages, params string[] steps)
        {
            // Each step is "Form|button" or "Form|button|field|value". It is split once here and
            // consumed in order, one step per timer tick at most.
            var queue = new Queue<string[]>(steps.Select(x => x.Split('|')));
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible open form is taken as the one on top. A tick with no form,
                    // or with no steps left, does nothing.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (form == null || queue.Count == 0) return;
                    var step = queue.Peek();
                    if (form.GetType().Name != step[0])
                    {
                        // A form that matches a later step is left alone until its turn. A form
                        // that matches no step, such as a message box, has its control texts
                        // recorded and is closed, so Assert.Empty(messages) fails whenever a
                        // dialog reports something.
                        if (!steps.Any(x => x.StartsWith(form.GetType().Name + "|"))) { messages.Add(string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text))); form.Close(); }
                        return;
                    }
                    queue.Dequeue();
                    // A ComboBox field is set through SelectedItem, so the value must equal one of
                    // its items exactly; any other control gets the value as Text.
                    if (step.Length > 2 && form.Controls.Find(step[2], true)[0] is ComboBox combo) combo.SelectedItem = step[3];
                    else if (step.Length > 2) form.Controls.Find(step[2], true)[0].Text = step[3];
                    // Clicked after the tick returns: the timer does not tick again while its handler runs.
                    // "!" ends the dialog: its buttons only hide it, which does not end a modal loop under Mono.
                    if (step[1] == "!") form.DialogResult = DialogResult.Cancel;
                    else if (step[1] != "-") form.BeginInvoke(((Button)form.Controls.Find(step[1], true)[0]).PerformClick);
                };
                timer.Start();
                // show() runs the dialog's modal loop on this thread; the WinForms timer's ticks
                // are handled inside that loop.
                return show();
            }
        }

        [Fact]
        public void CoordinateFileImportedWithMaskGivesPointsLinesAndBlocks()
        {
            string dir = NewFolder();
            string mask = MakeMask(dir);
            File.WriteAllText(dir + "points.txt", Coordinates);
            // Step 1 (WPF window) as its Apply runs: blank division, "#" comments.
            var ascii = new _123ASCIIController();
            ascii.LoadNewSourceFile(dir + "points.txt");
            // Fields are split on blanks, and lines starting with "#" are comments, which leaves
            // rows 0, 1 and 6 as comment rows.
            ascii.FormatSourceFile(new PatternColumnFormat(ColumnDivider.BlankSpace, "", "#", false));
            Program.ASCIIController = ascii;
            Program.MyManager = new BlockManagerBCAD();
            Program.Layers = new List<string> { "0" };
            FileHandler.Instance.SetLastUsedMaskFile(mask);
            var messages = new List<string>();
            // Step 2: Load opens the mask manager with the last mask, OK hands the mask over.
            Program.MyMaskController = Drive(MainWindow.ChooseMask, messages, "MainWindow|buttonLoad", "MaskManager|buttonOk");
            // Applies each attribute's decimal places to its column in the table. This is what
            // turns row 7's height into "11.3", while LineData keeps 11.28.
            ColumnDecimalRounding.ApplyDecimalPlaces(ascii, Program.MyMaskController);

            Assert.Empty(messages);
            var m = Program.MyMaskController;
            Assert.Equal(new[] { "KANTE:Kanten:Marker.dwg", "BAUM:Baeume:Marker.dwg" }, m.Groups.Select(g => g.GroupName + ":" + g.Layer + ":" + g.BlockName));
            Assert.Equal("B", m.GetGroup("BAUM").GetAttribute("NR").Prefix);
            Assert.Equal("Baeume", m.LineConnectionSettings.GroupsLayers["BAUM"]);
            // Line ends are table row indices. Points 1 to 3 sit in rows 2 to 4 and points 4 and 5
            // in rows 7 and 8. So "+" on rows 2 and 3 gives 2-3 and 3-4, "-" on row 4 ends the
            // chain, and "8-7 BAUM" joins point 5 to point 4, named in its connection column.
            Assert.Equal(new[] { "2-3 KANTE", "3-4 KANTE", "8-7 BAUM" }, ascii.LineData.GetAllLines().Select(l => $"{l.Point1Index}-{l.Point2Index} {l.GroupName}"));
            Assert.Equal(11.28, ascii.LineData[7].Z);
            // Row 6 is the "# Baeume" comment, so it has no point.
            Assert.Null(ascii.LineData[6]);
            Assert.Equal("11.3", ascii.GetTable()[7][3]);
            Assert.Equal(dir + "Marker.dwg", ((SingleBlockBCAD)Program.MyManager.GetSingleBlock("Marker.dwg")).FullBlockPath);
        }

        [Fact]
        public void NewLayerAndLineConnectionsAreSetInTheMaskManager()
        {
            string dir = NewFolder();
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "points.txt", Coordinates);
            var ascii = new _123ASCIIController();
            ascii.LoadNewSourceFile(dir + "points.txt");
            ascii.FormatSourceFile(new PatternColumnFormat(ColumnDivider.BlankSpace, "", "#", false));
            Program.LineTypes = new List<string> { "Continuous", "Dashed" };
            var mask = new MaskController();
            // Groups come from the code column (index 4), as in MakeMask, but without blocks,
            // layers or attributes.
            mask.SetNewMultipleGroups(ascii.GetGroupsOnColumn(4), 4);
            var messages = new List<string>();
            // Adds the layer "Linien" and closes the layer dialog. It then picks column 5 as the
            // connection column and "Linien" as the layer, ends the line dialog with "!", and
            // presses OK.
            var result = Drive(() => MaskManager.ShowMaskManager(new List<string> { "0" }, ascii, mask), messages,
                "MaskManager|buttonNewLayer", "LayerName|buttonAdd|textBoxLayerName|Linien", "LayerName|buttonClose",
                "MaskManager|buttonLineConnection", "LineConnectionDialog|-|comboBoxConnectionDefinitionColumn|Column 5",
                "LineConnectionDialog|!|comboBoxLayers|Linien", "MaskManager|buttonOk");

            Assert.Empty(messages);
            Assert.Same(mask, result);
            Assert.Equal("Linien", mask.LineConnectionSettings.Layer);
            Assert.Equal("Continuous", mask.LineConnectionSettings.Linetype);
            // BAUM was never given a layer in the dialogs, and the value asserted for it is "0",
            // the only layer passed in.
            Assert.Equal("0", mask.LineConnectionSettings.GroupsLayers["BAUM"]);
            Assert.Equal(new[] { "2-3 KANTE", "3-4 KANTE", "8-7 BAUM" }, ascii.LineData.GetAllLines().Select(l => $"{l.Point1Index}-{l.Point2Index} {l.GroupName}"));
        }

        [Fact]
        public void WrongConnectionColumnKeepsTheMaskManagerOpen()
        {
            string dir = NewFolder();
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "points.txt", Coordinates);
            var ascii = new _123ASCIIController();
            ascii.LoadNewSourceFile(dir + "points.txt");
            ascii.FormatSourceFile(new PatternColumnFormat(ColumnDivider.BlankSpace, "", "#", false));
            Program.LineTypes = new List<string> { "Continuous" };
            var mask = new MaskController();
            mask.SetNewMultipleGroups(ascii.GetGroupsOnColumn(4), 4);
            var messages = new List<string>();
            // The code column holds no connection markers: OK reports it and the editor stays open until cancelled.
            var result = Drive(() => MaskManager.ShowMaskManager(new List<string> { "0" }, ascii, mask), messages, "MaskManager|buttonLineConnection",
                "LineConnectionDialog|!|comboBoxConnectionDefinitionColumn|Column 4", "MaskManager|buttonOk", "MaskManager|buttonCancel");

            Assert.Null(result);
            Assert.Single(messages);
            Assert.Empty(ascii.LineData.GetAllLines());
        }

        [Fact]
        public void MaskSavedAndLoadedIsTheSame()
        {
            string dir = NewFolder();
            string file = MakeMask(dir);
            // Saves again a mask loaded from the file; the two XML texts must match character for
            // character.
            MaskSave.SaveToFile(dir + "again.xml", MaskLoad.LoadMask(file), true);
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(dir + "again.xml"));
            File.WriteAllText(dir + "bad.xml", "<maske/>");
            // A root element with none of the mask's content must make LoadMask throw XmlException
            // rather than return a mask.
            Assert.Throws<System.Xml.XmlException>(() => MaskLoad.LoadMask(dir + "bad.xml"));
        }

        [Fact]
        public void GsiFileGetsFixedColumnsDecimalPointsAndFormatFileKeepsThem()
        {
            string dir = NewFolder();
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "m.gsi", "110012345678\n110023456789\n");
            var content = new ProcessedFile { FileName = dir + "m.gsi", Data = "" };
            // Process fills content.Format, which is then used to split the file. The fixed
            // positions "0, 4, 6" cut "110023456789" into "1100", "23" and "456789".
            new SourceFileProcessor().Process(content);
            var ascii = new _123ASCIIController();
            ascii.LoadNewSourceFile(content.FileName);
            ascii.FormatSourceFile(new PatternColumnFormat(content.Format.Divider, content.Format.Value, "", false));
            // Three decimal places on the third column only: "456789" becomes "456.789", while the
            // first two columns are left as they are.
            ascii.InsertDecimalPoints(new[] { 0, 0, 3 });
            Assert.Equal(new[] { "1100", "23", "456.789" }, ascii.GetTable()[1]);

            // FormatSave shares its method with the WPF save dialog (not under Mono): a file as it writes it.
            File.WriteAllText(dir + "gsi.fmt", "{ \"Comment\": \"\", \"Divider\": 0, \"Value\": \"0, 4, 6\", \"DecimalPlaces\": [ 0, 0, 3 ] }");
            content.Format.DecimalPlaces = new[] { 0, 0, 3 };
            Assert.Equal(content.Format, new FormatLoad().Load(dir + "gsi.fmt"));
        }

        [Fact]
        public void CommentMarkersSeparatedByTwoSpacesLeaveDataRowsAsData()
        {
            var lines = new[] { "# Kopf", "1 100.0 200.0", "// Ende" };
            var table = new List<List<string>>();
            var formatter = new LinesFormatter();
            // Two spaces separate several comment markers, so "#  //" means "#" and "//", and the
            // single-space data row must not be split into markers.
            formatter.FormatSourceFile(new PatternColumnFormat(ColumnDivider.BlankSpace, "", "#  //", false), lines, ref table);
            Assert.Equal(new[] { true, false, true }, formatter.CommentsRowFlags);
            Assert.Equal("1 100.0 200.0", formatter.FindFirstValidRow("#  //", lines));
        }

        [Fact]
        public void FixedColumnPastTheLineEndTakesTheRestOnce()
        {
            var table = new List<List<string>>();
            // Positions 4 and 10 on the 7-character line "1100123": the first column is "1100",
            // and the second runs past the end and takes "123". The table row must have exactly
            // these two cells, with no empty third one.
            new LinesFormatter().FormatSourceFile(new PatternColumnFormat(ColumnDivider.CustomFormat, "4 10", "", false), new[] { "1100123" }, ref table);
            Assert.Equal(new[] { "1100", "123" }, table[0]);
        }

        [Fact]
        public void PointCoordinatesReadTheSameUnderAGermanCulture()
        {
            string dir = NewFolder();
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "points.txt", Coordinates);
            var ascii = new _123ASCIIController();
            ascii.LoadNewSourceFile(dir + "points.txt");
            ascii.FormatSourceFile(new PatternColumnFormat(ColumnDivider.BlankSpace, "", "#", false));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma. GetData must still read "130.0" as
            // 130, and the culture is restored in finally so that other tests on this thread are
            // not affected.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(LineConnectionDataCreator.GetData(ascii, new MaskController { XCoordinate = 1, YCoordinate = 2, ZCoordinate = 3 }, false));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            var p = ascii.LineData[7];
            Assert.Equal(new[] { 130.0, 210.0, 11.28 }, new[] { p.X, p.Y, p.Z });
        }

        [Fact]
        public void ManualColumnsCutTheSampleRow()
        {
            var model = new ManualColumnModel("1100 12");
            // Toggling the character at index 4, the space in "1100 12", adds a column start
            // there, so columns begin at 0 and 4. The second column keeps the space as " 12".
            model.Manager.ToggleColumn(model.Row.Characters.First(c => c.Index == 4));
            Assert.Equal(new[] { 0, 4 }, model.Manager.GetColumnIndexes());
            Assert.Equal(new[] { "1100", " 12" }, model.Manager.GetRowColumns());
        }
    }
}
