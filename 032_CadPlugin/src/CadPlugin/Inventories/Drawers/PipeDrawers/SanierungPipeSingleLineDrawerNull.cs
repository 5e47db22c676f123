/*
 * Sanierung variant of PipeSingleLineDrawerNull that draws no procedures. DrawDamages is empty, so
 * the Massnahmes stored by SetObjectMassnahmes are never turned into entities here. Both pipe
 * paths call the base drawing and then add DrawSymbol pipe symbols on layer
 * 123_sanierung_konzept_kante, recording them in CreatedEntities with false. The constructor takes
 * no drawIn3d, drawConcept or drawProcedures argument.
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
    class SanierungPipeSingleLineDrawerNull : PipeSingleLineDrawerNull, ISanierungDataSource
    {
        private bool drawConcept;
        private bool drawProcedures;

        public SanierungPipeSingleLineDrawerNull(TransactionData data, SewageObjectColorManager pipeColor, PipeLinetype pipeLinetype, DamageTextDrawer dmgText, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, CreatedCADEntities createdEntities)
            : base(data, pipeColor, pipeLinetype, dmgText, textDef, damageFilter, createdEntities)
        {
        }


        private Dictionary<Pipe, Inventory.CAD.ObjectMassnahmes> objectMassnahmesCollection = new Dictionary<Pipe, Inventory.CAD.ObjectMassnahmes>();
        /// <summary>
        /// Rebuilds the lookup from the Pipe entries of objs. A repeated pipe makes ToDictionary
        /// throw ArgumentException, and a null objs throws from Where.
        /// </summary>
        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, Inventory.CAD.ObjectMassnahmes>> objs)
        {
            objectMassnahmesCollection = objs
                .Where(x => x.Item1 is Pipe)
                .ToDictionary(x => x.Item1 as Pipe, x => x.Item2);
        }

        /// <summary>
        /// Empty override: the base DrawDamages is not called, so this step adds nothing for any
        /// pipe.
        /// </summary>
        public override void DrawDamages(Pipe pipe)
        {

        }

        public override void DrawPipe(Pipe pipe)
        {
            if (!drawConcept)
                return;
            base.DrawPipe(pipe);
            // Adds the pipe symbols after the base drawing, using the base IsDrawn3d setting. Each
            // symbol is moved onto the konzept layer before it is registered.
            var pipeSymbols = DrawSymbol.DrawPipeSymbol(Tr, pipe, false, IsDrawn3d);
            foreach (var entity in pipeSymbols)
            {
                entity.Layer = "123_sanierung_konzept_kante";
                CreatedEntities.AddPipeEntity(entity, false);
            }
        }

        public override void DrawPipeWithLabelOffset(Pipe pipe)
        {
            // Has no drawConcept check. Every call draws the base labelled pipe and then its
            // symbols on the konzept layer.
            base.DrawPipeWithLabelOffset(pipe);
            var pipeSymbols = DrawSymbol.DrawPipeSymbol(Tr, pipe, false, IsDrawn3d);
            foreach (var entity in pipeSymbols)
            {
                entity.Layer = "123_sanierung_konzept_kante";
                CreatedEntities.AddPipeEntity(entity, false);
            }
        }

    }
}
