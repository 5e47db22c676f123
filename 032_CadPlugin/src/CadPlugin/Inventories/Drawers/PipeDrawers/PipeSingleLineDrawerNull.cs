/*
 * A single-line drawer variant that draws no pipe geometry and no damages, only labels and the
 * arrow. It is always constructed with drawIn3d false. Neither override checks IsPipeComplete, so
 * incomplete pipes still get their texts.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Pipes;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeSingleLineDrawerNull : PipeSingleLineDrawer
    {
        public PipeSingleLineDrawerNull(TransactionData data,
            SewageObjectColorManager pipeColor,
            PipeLinetype pipeLinetype,
            DamageTextDrawer dmgText,
            TextSizeDefinitions textDef,
            DamageDrawerFilter damageFilter,
            InventoryManager.CreatedCADEntities createdEntities) :
            base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, false)
        {

        }

        public override void DrawDamages(Pipe pipe)
        {
            //do not draw anything
        }

        public override void DrawPipe(Pipe pipe)
        {
            //this drawer does not draw a pipe line, only the texts
            var labelLayer = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, false);
            // No offset is passed, so the label drawer's default placement applies.
            var enutities = PipeLabelDrawer.DrawLabels(Tr, pipe, TextSize.PipeTextSize);
            foreach (var e in enutities)
            {
                e.Layer = labelLayer;
                CreatedEntities.AddPipeEntity(e, false);
            }

            if (IsArrowDrawn)
                DrawArrow(pipe);
        }

        public override void DrawPipeWithLabelOffset(Pipe pipe)
        {
            // This path does honour DrawPipeLabel. It uses the label layer (flag true) and offsets
            // the labels by the pipe diameter, as the base offset variant does.
            var labelLayer = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, true);
            if (DrawPipeLabel)
            {
                var entities = PipeLabelDrawer.DrawLabels(Tr, pipe, TextSize.PipeTextSize, true, pipe.Diameter);
                foreach (var e in entities)
                {
                    e.Layer = labelLayer;
                    CreatedEntities.AddPipeEntity(e, false);
                }
            }

            if (IsArrowDrawn)
                DrawArrow(pipe);
        }
    }
}
