/*
 * Draws the damages recorded for a pipe into the current CAD transaction as curves and texts. The
 * entry point DrawPipeDamages scans the filtered stations for the highest damage class. It then
 * draws a full-length pipe line in that class's color, then the line damages, then the point
 * damages, and last the station texts. Each created entity is registered with CreatedEntities and
 * then put on a layer of the status-data layers that LayerManager returns for the pipe's Abwasser
 * value. CreateFromPoints turns the points of a pipe section into a Line or Polyline3d appended to
 * Tr.Btr.
 */
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.Drawers.PipeDrawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Pipes;
using Teigha.Colors;
using Teigha.DatabaseServices;
using MyUtilities.Geometry;
using CadPlugin.Common;
using CadPlugin.Inventories.Damages;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;

using Point3d = MyUtilities.Geometry.Point3d;

namespace CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers
{
    /// <summary>
    /// Subclasses supply the pipe line itself through CreatePipeLineWithSettings; the damage
    /// drawing here is shared.
    /// </summary>
    abstract class PipeDrawerNonVisual : CadPlugin.Inventories.Drawers.PipeDrawer
    { 
        public override bool DrawPipeLabel { get => true; }

        public PipeDrawerNonVisual(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, CadPlugin.Inventories.Drawers.DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d)
		   : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {
        }


        protected abstract IEnumerable<Entity> CreatePipeLineWithSettings(Pipes.Pipe pipe, string linetype, Color c, string layerName = null);

        #region Draw Damages

        protected void DrawPipeDamages(Pipe pipe, FilteredDrawingData filteredData)
        {           
            // Without stations nothing is drawn, not even the highest-class pipe line.
            if (filteredData.Stations.Count == 0) return;

            // The comparison below relies on the DamageClass enum order; when no station has
            // damages the class stays ClassNotSet and the pipe line gets that class's color.
            DamageClass damClass = DamageClass.ClassNotSet;

            if (filteredData.Stations.Count > 0)
            {
                foreach (var station in filteredData.Stations)
                {
                    if (station.Damages.Count == 0) continue;

                    foreach (var dam in station.Damages)
                        if (damClass < dam.DamageClass)
                            damClass = dam.DamageClass;
                }
            }

            DrawHighestPipeDamagePipe(pipe, damClass);
            
            // The two passes split damages by IsLineDamage, so each damage is handled once, line
            // damages before point damages.
            DrawPipeDamages(pipe, damClass, filteredData, false, true);
            DrawPipeDamages(pipe, damClass, filteredData, true, false);           

            DrawPipeStationText(pipe, damClass, filteredData);
        }

        /// <summary>
        /// For each damage the flags allow, codes BCA and BCC get a block at the station when its
        /// distance lies on the pipe, even if the damage is not drawn. Drawn damages then get a
        /// curve in the color of their own class on the Station layer.
        /// </summary>
        private void DrawPipeDamages(Pipe pipe, DamageClass highest, FilteredDrawingData filteredData, bool drawPointDamage, bool drawLineDamage)
        {
            var layers = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);            

            foreach (var dataStation in filteredData.Stations)
            {
                DamageStation station = dataStation.Station;

                double distX = station.Distance;
                // Position of the station on the pipe; it has no value if the station distance
                // has no position on the pipe.
                var x = pipe.GetPositionAtDistance(distX);

                #region Damages

                foreach (var damage in dataStation.Damages)
                {
                    if (damage.IsLineDamage && !drawLineDamage) continue;
                    if (!damage.IsLineDamage && !drawPointDamage) continue;

                    var stationPosition = pipe.GetPositionAtDistance(station.Distance);
                    if (stationPosition.HasValue)
                    {
                        switch(damage.Code)
                        {
                            case "BCA":
                                InsertBlockBCA(station, pipe, damage, stationPosition.Value);
                                break;
                            case "BCC":
                                InsertBlockBCC(station, pipe, damage, stationPosition.Value);
                                break;
                        }
                    }
                                       
                    if (!damage.IsDrawn) continue;

                    // The curve runs from the station onward; a station at 12.0 with Length 3.5
                    // covers the pipe from 12.0 to 15.5.
                    double distLineX = distX + damage.Length;

                    var points = pipe.GetPoints(distX, distLineX);

                    var color = ColorManager.DamageColor.GetDamageColor(damage.DamageClass);

                    var damageLine = CreateFromPoints(points);

                    damageLine.LineWeight = damage.IsLineDamage ? PipeDamageLineWeight : PipeDamageWeight;
                    damageLine.Color = color;

                    CreatedEntities.AddPipeEntity(damageLine);

                    damageLine.Layer = layers.Station;
                }

                #endregion                
            }          
        }

