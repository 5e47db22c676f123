/*
 * Keeps a drawn summary table of hatch attributes in the drawing database, storing its layout in a
 * named-object dictionary entry and rebuilding lines, texts and an outline from it. Create and
 * Load build a Table around that entry, and AddAttribute, RemoveAttribute, ChangeName and
 * TableUpdated change the stored rows or header before calling Refresh. Refresh first repairs any
 * missing or wrongly typed entity in a separate committed transaction, then reopens every entity
 * through the caller's transaction, writes row values and column sums, and lays everything out
 * from the header text's location. The private loaded-entity cache is filled by Refresh, and the
 * first read of Entities runs it.
 */
namespace CadPlugin.HatchToolbars.Data
{
	using Color = Teigha.Colors.Color;

	using MyLog;

	using Teigha.DatabaseServices;
	using Teigha.Colors;
	using Teigha.Geometry;


	using CadPlugin.HatchToolbars.Data.TableDatas;

	using MyUtilities;

	using Value = Teigha.DatabaseServices.TypedValue;

	/// <summary>
	/// One table per dictionary entry, identified by Id; equality and hashing use only Id, so two
	/// instances loaded for the same entry compare equal.
	/// </summary>
	internal class Table
	{
		/// <summary>
		/// The outline is always a closed polyline with exactly this many vertices: top-left,
		/// top-right, bottom-right, bottom-left, in that order.
		/// </summary>
		private const int BoundaryPointCount = 4;

		/// <summary>
		/// Dictionary entry for this table, with sub-entries for the header, boundary, columns,
		/// rows and an optional sum row; every reader and writer below resolves entities through
		/// it.
		/// </summary>
		private DBDictionary nodEntry;

		public string Id { get; private set; }
		public TransactionData Transaction { get; private set; }

		/// <summary>
		/// Reading before a load throws, and after Delete it throws too, because Delete sets the
		/// list to null. The setter casts to List&lt;Attribute&gt;, so any other IList
		/// implementation fails with an invalid cast.
		/// </summary>
		public IList<Attribute> Attributes
		{
			get => __Attributes ?? throw new System.InvalidOperationException("Table attributes have not been loaded!");
			set => __Attributes = (List<Attribute>)value;
		}

		private List<Attribute> __Attributes = null;

		private LoadedTableEntities __Entities = null;
		/// <summary>
		/// Lazy cache of the opened table entities, filled only by Refresh; reading it while it is
		/// empty runs a full check and layout.
		/// </summary>
		private LoadedTableEntities Entities
		{
			get
			{
				if (__Entities is null)
				{
					Refresh();
				}
				return __Entities;
			}
		}

		public Polyline Boundary => Entities.Boundary;

		/// <summary>
		/// Shared by every table and used only as the height of newly created texts; existing texts
		/// keep their height.
		/// </summary>
		public static double TextSize = 1;

		private TableSettings tableSettings { get; set; }

		/// <summary>
		/// Creates a new dictionary entry. The settings are cloned, so later changes to the
		/// caller's object do not reach this table.
		/// </summary>
		private Table(TransactionData data, TableSettings tableSettings)
		{
			Transaction = data;

			Attributes = new List<Attribute>();

			this.tableSettings = tableSettings.Clone();

			// The new id comes from the manager, which also creates and initializes the entry that
			// GetTable must then find.
			Id = AssignNewId(data, tableSettings);

			nodEntry = ToolbarNodManager.GetTable(Transaction, Id);

			if (nodEntry == null)
			{
				throw new System.ApplicationException("Table doesn't exist in nod!");
			}
		}
		/// <summary>
		/// Opens an existing entry and restores its stored settings; both lookups must succeed, or
		/// construction throws.
		/// </summary>
		private Table(TransactionData data, string id)
		{
			Id = id;
			Transaction = data;

			Attributes = new List<Attribute>();

			nodEntry = ToolbarNodManager.GetTable(Transaction, Id);

			if (nodEntry == null)
			{
				throw new System.ApplicationException("Table doesn't exist in nod!");
			}

			tableSettings = ToolbarNodManager.LoadTableSettings(data, nodEntry);

			if (tableSettings == null)
				throw new System.NullReferenceException("TableSettings for existing table not found!");
		}

		/// <summary>
		/// Reads the header MText, so the first call may run Refresh through Entities.
		/// </summary>
		public string GetTableName()
		{
			return Entities.Header.Text;
		}

		/// <summary>
		/// Rebuilds the list from the row keys in the dictionary. Each key is parsed as a handle
		/// and resolved through the object manager, and rows whose attribute cannot be resolved are
		/// left out.
		/// </summary>
		public void InitializeAttributes()
		{
			Attributes = new List<Attribute>();

			var rowsIds = ToolbarNodManager.GetAllRowIds(Transaction, nodEntry);

			foreach (string id in rowsIds)
			{
				Handle AttributeHandle = id.ConvertToHandle().Value;
				ObjectId objectId = Transaction.Database.GetObjectId(false, AttributeHandle, 0);

				Attribute attribute = Transaction.ObjectManager.GetAttribute(objectId);

				if (attribute != null)
					Attributes.Add(attribute);
			}
		}
		/// <summary>
		/// Called after a table text is edited. Header edits go to the header record, and edits to
		/// a row's first text become that attribute's prefix. Texts with no attribute link change
		/// nothing, and a link to a missing row returns early without a refresh.
		/// </summary>
		public void TableUpdated(MText text)
		{
			// The header record holds the header MText id at [0] and its text at [1].
			var reference = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;
			var data = reference.Data.AsArray();
			var objectId = data[0].GetObjectId(Transaction.Database);

			if (objectId == text.ObjectId)
			{
				// The stored name is kept in step with the MText, so it matches what the user
				// typed.
				data[1] = new Value((int)DxfCode.Text, text.Contents);

				reference.UpgradeOpen();
				reference.Data = new ResultBuffer(data);

				Refresh();

				return;
			}

			string id = text.LoadExtensionString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeTextLinkId);

