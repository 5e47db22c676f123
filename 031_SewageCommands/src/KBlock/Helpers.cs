/*
 * Editor prompt wrappers and the block insertion routine used by the KBlock command. The prompt
 * methods return false on cancel and treat Enter as an accepted answer. CreateBlock places a block
 * reference in the current space and copies the definition's attributes onto it. It then sets the
 * name and height labels and returns the reference so callers can set its layer and other
 * attributes.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyLog;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands.KBlock
{
    class Helpers
    {
        /// <summary>
        /// Lets the user pick a 3D polyline. Pressing Enter is logged and still returns true, so
        /// the polyline is optional. Any other non-OK status returns false.
        /// </summary>
        public static bool GetPolyline3d(Document doc, string plType, string msg, ref ObjectId oid)
        {
            PromptEntityOptions options = new PromptEntityOptions(msg);
            options.SetRejectMessage("Not a poly 3d!");
            options.AddAllowedClass(typeof(Polyline3d), true);
            options.AllowNone = true;

            PromptEntityResult result = doc.Editor.GetEntity(options);
            if (result.Status == PromptStatus.None)
            {
                MyTraceSource.Information($"{plType} Polyline not selected");
            }
            else if (result.Status != PromptStatus.OK)
            {
                MyTraceSource.Information($"User canceled selection poly {plType} 3d");
                return false;
            }
            oid = result.ObjectId;
            return true;
        }
        /// <summary>
        /// Reads an integer; Enter returns true with the default 1 in val.
        /// </summary>
        public static bool GetInt(Document doc, string msg, ref int val)
        {
            PromptIntegerOptions options = new PromptIntegerOptions(msg);
            options.AllowArbitraryInput = false;
            options.AllowNone = true;
            options.DefaultValue = 1;

            PromptIntegerResult result = doc.Editor.GetInteger(options);
            if (result.Status == PromptStatus.None)
            {
                val = options.DefaultValue;
                return true;
            }
            if (result.Status != PromptStatus.OK) return false;
            val = result.Value;
            return true;
        }
        /// <summary>
        /// The reference goes into db.CurrentSpaceId, not always model space. Each
        /// AttributeDefinition in the block gets a matching AttributeReference positioned by the
        /// block transform. Without these, SetAttributeValue would have no attributes to write.
        /// </summary>
        public static BlockReference CreateBlock(Transaction tr, Database db, string name, Point3d center, ObjectId blockId)
        {
            try
            {
                var btr = new BlockReference(center, blockId);
                var ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                ms.AppendEntity(btr);

                tr.AddNewlyCreatedDBObject(btr, addToTransaction: true);

                var block = tr.GetObject(blockId, OpenMode.ForRead) as BlockTableRecord;
                if (block.HasAttributeDefinitions) { 
                    foreach (ObjectId attrId in block)
                    {
                        var obj = tr.GetObject(attrId, OpenMode.ForRead);
                        if (obj is AttributeDefinition)
                        {
                            var attDef = (AttributeDefinition)obj;
                            var tag = attDef.Tag;
                            var attRef = new AttributeReference();

                            btr.AttributeCollection.AppendAttribute(attRef);
                            tr.AddNewlyCreatedDBObject(attRef, true);

                            attRef.SetAttributeFromBlock(attDef, btr.BlockTransform);
                            attRef.Position = attDef.Position.TransformBy(btr.BlockTransform);
                        }
                    }
                }
                btr.SetAttributeValue(tr, "BEZEICHNUNG", name);
                // Height label example: Z 99.8 gives the height text from DoubleHelper followed by
                // " m".
                btr.SetAttributeValue(tr, "HOEHE", DoubleHelper.ToStringInvariant(center.Z, 2) + " m");
                return btr;
            }
            catch
            {
                var m = $"Problem with creating block ({name})";
                m = $"Blöcke wurden nicht erstellt! \n Probleme mit ({name})";
                MessageBox.Show(m, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Rethrows after the warning so the caller's transaction never reaches Commit.
                throw;
            }
        }
    }
}
