/*
 * Turns rows of a text table, chosen and configured in a dialog, into drawing entities in the
 * model space of a BricsCAD document: plain points, block references whose attributes are filled
 * from row cells, and lines joining points. Program.ShowDialog fills Program.ASCIIController (the
 * table, the comment mask and the parsed points and lines) and Program.MyMaskController (column
 * indices, groups, layers and line settings), and both commands read that shared state only after
 * the dialog returns true. Invoke first commits every connecting line in its own transaction. It
 * records which row index is a block insertion point on which line, so the later block pass can
 * rotate each block to that line's angle. Invoke_old parses coordinates straight from the row
 * strings instead, and reports the rows that fell back to height 0. Both commands end by
 * regenerating the view and queueing command strings for the editor.
 */
using Teigha.DatabaseServices;
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using System.Text;
using _123ASCII;
using System.Windows.Forms;
using Bricscad.ApplicationServices;
using MyBlocks;
using Teigha.Colors;
using CadPlugin.Common;
using System.Diagnostics;
using MyLog;
using Application = Bricscad.ApplicationServices.Application;
using Group = _123ASCII.Group;

namespace CadPlugin.Commands
{
	/// <summary>
	/// Holds two entry points: the instance method Invoke_old, which parses coordinates itself, and
	/// the static Invoke, which takes already parsed points and lines from the controller; both
	/// draw under a document lock.
	/// </summary>
	class Ascii
	{
		#region old ASCII code

