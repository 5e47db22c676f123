/*
 * Draws a pipe in plan as a wide filled band along its axis, with a thin outline on each side
 * offset by half the diameter, and then hands labels and arrow to the single-line helper. DrawPipe
 * reads the colour, linetype and layer, and CreatePipeLineWithSettings builds the three polylines
 * from the pipe's points. The first returned entity is the only one registered as the main entity.
 * Damages go through the shared damage filter, which is cleared, refilled with this pipe's damages
 * and then passed to the base damage drawing.
 */
using System.Collections.Generic;
using System.Linq;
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
    internal class PipeDoubleLineFillDrawer : PipeDrawerNonVisual
    {
        public PipeDoubleLineFillDrawer(TransactionData data,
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
            // The filter is an instance member shared across calls, so it is reset first so that
            // only this pipe's damages are fed in.
            DamageFilter.Clear();
            foreach (var d in pipe.GetDamagesCollection())
                DamageFilter.AddDamages(d, d);

            var fData = DamageFilter.GetFilteredData();
            DrawPipeDamages(pipe, fData);
        }

        protected override IEnumerable<Entity> CreatePipeLineWithSettings(Pipe pipe, string linetype, Teigha.Colors.Color c, string layerName = null)
        {
            var pts = pipe.GetAllPoints().ToArray();
            // Only X and Y are kept, so elevation is dropped. With a diameter of 0.3 the two
            // outlines are offset by -0.15 and +0.15, which places them one diameter apart.
            var oPts1 = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Point2d(x.X, x.Y)).ToList(), -pipe.Diameter / 2.0);
            var oPts2 = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Point2d(x.X, x.Y)).ToList(), 1 * pipe.Diameter / 2.0);

            var plFill = Tr.Tr.CreateEntity<Polyline>(Tr.Btr);

            for (int i = 0; i < pts.Length; i++)
            {
                // Start and end width both equal the diameter and the bulge is 0, so the fill is a
                // straight-segment band exactly as wide as the gap between the outlines.
                plFill.AddVertexAt(i, pts[i].GetAs2d().ToCADPoint(), 0, pipe.Diameter, pipe.Diameter);
            }

            plFill.Color = c;
            plFill.Linetype = linetype;

            // Zero width makes the outlines hairlines.
            var plCons = 0.0;
            var opl1 = Tr.Tr.CreateEntity<Polyline>(Tr.Btr);
            var opl2 = Tr.Tr.CreateEntity<Polyline>(Tr.Btr);

            // oPts1 and oPts2 are indexed with the counter of pts, so each offset list must hold
            // at least as many points as the pipe has.
            for (int i = 0; i < pts.Length; i++)
            {
                opl1.AddVertexAt(i, oPts1[i], 0, plCons, plCons);
                opl2.AddVertexAt(i, oPts2[i], 0, plCons, plCons);
            }

            opl1.Linetype = linetype;
            opl2.Linetype = linetype;

            opl1.Layer = layerName;
            opl2.Layer = layerName;
            plFill.Layer = layerName;

            // The order matters, because DrawPipe marks only the first entity (opl1) as the main
            // entity.
            return new List<Entity>()
            {
                opl1,
                opl2,
                plFill
            };
        }

        public override void DrawPipe(Pipe pipe)
        {
            // An incomplete pipe produces nothing here, and that includes labels and arrow.
            if (!pipe.IsPipeComplete) return;
            var color = ColorManager.ObjectColor.GetObjectColor();
            var linetype = PipeLinetypeManager.GetLinetype();
            var layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, false);

            var entities = CreatePipeLineWithSettings(pipe, linetype, color, layerName);
            // The flag is true for the first entity only and is cleared after it is registered.
            bool mainEntity = true;
            foreach(var e in entities)
            {
                CreatedEntities.AddPipeEntity(e, mainEntity);
                mainEntity = false;
            }

            // In both shown implementations, DrawPipeWithLabelOffset passes the pipe diameter to
            // the label drawer, so the labels are spaced for the wide band.
            singleLineDrawer.DrawPipeWithLabelOffset(pipe);
        }
    }
}
