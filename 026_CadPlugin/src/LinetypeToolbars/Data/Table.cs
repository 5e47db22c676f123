/*
 * Builds and maintains a drawing table that lists attributes: a closed boundary polyline, a title
 * text, column header texts with divider lines, one line and one row of texts per attribute, and
 * an optional sum row. The object ids of these entities are stored in Xrecords under the table's
 * entry in the named object dictionary, reached through ToolbarNodManager. Create or Load builds
 * the object. Refresh first repairs missing or wrong entities in a separate committed transaction,
 * then opens every entity into a LoadedTableEntities cache, fills row values and column totals,
 * and positions everything from measured text widths. The mutating methods edit the dictionary
 * records first and then call Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;

using MyUtilities.Geometry;
using HoheBreiteCalculator = CadPlugin.HatchToolbars.Data.HoheBreiteCalculator;
using CadPlugin.LinetypeToolbars.Data.TableDatas;

using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;
using Vector2d = Teigha.Geometry.Vector2d;
using Vector3d = Teigha.Geometry.Vector3d;

namespace CadPlugin.LinetypeToolbars.Data
{
   /// <summary>
   /// Both constructors are private, so instances come only from Create or Load; two instances for
   /// the same stored table compare equal through Id.
   /// </summary>
   internal class Table
   {
      /// <summary>
      /// Static, so it is shared by every table; it is only applied to MText created by the Check
      /// methods, so changing it leaves existing texts at their old height.
      /// </summary>
      public static double TextSize = 1.0;

      public string Id { get; private set; }

      public TransactionData Transaction { get; private set; }

      /// <summary>
      /// The getter throws once Delete has set the list to null. The setter casts to
      /// List&lt;Attribute&gt;, so any other IList implementation throws InvalidCastException.
      /// </summary>
      public IList<Attribute> Attributes
      {
         get
         {
            if(__Attributes == null)
               throw new InvalidOperationException("Table attributes have not been loaded!");
            return __Attributes;
         }

         set
         {
            __Attributes = (List<Attribute>)value;
         }
      }

      private List<Attribute> __Attributes = null;

      private LoadedTableEntities __Entities = null;
      /// <summary>
      /// Lazy cache: the first read runs Refresh, which can create and move entities, so even
      /// read-only members such as Boundary or GetTableName may change the drawing.
      /// </summary>
      private LoadedTableEntities Entities
      {
         get
         {
            if(__Entities == null)
            {
               Refresh();
            }
            return __Entities;
         }
      }

      public Polyline Boundary
      {
         get
         {
            return Entities.Boundary;
         }
      }

      /// <summary>
      /// The table's own dictionary, holding the TableHeader, TableBoundary, TableColumns and Rows
      /// entries and, when present, SumRow.
      /// </summary>
      private DBDictionary nodEntry;
      private TableSettings tableSettings { get; set; }

      /// <summary>
      /// Used by Create. AssignNewId must register the new table in the dictionary so that GetTable
      /// finds it; otherwise construction throws. The settings are cloned so later edits to the
      /// caller's instance do not reach this table.
      /// </summary>
      private Table(TransactionData data, TableSettings tableSettings)
      {
         Transaction = data;
         Attributes = new List<Attribute>();
         this.tableSettings = tableSettings.Clone();
         Id = AssignNewId(data, tableSettings);
         nodEntry = ToolbarNodManager.GetTable(Transaction, Id);
         if(nodEntry == null)
            throw new ApplicationException("Table doesn't exist in nod!");
      }

      /// <summary>
      /// Used by Load. Settings come from the stored entry, and a missing entry or missing settings
      /// throws instead of returning a half-built table.
      /// </summary>
      private Table(TransactionData data, string id)
      {
         Id = id;
         Transaction = data;
         Attributes = new List<Attribute>();
         nodEntry = ToolbarNodManager.GetTable(Transaction, Id);
         if(nodEntry == null)
            throw new ApplicationException("Table doesn't exist in nod!");
         tableSettings = ToolbarNodManager.LoadTableSettings(data, nodEntry);

         if(tableSettings == null)
            throw new NullReferenceException("TableSettings for existing table not found!");
      }

      /// <summary>
      /// Reads the title MText held in the cache, so the first call triggers a full Refresh.
      /// </summary>
      public string GetTableName()
      {
         return Entities.Header.Text;
      }

      /// <summary>
      /// Rebuilds the list from the stored row keys, each of which is the handle string of an
      /// attribute's main entity. Rows whose attribute ObjectManager cannot resolve are skipped,
      /// and a key that does not parse as a handle throws on .Value.
      /// </summary>
      public void InitializeAttributes()
      {
         Attributes = new List<Attribute>();
         List<string> ids = ToolbarNodManager.GetAllRowIds(Transaction, nodEntry);

         foreach(string id in ids)
         {
            Handle h = id.ConvertToHandle().Value;
            ObjectId entId = Transaction.Database.GetObjectId(false, h, 0);
            Attribute a = Transaction.ObjectManager.GetAttribute(entId);
            if(a != null)
               Attributes.Add(a);
         }
      }

      /// <summary>
      /// Handles an edited MText in one of two ways. For the title text, the header record's cached
      /// text is updated. For a row text, the row is found through the link stored on the text, and
      /// if the text is that row's first column, its contents become the attribute's prefix. Texts
      /// that carry no row link, such as column headers and sum texts, return without a Refresh.
      /// </summary>
      public void TableUpdated(MText text)
      {
         Xrecord rec;
         TypedValue[] vals;

         rec = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;

         vals = rec.Data.AsArray();
         var entId = vals[0].GetObjectId(Transaction.Database);

         // The header record written by CheckHeader has the layout [0] MText id, [1] copy of its
         // contents.
         if(entId == text.ObjectId)
         {
            vals[1] = new TypedValue((int)DxfCode.Text, text.Contents);
            rec.UpgradeOpen();
            rec.Data = new ResultBuffer(vals);
            Refresh();

            return;
         }
         // Only texts created by CheckRows carry AttributeTextLinkId, and its value is the row id,
         // which equals the attribute handle string.
         string rowId = text.LoadExtensionString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeTextLinkId);

         if(string.IsNullOrEmpty(rowId))
            return;

         DBDictionary rows = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;
         DBDictionary row = Transaction.Transaction.GetObject(rows.GetAt(rowId), OpenMode.ForRead) as DBDictionary;

         if(row == null)
         {
            System.Diagnostics.Debug.WriteLine("Row not found in the table!");
            return;
         }

         rec = Transaction.Transaction.GetObject(row.GetAt(ToolbarNodManager.RowText), OpenMode.ForRead) as Xrecord;
         vals = rec.Data.AsArray();

         entId = vals[0].GetObjectId(Transaction.Database);

         // Only slot 0 of RowText holds the name column. Edits to the value columns are not saved
         // here; the Refresh below rewrites them through LoadedRow.
         if(entId == text.ObjectId)
         {
            var h = rowId.ConvertToHandle().Value;
            var attId = Transaction.Database.GetObjectId(false, h, 0);
            var att = Transaction.ObjectManager.GetAttribute(attId);
            att.SetNewPrefix(text.Contents, true);
         }
         Refresh();
      }

      /// <summary>
      /// Writes the new name to both the title MText and slot 1 of the header record. Refresh runs
      /// only when the new name is more than 1.5 times the old length. For example, going from 5
      /// characters to 8 refreshes, since 8 &gt; 7.5, but going to 7 does not. An empty old name
      /// makes any non-empty name refresh.
      /// </summary>
      public void ChangeName(string newName)
      {
         Xrecord nameRec;
         TypedValue[] vals;

         nameRec = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForWrite) as Xrecord;

         vals = nameRec.Data.AsArray();
         var ent = Transaction.Transaction.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText;
         string oldName = ent.Contents;

         ent.Contents = newName;

         nameRec.Data = new ResultBuffer(new TypedValue[]
         {
            vals[0],
            new TypedValue((int)DxfCode.Text, newName)
         });

         nameRec.Dispose();
         ent.Dispose();
         if(newName.Length > oldName.Length * 1.5)
            Refresh();
      }

      /// <summary>
      /// Duplicates, judged by List.Contains, are ignored. The link is kept in both directions
      /// through at.AddTable, and the row key is the decimal handle value of the main entity, which
      /// the loading code parses back. Passing refresh = false lets Create add many rows and lay
      /// out the table once.
      /// </summary>
      public void AddAttribute(Attribute at, bool refresh = true)
      {
         if(Attributes.Contains(at))
            return;

         Attributes.Add(at);
         at.AddTable(this);

         ToolbarNodManager.AddNewRow(Transaction, nodEntry, at.MainEntity.ObjectId.Handle.Value.ToString());

         if(refresh)
            Refresh();
      }

      /// <summary>
      /// The reverse of AddAttribute: it unlinks both sides, drops the row with the same handle key
      /// and refreshes. Attributes not in the list are ignored.
      /// </summary>
      public void RemoveAttribute(Attribute at)
      {
         if(!Attributes.Contains(at))
            return;
         Attributes.Remove(at);
         at.RemoveTable(this);

         ToolbarNodManager.RemoveRows(Transaction, nodEntry, at.MainEntity.ObjectId.Handle.Value.ToString());

         Refresh();
      }

      /// <summary>
      /// Returns ObjectId.Null when the text has no row link or the link does not parse. Otherwise
      /// the row id, which is a handle, resolves to the attribute's main entity.
      /// </summary>
      public ObjectId GetAttributeId(MText text)
      {
         ObjectId id = ObjectId.Null;
         string handle = text.LoadExtensionString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeTextLinkId);

         if(string.IsNullOrEmpty(handle))
            return id;
         var h = handle.ConvertToHandle();
         if(!h.HasValue)
            return id;

         id = Transaction.Database.GetObjectId(false, h.Value, 0);

         return id;
      }

      /// <summary>
      /// Reads the stored rows rather than the Attributes list, so it works on a loaded table
      /// before InitializeAttributes. Unlike InitializeAttributes, it does not check that each id
      /// resolves to an attribute.
      /// </summary>
      public IEnumerable<ObjectId> GetAllAttributeIds()
      {
         List<ObjectId> ids = new List<ObjectId>();
         var rowIds = ToolbarNodManager.GetAllRowIds(Transaction, nodEntry);

         foreach(var rowId in rowIds)
         {
            var h = rowId.ConvertToHandle().Value;
            var id = Transaction.Database.GetObjectId(false, h, 0);
            ids.Add(id);
         }

         return ids;
      }

      /// <summary>
      /// Like every cache reader, the first call triggers Refresh.
      /// </summary>
      public IEnumerable<Entity> GetAllEntities()
      {
         return Entities.GetAll();
      }

      /// <summary>
      /// Attributes are unlinked and their rows removed while the list is still filled, because the
      /// handle keys are taken from it. The list is then cleared and nulled before the table entry
      /// is deleted, so any later use of Attributes throws.
      /// </summary>
      public void Delete()
      {
         foreach(var attribute in Attributes)
         {
            attribute.RemoveTable(this);
         }

         ToolbarNodManager.RemoveRows(Transaction, nodEntry, Attributes.Select(x =>
         {
            return x.MainEntity.ObjectId.Handle.Value.ToString();
         }).ToArray());

         Attributes.Clear();
         Attributes = null;
         ToolbarNodManager.DeleteTable(Transaction, Id);
      }

      /// <summary>
      /// Checks only the entity kind, meaning the three types a table is built from; it does not
      /// check whether the entity belongs to a table.
      /// </summary>
      public static bool IsTableObjectType(Entity ent)
      {
         return ent is Line ||
                ent is Polyline ||
                ent is MText;
      }

      public static bool IsTableEntity(TransactionData data, Entity ent)
      {
         return ToolbarNodManager.IsTableEntity(data, ent);
      }

      /// <summary>
      /// Every entity created by the Check methods stores the table id under TableId. A null or
      /// empty value is passed through, null is returned when there is no Tables subdictionary, and
      /// the id is not checked against that subdictionary.
      /// </summary>
      public static string GetTableId(TransactionData data, Entity ent)
      {
         string handle = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.TableId);
         if(string.IsNullOrEmpty(handle))
            return handle;

         DBDictionary tableDic = data.ToolbarEntry.OpenSubDictionary(data.Transaction, ToolbarNodManager.Tables);
         if(tableDic == null)
            return null;

         return handle;
      }

      private static string AssignNewId(TransactionData tr, TableSettings tableSetting)
      {
         string handle = ToolbarNodManager.CreateAndInitializeTableId(tr, tableSetting);
         return handle;
      }

      /// <summary>
      /// The constructor already registers the entry, so the Refresh at the end is what creates and
      /// positions all table entities in one pass.
      /// </summary>
      public static Table Create(TransactionData data, IEnumerable<Attribute> attributes, TableSettings tableSetting)
      {
         Table newTable = new Table(data, tableSetting);

         newTable.tableSettings = tableSetting.Clone();

         foreach(var att in attributes)
            newTable.AddAttribute(att, false);
         
         newTable.Refresh();

         return newTable;
      }

      /// <summary>
      /// Returns null only when the Tables subdictionary exists and lacks the id; in every other
      /// case the constructor runs and throws if the entry cannot be found.
      /// </summary>
      public static Table Load(TransactionData data, string id, bool openErased = false)
      {
         DBDictionary tables = data.ToolbarEntry.OpenSubDictionary(data.Transaction, ToolbarNodManager.Tables);

         if(tables != null && !tables.Contains(id))
            return null;

         Table table = new Table(data, id);
         return table;
      }

      /// <summary>
      /// Equality rests only on Id, so separately loaded instances of one table match, and
      /// GetHashCode agrees with it.
      /// </summary>
      public override bool Equals(object obj)
      {
         Table t = obj as Table;
         if(t == null)
            return false;

         return t.Id == Id;
      }

      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }

      public override string ToString()
      {
         return "Table: " + Id;
      }


      /// <summary>
      /// Runs the repairs in a separate transaction from the database's TransactionManager and
      /// commits it, so the records are complete before Refresh reads them through the outer
      /// transaction. The order puts boundary and header first, then columns, rows and the sum row.
      /// A null dictionary is only logged.
      /// </summary>
      private void CheckAllEntities()
      {
         using(Transaction tr = Transaction.Database.TransactionManager.StartTransaction())
         {
            TransactionData data = TransactionData.Create(Transaction.Document, tr);

            DBDictionary nod = tr.GetObject(nodEntry.ObjectId, OpenMode.ForWrite) as DBDictionary;
            if(nod == null)
               System.Diagnostics.Debug.WriteLine("Table checking invoked on non table");

            var tableName = Id;

            CheckBoundary(tr, data, nod, tableName);
            CheckHeader(tr, data, nod, tableName);
            CheckColumnsHeader(tr, data, nod, tableName, tableSettings);
            CheckRows(tr, data, nod, tableName, tableSettings);
            CheckRowSum(tr, data, nod, tableName, tableSettings);

            tr.Commit();
         }
      }

      /// <summary>
      /// Runs only when the SumRow and SumRowText entries exist. Each column gets one MText,
      /// initialised to Σ. Refresh keeps that symbol in slot 0 and overwrites the other slots with
      /// totals.
      /// </summary>
      private static void CheckRowSum(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSettings)
      {
         TypedValue[] vals;
         bool exists = false;
         bool all = false;

         if(!table.Contains(ToolbarNodManager.SumRow))
            return;

         DBDictionary sum = tr.GetObject(table.GetAt(ToolbarNodManager.SumRow), OpenMode.ForRead) as DBDictionary;
         if(!sum.Contains(ToolbarNodManager.SumRowText))
            return;

         Xrecord rec = tr.GetObject(sum.GetAt(ToolbarNodManager.SumRowText), OpenMode.ForWrite) as Xrecord;


         // A record with fewer slots than TotalColumnsCount is rebuilt entirely. For example, with
         // 3 columns and 2 stored ids, all three texts are created again. Otherwise only slots
         // whose id is null or does not open get a new text, and any entity type counts as
         // present.
         vals = rec.Data != null ? rec.Data.AsArray() : null;
         if(vals == null || vals.Length < tableSettings.TotalColumnsCount)
         {
            all = true;
            vals = new TypedValue[tableSettings.TotalColumnsCount];
         }

         MText mtext;
         for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
         {
            exists = false;
            if(!all)
            {
               var tempId = vals[j].GetObjectId(data.Database);
               if(tempId != ObjectId.Null)
               {
                  var ent = GetEntity(data, vals[j]);
                  if(ent != null)
                     exists = true;
               }
            }

            if(all || !exists)
            {
               mtext = tr.CreateEntity<MText>(data.ModelSpace);

               mtext.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mtext.ObjectId.Handle.ConvertToString());

               mtext.TextHeight = TextSize;
               mtext.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
               mtext.Contents = "Σ";
               vals[j] = mtext.ObjectId.ToTypedValue();
            }
         }

         rec.Data = new ResultBuffer(vals);

         exists = false;
         Line l;

         // The sum line record holds a single line id, and missing or empty data gets a one-slot
         // array before a new line is created.
         rec = tr.GetObject(sum.GetAt(ToolbarNodManager.SumRowLine), OpenMode.ForRead) as Xrecord;
         vals = rec.Data != null ? rec.Data.AsArray() : null;
         if(vals != null && vals.Length > 0)
         {
            var tempId = vals[0].GetObjectId(data.Database);
            var ent = GetEntity(data, vals[0]);
            if(ent != null)
               exists = true;
         }
         else
            vals = new TypedValue[1];

         if(!exists)
         {
            l = tr.CreateEntity<Line>(data.ModelSpace);
            l.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, l.ObjectId.Handle.ConvertToString());

            l.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
            vals[0] = l.ObjectId.ToTypedValue();
            rec.UpgradeOpen();
            rec.Data = new ResultBuffer(vals);
         }
      }

      /// <summary>
      /// Walks the rows in the order kept in the RowsOrder Xrecord, where each value is a row id
      /// string. For each row it makes sure RowText holds TotalColumnsCount MText ids and RowLine
      /// holds one Line id, creating whatever is missing.
      /// </summary>
      private static void CheckRows(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSettings)
      {

         TypedValue[] vals;
         bool exists = false;


         DBDictionary rows = tr.GetObject(table.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;
         Xrecord order = tr.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForRead) as Xrecord;


         string[] rowIds = order.Data != null ? order.Data.AsArray().Select(x => (string)x.Value).ToArray() : null;

         if(rowIds != null)
         {
            foreach(var id in rowIds)
            {
               var row = tr.GetObject(rows.GetAt(id), OpenMode.ForRead) as DBDictionary;
               Xrecord rec = tr.GetObject(row.GetAt(ToolbarNodManager.RowText), OpenMode.ForWrite) as Xrecord;


               vals = rec.Data != null ? rec.Data.AsArray() : null;
               bool all = false;
               // As in the sum row, a short or missing record causes every text in the row to be
               // recreated.
               if(vals == null || vals.Length < tableSettings.TotalColumnsCount)
               {
                  all = true;
                  vals = new TypedValue[tableSettings.TotalColumnsCount];
               }

               MText mtext;
               for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
               {
                  exists = false;
                  if(!all)
                  {
                     var ent = GetEntity(data, vals[j]);

                     // A slot counts as valid only if it opens as MText, so an id that points to
                     // another entity type is replaced.
                     if(ent != null && ent is MText)
                        exists = true;
                  }

                  if(all || !exists)
                  {
                     mtext = tr.CreateEntity<MText>(data.ModelSpace);

                     mtext.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mtext.ObjectId.Handle.ConvertToString());

                     mtext.TextHeight = TextSize;
                     mtext.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
                     // This link lets TableUpdated and GetAttributeId find the row and its
                     // attribute from any of the row's texts.
                     mtext.SaveExtensionDataString(tr, ExtensionDictionaryEntries.AttributeTextLinkId, id);
                     vals[j] = mtext.ObjectId.ToTypedValue();
                  }
               }
               rec.Data = new ResultBuffer(vals);


               Line l;

               Xrecord r = tr.GetObject(row.GetAt(ToolbarNodManager.RowLine), OpenMode.ForRead) as Xrecord;
               vals = r.Data != null ? r.Data.AsArray() : null;
               exists = false;
               if(vals != null && vals.Length > 0)
               {
                  var ent = GetEntity(data, vals[0]);

                  if(ent != null && ent is Line)
                     exists = true;
               }

               if(!exists)
               {
                  l = tr.CreateEntity<Line>(data.ModelSpace);
                  l.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, l.ObjectId.Handle.ConvertToString());

                  l.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
                  r.UpgradeOpen();
                  r.Data = new ResultBuffer(new TypedValue[] { l.ObjectId.ToTypedValue() });
               }
            }
         }
      }

      /// <summary>
      /// Each column record has the layout [0] header MText, [1] column type as Int32, [2] column
      /// name and, for every column except the last, [3] the divider line. With 3 columns the
      /// records have 4, 4 and 3 slots, which gives two dividers.
      /// </summary>
      private static void CheckColumnsHeader(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSetting)
      {
         TypedValue[] vals;
         bool exists = false;

         {
            DBDictionary columnTexts = tr.GetObject(table.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;
            var columnList = tableSetting.GetAllColumns();

            exists = false;
            bool all = false;
            Xrecord rec;
            for(int i = 0; i < tableSetting.TotalColumnsCount; i++)
            {
               TableColumn key = columnList[i];
               rec = tr.GetObject(columnTexts.GetAt(key.ColumnId), OpenMode.ForWrite) as Xrecord;
               vals = rec.Data != null ? rec.Data.AsArray() : null;
               bool changed = false;

               all = false;
               // Only an empty record triggers a full rebuild here, unlike the rows, which also
               // rebuild on a short record.
               if(vals == null || vals.Length == 0)
               {
                  all = true;
                  vals = new TypedValue[i < columnList.Count - 1 ? 4 : 3];
               }

               exists = false;
               if(!all)
               {
                  var ent = GetEntity(data, vals[0]);

                  if(ent != null && ent is MText)
                     exists = true;
               }

               if(all || !exists)
               {
                  MText mtext = tr.CreateEntity<MText>(data.ModelSpace);

                  mtext.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mtext.ObjectId.Handle.ConvertToString());

                  mtext.TextHeight = TextSize;
                  mtext.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
                  mtext.Contents = key.Name;

                  vals[0] = mtext.ObjectId.ToTypedValue();

                  changed = true;
               }

               // Type and name are refreshed in the array every time, but the record is rewritten
               // only when an entity was recreated, so the stored type and name change only then.
               vals[1] = new TypedValue((int)DxfCode.Int32, (int)key.Column);
               vals[2] = new TypedValue((int)DxfCode.Text, key.Name);

               exists = false;

               if(i < columnList.Count - 1)
               {
                  if(!all)
                  {
                     var ent = GetEntity(data, vals[3]);

                     if(ent != null && ent is Line)
                        exists = true;
                  }

                  if(all || !exists)
                  {
                     Line l;
                     l = tr.CreateEntity<Line>(data.ModelSpace);


                     l.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, l.ObjectId.Handle.ConvertToString());

                     l.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
                     vals[3] = l.ObjectId.ToTypedValue();


                     changed = true;
                  }
               }
               if(changed)
                  rec.Data = new ResultBuffer(vals);
            }
         }

         exists = false;

         // The header line record lives inside the TableColumns dictionary under HeaderLine;
         // Refresh places that line under the title.
         DBDictionary rows = tr.GetObject(table.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;
         Xrecord rowsOrder = tr.GetObject(rows.GetAt(ToolbarNodManager.HeaderLine), OpenMode.ForRead) as Xrecord;
         vals = rowsOrder.Data != null ? rowsOrder.Data.AsArray() : null;
         exists = false;
         if(vals != null && vals.Length > 0)
         {
            var ent = GetEntity(data, vals[0]);

            if(ent != null && ent is Line)
               exists = true;
         }
         if(!exists)
         {
            Line l;
            l = tr.CreateEntity<Line>(data.ModelSpace);

            l.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, l.ObjectId.Handle.ConvertToString());

            l.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
            rowsOrder.UpgradeOpen();
            rowsOrder.Data = new ResultBuffer(new TypedValue[] { l.ObjectId.ToTypedValue() });
            rowsOrder.DowngradeOpen();
         }
      }

      /// <summary>
      /// Makes sure the title MText exists. A new one gets the default content shown below, and its
      /// contents are mirrored into slot 1 of the record, the slot that ChangeName and TableUpdated
      /// also keep up to date.
      /// </summary>
      private static void CheckHeader(Transaction tr, TransactionData data, DBDictionary table, string tableName)
      {
         bool exists = false;
         {
            // provjeravamo osnovni tekst tabele "Längenauszug"
            Xrecord header = tr.GetObject(table.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;

            TypedValue[] vals = header.Data != null ? header.Data.AsArray() : null;
            if(vals != null && vals.Length > 0)
            {
               var ent = GetEntity(data, vals[0]);

               if(ent != null && ent is MText)
                  exists = true;
            }
            if(!exists)
            {
               MText mtext = tr.CreateEntity<MText>(data.ModelSpace);

               mtext.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mtext.ObjectId.Handle.ConvertToString());

               mtext.TextHeight = TextSize;
               mtext.Contents = "Längenauszug";
               mtext.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
               header.UpgradeOpen();
               header.Data = new ResultBuffer(new TypedValue[] { mtext.ObjectId.ToTypedValue(), new TypedValue((int)DxfCode.Text, mtext.Contents) });
               header.DowngradeOpen();
            }
         }
      }

      /// <summary>
      /// Makes sure a closed boundary polyline exists and has exactly 4 vertices. When the count
      /// differs, vertices are added or removed at index 0 and all four are reset to the origin.
      /// For example, 6 vertices lose the first two. Refresh later sets the real corners.
      /// </summary>
      private static void CheckBoundary(Transaction tr, TransactionData data, DBDictionary table, string tableName)
      {
         bool exists = false;
         {
            // provjeravamo osnovni border boundary
            Xrecord boundaryRec = tr.GetObject(table.GetAt(ToolbarNodManager.TableBoundary), OpenMode.ForRead) as Xrecord;
            Polyline boundary = null;

            TypedValue[] vals = boundaryRec.Data != null ? boundaryRec.Data.AsArray() : null;

            if(vals != null && vals.Length > 0)
            {
               var ent = GetEntity(data, vals[0]);

               if(ent != null && ent is Polyline)
               {
                  exists = true;
                  boundary = (Polyline)ent;
               }
            }
            if(!exists)
            {
               boundary = tr.CreateEntity<Polyline>(data.ModelSpace);

               boundary.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, boundary.ObjectId.Handle.ConvertToString());

               boundary.Closed = true;

               boundary.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
               boundaryRec.UpgradeOpen();
               boundaryRec.Data = new ResultBuffer(new TypedValue[] { boundary.ObjectId.ToTypedValue() });
            }

            if(boundary.NumberOfVertices != 4)
            {
               while(boundary.NumberOfVertices < 4)
                  boundary.AddVertexAt(0, new Point2d(), 0, 0, 0);

               while(boundary.NumberOfVertices > 4)
                  boundary.RemoveVertexAt(0);

               for(int i = 0; i < 4; i++)
                  boundary.SetPointAt(i, new Point2d());
            }
         }
      }

      /// <summary>
      /// Opens for write, because Refresh and the Check methods modify the returned entities. Any
      /// Teigha runtime exception while resolving or opening the id becomes null, which callers
      /// treat as a missing entity.
      /// </summary>
      private static Entity GetEntity(TransactionData data, TypedValue val)
      {
         try
         {
            var id = val.GetObjectId(data.Database);
            var ent = data.Transaction.GetObject(id, OpenMode.ForWrite) as Entity;
            return ent;
         }
         catch(Teigha.Runtime.Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Runs the repair pass, then replaces the cache with freshly opened entities. It fills row
      /// texts and sum totals, measures column widths, and places the title, the lines and every
      /// text from the top-left corner downwards. It relies on CheckAllEntities having filled every
      /// record it indexes.
      /// </summary>
      public void Refresh()
      {
         CheckAllEntities();
         Transaction tr = Transaction.Transaction;


         __Entities = new LoadedTableEntities();
         TypedValue[] vals;

         Xrecord rec;
         DBDictionary text;

         rec = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableBoundary), OpenMode.ForRead) as Xrecord;
         vals = rec.Data.AsArray();
         Entities.Boundary = tr.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Polyline;

         rec = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;
         vals = rec.Data.AsArray();
         Entities.Header = tr.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText;

         var columns = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;
         int i = 0;
         var list = tableSettings.GetAllColumns();
         foreach(var key in list)
         {
            rec = tr.GetObject(columns.GetAt(key.ColumnId), OpenMode.ForRead) as Xrecord;
            vals = rec.Data.AsArray();
            Entities.ColumnHeaderTexts.Add(tr.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText);
            // Only the first Count - 1 columns own a divider, which matches the record layout
            // written by CheckColumnsHeader.
            if(i + 1 < list.Count)
               Entities.ColumnLines.Add(tr.GetObject(vals[3].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line);
            i++;
         }

         rec = tr.GetObject(columns.GetAt(ToolbarNodManager.HeaderLine), OpenMode.ForRead) as Xrecord;
         vals = rec.Data.AsArray();
         Entities.HeaderLine = tr.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line;


         var rows = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;
         var order = tr.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForRead) as Xrecord;


         bool someExists = false;
         var ids = order.Data != null ? order.Data.AsArray().Select(x => (string)x.Value).ToArray() : null;
         // Holds one running total per value column, not a maximum. For example, rows with areas
         // 2.5 and 4 give 6.5 for that column. A row whose value cannot be computed adds nothing
         // to that column.
         double[] max = new double[tableSettings.Columns.Count];
         if(ids != null)
         {
            foreach(var id in ids)
            {
               text = tr.GetObject(rows.GetAt(id), OpenMode.ForRead) as DBDictionary;
               LoadedRow row = new LoadedRow(Transaction, id, text, tableSettings);
               Entities.Rows.Add(row);

               for(int j = 0; j < max.Length; j++)
               {
                  double val = 0;
                  bool ok = RowData.GetValueFromType(row.Attribute, tableSettings.Columns[j].Column, ref val);
                  if(!ok)
                     continue;
                  max[j] += val;
               }
               someExists = true;
            }
         }

         if(nodEntry.Contains(ToolbarNodManager.SumRow))
         {
            DBDictionary sum = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.SumRow), OpenMode.ForRead) as DBDictionary;

            if(sum != null)
            {
               if(sum.Contains(ToolbarNodManager.SumRowText))
               {
                  Entities.RowSumTexts.Clear();
                  rec = tr.GetObject(sum.GetAt(ToolbarNodManager.SumRowText), OpenMode.ForRead) as Xrecord;
                  vals = rec.Data.AsArray();
                  // Sum text 0 keeps its content, because column 0 is the name column. Text j
                  // shows the total of value column j - 1, and "-" is shown when there are no
                  // rows.
                  for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
                  {
                     Entities.RowSumTexts.Add(tr.GetObject(vals[j].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText);

                     if(j == 0)
                        continue;
                     string val = "-";
                     if(someExists)
                        val = max[j - 1].ToStringInvariant(2);
                     Entities.RowSumTexts.Last().Contents = val;
                  }

                  rec = tr.GetObject(sum.GetAt(ToolbarNodManager.SumRowLine), OpenMode.ForRead) as Xrecord;

                  vals = rec.Data.AsArray();
                  Entities.RowSumLine = tr.GetObject(vals[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line;
               }
            }
         }

         // 1. Määrimo širine kolona, uzimajući u obzir i širine svih tekstova
         double[] maxWidths = new double[tableSettings.TotalColumnsCount];
         // Each column is as wide as its widest header or row text; the sum texts are not
         // measured.
         for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
         {
            var ext = Entities.ColumnHeaderTexts[j].GeometricExtents;
            var width = ext.MaxPoint.X - ext.MinPoint.X;
            maxWidths[j] = width;
         }
         foreach(var row in Entities.Rows)
         {
            for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
            {
               var ext = row.Texts[j].GeometricExtents;
               var width = ext.MaxPoint.X - ext.MinPoint.X;

               if(maxWidths[j] < width)
                  maxWidths[j] = width;
            }
         }


         // The title's text height serves as both horizontal padding and vertical padding. The
         // table width is the column widths plus twice the padding per column; for example, widths
         // 3 and 5 with height 1 give 8 + 4 = 12.
         double lineSize = Entities.Header.TextHeight;
         double textOffset = Entities.Header.TextHeight;
         Vector2d textOffsetVector = new Vector2d(lineSize, -textOffset);
         Vector3d text3OffsetVector = new Vector3d(lineSize, -textOffset, 0);
         double tableWidth = maxWidths.Sum() + 2 * tableSettings.TotalColumnsCount * lineSize;
         var initPos = new Point2d(Entities.Header.Location.X, Entities.Header.Location.Y);

         // The top-left corner lies one padding unit left of and above the title location. Corners
         // 0 and 1 form the top edge, and corners 2 and 3 are set after the last row is placed.
         var topLeft = initPos.Add(new Vector2d(-lineSize, textOffset));
         Entities.Boundary.SetPointAt(0, topLeft);
         Entities.Boundary.SetPointAt(1, topLeft.Add(new Vector2d(tableWidth, 0)));

         // The header line sits below the title by its text height plus padding above and below.
         Point2d lastPos = topLeft.Add(new Vector2d(0, -(Entities.Header.TextHeight + 2 * textOffset)));

         Entities.HeaderLine.StartPoint = new Point3d(lastPos.X, lastPos.Y, 0);
         Entities.HeaderLine.EndPoint = Entities.HeaderLine.StartPoint.Add(new Vector3d(tableWidth, 0, 0));

         // prvo postavljamo pozicije kolona
         Point3d lastPos3 = new Point3d(lastPos.X, lastPos.Y, 0);
         double maxHeight = 0;
         // Each column cell is maxWidths[j] + 2 * lineSize wide, and its text is inset by one
         // padding unit. Divider j starts at the right edge of column j on the header line; its
         // end point is set at the bottom later.
         for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
         {
            var height = Entities.ColumnHeaderTexts[j].TextHeight + 2 * textOffset;
            if(maxHeight < height)
               maxHeight = height;
            Entities.ColumnHeaderTexts[j].Location = lastPos3.Add(text3OffsetVector);
            lastPos3 = lastPos3.Add(new Vector3d(maxWidths[j] + 2 * lineSize, 0, 0));
            if(j + 1 < tableSettings.TotalColumnsCount)
               Entities.ColumnLines[j].StartPoint = lastPos3;
         }

         // Each row band starts with the row line across its top and is as tall as its tallest
         // text plus two padding units; the X position never changes, only Y moves down.
         lastPos = lastPos.Add(new Vector2d(0, -maxHeight));
         foreach(var row in Entities.Rows)
         {
            lastPos3 = new Point3d(lastPos.X, lastPos.Y, 0);
            row.Line.StartPoint = lastPos3;
            row.Line.EndPoint = lastPos3.Add(new Vector3d(tableWidth, 0, 0));

            maxHeight = 0;
            for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
            {
               var txt = row.Texts[j];
               var height = txt.TextHeight + 2 * textOffset;
               if(maxHeight < height)
                  maxHeight = height;
               txt.Location = lastPos3.Add(text3OffsetVector);
               lastPos3 = lastPos3.Add(new Vector3d(maxWidths[j] + 2 * lineSize, 0, 0));
            }

            lastPos = lastPos.Add(new Vector2d(0, -maxHeight));
         }

         // The sum row is laid out only when CheckRowSum and the loading step produced its texts,
         // meaning the table has a SumRow entry.
         if(Entities.RowSumTexts.Count > 0)
         {
            lastPos3 = new Point3d(lastPos.X, lastPos.Y, 0);
            Entities.RowSumLine.StartPoint = lastPos3;
            Entities.RowSumLine.EndPoint = lastPos3.Add(new Vector3d(tableWidth, 0, 0));

            maxHeight = 0;
            for(int j = 0; j < tableSettings.TotalColumnsCount; j++)
            {
               var txt = Entities.RowSumTexts[j];
               txt.Location = lastPos3.Add(text3OffsetVector);
               var height = txt.TextHeight + 2 * textOffset;
               if(maxHeight < height)
                  maxHeight = height;
               lastPos3 = lastPos3.Add(new Vector3d(maxWidths[j] + 2 * lineSize, 0, 0));
            }
            lastPos = lastPos.Add(new Vector2d(0, -maxHeight));
         }

         // The bottom edge is the Y position reached after the last band, so the boundary encloses
         // every row.
         Entities.Boundary.SetPointAt(2, new Point2d(lastPos.X + tableWidth, lastPos.Y));
         Entities.Boundary.SetPointAt(3, new Point2d(lastPos.X, lastPos.Y));

         lastPos3 = new Point3d(lastPos.X, lastPos.Y, 0);
         // Dividers end at the same X offsets on the bottom edge as their start points on the
         // header line, so each one spans from the header line to the bottom.
         for(int j = 0; j < tableSettings.TotalColumnsCount - 1; j++)
         {
            lastPos3 = lastPos3.Add(new Vector3d(maxWidths[j] + 2 * lineSize, 0, 0));
            Entities.ColumnLines[j].EndPoint = lastPos3;
         }
      }

      /// <summary>
      /// Computes a row's cell value from the attribute's Area.Boundary polyline. Area and Length
      /// read it directly. Hoehe and Breite pass its vertices to HoheBreiteCalculator, whose result
      /// is the only source of false. Column types not listed leave value unchanged and return
      /// true.
      /// </summary>
      private class RowData
      {
         public static bool GetValueFromType(Attribute at, ColumnType type, ref double value)
         {
            bool ok = true;
            switch(type)
            {
               case ColumnType.Area:
                  value = at.Area.Boundary.Area;
                  break;
               case ColumnType.Length:
                  value = at.Area.Boundary.Length;
                  break;
               case ColumnType.Hoehe:
               case ColumnType.Breite:
                  double height = 0, width = 0;
                  List<Teigha.Geometry.Point3d> points = new List<Teigha.Geometry.Point3d>();
                  for(int i = 0; i < at.Area.Boundary.NumberOfVertices; i++)
                     points.Add(at.Area.Boundary.GetPoint3dAt(i));
                  ok = HoheBreiteCalculator.Calculate(ref height, ref width, points.Select(x => new MyUtilities.Geometry.Point3d(x.X, x.Y, x.Z)).ToArray());

                  if(type == ColumnType.Hoehe)
                     value = height;
                  else
                     value = width;
                  break;
            }

            return ok;
         }

      }

      /// <summary>
      /// Opens one row's line and texts for write from its dictionary. The row id is the
      /// attribute's handle string. Texts[0] is set to the prefix, and Texts[i + 1] to the value of
      /// settings.Columns[i]. A value that fails to compute leaves that text's previous content.
      /// </summary>
      private class LoadedRow : IDisposable
      {
         public Attribute Attribute { get; private set; }
         public Line Line { get; private set; }

         public List<MText> Texts { get; private set; }

         public string Id { get; private set; }

         public LoadedRow(TransactionData data, string id, DBDictionary rowDic, TableSettings settings)
         {
            Id = id;
            Texts = new List<MText>();

            Transaction tr = data.Transaction;

            TypedValue[] vals;


            ObjectId attId;
            {
               var h = id.ConvertToHandle().Value;
               attId = data.Database.GetObjectId(false, h, 0);
            }

            Attribute = data.ObjectManager.GetAttribute(attId);
            Xrecord rec = tr.GetObject(rowDic.GetAt(ToolbarNodManager.RowLine), OpenMode.ForWrite) as Xrecord;
            vals = rec.Data.AsArray();
            ObjectId lineId = vals[0].GetObjectId(data.Database);
            Line = tr.GetObject(lineId, OpenMode.ForWrite) as Line;

            ObjectId id3;



            for(int i = 0; i < settings.TotalColumnsCount; i++)
            {
               rec = tr.GetObject(rowDic.GetAt(ToolbarNodManager.RowText), OpenMode.ForWrite) as Xrecord;
               vals = rec.Data.AsArray();
               id3 = vals[i].GetObjectId(data.Database);
               Texts.Add(tr.GetObject(id3, OpenMode.ForWrite) as MText);
            }

            Texts[0].Contents = Attribute.Prefix;

            for(int i = 0; i < settings.ValueColumnsCount; i++)
            {
               TableColumn col = settings.Columns[i];
               double value = 0;
               bool ok = RowData.GetValueFromType(Attribute, col.Column, ref value);
               if(!ok)
                  continue;
               Texts[i + 1].Contents = value.ToStringInvariant(2);
            }
         }

         /// <summary>
         /// Disposes only the entities this row opened: its line and texts.
         /// </summary>
         public void Dispose()
         {
            Line.Dispose();
            foreach(var text in Texts)
               text.Dispose();
         }


         public IEnumerable<Entity> GetAllEntities()
         {
            List<Entity> list = new List<Entity>();
            list.Add(Line);
            list.AddRange(Texts);
            return list;
         }
      }
      /// <summary>
      /// Holds the entities opened by one Refresh so that layout and GetAll work on live objects.
      /// The sum texts and the sum line stay empty unless the table has a sum row.
      /// </summary>
      private class LoadedTableEntities : IDisposable
      {
         public Polyline Boundary { get; set; }
         public MText Header { get; set; }
         public Line HeaderLine { get; set; }
         public List<Line> ColumnLines { get; set; }
         public List<MText> ColumnHeaderTexts { get; set; }

         public List<LoadedRow> Rows { get; set; }
         public List<MText> RowSumTexts { get; set; }
         public Line RowSumLine { get; set; }

         public LoadedTableEntities()
         {
            ColumnLines = new List<Line>();
            ColumnHeaderTexts = new List<MText>();
            Rows = new List<LoadedRow>();
            RowSumTexts = new List<MText>();
         }

         public void Dispose()
         {
            Boundary.Dispose();
            Header.Dispose();
            HeaderLine.Dispose();

            foreach(var line in ColumnLines)
               line.Dispose();

            foreach(var text in ColumnHeaderTexts)
               text.Dispose();

            foreach(var row in Rows)
               row.Dispose();

            Boundary = null;
            Header = null;
            HeaderLine = null;
            ColumnLines = null;
            ColumnHeaderTexts = null;
            Rows = null;
            ColumnLines = null;
            RowSumLine = null;
         }

         /// <summary>
         /// Lists the boundary, title, header line, dividers, column headers and all row entities,
         /// and adds the sum texts and line only when they were loaded.
         /// </summary>
         public IEnumerable<Entity> GetAll()
         {
            List<Entity> list = new List<Entity>();
            list.Add(Boundary);
            list.Add(Header);
            list.Add(HeaderLine);
            list.AddRange(ColumnLines);
            list.AddRange(ColumnHeaderTexts);
            list.AddRange(Rows.SelectMany(x => x.GetAllEntities()).ToArray());
            if(RowSumTexts.Count > 0)
            {
               list.AddRange(RowSumTexts);
               list.Add(RowSumLine);
            }

            return list;
         }

      }
   }
}
