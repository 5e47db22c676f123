/*
 * Totals quantities from the drawing's block references, grouped by their position attribute.
 * Process opens a transaction, gathers the references of every block definition that defines the
 * position tag, and wraps each in a caching proxy. It groups the proxies by their position value.
 * For each requested position, it adds each matching block's parsed quantity to that position's
 * Quantity and increments its TotalObjects. The pass only reads, and the results accumulate on the
 * CadPositionData objects passed in. Because proxies cache attributes, each block's attributes are
 * read once even though both the position and the quantity tags are looked up.
 */
using CadPlugin.Common;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.PositionMaker.Models.CadInterface.AttributesReader
{
    class CadAttributesReader
    {
        public static readonly string AttributePosition = "POS-NR";
        public static readonly string AttributeQuantity = "QUANTITY";

        static IEnumerable<BlockReference> GetPositionBlocks(Transaction tr, Database db)
        {
            List<BlockReference> blocks = new List<BlockReference>();

            var blockDefinitions = CADBlockHelper.GetAllBlockDefinitions(tr, db);

            // Get the BlockReferences for each BlockDefinition that has the position attribute
            foreach (BlockTableRecord bd in blockDefinitions)
            {
                // Definitions that do not define the position tag are skipped, so their references
                // are never examined.
                if (!CADBlockHelper.DoesAttributeExist(tr, bd, AttributePosition)) continue;

                {
                    // The first argument asks for direct references only, not references nested
                    // inside other blocks.
                    foreach (ObjectId id in bd.GetBlockReferenceIds(true, false))
                    {
                        var br = tr.GetObjectRead<BlockReference>(id);
                        blocks.Add(br);
                    }
                    
                }
            }

            return blocks;
        }
        
        public static void Process(Document doc, IEnumerable<CadPositionData> positions)
        {
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                TransactionData td = new TransactionData(doc, tr);

                List<BlockReferenceProxy> cadBlocks = GetPositionBlocks(tr, doc.Database)
                    .Select(x => new BlockReferenceProxy(x, tr)).ToList();

                // Group block references by their position attribute
                Dictionary<string, List<BlockReferenceProxy>> grouped = new Dictionary<string, List<BlockReferenceProxy>>();
                foreach (BlockReferenceProxy br in cadBlocks)
                {
                    string position = br.GetAttributeValue(AttributePosition);
                    // References whose position attribute is missing or empty are left out of
                    // every group.
                    if (string.IsNullOrEmpty(position)) continue;

                    if (!grouped.ContainsKey(position))
                        grouped.Add(position, new List<BlockReferenceProxy>());

                    grouped[position].Add(br);
                }

                foreach (CadPositionData pos in positions)
                {
                    // A requested position with no matching blocks keeps its Quantity and
                    // TotalObjects unchanged.
                    if (!grouped.ContainsKey(pos.Position)) continue;

                    foreach (BlockReferenceProxy cr in grouped[pos.Position])
                    {
                        double quantity = 0;
                        // Each position must have its AttributeReader set. A block whose quantity
                        // is missing or unparsable adds nothing and is not counted. For example,
                        // three "A" blocks with quantities 2, 3.5 and blank add 5.5 to Quantity
                        // and 2 to TotalObjects.
                        if (!pos.AttributeReader.GetQuantity(cr, ref quantity)) continue;

                        pos.Quantity += quantity;
                        pos.TotalObjects++;
                    }
                }
            }
        }
    }
}
