/*
 * Standalone BricsCAD commands that act on the active document: loading a custom UI, drawing a
 * test line with a named linetype, resetting one block's rotation, probing an MText, and two
 * interactive tools that align blocks or texts to a picked line or polyline segment. The two
 * alignment tools share one loop. It picks the first object, adds objects until a line or polyline
 * is picked, then rotates each object about its own insertion point to the reference angle and
 * commits. Finally it offers a 180 degree flip and starts over. Cancelling a prompt returns.
 */
namespace CadPlugin.Commands.Private
{
	// Should contain only extremely experimental stuff.
    class Unclassified
    {
        /// <summary>
        /// Load the SELDAREX_360 coustom user interface. Useful for chaning ribbon configurations etc
        /// </summary>
        public static void LoadCUI()
        {
            MyPlugin.LoadCui();
        }

        /// <summary>
        /// Draws one line from (0,0,0) to (10,10,10) in model space, using the linetype id the
        /// helper returns for "DASHEDDOT", and commits it.
        /// </summary>
        public static void tr() {
			//https://www.theswamp.org/index.php?topic=55067.msg605275#msg605275
			//https://studylib.net/doc/27886057/linetypes
			//https://intracad.us/linetypes-exercises/

			Bricscad.ApplicationServices.Document doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database db = doc.Database;

			using (Teigha.DatabaseServices.Transaction tr = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
			{
				Teigha.DatabaseServices.BlockTable bt;
				bt = (Teigha.DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForWrite);

				// Open the Block table record Model space for write
				Teigha.DatabaseServices.BlockTableRecord btr;
				btr = (Teigha.DatabaseServices.BlockTableRecord)tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite);

				// Create a line with the dash-dot linetype and add it to the drawing
				Teigha.DatabaseServices.Line acLine = new Teigha.DatabaseServices.Line(new Teigha.Geometry.Point3d(0, 0, 0), new Teigha.Geometry.Point3d(10, 10, 10));
				Teigha.DatabaseServices.ObjectId dashDotId = CadPlugin.Common.CADLineTypeHelper.GetLineTypeId(db, "DASHEDDOT");
				acLine.LinetypeId = dashDotId;
				btr.AppendEntity(acLine);
				// The new line is both appended to model space and registered with the transaction
				// before Commit; this is how a new entity becomes part of the database.
				tr.AddNewlyCreatedDBObject(acLine, true);

				// Commit the changes and dispose of the transaction
				tr.Commit();
			}
		}
		