        /// <summary>
        /// Adds the texts that DamageTextManager builds for each station and its filtered damages
        /// at the station's point, all on the Station layer. Unlike the block insertion, the
        /// position is read with Value and no HasValue check, so each station distance is expected
        /// to lie on the pipe.
        /// </summary>
        private void DrawPipeStationText(Pipe pipe, DamageClass highest, FilteredDrawingData filteredData)
        {
            StatusDataLayers lay = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);                                

            foreach (var dataStation in filteredData.Stations)
            {
                DamageStation station = dataStation.Station;

                double distX = station.Distance;
                var x = pipe.GetPositionAtDistance(distX).Value; //station position on pipe line

                PositionVector txtPos = x; // text position

                IEnumerable<Entity> stationTexts = DamageTextManager.DrawText(ColorManager.DamageColor, TextSize.DamageText, IsDrawn3d, station, dataStation.Damages, x);

                foreach (var txt in stationTexts)
                {
                    CreatedEntities.AddPipeEntity(txt);
                    txt.Layer = lay.Station;
                }
            }            
        }        

        /// <summary>
        /// Skipped when DrawDamagePipe is off or the pipe is incomplete; otherwise one curve from
        /// distance 0 to Length goes on the HighestObjectClass layer.
        /// </summary>
        private void DrawHighestPipeDamagePipe(Pipe pipe, DamageClass highest)
        {
            if (!DrawDamagePipe || !pipe.IsPipeComplete) return;

            var points = pipe.GetPoints(0, pipe.Length);

            Color color = ColorAssociations.GetDamageClassColor(highest);
            
            var damageLine = CreateFromPoints(points);

            damageLine.LineWeight = PipeHighestDamageWeight;
            damageLine.Color = color;

            CreatedEntities.AddPipeEntity(damageLine);

            StatusDataLayers lay = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);
            damageLine.Layer = lay.HighestObjectClass;
        }

        /// <summary>
        /// Two points give a Line, more than two a Polyline3d, and fewer than two return null. The
        /// sequence is enumerated several times, so it has to yield the same points each time.
        /// </summary>
        protected Curve CreateFromPoints(IEnumerable<Point3d> points)
        {
            Curve curve = null;

            int count = points.Count();
            if (count == 2)
            {
                Line line = new Teigha.DatabaseServices.Line();

                // AppendEntity needs the block table record open for write.
                if (!Tr.Btr.IsWriteEnabled)
                    Tr.Btr.UpgradeOpen();

                Tr.Btr.AppendEntity(line);
                Tr.Tr.AddNewlyCreatedDBObject(line, true);

                line.StartPoint = points.First().ToCADPoint();
                line.EndPoint = points.Last().ToCADPoint();

                curve = line;
            }
            else if (count > 2)
            {
                var polyL = Tr.Tr.CreateEntity<Polyline3d>(Tr.Btr);

                foreach (var p in points)
                {
                    Point3d currentPoint = p;
                    polyL.AppendPoint(currentPoint.ToCADPoint());
                }

                curve = polyL;
            }

            return curve;
        }

        #endregion
    }
}
