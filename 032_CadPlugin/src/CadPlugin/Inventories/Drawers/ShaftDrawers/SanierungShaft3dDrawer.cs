/*
 * Shaft drawer for renovation data. Instead of the normal shaft, it draws the concept symbol on
 * one fixed layer and the planned procedures on another. Each output is switched by a constructor
 * flag. Procedures are drawn only for shafts supplied earlier through SetObjectMassnahmes.
 */
using CadPlugin.Common;
using Teigha.Colors;
using Teigha.DatabaseServices;
using CadPlugin.Inventories.DataDrawers.Drawers;
using CadPlugin.Inventories.DataDrawers.Drawers.PipeDrawers.Sanierung;
using CadPlugin.Inventories.DataDrawers.Drawers.Sanierungs;
using Inventory.CAD;
using CadPlugin.Inventories.DataDrawers.Damages;
using CadPlugin.Inventories.Drawers.Colors;
using CadPlugin.Inventories.Shafts;

namespace CadPlugin.Inventories.Drawers.ShaftDrawers
{
    internal class SanierungShaft3dDrawer : Shaft3dDrawer, ISanierungDataSource
    {
        public SanierungShaft3dDrawer(TransactionData data, SewageObjectColorManager colorManager, DamageTextDrawer damageTxt, TextSizeDefinitions textDef, DamageDrawerFilter damageFilter, InventoryManager.CreatedCADEntities createdEntities, bool draw3d, bool drawConcept, bool drawProcedures)
            : base(data, colorManager, damageTxt, textDef, damageFilter, createdEntities, draw3d)
        {
            this.drawConcept = drawConcept;
            this.drawProcedures = drawProcedures;
        }

        private bool drawConcept;
        private bool drawProcedures;
        /// <summary>
        /// Starts empty, so DrawDamages draws nothing until SetObjectMassnahmes has been called.
        /// </summary>
        private Dictionary<Shaft, ObjectMassnahmes> objectMassnahmesCollection = new Dictionary<Shaft, ObjectMassnahmes>();

        public void SetObjectMassnahmes(IEnumerable<Tuple<SewageObject, ObjectMassnahmes>> objs)
        {
            // Non-shaft objects are dropped; ToDictionary throws if the same shaft appears twice.
            this.objectMassnahmesCollection = objs
                .Where(x => x.Item1 is Shaft)
                .ToDictionary(x => x.Item1 as Shaft, x => x.Item2);
        }

        /// <summary>
        /// Draws the procedure entities for a shaft that has renovation data and registers each one
        /// as a shaft entity.
        /// </summary>
        public override void DrawDamages(Shaft shaft, ShaftType shaftType)
        {
            if (!this.drawProcedures)
                return;

            if (this.objectMassnahmesCollection == null || !this.objectMassnahmesCollection.ContainsKey(shaft))
                return;

            var data = this.objectMassnahmesCollection[shaft];

            var g = ProcedureDrawer.DrawShaftSingleProcedure(Tr, data.Object, shaft, data.Massnahmes);

            foreach (var ent in g)
            {
                ent.Layer = "123_sanierung_verfahren_knoten";
                this.CreatedEntities.AddShaftEntity(ent, false);
            }
        }

        /// <summary>
        /// Draws only the concept symbol, passing the 3D flag, and skips all of this when the
        /// concept flag is off.
        /// </summary>
        public override void DrawShaft(Shaft shaft, ShaftType shaftType)
        {
            if (!this.drawConcept)
                return;

            var conc = DrawSymbol.DrawShaftSymbol(Tr, shaft, this.IsDrawn3d);

            foreach (var ent in conc)
            {
                ent.Layer = "123_sanierung_konzept_knoten";
                this.CreatedEntities.AddShaftEntity(ent, false);
            }
        }
    }
}
