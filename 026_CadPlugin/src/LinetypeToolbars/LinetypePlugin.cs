/*
 * Tracks erased and edited attribute, area and table entities through the ObjectErased and
 * ObjectUpdated callbacks, then applies the follow-up work in ApplyUpdates. Only entities of those
 * object types that carry an extension dictionary are recorded, and the hash sets drop repeated
 * notifications for the same id. ApplyUpdates runs two transactions in order: first it deletes
 * attribute data for erased entities, then it reloads edited ones and refreshes each affected
 * table once. The Updating and Erasing flags keep the plugin's own changes from being queued
 * again, and both sets are emptied when a run ends.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using System.Linq;
using System.Collections.Generic;
using Bricscad.EditorInput;
using Bricscad.Windows;
using System;
using Teigha.Runtime;
using Exception = System.Exception;
using Attribute = CadPlugin.LinetypeToolbars.Data.Attribute;
using Area = CadPlugin.LinetypeToolbars.Data.Area;
using Table = CadPlugin.LinetypeToolbars.Data.Table;

namespace CadPlugin.LinetypeToolbars
{
    internal class LinetypePlugin
    {
        /// <summary>
        /// Pending ids shared between the callbacks and ApplyUpdates; they are filled between runs
        /// and cleared at the end of each run.
        /// </summary>
        static HashSet<ObjectId> edited = new HashSet<ObjectId>();
        static HashSet<ObjectId> erased = new HashSet<ObjectId>();
        static bool Updating = false;
        static bool Erasing = false;

        public static void ApplyUpdates()
        {
            try
            {
                Updating = true;
                Document doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    TransactionData data = TransactionData.Create(doc, tr);

                    // While this flag is set, erasures caused by DeleteAttribute only remove ids
                    // from the edited set and are not queued as new erasures.
                    Erasing = true;
                    foreach (ObjectId id in erased.ToList())
                    {
                        // An erased id is dropped from the edited set so the second transaction
                        // does not try to open an erased object without the erased flag.
                        if (edited.Contains(id)) edited.Remove(id);
                        // The true argument allows the already erased entity to be opened.
                        Entity entity = tr.GetObject(id, OpenMode.ForWrite, true) as Entity;
                        if (Attribute.IsAttributeEntity(data, entity) || Area.IsAreaEntity(data, entity))
                            data.ObjectManager.DeleteAttribute(entity);
                        else if (Table.IsTableEntity(data, entity)) { }
                    }
                    tr.Commit();
                    Erasing = false;
                }

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    TransactionData data = TransactionData.Create(doc, tr);

                    Dictionary<string, Table> uniqueTables = new Dictionary<string, Table>();
                    // Attribute and area entities only collect their tables here, keyed by table
                    // Id. For example, two edited attributes in the same table add that table
                    // once, so it is refreshed once in the loop below.
                    foreach (ObjectId id in edited.ToList())
                    {
                        Entity entity = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                        if (Attribute.IsAttributeEntity(data, entity) || Area.IsAreaEntity(data, entity))
                        {
                            Area Attribute = data.ObjectManager.Load(entity, false);
                            if (Attribute != null)
                            {
                                Attribute.Attribute.Refresh(null);
                                Table[] tables = Attribute.Attribute.Tables.Where(x => !uniqueTables.ContainsKey(x.Id)).ToArray();
                                foreach (Table table in tables)
                                    uniqueTables.Add(table.Id, table);
                            }
                        }
                        else if (Table.IsTableEntity(data, entity))
                        {
                            // Only an MText entity that belongs to an existing table is passed on
                            // as the changed cell text.
                            Table table = data.ObjectManager.LoadExistingTable(Table.GetTableId(data, entity));
                            MText mtext = entity as MText;
                            if (table != null && mtext != null)
                            {
                                table.TableUpdated(mtext);
                            }
                        }
                    }

                    foreach (Table table in uniqueTables.Values)
                        table.Refresh();

                    tr.Commit();
                }
            }
            finally
            {
                // This runs even when a transaction throws, so the flags are reset and any ids
                // still pending from that run are discarded.
                Updating = false;
                Erasing = false;
                edited.Clear();
                erased.Clear();
            }
        }

        public static void ObjectErased(DBObject obj)
        {
            if (Updating)
            {
                // Objects erased during the erase pass are removed from the edited set, so the
                // second pass never opens them.
                if (Erasing)
                    if (edited.Contains(obj.ObjectId))
                        edited.Remove(obj.ObjectId);
            }
            else
            {
                Entity entity = obj as Entity;
                if (entity == null) return;

                if (!Attribute.IsAttributeObjectType(entity) && !Area.IsAreaObjectType(entity) && !Table.IsTableObjectType(entity))
                    return;

                // Entities without an extension dictionary are ignored, both here and in
                // ObjectUpdated.
                if (obj.ExtensionDictionary == ObjectId.Null) return;
                erased.Add(obj.ObjectId);
            }
        }
        public static void ObjectUpdated(DBObject obj)
        {
            // Modifications made by ApplyUpdates itself are not recorded, which keeps a refresh
            // from queuing its own output.
            if (Updating) return;

            Entity entity = obj as Entity;
            if (entity == null) return;

            if (!Attribute.IsAttributeObjectType(entity) && !Area.IsAreaObjectType(entity) && !Table.IsTableObjectType(entity))
                return;

            if (obj.ExtensionDictionary == ObjectId.Null) return;
            edited.Add(obj.ObjectId);
        }
    }
}
