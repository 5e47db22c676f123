using CadPlugin.LinetypeToolbars.Data.TableDatas;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.LinetypeToolbars.Data
{
    /// <summary>
    /// Class for handling data stored in toolbar entry inside NamedObjectsDictionary.
    /// </summary>
    internal class ToolbarNodManager
    {
        /// <summary>
        /// Name of the root entry string of the entry which stored in NOD.
        /// </summary>
        public static readonly string ToolbarEntry = "WELBEBEX_LINETYPETOOLBAR";
        /// <summary>
        /// Name of the root database entry where all table object ids are stored.
        /// </summary>
        public static readonly string Tables = "Tables";
        /// <summary>
        /// Name of the root database entry where attribut objects of the table are stored.
        /// </summary>
        public static readonly string Attributes = "Attributes";
        /// <summary>
        /// Name of the root database entry where table settings are stored.
        /// </summary>
        public static readonly string TableBoundary = "Boundary";
        /// <summary>
        /// Name of the root database entry where table header information are stored.
        /// </summary>
        public static readonly string TableHeader = "Header";
        /// <summary>
        /// Name of the root database entry where all table headers information are stored.
        /// </summary>
        public static readonly string TableColumns = "HeaderColumns";
        /// <summary>
        /// Column Type: Header. (Table-Header)
        /// </summary>
        public static readonly string HeaderColumn = "Header";
        /// <summary>
        /// Column Type: Data column.
        /// </summary>
        public static readonly string HeaderColumnPrefix = "Column";
        /// <summary>
        /// The name of the line object.
        /// </summary>
        public static readonly string HeaderLine = "Line";
        /// <summary>
        /// Name of the root database entry where all rows information with text objects are stored.
        /// </summary>
        public static readonly string Rows = "Rows";
        /// <summary>
        /// List of all row ids in order.
        /// </summary>
        public static readonly string RowsOrder = "Order";
        /// <summary>
        /// The name of the text objects in row.
        /// </summary>
        public static readonly string RowText = "Text";
        /// <summary>
        /// The name of the line object in row.
        /// </summary>
        public static readonly string RowLine = "Line";
        /// <summary>
        /// Name of the root database entry where sum row information with text objects are stored.
        /// </summary>
        public static readonly string SumRow = "SumRow";
        /// <summary>
        /// The name of the sum text objects in row.
        /// </summary>
        public static readonly string SumRowText = "Text";
        /// <summary>
        /// The name of the sum line object in row.
        /// </summary>
        public static readonly string SumRowLine = "Line";

        /// <summary>
        /// Prepares toolbar NOD entry structure. This function should be called before any further work with toolbar NOD data
        /// is preformed.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        public static void PrepareToolbarNODStructure(TransactionData data)
        {
            // Both subdictionaries are created under the toolbar entry. Later lookups through
            // data.ToolbarEntry assume they already exist.
            data.NOD.OpenOrCreateSubDictionary(data.Transaction
                , ToolbarEntry
                , Attributes);

            data.NOD.OpenOrCreateSubDictionary(data.Transaction
                , ToolbarEntry
                , Tables);
        }

        /// <summary>
        /// Checks if object id is stored in the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="oid">The object id of the created entity.</param>
        public static bool AttributeExists(TransactionData data, ObjectId oid)
        {
            // The decimal handle value is used as the xrecord key, so the same entity always maps
            // to the same key.
            string handle = oid.Handle.Value.ToString();
            return AttributeExists(data, handle);
        }

        /// <summary>
        /// Checks if object id is stored in the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="handle">The handle of the created entity.</param>
        public static bool AttributeExists(TransactionData data, string handle)
        {
            // Without a toolbar entry nothing can be registered, so the answer is false rather
            // than an exception.
            if (data.ToolbarEntry == null) return false;
            DBDictionary att = data.ToolbarEntry.OpenSubDictionary(data.Transaction, Attributes);
            if (att != null)
                return att.Contains(handle);
            else
                return false;
        }

        /// <summary>
        /// Adds new object id to the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="oid">The object id of the created entity.</param>
        public static void AddAttribute(TransactionData data, ObjectId oid)
        {
            string handle = oid.Handle.Value.ToString();
            AddAttribute(data, handle);
        }

        /// <summary>
        /// Adds new object id to the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="handle">The handle of the created entity.</param>
        public static void AddAttribute(TransactionData data, string handle)
        {
            if (data.ToolbarEntry == null) return;
            DBDictionary att = data.ToolbarEntry.OpenSubDictionary(data.Transaction, Attributes);
            // Adding is idempotent. A handle that is already present leaves the dictionary
            // untouched and never opened for write.
            if (!att.Contains(handle))
            {
                // The dictionary is opened for read by default, so it is upgraded to add a record
                // and then downgraded again.
                att.UpgradeOpen();
                data.Transaction.CreateXRecord(att, handle);
                att.DowngradeOpen();
            }
        }

        /// <summary>
        /// Removes new object id from the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="oid">The object id of the erased entity.</param>
        public static void RemoveAttribute(TransactionData data, ObjectId oid)
        {
            string handle = oid.Handle.Value.ToString();
            RemoveAttribute(data, handle);
        }

        /// <summary>
        /// Removes new object id from the toolbar storage.
        /// </summary>
        /// <param name="data">Transaction data.</param>
        /// <param name="handle">The handle of the erased entity.</param>
        public static void RemoveAttribute(TransactionData data, string handle)
        {
            if (data.ToolbarEntry == null) return;

            DBDictionary att = data.ToolbarEntry.OpenSubDictionary(data.Transaction, Attributes);
            // Removing a handle that is absent does nothing.
            if (att.Contains(handle))
            {
                att.UpgradeOpen();
                att.Remove(handle);
                att.DowngradeOpen();
            }
        }

        /// <summary>
        /// Checks if entities handle exist in the registered tables.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="ent">The entity object.</param>
        /// <returns></returns>
        public static bool IsTableEntity(TransactionData data, Entity ent)
        {
            string id = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.TableId);
            // The stored personal id must equal the entity's own handle. A mismatch means the
            // extension data was carried over from another object, for example by a copy. In that
            // case the table links are stripped and the entity is not treated as part of a table.
            if (ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId) !=
                ent.ObjectId.Handle.ConvertToString())
            {
                ent.RemoveFromExtensionData(data.Transaction, new string[]
                    {
                        ExtensionDictionaryEntries.TableId,
                        ExtensionDictionaryEntries.AttributeTextLinkId,
                        ExtensionDictionaryEntries.ObjectPersonalId
                    }
                );
                return false;
            }
            // A matching entity counts as a table entity only if it carries a non-empty table id.
            return !string.IsNullOrEmpty(id);
        }

        #region Table
        /// <summary>
        /// Creates and initializes the table settings and ids.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="table">The table settings.</param>
        /// <returns>Returns the table id.</returns>
        public static string CreateAndInitializeTableId(TransactionData data, TableSettings table)
        {
            string toReturn = null;
            DBDictionary tables = data.NOD.OpenOrCreateSubDictionary(data.Transaction, ToolbarEntry, Tables);
            // Table ids take the form T_<n>. The search probes in steps of 20 to skip over runs of
            // used ids, then scans linearly for the first free number.
            string tId = "T_";
            int tFraction = 20;
            int current = 0, doubled = tFraction;
            while (true)
            {
                //To find a single object id

                string nId = tId + current;
                // If T_current is free it is taken directly. On the first pass that is T_0.
                if (!tables.Contains(nId))
                {
                    toReturn = nId;
                    break;
                }

                //To find some blocks in a row
                nId = tId + (doubled);
                // If T_0 is used but T_20 is free, the free slot lies somewhere at or below 20.
                // With T_0..T_4 used, the scan yields T_5.
                if (!tables.Contains(nId))
                {
                    int c = current;
                    //Identification of the fork we doubled
                    nId = tId + (doubled / 2);
                    // When the half point is occupied, the linear scan starts there instead of at
                    // current.
                    if (tables.Contains(nId)) c = doubled / 2;
                    //Try to find which objects is free between the number we doubled and last dooubled
                    while (true)
                    {
                        nId = tId + (c);
                        if (!tables.Contains(nId))
                        {
                            toReturn = nId;
                            break;
                        }
                        c++;
                    }
                    break;
                }

                // Both probes were occupied, so the window moves on: current becomes 21 and
                // doubled becomes 40, and so on.
                current = doubled + 1;
                doubled += tFraction;
            }
            // The entry must be created before returning so that a later call cannot hand out the
            // same id.
            DBDictionary newT = InitializeSingleTableEntry(data, tables, toReturn, table);

            return toReturn;
        }

        /// <summary>
        /// Initializes single table entry.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="parentDic">The parent dictionary.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="tableSetting">The table setting.</param>
        /// <returns></returns>
        private static DBDictionary InitializeSingleTableEntry(TransactionData data, DBDictionary parentDic, string id, TableSettings tableSetting)
        {
            // Adding a child needs the tables dictionary open for write, and it may still be open
            // for read from the caller.
            if (!parentDic.IsWriteEnabled) parentDic.UpgradeOpen();
            DBDictionary toReturn = data.Transaction.CreateDBDictionary(parentDic, id);

            // Boundary, Header and the column records start empty. DeleteTable treats null data as
            // "nothing drawn", so it tolerates a table that was never drawn.
            Xrecord tableBounds = data.Transaction.CreateXRecord(toReturn, TableBoundary);
            Xrecord tableHeader = data.Transaction.CreateXRecord(toReturn, TableHeader);
            DBDictionary tableHeaderCollections = data.Transaction.CreateDBDictionary(toReturn, TableColumns);
            // Column records are created before the Line record, all in the same HeaderColumns
            // dictionary.
            SaveTableSettings(data, tableHeaderCollections, tableSetting);
            Xrecord lineHeader = data.Transaction.CreateXRecord(tableHeaderCollections, HeaderLine);


            DBDictionary rowCollections = data.Transaction.CreateDBDictionary(toReturn, Rows);
            // The Order record holds row ids in display order. The row dictionary alone does not
            // keep that order.
            Xrecord rowOrder = data.Transaction.CreateXRecord(rowCollections, RowsOrder);

            // The SumRow entry exists only when the sum row is enabled. DeleteTable checks for it
            // before reading.
            if (tableSetting.ShowSumRow)
            {
                DBDictionary sumRow = data.Transaction.CreateDBDictionary(toReturn, SumRow);
                Xrecord sumRowText = data.Transaction.CreateXRecord(sumRow, SumRowText);
                Xrecord sumRowLine = data.Transaction.CreateXRecord(sumRow, SumRowLine);
            }

            return toReturn;
        }

        /// <summary>
        /// Saves the table settings.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="columnDic">The column dic.</param>
        /// <param name="tableSettings">The table settings.</param>
        private static void SaveTableSettings(TransactionData data, DBDictionary columnDic, TableSettings tableSettings)
        {
            // Only empty records are created here. The column type and name are read back later
            // from positions 1 and 2 of each column record.
            Xrecord header = data.Transaction.CreateXRecord(columnDic, HeaderColumn);

            ColumnIdGenerator gen = new ColumnIdGenerator();
            // One record is created per data column, using the same generator sequence that
            // loaders expect.
            for (int i = 0; i < tableSettings.Columns.Count; i++)
            {
                string id = gen.GetNextName();
                Xrecord column = data.Transaction.CreateXRecord(columnDic, id);
            }
        }

        /// <summary>
        /// Loads the table settings.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="tableDic">The table dictionary.</param>
        /// <returns></returns>
        public static TableSettings LoadTableSettings(TransactionData data, DBDictionary tableDic)
        {
            TableSettings toReturn = new TableSettings();

            // A table without a HeaderColumns entry yields null, not empty settings.
            if (!tableDic.Contains(TableColumns)) return null;
            DBDictionary dbDic = data.Transaction.GetObject(tableDic.GetAt(TableColumns), OpenMode.ForRead) as DBDictionary;
            ColumnIdGenerator gen = new ColumnIdGenerator();
            // The loop ends at the first missing ColumnN. A gap hides every later column.
            for (int i = 0; ; i++)
            {
                string cId = gen.GetNextName();
                if (dbDic.Contains(cId))
                {
                    Xrecord curRec = data.Transaction.GetObject(dbDic.GetAt(cId), OpenMode.ForRead) as Xrecord;
                    if (curRec.Data == null)
                    {
                        // Records with no data or fewer than three values are skipped, but the
                        // scan continues to the next index.
                        continue;
                    }

                    TypedValue[] pars = curRec.Data.AsArray();
                    if (pars.Length < 3)
                    {
                        continue;
                    }

                    // Value layout is [0] drawn object id, [1] column type, [2] column name, [3]
                    // separator line id.
                    ColumnType type = (ColumnType)pars[1].Value;
                    string name = (string)pars[2].Value;

                    TableColumn column = new TableColumn(cId, type, name);
                    toReturn.Columns.Add(column);
                }
                else
                {
                    break;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static DBDictionary GetTable(TransactionData data, string name)
        {
            DBDictionary tables = data.ToolbarEntry.OpenSubDictionary(data.Transaction, Tables);
            if (tables == null) return null;
            // The table is returned open for write. A name that does not exist is not checked here
            // before GetAt.
            DBDictionary toReturn = data.Transaction.GetObject(tables.GetAt(name), OpenMode.ForWrite) as DBDictionary;
            return toReturn;
        }

        /// <summary>
        /// Adds new row to the Table stored in database.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="table">The table.</param>
        /// <param name="rowId">The row identifier.</param>
        public static void AddNewRow(TransactionData data, DBDictionary table, string rowId)
        {
            DBDictionary rows = data.Transaction.GetObject(table.GetAt(Rows), OpenMode.ForWrite) as DBDictionary;
            // Duplicate row ids are rejected so that Order and the row dictionary stay one-to-one.
            if (rows.Contains(rowId)) throw new ArgumentException("Row already exists!");
            Xrecord roOrder = data.Transaction.GetObject(rows.GetAt(RowsOrder), OpenMode.ForWrite) as Xrecord;
            ResultBuffer buffer = roOrder.Data;
            if (buffer == null)
            {
                buffer = new ResultBuffer();
            }
            // Each row id is appended as a group code 1 string, so the new row goes last in the
            // order.
            buffer.Add(new TypedValue(1, rowId));

            DBDictionary newRow = data.Transaction.CreateDBDictionary(rows, rowId);
            Xrecord newRowText = data.Transaction.CreateXRecord(newRow, RowText);
            Xrecord newRowLine = data.Transaction.CreateXRecord(newRow, RowLine);

            // The buffer is written back after the row entry exists. This also covers the case
            // where the Order record started with no data.
            roOrder.Data = buffer;
        }


        /// <summary>
        /// Removes the rows.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="table">The table dictionary.</param>
        /// <param name="rowIds">The row ids.</param>
        public static void RemoveRows(TransactionData data, DBDictionary table, params string[] rowIds)
        {
            DBDictionary rows = data.Transaction.GetObject(table.GetAt(Rows), OpenMode.ForWrite) as DBDictionary;
            Xrecord roOrder = data.Transaction.GetObject(rows.GetAt(RowsOrder), OpenMode.ForWrite) as Xrecord;
            // A table with no rows in its order yields nothing to remove. The rows themselves are
            // not touched either.
            if (roOrder.Data == null) return;

            // Duplicates in rowIds are collapsed for the filter. Ids that are not present are
            // simply ignored.
            HashSet<string> rmIdSet = new HashSet<string>(rowIds.Distinct().ToArray());

            List<TypedValue> allValue = new List<TypedValue>();
            foreach (TypedValue val in roOrder.Data.AsArray())
            {
                string s = val.Value as string;
                // Every order entry whose id is not being removed is kept, and the remaining order
                // is preserved.
                if (!rmIdSet.Contains(s)) allValue.Add(val);
            }
            roOrder.Data = new ResultBuffer(allValue.ToArray());

            foreach (string rowId in rowIds)
            {
                // Ids with no row dictionary are skipped, so partial or repeated requests do not
                // throw.
                if (!rows.Contains(rowId))
                {
                    continue;
                }

                DBDictionary row = data.Transaction.GetObject(rows.GetAt(rowId), OpenMode.ForWrite) as DBDictionary;

                // The Text record lists one drawn entity per cell. Each one is erased before the
                // row entry goes, so no orphaned drawing remains.
                Xrecord text = data.Transaction.GetObject(row.GetAt(RowText), OpenMode.ForWrite) as Xrecord;
                if (text.Data != null)
                {
                    TypedValue[] pars = text.Data.AsArray();
                    if (pars.Length != 0)
                    {
                        for (int i = 0; i < pars.Length; i++)
                        {
                            // Opening with openErased true lets already-erased entities load
                            // without failing, and the IsErased check avoids erasing them twice.
                            Entity ent = data.Transaction.GetObject(pars[i].GetObjectId(data.Database),
                                OpenMode.ForWrite, true) as Entity;
                            if (ent != null)
                                if (!ent.IsErased) ent.Erase();
                        }
                    }
                }

                // The Line record holds a single entity, the row's line at position 0.
                text = data.Transaction.GetObject(row.GetAt(RowLine), OpenMode.ForWrite) as Xrecord;
                if (text.Data != null)
                {
                    TypedValue[] pars = text.Data.AsArray();
                    if (pars.Length != 0)
                    {
                        Entity ent = data.Transaction.GetObject(pars[0].GetObjectId(data.Database),
                            OpenMode.ForWrite, true) as Entity;
                        if (ent != null)
                            if (!ent.IsErased) ent.Erase();
                    }
                }

                rows.Remove(rowId);
            }
        }

        /// <summary>
        /// Gets all row ids.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="table">The table.</param>
        /// <returns></returns>
        public static List<string> GetAllRowIds(TransactionData data, DBDictionary table)
        {
            List<string> toReturn = new List<string>();

            DBDictionary rows = data.Transaction.GetObject(table.GetAt(Rows), OpenMode.ForRead) as DBDictionary;
            Xrecord roOrder = data.Transaction.GetObject(rows.GetAt(RowsOrder), OpenMode.ForRead) as Xrecord;
            if (roOrder.Data != null)
                toReturn.AddRange(roOrder.Data.AsArray().Select(x => (string)x.Value).ToArray());
            return toReturn;
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        /// <param name="data">The transaction data.</param>
        /// <param name="tableId">The table identifier.</param>
        public static void DeleteTable(TransactionData data, string tableId)
        {
            DBDictionary tables = data.ToolbarEntry.OpenSubDictionary(data.Transaction, Tables);
            if (tables == null) return;

            // The tables dictionary is opened for write because the table entry is removed at the
            // end.
            if (!tables.IsWriteEnabled) tables.UpgradeOpen();
            tables = data.Transaction.GetObject(data.ToolbarEntry.GetAt(Tables), OpenMode.ForWrite) as DBDictionary;
            if (tables.Contains(tableId))
            {
                DBDictionary table = data.Transaction.GetObject(tables.GetAt(tableId), OpenMode.ForWrite) as DBDictionary;

                Xrecord holder = data.Transaction.GetObject(table.GetAt(TableBoundary), OpenMode.ForWrite) as Xrecord;
                TypedValue[] pars = holder.Data == null ? null : holder.Data.AsArray();
                if (pars != null && pars.Length != 0)
                {
                    // Only position 0 of the Boundary and Header records is treated as a drawn
                    // entity.
                    ObjectId toDel = pars[0].GetObjectId(data.Database);
                    Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                    if (!e.IsErased) e.Erase();
                }
                holder = data.Transaction.GetObject(table.GetAt(TableHeader), OpenMode.ForRead) as Xrecord;
                pars = holder.Data == null ? null : holder.Data.AsArray();
                if (pars != null && pars.Length != 0)
                {
                    ObjectId toDel = pars[0].GetObjectId(data.Database);
                    Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                    if (!e.IsErased) e.Erase();
                }



                DBDictionary columns = data.Transaction.GetObject(table.GetAt(TableColumns), OpenMode.ForRead) as DBDictionary;
                List<string> allColumns = new List<string>();
                // The Header record is listed first so its drawn text is erased along with the
                // data columns.
                allColumns.Add(HeaderColumn);
                ColumnIdGenerator gen = new ColumnIdGenerator();
                for (int i = 0; ; i++)
                {
                    string cId = gen.GetNextName();
                    if (columns.Contains(cId))
                        allColumns.Add(cId);
                    else
                    {
                        break;
                    }
                }
                for (int ci = 0; ci < allColumns.Count; ci++)
                {
                    string c = allColumns[ci];
                    holder = data.Transaction.GetObject(columns.GetAt(c), OpenMode.ForRead) as Xrecord;
                    pars = holder.Data == null ? null : holder.Data.AsArray();
                    if (pars != null && pars.Length != 0)
                    {
                        ObjectId toDel = pars[0].GetObjectId(data.Database);
                        Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                        if (!e.IsErased) e.Erase();

                        // Every column except the last also stores a separator line at position 3.
                        // For three entries (Header, Column0, Column1), only Header and Column0
                        // carry one.
                        if (ci < allColumns.Count - 1)
                        {
                            toDel = pars[3].GetObjectId(data.Database);
                            e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                            if (!e.IsErased) e.Erase();
                        }
                    }
                }
                // The header line entity is stored separately from the column records.
                holder = data.Transaction.GetObject(columns.GetAt(HeaderLine), OpenMode.ForRead) as Xrecord;
                pars = holder.Data == null ? null : holder.Data.AsArray();
                if (pars != null && pars.Length != 0)
                {
                    ObjectId toDel = pars[0].GetObjectId(data.Database);
                    Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                    if (!e.IsErased) e.Erase();
                }
                if (table.Contains(SumRow))
                {
                    columns = data.Transaction.GetObject(table.GetAt(SumRow), OpenMode.ForRead) as DBDictionary;
                    if (columns != null)
                    {
                        holder = data.Transaction.GetObject(columns.GetAt(SumRowText), OpenMode.ForRead) as Xrecord;
                        pars = holder.Data == null ? null : holder.Data.AsArray();
                        if (pars != null && pars.Length != 0)
                        {
                            // The sum row text record holds one entity per cell, and all of them
                            // are erased.
                            for (int i = 0; i < pars.Length; i++)
                            {
                                ObjectId toDel = pars[i].GetObjectId(data.Database);
                                Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                                if (!e.IsErased) e.Erase();
                            }
                        }
                        holder = data.Transaction.GetObject(columns.GetAt(SumRowLine), OpenMode.ForRead) as Xrecord;
                        pars = holder.Data == null ? null : holder.Data.AsArray();
                        if (pars != null && pars.Length != 0)
                        {
                            ObjectId toDel = pars[0].GetObjectId(data.Database);
                            Entity e = data.Transaction.GetObject(toDel, OpenMode.ForWrite, true) as Entity;
                            if (!e.IsErased) e.Erase();
                        }
                    }
                }
                // Drawn objects are erased first. Removing the entry afterwards erases its
                // dictionaries and xrecords.
                tables.Remove(tableId);
            }
        }
        #endregion
    }
}
