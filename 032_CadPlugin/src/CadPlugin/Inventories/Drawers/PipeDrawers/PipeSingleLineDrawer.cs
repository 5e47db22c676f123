/*
 * Draws a pipe as a single polyline through its points, followed by optional labels and a flow
 * arrow. It also serves as the label helper that the band and width drawers call. Both public
 * entry points funnel into the private DrawPipe(pipe, labelOffset), which differs only in whether
 * the label drawer receives the pipe diameter as an offset. The pipe line is registered as the
 * main entity, and the labels as non-main entities on the label layer.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.Drawers.Colors;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeSingleLineDrawer : PipeDrawerNonVisual
    {
        public PipeSingleLineDrawer(TransactionData data,
            SewageObjectColorManager pipeColor,
            PipeLinetype pipeLinetype,
            DamageTextDrawer dmgText,
            TextSizeDefinitions textDef,
            DamageDrawerFilter damageFilter,
            InventoryManager.CreatedCADEntities createdEntities,
            bool drawIn3d) :
            base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {

        }

        public override void DrawDamages(Pipe pipe)
        {
            DamageFilter.Clear();
            foreach (var d in pipe.GetDamagesCollection())
                DamageFilter.AddDamages(d, d);

            var fData = DamageFilter.GetFilteredData();
            DrawPipeDamages(pipe, fData);
        }

        /// <summary>
        /// This is an iterator, so CreateFromPoints only runs when the caller enumerates the
        /// result, which the foreach in DrawPipe does.
        /// </summary>
        protected override IEnumerable<Entity> CreatePipeLineWithSettings(Pipe pipe, string linetype, Teigha.Colors.Color c, string layerName)
        {
            var pts = pipe.GetAllPoints();
            var pl = CreateFromPoints(pts);
            // If no polyline could be built, the sequence is empty and no pipe entity is
            // registered.
            if (pl == null) yield break;

            pl.Linetype = linetype;
            pl.Color = c;
            pl.Layer = layerName;

            yield return pl;
        }

        private void DrawPipe(Pipe pipe, bool labelOffset)
        {
            // An incomplete pipe gets no line, no labels and no arrow.
            if (!pipe.IsPipeComplete) return;
            var linetype = PipeLinetypeManager.GetLinetype();
            var layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, false);
            var color = ColorManager.ObjectColor.GetObjectColor();

            var entities = CreatePipeLineWithSettings(pipe, linetype, color, layerName);

            foreach (var e in entities)
                CreatedEntities.AddPipeEntity(e, true);

            // The variable stays null when labels are off, and it is only enumerated inside the
            // branch.
            IEnumerable<Entity> labelEntity = null;
            if(DrawPipeLabel)
            {
                // The offset variant passes true and the pipe diameter, so the labels clear a
                // drawn width. The plain variant uses the label drawer's defaults.
                if (labelOffset) labelEntity = PipeLabelDrawer.DrawLabels(Tr, pipe, TextSize.PipeTextSize, true, pipe.Diameter);
                else labelEntity = PipeLabelDrawer.DrawLabels(Tr, pipe, TextSize.PipeTextSize);
                // Labels use the main data layer with the flag true, while the pipe line above
                // uses false.
                var labelLayer = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, true);

                foreach(var e in labelEntity)
                {
                    e.Layer = labelLayer;
                    CreatedEntities.AddPipeEntity(e, false);
                }
            }

            if (IsArrowDrawn)
                DrawArrow(pipe);
        }

        public override void DrawPipe(Pipe pipe) => DrawPipe(pipe, false);

        /// <summary>
        /// This is virtual so that PipeSingleLineDrawerNull can draw labels without drawing any
        /// line.
        /// </summary>
        public virtual void DrawPipeWithLabelOffset(Pipe pipe) => DrawPipe(pipe, true);
    }
}