			if (string.IsNullOrEmpty(id)) // row doesn't have linked attribute
			{
				return;
			}

			var rowsDic = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;
			var rowDic = Transaction.Transaction.GetObject(rowsDic.GetAt(id), OpenMode.ForRead) as DBDictionary;
			if (rowDic == null)
			{
				System.Diagnostics.Debug.WriteLine("Row not found in the table!");
				return;
			}

			// A row's text record lists one MText id per column, and [0] is the prefix column, so
			// only edits to that cell are sent on to the attribute.
			reference = Transaction.Transaction.GetObject(rowDic.GetAt(ToolbarNodManager.RowText), OpenMode.ForRead) as Xrecord;
			data = reference.Data.AsArray();
			objectId = data[0].GetObjectId(Transaction.Database);

			if (objectId == text.ObjectId)
			{
				Handle AttributeHandle = id.ConvertToHandle().Value;
				ObjectId attId = Transaction.Database.GetObjectId(false, AttributeHandle, 0);

				Attribute attribute = Transaction.ObjectManager.GetAttribute(attId);
				// The attribute takes the new text as its prefix; the trailing flag is passed
				// through as given.
				attribute.SetNewPrefix(text.Contents, true);
			}

			Refresh();
		}
		/// <summary>
		/// Renames the header text and rewrites the header record with the same MText id and the
		/// new name.
		/// </summary>
		public void ChangeName(string newName)
		{
			var reference = Transaction.Transaction.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForWrite) as Xrecord;
			var xdata = reference.Data.AsArray();

