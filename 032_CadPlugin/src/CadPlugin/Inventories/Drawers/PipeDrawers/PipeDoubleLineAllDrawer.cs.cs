/*
 * Draws a complete pipe as three polylines: a centre polyline whose start and end width both equal
 * the pipe diameter, so it shows as a band, and two thin edge polylines offset half the diameter
 * to either side. DrawPipe collects colour, linetype and main data layer, passes them to
 * CreatePipeLineWithSettings and registers the returned entities. DrawDamages fills the damage
 * filter with the pipe's stations and draws what the filter keeps. Offset points are built from X
 * and Y only, so the edge lines carry no height.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers;
using CadPlugin.Inventories.Pipes;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity = Teigha.DatabaseServices.Entity;
using Teigha.DatabaseServices;
using CADColor = Teigha.Colors.Color;
using CADPolyline = Teigha.DatabaseServices.Polyline;
using Teigha.Geometry;
using Teigha.Runtime;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.Damages;
using MyUtilities.Geometry;
using MyLog;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeDoubleLineAllDrawer : PipeDrawerNonVisual
    {
        public PipeDoubleLineAllDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype ,DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d)
            : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {
        }

        public override void DrawDamages(Pipe pipe)
        {
            // The same filter object is refilled for every pipe, so it is reset before this pipe's
            // stations are added.
            DamageFilter.Clear();

            foreach (var station in pipe.GetDamagesCollection())
                DamageFilter.AddDamages(station, station);

            var dmgs = DamageFilter.GetFilteredData();

            DrawPipeDamages(pipe, dmgs);
        }

        /// <summary>
        /// Returns the two edge lines first and the centre band last; DrawPipe depends on this
        /// order. Also draws the pipe label through singleLineDrawer as a side effect.
        /// </summary>
        protected override IEnumerable<Entity> CreatePipeLineWithSettings(Pipe pipe, string linetype, CADColor c, string? layerName = null)
        {
            var pts = pipe.GetAllPoints().ToArray();

            // Example: diameter 0.3 gives offsets of -0.15 and +0.15, so the edge lines lie 0.3
            // apart, one on each side of the axis.
            var newPtsL = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Teigha.Geometry.Point2d(x.X, x.Y)).ToList(), -pipe.Diameter / 2);
            var newPtsR = CADCommonHelper.CreateOffsetPoints(pts.Select(x => new Teigha.Geometry.Point2d(x.X, x.Y)).ToList(), pipe.Diameter / 2);

            // Edge lines get only as many vertices as both offset lists supply. Example: 5 axis
            // points and 4 left offsets give offsetCount 4, so both edge lines get 4 vertices and
            // stay paired while the error is logged.
            int offsetCount = pts.Length;

            if (pts.Length != newPtsL.Count)
            {
                MyTraceSource.Error($"Pipe {pipe.Abwasser.Objektbezeichnung} left points missmatch {pts.Length}/{newPtsL.Count}");
                offsetCount = Math.Min(offsetCount, newPtsL.Count);
            }

            if (pts.Length != newPtsR.Count)
            {
                MyTraceSource.Error($"Pipe {pipe.Abwasser.Objektbezeichnung} right points missmatch {pts.Length}/{newPtsR.Count}");
                offsetCount = Math.Min(offsetCount, newPtsR.Count);
            }


            var polA = Tr.Tr.CreateEntity<CADPolyline>(Tr.Btr);

            for (int i = 0; i < pts.Length; i++)
            {
                polA.AddVertexAt(i, CADGraphicsConverter.ToCADPoint(pts[i].GetAs2d()), 0, pipe.Diameter, pipe.Diameter);

            }

            polA.Color = c;
            polA.Linetype = linetype;


            var polB = Tr.Tr.CreateEntity<CADPolyline>(Tr.Btr);
            var polC = Tr.Tr.CreateEntity<CADPolyline>(Tr.Btr);

            // Fixed width for both edge lines, independent of pipe size.
            var dia = 0.05;

            for (int i = 0; i < offsetCount; i++)
            {
                polB.AddVertexAt(i, newPtsL[i], 0, dia, dia);
                polC.AddVertexAt(i, newPtsR[i], 0, dia, dia);
            }

            polB.Linetype = linetype;
            polC.Linetype = linetype;



            singleLineDrawer.DrawPipeWithLabelOffset(pipe);


            polB.Layer=layerName;
            polC.Layer=layerName;
            polA.Layer = layerName;


            return new[] { polB, polC, polA };
        
         }

        public override void DrawPipe(Pipe pipe)
        {
            if (!pipe.IsPipeComplete)
                return;

            var color = ColorManager.ObjectColor.GetObjectColor();

            var linetype = PipeLinetypeManager.GetLinetype();

            string layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser);

            var ents = CreatePipeLineWithSettings(pipe, linetype, color,layerName);

            // Only the first entity, the left edge line, is registered with true; all later ones
            // pass false.
            bool first = true;

            foreach (var e in ents)
            {
                CreatedEntities.AddPipeEntity(e, first);

                first = false;
            }


        }
    }


}
