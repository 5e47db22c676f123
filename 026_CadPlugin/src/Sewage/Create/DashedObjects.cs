/*
 * Draws a temporary dashed preview of pipe and shaft data into model space and later removes it.
 * Create draws the entities for a manager's data onto a dedicated dashed layer and records their
 * ids. Delete erases those recorded entities and then removes the layer. The ObjectsCreated flag
 * is shared state that links the two calls.
 */
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace CadPlugin.Sewage.Create
{
    class DashedObjects
    {
        private Database db;
        private Editor ed;
        /// <summary>
        /// Ids of the entities drawn by Create, kept so that Delete erases exactly those.
        /// </summary>
        private List<ObjectId> createdObjects;

        public bool ObjectsCreated { get; private set; }
        public static string DashedLayer = "123sewage_dashed_temp";

        public DashedObjects(Database db, Editor ed)
        {
            this.db = db;
            this.ed = ed;
            this.createdObjects = new List<ObjectId>();
        }
        public void Create(PipeShaftDataManager manager, Point3d? oldPoint)
        {
            // Only HasValue is read, not the point's coordinates. Without a point nothing is drawn
            // and the flag is false, so Delete does nothing.
            this.ObjectsCreated = oldPoint.HasValue;
            if (this.ObjectsCreated)
            {
                // The layer and its line type are prepared before the transaction so the drawn
                // entities can be assigned to the layer.
                CADLayerHelper.AddLayerIfDoesntExist(db, DashedLayer);
                ObjectId idLineType = CADLineTypeHelper.GetLineTypeId(db, "DASHED2");
                CADLayerHelper.SetLayerLineType(db, DashedLayer, idLineType);

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    //Now some actual drawing
                    BlockTable blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord modelSpace = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    var entities = EntitiesManager.DrawEntities(db, tr, modelSpace, manager.Data);
                    foreach (var entity in entities)
                        entity.Layer = DashedLayer;
                    this.createdObjects.AddRange(entities.Select(x => x.ObjectId));
                    tr.Commit();
                }
            }
            // Regen runs even when nothing was drawn.
            this.ed.Regen();
        }
        public void Delete()
        {
            if (this.ObjectsCreated)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    foreach (var objectId in this.createdObjects)
                    {
                        var dbObject = tr.GetObject(objectId, OpenMode.ForWrite);
                        dbObject.Erase();
                    }
                    tr.Commit();
                }
                // The entities are erased first, so the layer no longer holds them when it is
                // removed.
                CADLayerHelper.DeleteLayers(db, new string[] { DashedLayer });
                this.createdObjects.Clear();
                // Resetting the flag makes a repeated Delete do nothing.
                this.ObjectsCreated = false;
            }
        }
    }
}