        /// <summary>
        /// Asks for one block reference and rotates it about its insertion point by minus its
        /// current rotation, so its rotation ends at zero. Picking a non-block prompts again, and
        /// cancelling ends the loop.
        /// </summary>
        public static void test() {
			Bricscad.EditorInput.Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
			Teigha.DatabaseServices.Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
			Teigha.DatabaseServices.ObjectId blockRef;

			System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId> blockReferences = new System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId>();
			Bricscad.EditorInput.PromptEntityResult result;


			result = ed.GetEntity("Wähle Block!");
			while (result.Status == Bricscad.EditorInput.PromptStatus.OK)
			{
				using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
				{
					try {
						blockRef = result.ObjectId;
						Teigha.DatabaseServices.BlockReference b = tr.GetObject(blockRef, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockReference;

						if (b != null) {
							blockReferences.Add(blockRef);

							
							Teigha.Geometry.Matrix3d rotateBack = Teigha.Geometry.Matrix3d.Rotation(
								-b.Rotation, new Teigha.Geometry.Vector3d(0, 0, 1), b.Position);

							b.TransformBy(rotateBack);

							// The commit happens only on the block branch, and the loop stops
							// after the first block.
							tr.Commit();
							break;
						}
						else {
							// A non-block pick changes nothing: this transaction is disposed
							// without a commit, and the new prompt result drives the next
							// iteration.
							result = ed.GetEntity("Gewähltes Objekt ist kein Block");
						}
					}
					finally { }
				}
			}
        }
		
        /// <summary>
        /// Runs until a prompt is cancelled. Each round builds a fresh list of block ids, aligns
        /// those blocks and commits, then offers the flip.
        /// </summary>
        public static void BlockRotate() {
			// First blocks are selected, then a line or polyline from which the reference angle of the rotation is taken
			// All selected blocks are then rotated to that angle
			
			Bricscad.EditorInput.Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
			Teigha.DatabaseServices.Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
			Teigha.DatabaseServices.ObjectId blockRef;

			// In the end, all blocks in is will be rotated
			System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId> blockReferences;
			Bricscad.EditorInput.PromptEntityResult result;


			while(true) {
				// A new list each round, so blocks aligned in an earlier round are not rotated
				// again.
				blockReferences = new System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId>();

				result = ed.GetEntity("Wähle Block!");
				// Repeats only while the user keeps picking non-blocks; the first block ends the
				// loop with result still OK.
				while (result.Status == Bricscad.EditorInput.PromptStatus.OK)
				{
					using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
					{
						try {
							blockRef = result.ObjectId;
							// Opened for read only to test the type; the rotation step later
							// reopens each id for write.
							Teigha.DatabaseServices.BlockReference b = tr.GetObject(blockRef, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockReference;

							if (b != null) {
								blockReferences.Add(blockRef);

								break;
							}
							else {
								result = ed.GetEntity("Gewähltes Objekt ist kein Block");
							}
						}
						finally { 

						}
					}
				}
				// The status is non-OK here only when the first pick was cancelled, which ends the
				// command.
				if (result.Status != Bricscad.EditorInput.PromptStatus.OK)
					return;
				
				
				
				Teigha.DatabaseServices.ObjectId referenceObject;
				Teigha.Geometry.Point3d referencePoint = new Teigha.Geometry.Point3d(0, 0, 0);
				// Block picks extend the list. The first line or polyline ends the list and fixes
				// the reference; any other object is reported and ignored.
				while (true) {
					result = ed.GetEntity("Nächsten Block oder Linie wählen:");
					if(result.Status == Bricscad.EditorInput.PromptStatus.OK) {
						using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction()) {
							Teigha.DatabaseServices.BlockReference b = tr.GetObject(result.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockReference;
							// The same object is opened and cast as a block, a line and a
							// polyline; at most one of these casts succeeds.
							Teigha.DatabaseServices.DBObject obj = tr.GetObject(result.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead);
							Teigha.DatabaseServices.Line line = obj as Teigha.DatabaseServices.Line;
							Teigha.DatabaseServices.Polyline poly = obj as Teigha.DatabaseServices.Polyline;

							if (b != null) {
								blockReferences.Add(result.ObjectId);
							}
							else {
								if (line != null || poly != null) {
									referenceObject = result.ObjectId;
									// The picked point is kept so that the polyline segment
									// nearest the click supplies the angle.
									referencePoint = result.PickedPoint;
									break;
								}
								else {
									ed.WriteMessage("Gewähltes Objekt ist kein Block oder Linie!");
								}
							}
						}
					}
					else {
						return;
					}
				}
				


				using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
				{
					Teigha.DatabaseServices.BlockTable bt;
					bt = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;

					// Open the Block table record Model space for write
					Teigha.DatabaseServices.BlockTableRecord btr;
					btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
					
					
					// referenceObject always has a value here, because this point is reached only
					// through the break that sets it.
					Teigha.DatabaseServices.DBObject obj = tr.GetObject(referenceObject, Teigha.DatabaseServices.OpenMode.ForRead);
					Teigha.DatabaseServices.Line line = obj as Teigha.DatabaseServices.Line;
					double referenceAngle = 0;
					if(line != null)
						referenceAngle = line.Angle;
					else {
						Teigha.DatabaseServices.Polyline poly = obj as Teigha.DatabaseServices.Polyline;

						// Parameter of the closest point on the polyline. Its integer part is the
						// index of the segment that holds it: for example, 2.6 lies on segment 2,
						// between vertices 2 and 3.
						double param = poly.GetParameterAtPoint(poly.GetClosestPointTo(referencePoint, false));
						int parameterIndex = (int)param;

						Teigha.DatabaseServices.SegmentType type = poly.GetSegmentType(parameterIndex);

						if (type == Teigha.DatabaseServices.SegmentType.Arc) {
							Teigha.Geometry.CircularArc3d arc = poly.GetArcSegmentAt(parameterIndex);
							// For an arc segment the angle of the chord from the arc's start point
							// to its end point is used, not the tangent at the picked point.
							Teigha.DatabaseServices.Line reference = new Teigha.DatabaseServices.Line(arc.StartPoint, arc.EndPoint);
							referenceAngle = reference.Angle;
						}
						else
							if (type == Teigha.DatabaseServices.SegmentType.Line) {
							Teigha.Geometry.LineSegment3d lineSeg = poly.GetLineSegmentAt(parameterIndex);
							Teigha.DatabaseServices.Line reference = new Teigha.DatabaseServices.Line(lineSeg.StartPoint, lineSeg.EndPoint);
							referenceAngle = reference.Angle;
						}
						else {
							// Any other segment type ends the command before anything in this
							// round is rotated; the uncommitted transaction is discarded.
							ed.WriteMessage("Expected segment of polyline is arc or line. Current one is: " + type.ToString());
							return;
						}
					}

					foreach(Teigha.DatabaseServices.ObjectId objId in blockReferences) {
						Teigha.DatabaseServices.BlockReference b = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockReference;
						// Rotating by the difference about the insertion point makes the final
						// rotation equal the reference. For example, a block at 0.5 rad with a
						// reference of 1.2 rad turns by 0.7 rad.
						Teigha.Geometry.Matrix3d xform = Teigha.Geometry.Matrix3d.Rotation(
							referenceAngle - b.Rotation, new Teigha.Geometry.Vector3d(0, 0, 1), b.Position);

						b.TransformBy(xform);
					}
					tr.Commit();
				}

				using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction()) {
					Teigha.DatabaseServices.BlockTable bt;
					bt = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;

					// Open the Block table record Model space for write
					Teigha.DatabaseServices.BlockTableRecord btr;
					btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

					// Runs in a separate transaction, after the alignment is already committed.
					// "+" turns every block a further 180 degrees about its insertion point, and
					// ENTER keeps them as aligned. Any other status returns without committing the
					// flip.
					Bricscad.EditorInput.PromptKeywordOptions pKeyOpts = new Bricscad.EditorInput.PromptKeywordOptions("Eingabe von [+] zur 180° Drehung. ENTER für Weiter or ESCAPE for Cancel!");
					pKeyOpts.Keywords.Add("+");
					pKeyOpts.AllowNone = true;
					pKeyOpts.AllowArbitraryInput = false;

					Bricscad.EditorInput.PromptResult rKey = ed.GetKeywords(pKeyOpts);

					if (rKey.Status == Bricscad.EditorInput.PromptStatus.OK) {
						// Keyword was entered
						if (rKey.StringResult.Length > 0 && rKey.StringResult[0] == '+') {
							foreach (Teigha.DatabaseServices.ObjectId objId in blockReferences) {
								Teigha.DatabaseServices.BlockReference b = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockReference;

								Teigha.Geometry.Matrix3d rotation = Teigha.Geometry.Matrix3d.Rotation(
							System.Math.PI, new Teigha.Geometry.Vector3d(0, 0, 1), b.Position);

								b.TransformBy(rotation);
							}
						}
					}
					else if (rKey.Status != Bricscad.EditorInput.PromptStatus.None) {
						// Keyword was NOT entered
						return;
					}

					// Commits the flip, or nothing if ENTER was pressed. The outer loop then
					// starts a new round with a fresh first pick.
					tr.Commit();
				}
			}
        }
		
        /// <summary>
        /// Asks for one object, reads it as MText and queries SupportsCollection with "a". Nothing
        /// is written and the transaction is never committed, so the drawing is unchanged whatever
        /// the check returns.
        /// </summary>
        public static void testBrivitra() {
			Bricscad.EditorInput.Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
			Teigha.DatabaseServices.Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
			using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction()) {
				Bricscad.EditorInput.PromptEntityResult result = ed.GetEntity("Wähle Text!");

				Teigha.DatabaseServices.BlockTable bt;
				bt = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;

				// Open the Block table record Model space for write
				Teigha.DatabaseServices.BlockTableRecord btr;
				btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

				//https://adndevblog.typepad.com/autocad/2012/11/getting-started-with-autocad-net-development.html
				Teigha.DatabaseServices.DBObject obj = tr.GetObject(result.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead);
				Teigha.DatabaseServices.MText txt = obj as Teigha.DatabaseServices.MText;
				bool support = txt.SupportsCollection("a");
				if (support)
					return;
			}
		}

