/*
 * Tests the block tools commands in the CAD host. Session, from CadPluginTests, runs the given
 * input lines; its optional callback receives the database, and Listed picks the LIST lines out of
 * the output. TwoShafts inserts two AW_Schacht blocks, whose handles are 3E and 46. Attributes
 * reads a block's attribute references by handle inside a read-only transaction. The tests cover
 * export with chosen columns and decimals, hiding, rounding and reordering attributes, editing and
 * find/replace, and rotation aligned to a line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class BlockToolsTests
    {
        // Two shafts: S1 at (10,10) and S2 at (20,10) turned by 90°, with a cover height and a depth.
        static readonly string[] TwoShafts = { "INSERT", "AW_Schacht", "10,10", "", "", "S1", "100.5", "", "", "", "", "",
            "INSERT", "AW_Schacht", "20,10", "", "90", "S2", "101.256", "", "2", "", "", "" };

        /// <summary>
        /// The handle is the hex number LIST shows, such as 0x3E; attributes come back in the
        /// block's collection order.
        /// </summary>
        static AttributeReference[] Attributes(Database db, long handle)
        {
            using var tr = db.TransactionManager.StartTransaction();
            var br = (BlockReference)tr.GetObject(db.GetObjectId(false, new Handle(handle), 0), OpenMode.ForRead);
            return br.AttributeCollection.Cast<ObjectId>().Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).ToArray();
        }

        [Fact]
        public void BlockExportWritesAllReferencesWithTheChosenColumnsAndDecimals()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            var output = Session(TwoShafts.Concat(new[] { "INSERT", "AW_Schacht", "30,10", "", "", "S3", "99", "", "", "", "", "",
                "123BlockExport", "3E", "", "numericUpDownDecimals=1", "textBoxSeparator=;", "dataGridViewColumns=2,Export,False",
                "dataGridViewColumns=3,Spalte", "buttonMoveDown", "", file }).ToArray());
            // All three references are exported, though only 3E is picked.
            Assert.Contains("AW_Schacht : 3 BlockReferences", output);
            // Before the settings change, values are written with two decimals.
            Assert.Contains("10.00,10.00,0.00,AW_Schacht,S1,100.50,,,,,", output);
            // The picked reference is a row too; z left out, Name after BEZEICHNUNG; an empty depth is padded.
            Assert.Equal("10.0;10.0;S1;AW_Schacht;100.5;; ;;;\r\n20.0;10.0;S2;AW_Schacht;101.3;;2;;;\r\n30.0;10.0;S3;AW_Schacht;   99;; ;;;\r\n", File.ReadAllText(file));
        }

        [Fact]
        public void BlockAttributeManagerHidesRoundsAndReordersOnTheSelection()
        {
            var states = new System.Collections.Generic.List<AttributeReference[]>();
            // The callback keeps the attribute states of both blocks.
            var output = Session(db => { states.Add(Attributes(db, 0x3E)); states.Add(Attributes(db, 0x46)); },
                TwoShafts.Concat(new[] { "123BlockAttributeManager", "3E 46", "dataGridView=0,ColumnVisible,False",
                "dataGridView=1,ColumnDecimals,0.0", "dataGridView=2,ColumnName", "buttonMoveUp", "buttonApplyToSelection", "@" }).ToArray());
            // DECKELHOEHE is visible with format 0.0, and SOHLHOEHE is visible with "-".
            Assert.Contains("DECKELHOEHE|True|0.0; SOHLHOEHE|True|-", output);
            var (s1, s2) = (states[0], states[1]);
            // Attribute 0 is hidden in both blocks, and attribute 1 of S2 stays visible.
            Assert.True(s1[0].Invisible && s2[0].Invisible && !s2[1].Invisible);
            // Format 0.0 rounds 101.256 to 101.3.
            Assert.Equal(new[] { "100.5", "101.3" }, new[] { s1[1].TextString, s2[1].TextString });
            // SOHLHOEHE (drawn 0.6 below DECKELHOEHE) and DECKELHOEHE swap places, in the turned block too.
            Assert.Equal(new[] { "(11.5,9.4,0)", "(11.5,8.8,0)", "(20.6,11.5,0)", "(21.2,11.5,0)" },
                new[] { s1[2].Position, s1[1].Position, s2[2].Position, s2[1].Position }.Select(p => p.ToString()));
        }

        [Fact]
        public void AttrEditsCellsAndReplacesTextInAllAttributes()
        {
            // Only row 0's TIEFE is set to 7.5; the replacement turns S into SCH in every
            // attribute.
            var listed = Listed(Session(TwoShafts.Concat(new[] { "123Attr", "3E 46", "dataGridViewAttributes=0,TIEFE,7.5",
                "buttonReplace", "textBoxFind=S", "textBoxReplace=SCH", "", "", "LIST", "" }).ToArray()));
            Assert.Equal(new[] {
                "3E INSERT layer 0: INSERT AW_Schacht at (10,10,0), rotation 0°, scale 1, attributes BEZEICHNUNG=SCH1 DECKELHOEHE=100.5 SOHLHOEHE= TIEFE=7.5 E= A= DURCHMESSER=",
                "46 INSERT layer 0: INSERT AW_Schacht at (20,10,0), rotation 90°, scale 1, attributes BEZEICHNUNG=SCH2 DECKELHOEHE=101.256 SOHLHOEHE= TIEFE=2 E= A= DURCHMESSER=" }, listed);
        }

        static void RunOnThread(ThreadStart start)
        {
            // Join blocks until the work is done, so the callback returns only after it.
            var thread = new Thread(start);
            thread.Start();
            thread.Join();
        }

        [Fact]
        public void BlockRotationTurnsTheBlockToTheAngleAlignedToALine()
        {
            // The WPF window does not run under Mono: its view model drives the rotation as the window would,
            // on a thread of its own (its polling loop would keep the command line busy).
            var output = Session(db => RunOnThread(() =>
            {
                var type = typeof(global::CadPlugin.BlockRotations.BlockRotateViewModel);
                // The constructor is not public, so it is reached by reflection with the document
                // and the block at handle 3E.
                var model = (global::CadPlugin.BlockRotations.BlockRotateViewModel)Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new object[] { Application.DocumentManager.MdiActiveDocument, db.GetObjectId(false, new Handle(0x3E), 0) }, null);
                model.SelectAlignmentEntity();
                model.IsAlignedTo = true;
                model.AngleDeg = 15;
                // 300 ms pass before the private mgr field is disposed.
                Thread.Sleep(300);
                ((IDisposable)type.GetField("mgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model)).Dispose();
            }), new[] { "INSERT", "AW_Schacht", "10,10", "", "", "S1", "", "", "", "", "", "", "LINE", "10,10", "20,20", "", "@", "46", "LIST", "" });
            // The line from (10,10) to (20,20) lies at 45°, plus 15 gives 60°.
            Assert.Contains(Listed(output), l => l.StartsWith("3E INSERT layer 0: INSERT AW_Schacht at (10,10,0), rotation 60°"));
        }
    }
}
