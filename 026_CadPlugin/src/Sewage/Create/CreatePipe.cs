/*
 * Builds a sewage pipe run interactively in model space, one pipe and its shafts at a time,
 * working either downstream or upstream. Start asks for the first point and for how terrain height
 * is obtained. It then loops on a view controller whose CloseReason decides the next step: jig the
 * next point (SelectEndPoint), draw the current pipe with its shafts and labels, finish by drawing
 * help polylines over the whole history (CreateFinish), or cancel by erasing everything drawn so
 * far. State is shared through the PipeShaftDataManager (current data and DataHistory), the
 * per-draw ObjectId groups in entitiesByShafts, ViewData, and one TerrainCalculatorFactory chosen
 * at the start. DataHelper swaps start and end for upstream data so CreateFinish handles both
 * directions with the same code.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin;
using CadPlugin.Common;
using CadPlugin.PipeEntitiesJigs;
using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.AdditionalSettings;
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Planning;
using CadPlugin.Sewage.Planning.Calculations.OffsetCalculations;
using CadPlugin.Sewage.Planning.Calculations.SegmentDecoraters;
using CadPlugin.Sewage.Planning.PipeShaftDataManagers;
using CadPlugin.Sewage.Plannings;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using _CF = global::CADGraphicsConverter;
using _DH = global::System.DoubleHelper;

namespace CadPlugin.Sewage.Create
{
    // Creates a new pipe line with shafts
    // It uses AcadEditor promts
    internal class CreatePipe
    {
        #region Consts

        /// <summary>
        /// Layer names are public static fields rather than const, so they can be reassigned at
        /// runtime and take effect for any drawing done afterwards.
        /// </summary>
        public static string ShaftLabelLayer = "123_Schacht_InfoTexte";

        public static string ShaftCoverLayer = "123_Schacht_DeckelHoehe";

        public static string ShaftTerrainLayer = "123_Schacht_GelaendeHoehe";

        public static string ShaftPipeInLayer = "123_Schacht_EinlaufHoehe";

        public static string ShaftPipeOutLayer = "123_Schacht_SohlHoehe";

        public static string ShaftBottomLayer = "123_Schacht_BodenHoehe";

        public static string PipeLabelLayer = "123_Haltung_InfoTexte";

        public static string Pipe3dDoubleLineLayer = "123_Haltung_3D_Rohr";

        /// <summary>
        /// CreateFinish puts the 3D polyline through the pipe bottom points on this layer.
        /// </summary>
        public static string Pipe3dPolyLayer = "123_Strang_SohlLinie";

        /// <summary>
        /// CreateFinish puts the 2D projection of the terrain polyline on this layer, and the 3D
        /// terrain polyline on the next one.
        /// </summary>
        public static string Pipe2dHelpLayer = "123_Strang_Hilfslinie";
        public static string Pipe3dHelpLayer = "123_Strang_Gelaendelinie";

        #endregion

        /// <summary>
        /// Single upstream pass with fixed settings: one start point, one jig, then one final draw,
        /// without the view controller loop. It sets minimum pipe-out deltas on both shafts,
        /// anchors the pipe at the picked point and draws the final entities from mgr.Data as it
        /// stands after the drag.
        /// </summary>
        internal static void StartUpstream_Test(Document doc)
        {
            var ed = doc.Editor;
            var db = doc.Database;
            PipeShaftDataManager mgr;
            mgr = new UpstreamManager();
            mgr.CreateStartShaft(true);
            mgr.CreateEndShaft(true);
            // Zero-radius calculation set before the shaft radii are read; it is replaced below by
            // one built with the actual radii.
            mgr.Calculation = new OffsetUpstream(0, 0);

            ((ShaftData)mgr.Data.EndShaft).MinPipeOutDeltaUsed = true;
            ((ShaftData)mgr.Data.EndShaft).MinPipeOutDelta = 1.5;
            ((ShaftData)mgr.Data.StartShaft).MinPipeOutDeltaUsed = true;
            ((ShaftData)mgr.Data.StartShaft).MinPipeOutDelta = 0.3;

            var startPointRes = ed.GetPoint(new PromptPointOptions("\nSelect start point: "));
            // Cancelling the point prompt leaves before any helper objects or entities are
            // created.
            if (startPointRes.Status != PromptStatus.OK) return;
            var point = startPointRes.Value;
            // Start and end get the same point, so the pipe has zero length until the jig moves
            // its free end.
            mgr.SetStartPoint(_CF.FromCADPoint(point));
            mgr.SetEndPoint(_CF.FromCADPoint(point));

            // Dashed helpers are created with no canceled point and removed only after the jig
            // transaction has committed.
            var dashedObjects = new DashedObjects(db, ed);

            dashedObjects.Create(mgr, null);
            ed.Regen();

            TerrainCalculator terrainCalculator;

            // Terrain height for this pass comes from a default-constructed point, not from a user
            // prompt.
            terrainCalculator = new PointTerrainHeight(new MyUtilities.Geometry.Point3d());

            var startRadius = mgr.Data.StartShaft != null ? mgr.Data.StartShaft.Radius : 0;
            // A missing shaft counts as radius 0, so the offset calculation then runs to the bare
            // point.
            var endRadius = mgr.Data.EndShaft != null ? mgr.Data.EndShaft.Radius : 0;

            PipeCalculation calculation;

            OffsetCalculator calc;
            calc = new OffsetUpstream(startRadius, endRadius);
            calculation = calc;
            // With segments enabled the offset calculator is wrapped in a segment decorator that
            // uses the pipe's segment length and its separate start/end segment length.
            if (mgr.Data.Pipe.SegmentsUsed)
            {
                SegmentedDecorater decorater;
                decorater = new SegmentUpstream(calc, mgr.Data.Pipe.SegmentLength, mgr.Data.Pipe.StartEndSegmentLength);
                calculation = decorater;
            }
            mgr.Calculation = calculation;
            mgr.TerrainHeightCalculator = terrainCalculator;

            JiggerCalculation jigger;
            jigger = new OffsetJiggerUpstream(
                _CF.ToCADPoint(mgr.Data.StartPoint),
                startRadius,
                endRadius,
                mgr.Data.Pipe.Slope,
                mgr.Data.Pipe.SegmentLength);

            // Links the jig's live data to the manager so values computed during dragging can
            // reach mgr.Data.
            var jigDataUpdater = new JigDataUpdater(jigger.Data, mgr);

            var order = AdditionalSettings.AdditionalSettings.Instance.TextOrder;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var entityManager = new EntitiesManager(mgr.Data, tr, db); // Just to have the circles and pipe lines initialized for cloning

                entityManager.InitializeJig(btr, _CF.ToCADPoint(mgr.Data.StartPoint));

                var textsManager = new JigTextManager(mgr, tr, btr, WaterDirection.Upstream, jigDataUpdater); // Just to have text initialized for cloning
                textsManager.Initialize(order, _CF.ToCADPoint(mgr.Data.StartPoint));

                var startTexts = new List<Entity>();
                // Start shaft labels are drawn only for the first pipe of a run, when the manager
                // has no previous data; they exist just for the drag and are erased before commit.
                if (!mgr.PreviousDataExists)
                    startTexts = DrawTextManager.DrawStartShaftText(
                                db,
                                tr,
                                btr,
                                mgr,
                                order);
                ed.Regen();

                var entities = new List<Entity>();
                // Only the end shaft is moved with the jig here; the start shaft stays at the
                // picked point.
                if (entityManager.EndShaft != null)
                    entities.Add(entityManager.EndShaft);
                entities.AddRange(textsManager.Texts);
                entities.AddRange(entityManager.jiggingEntities);

                LineWithEntitiesJigger pipeLineJigger;
                pipeLineJigger = new LineWithEntitiesJigger(
                    entityManager.Line,
                    entities, jigger, ed.CurrentUserCoordinateSystem);

                string newface3D = "Newface";
                string back = "toBack";
                pipeLineJigger.SetMessage("\nSelect point", String.Join(" ", new[] { newface3D, back }));

                PromptResult res = ed.Drag(pipeLineJigger);

                // Erasing the temporary texts inside the same transaction, before commit, means
                // they are only seen during the drag.
                startTexts.ForEach(x => x.Erase());
                startTexts.Clear();
                entityManager.Finish();
                textsManager.Finish();

                tr.Commit();
            }
            dashedObjects.Delete();

            // Second transaction draws the permanent pipe, shaft entities and labels.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var entityManager = EntitiesManager.DrawEntities(
                    db,
                    tr,
                    btr,
                    mgr.Data);
                var texts = DrawTextManager.DrawPipeText(db,
                    tr,
                    btr,
                    mgr,
                    order);

                var startTexts = new List<Entity>();
                // Start shaft labels are redrawn permanently, again only when there is no previous
                // data.
                if (!mgr.PreviousDataExists)
                    startTexts = DrawTextManager.DrawStartShaftText(
                                db,
                                tr,
                                btr,
                                mgr,
                                order);

                var ownerIds = new List<ObjectId>();
                ownerIds.AddRange(entityManager.Select(x => x.ObjectId));
                ownerIds.AddRange(texts.Select(x => x.ObjectId));
                ownerIds.AddRange(startTexts.Select(x => x.ObjectId));

                tr.Commit();
            }
        }

        /// <summary>
        /// Interactive entry point. waterDir must be Downstream or Upstream; for any other value
        /// mgr stays null and the first call on it throws. The loop ends only on Finish or Cancel
        /// from the view controller, or when a prompt is escaped.
        /// </summary>
        internal static void Start(Document doc, WaterDirection waterDir)
        {
            // One ObjectId list per Draw step, in drawing order. The back keyword in
            // SelectEndPoint removes the last list, and Cancel erases every list.
            var entitiesByShafts = new List<List<ObjectId>>();

            #region Ask with color theme

            // A throwaway MText is created only to read its default color into the settings; it is
            // never added to the database and is disposed at once.
            var m_text = new MText();
            AdditionalSettings.AdditionalSettings.DefaultTextColor = m_text.Color.ColorValue;
            m_text.Dispose();

            #endregion
            var ed = doc.Editor;
            var db = doc.Database;
            PipeShaftDataManager mgr = null;
            PipeCalculation calculation = null;
            TerrainCalculatorFactory terrainCalculatorFactory = null;

            // Placeholder calculations with zero radii; SelectEndPoint replaces them once the
            // shaft radii are known.
            switch (waterDir)
            {
                case WaterDirection.Downstream:
                    mgr = new DownstreamManager();
                    calculation = new OffsetDownstream(0, 0);
                    break;
                case WaterDirection.Upstream:
                    mgr = new UpstreamManager();
                    calculation = new OffsetUpstream(0, 0);
                    break;
            }
            mgr.CreateStartShaft(true);
            mgr.CreateEndShaft(true);
            mgr.Calculation = calculation;

            string msg = "";
            // Downstream the first picked point is where flow starts, upstream it is where flow
            // ends, and it is stored as start or end point to match.
            switch (waterDir)
            {
                case WaterDirection.Downstream:
                    msg = "Select start point: ";
                    break;
                case WaterDirection.Upstream:
                    msg = "Select end point: ";
                    break;
            }
            var startPointRes = ed.GetPoint(new PromptPointOptions("\n" + msg));
            if (startPointRes.Status != PromptStatus.OK) return;
            var point = startPointRes.Value;

            // Height type loop: Current keeps the picked Z, Point and Face3d ask later. Typing a
            // number such as 12.5 replaces the point's Z with 12.5 and continues as Current.
            // Non-numeric text repeats the prompt, and escape leaves the command.
            while (true)
            {
                var opt = new PromptKeywordOptions("\nSelect height type (Current = " + _DH.ToStringInvariant(point.Z, 2) + ") : ");

                opt.AllowArbitraryInput = true;
                string cur = "Current";
                string pnt = "Point";
                string face3d = "Face3d";
                opt.Keywords.Add(cur);
                opt.Keywords.Add(pnt);
                opt.Keywords.Add(face3d);
                // Enter picks Current, which keeps the Z value of the picked point.
                opt.Keywords.Default = cur;

                var res = ed.GetKeywords(opt);
                if (res.Status != PromptStatus.OK) return;
                string heightTypeKeyword = res.StringResult;
                if (heightTypeKeyword != cur && heightTypeKeyword != pnt && heightTypeKeyword != face3d)
                {
                    double num;
                    if (!_DH.TryParseInvariant(heightTypeKeyword, out num))
                    {
                        ed.WriteMessage("New height is not a number!\n");
                        continue;
                    }
                    point = new Point3d(point.X, point.Y, num);
                    heightTypeKeyword = cur;
                }

                // The factory is chosen once for the whole run. Current returns a fixed calculator
                // from the point, Point asks for a height point on every GetCalculator call, and
                // Face3d asks for a face on every call.
                if (heightTypeKeyword == cur)
                    terrainCalculatorFactory = new StartPointHeightFactory(db, ed, point);
                else if (heightTypeKeyword == pnt)
                    terrainCalculatorFactory = new PointHeightFactory(db, ed);
                else if (heightTypeKeyword == face3d)
                    terrainCalculatorFactory = new Face3dFactory(db, ed);
                break;
            }

            switch (waterDir)
            {
                case WaterDirection.Downstream:
                    mgr.SetStartPoint(_CF.FromCADPoint(point));
                    break;
                case WaterDirection.Upstream:
                    mgr.SetEndPoint(_CF.FromCADPoint(point));
                    break;
            }

            #region Update Data

            var textOrdered = AdditionalSettings.AdditionalSettings.Instance.TextOrder;

            // Set by SelectEndPoint when the user asks for a new face or moves the face to the
            // back. The next iteration then skips the view controller and goes straight back to
            // point selection.
            bool reselect3dFace = false;
            // Also hold current view settings for later promts to repeat them
            var viewData = new ViewData();
            while (true)
            {
                CloseReason reason;
                // The view controller returns the CloseReason and can change mgr and viewData. An
                // unknown direction is treated as Cancel.
                if (!reselect3dFace)
                {
                    switch (waterDir)
                    {
                        case WaterDirection.Downstream:
                            reason = PipeShaftViewController.RunDownstream(
                                mgr,
                                viewData);
                            break;
                        case WaterDirection.Upstream:
                            reason = PipeShaftViewController.RunUpstream(
                                mgr,
                                viewData);
                            break;
                        default:
                            reason = CloseReason.Cancel;
                            break;
                    }

                }
                else
                    reason = CloseReason.SelectEndPoint;
                // Reset before dispatch so a reselect request lasts for one iteration only, unless
                // SelectEndPoint sets it again.
                reselect3dFace = false;
                switch (reason)
                {
                    // After the jig the loop shows the view controller again with the updated
                    // data, or jumps straight back into selection if a reselect was requested.
                    case CloseReason.SelectEndPoint:
                        SelectEndPoint(
                            waterDir,
                            entitiesByShafts,
                            ed, db, mgr,
                            terrainCalculatorFactory,
                            textOrdered,
                            ref reselect3dFace,
                            viewData);
                        break;
                    case CloseReason.Draw:
                        // Draw writes the permanent entities and only the label groups that
                        // viewData enables. All their ids are stored as one group so the group can
                        // be undone or cancelled as a unit.
                        using (var tr = db.TransactionManager.StartTransaction())
                        {
                            var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                            var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                            var entityManager = EntitiesManager.DrawEntities(
                                db,
                                tr,
                                btr,
                                mgr.Data);
                            List<Entity> pipeTexts = new List<Entity>();
                            List<Entity> startTexts = new List<Entity>();
                            List<Entity> endTexts = new List<Entity>();

                            if (viewData.DrawPipeLabels)
                                pipeTexts = DrawTextManager.DrawPipeText(
                                    db,
                                    tr,
                                    btr,
                                    mgr,
                                    textOrdered);
                            if (viewData.DrawStartShaftLabels)
                                startTexts = DrawTextManager.DrawStartShaftText(
                                    db,
                                    tr,
                                    btr,
                                    mgr,
                                    textOrdered);

                            if (viewData.DrawEndShaftLabels)
                                endTexts = DrawTextManager.DrawEndShaftText(
                                    db,
                                    tr,
                                    btr,
                                    mgr,
                                    textOrdered);

                            var ownerIds = new List<ObjectId>();
                            ownerIds.AddRange(entityManager.Select(x => x.ObjectId));
                            ownerIds.AddRange(pipeTexts.Select(x => x.ObjectId));
                            ownerIds.AddRange(startTexts.Select(x => x.ObjectId));
                            ownerIds.AddRange(endTexts.Select(x => x.ObjectId));
                            entitiesByShafts.Add(ownerIds);

                            tr.Commit();
                        }
                        // After advancing to the next shaft, the label flag is carried across:
                        // downstream the new start-shaft flag copies the end-shaft flag, upstream
                        // the end-shaft flag copies the start-shaft flag.
                        mgr.MoveNextShaft();
                        switch (waterDir)
                        {
                            case WaterDirection.Downstream:
                                viewData.DrawStartShaftLabels = viewData.DrawEndShaftLabels;
                                break;
                            case WaterDirection.Upstream:
                                viewData.DrawEndShaftLabels = viewData.DrawStartShaftLabels;
                                break;
                        }

                        // AllowNone together with arbitrary input lets Enter or any text pass. The
                        // answer does not change what follows; it only pauses the command.
                        var endWithEnterOpt = new PromptKeywordOptions("\nPress Enter to continue: ");
                        endWithEnterOpt.AllowNone = true;
                        endWithEnterOpt.AllowArbitraryInput = true;
                        var enter = ed.GetKeywords(endWithEnterOpt);
                        break;
                    case CloseReason.Finish:
                        // Finish builds the summary polylines from the whole DataHistory and
                        // leaves the command; the entities drawn so far stay in the drawing.
                        CreateFinish(db, mgr, waterDir);
                        return;
                    case CloseReason.Cancel:
                        // Cancel erases every group drawn during this command in a single
                        // transaction, then leaves.
                        using (var tr = db.TransactionManager.StartTransaction())
                        {
                            foreach (var o in entitiesByShafts)
                                foreach (var ob in o)
                                {
                                    tr.GetObject(ob, OpenMode.ForWrite).Erase();
                                }
                            tr.Commit();
                        }
                        return;
                }

                #endregion
            }
        }

        /// <summary>
        /// Runs one jig for the next point. It shows dashed helpers, asks the factory for a terrain
        /// calculator (which may prompt), rebuilds the calculation with the current shaft radii,
        /// drags the free end, then handles the jig keywords. A null calculator means the user
        /// cancelled: the helpers are removed and the data stays unchanged.
        /// </summary>
        private static void SelectEndPoint(
            WaterDirection waterDir,
            List<List<ObjectId>> entitiesByShafts,
            Editor ed,
            Database db,
            PipeShaftDataManager dataManager,
            TerrainCalculatorFactory factory,
            TextDisplayOrdered textOrdered,
            ref bool reselect3dFace,
            ViewData viewData)
        {
            var dashedObjects = new DashedObjects(db, ed);
            // The canceled point kept in viewData is passed on to the helpers.
            dashedObjects.Create(dataManager, viewData.CanceledPoint);
            ed.Regen();
            var terrainCalculator = factory.GetCalculator();
            if (terrainCalculator == null)
            {
                ed.WriteMessage("\nUser canceled");
                dashedObjects.Delete();
            }
            else
            {
                // When heights come from a 3D face, that face is highlighted during the drag so
                // the user can see which surface supplies heights. It is unhighlighted right after
                // the drag.
                var highlighter = new Face3DHighlight();
                ObjectId? faceId = null;
                if (factory is Face3dFactory)
                {
                    var f = factory as Face3dFactory;
                    if (f.FaceId.HasValue)
                    {
                        faceId = f.FaceId.Value;
                        highlighter.Highlight(ed, db, faceId.Value);
                    }
                }


                var startRadius = dataManager.Data.StartShaft != null ? dataManager.Data.StartShaft.Radius : 0;
                // A missing shaft gives radius 0, so no offset is applied at that end.
                var endRadius = dataManager.Data.EndShaft != null ? dataManager.Data.EndShaft.Radius : 0;

                OffsetCalculator calc = null;
                switch (waterDir)
                {
                    case WaterDirection.Downstream:
                        calc = new OffsetDownstream(startRadius, endRadius);
                        break;
                    case WaterDirection.Upstream:
                        calc = new OffsetUpstream(startRadius, endRadius);
                        break;
                }

                // The offset calculator alone is used unless the pipe uses segments. In that case
                // the direction-specific decorator wraps the calculator and is used in its place.
                PipeCalculation calculation = calc;
                if (dataManager.Data.Pipe.SegmentsUsed)
                {
                    SegmentedDecorater decorater = null;
                    switch (waterDir)
                    {
                        case WaterDirection.Downstream:
                            decorater = new SegmentDownstream(
                                calc,
                                dataManager.Data.Pipe.SegmentLength,
                                dataManager.Data.Pipe.StartEndSegmentLength);
                            break;
                        case WaterDirection.Upstream:
                            decorater = new SegmentUpstream(
                                calc,
                                dataManager.Data.Pipe.SegmentLength,
                                dataManager.Data.Pipe.StartEndSegmentLength);
                            break;
                    }
                    calculation = decorater;
                }
                dataManager.Calculation = calculation;
                dataManager.TerrainHeightCalculator = terrainCalculator;

                // The jig is anchored at the end that is already fixed, the start point downstream
                // or the end point upstream, matching the point stored by Start.
                JiggerCalculation jigger = null;
                switch (waterDir)
                {
                    case WaterDirection.Downstream:
                        jigger = new OffsetJiggerDownstream(
                            _CF.ToCADPoint(dataManager.Data.StartPoint),
                            startRadius,
                            endRadius,
                            dataManager.Data.Pipe.Slope,
                            dataManager.Data.Pipe.SegmentLength);
                        break;
                    case WaterDirection.Upstream:
                        jigger = new OffsetJiggerUpstream(
                            _CF.ToCADPoint(dataManager.Data.EndPoint),
                            startRadius,
                            endRadius,
                            dataManager.Data.Pipe.Slope,
                            dataManager.Data.Pipe.SegmentLength);
                        break;
                }

                var jigDataUpdater = new JigDataUpdater(jigger.Data, dataManager);

                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    var entityManager = new EntitiesManager(dataManager.Data, tr, db); // Just to have the circles and pipe lines initialized for cloning
                    // Same anchor as the jigger, used to place the cloning templates for entities
                    // and texts.
                    Point3d jigPoint = new Point3d();
                    switch (waterDir)
                    {
                        case WaterDirection.Downstream:
                            jigPoint = _CF.ToCADPoint(dataManager.Data.StartPoint);
                            break;
                        case WaterDirection.Upstream:
                            jigPoint = _CF.ToCADPoint(dataManager.Data.EndPoint);
                            break;
                    }
                    entityManager.InitializeJig(btr, jigPoint);

                    var textsManager = new JigTextManager(dataManager, tr, btr, waterDir, jigDataUpdater); // Just to have text initialized for cloning
                    // Start shaft labels are shown during the drag only for the first pipe of a
                    // run, and are erased again before commit.
                    textsManager.Initialize(textOrdered, jigPoint);

                    var startTexts = new List<Entity>();
                    if (!dataManager.PreviousDataExists)
                        startTexts = DrawTextManager.DrawStartShaftText(
                                db,
                                tr,
                                btr,
                                dataManager,
                                textOrdered);

                    ed.Regen();
                    var entities = new List<Entity>();
                    // The shaft dragged along with the line is the one at the free end: the end
                    // shaft downstream, the start shaft upstream.
                    switch (waterDir)
                    {
                        case WaterDirection.Downstream:
                            if (entityManager.EndShaft != null)
                                entities.Add(entityManager.EndShaft);
                            break;
                        case WaterDirection.Upstream:
                            if (entityManager.StartShaft != null)
                                entities.Add(entityManager.StartShaft);
                            break;
                    }
                    entities.AddRange(textsManager.Texts);
                    entities.AddRange(entityManager.jiggingEntities);

                    LineWithEntitiesJigger pipeLineJigger;
                    pipeLineJigger = new LineWithEntitiesJigger(
                        entityManager.Line,
                        entities, jigger, ed.CurrentUserCoordinateSystem);

                    string newface3D = "Newface";
                    string back = "toBack";
                    pipeLineJigger.SetMessage("\nSelect point", String.Join(" ", new[] { newface3D, back }));

                    PromptResult res = ed.Drag(pipeLineJigger);
                    highlighter.Unhighlight(db);

                    // Newface always asks for a new face on the next loop pass. toBack moves the
                    // current face to the bottom of the draw order and asks for reselection only
                    // when heights come from a face; without a face it does nothing.
                    if (pipeLineJigger.JigKeywordEntered)
                    {
                        if (pipeLineJigger.EnteredKeyword == newface3D) reselect3dFace = true;
                        if (pipeLineJigger.EnteredKeyword == back)
                        {
                            if (faceId.HasValue)
                            {
                                // A separate transaction, committed on its own, changes the draw
                                // order while the jig transaction is still open.
                                using (var ft = db.TransactionManager.StartTransaction())
                                {
                                    var bt1 = ft.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                                    var btr1 = ft.GetObject(bt1[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                                    var drawOrderTable = ft.GetObject(btr1.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                                    var col = new ObjectIdCollection();
                                    col.Add(faceId.Value);
                                    drawOrderTable.MoveToBottom(col);
                                    ft.Commit();
                                }
                                reselect3dFace = true;
                            }
                        }
                        // Erases the most recently drawn group and removes it from the list; with
                        // no groups drawn nothing happens.
                        if (pipeLineJigger.EnteredKeyword == "back")
                        {
                            if (entitiesByShafts.Count > 0)
                            {
                                foreach (var id in entitiesByShafts.Last())
                                    tr.GetObject(id, OpenMode.ForWrite).Erase();
                                entitiesByShafts.RemoveAt(entitiesByShafts.Count - 1);
                            }
                        }
                    }


                    // Temporary labels and jig entities are cleaned up in the same transaction
                    // before commit, so only the data changes made during the drag remain.
                    startTexts.ForEach(x => x.Erase());
                    startTexts.Clear();
                    entityManager.Finish();
                    textsManager.Finish();

                    tr.Commit();

                }
                dashedObjects.Delete();
            }
        }

        /// <summary>
        /// Prompts for a segment length. Returns false unless the prompt status is OK.
        /// </summary>
        private static bool GetSegmentLength(Editor ed, ref double length)
        {
            var segmentOpt = new PromptDoubleOptions("\nType segment length:");
            var segRes = ed.GetDouble(segmentOpt);
            length = segRes.Value;
            if (segRes.Status != PromptStatus.OK) return false;

            return true;
        }

        /// <summary>
        /// Prompts for a radius, default 1, and stores twice the entered value, so an input of 0.5
        /// yields a diameter of 1.0. Returns false for a zero result or a prompt that did not
        /// finish OK.
        /// </summary>
        private static bool GetDiameter(Editor ed, ref double diameter)
        {
            var diameterOpt = new PromptDoubleOptions("\nType shaft radius:");
            diameterOpt.DefaultValue = 1;
            var diaRes = ed.GetDouble(diameterOpt);
            diameter = diaRes.Value;
            diameter = diameter * 2;
            if (diameter == 0)
                return false;
            if (diaRes.Status != PromptStatus.OK) return false;
            return true;
        }

        /// <summary>
        /// Converts a percent input to a fraction, so 2.5 becomes 0.025. When slopeExists, the
        /// passed value is shown with two decimals and offered as default. On cancel, slope keeps
        /// its old value.
        /// </summary>
        private static bool GetSlope(Editor ed, ref double slope, bool slopeExists = false)
        {
            var desc = "";
            if (slopeExists)
                desc = " (current slope: " + _DH.ToStringInvariant(slope, 2) + ")";
            var slopeOpt = new PromptDoubleOptions("\nType slope in % " + desc + ":");
            if (slopeExists) slopeOpt.DefaultValue = slope;
            var slopeRes = ed.GetDouble(slopeOpt);
            if (slopeRes.Status != PromptStatus.OK) return false;
            else slope = slopeRes.Value / 100;
            return true;
        }

        /// <summary>
        /// Loops until a face is picked or the prompt ends. The toBack keyword asks for a face,
        /// moves it to the bottom of the draw order and repeats the main prompt. A pick returns the
        /// face id; any other status returns null.
        /// </summary>
        private static ObjectId? Select3dFace(Editor ed)
        {
            Database db = ed.Document.Database;
            while (true)
            {
                PromptEntityOptions selectEntityOption = new PromptEntityOptions("\nSelect 3d Face");
                selectEntityOption.SetRejectMessage("Not a 3d Face object!");
                // True restricts the pick to exactly the Face class, not to classes derived from
                // it.
                selectEntityOption.AddAllowedClass(typeof(Face), true);
                selectEntityOption.Keywords.Add("toBack");
                PromptEntityResult res = ed.GetEntity(selectEntityOption);
                if (res.Status == PromptStatus.Keyword)
                {
                    selectEntityOption = new PromptEntityOptions("\nSelect 3d Face object to move to the back:");
                    selectEntityOption.SetRejectMessage("Not a 3d Face object!");
                    selectEntityOption.AddAllowedClass(typeof(Face), true);
                    res = ed.GetEntity(selectEntityOption);

                    if (res.Status == PromptStatus.OK)
                    {
                        using (var tr = db.TransactionManager.StartTransaction())
                        {
                            var bt1 = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                            var btr1 = tr.GetObject(bt1[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                            var drawOrderTable = tr.GetObject(btr1.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                            var col = new ObjectIdCollection();
                            col.Add(res.ObjectId);
                            drawOrderTable.MoveToBottom(col);
                            tr.Commit();
                        }
                    }
                    continue;
                }
                else if (res.Status == PromptStatus.OK)
                {
                    return res.ObjectId;
                }

                break;
            }
            return null;
        }

        /// <summary>
        /// Draws three polylines over all of DataHistory in flow order: a 3D terrain line, its 2D
        /// projection and a 3D line along the pipe bottoms. The layers are created first, outside
        /// the transaction.
        /// </summary>
        private static void CreateFinish(Database db, PipeShaftDataManager mgr, WaterDirection waterDir)
        {
            db.AddLayerIfDoesntExist(Pipe2dHelpLayer);
            db.AddLayerIfDoesntExist(Pipe3dHelpLayer);
            db.AddLayerIfDoesntExist(Pipe3dPolyLayer);
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var polyPoints = new Point3dCollection();
                var first = true;

                // The first item adds its start vertex and every item adds its end vertex, so
                // three pipes give four vertices. A vertex takes the shaft center at the shaft's
                // terrain height when that shaft exists, otherwise the bare point.
                foreach (IPipeShaftData data in mgr.DataHistory)
                {
                    MyUtilities.Geometry.Point3d cur = new MyUtilities.Geometry.Point3d();
                    DataHelper dHelp = new DataHelper(data, waterDir);
                    if (first)
                    {
                        // Start
                        cur = dHelp.StartPoint; // Here use Start point with height zero
                        if (dHelp.StartShaft != null)
                            cur = new MyUtilities.Geometry.Point3d(dHelp.StartShaft.Center.X, dHelp.StartShaft.Center.Y, dHelp.StartShaft.TerrainHeight);
                        polyPoints.Add(_CF.ToCADPoint(cur));
                        first = false;
                    }
                    // End
                    cur = dHelp.EndPoint; // Here use End point with height zero
                    if (dHelp.EndShaft != null)
                        cur = new MyUtilities.Geometry.Point3d(dHelp.EndShaft.Center.X, dHelp.EndShaft.Center.Y, dHelp.EndShaft.TerrainHeight);
                    polyPoints.Add(_CF.ToCADPoint(cur));
                }

                // Open 3D polyline through the terrain vertices.
                Polyline3d pline = new Polyline3d(Poly3dType.SimplePoly, polyPoints, false);
                btr.AppendEntityCurrentLayer(pline);
                tr.AddNewlyCreatedDBObject(pline, true);
                pline.Layer = Pipe3dHelpLayer;


                // The 2D polyline is added to the transaction first and then gets one vertex per
                // terrain vertex, with X and Y copied, Z dropped, and zero bulge and widths.
                Polyline pline2 = new Polyline();
                btr.AppendEntityCurrentLayer(pline2);
                tr.AddNewlyCreatedDBObject(pline2, true);
                pline2.Layer = Pipe2dHelpLayer;
                for (int i = 0; i < polyPoints.Count; i++)
                {
                    pline2.AddVertexAt(i, new Point2d(polyPoints[i].X, polyPoints[i].Y), 0, 0, 0);
                }

                var polyPoints2 = new List<Point3d>();
                var polyPointsFinal = new Point3dCollection();
                first = true;
                Point3d last = new Point3d();
                // Each pipe adds two to four vertices: its start position at the pipe-start
                // height, the pipe start point if a start shaft exists, the pipe end point if an
                // end shaft exists, and its end position at the pipe-end height. A pipe with both
                // shafts gives four vertices.
                foreach (var data in mgr.DataHistory)
                {
                    DataHelper dH = new DataHelper(data, waterDir);
                    if (!first)
                    {
                        if (last.Z != dH.StartPoint.Z)
                        {
                            var l2d = _CF.FromCADPoint(last).GetAs2d();
                            l2d.GetWithHeight(dH.StartPoint.Z);
                        }
                    }
                    first = false;
                    var s2d = dH.StartPoint.GetAs2d();
                    var sH = s2d.GetWithHeight(dH.StartPipePoint.Z);
                    polyPoints2.Add(_CF.ToCADPoint(sH));
                    if (dH.StartShaft != null)
                    {
                        sH = dH.StartPipePoint;
                        polyPoints2.Add(_CF.ToCADPoint(sH));
                    }
                    if (dH.EndShaft != null)
                    {
                        sH = dH.EndPipePoint;
                        polyPoints2.Add(_CF.ToCADPoint(sH));
                    }
                    var e2d = dH.EndPoint.GetAs2d();
                    sH = e2d.GetWithHeight(dH.EndPipePoint.Z);
                    polyPoints2.Add(_CF.ToCADPoint(sH));
                    last = _CF.ToCADPoint(sH);
                }
                foreach (var pnt in polyPoints2)
                    polyPointsFinal.Add(pnt);
                Polyline3d pline3 = new Polyline3d(Poly3dType.SimplePoly, polyPointsFinal, false);
                btr.AppendEntityCurrentLayer(pline3);
                tr.AddNewlyCreatedDBObject(pline3, true);
                pline3.Layer = Pipe3dPolyLayer;

                tr.Commit();
            }
        }

        /// <summary>
        /// Presents pipe data in flow order. Downstream every property passes through unchanged.
        /// Upstream the start and end of the points, shafts and pipe points are swapped, so
        /// CreateFinish can walk DataHistory the same way for both directions.
        /// </summary>
        private struct DataHelper
        {
            IPipeShaftData data;
            WaterDirection water;
            public MyUtilities.Geometry.Point3d StartPoint
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.StartPoint;
                    else
                        return data.EndPoint;
                }
            }
            public MyUtilities.Geometry.Point3d EndPoint
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.EndPoint;
                    else
                        return data.StartPoint;
                }
            }
            public IShaftData StartShaft
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.StartShaft;
                    else
                        return data.EndShaft;
                }
            }
            public IShaftData EndShaft
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.EndShaft;
                    else
                        return data.StartShaft;
                }
            }
            public MyUtilities.Geometry.Point3d StartPipePoint
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.Pipe.StartPoint;
                    else
                        return data.Pipe.EndPoint;
                }
            }
            public MyUtilities.Geometry.Point3d EndPipePoint
            {
                get
                {
                    if (water == WaterDirection.Downstream)
                        return data.Pipe.EndPoint;
                    else
                        return data.Pipe.StartPoint;
                }
            }
            public DataHelper(IPipeShaftData data, WaterDirection dir)
            {
                this.data = data;
                water = dir;
            }
        }

        /// <summary>
        /// Source of terrain calculators for SelectEndPoint, which calls GetCalculator once per
        /// point selection. A null result is treated as a user cancel.
        /// </summary>
        private abstract class TerrainCalculatorFactory
        {
            public abstract TerrainCalculator GetCalculator();

            public Database Database { get; private set; }
            public Editor Editor { get; private set; }
            protected TerrainCalculatorFactory(Database db, Editor ed)
            {
                Editor = ed;
                Database = db;
            }
        }
        /// <summary>
        /// Builds its calculator once from the chosen point and returns that same instance on every
        /// call, without prompting.
        /// </summary>
        private class StartPointHeightFactory : TerrainCalculatorFactory
        {
            TerrainCalculator calc;
            public StartPointHeightFactory(Database db, Editor ed, Point3d p)
                : base(db, ed)
            {
                calc = new PointTerrainHeight(_CF.FromCADPoint(p));
            }
            public override TerrainCalculator GetCalculator()
            {
                return calc;
            }
        }
        /// <summary>
        /// Prompts for a face on every call. FaceId keeps the last pick, or null after a cancel, so
        /// SelectEndPoint can highlight it or move it to the back.
        /// </summary>
        private class Face3dFactory : TerrainCalculatorFactory
        {
            public ObjectId? FaceId { get; private set; }
            public Face3dFactory(Database db, Editor ed)
                : base(db, ed)
            {
            }
            public override TerrainCalculator GetCalculator()
            {
                TerrainCalculator calc = null;
                FaceId = Select3dFace(Editor);

                calc = null;
                if (FaceId.HasValue)
                {
                    using (var tr = Database.TransactionManager.StartTransaction())
                    {
                        var face = tr.GetObject(FaceId.Value, OpenMode.ForRead) as Face;
                        Point3d[] ps = new Point3d[4];
                        // All four vertices are read, but the height plane is built from the first
                        // three.
                        for (short i = 0; i < 4; i++)
                            ps[i] = face.GetVertexAt(i);
                        Face3dHeight terrainHeight = new Face3dHeight(
                            _CF.FromCADPoint(ps[0]),
                            _CF.FromCADPoint(ps[1]),
                            _CF.FromCADPoint(ps[2])
                            );
                        calc = terrainHeight;
                    }
                }
                return calc;
            }
        }
        /// <summary>
        /// Asks for a height on every call, either by picking a point or by typing a number. A
        /// typed number such as 105.2 becomes the Z value; non-numeric text repeats the prompt, and
        /// any other status returns null.
        /// </summary>
        private class PointHeightFactory : TerrainCalculatorFactory
        {
            public PointHeightFactory(Database db, Editor ed)
                : base(db, ed)
            {
            }
            public override TerrainCalculator GetCalculator()
            {
                while (true)
                {
                    var hOpt = new PromptPointOptions("\nSelect height point or type height: ");
                    hOpt.AllowNone = false;
                    hOpt.AllowArbitraryInput = true;
                    var hRes = Editor.GetPoint(hOpt);
                    if (hRes.Status != PromptStatus.OK && hRes.Status != PromptStatus.Keyword) return null;
                    var hZ = hRes.Value.Z;
                    if (hRes.Status == PromptStatus.Keyword)
                    {
                        double num;
                        if (!_DH.TryParseInvariant(hRes.StringResult, out num))
                        {
                            Editor.WriteMessage("Value is not a number!");
                            continue;
                        }
                        hZ = num;
                    }
                    TerrainCalculator calc = new PointTerrainHeight(new MyUtilities.Geometry.Point3d(hRes.Value.X, hRes.Value.Y, hZ));
                    return calc;
                }
            }
        }
        /// <summary>
        /// Records the computed cursor point from point monitor events and, when a tooltip delegate
        /// is set, appends its text for that point.
        /// </summary>
        private class PointMonitor
        {
            internal Point3d CurrentPoint { get; private set; }
            internal Func<Point3d, string> SetTooltipText = null;
            internal PointMonitor()
            {
            }

            internal void PointMonitorEvent(object sender, PointMonitorEventArgs e)
            {
                CurrentPoint = new Point3d(e.Context.ComputedPoint.X, e.Context.ComputedPoint.Y, e.Context.ComputedPoint.Z);
                if (SetTooltipText != null)
                    e.AppendToolTipText(SetTooltipText(CurrentPoint));
            }
        }
    }
}
