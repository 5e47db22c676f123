/*
 * Turns the single-line pipe drawer into a renovation view. DrawPipe draws the base pipe only when
 * the concept is requested. DrawDamages draws each pipe's renovation procedures instead of its
 * damages. Procedure data must be supplied through SetObjectMassnahmes before drawing, and pipes
 * without an entry get no procedure output. Pipe labels are switched off.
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
    internal class SanierungPipeSingleLineWidthDrawer : PipeSingleLineWidthDrawer, ISanierungDataSource
    {
        private bool drawConcept;
        private bool drawProcedures;

        public override bool DrawPipeLabel => false;

        Dictionary<Pipes.Pipe, ObjectMassnahmes> objectMassnahmesCollection = new Dictionary<Pipes.Pipe, ObjectMassnahmes> ();

        public SanierungPipeSingleLineWidthDrawer(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool drawIn3d, bool drawConcept, bool drawProcedures) 
            : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities, drawIn3d)
        {
            this.drawConcept = drawConcept;
            this.drawProcedures = drawProcedures;
        }

        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, ObjectMassnahmes>> objs)
        {
            // Keeps only entries whose object is a Pipes.Pipe and keys them by that pipe.
            // ToDictionary throws if the same pipe appears twice. Each call replaces the earlier
            // collection.
            objectMassnahmesCollection = objs.Where(x => x.Item1 is Pipes.Pipe).ToDictionary(x => x.Item1 as Pipes.Pipe, x => x.Item2);
        }

        /// <summary>
        /// Skips everything when procedures are off or the pipe has no entry. Each Massnahme's
        /// entities go to the fixed procedure layer and are registered with flag false. Afterwards
        /// the pipe line itself is drawn again on that layer, with the current linetype and object
        /// color, and registered with flag true.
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

            var ltn = PipeLinetypeManager.GetLinetype();
            var lay = "123_sanierung_verfahren_kante";
            var clr = ColorManager.ObjectColor.GetObjectColor();
            var pEnties = CreatePipeLineWithSettings(pipe, ltn, clr, lay);
            foreach (var ent in pEnties)
                CreatedEntities.AddPipeEntity(ent, true);
        }

        /// <summary>
        /// With drawConcept false, no base pipe geometry is drawn here, which leaves only what
        /// DrawDamages adds.
        /// </summary>
        public override void DrawPipe(Pipes.Pipe pipe)
        {
            // draw concept line
            if(drawConcept)
                base.DrawPipe(pipe);

        }
    }
}
