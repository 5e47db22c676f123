/*
 * Builds 3D solids by sweeping profile cross-sections along a pipe's points, both for the pipe
 * body and for its damages. DrawComplexSolids picks a profile type from the pipe's Kante, asks the
 * profile manager for the base cross-section entities and sweeps each one along the path. DrawPipe
 * sweeps at the pipe diameter and reuses the profile's total width as the label offset.
 * DrawDamages walks the filtered stations and draws a ring solid for each drawn damage plus
 * station texts. When enabled, it also draws a whole-pipe solid coloured by the highest damage
 * class found.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using Teigha.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Sewage.Pipe3dProfiles;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class PipeVisual3dDrawer : PipeDrawer
    {
        /// <summary>
        /// Labels are always on for this drawer.
        /// </summary>
        public override bool DrawPipeLabel => true;
        public override bool IsDrawnVisual3d => true;
        public PipeVisual3dDrawer(TransactionData data,
            SewageObjectColorManager pipeColor,
            PipeLinetype pipeLinetype,
            DamageTextDrawer dmgText,
            TextSizeDefinitions textDef,
            DamageDrawerFilter damageFilter,
            InventoryManager.CreatedCADEntities createdEntities) :
            base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, true)
        {

        }

        /// <summary>
        /// Draws the pipes using the ComplexSolids.
        /// </summary>
        private List<Solid3d> DrawComplexSolids(Pipe pipe, double diameter, IEnumerable<MyUtilities.Geometry.Point3d> points, ref double totalPipeWidth)
        {
            // Circular is kept only if the lookup below throws. A missing Kante, profile or
            // profile type yields the enum value 0 through the null fallback.
            var pType = S104_Profiltyp.Kreisprofil;
            var kante = pipe.Abwasser.Auswahlelement as Kante;
            try
            {
                pType = (S104_Profiltyp)(kante?.Profil?.Profilart ?? 0);
            }
            catch { }

            var profManger = Pipe3dProfileManager.GetProfile(pType);

            var solidList = new List<Solid3d>();
            // The cross-section collection is disposed after sweeping, and only the swept solids
            // leave the method.
            using (var collection = new ComplexSolidEntitiesCollection())
            {
                var pipeParam = new PipeParameters(diameter);

                // If the base profile cannot be created, the result is an empty list and
                // totalPipeWidth keeps the caller's value. Callers preset that value to the
                // diameter.
                var basePipeCreated = profManger.CreateEntityBase(pipeParam, collection);
                if (basePipeCreated)
                {
                    totalPipeWidth = profManger.GetBaseTotalWidth(pipeParam);
                    foreach (var profile in collection)
                    {
                        // Each cross-section entity in the collection is swept along the same
                        // path, giving one solid per entity.
                        var solid = CADSolid3dHelper.CreateSolidAlongPath(Tr.GetAsWrapper(), points, profile);
                        solidList.Add(solid);
                    }
                }
            }

            return solidList;
        }

        public override void DrawDamages(Pipe pipe)
        {
            // This is a running maximum over all filtered damages, compared by the enum's integer
            // value and starting at ClassNotSet.
            var highestClass = DamageClass.ClassNotSet;
            DamageFilter.Clear();
            foreach (var d in pipe.GetDamagesCollection())
                DamageFilter.AddDamages(d, d);

            var fData = DamageFilter.GetFilteredData();
            var layer = LayerManager.Instance.GetStatusDataLayer(pipe.Abwasser);
            foreach (var st in fData.Stations)
            {
                var station = st.Station;
                var dist = station.Distance;
                // Has no value when the station distance has no position on the pipe.
                var pos = pipe.GetPositionAtDistance(dist);
                foreach (var d in station)
                {
                    Color c;
                    // The maximum is updated before the IsDrawn check, so damages that are not
                    // drawn still raise the whole-pipe class.
                    if ((int)highestClass < (int)d.DamageClass)
                        highestClass = d.DamageClass;

                    // Codes BCA and BCC get a block inserted at the station position, whether or
                    // not the damage itself is drawn.
                    var pVector = pipe.GetPositionAtDistance(station.Distance);
                    if(pVector.HasValue)
                    {
                        switch(d.Code)
                        {
                            case "BCA":
                                InsertBlockBCA(station, pipe, d, pVector.Value);
                                break;
                            case "BCC":
                                InsertBlockBCC(station, pipe, d, pVector.Value);
                                break;
                        }
                    }

                    if (!d.IsDrawn) continue;

                    // The path covers the damage's length from the station. For example, a station
                    // at 12.0 with length 1.5 sweeps the points between 12.0 and 13.5.
                    var end = dist + d.Length;
                    var points = pipe.GetPoints(dist, end).ToList();
                    c = ColorManager.DamageColor.GetDamageColor(d.DamageClass);
                    // The ring diameter is derived from the pipe diameter and the damage class, so
                    // the damage solid differs in size from the pipe body.
                    var dia = DamageRingSize.GetRingDiameterForDamage(pipe.Diameter, d.DamageClass);
                    double dmgWidth = pipe.Diameter;
                    var solidList = DrawComplexSolids(pipe, dia, points, ref dmgWidth);

                    solidList.ForEach(x =>
                    {
                        x.Color = c;
                        x.Layer = layer.Station;

                        CreatedEntities.AddPipeEntity(x, true);
                    });
                }
                // Station texts are only drawn when the station distance maps to a position on the
                // pipe.
                if (pos.HasValue)
                {
                    var entities = DamageTextManager.DrawText(ColorManager.DamageColor, TextSize.DamageText, IsDrawn3d,
                        station, st.Damages, pos.Value);

                    foreach (var entity in entities)
                    {
                        entity.Layer = layer.Station;
                        CreatedEntities.AddPipeEntity(entity);
                    }
                }
            }

            // The whole-pipe damage solid spans 0 to the pipe length and is only drawn for
            // complete pipes.
            if (DrawDamagePipe && pipe.IsPipeComplete)
            {
                var pts = pipe.GetPoints(0, pipe.Length);
                var dia = DamageRingSize.GetRingDiamaterForCompletePipe(pipe.Diameter, highestClass);
                double dmgWidth = pipe.Diameter;
                var solid = DrawComplexSolids(pipe, dia, pts, ref dmgWidth);

                solid.ForEach(solid => {
                    // The class colour is set first, and ClassNotSet, meaning no damage raised the
                    // class, is then overridden with yellow.
                    solid.Color = ColorAssociations.GetDamageClassColor(highestClass);
                    solid.Layer = layer.HighestObjectClass;
                    if (highestClass == DamageClass.ClassNotSet)
                        solid.Color = Color.FromColor(System.Drawing.Color.Yellow);

                    CreatedEntities.AddPipeEntity(solid, true);
                });
            }
        }

        public override void DrawPipe(Pipe pipe)
        {
            // An incomplete pipe gets no solid, labels or arrow.
            if (!pipe.IsPipeComplete) return;
            var points = pipe.GetAllPoints().ToList();
            double width = pipe.Diameter;
            // width starts at the diameter and is replaced by the profile's total width when the
            // base profile is created. It is then passed to the label drawer as the offset.
            var solid = DrawComplexSolids(pipe, pipe.Diameter, points, ref width);

            var color = ColorManager.ObjectColor.GetObjectColor();
            var layerName = LayerManager.Instance.GetMainDataLayer(pipe.Abwasser, false);
            solid.ForEach(x =>
            {
                x.Color = color;
                x.Layer = layerName;
                // The body solids are registered with the flag false.
                CreatedEntities.AddPipeEntity(x, false);
            });

            if (DrawPipeLabel)
            {
                var entities = PipeLabelDrawer.DrawLabels(Tr, pipe, TextSize.PipeTextSize, true, width);
                foreach(var e in entities)
                {
                    // Labels share the solids' layer, which is the main data layer with flag
                    // false, rather than a separate label layer.
                    e.Layer = layerName;
                    CreatedEntities.AddPipeEntity(e, false);
                }
            }

            if (IsArrowDrawn)
                DrawArrow(pipe);
        }
    }
}
