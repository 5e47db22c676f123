/*
 * Replaces attribute values with plain DBText copies for one picked block reference, or for every
 * reference of the same block name. The user picks a reference and then answers Ja or Nein. Inside
 * one committed transaction, each target reference gets a new DBText per attribute, copying its
 * text, position, layer, color and height. The attribute's text is then emptied.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Commands
{
    internal class BlockExplode
    {
        internal static void StartSelectedBlock(Document doc)
        {
            var ed = doc.Editor;
            Database db = doc.Database;
            var opt = new PromptEntityOptions("Select BlockReference: ");
            opt.SetRejectMessage("Not a BlockReference!");
            opt.AddAllowedClass(typeof(BlockReference), true);
            opt.AllowNone = false;
            PromptEntityResult pr = ed.GetEntity(opt);

            if (pr.Status == PromptStatus.OK)
            {
                // This first transaction only reads the block name, which is used in the prompt
                // and to find all references when Ja is chosen.
                string blockName = "";
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockReference bref = tr.GetObject(pr.ObjectId, OpenMode.ForRead) as BlockReference;
                    blockName = bref.Name;
                }

                bool applyInDrawing = false;

                var keywordOptions = new PromptKeywordOptions("Apply to all <" + blockName + "> blocks in the drawing?");
                keywordOptions.Keywords.Add("Ja");
                keywordOptions.Keywords.Add("Nein");
                // Pressing Enter takes the default Nein, so only the picked reference is
                // converted.
                keywordOptions.Keywords.Default = "Nein";
                keywordOptions.AllowArbitraryInput = false;

                var keywordresult = ed.GetKeywords(keywordOptions);
                if (keywordresult.Status == PromptStatus.OK)
                {
                    applyInDrawing = keywordresult.StringResult == "Ja";

                    var blocksToExplode = new List<ObjectId>();
                    using (var tw = doc.StartTransaction(false))
                    {
                        // Model space is switched to write mode before the loop creates entities.
                        tw.MS.UpgradeOpen();
                        if (applyInDrawing)
                            blocksToExplode.AddRange(tw.GetAllBlocksForName(blockName));
                        else
                            blocksToExplode.Add(pr.ObjectId);


                        foreach (var id in blocksToExplode)
                        {
                            // Each reference is opened for write in the same transaction, and a
                            // fresh TransactionData wraps it on each pass.
                            var br = tw.GetObjectWrite<BlockReference>(id);
                            ConvertBlockText(new TransactionData(tw), br);
                        }

                        tw.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// With RemoveAttributes false, the attribute keeps its value, so the new text and the
        /// attribute show the same string.
        /// </summary>
        static void ConvertBlockText(TransactionData data, BlockReference br, bool RemoveAttributes = true)
        {
            var entities = data.Tr.GetBlockDefinitionEntities(br);
            Vector3d blockvector = br.Position.GetAsVector();
            foreach (ObjectId oid in br.AttributeCollection)
            {
                AttributeReference attribute = data.Tr.GetObject(oid, OpenMode.ForWrite) as AttributeReference;
                // The as-cast skips any entry in the attribute collection that is not an
                // AttributeReference.
                if (attribute != null)
                {
                    var newText = data.Tr.CreateEntity<DBText>(data.Btr);
                    newText.TextString = attribute.TextString;
                    newText.Position = attribute.Position;
                    newText.Layer = attribute.Layer;
                    newText.Color = attribute.Color;
                    newText.Height = attribute.Height;

                    if(RemoveAttributes)
                    {
                        // The attribute is emptied rather than erased, so it stays on the
                        // reference with an empty value.
                        attribute.TextString = "";
                    }
                }
            }


        }
    }
}
