using System;
using System.Linq;

using Teigha.DatabaseServices;

using CadPlugin.HatchToolbars.Data.TableDatas;

namespace CadPlugin.HatchToolbars.Data
{
    /// <summary>
    /// Klasa zawiera metody do obsługi toolbarów w NOD.
    /// </summary>
    class ToolbarNodManager
    {
        /// <summary>
        /// Główny wpis dla toolbarów w NOD.
        /// </summary>
        public static readonly string ToolbarEntry = "WELBEBEX_HATCHTOOLBAR";
        /// <summary>
        /// Podwpis zawierający id'ki encji, tabel i kolumn.
        /// </summary>
        public static readonly string Tables = "Tables";
        /// <summary>
        /// Podwpis zawierający id'ki encji aktywnych w toolbarach.
        /// </summary>
        public static readonly string Attributes = "Attributes";

        /// <summary>
        /// Nazwa wpisu zawierającego encje służące jako ograniczenie tabeli.
        /// </summary>
        public static readonly string TableBoundary = "Boundary";
        /// <summary>
        /// Nazwa wpisu zawierającego tytuł toolbaru.
        /// </summary>
        public static readonly string TableHeader = "Header";
        /// <summary>
        /// Nazwa wpisu zawierającego encje tworzące kolumny toolbaru.
        /// </summary>
        public static readonly string TableColumns = "HeaderColumns";

        /// <summary>
        /// Nazwa wpisu zawierającego encje linii i tekstu (kolumny).
        /// </summary>
        public static readonly string HeaderColumn = "Header";
        /// <summary>
        /// Prefix zawierający wzór na stworzenie nazwy wpisu dla encji reprezentujących kolejne kolumny toolbaru.
        /// </summary>
        public static readonly string HeaderColumnPrefix = "Column";
        /// <summary>
        /// Nazwa wpisu zawierającego encję linii (kolumny).
        /// </summary>
        public static readonly string HeaderLine = "Line";
        /// <summary>
        /// Nazwa wpisu zawierającego rekordy.
        /// </summary>
        public static readonly string Rows = "Rows";

        /// <summary>
        /// Nazwa wpisu zawierającego kolejność rekordów.
        /// </summary>
        public static readonly string RowsOrder = "Order";
        /// <summary>
        /// Nazwa wpisu zawierającego encję tekstu (rekorda).
        /// </summary>
        public static readonly string RowText = "Text";
        /// <summary>
        /// Nazwa wpisu zawierającego encję linii (rekordu).
        /// </summary>
        public static readonly string RowLine = "Line";

        /// <summary>
        /// Nazwa wpisu zawierającego rząd sumarycznego.
        /// </summary>
        public static readonly string SumRow = "SumRow";
        /// <summary>
        /// Nazwa wpisu zawierającego encje tekstu reprezentujące rząd sumaryczny.
        /// </summary>
        public static readonly string SumRowText = "Text";
        /// <summary>
        /// Nazwa wpisu zawierającego encje linii reprezentujące rząd sumaryczny.
        /// </summary>
        public static readonly string SumRowLine = "Line";

        /// <summary>
        /// Metoda tworzy struktury podrzędne w NOD dla toolbarów.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        public static void PrepareToolbarNODStructure(TransactionData data)
        {
            // Each call opens the path when it exists and creates it when it does not, so running
            // this on a drawing that already has the structure changes nothing.
            data.NOD.OpenOrCreateSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.ToolbarEntry,
                    ToolbarNodManager.Attributes
                }
            );

