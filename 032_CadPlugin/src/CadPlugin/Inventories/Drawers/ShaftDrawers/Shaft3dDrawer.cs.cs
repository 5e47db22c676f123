/*
 * Draws shaft damages, and for one class the shaft body, in 3D, in two styles. Shaft3dDrawer draws
 * no body; for each filtered damage it moves a damage-coloured outline to the station position,
 * adds station text, and can outline the whole shaft on the highest-class layer.
 * ShaftVisual3dDrawer builds solids instead: each damage's profile is swept along the shaft from
 * its station over the damage's length. Its complete shaft can get a cylinder coloured by the
 * highest class, and DrawShaft sweeps the full-size profile into the body solid. Both follow one
 * order: clear the filter, add all stations, read the filtered data, then draw.
 */
using Teigha.DatabaseServices;
using CADColor = Teigha.Colors.Color;
using CADPolyline = Teigha.DatabaseServices.Polyline;
using Teigha.Geometry;
using CADCircle = Teigha.DatabaseServices.Circle;
using Teigha.Runtime;
using CadPlugin.Inventories.Drawers.Colors;
using Inventory;
using System.Drawing;
using System.Linq;
using MyLog;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Common;
using Entity = Teigha.DatabaseServices.Entity;
using Polyline = Teigha.DatabaseServices.Polyline;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.Pipes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using CadPlugin.Inventories.Shafts;
using CadPlugin.Inventories.Drawers.PipeDrawers;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using CadPlugin.Inventories.Damages;
using Inventory.CAD;
using MyUtilities.Geometry;
using CadPlugin.Inventories.DataDrawers.Drawers;

namespace CadPlugin.Inventories.Drawers.ShaftDrawers
{
    internal class Shaft3dDrawer : ShaftDrawer
    {
        public Shaft3dDrawer(TransactionData data, SewageObjectColorManager colorManager, DamageTextDrawer damageTxt, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool draw3d)
            : base(data, colorManager, damageTxt, textDef, damageFilter, createdEntities, draw3d)
        {
        }

        public override void DrawDamages(Shaft shaft, ShaftType shaftType)
        {
            // Keeps the highest damage class by the enum's underlying order, starting from
            // ClassNotSet; with no damages to compare it stays ClassNotSet.
            DamageClass maxClass = DamageClass.ClassNotSet;

            DamageFilter.Clear();

            foreach (var station in shaft.GetDamagesCollection())
                DamageFilter.AddDamages(station, station);

            FilteredDrawingData filteredData = DamageFilter.GetFilteredData();

            // Per-station entities go on layers.Station, and the whole-shaft outline goes on
            // layers.HighestObjectClass.
            StatusDataLayers layers = LayerManager.Instance.GetStatusDataLayer(shaft.Abwasser);

            foreach (var damageStation in filteredData.Stations)
            {
                DamageStation station = damageStation.Station;
                // pos serves both as the outline position and as the anchor for this station's
                // text.
                PositionVector pos = shaft.GetPositionAtStation(station.Distance).Value;

                var cadPt = CADGraphicsConverter.ToCADPoint(pos.Position);

                foreach (var dmg in station)
                {
                    if (maxClass < dmg.DamageClass)
                        maxClass = dmg.DamageClass;

                    Entity shaftBase = null;

                    switch (shaftType)
                    {
                        case ShaftType.Circle:
                            // Example: radius 0.5 gives a circle of diameter 1.0 times
                            // percentageOfDamageRing.
                            shaftBase = CreateShaftBase(Tr, ShaftType.Circle, cadPt, shaft.Radius * 2 * percentageOfDamageRing);
                            break;

                        case ShaftType.Rectangle:

                            // Rectangular outlines take length and width from the shaft's data
                            // record rather than from Radius, both scaled by the same factor.
                            var schSewObj = ShaftSewageObjectHelper.GetSchacht(shaft.Abwasser);
                            var schSewObjData = ShaftSewageObjectHelper.Get_SMP_Data(schSewObj);

                            shaftBase = CreateShaftBase(Tr, ShaftType.Rectangle, cadPt, schSewObjData.Laenge * percentageOfDamageRing, schSewObjData.Breite * percentageOfDamageRing);
                            break;
                    }




                    // Moves the outline, built at the origin, to the station position, whose Z
                    // already holds the station distance, so deeper stations sit higher along Z.
                    Teigha.Geometry.Matrix3d mat = Teigha.Geometry.Matrix3d.Displacement(cadPt.GetAsVector());

                    shaftBase.TransformBy(mat);

                    // An outline is made for each damage, so a station with several damages gets
                    // several overlapping outlines at one spot, each coloured by its own class.
                    var clr = ColorManager.DamageColor.GetDamageColor(dmg.DamageClass);

                    shaftBase.Color = clr;
                    shaftBase.Layer = layers.Station;
                }


                // Text is drawn once per station, after its outlines, and each text entity is put
                // on the station layer and registered with the shaft.
                var textEntities = DamageTextManager.DrawText(ColorManager.DamageColor, TextSize.DamageText, IsDrawn3d, station, damageStation.Damages, pos);

                foreach (var e in textEntities)
                {
                    e.Layer = layers.Station;

                    CreatedEntities.AddShaftEntity(e);
                }
            }

            // The whole-shaft outline is drawn only when DrawDamageShaft is set and the shaft is
            // complete.
            if (DrawDamageShaft && shaft.IsShaftComplete)
            {
                var points = shaft.GetAllPoints();

                if (shaft.IsShaftComplete)
                {
                    CADColor clr = ColorAssociations.GetDamageClassColor(maxClass);

                    var pl = Tr.CreateEntity<CADPolyline>();
                    // Points are flattened to 2D and Elevation takes the first point's Z, so the
                    // outline lies in one horizontal plane at that height.
                    pl.AddPoints(points.Select(x => CADGraphicsConverter.ToCADPoint(x).GetAs2d()).ToArray());
                    pl.Elevation = points.First().Z;

                    // Registered with true, unlike the station text, which is registered without
                    // it.
                    CreatedEntities.AddShaftEntity(pl, true);

                    pl.Layer = layers.HighestObjectClass;
                }
             }
        }

