/*
 * Renovation variant of the 3D pipe drawer. It uses the same SetObjectMassnahmes lookup and
 * procedure drawing as the single-line version. DrawDamages here draws only the procedure
 * entities, with no extra pipe line. When the concept is requested, DrawPipe adds pipe symbols on
 * the concept layer after the base pipe.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.Linetypes;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using CadPlugin.Inventories.Drawers.Colors;
using Inventory;
using Inventory.CAD;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Inventories.Drawers.PipeDrawers
{
    internal class SanierungPipeVisual3dDrawer : PipeVisual3dDrawer, ISanierungDataSource
    {
        private bool drawConcept;
        private bool drawProcedures;

        Dictionary<Pipes.Pipe, ObjectMassnahmes> objectMassnahmesCollection = new Dictionary<Pipes.Pipe, ObjectMassnahmes>();

        public SanierungPipeVisual3dDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawConcept, bool drawProcedures) : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities)
        {
            this.drawConcept = drawConcept;
            this.drawProcedures = drawProcedures;
        }

        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, ObjectMassnahmes>> objs)
        {
            // Filters the entries to pipes and builds a fresh dictionary on each call; a repeated
            // pipe makes ToDictionary throw.
            objectMassnahmesCollection = objs.Where(x => x.Item1 is Pipes.Pipe).ToDictionary(x => x.Item1 as Pipes.Pipe, x => x.Item2);
        }

        /// <summary>
        /// Returns with no output when procedures are off or the pipe has no entry. Otherwise the
        /// entities are placed on the procedure layer and registered with flag false.
        /// </summary>
        public override void DrawDamages(Pipes.Pipe pipe)
        {
            if (!drawProcedures)
                return;

            if (objectMassnahmesCollection == null || !objectMassnahmesCollection.ContainsKey(pipe))
                return;

            var m = objectMassnahmesCollection[pipe];

            foreach (var item in m.Massnahmes)
            {
                var e = ProcedureDrawer.DrawPipeSingleProcedure(Tr, m.Object, pipe, item, false);
                foreach (var ei in e)
                {
                    ei.Layer = "123_sanierung_verfahren_kante";
                    CreatedEntities.AddPipeEntity(ei, false);
                }
            }
        }

        /// <summary>
        /// Neither the base pipe nor its symbols is drawn unless drawConcept is true.
        /// </summary>
        public override void DrawPipe(Pipes.Pipe pipe)
        {
            // draw concept line
            if (!drawConcept)
                return;

            base.DrawPipe(pipe);

            // Symbols go on the concept layer and are registered with flag false.
            foreach (var item in DrawSymbol.DrawPipeSymbol(Tr, pipe, true, true))
            {
                item.Layer = "123_sanierung_konzept_kante";
                CreatedEntities.AddPipeEntity(item, false);
            }
        }
    }
}
