/*
 * Draws one block reference for each positioned NAS node, carrying the node id, its precision and
 * a survey mark as block attributes, and adds it to the created-entities collection. DrawBlock
 * filters nodes, creates the node's layer once per drawer instance, finds a mark on the node or
 * its output nodes, and passes these to CreateSingleBlock. CreateSingleBlock loads the shared
 * block definition on first use, puts the entity on the node's layer and saves the node's NAS id
 * as XData. The transaction wrapper and both caches live as long as the instance.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using _draviTix.CADHelpers;
using _draviTix.Models.DrawingData;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Models.NAS.Models.NonDrawables.Core;
using BCom = CadPlugin.Common;
using System.Collections.Generic;

namespace _draviTix.Models.Drawing.Drawers
{
    /// <summary>
    /// Takes care of <see cref="IPrecision"/> interface logic drawing
    /// </summary>
    class PrecisionBlockDrawer
    {
        /// <summary>
        /// Every point uses this one definition, and only its attribute values differ per point.
        /// </summary>
        private const string BlockName = "NAS_Block";
        TransactionWrapper tw;
        /// <summary>
        /// Maps each requested block name to itself when loading succeeded, or to null when loading
        /// threw, so each name is attempted only once.
        /// </summary>
        private readonly Dictionary<string, string> blocks = new Dictionary<string, string>();

        /// <summary>
        /// Layer names this instance has already set up, so the layer setup runs once per layer and
        /// not once per node.
        /// </summary>
        private System.Collections.Generic.HashSet<string> loadedLayers = new();

        public PrecisionBlockDrawer(TransactionWrapper tw)
        {
            this.tw = tw;
        }

        /// <summary>
        /// For example, precision "X" gives "lagegenauigkeit_X".
        /// </summary>
        public static string GetBlockName(string precision) => $"lagegenauigkeit_{precision}";

        public void DrawBlock(NASItemNode node, DrawingData.CreatedEntitiesCollection created)
        {
            // Nodes without a point position are skipped silently, and nothing is added to
            // created.
            if (node is not IPunktkennungPosition kenn)
            {
                return;
            }

            var precisionNode = node as IPrecision;
            // This can return the node itself or a node found by walking its output nodes.
            var markNode = SearchVermarkung(node);

            // Position is nullable. Without a value no entity is created, although the mark search
            // above has already run.
            if (kenn.Position == null)
            {
                return;
            }

            //make sure we have needed layers loaded, if not load them
            string precLayer = node.Definition.LayerName;
            if (!loadedLayers.Contains(precLayer))
            {
                node.Definition.VerifyLayerExists(tw.Doc);
                loadedLayers.Add(precLayer);
            }

            // This is null when the node does not implement IPrecision, and null is then passed as
            // the attribute value.
            var precision = precisionNode?.Precision;
            Entity entityPrecision = null;
            // A missing or empty mark is written as "-" so the attribute is never blank.
            entityPrecision = CreateSingleBlock(node.Id, precision, string.IsNullOrEmpty(markNode?.Vermarkung_Marke) ? "-" : markNode.Vermarkung_Marke, kenn.Position.Value.ToCADPoint(), precLayer, node);

            created.Add(
                entityPrecision
                );
        }

        private void EnsureBlockLoaded(string blockName)
        { 
            if (!blocks.ContainsKey(blockName))
            {
                var loadedName = blockName;
                // A failed load is swallowed and cached as null. Callers continue to
                // CreateBlockReference either way.
                try
                {
                    CadPlugin.Common.CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, blockName);
                }
                catch (System.Exception)
                {
                    loadedName = null;
                }

                blocks[blockName] = loadedName;
            }
        }

        private Entity CreateSingleBlock(string pointId, string precision, string mark, Point3d position, string layer, NASItemNode item)
        {
            var result = BlockName; //we use single block with different attributes
            EnsureBlockLoaded(result);

            var block = BCom.CADBlockHelper.CreateBlockReference(tw, result, position.To2d(),
                new System.Collections.Generic.Dictionary<string, string>
                {
                    { "GML:ID", pointId },
                    { "LAGEGENAUIGKEIT", precision },
                    { "VERMARKUNG", mark },
                });

            // The entity's layer comes from the node definition, not from the block's own layer.
            block.Layer = layer;
            // Links the drawn entity back to its NAS node through XData.
            XDataHelper.SaveNASId(block, tw, item);

            return block;
        }

        private Entity CreateSeparateBlock(string precision, Point3d position, string layer, NASItemNode item)
        {
            var blockName = GetBlockName(precision);

            EnsureBlockLoaded(blockName);

            if (blockName == null)
            {
                var txt = tw.CreateEntity<MText>(layer);
                txt.TextHeight = 1;
                txt.Color = Color.FromColor(item.Definition.HatchColor);
                txt.Location = position;
                txt.Contents = $"Precision: {precision}";
                txt.Layer = layer;
                XDataHelper.SaveNASId(txt, tw, item);

                return txt;
            }
            var block = BCom.CADBlockHelper.CreateBlockReference(tw, blockName, position.To2d());

            block.Layer = layer;
            XDataHelper.SaveNASId(block, tw, item);

            return block;
        }

        /// <summary>
        /// Depth-first search that stops at the first non-empty mark, trying output nodes in
        /// enumeration order. It returns null when no mark is found.
        /// </summary>
        private NASItemNode SearchVermarkung(NASItemNode node)
        {
            if (!string.IsNullOrEmpty(node.Vermarkung_Marke))
            {
                return node;
            }

            foreach (var item in node.OutputNodes.Select(x => x.Value.Item1))
            {
                var fromOutputNode = SearchVermarkung(item);
                if (fromOutputNode != null)
                {
                    return fromOutputNode;
                }
            }

            return null;
        }
    }
}