            data.NOD.OpenOrCreateSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.ToolbarEntry,
                    ToolbarNodManager.Tables
                }
            );

            data.NOD.OpenOrCreateSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.ToolbarEntry,
                    ToolbarNodManager.Attributes
                }
            );
            data.NOD.OpenOrCreateSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.ToolbarEntry,
                    ToolbarNodManager.Tables
                }
            );
        }


        /// <summary>
        /// Przy pomocy dostarczonych danych sprawdza czy encja o podanym id jest przypisana do danego toolbaru.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="oid">Id encji do sprawdzenia.</param>
        /// <returns><c>true</c> jeżeli encja jest przypisana do toolbaru, w przeciwnym razie <c>false</c>.</returns>
        public static bool AttributeExists(TransactionData data, ObjectId oid)
        {
            // The key is the handle's numeric value in decimal, so both overloads must build keys
            // the same way or lookups will miss.
            string handle = oid.Handle.Value.ToString();

            return AttributeExists(data, handle);
        }

        /// <summary>
        /// Przy pomocy dostarczonych danych sprawdza czy encja o podanym uchwycie jest przypisana do danego toolbaru.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="handle">ID'k encji do sprawdzenia.</param>
        /// <returns><c>true</c> jeżeli encja jest przypisana do toolbaru, w przeciwnym razie <c>false</c>.</returns>
        public static bool AttributeExists(TransactionData data, string handle)
        {
            // Returns false when the drawing has no toolbar entry yet, so it can be called before
            // the NOD structure is prepared.
            if (data.ToolbarEntry == null)
                return false;

            var attributes = data.ToolbarEntry.OpenSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.Attributes,
                }
            );

            if (attributes != null)
                return attributes.Contains(handle);

            return false;
        }


        /// <summary>
        /// Metoda dodaje encję do listy atrybutów encji przypisanych do konkretnego toolbaru.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przyjęta jest przez 
        /// dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="oid">Id encji do dodania.</param>
        public static void AddAttribute(TransactionData data, ObjectId oid)
        {
            // The key format must match the one used by AttributeExists and RemoveAttribute, which
            // is the decimal handle value.
            string handle = oid.Handle.Value.ToString();

            AddAttribute(data, handle);
        }

        /// <summary>
        /// Metoda dodaje encję do listy atrybutów encji przypisanych do konkretnego toolbaru.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przyjęta jest przez 
        /// dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="handle">Id encji do dodania.</param>
        public static void AddAttribute(TransactionData data, string handle)
        {
            // Nothing is recorded when the toolbar entry is missing; call
            // PrepareToolbarNODStructure first if the attribute has to be stored.
            if (data.ToolbarEntry == null)
                return;

            var attributes = data.ToolbarEntry.OpenSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.Attributes,
                }
            );

            // Adding a handle that is already present does nothing, so duplicates never appear in
            // the dictionary.
            if (!attributes.Contains(handle))
            {
                // The dictionary is opened for read, so it has to be upgraded before a record can
                // be added and downgraded again afterwards.
                attributes.UpgradeOpen();
                var record = data.Transaction.CreateXRecord(attributes, handle);
                attributes.DowngradeOpen();
            }
        }


        /// <summary>
        /// Removes the entity's handle from the list of entities assigned to toolbars.
        /// </summary>
        public static void RemoveAttribute(TransactionData data, ObjectId oid)
        {
            string handle = oid.Handle.Value.ToString();

            RemoveAttribute(data, handle);
        }

        /// <summary>
        /// Removing a handle that is not present does nothing.
        /// </summary>
        public static void RemoveAttribute(TransactionData data, string handle)
        {
            if (data.ToolbarEntry == null)
                return;

            var attributes = data.ToolbarEntry.OpenSubDictionary(data.Transaction, new string[]
                { 
                    ToolbarNodManager.Attributes,
                }
            );

            if (attributes.Contains(handle))
            {
                // The dictionary is opened for read, so it has to be upgraded to write before
                // Remove and downgraded again afterwards.
                attributes.UpgradeOpen();
                attributes.Remove(handle);
                attributes.DowngradeOpen();
            }
        }


        /// <summary>
        /// Checks whether the entity carries a table id in its extension data.
        /// </summary>
        public static bool IsTableEntity(TransactionData data, Entity ent)
        {
            // The TableId value only counts when ObjectPersonalId holds this entity's own handle.
            var xData = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.TableId);
            var xDataPosessionId = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId);
            // A mismatch means the extension data belongs to a different object, for example when
            // an entity was copied together with its data. In that case the table-link entries are
            // stripped and the entity is not treated as part of a table. This is a write side
            // effect of what looks like a query.
            if (xDataPosessionId != ent.ObjectId.Handle.ConvertToString())
            {
                ent.RemoveFromExtensionData(data.Transaction, ExtensionDictionaryEntries.TableId, ExtensionDictionaryEntries.AttributeTextLinkId, ExtensionDictionaryEntries.ObjectPersonalId);
                return false;
            }
            return !string.IsNullOrEmpty(xData);
        }



        /// <summary>
        /// Metoda tworzy i inicjuje encje reprezentujące ograniczenia toolbaru w NOD.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="table">Ustawienia.</param>
        /// <returns>Nazwa identyfikatora toolbaru w NOD.</returns>
        public static string CreateAndInitializeTableId(TransactionData data, TableSettings table)
        {
            string key = null;
            var tables = data.NOD.OpenOrCreateSubDictionary(data.Transaction, new string[]
            {
                    ToolbarNodManager.ToolbarEntry,
                    ToolbarNodManager.Tables
            });

            // Keys have the form "T_<n>". They are probed in blocks of 20: first the lower bound
            // a, then the upper bound b of each block.
            var name = "T_";
            var modulo = 20;
            var a = 0;
            var b = modulo;
            while (true)
            {
                var generatedKey = name + a.ToString();
                // When the lower bound of a block is free, it is used directly. On an empty
                // dictionary this gives "T_0".
                if (!tables.Contains(generatedKey))
                {
                    key = generatedKey;
                    break;
                }
                // When the upper bound is free but the lower bound is taken, the free key must lie
                // inside this block.
                generatedKey = name + b.ToString();
                if (!tables.Contains(generatedKey))
                {
                    int c = a;
                    // The midpoint b/2 is used as a shortcut: if it is taken, the linear search
                    // starts there instead of at a. For example, with a=21 and b=40 and "T_20"
                    // taken, the search starts at 20.
                    generatedKey = name + (b / 2).ToString();
                    if (tables.Contains(generatedKey))
                        c = b / 2;
                    // The search moves up one number at a time. It always ends because key b is
                    // known to be free.
                    while (true)
                    {
                        generatedKey = name + c.ToString();
                        if (!tables.Contains(generatedKey))
                        {
                            key = generatedKey;
                            break;
                        }
                        c++;
                    }
                    break;
                }
                // Both bounds are taken, so the search moves on to the next block. For example,
                // a=0 and b=20 become a=21 and b=40.
                a = b + 1;
                b += modulo;
            }

            // The table's entries are created under the chosen key in the same transaction. The
            // caller commits.
            var tableDic = InitializeSingleTableEntry(data, tables, key, table);
            return key;
        }

        /// <summary>
        /// Metoda inicjuje wpisy toolbaru w NOD.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="parentDic">Nadrzędna encja w NOD.</param>
        /// <param name="id">Nazwa pod jaką dodadzą się wpisy w NOD.</param>
        /// <param name="tableSetting">Ustawienia toolbaru.</param>
        /// <returns>Encja wpisu toolbaru w NOD.</returns>
        private static DBDictionary InitializeSingleTableEntry(TransactionData data, DBDictionary parentDic, string id, TableSettings tableSetting)
        {
            // The parent dictionary may arrive opened for read. It must be writable before a child
            // dictionary can be added.
            if (!parentDic.IsWriteEnabled)
                parentDic.UpgradeOpen();

            var table = data.Transaction.CreateDBDictionary(parentDic, id);
            var boundary = data.Transaction.CreateXRecord(table, ToolbarNodManager.TableBoundary);
            var header = data.Transaction.CreateXRecord(table, ToolbarNodManager.TableHeader);
            var columns = data.Transaction.CreateDBDictionary(table, ToolbarNodManager.TableColumns);
            // The header and column records have to exist before the "Line" record is added to the
            // same dictionary.
            SaveTableSettings(data, columns, tableSetting);

            var headerLine = data.Transaction.CreateXRecord(columns, ToolbarNodManager.HeaderLine);
            var rows = data.Transaction.CreateDBDictionary(table, ToolbarNodManager.Rows);
            // The "Order" record lives inside the Rows dictionary next to the row dictionaries.
            // Row ids must therefore never equal "Order".
            var rowsOrder = data.Transaction.CreateXRecord(rows, ToolbarNodManager.RowsOrder);
            // The SumRow dictionary exists only when the sum row was enabled at creation. Readers
            // must check that it is there.
            if (tableSetting.ShowSumRow)
            {
                var sumRow = data.Transaction.CreateDBDictionary(table, ToolbarNodManager.SumRow);
                var sumRowText = data.Transaction.CreateXRecord(sumRow, ToolbarNodManager.SumRowText);
                var sumRowLine = data.Transaction.CreateXRecord(sumRow, ToolbarNodManager.SumRowLine);
            }
            return table;
        }


        /// <summary>
        /// Metoda tworzy wpisy tytułu i kolumn toolbaru w NOD.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="columnDic">Podwpis, w którym ma zostać umieszczony tytuł i kolumny tabeli.</param>
        /// <param name="tableSettings">Ustawienia toolbaru.</param>
        private static void SaveTableSettings(TransactionData data, DBDictionary columnDic, TableSettings tableSettings)
        {
            // Only empty records are created here. Names and types are not written, so
            // LoadTableSettings skips these records until something fills them.
            var header = data.Transaction.CreateXRecord(columnDic, ToolbarNodManager.HeaderColumn);

            var idGenerator = new ColumnIdGenerator();
            // Columns are numbered Column0..ColumnN-1 without gaps. Readers rely on this and stop
            // at the first missing number.
            for (int i =0; i < tableSettings.Columns.Count; i++)
            {
                var name = idGenerator.GetNextName();
                data.Transaction.CreateXRecord(columnDic, name);
            }
        }


        /// <summary>
        /// Wczytuje ustawienia tabeli z dostarczonej encji.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="tableDic">Encja z której zostaną wczytane ustawienia dla tabeli.</param>
        /// <returns>Ustawienia tabeli.</returns>
        public static TableSettings LoadTableSettings(TransactionData data, DBDictionary tableDic)
        {
            // przygotowanie nowego obiektu ustawień
            var table = new TableSettings();

            // Returns null when the entry has no column dictionary, so callers must handle both
            // null and an empty column list.
            if (!tableDic.Contains(ToolbarNodManager.TableColumns))
                return null;

            // wczytanie tytułu i kolumn dla tabeli i zapisanie ich do utworzonego obiektu ustwiań
            var columnDic = data.Transaction.GetObject(tableDic.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;

            var idGenerator = new ColumnIdGenerator();
            // Reads Column0, Column1, ... until the first name that is missing. A gap in the
            // numbering hides every column after it.
            for (int i = 0; ; i++)
            {
                var name = idGenerator.GetNextName();

                if (columnDic.Contains(name))
                {
                    var record = data.Transaction.GetObject(columnDic.GetAt(name), OpenMode.ForRead) as Xrecord;
                    // Records without data, or with fewer than three values, are skipped rather
                    // than ending the loop.
                    if (record.Data == null)
                        continue;

                    var typedValues = record.Data.AsArray();
                    if (typedValues.Length < 3)
                        continue;

                    // Value 1 holds the column type and value 2 the column name. Value 0 is not
                    // read.
                    var type = (ColumnType)typedValues[1].Value;
                    var value = (string)typedValues[2].Value;

                    var tableColumn = new TableColumn(name, type, value);
                    table.Columns.Add(tableColumn);
                }
                else
                {
                    break;
                }
            }

            return table;
        }

        /// <summary>
        /// Otwiera wpis toolbaru w NOD.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przekazana jest przez dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="name">Nazwa identyfikatora toolbaru w NOD.</param>
        /// <returns>Encja NOD z danymi tabeli.</returns>
        public static DBDictionary GetTable (TransactionData data, string name)
        {
            // Unlike AttributeExists, this does not check ToolbarEntry for null.
            var tableDic = data.ToolbarEntry.OpenSubDictionary(data.Transaction, new string[]
            {
                ToolbarNodManager.Tables
            });

            if (tableDic == null)
                return null;

            // The table is opened for write, so callers can change it directly within the same
            // transaction.
            var table = data.Transaction.GetObject(tableDic.GetAt(name), OpenMode.ForWrite) as DBDictionary;

            return table;
        }



        /// <summary>
        /// Dodaje nowy rekord do toolbaru.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przekazana jest przez dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="table">Encja toolbaru w NOD.</param>
        /// <param name="rowId">Identyfikator rekordu.</param>
        public static void AddNewRow(TransactionData data, DBDictionary table, string rowId)
        {
            // Each row is a dictionary named by its id, holding "Text" and "Line" records.
            var rows = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.Rows), OpenMode.ForWrite) as DBDictionary;
            // Duplicate row ids are rejected so that the order list and the dictionary stay
            // one-to-one.
            if (rows.Contains(rowId))
                throw new ArgumentException("Row already exists!");

            var rowsOrder = data.Transaction.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForWrite) as Xrecord;
            var resultArray = rowsOrder.Data;
            if (resultArray == null)
            {
                resultArray = new ResultBuffer();
            }
            // New rows are appended to the end of the stored order.
            resultArray.Add(new TypedValue((int)DxfCode.Text, rowId));

            var row = data.Transaction.CreateDBDictionary(rows, rowId);
            var rowText = data.Transaction.CreateXRecord(row, ToolbarNodManager.RowText);
            var rowLine = data.Transaction.CreateXRecord(row, ToolbarNodManager.RowLine);

            // The buffer is written back only after the row dictionary is created, so the order
            // list and the rows change together in one transaction.
            rowsOrder.Data = resultArray;
        }

        /// <summary>
        /// Metoda usuwa rekordy z podanego toolbaru.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przekazana jest przez dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="table">Encja toolbaru w NOD.</param>
        /// <param name="rowIds">Identyfikatory rekordów do usunięcia.</param>
        public static void RemoveRows(TransactionData data, DBDictionary table, params string[] rowIds)
        {
            var rows = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.Rows), OpenMode.ForWrite) as DBDictionary;

            var rowsOrder = data.Transaction.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForWrite) as Xrecord;

            // When there is no order record data, nothing is removed. Neither the row dictionaries
            // nor their entities are touched.
            if (rowsOrder.Data == null)
                return;

            // A set of unique ids makes membership checks cheap; a duplicate id given by the
            // caller has no further effect.
            var set = new System.Collections.Generic.HashSet<string>(rowIds.Distinct().ToArray());
            var newRowOrder = new System.Collections.Generic.List<TypedValue>();
            foreach (var value in rowsOrder.Data.AsArray())
            {
                var ident = value.Value as string;
                // Every other id keeps its relative order.
                if (!set.Contains(ident))
                    newRowOrder.Add(value);
            }

            rowsOrder.Data = new ResultBuffer(newRowOrder.ToArray());

            // Ids that are not in the dictionary are ignored.
            foreach (var id in rowIds)
            {
                if (rows.Contains(id))
                {
                    var row = data.Transaction.GetObject(rows.GetAt(id), OpenMode.ForWrite) as DBDictionary;
                    var rowText = data.Transaction.GetObject(row.GetAt(ToolbarNodManager.RowText), OpenMode.ForWrite) as Xrecord;
                    if (rowText.Data != null)
                    {
                        var arr = rowText.Data.AsArray();
                        if (arr.Length > 0)
                            for (int i=0; i<arr.Length; i++)
                            {
                                var item = arr[i];
                                // The third argument opens objects even when they are already
                                // erased. The check before Erase keeps an entity from being erased
                                // twice.
                                var arg = data.Transaction.GetObject(item.GetObjectId(data.Database), OpenMode.ForWrite, true) as Entity;
                                if (arg != null && !arg.IsErased)
                                    arg.Erase();
                            }
                    }

                    // Only the first object id in the "Line" record is erased.
                    rowText = data.Transaction.GetObject(row.GetAt(ToolbarNodManager.RowLine), OpenMode.ForWrite) as Xrecord;
                    if (rowText.Data != null)
                    {
                        var arr = rowText.Data.AsArray();
                        if (arr.Length > 0)
                        {
                            var arg = data.Transaction.GetObject(arr[0].GetObjectId(data.Database), OpenMode.ForWrite, true) as Entity;
                            if (arg != null && !arg.IsErased)
                                arg.Erase();
                        }
                    }
                    // The row dictionary is removed only after its drawing entities have been
                    // erased.
                    rows.Remove(id);
                }
            }
        }

        /// <summary>
        /// Wczytuje wszystkie dostepne identyfikatory rekordów z dostarczonego toolbaru.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="table">Encja toolbaru w NOD.</param>
        /// <returns>Posortowana lista identyfikatorów z danego toolbaru.</returns>
        public static System.Collections.Generic.List<string> GetAllRowIds(TransactionData data, DBDictionary table)
        {
            // Returns the ids in their stored order and never sorts them; the list is empty when
            // the order record has no data.
            var output = new System.Collections.Generic.List<string>();
            var rows = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;

            var rowsOrder = data.Transaction.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForRead) as Xrecord;
            if (rowsOrder.Data != null)
                output.AddRange(rowsOrder.Data.AsArray().Select(x => (string)x.Value).ToArray());

            return output;
        }

        /// <summary>
        /// Usuwa toolbar o podanym identyfikatorze.
        /// Użytkownik jest odpowiedzialny za zrobienie Commit na transakcji, która przekazana jest przez dostarczone argumenty.
        /// </summary>
        /// <param name="data">Dane potrzebne do obsługi transakcji.</param>
        /// <param name="tableId">Identyfikator usuwanego toolbaru.</param>
        public static void DeleteTable(TransactionData data, string tableId)
        {
            // Like GetTable, this assumes ToolbarEntry is not null.
            var tables = data.ToolbarEntry.OpenSubDictionary(data.Transaction, new string[]
                    { 
                        ToolbarNodManager.Tables
                    }
                );

            if (tables == null)
                return;

            if (!tables.IsWriteEnabled)
                tables.UpgradeOpen();

            // The Tables dictionary is fetched again explicitly for write. From here on that
            // instance is the one that gets changed.
            tables = data.Transaction.GetObject(data.ToolbarEntry.GetAt(ToolbarNodManager.Tables), OpenMode.ForWrite) as DBDictionary;
            if (tables.Contains(tableId))
            {
                var table = data.Transaction.GetObject(tables.GetAt(tableId), OpenMode.ForWrite) as DBDictionary;
                var boundary = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.TableBoundary), OpenMode.ForWrite) as Xrecord;
                var bd = boundary.Data == null ? null : boundary.Data.AsArray();

                // The boundary record can be empty. Only its first object id is erased.
                if (bd != null && bd.Length > 0)
                {
                    var boundaryObjectId = bd[0].GetObjectId(data.Database);
                    var boundaryLine = data.Transaction.GetObject(boundaryObjectId, OpenMode.ForWrite, true) as Entity;
                    if (!boundaryLine.IsErased)
                        boundaryLine.Erase();
                }

                boundary = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;
                bd = boundary.Data == null ? null : boundary.Data.AsArray();
                if (bd != null && bd.Length > 0)
                {
                    var headerObjectId = bd[0].GetObjectId(data.Database);
                    var backgroundPlate = data.Transaction.GetObject(headerObjectId, OpenMode.ForWrite, true) as Entity;
                    if (!backgroundPlate.IsErased)
                        backgroundPlate.Erase();
                }
                
                var columns = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;
                var keys = new System.Collections.Generic.List<string>();
                keys.Add(ToolbarNodManager.HeaderColumn);

                var generator = new ColumnIdGenerator();
                // Collects "Header" plus Column0..ColumnN in the same order they were created,
                // stopping at the first gap.
                for (int i = 0; ; i++)
                {
                    var genKey = generator.GetNextName();
                    if (columns.Contains(genKey))
                        keys.Add(genKey);
                    else
                        break;
                }

                for (int i =0; i< keys.Count; i++)
                {
                    var key = keys[i];
                    boundary = data.Transaction.GetObject(columns.GetAt(key), OpenMode.ForRead) as Xrecord;
                    bd = boundary.Data == null ? null : boundary.Data.AsArray();

                    // Each column record is expected to hold its text entity id at index 0.
                    if (bd != null && bd.Length > 0)
                    {
                        var headerObjectId = bd[0].GetObjectId(data.Database);
                        var headerLine = data.Transaction.GetObject(headerObjectId, OpenMode.ForWrite, true) as Entity;
                        if (!headerLine.IsErased)
                            headerLine.Erase();

                        // Every column except the last one also stores a separator line id at
                        // index 3. The last column has none.
                        if (i < keys.Count -1)
                        {
                            // header interval - lines created between header columns
                            headerObjectId = bd[3].GetObjectId(data.Database);
                            headerLine = data.Transaction.GetObject(headerObjectId, OpenMode.ForWrite, true) as Entity;
                            if (!headerLine.IsErased)
                                headerLine.Erase();
                        }
                    }

                }
                boundary = data.Transaction.GetObject(columns.GetAt(ToolbarNodManager.HeaderLine), OpenMode.ForRead) as Xrecord;
                bd = boundary.Data == null ? null : boundary.Data.AsArray();
                 
                if (bd != null && bd.Length > 0)
                {
                    var headerLineObjectId = bd[0].GetObjectId(data.Database);
                    var headerLine = data.Transaction.GetObject(headerLineObjectId, OpenMode.ForWrite, true) as Entity;
                    if (!headerLine.IsErased)
                        headerLine.Erase();
                }

                // The sum row is optional, so it is handled only when its dictionary exists.
                if (table.Contains(ToolbarNodManager.SumRow))
                {
                    columns = data.Transaction.GetObject(table.GetAt(ToolbarNodManager.SumRow), OpenMode.ForRead) as DBDictionary;
                    if (columns != null)
                    {
                        boundary = data.Transaction.GetObject(columns.GetAt(ToolbarNodManager.SumRowText), OpenMode.ForRead) as Xrecord;
                        bd = boundary.Data == null ? null : boundary.Data.AsArray();

                        if (bd != null && bd.Length > 0)
                        {
                            // The "Text" record can hold several entities, and every one of them
                            // is erased.
                            for (int i = 0; i < bd.Length; i++)
                            {
                                var sumRowLineObjectId = bd[i].GetObjectId(data.Database);
                                var sumRowLine = data.Transaction.GetObject(sumRowLineObjectId, OpenMode.ForWrite, true) as Entity;
                                if (!sumRowLine.IsErased)
                                    sumRowLine.Erase();
                            }
                        }

                        boundary = data.Transaction.GetObject(columns.GetAt(ToolbarNodManager.SumRowLine), OpenMode.ForRead) as Xrecord;
                        bd = boundary.Data == null ? null : boundary.Data.AsArray();
                        if (bd != null && bd.Length > 0)
                        {
                            var sumRowLineObjectId = bd[0].GetObjectId(data.Database);
                            var sumRowLine = data.Transaction.GetObject(sumRowLineObjectId, OpenMode.ForWrite, true) as Entity;
                            if (!sumRowLine.IsErased)
                                sumRowLine.Erase();
                        }
                    }
                }

                // The NOD entry is removed only after the table's entities are erased. Row
                // entities are not erased here.
                tables.Remove(tableId);
            }
        }
    }
}
