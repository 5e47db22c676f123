/*
 * Registers BricsCAD commands for sewage drawings, along with the selection and block-table
 * helpers they share. The shaft command loads the shaft blocks and lets the user select block
 * references. It groups them by the text before the first hyphen of their BEZEICHNUNG attribute
 * and, after the dialog is confirmed, builds one shaft block per group with an optional cover,
 * then moves the new blocks to layer 123_KSNeu and labels them in a second transaction. The
 * scaling command resizes a picked block to a typed diameter while keeping its attributes' height,
 * position and text. The linetype command draws one sample line per linetype, and the remaining
 * commands hand the active document to their own command classes.
 */
using _TALNORIOAttributes;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = Bricscad.ApplicationServices.Application;
using Color = Teigha.Colors.Color;
using DataTable = System.Data.DataTable;
using DBObject = Teigha.DatabaseServices.DBObject;
using OpenMode = Teigha.DatabaseServices.OpenMode;
using Point3d = Teigha.Geometry.Point3d;
using SewageCommands.Rename;
using SewageCommands.Test;

namespace SewageCommands
{
    public class MyCommands
    {
        // property
        private static Document currentDocument => Application.DocumentManager.MdiActiveDocument;
        /// <summary>
        /// These properties resolve through the document that is active at the moment they are
        /// read, not one captured earlier.
        /// </summary>
        private static Database currentDatabase => currentDocument.Database;
        private static Editor currentEditor => currentDocument.Editor;

        /// <summary>
        /// Draws one 5-unit horizontal line per linetype id returned by LinetypeTest.GetLinetypes,
        /// each 0.3 units below the previous one: the first runs from (0,0,0) to (5,0,0), the
        /// second from (0,-0.3,0) to (5,-0.3,0).
        /// </summary>
        [CommandMethod("123TestLinetype")]
        public static void TestLinetype()
        {

            //Get entities args
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tst = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                // Opened for write and handed, together with the text style table, to the helper
                // whose returned ids are assigned to the lines below.
                LinetypeTable lt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForWrite);

                var ltNames = LinetypeTest.GetLinetypes(tr, tst, lt).ToArray();

                //open the Block table record Model space for write
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId,
                                                   OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                         OpenMode.ForWrite);


                Point3d startPoint = new Point3d();
                Point3d endPoint = new Point3d(5, 0, 0);
                foreach (var ltId in ltNames)
                {
                    Line l = new Line(startPoint, endPoint);
                    //...add it to the database
                    btr.AppendEntity(l);
                    // The linetype is set after the line is in the database, while it is still
                    // open through this transaction.
                    tr.AddNewlyCreatedDBObject(l, true);

                    l.LinetypeId = ltId;
                    double y = -0.3D;
                    startPoint = startPoint.Add(new Vector3d(0, y, 0));
                    endPoint = endPoint.Add(new Vector3d(0, y, 0));
                }

