/*
 * Drives the block-attribute plug-in through typed host sessions. Entities are drawn, an
 * AW_Schacht block is inserted with attribute answers, and BLOCKELEMENTS attaches helper elements
 * such as a frame, leader or hatch. The result is checked through LIST output or by reading the
 * drawing. Helpers gathers the model-space entities on layers starting with "0_Rahmen". The
 * WELBEBEX_BLOCKS dictionary in the named objects dictionary is read for its entry count: one
 * after attaching to one block, none once that block is erased.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using BlocksAttributes;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests.BlocksAttributes
{
    [Collection("CadHost")]
    public class BlockElementsTests
    {
        /// <summary>Runs a typed session of the command line with the plug-in loaded; returns what it printed.</summary>
        static string Session(params string[] lines)
        {
            // The caller queues QUIT itself; null is returned once the lines run out.
            var input = new Queue<string>(lines);
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(AttributePlugin).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            return output.ToString();
        }

        /// <summary>
        /// Keeps only LIST's entity lines, which contain " layer ".
        /// </summary>
        static IEnumerable<string> List(string output) => output.Split('\n').Where(l => l.Contains(" layer "));

        [Fact]
        public void TypedSessionDrawsListsAndAttachesAFrameToABlock()
        {
            // BLOCKELEMENTS is first given handle 35, which the listing shows is the line, so it
            // is refused with "Select a block reference."; handle 40 is the inserted block.
            var output = Session(
                "LINE", "0,0", "10,0", "",
                "PLINE", "0,0", "5,5", "10,0", "C",
                "INSERT", "AW_Schacht", "10,10", "", "", "S1", "100.5", "", "", "", "", "",
                "BLOCKELEMENTS", "35", "40", "Box=True", "Leader=yes", "",
                "BLOCKELEMENTSDELETE", "*",
                "LIST", "",
                "QUIT");
            Assert.Contains("Select a block reference.", output);
            // The "*" answer ends BLOCKELEMENTSDELETE straight away: the next prompt is LIST, and
            // the frame and leader are still listed.
            Assert.Contains("Select block: *\nCommand: LIST", output.Replace("\r", ""));
            var listed = List(output).ToList();
            // Five entity lines: the line, the polyline, the insert, the frame and the leader.
            Assert.Equal(5, listed.Count);
            Assert.Contains("35 LINE layer 0: LINE from (0,0,0) to (10,0,0), length 10", listed);
            // Length 24.1421 is the base of 10 plus two sides of √50 ≈ 7.0711 each.
            Assert.Contains("36 LWPOLYLINE layer 0: LWPOLYLINE closed, elevation 0, length 24.1421, vertices (0,0) (5,5) (10,0)", listed);
            Assert.Contains(listed, l => l.StartsWith("40 INSERT layer 0: INSERT AW_Schacht at (10,10,0)") && l.EndsWith("BEZEICHNUNG=S1 DECKELHOEHE=100.5 SOHLHOEHE= TIEFE= E= A= DURCHMESSER="));
            // Frame around the two filled attributes (0.8 × 0.5 per character, padding half a text height).
            Assert.Contains(listed, l => l.Contains("LWPOLYLINE layer 0_Rahmen: LWPOLYLINE closed, elevation 0, length 8.2, vertices (11.25,9.15) (13.75,9.15) (13.75,10.75) (11.25,10.75)"));
            // The frame above has length 8.2 = 2 × (2.5 + 1.6) from its vertices; the leader lies
            // on the same layer but is open.
            Assert.Contains(listed, l => l.Contains("layer 0_Rahmen: LWPOLYLINE open"));
        }

        [Fact]
        public void HelpersFollowAMovedBlockAndGoWithAnErasedOne()
        {
            Session("INSERT", "AW_Schacht", "0,0", "", "", "S1", "", "", "", "", "", "",
                "BLOCKELEMENTS", "3E", "Box=True", "Hatch=True", "", "QUIT");
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            // The handle typed as 3E above is looked up without creating an id when it is not
            // found.
            ObjectId blockId = db.GetObjectId(false, new Handle(0x3E), 0);
            Extents3d Box()
            {
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var boxes = Helpers(tr).OfType<Polyline>().ToList();
                    // Exactly one polyline must be among the helpers, or Single throws; a hatch
                    // helper is skipped by the type filter.
                    return boxes.Single().GeometricExtents;
                }
            }
            var before = Box();
            using (var tr = db.TransactionManager.StartTransaction())
            {
                ((Entity)tr.GetObject(blockId, OpenMode.ForWrite)).TransformBy(Matrix3d.Displacement(new Vector3d(5, 2, 0)));
                tr.Commit();
            }
            // The reference is moved in a plain transaction, so the MOVE command event is raised
            // by hand for the plug-in to react to.
            doc.RaiseCommand("MOVE", 1);
            // The frame's lower corner moves by the same (5, 2).
            Assert.Equal(before.MinPoint.Add(new Vector3d(5, 2, 0)), Box().MinPoint);

            using (var tr = db.TransactionManager.StartTransaction())
            {
                tr.GetObject(blockId, OpenMode.ForWrite).Erase();
                tr.Commit();
            }
            // ERASE is raised after the erase in the same way; after it, both the helpers and the
            // dictionary entry must be gone.
            doc.RaiseCommand("ERASE", 1);
            using (var tr = db.TransactionManager.StartTransaction())
            {
                Assert.Empty(Helpers(tr));
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                Assert.Equal(0, ((DBDictionary)tr.GetObject(nod.GetAt("WELBEBEX_BLOCKS"), OpenMode.ForRead)).Count);
            }
        }

        [Fact]
        public void LeaderOfABlockWithOnlyEmptyAttributesIsAttachedWithoutError()
        {
            // Every attribute answer is empty; attaching a leader must still print no "Error in"
            // and record one block in the dictionary.
            var output = Session("INSERT", "AW_Schacht", "0,0", "", "", "", "", "", "", "", "", "",
                "BLOCKELEMENTS", "3E", "Leader=yes", "", "QUIT");
            Assert.DoesNotContain("Error in", output);
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                Assert.Equal(1, ((DBDictionary)tr.GetObject(nod.GetAt("WELBEBEX_BLOCKS"), OpenMode.ForRead)).Count);
            }
        }

        static IEnumerable<Entity> Helpers(Transaction tr)
        {
            var db = tr.TransactionManager.Database;
            var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead);
            // ToList reads every entity while the transaction is still open; the layer test is a
            // prefix match.
            return ms.Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).Where(e => e.Layer.StartsWith("0_Rahmen")).ToList();
        }
    }
}
