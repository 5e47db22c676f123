/*
 * Writes a drawing whose model space holds a circle and two attribute definitions to a random temp
 * folder. It then has BlockManagerBCAD open that drawing and checks three things: the tags come
 * back in insertion order, the block is stored with its full path, and ClearBlocks empties the
 * lookup by file name.
 */
using System.Collections.Generic;
using System.IO;
using MyBlocks;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests.MyBlocks
{
    public class BlockManagerTests
    {
        [Fact]
        public void OpenBlockListsTheAttributeTagsOfABlockDrawing()
        {
            // The trailing separator matters because the test joins folder and file by plain
            // concatenation and expects FullBlockPath to equal that same string.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            var db = new Database(true, true);
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                // The circle is not an attribute definition, so the expected tag list holds only
                // NAME and DEPTH.
                foreach (var e in new Entity[] { new Circle(Point3d.Origin, Vector3d.ZAxis, 1), new AttributeDefinition { Tag = "NAME" }, new AttributeDefinition { Tag = "DEPTH" } })
                {
                    ms.AppendEntity(e);
                    // The new entities are registered with the transaction so the commit writes
                    // them into the database before SaveAs.
                    tr.AddNewlyCreatedDBObject(e, true);
                }
                tr.Commit();
            }
            db.SaveAs(dir + "Shaft.dwg", DwgVersion.Current);

            var manager = new BlockManagerBCAD();
            var layers = new List<string>();
            var tags = new List<string>();
            // Both lists are passed by ref, and the manager fills tags.
            Assert.True(manager.OpenBlock(dir, "Shaft.dwg", ref layers, ref tags));
            Assert.Equal(new[] { "NAME", "DEPTH" }, tags);
            Assert.Equal(dir + "Shaft.dwg", ((SingleBlockBCAD)manager.GetSingleBlock("Shaft.dwg")).FullBlockPath);
            manager.ClearBlocks();
            // After clearing, the lookup throws KeyNotFoundException, as a dictionary indexer does
            // for a missing key.
            Assert.Throws<KeyNotFoundException>(() => manager.GetSingleBlock("Shaft.dwg"));
        }
    }
}