        /// <summary>
        /// Draws nothing, so with this drawer a shaft shows up only through its damage output.
        /// </summary>
        public override void DrawShaft(Shaft shaft, ShaftType shaftType)
        {
        }
    }

    /// <summary>
    /// Same filter flow as Shaft3dDrawer, but damages and body become Solid3d sweeps; the base
    /// constructor always receives true for 3D drawing.
    /// </summary>
    internal class ShaftVisual3dDrawer : ShaftDrawer
    {
        public ShaftVisual3dDrawer(TransactionData data, SewageObjectColorManager colorManager, DamageTextDrawer damageTxt, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities)
           : base(data, colorManager, damageTxt, textDef, damageFilter, createdEntities, true)
        {
        }

        public override void DrawDamages(Shaft shaft, ShaftType shaftType)
        {
            DamageClass maxClass = DamageClass.ClassNotSet;

            DamageFilter.Clear();

            foreach (var station in shaft.GetDamagesCollection())
                DamageFilter.AddDamages(station, station);

            FilteredDrawingData filteredData = DamageFilter.GetFilteredData();

            StatusDataLayers layers = LayerManager.Instance.GetStatusDataLayer(shaft.Abwasser);

            foreach (var damageStation in filteredData.Stations)
            {
                DamageStation station = damageStation.Station;
                // Every damage in a station starts its sweep at this same distance.
                double beginningDist = station.Distance;
                PositionVector pos = shaft.GetPositionAtStation(beginningDist).Value;

                foreach (var dmg in station)
                {
                    if (maxClass < dmg.DamageClass)
                        maxClass = dmg.DamageClass;

                    var lenght = dmg.Length;

                    // Example: a station at 1.2 with a damage length of 0.5 sweeps the profile
                    // along the shaft points from 1.2 to 1.7.
                    var endDist = beginningDist + lenght;

                    var pts = shaft.GetPoints(beginningDist, endDist);

                    var clr = ColorManager.DamageColor.GetDamageColor(dmg.DamageClass);

                    Solid3d solid = null;
                    Entity shaftBase = null;


                    switch (shaftType)
                    {
                        case ShaftType.Circle:
                            // The scaled profile is placed at the first point of the damage path
                            // so the sweep begins at the station.
                            shaftBase = CreateShaftBase(Tr, ShaftType.Circle, CADGraphicsConverter.ToCADPoint(pts.First()), shaft.Radius * 2 * percentageOfDamageRing, 0);
                            break;

                        case ShaftType.Rectangle:

                            var schSewObj = ShaftSewageObjectHelper.GetSchacht(shaft.Abwasser);
                            var schSewObjData = ShaftSewageObjectHelper.Get_SMP_Data(schSewObj);

                            shaftBase = CreateShaftBase(Tr, ShaftType.Rectangle, CADGraphicsConverter.ToCADPoint(pts.First()), schSewObjData.Laenge * percentageOfDamageRing, schSewObjData.Breite * percentageOfDamageRing);
                            break;
                    }


                    solid = CADSolid3dHelper.CreateSolidAlongPath(Tr.GetAsWrapper(), pts, new ComplexSolidProfileManager(new ComplexSolidProfile(shaftBase)));

                    // The profile is only a sweep template; erasing it leaves just the solid.
                    shaftBase.Erase();

                    solid.Color = clr;
                    solid.Layer = layers.Station;
                }

                var textEntities = DamageTextManager.DrawText(ColorManager.DamageColor, TextSize.DamageText, IsDrawn3d, station, damageStation.Damages, pos);

                foreach (var e in textEntities)
                {
                    e.Layer = layers.Station;

                    CreatedEntities.AddShaftEntity(e);
                }
            }

            if (DrawDamageShaft && shaft.IsShaftComplete)
            {
                var points = shaft.GetAllPoints();

                // The cylinder diameter comes from the shaft diameter and the highest class found
                // above.
                var diamater = DamageRingSize.GetRingDiamaterForCompletePipe(shaft.Radius * 2, maxClass);

                var solid = CADSolid3dHelper.CreateCylinderAlongPath(Tr.GetAsWrapper(), points, diamater, null);

                solid.Color = ColorAssociations.GetDamageClassColor(maxClass);
                solid.Layer = layers.HighestObjectClass;

                // Must come after the class colour is set, or that colour would replace yellow; a
                // shaft with no class found gets a yellow cylinder.
                if (maxClass == DamageClass.ClassNotSet)
                    solid.Color = CADColor.FromColor(Color.Yellow);
            }
        }

