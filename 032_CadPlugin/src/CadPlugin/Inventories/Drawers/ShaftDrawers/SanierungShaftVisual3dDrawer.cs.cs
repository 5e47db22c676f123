/*
 * Draws rehabilitation data for shafts on top of the 3D shaft drawing. SetObjectMassnahmes stores
 * each shaft's measures and must run before DrawDamages. DrawDamages then draws procedure entities
 * for a shaft that has measures, in place of damages. DrawShaft draws the base 3D shaft solid plus
 * a concept symbol. Two constructor flags turn procedure and concept output on or off
 * independently, and each kind of entity goes onto its own fixed layer.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.DataDrawers.Drawers.Layers;
using CadPlugin.Inventories.Shafts;
using Inventory;
using Inventory.CAD;
using MyLog;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Teigha.DatabaseServices;
using CADColor = Teigha.Colors.Color;
using CADPolyline = Teigha.DatabaseServices.Polyline;
using Teigha.Runtime;
using Teigha.Geometry;
using CADCircle = Teigha.DatabaseServices.Circle;
using System.ComponentModel.Design;

namespace CadPlugin.Inventories.Drawers.ShaftDrawers
{
    internal class SanierungShaftVisual3dDrawer : ShaftVisual3dDrawer, ISanierungDataSource
    {
        /// <summary>
        /// When false, DrawShaft returns at once, so not even the shaft body is drawn.
        /// </summary>
        private bool drawConcept;
        /// <summary>
        /// When false, DrawDamages draws nothing for any shaft.
        /// </summary>
        private bool drawProcedures;
        /// <summary>
        /// Starts empty, so until SetObjectMassnahmes runs no shaft finds an entry and no
        /// procedures are drawn.
        /// </summary>
        private Dictionary<Shaft, ObjectMassnahmes> objectMassnahmesCollection = new();

        public SanierungShaftVisual3dDrawer(TransactionData data, SewageObjectColorManager colorManager, DamageTextDrawer damageTxt, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawConcept, bool drawProcedures)
            : base(data, colorManager, damageTxt, textDef, damageFilter, createdEntities)
        {
            this.drawConcept = drawConcept;
            this.drawProcedures = drawProcedures;
        }

        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, ObjectMassnahmes>> objs)
        {
            // Replaces the whole map. Entries whose object is not a Shaft are dropped, and a shaft
            // listed twice makes ToDictionary throw an ArgumentException.
            this.objectMassnahmesCollection = objs.Where(x => x.Item1 is Shaft).ToDictionary(x => x.Item1 as Shaft, x => x.Item2);
        }

        public override void DrawDamages(Shaft shaft, ShaftType shaftType)
        {
            if (!drawProcedures)
                return;

            if (objectMassnahmesCollection == null)
                return;
            // Shafts without measures get no procedure drawing at all.
            if (!objectMassnahmesCollection.ContainsKey(shaft))
                return;

            var massnahme = objectMassnahmesCollection[shaft];

            var entities = ProcedureDrawer.DrawShaftSingleProcedure(Tr, massnahme.Object, shaft, massnahme.Massnahmes);

            foreach (var e in entities)
            {
                e.Layer = "123_sanierung_verfahren_knoten";
                CreatedEntities.AddShaftEntity(e);
            }
        }

        public override void DrawShaft(Shaft shaft, ShaftType shaftType)
        {

            if (!drawConcept)
           return;

            // The body solid comes from the base drawer before the symbol is added on top.
            base.DrawShaft(shaft, shaftType);

            var entities = DrawSymbol.DrawShaftSymbol(Tr, shaft, IsDrawn3d);

            foreach (var e in entities)
            {
                e.Layer = "123_sanierung_konzept_knoten";
                CreatedEntities.AddShaftEntity(e);
            }
        }
    }
}
