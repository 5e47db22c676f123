/*
 * Draws a complete pipe as two parallel lines offset half the diameter to either side of its axis,
 * keeping each point's Z, and then adds the pipe label. DrawPipe gathers colour, linetype and main
 * data layer, enumerates the lines from CreatePipeLineWithSettings and registers them. DrawDamages
 * fills the damage filter with the pipe's stations and draws the filtered result.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.Pipes;
using MyLog;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using CADColor = Teigha.Colors.Color;
using CADPolyline = Teigha.DatabaseServices.Polyline;
using Teigha.Geometry;
using Teigha.Runtime;
using TransactionData = CadPlugin.Common.TransactionData;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers.PipeDrawers;
using Entity = Teigha.DatabaseServices.Entity;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeDoubleLineDrawer : PipeDrawerNonVisual
    {
        public PipeDoubleLineDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype ,DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d)
            : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {
        }

        public override void DrawDamages(Pipe pipe)
        {
            // The filter is shared across pipes, so it is reset before this pipe's stations are
            // added.
            DamageFilter.Clear();

            foreach (var station in pipe.GetDamagesCollection())
                DamageFilter.AddDamages(station, station);

            var dmgs = DamageFilter.GetFilteredData();

            DrawPipeDamages(pipe, dmgs);
        }

        /// <summary>
        /// This is an iterator, so CreateFromPoints runs only while the caller enumerates the
        /// result. The foreach in DrawPipe is what actually creates both lines, left first.
        /// </summary>
        protected override IEnumerable<Teigha.DatabaseServices.Entity> CreatePipeLineWithSettings(Pipe pipe, string linetype, CADColor c, string? layerName = null)
        {
            var pts = pipe.GetAllPoints().ToArray();

            var newPtsL = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Teigha.Geometry.Point3d(x.X, x.Y, x.Z)).ToList(), -pipe.Diameter / 2);
            var newPtsR = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Teigha.Geometry.Point3d(x.X, x.Y, x.Z)).ToList(), pipe.Diameter / 2);


            // The offset CAD points are converted back to the geometry type CreateFromPoints
            // takes.
            Entity left = CreateFromPoints(newPtsL.Select(x => CADGraphicsConverter.FromCADPoint(x)));
            Entity right = CreateFromPoints(newPtsR.Select(x => CADGraphicsConverter.FromCADPoint(x)));

            left.Color = c;
            right.Color = c;
            left.Linetype = linetype;
            right.Linetype = linetype;

            left.Layer = layerName;
            right.Layer = layerName;

            yield return left;
            yield return right;
        }

        public override void DrawPipe(Pipe pipe)
        {
            if (!pipe.IsPipeComplete)
                return;

            var color = ColorManager.ObjectColor.GetObjectColor();

            var linetype = PipeLinetypeManager.GetLinetype();

            string layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser);

            var ents = CreatePipeLineWithSettings(pipe, linetype, color, layerName);

            // The left line is yielded first and is the only one registered with true.
            bool first = true;

            foreach (var e in ents)
            {
                CreatedEntities.AddPipeEntity(e, first);

                first = false;
            }

            // The label is drawn only after both lines have been enumerated and registered.
            singleLineDrawer.DrawPipeWithLabelOffset(pipe);
        }
    }
}