        /// <summary>
        /// Same flow as BlockRotate, but for single-line DBText and MText. The two types name their
        /// insertion point differently, Position and Location, so every step tries both casts.
        /// </summary>
        public static void TextRotate() {
			// First texts are selected, then a line or polyline from which the reference angle of the rotation is taken
			// All selected texts are then rotated to that angle
			
			Bricscad.EditorInput.Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
			Teigha.DatabaseServices.Database db = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
			Teigha.DatabaseServices.ObjectId textId;

			// In the end, all texts in it will be rotated
			System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId> textMObjs;
			Bricscad.EditorInput.PromptEntityResult result;


			while(true) {
				// A new list each round, so texts aligned in an earlier round stay as they are.
				textMObjs = new System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId>();

				result = ed.GetEntity("Wähle Text!");
				while (result.Status == Bricscad.EditorInput.PromptStatus.OK)
				{
					using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
					{
						try {
							textId = result.ObjectId;
							Teigha.DatabaseServices.DBObject obj = tr.GetObject(textId, Teigha.DatabaseServices.OpenMode.ForRead);
							Teigha.DatabaseServices.DBText dbTxt = obj as Teigha.DatabaseServices.DBText;
							Teigha.DatabaseServices.MText t = obj as Teigha.DatabaseServices.MText;

							// Either text type qualifies; the id is kept and the inner loop ends
							// with result still OK.
							if (t != null || dbTxt != null) {
								textMObjs.Add(textId);

								break;
							}
							else {
								result = ed.GetEntity("Gewähltes Objekt ist kein Text");
							}
						}
						finally { 

						}
					}
				}
				// The status is non-OK here only when the first text pick was cancelled.
				if (result.Status != Bricscad.EditorInput.PromptStatus.OK)
					return;

				Teigha.DatabaseServices.ObjectId refObj;
				Teigha.Geometry.Point3d refPoint = new Teigha.Geometry.Point3d(0, 0, 0);
				while (true) {
					result = ed.GetEntity("Nächsten Text oder Linie wählen:");
					if(result.Status == Bricscad.EditorInput.PromptStatus.OK) {
						using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction()) {
							Teigha.DatabaseServices.DBObject obj = tr.GetObject(result.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead);
							Teigha.DatabaseServices.DBObject objP = tr.GetObject(result.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead);
						
							Teigha.DatabaseServices.DBText dbTxt = obj as Teigha.DatabaseServices.DBText;
							Teigha.DatabaseServices.MText t = obj as Teigha.DatabaseServices.MText;
							Teigha.DatabaseServices.Line line = objP as Teigha.DatabaseServices.Line;
							Teigha.DatabaseServices.Polyline poly = objP as Teigha.DatabaseServices.Polyline;

							// Text picks extend the list. The first line or polyline becomes the
							// reference, and its picked point selects the segment.
							if (t != null || dbTxt != null) {
								textMObjs.Add(result.ObjectId);
							}
							else {
								if (line != null || poly != null) {
									refObj = result.ObjectId;
									refPoint = result.PickedPoint;
									break;
								}
								else {
									ed.WriteMessage("Gewähltes Objekt ist kein Text oder Linie!");
								}
							}
						}
					}
					else {
						return;
					}
				}



				using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
				{
					Teigha.DatabaseServices.BlockTable bt;
					bt = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;

					// Open the Block table record Model space for write
					Teigha.DatabaseServices.BlockTableRecord btr;
					btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;
					
					
					// The reference angle is derived as in BlockRotate: the line's own angle, or
					// the direction of the polyline segment whose index is the integer part of the
					// closest point's parameter, using the chord for an arc.
					Teigha.DatabaseServices.DBObject obj = tr.GetObject(refObj, Teigha.DatabaseServices.OpenMode.ForRead);
					Teigha.DatabaseServices.Line line = obj as Teigha.DatabaseServices.Line;
					double referenceAngle = 0;

					if (line != null)
						referenceAngle = line.Angle;
					else {
						Teigha.DatabaseServices.Polyline poly = obj as Teigha.DatabaseServices.Polyline;

						double param = poly.GetParameterAtPoint(poly.GetClosestPointTo(refPoint, false));
						int parameterIndex = (int)param;

						Teigha.DatabaseServices.SegmentType type = poly.GetSegmentType(parameterIndex);

						if (type == Teigha.DatabaseServices.SegmentType.Arc) {
							Teigha.Geometry.CircularArc3d arc = poly.GetArcSegmentAt(parameterIndex);
							Teigha.DatabaseServices.Line reference = new Teigha.DatabaseServices.Line(arc.StartPoint, arc.EndPoint);
							referenceAngle = reference.Angle;
						}
						else
							if (type == Teigha.DatabaseServices.SegmentType.Line) {
							Teigha.Geometry.LineSegment3d lineSeg = poly.GetLineSegmentAt(parameterIndex);
							Teigha.DatabaseServices.Line reference = new Teigha.DatabaseServices.Line(lineSeg.StartPoint, lineSeg.EndPoint);
							referenceAngle = reference.Angle;
						}
						else {
							ed.WriteMessage("Expected segment of polyline is arc or line. Current one is: " + type.ToString());
							return;
						}
					}

					foreach(Teigha.DatabaseServices.ObjectId objId in textMObjs) {
						Teigha.DatabaseServices.MText t = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.MText;
						Teigha.DatabaseServices.DBText dbTxt = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.DBText;

						// Entity is the common base of both text types, so the rotation can be
						// applied through one reference whichever cast succeeded.
						Teigha.DatabaseServices.Entity o = t != null ? t as Teigha.DatabaseServices.Entity : dbTxt as Teigha.DatabaseServices.Entity;
						double tRot = t != null ? t.Rotation : dbTxt.Rotation;
						Teigha.Geometry.Point3d tPos = t != null ? t.Location : dbTxt.Position;
	
						// Rotating by the reference angle minus the current rotation, about the
						// text's insertion point, leaves the text at the reference angle; for
						// example, text at 0.3 rad with a reference of 1.0 rad turns by 0.7 rad.
						Teigha.Geometry.Matrix3d xform = Teigha.Geometry.Matrix3d.Rotation(
							referenceAngle - tRot, new Teigha.Geometry.Vector3d(0, 0, 1), tPos);

						o.TransformBy(xform);
					}
					tr.Commit();
				}

				using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction()) {
					Teigha.DatabaseServices.BlockTable bt;
					bt = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;

					// Open the Block table record Model space for write
					Teigha.DatabaseServices.BlockTableRecord btr;
					btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

					Teigha.DatabaseServices.Line line = tr.GetObject(refObj, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Line;

					// Same flip prompt as for blocks: "+" rotates each text by pi about its
					// insertion point, and ENTER continues without a flip. Any other status
					// returns and discards the flip.
					Bricscad.EditorInput.PromptKeywordOptions pKeyOpts = new Bricscad.EditorInput.PromptKeywordOptions("Eingabe von [+] zur 180° Drehung. ENTER für Weiter or ESCAPE for Cancel!");
					pKeyOpts.Keywords.Add("+");
					pKeyOpts.AllowNone = true;
					pKeyOpts.AllowArbitraryInput = false;

					Bricscad.EditorInput.PromptResult rKey = ed.GetKeywords(pKeyOpts);

					if (rKey.Status == Bricscad.EditorInput.PromptStatus.OK) {
						// Keyword was entered
						if (rKey.StringResult.Length > 0 && rKey.StringResult[0] == '+') {

							foreach(Teigha.DatabaseServices.ObjectId objId in textMObjs) {
								Teigha.DatabaseServices.MText t = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.MText;
								Teigha.DatabaseServices.DBText dbTxt = tr.GetObject(objId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.DBText;

								Teigha.Geometry.Point3d tPos = t != null ? t.Location : dbTxt.Position;
								Teigha.Geometry.Matrix3d xform = Teigha.Geometry.Matrix3d.Rotation(
									System.Math.PI, new Teigha.Geometry.Vector3d(0, 0, 1), tPos);

								Teigha.DatabaseServices.Entity o = t != null ? t as Teigha.DatabaseServices.Entity : dbTxt as Teigha.DatabaseServices.Entity;
								o.TransformBy(xform);
							}
							

						}
					}
					else if (rKey.Status != Bricscad.EditorInput.PromptStatus.None) {
						// Keyword was NOT entered
						return;
					}

					// Commits, then loops back for the next group of texts.
					tr.Commit();
				}
			}
        }
	}
}