			var mText = Transaction.Transaction.GetObject(xdata[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText;
			var oldName = mText.Contents;

			mText.Contents = newName;

			reference.Data = new ResultBuffer(xdata[0], new Value((int)DxfCode.Text, newName));

			reference.Dispose();
			mText.Dispose();

			// A full relayout happens only when the name grows past one and a half times its old
			// length. For example, an old name of 10 characters and a new one of 16 trigger
			// Refresh, but a new one of 15 does not.
			if (newName.Length > oldName.Length * 1.5) // approximate check for longer then max or more then half shorter then old
				Refresh();
		}

		/// <summary>
		/// Ignores attributes already present, so calling it twice adds no second row. It links
		/// both ways: the attribute records this table, and a row keyed by the attribute main
		/// entity's handle value is added to the dictionary. Pass refresh as false when adding
		/// many, then refresh once.
		/// </summary>
		public void AddAttribute(Attribute at, bool refresh = true)
		{
			if (Attributes.Contains(at))
			{
				return;
			}

			Attributes.Add(at);

			at.AddTable(this);

			ToolbarNodManager.AddNewRow(Transaction, nodEntry, at.MainEntity.ObjectId.Handle.Value.ToString());

			if (refresh)
				Refresh();
		}
		/// <summary>
		/// Mirror of AddAttribute: unknown attributes are ignored, and otherwise the link, the list
		/// entry and the dictionary row are all removed before a relayout.
		/// </summary>
		public void RemoveAttribute(Attribute at)
		{
			if (!Attributes.Contains(at))
			{
				return;
			}

			Attributes.Remove(at);

			at.RemoveTable(this);

			ToolbarNodManager.RemoveRows(Transaction, nodEntry, new string[] { at.MainEntity.ObjectId.Handle.Value.ToString() });

			Refresh();
		}
		/// <summary>
		/// Returns ObjectId.Null when the text has no attribute link or the link cannot be parsed
		/// as a handle. Otherwise it returns the database id for that handle, without checking that
		/// the object exists.
		/// </summary>
		public ObjectId GetAttributeId(MText text)
		{
			ObjectId attId = ObjectId.Null;

			string at_id = text.LoadExtensionString(Transaction.Transaction, ExtensionDictionaryEntries.AttributeTextLinkId);

			if (string.IsNullOrEmpty(at_id)) // row doesn't have linked attribute
			{
				return attId;
			}

			Handle? attHandle = at_id.ConvertToHandle();

			if (!attHandle.HasValue)
			{
				return attId;
			}

			attId = Transaction.Database.GetObjectId(false, attHandle.Value, 0);

			return attId;
		}
		/// <summary>
		/// Works from the stored row keys, not from the Attributes list, so it also works when
		/// attributes were never loaded.
		/// </summary>
		public IEnumerable<ObjectId> GetAllAttributeIds()
		{
			var Ids = new List<ObjectId>();

			var rowsIds = ToolbarNodManager.GetAllRowIds(Transaction, nodEntry);

			foreach (string id in rowsIds)
			{

				Handle AttributeHandle = id.ConvertToHandle().Value;
				ObjectId objectId = Transaction.Database.GetObjectId(false, AttributeHandle, 0);

				Ids.Add(objectId);
			}

			return Ids;
		}

		/// <summary>
		/// Goes through Entities, so the first call may trigger a full Refresh.
		/// </summary>
		public IEnumerable<Entity> GetAllEntities()
		{
			return Entities.GetAll();
		}

		/// <summary>
		/// Detaches every attribute, removes their rows, then removes the whole table entry. The
		/// row keys are read from Attributes before the list is cleared, so that step must stay
		/// ahead of the clearing. Afterwards, reading Attributes throws.
		/// </summary>
		public void Delete()
		{
			foreach (Attribute at in Attributes)
			{
				at.RemoveTable(this);
			}

			ToolbarNodManager.RemoveRows(Transaction, nodEntry, Attributes.Select(x => x.MainEntity.ObjectId.Handle.Value.ToString()).ToArray());

			Attributes.Clear();
			Attributes = null;

			ToolbarNodManager.DeleteTable(Transaction, Id);
		}
		/// <summary>
		/// The only entity kinds a table is built from: separator lines, the outline polyline and
		/// texts.
		/// </summary>
		public static bool IsTableObjectType(Entity ent)
		{
			return ent is Line || ent is Polyline || ent is MText;
		}
		public static bool IsTableEntity(TransactionData data, Entity ent)
		{
			return ToolbarNodManager.IsTableEntity(data, ent);
		}
		/// <summary>
		/// Returns the table id saved on the entity's extension dictionary, null or empty when the
		/// entity has none, and null when the drawing has no tables dictionary at all. It does not
		/// check that the id is present in that dictionary.
		/// </summary>
		public static string GetTableId(TransactionData data, Entity ent)
		{
			string str = ent.LoadExtensionString(data.Transaction, ExtensionDictionaryEntries.TableId);

			if (string.IsNullOrEmpty(str))
				return str;

			var tablesDic = data.ToolbarEntry.OpenSubDictionary(data.Transaction, ToolbarNodManager.Tables);
			if (tablesDic == null)
				return null;
			return str;
		}

		private static string AssignNewId(TransactionData tr, TableSettings tableSetting)
		{
			string id = ToolbarNodManager.CreateAndInitializeTableId(tr, tableSetting);

			return id;
		}

		/// <summary>
		/// Builds the entry, adds all attributes without refreshing each one, then does a single
		/// Refresh that creates and lays out every entity.
		/// </summary>
		public static Table Create(TransactionData data, IEnumerable<Attribute> attributes, TableSettings tableSetting)
		{
			Table table = new Table(data, tableSetting);

			table.tableSettings = tableSetting.Clone();

			foreach (Attribute at in attributes)
				table.AddAttribute(at, false);

			table.Refresh();

			return table;
		}

		/// <summary>
		/// Returns null only when the tables dictionary exists and lacks the id. When the
		/// dictionary is missing, the constructor runs and throws if no entry is found.
		/// </summary>
		public static Table Load(TransactionData data, string id, bool openErased = false)
		{
			var tablesDic = data.ToolbarEntry.OpenSubDictionary(data.Transaction, ToolbarNodManager.Tables);

			if (tablesDic != null
				&& !tablesDic.Contains(id))
				return null;

			Table ret = new Table(data, id);

			return ret;
		}

		public override bool Equals(object obj)
		{
			Table other = obj as Table;

			if (other == null)
				return false;
			return other.Id == this.Id;
		}
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		public override string ToString()
		{
			return $"Table: {Id}";
		}

		/// <summary>
		/// Runs in its own transaction, committed at the end, so repaired or newly created entities
		/// exist before Refresh reopens them through the caller's transaction. The order matters:
		/// boundary and header first, then column headers, rows and the sum row.
		/// </summary>
		private void CheckAllEntities()
		{
			using (Transaction tr = Transaction.Database.TransactionManager.StartTransaction())
			{
				TransactionData data = TransactionData.Create(Transaction.Document, tr);

				DBDictionary nodEntry = tr.GetObject(this.nodEntry.ObjectId, OpenMode.ForWrite) as DBDictionary;

				if (nodEntry == null)
					System.Diagnostics.Debug.WriteLine("Table checking invoked on non table");

				string tableName = Id;

				CheckBoundary(tr, data, nodEntry, tableName);
				CheckHeader(tr, data, nodEntry, tableName);
				CheckColumnsHeader(tr, data, nodEntry, tableName, tableSettings);

				CheckRows(tr, data, nodEntry, tableName, tableSettings);

				CheckRowSum(tr, data, nodEntry, tableName, tableSettings);

				tr.Commit();
			}
		}
		/// <summary>
		/// Does nothing when there is no sum row or no sum text record. The text record must hold
		/// one MText id per column; a shorter or empty record is replaced by all new texts.
		/// Otherwise only slots whose id is null or cannot be opened get a new text with the Σ
		/// placeholder.
		/// </summary>
		private static void CheckRowSum(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSettings)
		{
			TypedValue[] dataArray;

			bool found = false;
			bool reset = false;

			if (!table.Contains(ToolbarNodManager.SumRow)) return;
			var rowSums = tr.GetObject(table.GetAt(ToolbarNodManager.SumRow), OpenMode.ForRead) as DBDictionary;

			if (!rowSums.Contains(ToolbarNodManager.SumRowText)) return;
			var rowSumText = tr.GetObject(rowSums.GetAt(ToolbarNodManager.SumRowText), OpenMode.ForWrite) as Xrecord;
			dataArray = rowSumText.Data != null ? rowSumText.Data.AsArray() : null;

			// On reset the old ids are dropped without being erased, and every slot gets a freshly
			// created text.
			if (dataArray == null || dataArray.Length < tableSettings.TotalColumnsCount)
			{
				reset = true;
				dataArray = new TypedValue[tableSettings.TotalColumnsCount];
			}

			for (int i = 0; i < tableSettings.TotalColumnsCount; i++) // creating texts for sum row
			{
				found = false;
				if (!reset)
				{
					ObjectId id = dataArray[i].GetObjectId(data.Database);
					if (id != ObjectId.Null)
					{
						Entity entity = GetEntity(data, dataArray[i]);
						// Unlike the row check, any entity type counts as found here, not only
						// MText.
						if (entity != null) found = true;
					}
				}

				if (reset || !found)
				{
					MText mText = tr.CreateEntity<MText>(data.ModelSpace);

					mText.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mText.ObjectId.Handle.ConvertToString());
					mText.TextHeight = TextSize;

					mText.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

					mText.Contents = "Σ";

					dataArray[i] = mText.ObjectId.ToTypedValue();
				}
			}

			// The record is rewritten even when nothing was replaced; it was opened for write
			// above.
			rowSumText.Data = new ResultBuffer(dataArray);

			found = false;

			// The sum line record holds one Line id at [0]. A missing or unopenable entity gets a
			// new line, which is stored in a one-element buffer.
			var rowSumLine = tr.GetObject(rowSums.GetAt(ToolbarNodManager.SumRowLine), OpenMode.ForRead) as Xrecord;
			dataArray = rowSumLine.Data != null ? rowSumLine.Data.AsArray() : null;

			if (dataArray != null && dataArray.Length > 0)
			{
				ObjectId id = dataArray[0].GetObjectId(data.Database);
				Entity entity = GetEntity(data, dataArray[0]);

				if (entity != null) found = true;
			}
			else dataArray = new TypedValue[1];

			if (!found)
			{
				Line line = tr.CreateEntity<Line>(data.ModelSpace);

				line.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, line.ObjectId.Handle.ConvertToString());

				line.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

				dataArray[0] = line.ObjectId.ToTypedValue();

				rowSumLine.UpgradeOpen();
				rowSumLine.Data = new ResultBuffer(dataArray);
			}
		}
		/// <summary>
		/// Repairs each row listed in the order record. The text record must hold TotalColumnsCount
		/// MText ids, and each missing or non-MText slot gets a new text linked back to the row's
		/// attribute key. The line record needs a Line at [0]. When there is no order record data,
		/// nothing is checked.
		/// </summary>
		private static void CheckRows(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSettings)
		{
			TypedValue[] dataArray;

			bool found = false;

			var rows = tr.GetObject(table.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;

			var rowsOrderXrec = tr.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForRead) as Xrecord;

			// The order record stores row keys as strings, and rows are laid out in this order,
			// not in dictionary order.
			string[] rowsOrder = rowsOrderXrec.Data != null ? rowsOrderXrec.Data.AsArray().Select(x => (string)x.Value).ToArray() : null;

			if (rowsOrder != null)
			{
				foreach (string rowId in rowsOrder) // creating texts and lines for rows
				{
					var row = tr.GetObject(rows.GetAt(rowId), OpenMode.ForRead) as DBDictionary;

					// Row texts
					var rowText = tr.GetObject(row.GetAt(ToolbarNodManager.RowText), OpenMode.ForWrite) as Xrecord;
					dataArray = rowText.Data != null ? rowText.Data.AsArray() : null;

					bool reset = false;
					// An empty record or one shorter than TotalColumnsCount triggers a full
					// rebuild here.
					if (dataArray == null || dataArray.Length < tableSettings.TotalColumnsCount)
					{
						reset = true;
						dataArray = new TypedValue[tableSettings.TotalColumnsCount];
					}

					for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
					{
						found = false;
						if (!reset)
						{
							Entity ent = GetEntity(data, dataArray[i]);
							if (ent != null && ent is MText) found = true;
						}

						if (reset || !found)
						{
							MText mText = tr.CreateEntity<MText>(data.ModelSpace);

							mText.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mText.ObjectId.Handle.ConvertToString());
							mText.TextHeight = TextSize;

							mText.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
							// The link lets TableUpdated and GetAttributeId find the attribute
							// from any text in the row.
							mText.SaveExtensionDataString(tr, ExtensionDictionaryEntries.AttributeTextLinkId, rowId);

							dataArray[i] = mText.ObjectId.ToTypedValue();
						}
					}

					rowText.Data = new ResultBuffer(dataArray);

					// Row lines

					var rowLine = tr.GetObject(row.GetAt(ToolbarNodManager.RowLine), OpenMode.ForRead) as Xrecord;
					dataArray = rowLine.Data != null ? rowLine.Data.AsArray() : null;

					found = false;
					if (dataArray != null && dataArray.Length > 0)
					{
						Entity ent = GetEntity(data, dataArray[0]);
						if (ent != null && ent is Line) found = true;
					}

					if (!found)
					{
						Line line = tr.CreateEntity<Line>(data.ModelSpace);

						line.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, line.ObjectId.Handle.ConvertToString());

						line.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

						rowLine.UpgradeOpen();
						rowLine.Data = new ResultBuffer(line.ObjectId.ToTypedValue());
					}
				}
			}
		}
		/// <summary>
		/// Each column record holds the header MText id at [0], the column type as Int32 at [1],
		/// the name at [2] and, for every column but the last, a separator Line id at [3]. For
		/// example, with three columns the records have lengths 4, 4 and 3.
		/// </summary>
		private static void CheckColumnsHeader(Transaction tr, TransactionData data, DBDictionary table, string tableName, TableSettings tableSetting)
		{
			TypedValue[] dataArray;

			bool found = false;

			var columns = tr.GetObject(table.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;

			// creating headers for other texts/values
			var columnsSettings = tableSetting.GetAllColumns();

			found = false;

			bool reset = false;

			// Assumes GetAllColumns returns at least TotalColumnsCount entries, each with a record
			// under its ColumnId.
			for (int i = 0; i < tableSetting.TotalColumnsCount; i++)
			{
				var col = columnsSettings[i];

				var column = tr.GetObject(columns.GetAt(col.ColumnId), OpenMode.ForWrite) as Xrecord;
				dataArray = column.Data != null ? column.Data.AsArray() : null;

				bool updateColumn = false;

				reset = false;
				// Only an empty record triggers a rebuild here. A short record that is not empty
				// is indexed as it is.
				if (dataArray == null || dataArray.Length == 0)
				{
					reset = true;
					dataArray = new TypedValue[i < columnsSettings.Count - 1 ? 4 : 3];
				}

				found = false;
				if (!reset)
				{
					Entity ent = GetEntity(data, dataArray[0]);
					if (ent != null && ent is MText) found = true;
				}

				if (reset || !found)
				{
					MText mText = tr.CreateEntity<MText>(data.ModelSpace);

					mText.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mText.ObjectId.Handle.ConvertToString());
					mText.TextHeight = TextSize;

					mText.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);
					mText.Contents = col.Name;

					dataArray[0] = mText.ObjectId.ToTypedValue();

					updateColumn = true;
				}

				// Type and name are always rewritten from the settings, but the record is saved
				// only when an entity was replaced, so settings changes alone are not written
				// back.
				dataArray[1] = new Value((int)DxfCode.Int32, (int)col.Column);
				dataArray[2] = new Value((int)DxfCode.Text, col.Name);

				found = false;
				if (i < columnsSettings.Count - 1)
				{
					if (!reset)
					{
						Entity ent = GetEntity(data, dataArray[3]);
						if (ent != null && ent is Line) found = true;
					}

					if (reset || !found)
					{
						Line line = tr.CreateEntity<Line>(data.ModelSpace);

						line.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, line.ObjectId.Handle.ConvertToString());

						line.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

						dataArray[3] = line.ObjectId.ToTypedValue();

						updateColumn = true;
					}
				}

				if (updateColumn)
					column.Data = new ResultBuffer(dataArray);
			}

			// Header Line
			var headerLine = tr.GetObject(columns.GetAt(ToolbarNodManager.HeaderLine), OpenMode.ForRead) as Xrecord;
			dataArray = headerLine.Data != null ? headerLine.Data.AsArray() : null;

			found = false;
			if (dataArray != null && dataArray.Length > 0)
			{
				Entity entity = GetEntity(data, dataArray[0]);
				if (entity != null && entity is Line) found = true;
			}

			if (!found)
			{
				Line line = tr.CreateEntity<Line>(data.ModelSpace);

				line.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, line.ObjectId.Handle.ConvertToString());

				line.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

				headerLine.UpgradeOpen();
				headerLine.Data = new ResultBuffer(line.ObjectId.ToTypedValue());
				headerLine.DowngradeOpen();
			}
		}
		/// <summary>
		/// Makes sure the title text exists. A replacement gets a fixed default title, and the
		/// record is rewritten as its id plus that text.
		/// </summary>
		private static void CheckHeader(Transaction tr, TransactionData data, DBDictionary table, string tableName)
		{
			bool found = false;
			TypedValue[] dataArray;

			var tableHeader = tr.GetObject(table.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;
			dataArray = tableHeader.Data != null ? tableHeader.Data.AsArray() : null;

			if (dataArray != null && dataArray.Length > 0)
			{
				Entity entity = GetEntity(data, dataArray[0]);
				if (entity != null && entity is MText) found = true;
			}

			if (!found)
			{
				MText mText = tr.CreateEntity<MText>(data.ModelSpace);

				mText.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, mText.ObjectId.Handle.ConvertToString());
				mText.TextHeight = TextSize;

				mText.Contents = "Flächenauszug";

				mText.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

				tableHeader.UpgradeOpen();
				tableHeader.Data = new ResultBuffer(mText.ObjectId.ToTypedValue(), new Value((int)DxfCode.Text, mText.Contents));
				tableHeader.DowngradeOpen();
			}
		}
		/// <summary>
		/// Makes sure the outline polyline exists and has exactly four vertices. When the count is
		/// wrong it pads or trims at index 0 and then resets all four points to the origin, because
		/// Refresh sets every corner later.
		/// </summary>
		private static void CheckBoundary(Transaction tr, TransactionData data, DBDictionary table, string tableName)
		{
			bool found = false;
			TypedValue[] dataArray;

			var tableBoundary = tr.GetObject(table.GetAt(ToolbarNodManager.TableBoundary), OpenMode.ForRead) as Xrecord;
			dataArray = tableBoundary.Data != null ? tableBoundary.Data.AsArray() : null;

			Polyline boundary = null;

			if (dataArray != null && dataArray.Length > 0)
			{
				Entity entity = GetEntity(data, dataArray[0]);
				if (entity != null && entity is Polyline)
				{
					found = true;
					boundary = (Polyline)entity;
				}
			}

			if (!found)
			{
				boundary = tr.CreateEntity<Polyline>(data.ModelSpace);

				boundary.SaveExtensionDataString(data.Transaction, ExtensionDictionaryEntries.ObjectPersonalId, boundary.ObjectId.Handle.ConvertToString());
				boundary.Closed = true;

				boundary.SaveExtensionDataString(tr, ExtensionDictionaryEntries.TableId, tableName);

				tableBoundary.UpgradeOpen();
				tableBoundary.Data = new ResultBuffer(boundary.ObjectId.ToTypedValue());
			}

			if (boundary.NumberOfVertices != BoundaryPointCount)
			{
				while (boundary.NumberOfVertices < BoundaryPointCount)
				{
					boundary.AddVertexAt(0, new Point2d(), 0, 0, 0);
				}
				while (boundary.NumberOfVertices > BoundaryPointCount)
				{
					boundary.RemoveVertexAt(0);
				}
				for (int i = 0; i < BoundaryPointCount; i++)
					boundary.SetPointAt(i, new Point2d());
			}
		}

		/// <summary>
		/// Opens the referenced entity for write. Any runtime exception from resolving or opening
		/// the id gives null, and the callers treat that as missing and recreate it.
		/// </summary>
		private static Entity GetEntity(TransactionData data, TypedValue val)
		{
			try
			{
				ObjectId id = val.GetObjectId(data.Database);
				Entity ent = data.Transaction.GetObject(id, OpenMode.ForWrite) as Entity;

				return ent;
			}
			catch (Teigha.Runtime.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Rebuilds the whole table. It repairs the entities, reopens them into a fresh cache,
		/// fills row values and column sums, then positions everything. Text height H of the header
		/// is used as both the horizontal and vertical padding. Worked example: H = 1, header at
		/// (10,20), two columns whose widest texts are 4 and 3. The table width is 4+3+2·2·1 = 11,
		/// the top corners are (9,21) and (20,21), and the header line is at y = 18.
		/// </summary>
		public void Refresh()
		{
			CheckAllEntities();

			Transaction tr = Transaction.Transaction;

			// The old cache is replaced without Dispose, so earlier entity references simply stop
			// being used.
			__Entities = new LoadedTableEntities();

			var tableBoundary = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableBoundary), OpenMode.ForRead) as Xrecord;
			
			var boundaryRefData = tableBoundary.Data.AsArray();
			Entities.Boundary = tr.GetObject(boundaryRefData[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Polyline;

			var tableHeader = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableHeader), OpenMode.ForRead) as Xrecord;
			var headerRefData = tableHeader.Data.AsArray();
			Entities.Header = tr.GetObject(headerRefData[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText;

			var columns = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.TableColumns), OpenMode.ForRead) as DBDictionary;

			var columnsSettings = tableSettings.GetAllColumns();

			int count = 0;
			foreach (var col in columnsSettings)
			{
				var column = tr.GetObject(columns.GetAt(col.ColumnId), OpenMode.ForRead) as Xrecord;
				var dataArray = column.Data.AsArray();

				Entities.ColumnHeaderTexts.Add(tr.GetObject(dataArray[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText);
				if (count + 1 < columnsSettings.Count)
					Entities.ColumnLines.Add(tr.GetObject(dataArray[3].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line);

				count++;
			}

			var headerLine = tr.GetObject(columns.GetAt(ToolbarNodManager.HeaderLine), OpenMode.ForRead) as Xrecord;
			var headerLineArray = headerLine.Data.AsArray();

			Entities.HeaderLine = tr.GetObject(headerLineArray[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line;


			// getting row text settings and making them into texts

			var rows = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.Rows), OpenMode.ForRead) as DBDictionary;

			var rowsOrderXrec = tr.GetObject(rows.GetAt(ToolbarNodManager.RowsOrder), OpenMode.ForRead) as Xrecord;

			bool found = false;

			string[] rowsOrder = rowsOrderXrec.Data != null ? rowsOrderXrec.Data.AsArray().Select(x => (string)x.Value).ToArray() : null;

			// One running total per value column, indexed like tableSettings.Columns.
			double[] sums = new double[tableSettings.Columns.Count];

			if (rowsOrder != null)
			{
				foreach (string rowId in rowsOrder) // creating texts and lines for rows
				{
					var row = tr.GetObject(rows.GetAt(rowId), OpenMode.ForRead) as DBDictionary;

					var loadedRow = new LoadedRow(Transaction, rowId, row, tableSettings);
					Entities.Rows.Add(loadedRow);

					for (int i = 0; i < sums.Length; i++)
					{
						double val = 0;
						// Columns whose value cannot be computed add nothing to their sum.
						bool got = RowData.GetValueFromType(loadedRow.Attribute, tableSettings.Columns[i].Column, ref val);
						if (!got) continue;

						sums[i] += val;
					}

					// Marks that at least one row exists. With no rows every sum cell shows "-"
					// instead of 0.00.
					found = true;
				}
			}

			// sum texts
			if (nodEntry.Contains(ToolbarNodManager.SumRow))
			{
				var rowSums = tr.GetObject(nodEntry.GetAt(ToolbarNodManager.SumRow), OpenMode.ForRead) as DBDictionary;

				if (rowSums != null && rowSums.Contains(ToolbarNodManager.SumRowText))
				{
					Entities.RowSumTexts.Clear();

					var rowSumText = tr.GetObject(rowSums.GetAt(ToolbarNodManager.SumRowText), OpenMode.ForRead) as Xrecord;
					var data = rowSumText.Data.AsArray();

					for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
					{
						Entities.RowSumTexts.Add(tr.GetObject(data[i].GetObjectId(Transaction.Database), OpenMode.ForWrite) as MText);

						// Sum cell 0 sits under the prefix column and keeps its placeholder; sum
						// cell i shows sums[i - 1], rounded to two decimals.
						if (i == 0) continue;

						string val = "-";
						if (found)
							val = sums[i - 1].ToStringInvariant(2);

						Entities.RowSumTexts.Last().Contents = val;
					}

					var rowSumLine = tr.GetObject(rowSums.GetAt(ToolbarNodManager.SumRowLine), OpenMode.ForRead) as Xrecord;
					data = rowSumLine.Data.AsArray();
					Entities.RowSumLine = tr.GetObject(data[0].GetObjectId(Transaction.Database), OpenMode.ForWrite) as Line;
				}
			}

			// determening text largest widths for columns
			double[] cellWidths = new double[tableSettings.TotalColumnsCount];

			for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
			{
				var extr = Entities.ColumnHeaderTexts[i].GeometricExtents;
				double width = extr.MaxPoint.X - extr.MinPoint.X;

				cellWidths[i] = width;
			}

			foreach (var row in Entities.Rows) // columns
			{
				for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
				{
					var extr = row.Texts[i].GeometricExtents;
					double width = extr.MaxPoint.X - extr.MinPoint.X;

					if (cellWidths[i] < width)
						cellWidths[i] = width;
				}
			}

			double width_ = Entities.Header.TextHeight;
			double height_ = Entities.Header.TextHeight;

			// Offset from a cell's top-left corner to its text location: one padding right and one
			// down.
			Vector2d shift = new Vector2d(width_, -height_);
			Vector3d shift3 = new Vector3d(width_, -height_, 0);

			//
			// UPDATING TABLE ENTITIES
			//

			double tableWidth = cellWidths.Sum() + (2 * tableSettings.TotalColumnsCount * width_);

			Point2d startPoint = new Point2d(Entities.Header.Location.X, Entities.Header.Location.Y);

			// The top-left corner lies one padding left of and above the header text.
			Point2d positionClip = (startPoint + new Vector2d(-width_, height_));
			Entities.Boundary.SetPointAt(0, positionClip);
			Entities.Boundary.SetPointAt(1, positionClip + new Vector2d(tableWidth, 0));

			// header height
			var headerHeight = Entities.Header.TextHeight + (2 * height_);

			// header
			Point2d headerPos = positionClip + new Vector2d(0, -headerHeight);
			Entities.HeaderLine.StartPoint = new Point3d(headerPos.X, headerPos.Y, 0);
			Entities.HeaderLine.EndPoint = Entities.HeaderLine.StartPoint + new Vector3d(tableWidth, 0, 0);

			// columns
			var tempPosition = new Point3d(headerPos.X, headerPos.Y, 0);
			headerHeight = 0;
			// Column header texts are placed left to right. Each next cell starts cellWidth + 2H
			// further on, for example x = 9, then 15, then 20 in the worked case. A separator's
			// top is set at each inner boundary here, and its bottom is set after the rows are
			// placed.
			for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
			{
				double th = (Entities.ColumnHeaderTexts[i].TextHeight + (2 * height_));
				if (headerHeight < th)
					headerHeight = th;

				Entities.ColumnHeaderTexts[i].Location = tempPosition + shift3;

				tempPosition += new Vector3d(cellWidths[i] + (2 * width_), 0, 0);

				if (i + 1 < tableSettings.TotalColumnsCount)
					Entities.ColumnLines[i].StartPoint = tempPosition;
			}
			// The band height is the tallest column header text plus padding.
			headerPos += new Vector2d(0, -headerHeight);

			// rows
			foreach (var row in Entities.Rows)
			{
				tempPosition = new Point3d(headerPos.X, headerPos.Y, 0);

				row.Line.StartPoint = tempPosition;
				row.Line.EndPoint = tempPosition + new Vector3d(tableWidth, 0, 0);

				headerHeight = 0;
				for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
				{
					var text = row.Texts[i];

					double th = (text.TextHeight + (2 * height_));
					if (headerHeight < th)
						headerHeight = th;

					text.Location = tempPosition + shift3;

					tempPosition += new Vector3d(cellWidths[i] + (2 * width_), 0, 0);
				}

				headerPos += new Vector2d(0, -headerHeight);
			}

			// sum texts
			if (Entities.RowSumTexts.Count > 0)
			{
				tempPosition = new Point3d(headerPos.X, headerPos.Y, 0);

				Entities.RowSumLine.StartPoint = tempPosition;
				Entities.RowSumLine.EndPoint = tempPosition + new Vector3d(tableWidth, 0, 0);

				headerHeight = 0;
				for (int i = 0; i < tableSettings.TotalColumnsCount; i++)
				{
					var text = Entities.RowSumTexts[i];

					text.Location = tempPosition + shift3;

					var th = (text.TextHeight + (2 * height_));
					if (headerHeight < th)
						headerHeight = th;

					tempPosition += new Vector3d(cellWidths[i] + (2 * width_), 0, 0);
				}

				headerPos += new Vector2d(0, -headerHeight);
			}

			// last clips
			Entities.Boundary.SetPointAt(2, new Point2d(headerPos.X + tableWidth, headerPos.Y));
			Entities.Boundary.SetPointAt(3, new Point2d(headerPos.X, headerPos.Y));

			// columns
			tempPosition = new Point3d(headerPos.X, headerPos.Y, 0);
			// Separator bottoms use the same x steps as their tops, so each separator runs
			// straight down to the table's bottom edge.
			for (int i = 0; i < tableSettings.TotalColumnsCount - 1; i++)
			{
				tempPosition += new Vector3d(cellWidths[i] + (2 * width_), 0, 0);

				Entities.ColumnLines[i].EndPoint = tempPosition;
			}
		}

		/// <summary>
		/// Holds the entities opened for write through the caller's transaction. They stay valid
		/// only while that transaction is open.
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
			/// <summary>
			/// Disposes the entities and drops the references. The sum texts and sum line are not
			/// disposed here.
			/// </summary>
			public void Dispose()
			{
				Boundary.Dispose();
				Header.Dispose();
				HeaderLine.Dispose();

				foreach (var c in ColumnLines) c.Dispose();
				foreach (var c in ColumnHeaderTexts) c.Dispose();
				foreach (var c in Rows) c.Dispose();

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
			/// Returns every entity of the table in drawing order groups. Sum texts and the sum
			/// line are included only when a sum row was loaded.
			/// </summary>
			public IEnumerable<Entity> GetAll()
			{
				var ret = new List<Entity>();

				ret.Add(Boundary);
				ret.Add(Header);
				ret.Add(HeaderLine);

				ret.AddRange(ColumnLines);
				ret.AddRange(ColumnHeaderTexts);

				ret.AddRange(Rows.SelectMany(x => x.GetAllEntities()).ToArray());

				// sumRows
				if (RowSumTexts.Count > 0)
				{
					ret.AddRange(RowSumTexts);
					ret.Add(RowSumLine);
				}

				return ret;
			}
		}

		/// <summary>
		/// Computes a row's numeric value for a column type from the attribute's area boundary.
		/// </summary>
		private class RowData
		{
			/// <summary>
			/// Area and Length read the boundary directly and always succeed. Hoehe and Breite
			/// share one calculation over the boundary's vertices, and its result decides success.
			/// Any other type leaves value unchanged and still returns true.
			/// </summary>
			public static bool GetValueFromType(Attribute at, ColumnType type, ref double value)
			{
				bool ret = true;
				switch (type)
				{
					case ColumnType.Area:
						value = at.Area.Boundary.Area;
						break;
					case ColumnType.Length:
						value = at.Area.Boundary.Length;
						break;
					case ColumnType.Hoehe:
					case ColumnType.Breite:
						double h = 0; double b = 0;

						var poiList = new List<Point3d>();
						for (int i = 0; i < at.Area.Boundary.NumberOfVertices; i++)
							poiList.Add(at.Area.Boundary.GetPoint3dAt(i));

						ret = HoheBreiteCalculator.Calculate(ref h, ref b, poiList.Select(x => new MyUtilities.Geometry.Point3d(x.X, x.Y, x.Z)).ToArray());

						if (type == ColumnType.Hoehe)
							value = h;
						else value = b;
						break;
				}
				return ret;
			}
		}

		/// <summary>
		/// Opens one row's line and texts for write, and writes the prefix and computed values into
		/// its texts during construction.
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

				var tr = data.Transaction;

				// get attribute
				Handle AttributeHandle = id.ConvertToHandle().Value;
				ObjectId objectId = data.Database.GetObjectId(false, AttributeHandle, 0);
				this.Attribute = data.ObjectManager.GetAttribute(objectId);

				// load line
				var rowLine = tr.GetObject(rowDic.GetAt(ToolbarNodManager.RowLine), OpenMode.ForWrite) as Xrecord;
				var rowLineData = rowLine.Data.AsArray();
				var rowLineId = rowLineData[0].GetObjectId(data.Database);

				Line = tr.GetObject(rowLineId, OpenMode.ForWrite) as Line;

				// load column texts
				for (int i = 0; i < settings.TotalColumnsCount; i++)
				{
					var rowMain = tr.GetObject(rowDic.GetAt(ToolbarNodManager.RowText), OpenMode.ForWrite) as Xrecord;
					var rowMainData = rowMain.Data.AsArray();
					var rowMainId = rowMainData[i].GetObjectId(data.Database);

					Texts.Add(tr.GetObject(rowMainId, OpenMode.ForWrite) as MText);
				}

				// set text for row
				Texts[0].Contents = this.Attribute.Prefix;

				// Value column i goes to text i + 1, because text 0 holds the prefix. Values that
				// cannot be computed leave their text's old contents.
				for (int i = 0; i < settings.ValueColumnsCount; i++)
				{
					var col = settings.Columns[i];

					double val = 0;
					bool got = RowData.GetValueFromType(this.Attribute, col.Column, ref val);

					if (!got) continue;

					Texts[i + 1].Contents = val.ToStringInvariant(2);
				}
			}
			public void Dispose()
			{
				Line.Dispose();

				foreach (var t in Texts) t.Dispose();
			}
			/// <summary>
			/// The line comes first, then the texts in column order.
			/// </summary>
			public IEnumerable<Entity> GetAllEntities()
			{
				var ret = new List<Entity>();
				ret.Add(Line);
				ret.AddRange(Texts);

				return ret;
			}
		}
	}
}
