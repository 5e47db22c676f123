/*
 * Draws Sanierung pipes on top of PipeDoubleLineDrawer. The base pipe geometry is produced only
 * when drawConcept is set, and DrawDamages draws the pipe's Massnahmes instead of damages when
 * drawProcedures is set. The Massnahmes are read from the lookup filled by SetObjectMassnahmes,
 * which must run first; otherwise the lookup is empty and no procedures appear. Procedure entities
 * and the extra pipe line go on layer 123_sanierung_verfahren_kante and into CreatedEntities.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Pipes;
using static CadPlugin.Inventories.InventoryManager;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    class SanierungPipeDoubleLineDrawer : PipeDoubleLineDrawer, ISanierungDataSource
    {
        private bool drawConcept;
        private bool drawProcedures;

        /// <summary>
        /// Always false, so no pipe label is requested from this drawer.
        /// </summary>
        public override bool DrawPipeLabel => false;

        public SanierungPipeDoubleLineDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, CreatedCADEntities createdEntities, bool drawIn3d, bool drawConcept, bool drawProcedures)
            : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {
            this.drawConcept = drawConcept;
            this.drawProcedures = drawProcedures;
        }

        private Dictionary<Pipe, Inventory.CAD.ObjectMassnahmes> objectMassnahmesCollection = new Dictionary<Pipe, Inventory.CAD.ObjectMassnahmes>();
        /// <summary>
        /// Builds a new lookup and discards the old one. Entries whose object is not a Pipe are
        /// filtered out. A pipe that appears twice makes ToDictionary throw ArgumentException, and
        /// a null objs throws from Where; on either throw the old lookup is kept.
        /// </summary>
        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, Inventory.CAD.ObjectMassnahmes>> objs)
        {
            objectMassnahmesCollection = objs
                .Where(x => x.Item1 is Pipe)
                .ToDictionary(x => x.Item1 as Pipe, x => x.Item2);
        }

        public override void DrawDamages(Pipe pipe)
        {
            if (!drawProcedures)
                return;

            if (objectMassnahmesCollection == null)
                return;
            if (!objectMassnahmesCollection.ContainsKey(pipe))
                return;

            var procedures = objectMassnahmesCollection[pipe];

            // Runs once per Massnahme of the pipe. Each drawn entity is moved onto the procedure
            // layer before it is registered with false.
            foreach (Massnahme procedure in procedures.Massnahmes)
            {
                var entities = ProcedureDrawer.DrawPipeSingleProcedure(Tr, procedures.Object, pipe, procedure, false);
                foreach (var entity in entities)
                {
                    entity.Layer = "123_sanierung_verfahren_kante";
                    CreatedEntities.AddPipeEntity(entity, false);
                }
            }
            // Runs even when the pipe has zero Massnahmes. It adds one pipe line in the pipe
            // linetype and object colour on the same layer, and these entities are registered with
            // true.
            var procedureLinetype = PipeLinetypeManager.GetLinetype();
            var procedureLayer = "123_sanierung_verfahren_kante";
            var procedureColor = ColorManager.ObjectColor.GetObjectColor();
            var procedureLabelEntities = CreatePipeLineWithSettings(pipe, procedureLinetype, procedureColor, procedureLayer);
            foreach (Entity item in procedureLabelEntities)
                CreatedEntities.AddPipeEntity(item, true);
        }

        public override void DrawPipe(Pipe pipe)
        {
            // The base pipe body depends only on drawConcept; procedure drawing in DrawDamages is
            // controlled separately by drawProcedures.
            if (!drawConcept)
                return;
            base.DrawPipe(pipe);
        }
    }
}