        /// <summary>
        /// Same profile choice as for damages but at full size, swept along all shaft points into
        /// the body solid.
        /// </summary>
        public override void DrawShaft(Shaft shaft, ShaftType shaftType)
        {
            var points = shaft.GetAllPoints();

            Solid3d shaftSolid = null;
            Entity shaftBase = null;

            switch (shaftType)
            {
                case ShaftType.Circle:
                    shaftBase = CreateShaftBase(Tr, ShaftType.Circle, CADGraphicsConverter.ToCADPoint(points.First()), shaft.Radius * 2);
                    break;

                case ShaftType.Rectangle:

                    var schSewObj = ShaftSewageObjectHelper.GetSchacht(shaft.Abwasser);
                    var schSewObjData = ShaftSewageObjectHelper.Get_SMP_Data(schSewObj);

                    shaftBase = CreateShaftBase(Tr, ShaftType.Rectangle, CADGraphicsConverter.ToCADPoint(points.First()), schSewObjData.Laenge, schSewObjData.Breite);
                    break;
            }


            shaftSolid = CADSolid3dHelper.CreateSolidAlongPath(Tr.GetAsWrapper(), points, new ComplexSolidProfileManager(new ComplexSolidProfile(shaftBase)));

            // Erased so only the swept body remains in the drawing.
            shaftBase.Erase();

            shaftSolid.Color = ColorManager.ObjectColor.GetObjectColor();

            // Registered with true and then placed on the shaft's main data layer.
            CreatedEntities.AddShaftEntity(shaftSolid, true);

            var layer = LayerManager.Instance.GetMainDataLayer(shaft.Abwasser);

            shaftSolid.Layer = layer;
        }
    }
}