                //Save the new objects to the database
                tr.Commit();
            }

        }


        /// <summary>
        /// Name of the main shaft block definition loaded from file by 123CREATESHAFT; a local
        /// variable of the same name inside the group loop shadows it there.
        /// </summary>
        static string shaftBlock = "SW_Schacht";

        /// <summary>
        /// Scales a picked block reference about its insertion point so that its symbol diameter
        /// becomes the typed value; for example, a current diameter of 2.0 and an input of 1.0 give
        /// a factor of 0.5. Attribute height, position and text are captured first and written back
        /// afterwards, so only the block geometry changes size.
        /// </summary>
        [CommandMethod("scaleSymbol")]
        public static void scaleSymbol()
        {

            // Get the active document
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Get the current document's editor
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            // Create an entity selection options object
            // Set the prompt to display
            PromptEntityOptions peo = new PromptEntityOptions("Block wählen: ");

            // Ask the user to select an entity
            PromptEntityResult per = ed.GetEntity(peo);

            if (per.Status != PromptStatus.OK) return;

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {

                // Herausfinden, an welheuer Stelle der BlockReference steht:
                BlockReference br = tr.GetObject(per.ObjectId, OpenMode.ForWrite) as BlockReference;
                // Returning here, or at the cancelled diameter prompt below, disposes the
                // transaction without commit, so the drawing is left unchanged.
                if (br == null) return;

                var symbolDiameter = br.GetSymbolDiameter(tr);


                PromptDoubleOptions pDoubleOptions = new PromptDoubleOptions($"Durchmesser eingeben(aktuell: {symbolDiameter.ToStringInvariant(2)}) : ");
                // Pressing Enter accepts 1 as the new diameter.
                pDoubleOptions.DefaultValue = 1;
                PromptDoubleResult PromptDoubleResult1 = ed.GetDouble(pDoubleOptions);


                if (PromptDoubleResult1.Status != PromptStatus.OK) return;

                //create tuple to preserve in/out attributes textheight and value
                List<Tuple<AttributeReference, double, Point3d, string>> initialAttributes =
                    new List<Tuple<AttributeReference, double, Point3d, string>>();
                // Each attribute's height, position and text are saved before scaling; the text is
                // then blanked until it is restored after the transform.
                foreach (ObjectId attributeRef in br.AttributeCollection)
                {
                    var attr = tr.GetObject(attributeRef, OpenMode.ForWrite) as AttributeReference;
                    initialAttributes.Add(new Tuple<AttributeReference, double, Point3d, string>(attr, attr.Height, attr.Position, attr.TextString));
                    attr.TextString = "";
                }

                double inputDiam = PromptDoubleResult1.Value;
                // The base point is the block's own position, so the insertion point stays put
                // while everything else scales by the ratio of the new diameter to the current
                // one.
                Matrix3d trns = Matrix3d.Scaling(inputDiam / symbolDiameter, br.Position);

                // Transform the block reference by the scaling matrix
                br.TransformBy(trns);
                
                foreach (var attribute in initialAttributes)
                {
                    // Each attribute is upgraded if not already open for write before its saved
                    // height, position and text are written back over the scaled values.
                    if (!attribute.Item1.IsWriteEnabled)
                        attribute.Item1.UpgradeOpen();
                    attribute.Item1.Height = attribute.Item2;
                    attribute.Item1.Position = attribute.Item3;
                    attribute.Item1.TextString = attribute.Item4;
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Passes the active document to RenameManager.Run.
        /// </summary>
        [CommandMethod("ShaftRename")]
        public static void ShaftRename()
        {
            RenameManager.Run(Application.DocumentManager.MdiActiveDocument);
        }

        /// <summary>
        /// Any exception other than the two per-group exceptions caught below is logged and
        /// rethrown; the end of the command is logged in every case.
        /// </summary>
        [CommandMethod("123CREATESHAFT")]
        public static void CreateShaft()
        {
            try
            {
                // Get the active document
                Document doc = Application.DocumentManager.MdiActiveDocument;
                // Get the current document's editor
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

                MyLog.MyTraceSource.Information("Started 123CREATESHAFT");

                // Loading happens before the block table is read below, so these definitions are
                // among the block names passed to the dialog.
                BlockLoader.LoadBlockFromFile(doc.Database, shaftBlock);
                BlockLoader.LoadBlockFromFile(doc.Database, "RW_Schacht");
                BlockLoader.LoadBlockFromFile(doc.Database, "MW_Schacht");

                //Scan all block References
                var ids = selectBlockReferencesIds(ed, message: "Bitte alle Schachtblöcke wählen:");

                // A cancelled selection yields null and an empty one yields no ids; either ends
                // the command before any transaction starts.
                if (ids is null || ids.Count() == 0)
                {
                    ed.WriteMessage("Canceled");
                    return;
                }

                // Distinct names of the selected block references, handed to the dialog as the
                // selected block names.
                HashSet<string> uniqueNames = new HashSet<string>();

                // Maps each group name to the block references that share it; one shaft is
                // attempted per entry.
                Dictionary<string, CreateShaftBlock.ShaftGroup> Groups = new Dictionary<string, CreateShaftBlock.ShaftGroup>();

                // Ids of shaft block references created in the first transaction, which are later
                // put on layer 123_KSNeu and labelled in a second one.
                List<ObjectId> createdBlocks = new List<ObjectId>();


                using (var tw = doc.StartTransaction(false))
                {
                    var bt = tw.BlockTable;
                    var ms = tw.MS;

                    var allBlocks = getAllBlockData(tw, bt);

                    int countIncluded = 0;
                    int countExcluded = 0;

                    foreach (var id in ids)
                    {
                        // The null-forgiving operator is used because every id comes from an
                        // INSERT-filtered selection, so each one opens as a block reference.
                        var br = tw.GetObjectRead<BlockReference>(id)!;

                        string name = br.Name;
                        if (!uniqueNames.Contains(name))
                            uniqueNames.Add(name);

                        var bezeichnung = br.GetAttributeValue(tw, "BEZEICHNUNG");

                        // References whose BEZEICHNUNG is missing or empty are counted and left
                        // out of every group.
                        if (string.IsNullOrEmpty(bezeichnung))
                        {
                            countExcluded++;
                            continue;
                        }

                        // The group name is the text before the first hyphen: 'S12-3', 'S12-4' and
                        // 'S12' all go to group 'S12', and 'S12-3-A' does as well.
                        int idx = bezeichnung.IndexOf("-");
                        string groupName = bezeichnung;

                        if (idx != -1)
                            groupName = bezeichnung.Substring(0, idx);

                        if (!Groups.ContainsKey(groupName))
                        {
                            CreateShaftBlock.ShaftGroup g = new CreateShaftBlock.ShaftGroup(groupName);
                            Groups.Add(groupName, g);
                        }

                        Groups[groupName].BlockReferences.Add(br);
                        countIncluded++;
                    }

                    if (countExcluded > 0)
                    {
                        MyLog.MyTraceSource.Warning($"{countExcluded} blocks were ignored because they don't have (or is empty) BEZEICHNUNG attribute");
                    }

                    MyLog.MyTraceSource.Information("Selected BlockReferences: " + ids.Count().ToString());
                    MyLog.MyTraceSource.Information("BlockReferences assigned to groups: " + countIncluded.ToString());
                    MyLog.MyTraceSource.Information("Groups found: " + Groups.Count.ToString());

                    // The dialog receives the distinct selected block names and every named block
                    // definition with its attribute tags.
                    CreateShaftBlock.ExistingBlocks eb = new CreateShaftBlock.ExistingBlocks();
                    eb.SelectedBlockNames.AddRange(uniqueNames.ToArray());
                    eb.SetAllBlocks(allBlocks);

                    CreateShaftBlock.ShaftBlocksNames shaftBlocksNames = new CreateShaftBlock.ShaftBlocksNames();

                    var form = new CreateShaftBlock.ShaftForm(shaftBlocksNames, eb);

                    int shaftCounter = 0;

                    // Shafts are built only when the dialog is confirmed; the transaction below is
                    // committed either way.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        List<string> groupWithoutBlocks = new List<string>();

                        List<ObjectId> covers = new List<ObjectId>();

                        foreach (var g in Groups.Values)
                        {
                            try
                            {
                                BlockReference? shaftBlock = null;

                                // When the dialog names a shaft block, fresh blocks replace the
                                // old ones: references in the group with that name or with the
                                // cover block name are erased and removed from the group, so the
                                // creation and SMP refresh below never see them.
                                var formShaftBlockName = form.ShaftBlocks.ShaftBlock?.BlockName;

                                if (!string.IsNullOrEmpty(formShaftBlockName))
                                {
                                    var existingBlocks = g.BlockReferences.Where(x => x.Name == formShaftBlockName || x.Name == form.CoverDrawer.CoverBlockName).ToList();

                                    // delete all existing blocks as we are creating new ones

                                    foreach (var existingBlock in existingBlocks)
                                    {
                                        g.BlockReferences.Remove(existingBlock);
                                        if (!existingBlock.IsWriteEnabled)
                                            existingBlock.UpgradeOpen();
                                        existingBlock.Erase();
                                    }

                                }

                                // Called back by the shaft operation with the computed diameter
                                // and block position. Every call counts as one shaft in
                                // shaftCounter, but a cover block is inserted, on layer
                                // 123_KSNeu_Schacht_Abdeckung, only when the diameter is positive.
                                System.Action<double, Point3d> coverAction = (calculatedDiameter, blockPosition) =>
                                {
                                    shaftCounter++;

                                    if (calculatedDiameter > 0)
                                    {
                                        //Create Cover under the shaft
                                        var coverBlckRef = form.CoverDrawer.CreateCover(tw, g.ShaftName, calculatedDiameter, blockPosition);
                                        var coverLayerId = CadPlugin.Common.CADLayerHelper.AddLayerIfDoesntExist(tw.Db, "123_KSNeu_Schacht_Abdeckung");
                                        coverBlckRef.LayerId = coverLayerId;
                                        //set layer
                                        covers.Add(coverBlckRef.ObjectId);
                                    }
                                };

                                // The dialog's diameter source picks the construction: fitted from
                                // the group's points by triangulation, or built from a selected
                                // diameter.
                                switch (form.DiameterCalculation)
                                {
                                    case CreateShaftBlock.ShaftForm.DiameterSource.Triangulation:
                                        shaftBlock = CreateShaftBlock.ShaftOperations.CreateShaftTriangulation(tw, form.ShaftBlocks, g, out var Diameter, coverAction);
                                        break;
                                    case CreateShaftBlock.ShaftForm.DiameterSource.Selected:
                                        shaftBlock = CreateShaftBlock.ShaftOperations.CreateShaftFromDiameter(tw, form.ShaftBlocks, g, out var Diameter2, coverAction);
                                        break;
                                }

                                // If the diameter source matches neither case, or no shaft block
                                // was chosen (only a circle is drawn), shaftBlock stays null here.
                                if (shaftBlock != null)
                                    createdBlocks.Add(shaftBlock.ObjectId);

                                // Runs even when no shaft block was produced, updating the group's
                                // SMP block from its pipe blocks.
                                refreshSMPBlock(tw, form.ShaftBlocks, g);
                            }
                            catch (CreateShaftBlock.NotEnoughPointsException ex)
                            {
                                // Too few points, or points that form no circle, skip just this
                                // group; its name is collected, and all such groups are listed in
                                // one warning box after the loop.
                                System.Diagnostics.Debug.WriteLine(ex.Message);
                                MyLog.MyTraceSource.Warning("Exception: " + ex.Message);
                                groupWithoutBlocks.Add(g.ShaftName);
                            }
                            catch (CreateShaftBlock.InvalidCirclePointsException ex)
                            {
                                System.Diagnostics.Debug.WriteLine(ex.Message);
                                MyLog.MyTraceSource.Warning("Exception: " + ex.Message);
                                groupWithoutBlocks.Add(g.ShaftName);
                            }

                        }

                        if (groupWithoutBlocks.Any())
                        {
                            MessageBox.Show("Keine Schacht-Blöcke erstellt für BEZEICHNUNG  :\n" + string.Join(", ", groupWithoutBlocks), "Achtung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }



                    }



                    // Committed whether or not the dialog was confirmed.
                    tw.Commit();

                    // Groups.Count is the number of shafts expected, while shaftCounter counts
                    // cover callbacks, so groups that threw before the callback make the two
                    // numbers differ.
                    MyLog.MyTraceSource.Information("Shafts should be created: " + Groups.Count.ToString());
                    MyLog.MyTraceSource.Information("Created shafts: " + shaftCounter.ToString());

                    string test = "Schacht-Blöcke angewählt";
                    ed.WriteMessage("\n" + test + ": " + Groups.Count.ToString() + "\n");
                    test = "Schacht-Blöcke erstellt";
                    ed.WriteMessage("\n" + test + ": " + shaftCounter.ToString() + "\n");
                    ed.WriteMessage("****\n");
                }

                // Set Layer for new blocks
                if (0 < createdBlocks.Count)
                {
                    // Layer assignment and labelling run only when at least one shaft block
                    // reference was created.
                    var LayerName = "123_KSNeu";
                    // The layer is ensured before the second transaction, which sets each new
                    // block's layer by name and skips any id whose reference cannot be opened.
                    CadPlugin.Common.CADLayerHelper.AddLayerIfDoesntExist(doc.Database, LayerName);

                    using (var tw = doc.StartTransaction(true))
                    {
                        foreach (var id in createdBlocks)
                        {
                            var br = tw.GetObjectWrite<BlockReference>(id);
                            if (br is null)
                                continue;
                            br.Layer = LayerName;
                        }
                    }

                    // The labels for the new blocks show block name, height and measure, combined
                    // as flags.
                    _123AttributesProperties p
                    = _123AttributesProperties.BlockName | _123AttributesProperties.Height | _123AttributesProperties.Measure;


                    BlockAttributesFacade.CreateLabel(
                        doc,
                        doc.Database,
                        createdBlocks,
                        p);
                }


            }
            catch (System.Exception e)
            {
                // Logged and then rethrown, so the host still receives the failure.
                MyLog.MyTraceSource.Warning("Exception: " + e.Message);
                throw;
            }
            finally
            {
                MyLog.MyTraceSource.Information("Comand ended");
            }

        }

        /// <summary>
        /// Updates the group's first Schacht_SMP block from its first pipe-out block and from all
        /// of its pipe-in blocks, with both names taken from the dialog. Does nothing when the
        /// group has no SMP block or no pipe-out block; an unset pipe-in name simply yields no
        /// pipe-in blocks.
        /// </summary>
        static void refreshSMPBlock(TransactionWrapper tw, CreateShaftBlock.ShaftBlocksNames blockNames, CreateShaftBlock.ShaftGroup group)
        {
            //refresh SMP block x:
            var shaftSMPLine = group.BlockReferences.Where(x => x.Name == "Schacht_SMP").FirstOrDefault();

            if (shaftSMPLine == null)
                return;

            var shaftPipeOut = group.BlockReferences.Where(x => x.Name == blockNames.PipeOut?.BlockName).FirstOrDefault();

            if (shaftPipeOut == null)
                return;

            var pipeIn = group.BlockReferences.Where(x => x.Name == blockNames.PipeIn?.BlockName);

            List<BlockReference> pipeInBlocks = new List<BlockReference>();
            pipeInBlocks.AddRange(pipeIn);

            KBlock.CommandKBlock.UpdatePipeInValues(tw, shaftSMPLine, shaftPipeOut, pipeInBlocks.ToArray());
        }


        /// <summary>
        /// Unlike 123CREATESHAFT, an exception here is logged and not rethrown, so the command ends
        /// quietly.
        /// </summary>
        [CommandMethod("123CREATEPIPE")]
        public static void CreatePipe()
        {

            try
            {
                //Get the current document and database and editor
                Document acDoc = Application.DocumentManager.MdiActiveDocument;

                MyLog.MyTraceSource.Information("Started 123CREATEPIPE");

                SewageCommands.CreatePipe.CreatePipeCommand.CreatePipe(acDoc);
            }
            catch (System.Exception e)
            {
                MyLog.MyTraceSource.Warning("Exception: " + e.Message);
            }
            finally
            {
                MyLog.MyTraceSource.Information("Comand ended");
            }
        }

        /// <summary>
        /// Hands the active document to CommandKBlock.Start.
        /// </summary>
        [CommandMethod("123KBLOCK")]
        public static void CreatePolylineBlocks()
        {
            //Get the current document and database and editor
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            KBlock.CommandKBlock.Start(acDoc);
        }

        /// <summary>
        /// Asks the user to pick an entity and returns its id if it is a block reference;
        /// otherwise, when useBlockAttribute is set, returns the parent reference found through
        /// block attributes. Returns null on a cancelled prompt or when neither step finds a
        /// reference.
        /// </summary>
        public static ObjectId? selectBlockReference(Document doc, string message, bool useBlockAttribute = true)
        {
            // Create an entity selection options object
            PromptEntityOptions options =
                new PromptEntityOptions(message);

            // Ask the user to select an entity
            PromptEntityResult result =
                doc.Editor.GetEntity(options);

            // If the prompt status is OK, objects were selected
            if (result.Status != PromptStatus.OK)
                return null;

            BlockReference? component = null;
            // Step 1: check if the client has clicked on a block reference
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {

                // This is a read-only lookup, and the transaction is disposed without commit on
                // every path.
                component = tr.GetObject(result.ObjectId, OpenMode.ForRead) as BlockReference;
                //If component is null then client has clicked probably on geometry in prev version of drawing const
                //try to select parent block reference through block attributes
                if (component != null)
                    return component.ObjectId;
            }

            // Step 2: try to use block attributes to access the parent
            if (useBlockAttribute)
            {
                //try get block reference through attribute
                var parentBlockRefId = BlockAttributesFacade.GetBlockReferenceForObject(
                    doc,
                    doc.Database,
                    result.ObjectId);
                if (parentBlockRefId != null)
                    return parentBlockRefId;
            }

            return null;
        }

        /// <summary>
        /// Maps the name of every block definition that is neither a layout nor anonymous to its
        /// attribute tags, in the order they sit in the definition; a definition without attribute
        /// definitions maps to an empty list. Model and paper space are layouts, so they are left
        /// out.
        /// </summary>
        private static Dictionary<string, List<string>> getAllBlockData(Transaction tr, BlockTable bt)
        {
            Dictionary<string, List<string>> output = new Dictionary<string, List<string>>();

            foreach (ObjectId btrId in bt)
            {
                //get block info
                BlockTableRecord btr = tr.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord;
                // Only for Non-Anonymous Blocks
                if (btr.IsLayout || btr.IsAnonymous)
                    continue;

                output.Add(btr.Name, new List<string>());
                var attNames = output[btr.Name];

                // Check if the Block Table Record has attributes
                if (btr.HasAttributeDefinitions)
                {
                    // Add the attributes from the Block Table Record
                    foreach (ObjectId attId in btr)
                    {
                        DBObject obj = tr.GetObject(attId, OpenMode.ForRead);
                        if (obj is AttributeDefinition)
                        {
                            AttributeDefinition attDef = (AttributeDefinition)obj;

                            string tagName = attDef.Tag;
                            attNames.Add(tagName);
                        }
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Uses the same filter as getAllBlockData but returns only the names, in block table
        /// order.
        /// </summary>
        private static string[] getAllBlockNames(Transaction tr, BlockTable bt)
        {
            List<string> output = new List<string>();

            foreach (ObjectId btrId in bt)
            {
                //get block info
                BlockTableRecord btr = tr.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord;
                // Only for Non-Anonymous Blocks
                if (btr.IsLayout || btr.IsAnonymous)
                    continue;

                output.Add(btr.Name);
            }
            return output.ToArray();
        }

        /// <summary>
        /// Restricting the selection to the INSERT entity type lets only block references be
        /// picked. Returns null on any prompt status other than OK.
        /// </summary>
        private static IList<ObjectId> selectBlockReferencesIds(Editor ed, string message)
        {
            TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "INSERT") };
            SelectionFilter filter = new SelectionFilter(filList);

            var result = ed.GetSelection(filter);
            if (result.Status != PromptStatus.OK)
                return null;


            var objectIds = result.Value.GetObjectIds();

            return objectIds;
        }

        /// <summary>
        /// Returns the centre of the circle through three points by intersecting two perpendicular
        /// bisectors, with c holding the y coordinate. For (0,0), (2,0) and (0,2): c = 8 / 8 = 1,
        /// then cx = -4 / -4 = 1, giving the centre (1,1).
        /// </summary>
        private static Point2d get3PointsCircleCenter(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double c = 0;
            c = (x1 - x2) * (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3) - (x1 - x3) * (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2);

            // The divisor is zero when the three points are collinear, which makes c infinite or
            // NaN.
            c /= (2 * ((y1 - y3) * (x1 - x2) - (x1 - x3) * (y1 - y2)));

            // The x coordinate comes from the bisector equation; when x1 equals x2, the first and
            // third points give it.
            double cx = x1 != x2
                ? (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2 - 2 * c * (y1 - y2)) / (2 * (x1 - x2))
                : (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3 - 2 * c * (y1 - y3)) / (2 * (x1 - x3));

            // Both checks run after cx is computed, so degenerate input raises ArithmeticException
            // instead of returning a point at infinity.
            if (double.IsInfinity(c) || double.IsNaN(c))
                throw new ArithmeticException("Not possible to create a circle!");
            if (double.IsInfinity(cx) || double.IsNaN(cx))
                throw new ArithmeticException("Not possible to create a circle!");

            return new Point2d(cx, c);
        }

    }
}
