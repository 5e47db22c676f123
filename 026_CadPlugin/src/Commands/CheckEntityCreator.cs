/*
 * Reports which source created a picked entity by looking up the entity's handle in the creator
 * table kept by InventoryManager and printing the recorded value; an entity not in that table
 * prints nothing.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Inventories;

namespace CadPlugin.Commands
{
    public class CheckEntityCreator
    {
        public static void Start()
        {
            // Works on the active document rather than on one passed in.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            PromptEntityOptions peo = new PromptEntityOptions("Select entity:");
            PromptEntityResult per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
            {
                ed.WriteMessage(" Canceled\n");
                return;
            }
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Entity entity = tr.GetObjectRead<Entity>(per.ObjectId);
                long hndl = entity.ObjectId.Handle.Value;
                if (InventoryManager.CreatedCADEntities.EntitySources.ContainsKey(hndl))
                    ed.WriteMessage("Selected entity created by: " + InventoryManager.CreatedCADEntities.EntitySources[hndl]);
            }
        }
    }
}
