/*
 * Extension methods that list or erase the model-space contents of a drawing database. Each lookup
 * opens the block table, finds the model-space record by name and iterates its object ids. The
 * overloads that take a Transaction open entities within it and return them, so those objects are
 * only usable while that transaction is open. The id-only overload runs and commits its own
 * transaction. DeleteAllEntities uses the entity overload inside a transaction of its own and
 * commits once after all erasures.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyUtilities.Helpers;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Bricscad.ApplicationServices
{
    public static class CADDatabaseExtensions
    {
        /// <summary>
        /// gets objects from model space
        /// </summary>
        public static IEnumerable<Entity> GetAllEntities(this Database db, Transaction tr)
        {
            var result = new List<Entity>();

            BlockTable acBlkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord acBlkTblRec = tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
            // Iterating the record yields ObjectIds, and each one is opened through the
            // GetObjectRead helper.
            foreach (var item in acBlkTblRec)
                result.Add(tr.GetObjectRead<Entity>(item));
            return result;
        }

        /// <summary>
        /// gets object ids from model space
        /// </summary>
        public static IEnumerable<ObjectId> GetAllEntities(this Database db)
        {
            var result = new List<ObjectId>();
            // Only ids leave this method. The transaction is committed and disposed before
            // returning, so callers must open the objects again in their own transaction.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var acBlkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var acBlkTblRec = tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                foreach (var item in acBlkTblRec)
                {
                    result.Add(item);
                }
                tr.Commit();
            }

            return result;
        }

        /// <summary>
        /// gets entities of a specified type from model space
        /// </summary>
        public static IEnumerable<T> GetAllEntities<T>(this Database db, Transaction tr) where T : Entity
        {
            var result = new List<T>();

            BlockTable acBlkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord acBlkTblRec = tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
            foreach (var item in acBlkTblRec)
            {
                var obj = tr.GetObjectRead<Entity>(item);
                // Entities of other types are skipped. With T = Line, for instance, only lines are
                // returned, and subclasses of T also match.
                if (obj is T t) result.Add(t);
            }

            return result;
        }

        public static void DeleteAllEntities(this Database db)
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                // GetAllEntities returns a complete list before the loop starts, so erasing items
                // does not disturb the iteration.
                foreach (var item in db.GetAllEntities(tr))
                {
                    // Erase needs the entity open for write, hence the upgrade on each item.
                    item.UpgradeOpen();
                    item.Erase();
                }

                // Without this commit, disposing the transaction would discard every erasure.
                tr.Commit();
            }
        }

    }
}
