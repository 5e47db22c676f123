/*
 * Implements BricsCAD command handlers for area tables: building a table from selected polylines,
 * hatches and MText; deleting, exporting or extending a table; removing an attribute from a table;
 * zooming to and selecting the entities of an area, a table or the tables that list an area; and
 * drawing a new area outline from picked points or an existing polyline. Each handler locks the
 * document, opens a transaction and wraps it in TransactionData, whose ObjectManager loads Area
 * and Table objects from drawing entities. Most handlers find a table by letting the user pick any
 * of its entities and resolving it through Table.GetTableId, then LoadExistingTable. Changes reach
 * the drawing only on Commit; a return or a skipped Commit lets the disposed transaction roll
 * everything back. The three zoom handlers raise CommandFinished in a finally block and set the
 * pickfirst selection only after their transaction is closed.
 */
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using Teigha.Colors;
using Teigha.Geometry;
using Bricscad.EditorInput;

namespace CadPlugin.HatchToolbars
{
	using Data;
	using PrefixView;
	using ToolbarSettings;
	using EntityJigger = CadPlugin.LinetypeToolbars.EntityJigger;

	/// <summary>
	/// Stateless holder of static command entry points; the only shared member is the
	/// CommandFinished event.
	/// </summary>
	class HatchCommands
	{
		/// <summary>
		/// Ereignis nach Befehlsabschluss (Jeder Commandtyp muss in der Finally Klausel dieses Event auslösen wenn er fertig ist!)
		/// </summary>
		public static event System.Action<Document> CommandFinished;

		/// <summary>
		/// Hilfsmethode zum auslösen von CommandFinished
		/// </summary>
		/// <param name="doc"></param>
		private static void OnCommandFinished(Document doc)
		{
			// The null-conditional call lets the event fire safely with no subscribers attached.
			CommandFinished?.Invoke(doc);
		}
		//--------------------------------------------------------------------------------
		#region === Hilfsmethoden ======================================================

		private static void SelectEntities(IEnumerable<ObjectId> entities)
		{
			// A null list leaves the current pickfirst selection as it is.
			if (entities == null)
			{
				return;
			}
			var ed = Application.DocumentManager.MdiActiveDocument.Editor;
			// Setting an empty array first clears any previous pickfirst set before the new ids
			// are applied.
			ed.SetImpliedSelection(new ObjectId[] { });
			var idArray = entities.ToArray();
			ed.SetImpliedSelection(idArray);
			var res = ed.SelectImplied();
		}

		#endregion
		#region === Methoden zum Erstellen und Ändern der Tabelle ======================

