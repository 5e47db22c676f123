/*
 * Queues attribute, area and table entities that have an extension dictionary when object events
 * report them changed or erased, then processes the queue in ApplyUpdates. ObjectUpdated and
 * ObjectErased add ids to two static sets only while Updating is false. ApplyUpdates sets Updating
 * so that its own writes are not queued again. It handles erasures in one transaction and edits in
 * a second, then clears both sets and resets both flags in its finally block.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.HatchToolbars.Data;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.HatchToolbars
{
    internal class HatchPlugin
    {
        /// <summary>
        /// HashSet keeps each id once, however many events arrive for the same object between calls
        /// to ApplyUpdates.
        /// </summary>
        private static HashSet<ObjectId> edited = new HashSet<ObjectId>();
        private static HashSet<ObjectId> erased = new HashSet<ObjectId>();

        /// <summary>
        /// Updating is true for the whole of ApplyUpdates; Erasing is true only during the first
        /// transaction.
        /// </summary>
        private static bool Updating = false;
        private static bool Erasing = false;

        public static void ApplyUpdates()
        {
            try
            {
                Updating = true;
                Document doc = Application.DocumentManager.MdiActiveDocument!;
                Database db = doc.Database;
                 using (Transaction t = db.TransactionManager.StartTransaction())
                {
                    TransactionData tr = TransactionData.Create(doc, t);
                    // While Erasing is true, ObjectErased removes any id erased in this
                    // transaction from edited, so the second pass never opens it.
                    Erasing = true;
                    foreach (ObjectId id in erased.ToList())
                    {
                        // The second pass opens ids without the open-erased flag, so an erased id
                        // left in edited could fail there.
                        if (edited.Contains(id)) 
                            edited.Remove(id);
                        // Passing true as the third argument lets GetObject open an entity that is
                        // already erased.
                        Entity? entity = t.GetObject(id, OpenMode.ForWrite, true) as Entity;
                        if (Data.Attribute.IsAttributeEntity(tr, entity) || Data.Area.IsAreaEntity(tr, entity))
                            tr.ObjectManager.DeleteAttribute(entity);
                        else if (Data.Table.IsTableEntity(tr, entity))
                        {
                        }
                    }
                    t.Commit();
                    Erasing = false;
                }
                using (Transaction t = db.TransactionManager.StartTransaction())
                {
                    TransactionData data = TransactionData.Create(doc, t);
                    // Tables are keyed by Id so each is refreshed once; for example, two edited
                    // areas in table T1 give one entry and one Refresh.
                    Dictionary<string, Data.Table> uniqueTables = new Dictionary<string, Data.Table>();
                    foreach (ObjectId id in edited.ToList())
                    {
                        Entity? entity = t.GetObject(id, OpenMode.ForWrite) as Entity;
                        if (Data.Attribute.IsAttributeEntity(data, entity) || Data.Area.IsAreaEntity(data, entity))
                        {
                            Data.Area area = data.ObjectManager.Load(entity, false);
                            if (area != null)
                            {
                                area.Attribute.Refresh();
                                Data.Table[] tables = area.Attribute.Tables
                                    .Where(x => !uniqueTables.ContainsKey(x.Id))
                                    .ToArray();
                                foreach (Data.Table table in tables)
                                    uniqueTables.Add(table.Id, table);
                            }
                        }
                        else if (Data.Table.IsTableEntity(data, entity))
                        {
                            // An edited MText that belongs to a table passes its new text to that
                            // table.
                            Data.Table table = data.ObjectManager.LoadExistingTable(Data.Table.GetTableId(data, entity));
                            MText text = entity as MText;
                            if (table != null && text != null)
                            {
                                table.TableUpdated(text);
                            }
                        }
                    }
                    // Tables are refreshed only after every area attribute has been refreshed, so
                    // each table reads the updated values.
                    foreach (Data.Table table in uniqueTables.Values)
                        table.Refresh();
                    t.Commit();
                }
            }
            finally
            {
                // Without this reset, an exception would leave Updating true, and ObjectUpdated
                // would then ignore every later edit.
                Updating = false;
                Erasing = false;
                edited.Clear();
                erased.Clear();
            }
        }

        public static void ObjectErased(DBObject obj)
        {
            // While ApplyUpdates runs, erasures are not queued; they only prune edited during the
            // erase pass.
            if (Updating)
            {
                if (Erasing && edited.Contains(obj.ObjectId))
                    edited.Remove(obj.ObjectId);
            }
            else
            {
                Entity entity = obj as Entity;
                if (entity == null) return;
                if (!(Data.Attribute.IsAttributeObjectType(entity)
                    || Data.Area.IsAreaObjectType(entity)
                    || Data.Table.IsTableObjectType(entity))) return;
                // Entities of these types that have no extension dictionary are never queued.
                if (obj.ExtensionDictionary == ObjectId.Null) return;
                erased.Add(obj.ObjectId);
            }
        }

        public static void ObjectUpdated(DBObject obj)
        {
            // Changes made by ApplyUpdates itself are ignored, so they are not processed a second
            // time.
            if (Updating) return;
            Entity entity = obj as Entity;
            if (entity == null) return;
            if (!(Data.Attribute.IsAttributeObjectType(entity)
                || Data.Area.IsAreaObjectType(entity)
                || Data.Table.IsTableObjectType(entity))) return;
            if (obj.ExtensionDictionary == ObjectId.Null) return;
            edited.Add(obj.ObjectId);
        }
    }
}