		/// <summary>
		/// Has three branches chosen by the mask settings: points only, one group for all rows, or
		/// a group looked up per row from a grouping column.
		/// </summary>
		[Obsolete("Old ascii command")]
		public void Invoke_old(Document document)
		{
            // The layer and linetype names are handed to the dialog so the user can pick from what
            // the drawing already has.
            List<string> cadLayers = document.GetLayers();
            List<string> cadLinetypes = document.GetLineTypes();
			
			BlockManager m = new BlockManagerBCAD();
			// A false result means the dialog was cancelled; nothing is drawn and only "Abbruch"
			// is written to the command line.
			if (!Program.ShowDialog(m, cadLayers, cadLinetypes)) document.Editor.WriteMessage("Abbruch");
			else
			{
				_123ASCIIController controller = Program.ASCIIController;
				MaskController maskController = Program.MyMaskController;

				List<Entity> listOfEntities;
				// x, y and z are column indices into each row, not coordinate values.
				int x = maskController.XCoordinate;
				int y = maskController.YCoordinate;
				int z = maskController.ZCoordinate;
				// Collects the value of createdGeometries at each row whose height failed to
				// parse, not the table index; e.g. with rows 0 and 1 commented out and row 2
				// lacking a height, "0, " is appended.
				StringBuilder rowsWithoutHeight = new StringBuilder();
				int createdGeometries = 0;

				using (document.LockDocument())
				{
				// Point mode ignores groups and blocks and puts a DBPoint at every row that is not
				// commented out.
				if (maskController.Type == MaskType.POINT)
				{
					Document doc = document;
					Database db = doc.Database;
					using (Transaction T = db.TransactionManager.StartTransaction())
					{
						using (doc.LockDocument())
						{

						BlockTable bt = (BlockTable)T.GetObject(db.BlockTableId, OpenMode.ForWrite);
						BlockTableRecord blockTableRecord = (BlockTableRecord)T.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
						try
						{
							// Starting at -1 lets the increment at the top of the loop give 0 for
							// the first row, so index always matches the current row even when the
							// row is skipped.
							int index = -1;
							List<bool> mask = controller.GetCommentMask();
							foreach (List<string> row in controller.GetTable())
							{
								index++;
								// The comment mask must have an entry for every table row, or this
								// lookup throws ArgumentOutOfRangeException.
								if (mask[index]) continue;

								// X and Y are required: a non-numeric cell throws FormatException,
								// which the catch below turns into a message box.
								double x1 = double.Parse(row[x], System.Globalization.CultureInfo.InvariantCulture);
								double y1 = double.Parse(row[y], System.Globalization.CultureInfo.InvariantCulture);
								double z1 = 0;
								// Only Z is optional: NumberStyles.Any with the invariant culture
								// is tried, and on failure the height becomes 0 and the row is
								// noted for the summary message.
								if (!double.TryParse(row[z], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out z1))
								{
									z1 = 0;
									rowsWithoutHeight.Append(createdGeometries.ToString() + ", ");
								}

								Point3d point1 = new Point3d(x1, y1, z1);
								DBPoint point = new DBPoint(point1);

								blockTableRecord.AppendEntity(point);
								T.AddNewlyCreatedDBObject(point, true);
								createdGeometries++;
							}
						}
						catch (FormatException ex)
						{
							MessageBox.Show("X or Y column contains invalid number format!/n" + ex.StackTrace);
							// Throwing out of the using block disposes the transaction without
							// Commit, so none of the points from this run are kept.
							throw new Exception();
						}
						T.Commit();
						}

					}
					// Shown only after the transaction has closed, and only if at least one row
					// had no usable height.
					if (rowsWithoutHeight.Length > 0) MessageBox.Show("Default height 0 iz assigned to following rows:" + Environment.NewLine + rowsWithoutHeight.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					// SINGLE uses maskController.SingleGroup for every row, so layer, block and
					// attribute mapping are resolved once before the loop.
					if (maskController.GroupBlock == BlockGoup.SINGLE)
					{
						Group customgroup = maskController.SingleGroup;
						// The label "Layer 0" is mapped to the real name "0" of the drawing's
						// default layer, so the lookup below finds that layer instead of creating
						// a new one.
						if (customgroup.Layer == "Layer 0") customgroup.Layer = "0";
						SingleBlockBCAD singleBlock;
						// Any failure to get the block is swallowed, and singleBlock stays null,
						// so every row falls back to a plain point.
						try
						{
							singleBlock = (SingleBlockBCAD)m.GetSingleBlock(customgroup.BlockName);
						}
						catch (Exception)
						{
							singleBlock = null;
						}

						Document doc = document;
						Database db = doc.Database;
						using (Transaction T = db.TransactionManager.StartTransaction())
						{
							BlockTable bt = (BlockTable)T.GetObject(db.BlockTableId, OpenMode.ForWrite);
							BlockTableRecord blockTableRecord = (BlockTableRecord)T.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
							LayerTable lt = (LayerTable)T.GetObject(db.LayerTableId, OpenMode.ForWrite);

							BlockTableRecord block = null;
							List<ObjectId> attributesId = new List<ObjectId>();

							// The group's layer is created on demand, so the Layer assignments
							// below always refer to a layer that exists.
							if (!lt.Has(customgroup.Layer))
							{
								LayerTableRecord ltr = new LayerTableRecord();
								ltr.Name = customgroup.Layer;
								lt.Add(ltr);
								T.AddNewlyCreatedDBObject(ltr, true);
							}

							if (singleBlock != null)
							{
								// When the block is not yet defined in this drawing, its DWG file
								// is read into a separate database and inserted under the block
								// name; later runs find it already in the block table.
								if (!bt.Has(singleBlock.BlockName))
								{
									Database workingDb = new Database(false, true);
									workingDb.ReadDwgFile(singleBlock.FullBlockPath, FileOpenMode.OpenForReadAndAllShare, false, "");
									ObjectId blk = db.Insert(singleBlock.BlockName, workingDb, false);
								}
								block = T.GetObject(bt[singleBlock.BlockName], OpenMode.ForWrite) as BlockTableRecord;
								// The attribute definition ids are gathered once from the block
								// definition and reused for every row.
								foreach (var blkId in block)
								{
									DBObject obj2 = T.GetObject(blkId, OpenMode.ForRead);
									AttributeDefinition attDef = obj2 as AttributeDefinition;
									if (attDef != null) attributesId.Add(blkId);
								}
							}

							double x1;
							double y1;
							double z1;

							int index = -1;
							List<bool> mask = controller.GetCommentMask();
							foreach (List<string> row in controller.GetTable())
							{
								index++;
								if (mask[index]) continue;
								x1 = double.Parse(row[x], System.Globalization.CultureInfo.InvariantCulture);
								y1 = double.Parse(row[y], System.Globalization.CultureInfo.InvariantCulture);
								z1 = 0;
								if (!double.TryParse(row[z], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out z1))
								{
									z1 = 0;
									rowsWithoutHeight.Append(createdGeometries.ToString() + ", ");
								}

								// Without a block, each row becomes a point on the group layer;
								// createdGeometries is not increased here, so later row numbers in
								// the height report count only blocks.
								if (singleBlock == null)
								{
									Point3d point1 = new Point3d(x1, y1, z1);
									DBPoint point = new DBPoint(point1);
									blockTableRecord.AppendEntity(point);
									point.Layer = customgroup.Layer;
									T.AddNewlyCreatedDBObject(point, true);
								}
								else
								{
									Point3d insertPt = new Point3d(x1, y1, z1);
									BlockReference blockReference = new BlockReference(insertPt, block.Id);
									blockTableRecord.AppendEntity(blockReference);
									blockReference.Layer = customgroup.Layer;
									T.AddNewlyCreatedDBObject(blockReference, true);
									listOfEntities = new List<Entity>(singleBlock.Attributes.Count);

									foreach (ObjectId att in attributesId)
									{
										AttributeDefinition attDef = T.GetObject(att, OpenMode.ForWrite) as AttributeDefinition;
										MyAttribute myAtt = customgroup.GetAttribute(attDef.Tag);
										// Example: Prefix "P", Column 3, row[3] = "12" and Sufix
										// "m" give "P12m"; if the row has only three cells, the
										// column part is "" and the result is "Pm". A fixed
										// attribute uses myAtt.Value and ignores the row.
										string value = myAtt.Prefix + (myAtt.FixedValue ? myAtt.Value : (row.Count > myAtt.Column ? row[myAtt.Column] : "")) + myAtt.Sufix;
										// Create the attribute reference
										AttributeReference attRef = new AttributeReference();
										// The text is written onto the definition first so that
										// SetAttributeFromBlock carries this row's value into the
										// new reference; the definition is open for write, so it
										// keeps the last value written.
										attDef.TextString = value;
										// The block transform places the attribute relative to
										// this particular insertion point.
										Matrix3d mt = blockReference.BlockTransform;
										attRef.SetAttributeFromBlock(attDef, mt);
										blockReference.AttributeCollection.AppendAttribute(attRef);
										T.AddNewlyCreatedDBObject(attRef, true);
									}
									createdGeometries++;
								}
							}
							T.Commit();
							if (rowsWithoutHeight.Length > 0) MessageBox.Show("Default height 0 iz assigned to following rows:" + Environment.NewLine + rowsWithoutHeight.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else
					{
						// Per-group mode resolves group, block and layer separately for every row
						// and uses one transaction per row.
						int index = -1;
						double x1;
						double y1;
						double z1;
						List<bool> mask = controller.GetCommentMask();
						foreach (List<string> row in controller.GetTable())
						{
							index++;
							if (mask[index]) continue;
							Group group = null;
							string partOfRow = "";
							// A row shorter than the grouping column is matched against the empty
							// group name.
							if (row.Count > maskController.SelectedGroupingColumn) partOfRow = row[maskController.SelectedGroupingColumn];
							// Every group is compared, so if two groups share a name the later one
							// wins.
							foreach (Group g in maskController.Groups) if (g.GroupName == partOfRow) group = g;
							if (group.Layer == "Layer 0") group.Layer = "0";
							SingleBlockBCAD singleBlock;
							try
							{
								singleBlock = (SingleBlockBCAD)m.GetSingleBlock(group.BlockName);
							}
							catch (Exception)
							{
								singleBlock = null;
							}

							Document doc = document;
							Database db = doc.Database;
							using (Transaction T = db.TransactionManager.StartTransaction())
							{
								BlockTable bt = (BlockTable)T.GetObject(db.BlockTableId, OpenMode.ForWrite);
								BlockTableRecord blockTableRecord = (BlockTableRecord)T.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
								LayerTable lt = (LayerTable)T.GetObject(db.LayerTableId, OpenMode.ForWrite);
								BlockTableRecord block = null;
								List<ObjectId> attributesId = new List<ObjectId>();
                                
                                if (!lt.Has(group.Layer))
								{
									LayerTableRecord ltr = new LayerTableRecord();
									ltr.Name = group.Layer;
									lt.Add(ltr);
									T.AddNewlyCreatedDBObject(ltr, true);
								}

								if (singleBlock != null)
								{
									// The DWG file is read only for the first row that needs this
									// block; later rows find the definition in the block table.
									if (!bt.Has(singleBlock.BlockName))
									{
										Database workingDb = new Database(false, true);
										workingDb.ReadDwgFile(singleBlock.FullBlockPath, FileOpenMode.OpenForReadAndAllShare, false, "");
										ObjectId blk = db.Insert(singleBlock.BlockName, workingDb, false);
									}
									block = T.GetObject(bt[singleBlock.BlockName], OpenMode.ForWrite) as BlockTableRecord;
									foreach (var blkId in block)
									{
										DBObject obj2 = T.GetObject(blkId, OpenMode.ForRead);
										AttributeDefinition attDef = obj2 as AttributeDefinition;
										if (attDef != null) attributesId.Add(blkId);
									}
								}

								x1 = double.Parse(row[x], System.Globalization.CultureInfo.InvariantCulture);
								y1 = double.Parse(row[y], System.Globalization.CultureInfo.InvariantCulture);
								z1 = 0;
								if (!double.TryParse(row[z], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out z1))
								{
									z1 = 0;
									rowsWithoutHeight.Append(createdGeometries.ToString() + ", ");
								}

								if (singleBlock == null)
								{
									Point3d point1 = new Point3d(x1, y1, z1);
									DBPoint point = new DBPoint(point1);
									blockTableRecord.AppendEntity(point);
									point.Layer = group.Layer;
									T.AddNewlyCreatedDBObject(point, true);

								}
								else
								{
									Point3d insertPt = new Point3d(x1, y1, z1);
									BlockReference blockReference = new BlockReference(insertPt, block.Id);
									blockTableRecord.AppendEntity(blockReference);
									blockReference.Layer = group.Layer;
									T.AddNewlyCreatedDBObject(blockReference, true);
									listOfEntities = new List<Entity>(singleBlock.Attributes.Count);

									foreach (ObjectId att in attributesId)
									{
										AttributeDefinition attDef = T.GetObject(att, OpenMode.ForWrite) as AttributeDefinition;
										MyAttribute myAtt = group.GetAttribute(attDef.Tag);
										string value = myAtt.Prefix + (myAtt.FixedValue ? myAtt.Value : (row.Count > myAtt.Column ? row[myAtt.Column] : "")) + myAtt.Sufix;
										// Create the attribute reference
										AttributeReference attRef = new AttributeReference();
										attDef.TextString = value;
										Matrix3d mt = blockReference.BlockTransform;
										attRef.SetAttributeFromBlock(attDef, mt);
										blockReference.AttributeCollection.AppendAttribute(attRef);
										T.AddNewlyCreatedDBObject(attRef, true);
									}
									createdGeometries++;
								}
								// Each row commits on its own, so rows drawn before a later parse
								// error stay in the drawing.
								T.Commit();
							}
						}
						if (rowsWithoutHeight.Length > 0) MessageBox.Show("Default height 0 iz assigned to following rows:" + Environment.NewLine + rowsWithoutHeight.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}

				// Regen refreshes the display.
				document.Editor.Regen();
				// SendStringToExecute queues these strings to run after the current command
				// returns; the trailing space acts as Enter.
				document.SendStringToExecute("ZOOM ", true, false, false);
				document.SendStringToExecute("_e ", true, false, false);
				}
			}
		}
        #endregion

		/// <summary>
		/// Unlike Invoke_old, it takes coordinates from controller.LineData, which is indexed by
		/// table row, and draws the connecting lines before any points or blocks.
		/// </summary>
		public static void Invoke(Document document)
		{
			#region entities initialisation
			// retrieve list of layers from Cad
            List<string> cadLayers = document.GetLayers();
			// retrieve list of linetypes from Cad
            List<string> cadLinetypes = document.GetLineTypes();

			BlockManager m = new BlockManagerBCAD();
			SingleBlockBCAD singleBlock = null; // BlockManager object representing block
			#endregion



			// The cancel message and every later drawing step use the active document; the
			// document argument only supplies the layer and linetype lists.
			if (!Program.ShowDialog(m, cadLayers, cadLinetypes)) 
			{
				Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Abbruch");
			}
			else
			{
				#region local variable initialisation
				_123ASCIIController controller = Program.ASCIIController;
				MaskController maskController = Program.MyMaskController;
				int x = maskController.XCoordinate;
				int y = maskController.YCoordinate;
				int z = maskController.ZCoordinate;
				const double linetypeScale = 1.0; // scale for linetype, so it's visible from Cad menu in Object properties
				int createdGeometries = 0;
				// All layers, lines and blocks below go into this document's database while the
				// lock is held.
				Document doc = Application.DocumentManager.MdiActiveDocument; // active Cad document
				using (doc.LockDocument())
				{
				Database db = doc.Database; // active Cad document database 
				#endregion
                
                // The comment mask is indexed by table row, as LineData is; both are read with the
                // same row index below.
                List<bool> mask = controller.GetCommentMask();
                // These two maps are filled in the line pass and read in the block pass: row index
                // of a block insertion point to the id of its line, and to the side the block
                // should face. Add throws ArgumentException if two lines name the same insertion
                // row.
                Dictionary<int, ObjectId> insertPointsForBlocks = new Dictionary<int, ObjectId>();
                Dictionary<int, BlockDirection> insertPointsForBlocksDirection = new Dictionary<int, BlockDirection>();
                
                // This transaction commits the lines before the block pass starts, so the block
                // transactions can open them by ObjectId.
                using (Transaction transaction = db.TransactionManager.StartTransaction()) 
				{
					BlockTable blockTable = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForWrite);
					BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

				    List<ObjectId> attributesIds = new List<ObjectId>();
					#region line connections prepare
					LineConnectionData data = controller.LineData;
					LineConnectionSettings settings = maskController.LineConnectionSettings;
					Dictionary<string, ObjectId> groupsLayersIds = new Dictionary<string, ObjectId>();					
					// With line connections on, every group name gets a layer id: one shared layer
					// when DrawOnSingleLayer is set, otherwise a layer per group, each created if
					// missing.
					if (maskController.LineConnectionSettings.IsLineConnectionUsed)
					{
						if (maskController.LineConnectionSettings.DrawOnSingleLayer)
						{
							ObjectId id = db.AddLayerIfDoesntExist(settings.Layer);
							foreach (var layer in maskController.LineConnectionSettings.GroupsLayers)
							{
								groupsLayersIds.Add(layer.Key, id);
							}
						}
						else
						{
							foreach (var layer in maskController.LineConnectionSettings.GroupsLayers)
							{
								ObjectId id = db.AddLayerIfDoesntExist(layer.Value);
								groupsLayersIds.Add(layer.Key, id);
							}
						}

					}
					// loading layers for our geometry
					var layerId = db.AddLayerIfDoesntExist(settings.Layer);
					// This layer and linetype apply to lines drawn while line connections are
					// switched off.
					var linetypeId = db.GetLineTypeId(settings.Linetype);
					#endregion

					#region draw lines
					foreach (var line in data.GetAllLines())
					{
						SinglePoint p1 = data[line.Point1Index];
						SinglePoint p2 = data[line.Point2Index];
						// drawing lines
						Line l = new Line(new Point3d(p1.X, p1.Y, p1.Z), new Point3d(p2.X, p2.Y, p2.Z));
						// With connections on, a line whose GroupName has no entry in
						// groupsLayersIds throws KeyNotFoundException.
						if(!maskController.LineConnectionSettings.IsLineConnectionUsed) l.LayerId = layerId;
						else l.LayerId = groupsLayersIds[line.GroupName];
						l.LinetypeId = linetypeId;
						l.LinetypeScale = linetypeScale;
						// appending line to ms
						modelSpace.AppendEntity(l);
						// must be appended explicitly otherwise it doesn't
						transaction.AddNewlyCreatedDBObject(l, true);
						// An index of -1 means the line carries no block; any other value is the
						// table row whose block is aligned to this line.
						if (line.BlockInsertionPointIndex > -1)
						{
							insertPointsForBlocks.Add(line.BlockInsertionPointIndex, l.ObjectId);
							insertPointsForBlocksDirection.Add(line.BlockInsertionPointIndex, line.Direction);
						}
					}
					transaction.Commit();
					// Reports the number of lines read from the data, not rows.
					doc.Editor.WriteMessage("Linien wurden erstellt: " + data.GetAllLines().Count);
					#endregion
				}
                
				#region draw points
				// Point mode draws only rows that are neither commented out nor used as a line
				// end, so those points appear only as line vertices.
				if (maskController.Type == MaskType.POINT)
				{
					using (Transaction transaction = db.TransactionManager.StartTransaction())
					{
						BlockTable blockTable = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForWrite);
						BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

						// loop for framing table with data into blocks
						int index = -1;
						foreach (List<string> row in controller.GetTable())
						{
							index++;
							if (mask[index] || controller.LineData.IsPointUsedInLine(index)) continue;
                            SinglePoint point = controller.LineData[index];
                            var dbPoint = transaction.CreateEntity<DBPoint>(modelSpace);
                            dbPoint.Position = new Point3d(point.X, point.Y, point.Z);
							createdGeometries++;
						}
						transaction.Commit();
					}
				}
				else //block
				{
					// One group for all rows: the block and its attribute ids are loaded once,
					// then a reference or point is made for each row in one transaction.
					if (maskController.GroupBlock == BlockGoup.SINGLE)
					{
						// block without varieties
						Group customgroup = maskController.SingleGroup;
						if (customgroup.Layer == "Layer 0") customgroup.Layer = "0";
						// GetSingleBlock logs and rethrows any exception from the block manager,
						// so a failing block lookup stops the command instead of falling back to
						// points.
						GetSingleBlock(m, customgroup.BlockName, ref singleBlock);
						using (Transaction transaction = db.TransactionManager.StartTransaction())
						{
							BlockTable blockTable = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForWrite);
							BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
							BlockTableRecord block = null;
							List<ObjectId> attributesId = new List<ObjectId>();
                            
							// loading our layer
							db.AddLayerIfDoesntExist(customgroup.Layer);
                            // block is passed by ref so the helper can set it; it stays null when
                            // singleBlock is null, and only the point branch runs.
                            if (singleBlock != null)
                                CADBlockHelper.LoadBlockAttributes(blockTable, ref block, singleBlock.BlockName, singleBlock.FullBlockPath,
                                    db, attributesId, transaction);

							// loop for framing table with data into blocks
							int index1 = -1;
							foreach (List<string> row in controller.GetTable())
							{
								index1++;
								if (mask[index1]) continue;

								// The point is read with the same index as the table row, so
								// LineData must hold one point per row in table order.
								SinglePoint point = controller.LineData[index1];
								Point3d pt3 = new Point3d(point.X, point.Y, point.Z);
								if (singleBlock == null)
								{
									DBPoint dbPoint = transaction.CreateEntity<DBPoint>(modelSpace);
									dbPoint.Position = pt3;
									dbPoint.Layer = customgroup.Layer;
								}
								else
								{
									BlockReference blockReference = CreateBlockReferenceASCII(pt3, modelSpace, block, attributesId, customgroup, transaction, row);
                                    // Only rows recorded in the line pass are rotated; other
                                    // blocks keep the default orientation.
                                    if (insertPointsForBlocks.ContainsKey(index1))
                                    {
	                                    Line al = (Line) transaction.GetObject(insertPointsForBlocks[index1], OpenMode.ForRead); // get line
	                                    // Line.Angle is measured in the XY plane from the X axis;
	                                    // e.g. a line from (0,0) to (0,10) gives π/2, so the block
	                                    // turns 90°, or 270° when it faces from point 2.
	                                    double angle = al.Angle; //angle of the line at 0 axis
	                                    Matrix3d mt = blockReference.BlockTransform;
	                                    //create rotation matrix around the insertion point
		                                if (insertPointsForBlocksDirection[index1] == BlockDirection.FROM_POINT_2) angle += Math.PI; // turn by half a circle
	                                    // Rotating about the Z axis through pt3 leaves the
	                                    // insertion point where it is.
	                                    Matrix3d matrix = Matrix3d.Rotation(angle, new Vector3d(0, 0, 1), pt3);

	                                    //transform block by rotaion matrix
	                                    blockReference.TransformBy(matrix);
                                    }
									createdGeometries++;
								}
							}
							transaction.Commit();
						}
					}
					else // blocks with varieties
					{
						// loop for framing table with data into blocks
						int index1 = -1;
						// Each row gets its own group, block and transaction, and each transaction
						// commits separately, so rows drawn before a failure stay in the drawing.
						foreach (List<string> row in controller.GetTable())
						{
							index1++;
							if (mask[index1]) continue;
							Group group = null;
							string partOfRow = "";
							if (row.Count > maskController.SelectedGroupingColumn) partOfRow = row[maskController.SelectedGroupingColumn];
							// partOfRow is the empty string when the row is shorter than the
							// grouping column; GetGroup is called with it either way.
							group = maskController.GetGroup(partOfRow);
							if (group.Layer == "Layer 0") group.Layer = "0";
							// singleBlock is reassigned for every row, so each row uses the block
							// of its own group.
							GetSingleBlock(m, group.BlockName, ref singleBlock);
							using (Transaction transaction = db.TransactionManager.StartTransaction())
							{
								BlockTable blockTable = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForWrite);
								BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
								BlockTableRecord block = null;
								List<ObjectId> attributesIdsF = new List<ObjectId>();

								// loading layer
								db.AddLayerIfDoesntExist(group.Layer);

								// loading block
                                if (singleBlock != null)
                                    CADBlockHelper.LoadBlockAttributes(blockTable, ref block, singleBlock.BlockName, singleBlock.FullBlockPath,
                                        db, attributesIdsF, transaction);

							    // As in the single-group case, coordinates come from LineData at
							    // the table row index.
							    SinglePoint point = controller.LineData[index1];
								Point3d pt3 = new Point3d(point.X, point.Y, point.Z);
								// add block if there is no block
								if (singleBlock == null)
								{
									DBPoint dbPoint = transaction.CreateEntity<DBPoint>(modelSpace);
									dbPoint.Position = pt3;
									dbPoint.Layer = group.Layer;
								}
								else // or add block reference to ms if exists
								{
									BlockReference blockReference = CreateBlockReferenceASCII(pt3, modelSpace, block, attributesIdsF, group, transaction, row);
                                    // The same rotation as in single-group mode: line angle, plus
                                    // π for FROM_POINT_2, about Z through the insertion point.
                                    if (insertPointsForBlocks.ContainsKey(index1))
                                    {
	                                    Line al = (Line) transaction.GetObject(insertPointsForBlocks[index1], OpenMode.ForRead); // get line
	                                    double angle = al.Angle; //angle of the line at 0 axis
	                                    Matrix3d mt = blockReference.BlockTransform;
	                                    //create rotation matrix around the insertion point
	                                    if (insertPointsForBlocksDirection[index1] == BlockDirection.FROM_POINT_2) angle += Math.PI; // turn by half a circle
	                                    Matrix3d matrix = Matrix3d.Rotation(angle, new Vector3d(0, 0, 1), pt3);

	                                    //transform block by rotaion matrix
	                                    blockReference.TransformBy(matrix);
	                                }
	                                createdGeometries++;
								}
								transaction.Commit();
							}
						}
					}
				}
				#endregion

				// --------- post-drawing things
				//set the view as fit
				Application.DocumentManager.MdiActiveDocument.Editor.Regen();
				// These strings are queued and run only after this method has returned and the
				// lock has been released.
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute("ZOOM ", true, false, false);
				//And explode everything
				Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_e ", true, false, false);
				}
			}
		}

		/// <summary>
		/// Gets block in safe way
		/// </summary>
		private static void GetSingleBlock(BlockManager manager, string name, ref SingleBlockBCAD obj)
		{
			// Logs the block name with the exception before rethrowing, so callers see the failure
			// and the log shows which block caused it.
			try
			{
				obj = (SingleBlockBCAD) manager.GetSingleBlock(name);
			}
			catch (Exception ex)
			{
				MyTraceSource.Current.Error($"Get single block error <{name}>: {ex}");
				throw ex;
			}
		}

		/// <summary>
		/// Creates block reference from block and fills it's attributes from specific group row.
		/// </summary>
		/// <param name="pt3">Point where the block is supposed to be drawn</param>
		/// <param name="modelSpace">Autocad model space</param>
		/// <param name="block">Block containing attributes</param>
		/// <param name="attributesId">Attributes for block from the list</param>
		/// <param name="group">Attributes from the group</param>
		/// <param name="tr">Runing transaction</param>
		/// <param name="row">Values of the table row</param>
		private static BlockReference CreateBlockReferenceASCII(Point3d pt3, BlockTableRecord modelSpace,
			BlockTableRecord block, List<ObjectId> attributesId, Group group, Transaction tr, List<string> row)
		{
			BlockReference blockReference = new BlockReference(pt3, block.Id);
			// The group layer set next is the one the reference ends up on, whatever layer the
			// append step gave it.
			modelSpace.AppendEntityCurrentLayer(blockReference);
			blockReference.Layer = group.Layer;
			tr.AddNewlyCreatedDBObject(blockReference, true);
			// Each attribute definition of the block is matched by tag to the group's attribute
			// settings; one that cannot be filled is skipped, and the rest still are.
			foreach (ObjectId att in attributesId)
			{
				AttributeDefinition attDef;
				attDef = tr.GetObject(att, OpenMode.ForWrite) as AttributeDefinition;
				try
				{
					MyAttribute myAtt = group.GetAttribute(attDef.Tag);
					// Prefix + (fixed Value, or the row cell at Column, or "" when the row is too
					// short) + Sufix; e.g. "H=" + "3.2" + "" gives "H=3.2".
					string value = myAtt.Prefix +
					               (myAtt.FixedValue ? myAtt.Value : (row.Count > myAtt.Column ? row[myAtt.Column] : "")) +
					               myAtt.Sufix;
					// Create the attribute reference
					AttributeReference attRef = new AttributeReference();
					// Setting the definition's text before SetAttributeFromBlock is what carries
					// this row's value into the reference.
					attDef.TextString = value;
					Matrix3d mt = blockReference.BlockTransform;
					attRef.SetAttributeFromBlock(attDef, mt);
					blockReference.AttributeCollection.AppendAttribute(attRef);
					tr.AddNewlyCreatedDBObject(attRef, true);
				}
				catch (Exception)
				{
					// Reached when a tag has no matching group attribute or filling it throws; the
					// message goes only to Debug output, which runs only in builds where DEBUG is
					// defined.
					var warn = $"Block {group.BlockName} is unable to find attribute {attDef.Tag} in group '{group.GroupName}'";
					Debug.WriteLine("[ASCII] Error: " + warn);
				}
			}
			// The reference is returned so the caller can still rotate it to match its line.
			return blockReference;
		}
	}
}
