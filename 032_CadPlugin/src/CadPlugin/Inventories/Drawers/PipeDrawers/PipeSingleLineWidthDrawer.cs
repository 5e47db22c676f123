/*
 * Draws a pipe as one polyline whose constant width equals the pipe diameter, giving a solid band
 * with no separate outlines. DrawPipe registers the band as the main entity and then calls the
 * single-line helper's plain DrawPipe for labels and arrow, so the labels are not offset by the
 * band width.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.Drawers.Colors;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeSingleLineWidthDrawer : PipeDrawerNonVisual
    {
        public PipeSingleLineWidthDrawer(TransactionData data,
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
        /// This is an iterator, so the polyline is created only when DrawPipe enumerates the
        /// result. Exactly one entity is yielded.
        /// </summary>
        protected override IEnumerable<Entity> CreatePipeLineWithSettings(Pipe pipe, string linetype, Teigha.Colors.Color c, string layerName = null)
        {
            var pts = pipe.GetAllPoints();
            // A polyline's width is centred on its vertices, so a diameter of 0.25 gives a band
            // reaching 0.125 to each side of the pipe axis.
            var width = pipe.Diameter;

            var pl = Tr.Tr.CreateEntity<Polyline>(Tr.Btr);
            int index = 0;
            // Each 3D point is reduced to 2D, and vertices are appended in order with bulge 0,
            // which gives straight segments.
            foreach (var pt in pts)
                pl.AddVertexAt(index++, pt.GetAs2d().ToCADPoint(), 0, width, width);

            pl.Linetype = linetype;
            pl.Color = c;
            pl.Layer = layerName;

            yield return pl;
        }

        public override void DrawPipe(Pipe pipe)
        {
            if (!pipe.IsPipeComplete) return;
            var linetype = PipeLinetypeManager.GetLinetype();
            var color = ColorManager.ObjectColor.GetObjectColor();
            var layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, false);

            var entities = CreatePipeLineWithSettings(pipe, linetype, color, layerName);

            foreach (var e in entities)
                CreatedEntities.AddPipeEntity(e, true);

            // The non-offset label call is used here, unlike the double-line drawer, which uses
            // DrawPipeWithLabelOffset.
            singleLineDrawer.DrawPipe(pipe);
        }
    }
}