		/// <summary>
		/// Creates a table from the distinct attributes of the selected area parts and lets the
		/// user place it by dragging; the table is kept only if the drag is accepted.
		/// </summary>
		public static void CreateHatchTable(Document doc)
		{
			// Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			#region Selection of Entities
			// Only these three entity types can pass the selection filter.
			List<string> entityTypes = new List<string>() { "LWPOLYLINE", "HATCH", "MTEXT" };
			// Two extra slots hold the "<OR" and "OR>" brackets; with three types the filter has 5
			// entries: "<OR", three Start codes, "OR>".
			TypedValue[] filterValuesFirst = new TypedValue[entityTypes.Count + 2];
			int filterIndex = 0;
			filterValuesFirst[filterIndex++] = new TypedValue((int)DxfCode.Operator, "<OR");
			foreach (string entityType in entityTypes)
			{
				filterValuesFirst[filterIndex++] = new TypedValue((int)DxfCode.Start, entityType);
			}
			filterValuesFirst[filterIndex++] = new TypedValue((int)DxfCode.Operator, "OR>");
			var selFilterFirst = new SelectionFilter(filterValuesFirst);
			var selResult = Application.DocumentManager.MdiActiveDocument.Editor.GetSelection(selFilterFirst);
			// A cancel or empty pick ends the command before any lock or transaction is taken.
			if (selResult.Status != PromptStatus.OK)
			{
				//Abbruch Click auf freie Fläche
				ed.WriteMessage("\n:");
				return;
			}
			ObjectId[] entities = selResult.Value.GetObjectIds();
			#endregion
			using (doc.LockDocument())
			using (Transaction transaction = doc.TransactionManager.StartTransaction())
			{
				BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				// TransactionData ties the document to this transaction; its ObjectManager is used
				// for every load and create below.
				TransactionData transactionData = TransactionData.Create(doc, transaction);

				//SampleData wählen
				HashSet<Attribute> newAttributes = new HashSet<Attribute>();
				foreach (ObjectId objectId in entities)
				{
					Entity entity = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;
					// Entities for which Load returns no Area are skipped, so unrelated polylines
					// or texts in the selection are ignored.
					Data.Area area = transactionData.ObjectManager.Load(entity, false);
					if (area == null)
					{
						continue;
					}
					// Several selected entities can belong to one area, for example its boundary,
					// hatch and text; the set keeps that area's attribute once.
					if (newAttributes.Contains(area.Attribute))
					{   //Schon in der Liste da nichts machen
						continue;
					}
					newAttributes.Add(area.Attribute);
				}

				// The table is built from the collected attributes using the current settings held
				// by TableSettingsManager.
				Table table = transactionData.ObjectManager.CreateNewTable(newAttributes, TableSettingsManager.TableSettings);

				double size = 1.0;
				double rowH = size * 1;
				double txtSize = size * 0.7;
				Color BlackColor = Color.FromColor(System.Drawing.Color.Black);
				Color Gray110Color = Color.FromColor(System.Drawing.Color.FromArgb(110, 110, 110));

				// The table's entities are gathered for the jig; Regen refreshes the view before
				// dragging starts.
				IEnumerable<Entity> entitiesTable = table.GetAllEntities();
				ed.Regen();
				// The jig starts at the origin in the current UCS, so the table follows the cursor
				// from there.
				EntityJigger jigger = new EntityJigger(entitiesTable, new Point3d(), ed.CurrentUserCoordinateSystem);

				// perform the iteration - The jig loops until you either hit the jig or you cancel
				PromptResult resultJigg = ed.Drag(jigger);

				// Only an accepted drag keeps the table; a cancel aborts the transaction and the
				// newly created table is discarded.
				if (resultJigg.Status == PromptStatus.OK)
				{
					transaction.Commit();
				}
				else
				{
					transaction.Abort();
				}
			}
			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// Deletes the whole table that owns a picked entity; nothing is changed if the pick is
		/// cancelled or the entity belongs to no table.
		/// </summary>
		public static void DeleteTable(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			using (doc.LockDocument())
			using (Transaction transaction = doc.TransactionManager.StartTransaction())
			{
				BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				TransactionData transactionData = TransactionData.Create(doc, transaction);

				PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Element der Tabelle wählen:");
				entityPromptOptions.SetRejectMessage("Not an entity");
				PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
				if (entityDictatedBy.Status == PromptStatus.OK)
				{
					Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
					// An empty or null id means the picked entity is not part of any table.
					string tableId = Table.GetTableId(transactionData, acEnt);
					if (!string.IsNullOrEmpty(tableId))
					{
						Table table = transactionData.ObjectManager.LoadExistingTable(tableId);
						// Commit happens only on this path; in the other branches the transaction
						// is disposed uncommitted.
						table.Delete();
						transaction.Commit();
					}
					else
					{
						ed.WriteMessage("Unable to find table for selected Entity.\nCanceled");
					}
				}

			}
			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// Exports the table owning a picked entity through ExportTableCSV and reports whether a
		/// file was written.
		/// </summary>
		public static void ExportTable(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			using (doc.LockDocument())
			using (Transaction transaction = doc.TransactionManager.StartTransaction())
			{
				BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				TransactionData transactionData = TransactionData.Create(doc, transaction);

				PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Element der Tabelle wählen:");
				entityPromptOptions.SetRejectMessage("Not an entity");
				PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
				if (entityDictatedBy.Status == PromptStatus.OK)
				{
					//Get the entity for writing.
					Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
					string tableId = Table.GetTableId(transactionData, acEnt);
					if (!string.IsNullOrEmpty(tableId))
					{
						Table table = transactionData.ObjectManager.LoadExistingTable(tableId);
						// The transaction is never committed here, so the export only reads the
						// table and the drawing stays unchanged.
						bool exported = ExportTableCSV.Start(table);
						if (exported)
							ed.WriteMessage("File saved.");
						else
							ed.WriteMessage("File not saved!");
					}
					else
					{
						ed.WriteMessage("Unable to find table for selected Entity.\nCanceled");
					}
				}
			}
			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// Adds the attributes of selected area texts to a table the user picks afterwards; the
		/// MText selection happens before the document lock is taken.
		/// </summary>
		public static void AddAreaToTable(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			#region Selection of Entities
			SelectionFilter selFilterFirst = new SelectionFilter(new TypedValue[] {
				new TypedValue((int)DxfCode.Start, "MText")
			});

			ed.WriteMessage("Select MText of existing attribute:");
			var selResult = Application.DocumentManager.MdiActiveDocument.Editor.GetSelection(selFilterFirst);
			#endregion

			using (doc.LockDocument())
			using (Transaction transaction = doc.TransactionManager.StartTransaction())
			{
				BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				TransactionData transactionData = TransactionData.Create(doc, transaction);


				// Collects distinct areas; repeats are skipped as Area equality defines them, so
				// one attribute is not added twice from the same selection.
				HashSet<Area> newAreas = new HashSet<Area>();
				if (selResult.Status == PromptStatus.OK)
				{
					ObjectId[] entities = selResult.Value.GetObjectIds();
					foreach (ObjectId objectId in entities)
					{
						Entity entity = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;
						Area area = transactionData.ObjectManager.Load(entity, false);
						if (area == null)
						{
							continue;
						}
						if (newAreas.Contains(area))
						{   //Schon in der Liste da nichts machen
							continue;
						}
						newAreas.Add(area);
					}
				}
				else
				{
					//Abbruch
					ed.WriteMessage("\n:");
					// Returning inside the using blocks disposes the transaction uncommitted, so a
					// cancelled selection changes nothing.
					return;
				}

				Table table = null;
				// Re-prompts until the user picks an entity of a loadable table; cancelling the
				// pick leaves the method without touching the drawing.
				while (true)
				{
					PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Element der Tabelle wählen:");
					entityPromptOptions.SetRejectMessage("Not an entity");
					PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
					if (entityDictatedBy.Status == PromptStatus.OK)
					{
						Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
						string tableId = Table.GetTableId(transactionData, acEnt);
						if (!string.IsNullOrEmpty(tableId))
						{
							table = transactionData.ObjectManager.LoadExistingTable(tableId);
							// LoadExistingTable can still yield null for a known id; the user is
							// then asked to pick again.
							if (table is not null)
								break;
							else
								ed.WriteMessage("Selected entity does not belong to table!\n Select new entity:");
						}
						else
						{
							ed.WriteMessage("Unable to find table for selected Entity!\n Select new entity:");
						}
					}
					else
					{
						//Abbruch
						ed.WriteMessage("\n:");
						return;
					}
				}

				// Each area contributes its attribute; table is non-null here because the loop
				// only breaks after a successful load.
				foreach (Area area in newAreas)
					table.AddAttribute(area.Attribute, true);

				transaction.Commit();
			}
			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// Removes one attribute from a table, chosen by picking its text inside the table.
		/// </summary>
		public static void RemoveAreaFromTable(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			using (doc.LockDocument())
			using (Transaction transaction = doc.TransactionManager.StartTransaction())
			{
				BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
				TransactionData transactionData = TransactionData.Create(doc, transaction);

				PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Flächentext in Tabelle wählen:");
				entityPromptOptions.SetRejectMessage("Not MText Entity");
				// With exact matching only MText itself is accepted, which makes the cast to MText
				// below hold.
				entityPromptOptions.AddAllowedClass(typeof(MText), true);
				PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
				if (entityDictatedBy.Status == PromptStatus.OK)
				{
					//Get the entity for writing.
					Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
					string tableId = Table.GetTableId(transactionData, acEnt);
					if (!string.IsNullOrEmpty(tableId))
					{
						Table table = transactionData.ObjectManager.LoadExistingTable(tableId);
						// Maps the picked table text to the ObjectId of the attribute's own MText;
						// ObjectId.Null leaves the method without a message or commit.
						ObjectId attributeId = table.GetAttributeId((MText)acEnt);
						if (attributeId != ObjectId.Null)
						{
							MText attributeEntity = transaction.GetObject(attributeId, OpenMode.ForWrite) as MText;
							// The area is loaded from the attribute's MText, not from the table
							// cell, so the attribute removed below is the one the table refers to.
							Area area = transactionData.ObjectManager.Load(attributeEntity, false);

							table.RemoveAttribute(area.Attribute);

							transaction.Commit();
						}
					}
					else
					{
						ed.WriteMessage("Unable to find table for selected MText.");
					}
				}
			}
			ed.WriteMessage("\n:");
		}
		#endregion

		//--------------------------------------------------------------------------------
		#region === Methoden zum Zoomen ================================================
		public static void AreaToSelection(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			// AreaToSelection picks a text inside a table, zooms to that area's entities and its
			// attribute's entities, and selects them.
			Editor ed = doc.Editor;

			// The finally block raises CommandFinished on every exit, including exceptions thrown
			// while prompting or loading.
			try
			{
				// Stays null unless an area is found; the ids are filled inside the transaction
				// but applied only after it is disposed.
				List<ObjectId> selection = null;
				using (doc.LockDocument())
				{
					using (Transaction transaction = doc.TransactionManager.StartTransaction())
					{
						BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
						BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
						TransactionData transactionData = TransactionData.Create(doc, transaction);

						PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Flächentext in Tabelle wählen");
						entityPromptOptions.SetRejectMessage("Not MText entity");
						entityPromptOptions.AddAllowedClass(typeof(MText), true);
						PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
						if (entityDictatedBy.Status == PromptStatus.OK)
						{
							//Get the entity for writing.
							Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
							string tableId = Table.GetTableId(transactionData, acEnt);
							if (!string.IsNullOrEmpty(tableId))
							{
								Table table = transactionData.ObjectManager.LoadExistingTable(tableId);
								ObjectId attributeId = table.GetAttributeId((MText)acEnt);
								if (attributeId != ObjectId.Null)
								{
									MText attributeEntity = transaction.GetObject(attributeId, OpenMode.ForWrite) as MText;
									Area area = transactionData.ObjectManager.Load(attributeEntity, false);

									// The area's own entities and its attribute's entities are
									// combined, so zoom and selection cover both.
									var areaParts = new List<Entity>(area.GetAllEntities());
									areaParts.AddRange(area.Attribute.GetAllEntities().ToArray());

									selection = areaParts.Select(x => x.ObjectId).ToList();

									ed.ZoomToEntities(areaParts, 5);

									transaction.Commit();
								}
							}
							else
							{
								ed.WriteMessage("Unable to find table for selected MText.");
							}
						}
					}
					// The selection is applied after the transaction ends while the document lock
					// is still held.
					if (selection != null)
					{
						SelectEntities(selection);
					}
				}
			}
			finally
			{
				OnCommandFinished(doc);
			}

			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// AllAreasToSelection zooms to and selects, for every attribute of a picked table, the
		/// attribute's entities together with its area's entities.
		/// </summary>
		public static void AllAreasToSelection(Document doc)
		{
			//Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor; // BricsCAD.EditorInput.Editor

			try
			{
				List<ObjectId> selection = null;

				using (doc.LockDocument())
				{
					using (Transaction transaction = doc.TransactionManager.StartTransaction())
					{
						BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
						BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
						TransactionData transactionData = TransactionData.Create(doc, transaction);

						Table table = null;
						PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Element der Tabelle wählen:");
						entityPromptOptions.SetRejectMessage("Not an entity");
						//Get the entity for writing.
						PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
						if (entityDictatedBy.Status == PromptStatus.OK)
						{
							Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
							string tableId = Table.GetTableId(transactionData, acEnt);
							if (!string.IsNullOrEmpty(tableId))
							{
								table = transactionData.ObjectManager.LoadExistingTable(tableId);
							}
						}
						else
						{
							ed.WriteMessage("Unable to find table for selected Entity! \n");
							// This return still runs the finally block, so CommandFinished fires,
							// but the trailing prompt message is skipped.
							return;
						}

						if (table != null)
						{
							// SelectMany flattens per-attribute lists; a table with two attributes
							// yields both attributes' entities plus both areas' entities in one
							// array.
							var allEntities = table.Attributes
								.SelectMany(x => x.GetAllEntities().Concat(x.Area.GetAllEntities()).ToArray()).ToArray();
							// A table without attributes gives an empty array, so nothing is
							// zoomed or selected, but the transaction still commits.
							if (allEntities.Any())
							{
								selection = allEntities.Select(x => x.ObjectId).ToList();
								ed.ZoomToEntities(allEntities, 5);
							}
							transaction.Commit();
						}
						else
							ed.WriteMessage("Selected entity does not belong to table!");
					}
					if (selection != null)
					{
						SelectEntities(selection);
					}
				}
			}
			finally
			{
				OnCommandFinished(doc);
			}

			ed.WriteMessage("\n:");
		}

		/// <summary>
		/// AreaTablesToSelection picks an area part and zooms to and selects the boundaries of all
		/// tables that list that area's attribute.
		/// </summary>
		public static void AreaTablesToSelection(Document doc)
		{
			// Der PlugIn-Zugriff auf das Document
			Database db = doc.Database;
			Editor ed = doc.Editor;

			try
			{
				List<ObjectId> selection = null;
				using (doc.LockDocument())
				{
					using (Transaction transaction = doc.TransactionManager.StartTransaction())
					{
						BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
						BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
						TransactionData transactionData = TransactionData.Create(doc, transaction);

						Area area = null;
						PromptEntityOptions entityPromptOptions = new PromptEntityOptions("Flächenobjekt wählen:");
						entityPromptOptions.SetRejectMessage("Not an entity");
						//Get the entity for writing.
						PromptEntityResult entityDictatedBy = ed.GetEntity(entityPromptOptions);
						if (entityDictatedBy.Status == PromptStatus.OK)
						{
							Entity acEnt = (Entity)transaction.GetObject(entityDictatedBy.ObjectId, OpenMode.ForWrite);
							// Load returns null for entities that are not part of an area, which
							// leads to the message below.
							area = transactionData.ObjectManager.Load(acEnt, false);
						}
						else
						{
							ed.WriteMessage("Canceled! \n");
							return;
						}

						if (area != null)
						{
							// Each table referencing the attribute contributes its Boundary
							// entity; an attribute in no table gives an empty array.
							var polylines = area.Attribute.Tables.Select(x => x.Boundary).ToArray();
							if (polylines.Any())
							{
								selection = polylines.Select(x => x.ObjectId).ToList();
								ed.ZoomToEntities(polylines, 5);
							}
							transaction.Commit();
						}
						else
							ed.WriteMessage("Selected entity does is not area or attribute!");
					}
					if (selection != null)
					{
						SelectEntities(selection);
					}
				}
			}
			finally
			{
				OnCommandFinished(doc);
			}

			ed.WriteMessage("\n:");
		}
		#endregion
		//--------------------------------------------------------------------------------
		#region === Methoden zum Bemaßen ===============================================

		//Annotieren wird obsolet
		public static void HatchDataSelected(Document doc, SingleHatchData data)
		{
			// HatchDataSelected lets the user outline a new area by points or an existing
			// polyline, creates a closed polyline as an Area with the given hatch data, drags its
			// attribute into place and opens the prefix dialog.
			Database db = doc.Database;
			Editor ed = doc.Editor;

			// The monitor is started before any prompt so that its CurrentPoint gives the cursor
			// position used to place the attribute; Finish in the finally block stops it.
			PointMonitor pointMonitor = PointMonitor.Start(ed, null);
			try
			{
				using (doc.LockDocument())
				{
					//BricsCAD
					
					List<Point3d> Punkte = new List<Point3d>();
					// Last picked point, used as base for the dashed rubber-band line of the next
					// prompt.
					Point3d? basePt = null;
					// Holds the preview Line segments drawn between picked points; n picked points
					// give n-1 lines, and all are erased before the real polyline is made.
					List<ObjectId> polyLines = new List<ObjectId>();
					// Set on Esc or when too few points were given; it stops the method before
					// anything permanent is created.
					bool monitorCanceled = false;
					bool polylineMode = false;
					// Alternates between point mode and polyline mode until Enter, Esc or a valid
					// polyline pick ends the input.
					while (true)
					{
						if(!polylineMode)
						{//Punkte wählen
							PromptPointOptions ppo = new PromptPointOptions("Punkt wählen:");
							ppo.Keywords.Add("Polylinie");
							ppo.Keywords.Add("Zurück");
							// AllowNone makes Enter return PromptStatus.None, which finishes point
							// input.
							ppo.AllowNone = true;
							if (basePt.HasValue)
							{
								ppo.UseBasePoint = true;
								ppo.UseDashedLine = true;
								ppo.BasePoint = basePt.Value;
							}
							PromptPointResult ppr = ed.GetPoint(ppo);

							if (ppr.Status == PromptStatus.OK)
							{
								//Debug Helper
								if(basePt != null)
								{
									// Each preview segment is committed in its own transaction so
									// it stays visible during the next point prompt.
									using (Transaction tsc = db.TransactionManager.StartTransaction())
									{
										BlockTable acBlkTbl = tsc.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
										BlockTableRecord acBlkTblRec = tsc.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

										Line line = new Line();
										acBlkTblRec.AppendEntityCurrentLayer(line);
										tsc.AddNewlyCreatedDBObject(line, true);
										line.StartPoint = basePt.Value;
										line.EndPoint = ppr.Value;
										line.Color = Teigha.Colors.Color.FromColor(data.HatchType.PatternColor.ToColor());
										polyLines.Add(line.ObjectId);

										tsc.Commit();
									}
									ed.Regen();
								}

								Punkte.Add(ppr.Value);
								basePt = ppr.Value;
							}
							else if (ppr.Status == PromptStatus.Keyword)
							{
								string answer = (ppr.StringResult).ToLower();

								if (answer == "polylinie")
								{
									// Switching to polyline mode discards all picked points and
									// erases their preview lines.
									Punkte.Clear();
									basePt = null;

									using (var tsc = db.TransactionManager.StartTransaction())
									{
										foreach (var item in polyLines)
											tsc.GetObject(item, OpenMode.ForWrite).Erase();
										tsc.Commit();
									}
									polyLines.Clear();
									polylineMode = true;
								}
								else if (answer == "zurück")
								{
									// Undo drops the last point; with points A, B, C it removes C
									// and B becomes the base point again, and with a single point
									// the list and base are cleared.
									if (Punkte.Count > 0)
									{
										if (Punkte.Count == 1)
										{
											basePt = null;
											Punkte.Clear();
										}
										else
										{
											Punkte.RemoveAt(Punkte.Count - 1);
											basePt = Punkte[Punkte.Count - 1];
										}

										// The last preview line is removed with the point; after
										// undoing down to one point there are no lines left, so
										// this is skipped.
										if (polyLines.Count > 0)
										{
											using (var tsc = db.TransactionManager.StartTransaction())
											{
												tsc.GetObject(polyLines.Last(), OpenMode.ForWrite).Erase();
												polyLines.RemoveAt(polyLines.Count - 1);
												tsc.Commit();
											}
										}
									}


									ed.Regen();
								}

							}
							else if (ppr.Status == PromptStatus.None)
							{
								break;
							}
							else if(ppr.Status == PromptStatus.Cancel)
							{
								monitorCanceled = true;
								break;
							}

						}
						else
						{//Polylinien Mode

							PromptEntityOptions options = new PromptEntityOptions("2D- oder 3D-Polylinie wählen:");
							options.Keywords.Add("Punkte");
							options.AllowNone = true;
							options.SetRejectMessage("2D- oder 3D-Polylinie wählen");
							options.AddAllowedClass(typeof(Polyline), true);
							options.AddAllowedClass(typeof(Polyline2d), true);
							options.AddAllowedClass(typeof(Polyline3d), true);
							
							// Only LW, 2D and 3D polylines pass the class filter; keywords and
							// Enter still come back through the status checks below.
							PromptEntityResult ppr = ed.GetEntity(options);
							
							if (ppr.Status == PromptStatus.OK)
							{
								using (Transaction tsc = db.TransactionManager.StartTransaction())
								{
									Entity entity = tsc.GetObject(ppr.ObjectId, OpenMode.ForRead) as Entity;

									Polyline polyline = entity as Polyline;
									Polyline2d polyline2d = entity as Polyline2d;
									Polyline3d polyline3d = entity as Polyline3d;

									// Vertices are appended in order; LW polyline points come from
									// GetPoint3dAt, while 2D and 3D vertices are flattened to Z =
									// 0.
									if (polyline != null)
									{
										for (int i = 0; i < polyline.NumberOfVertices; i++)
										{
											Punkte.Add(polyline.GetPoint3dAt(i));
										}
									}
									if (polyline2d != null)
									{
										foreach (ObjectId id2d in polyline2d)
										{
											Vertex2d vertex = tsc.GetObject(id2d, OpenMode.ForRead) as Vertex2d;
											Punkte.Add(new Point3d(vertex.Position.X, vertex.Position.Y, 0));
										}
									}
									if (polyline3d != null)
									{
										foreach (ObjectId id3d in polyline3d)
										{
											PolylineVertex3d vertex = tsc.GetObject(id3d, OpenMode.ForRead) as PolylineVertex3d;
											Punkte.Add(new Point3d(vertex.Position.X, vertex.Position.Y, 0));
										}
									}


								}

								// A single valid polyline pick ends the input loop.
								break;

							}
							else if(ppr.Status == PromptStatus.Keyword)
							{
								string answer = (ppr.StringResult).ToLower();
								// Returning to point mode starts with an empty point list.
								if (answer == "punkte")
								{
									Punkte.Clear();
									polylineMode = false;
								}
							}
							else if (ppr.Status == PromptStatus.None)
							{
								break;
							}
							else if (ppr.Status == PromptStatus.Cancel)
							{
								monitorCanceled = true;
								break;
							}

						}
					}

					//cleanup for Debug Helper
					using (var tsc = db.TransactionManager.StartTransaction())
					{
						// Preview lines are erased on every normal exit from the loop, including
						// cancel, before any check on the points.
						foreach (var item in polyLines)
						{
							var entity = tsc.GetObject(item, OpenMode.ForWrite);
							entity.Erase();
						}
						tsc.Commit();
					}

					// A closed area needs at least three vertices; two picked points count as a
					// cancel.
					if (Punkte.Count < 3)
					{
						ed.WriteMessage($"AbbrechenMinimum 3 Verteces sind erforderlich!\n");
						monitorCanceled = true;
					}
					if (monitorCanceled) return;
					
					//     Punkte festlegen   ////  

					Point3d attribPt = pointMonitor.CurrentPoint;

					// attribPt comes from the monitor's current cursor position; polyId carries
					// the new polyline into the later transactions, which reload it by id.
					ObjectId polyId;
					#region Create PL
					using (Transaction tsc = db.TransactionManager.StartTransaction())
					{
						BlockTable acBlkTbl = tsc.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
						BlockTableRecord acBlkTblRec = tsc.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
						TransactionData transactionData = TransactionData.Create(doc, tsc);

						// The outline is added to model space on the current layer and coloured
						// with the hatch type's pattern colour.
						Polyline pl = new Polyline();
						acBlkTblRec.AppendEntityCurrentLayer(pl);
						tsc.AddNewlyCreatedDBObject(pl, true);
						polyId = pl.ObjectId;

						pl.Color = Teigha.Colors.Color.FromColor(data.HatchType.PatternColor.ToColor());

						int i = 0;
						foreach (Point3d pt in Punkte)
						{
							// Zero bulge and widths give straight segments; only X and Y of each
							// point are used.
							pl.AddVertexAt(i++, new Point2d(pt.X, pt.Y), 0, 0, 0);
						}
						pl.Closed = true;

						Area ar = transactionData.ObjectManager.CreateNew(pl, data);//Attribute nicht drin, sondern löschen use refresh

						// The attribute is placed at the cursor position read after point input
						// ended.
						ar.Attribute.Refresh(attribPt);

						tsc.Commit();
					}
					#endregion
					#region annotationDialog
					// A fresh transaction reloads the area from polyId, since objects from the
					// committed transaction above are not reused.
					using (Transaction tsc = db.TransactionManager.StartTransaction())
					{
						TransactionData transactionData = TransactionData.Create(doc, tsc);
						Polyline polyline = tsc.GetObject(polyId, OpenMode.ForRead) as Polyline;
						Area area = transactionData.ObjectManager.Load(polyline, false);
						Attribute attribute = area.Attribute;

						// The attribute is refreshed at the current cursor position so the jig
						// starts where the cursor is.
						attribPt = pointMonitor.CurrentPoint;
						attribute.Refresh(attribPt);

						// Text, boundary and hatch are dragged together; the drag result is not
						// checked and the transaction commits either way.
						var entities = new List<Entity>() {attribute.Text, attribute.Boundary, attribute.Hatch};
						EntityJigger entityJigger = new EntityJigger(entities, attribPt, ed.CurrentUserCoordinateSystem);
						PromptResult resultJigg = ed.Drag(entityJigger);

						tsc.Commit();
					}
					#endregion
					#region create Prefix
					using (var tsc = db.TransactionManager.StartTransaction())
					{
						TransactionData transactionData = TransactionData.Create(doc, tsc);
						Polyline polyline = tsc.GetObject(polyId, OpenMode.ForRead) as Polyline;
						Area area = transactionData.ObjectManager.Load(polyline, false);
						Attribute attribute = area.Attribute;
						// The prefix dialog works on the reloaded attribute, and the commit after
						// it stores what the dialog changed.
						PrefixDialogView.ShowDialog(attribute);

						tsc.Commit();
					}
					#endregion
				}
			}
			finally
			{
				// Finish runs on every exit, including the early returns on cancel or too few
				// points.
				pointMonitor.Finish();
			}

			ed.WriteMessage("\n:");
		}
		#endregion
	}
}
