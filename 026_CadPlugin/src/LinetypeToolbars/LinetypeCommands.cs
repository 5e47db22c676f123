/*
 * Implements interactive drawing commands for area tables and linetype areas. Each command locks
 * the passed document, opens a transaction and wraps it in a TransactionData, whose ObjectManager
 * resolves picked entities to areas, attributes and tables; the command commits only when the
 * user's picks resolve to something usable. The table commands create a table from selected areas,
 * delete or export a table, and add or remove attributes. The selection commands resolve a pick to
 * area, attribute or table entities, zoom to them, set them as the implied selection through
 * SelectEntities and then raise CommandFinished. LinetypeDataSelected collects vertices from
 * picked points or from an existing polyline, builds a new polyline area, drags its attribute into
 * place and opens the prefix dialog, with a PointMonitor supplying the alignment point until it is
 * finished on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Windows;

using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using App = Bricscad.ApplicationServices.Application;
using CadPlugin.Common;
using CadPlugin.LinetypeToolbars.Data;
using CadPlugin.LinetypeToolbars.ToolbarSettings;
using static CadPlugin.Common.CADZoomHelper;
using System.ComponentModel;
using CadPlugin.LinetypeToolbars.PrefixView;

using Table = CadPlugin.LinetypeToolbars.Data.Table;

namespace CadPlugin.LinetypeToolbars
{
    /// <summary>
    /// Holds only static command bodies with no per-instance state; each method takes the document
    /// it works on rather than reading the active one for its transaction.
    /// </summary>
    internal class LinetypeCommands
    {
        /// <summary>
        /// Raised with the document by the three selection commands (AreaToSelection,
        /// AllAreasToSelection, AreaTablesToSelection) from their finally blocks, so subscribers
        /// hear about every run of these, including cancelled or failed ones; being static,
        /// handlers stay attached until removed.
        /// </summary>
        public static event Action<Document> CommandFinished = null;

        /// <summary>
        /// The null-conditional invoke means that with no subscribers nothing happens.
        /// </summary>
        private static void OnCommandFinished(Document doc)
        {
            CommandFinished?.Invoke(doc);
        }

        /// <summary>
        /// Select areas, create new table from their attributes and drag it into place
        /// </summary>
        public static void CreateLinetypeTable(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Only lightweight polylines, hatches and multiline texts can be picked; these are the
            // entities handed to the area loader below.
            List<string> typeFilter = new List<string>()
            {
                "LWPOLYLINE",
                "HATCH",
                "MTEXT"
            };

            // Sized for the type entries plus the opening and closing OR operators: with the three
            // types above that is 5 slots, filled in order at indices 0 to 4 through count.
            TypedValue[] filList = new TypedValue[typeFilter.Count + 2];
            int count = 0;
            // The operator pair (group code -4) brackets the type tests, so an entity passes when
            // its type (group code 0) matches any one of them.
            filList.SetValue(new TypedValue((int)DxfCode.Operator, "<OR"), count++);
            foreach (string type in typeFilter)
            {
                filList.SetValue(new TypedValue((int)DxfCode.Start, type), count++);
            }
            filList.SetValue(new TypedValue((int)DxfCode.Operator, "OR>"), count++);
            SelectionFilter filter = new SelectionFilter(filList);
            // The selection comes from the active document's editor; on cancel the status is not
            // OK, and the method goes straight to the final marker without touching the drawing.
            PromptSelectionResult res = App.DocumentManager.MdiActiveDocument.Editor.GetSelection(filter);

            // Check the prompt result status
            if (res.Status == PromptStatus.OK)
            {
                ObjectId[] ents = res.Value.GetObjectIds();

                // The lock wraps the transaction so that writes are allowed; the nested usings end
                // the transaction before the lock is released.
                using (doc.LockDocument())
                {
                    using (Transaction tr = doc.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                            OpenMode.ForWrite) as BlockTableRecord;

                        // TransactionData binds the document and this transaction; its
                        // ObjectManager loads areas and builds tables inside tr, so anything it
                        // creates is discarded if tr is aborted.
                        TransactionData data = TransactionData.Create(doc, tr);

                        //Load existing attributes of areas
                        HashSet<Data.Attribute> attributes = new HashSet<Data.Attribute>();
                        foreach (ObjectId id in ents)
                        {
                            Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                            // Load returns null for entities it does not recognize as part of an
                            // area, and those are skipped.
                            Data.Area area = data.ObjectManager.Load(ent, false);

                            if (area == null)
                                continue;

                            // Several picked entities can resolve to the same attribute; the set
                            // keeps one entry per attribute under its equality, so each attribute
                            // is handed to the new table once.
                            if (attributes.Contains(area.Attribute))
                                continue;

                            attributes.Add(area.Attribute);
                        }

                        // The table is built from the collected attributes with the current
                        // TableSettingsManager settings; an empty set still reaches this call when
                        // no picked entity was an area.
                        Data.Table table = data.ObjectManager.CreateNewTable(attributes, TableSettingsManager.TableSettings);

                        double tickness = 1;
                        double fac = tickness * 1;
                        double facr = tickness * 0.7;
                        Color patternColor = Color.FromColor(System.Drawing.Color.Black);
                        Color areaColor = Color.FromColor(System.Drawing.Color.FromArgb(110, 110, 110));

                        //Show Drag, if Escape, cancel table entities
                        IEnumerable<Entity> tableEntities = table.GetAllEntities();

                        // Regen redraws the display, including the table entities just created in
                        // tr, before the drag starts.
                        ed.Regen();
                        // The jig moves all table entities with the origin as base point, in the
                        // current UCS.
                        var jigger = new EntityJigger(tableEntities,new Point3d(0,0,0), ed.CurrentUserCoordinateSystem);
                        PromptResult res2 = ed.Drag(jigger);
                        // Only an accepted drag keeps the table; Escape or any other status aborts
                        // tr, which removes the table entities and everything the ObjectManager
                        // created in this transaction.
                        if (res2.Status == PromptStatus.OK)
                            tr.Commit();
                        else
                            tr.Abort();
                    }
                }
            }

            // Written whether or not a table was placed; every command writes this same marker at
            // its normal end.
            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Deletes the whole table that a picked entity belongs to. Any entity can be picked;
        /// Table.GetTableId decides membership and gives null or empty for entities outside a
        /// table.
        /// </summary>
        public static void DeleteTable(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (doc.LockDocument())
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;

                    TransactionData data = TransactionData.Create(doc, tr);

                    PromptEntityOptions prOpt = new PromptEntityOptions("Select any entity of table:");
                    prOpt.SetRejectMessage("Not an entity");
                    PromptEntityResult eres = ed.GetEntity(prOpt);

                    if (eres.Status == PromptStatus.OK)
                    {
                        Entity ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                        string tableId = Table.GetTableId(data, ent);

                        if (!string.IsNullOrEmpty(tableId))
                        {
                            Table table = data.ObjectManager.LoadExistingTable(tableId);

                            // The deletion is kept only by the Commit that follows; when the pick
                            // is cancelled or belongs to no table, tr is disposed without commit
                            // and the drawing is unchanged.
                            table.Delete();
                            tr.Commit();
                        }
                        else
                            ed.WriteMessage($"Unable to find table for selected Entity.\nCanceled");
                    }
                }
            }

            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Writes the table of a picked entity to CSV through ExportTableCSV.Start, which reports
        /// whether a file was saved. The transaction is never committed, so disposing tr leaves the
        /// drawing as it was.
        /// </summary>
        public static void ExportTable(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (doc.LockDocument())
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;

                    TransactionData data = TransactionData.Create(doc, tr);

                    PromptEntityOptions prOpt = new PromptEntityOptions("Select any entity of table:");
                    prOpt.SetRejectMessage("Not an entity");
                    PromptEntityResult eres = ed.GetEntity(prOpt);

                    if (eres.Status == PromptStatus.OK)
                    {
                        Entity ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                        string tableId = Table.GetTableId(data, ent);

                        if (!string.IsNullOrEmpty(tableId))
                        {
                            Table table = data.ObjectManager.LoadExistingTable(tableId);

                            bool saved = ExportTableCSV.Start(table);

                            if(saved)
                                ed.WriteMessage($"File saved.");
                            else
                                ed.WriteMessage($"File not saved!");
                        }
                        else
                            ed.WriteMessage($"Unable to find table for selected Entity.\nCanceled");
                    }
                }
            }

            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Add Attribute directly to Table of any entity of table
        /// </summary>
        public static void AddAreaToTable(Document doc)
        {
            // Works in two steps: first MText entities are selected and their areas gathered, then
            // any entity of the target table is picked, and that pick is asked again until a table
            // resolves or the user cancels.
            Database db = doc.Database;
            Editor ed = doc.Editor;
            TypedValue[] filList = new TypedValue[]
                   {
                        new TypedValue((int)DxfCode.Start, "MText")
                   };
            SelectionFilter filter = new SelectionFilter(filList);
            ed.WriteMessage($"Select MText of existing attribute:");
            // This selection runs before the document lock and the transaction exist; its result
            // is inspected only inside them.
            PromptSelectionResult res = App.DocumentManager.MdiActiveDocument.Editor.GetSelection(filter);

            using (doc.LockDocument())
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;

                    TransactionData data = TransactionData.Create(doc, tr);

                    HashSet<Data.Area> areas = new HashSet<Data.Area>();
                    if (res.Status == PromptStatus.OK)
                    {
                        ObjectId[] areaIds = res.Value.GetObjectIds();
                        foreach (ObjectId id in areaIds)
                        {
                            Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                            Data.Area area = data.ObjectManager.Load(ent, false);

                            if (area == null)
                                continue;

                            // Duplicate areas are dropped by the set's equality, so each area's
                            // attribute is added once.
                            if (areas.Contains(area))
                                continue;

                            areas.Add(area);
                        }
                    }
                    else
                    {
                        // Returning here disposes tr without Commit, so nothing is written.
                        ed.WriteMessage("\n:");
                        return;
                    }

                    Data.Table table;

                    // Loops until a pick resolves to a loaded table (break) or the prompt is not
                    // OK (return); picks outside a table, or ids that LoadExistingTable cannot
                    // load, print a message and ask again.
                    while (true)
                    {
                        PromptEntityOptions prOpt = new PromptEntityOptions("Select any entity of table:");
                        prOpt.SetRejectMessage("Not an entity");
                        PromptEntityResult eres = ed.GetEntity(prOpt);

                        if (eres.Status == PromptStatus.OK)
                        {
                            Entity ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                            string tableId = Table.GetTableId(data, ent);

                            if (!string.IsNullOrEmpty(tableId))
                            {
                                table = data.ObjectManager.LoadExistingTable(tableId);

                                // break is the only way out of the loop with table assigned, which
                                // is why table can be used after the loop.
                                if (table != null)
                                    break;

                                ed.WriteMessage($"Selected entity does not belong to table!\n Select new entity:");
                            }
                            else
                                ed.WriteMessage($"Unable to find table for selected Entity!\n Select new entity:");
                        }
                        else
                        {
                            ed.WriteMessage("\n:");
                            return;
                        }
                    }

                    // Every gathered attribute is added to the one chosen table inside tr, so the
                    // Commit below keeps them all, while an exception before it keeps none.
                    foreach (Data.Area area in areas)
                        table.AddAttribute(area.Attribute, true);

                    tr.Commit();
                }
            }

            ed.WriteMessage("\n:");
        }

        public static void RemoveAreaFromTable(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            using (doc.LockDocument())
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                        OpenMode.ForWrite) as BlockTableRecord;

                    TransactionData data = TransactionData.Create(doc, tr);

                    PromptEntityOptions prOpt = new PromptEntityOptions("Flächentext in Tabelle wählen:");
                    prOpt.SetRejectMessage("Not MText Entity");
                    // The true flag makes the class an exact match, so the picked entity must be
                    // exactly an MText.
                    prOpt.AddAllowedClass(typeof(MText), true);
                    PromptEntityResult eres = ed.GetEntity(prOpt);

                    if (eres.Status == PromptStatus.OK)
                    {
                        Entity ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                        string tableId = Table.GetTableId(data, ent);

                        if (!string.IsNullOrEmpty(tableId))
                        {
                            Table table = data.ObjectManager.LoadExistingTable(tableId);
                            // GetAttributeId maps the picked table text to its attribute text in
                            // the drawing; ObjectId.Null means the pick is not one of the table's
                            // attribute texts, and the method then ends without a commit or a
                            // message.
                            var attrId = table.GetAttributeId(ent as MText);

                            if (attrId != ObjectId.Null)
                            {
                                var e = tr.GetObject(attrId, OpenMode.ForWrite) as MText;
                                // The attribute text is loaded back to its area so that the table
                                // receives the area's Attribute object to remove.
                                var area = data.ObjectManager.Load(e, false);
                                table.RemoveAttribute(area.Attribute);

                                tr.Commit();
                            }


                        }
                        else
                            ed.WriteMessage($"Unable to find table for selected MText.");
                    }
                }
            }

            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Picks an attribute text inside a table, then zooms to and selects both the area's
        /// entities and the attribute's entities in the drawing.
        /// </summary>
        public static void AreaToSelection(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // Filled inside the transaction and used after it, so the selection is set only once
            // tr has been committed and disposed.
            List<ObjectId> idsForSelection = null;
            // The finally raises CommandFinished on every exit, including exceptions.
            try
            {
                using (doc.LockDocument())
                {
                    using (Transaction tr = doc.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                            OpenMode.ForWrite) as BlockTableRecord;

                        TransactionData data = TransactionData.Create(doc, tr);

                        PromptEntityOptions prOpt = new PromptEntityOptions("Flächentext in Tabelle wählen:");
                        prOpt.SetRejectMessage("Not MText entity");
                        prOpt.AddAllowedClass(typeof(MText), true);
                        PromptEntityResult eres = ed.GetEntity(prOpt);

                        if (eres.Status == PromptStatus.OK)
                        {
                            Entity ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                            string tableId = Table.GetTableId(data, ent);

                            if (!string.IsNullOrEmpty(tableId))
                            {
                                Table table = data.ObjectManager.LoadExistingTable(tableId);
                                // This uses the same lookup as RemoveAreaFromTable; ObjectId.Null
                                // leaves idsForSelection null, so nothing is zoomed or selected.
                                var attrId = table.GetAttributeId(ent as MText);

                                if (attrId != ObjectId.Null)
                                {
                                    var ent2 = tr.GetObject(attrId, OpenMode.ForWrite) as MText;
                                    var area = data.ObjectManager.Load(ent2, false);
                                    List<Entity> entities = new List<Entity>();
                                    // The area's entities come first and the attribute's follow,
                                    // so the zoom covers both the area and its text.
                                    entities.AddRange(area.GetAllEntities());
                                    entities.AddRange(area.Attribute.GetAllEntities().ToArray());
                                    // Ids are taken while the entities are still open in tr,
                                    // because only the ids are needed after the transaction ends.
                                    idsForSelection = entities.Select(x => x.ObjectId).ToList();
                                    CADZoomHelper.ZoomToEntities(ed, entities, 5);
                                    tr.Commit();
                                }
                            }
                            else
                                ed.WriteMessage($"Unable to find table for selected MText.");
                        }
                    }

                    // Null when any step failed, and in that case the current selection stays
                    // untouched.
                    if (idsForSelection != null)
                    {
                        SelectEntities(idsForSelection);
                    }
                }
            }
            finally
            {
                OnCommandFinished(doc);
            }
            // Runs only when no exception escaped; by then the event has already fired.
            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Selects every attribute of a picked table together with each attribute's area entities,
        /// and zooms to them.
        /// </summary>
        public static void AllAreasToSelection(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            try
            {
                List<ObjectId> idsForSelection = null;
                using (doc.LockDocument())
                {
                    using (Transaction tr = doc.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                            OpenMode.ForWrite) as BlockTableRecord;

                        TransactionData data = TransactionData.Create(doc, tr);

                        Data.Table table = null;

                        PromptEntityOptions prOpt = new PromptEntityOptions("Select any entity of table:");
                        prOpt.SetRejectMessage("Not an entity");
                        PromptEntityResult eres = ed.GetEntity(prOpt);

                        if (eres.Status == PromptStatus.OK)
                        {
                            var ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                            var tableId = Table.GetTableId(data, ent);

                            if (!string.IsNullOrEmpty(tableId))
                            {
                                table = data.ObjectManager.LoadExistingTable(tableId);
                            }
                        }
                        else
                        {
                            // Reached when the pick prompt is not OK; the return still passes
                            // through the finally, so CommandFinished fires, but the closing
                            // marker is not written.
                            ed.WriteMessage("Unable to find table for selected Entity! \n");
                            return;
                        }

                        if (table != null)
                        {
                            // Each attribute's own entities are followed by its area's entities in
                            // one array; for example, attributes with 2 and 3 entities whose areas
                            // have 1 and 2 give 2+1+3+2 = 8 entities.
                            var allEntities = table.Attributes
                                .SelectMany(x =>
                                {
                                    var items = x.GetAllEntities().Concat(x.Area.GetAllEntities()).ToArray();
                                    return items;
                                })
                                .ToArray();

                            // A table without attributes yields an empty array: there is no zoom
                            // and idsForSelection stays null, although tr still commits.
                            if (allEntities.Any())
                            {
                                idsForSelection = allEntities.Select(x => x.ObjectId).ToList();
                                CADZoomHelper.ZoomToEntities(ed, allEntities, 5);
                            }
                            tr.Commit();
                        }
                        else
                            ed.WriteMessage($"Selected entity does not belong to table!");
                    }

                    // The selection is applied after tr is disposed but while the document is
                    // still locked.
                    if (idsForSelection != null) SelectEntities(idsForSelection);
                }
            }
            finally
            {
                OnCommandFinished(doc);
            }
            ed.WriteMessage("\n:");
        }


        /// <summary>
        /// Does a reverse lookup, from a picked area entity to the boundaries of all tables that
        /// list its attribute.
        /// </summary>
        public static void AreaTablesToSelection(Document doc)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;

            try
            {
                List<ObjectId> idsForSelection = null;
                using (doc.LockDocument())
                {
                    using (Transaction tr = doc.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        TransactionData data = TransactionData.Create(doc, tr);

                        Data.Area area = null;

                        PromptEntityOptions prOpt = new PromptEntityOptions("Flächenobjekt wählen:");
                        prOpt.SetRejectMessage("Not an entity");
                        PromptEntityResult eres = ed.GetEntity(prOpt);

                        if (eres.Status == PromptStatus.OK)
                        {
                            var ent = tr.GetObject(eres.ObjectId, OpenMode.ForWrite) as Entity;
                            // Load returns null when the pick is not part of an area; that case
                            // prints the message below and commits nothing.
                            area = data.ObjectManager.Load(ent, false);
                        }
                        else
                        {
                            ed.WriteMessage("Canceled! \n");
                            return;
                        }

                        if (area != null)
                        {
                            // Each table contributes only its Boundary entity; an attribute listed
                            // in no table gives an empty array and no selection.
                            var allEntities = area.Attribute.Tables.Select(x => x.Boundary).ToArray();

                            if (allEntities.Any())
                            {
                                idsForSelection = allEntities.Select(x => x.ObjectId).ToList();
                                CADZoomHelper.ZoomToEntities(ed, allEntities, 5);
                            }

                            tr.Commit();
                        }
                        else
                            ed.WriteMessage($"Selected entity does is not area or attribute!");
                    }

                    if (idsForSelection != null) SelectEntities(idsForSelection);
                }
            }
            finally
            {
                OnCommandFinished(doc);
            }
            ed.WriteMessage("\n:");
        }

        /// <summary>
        /// Draws a new area of the given linetype. Input runs in two modes kept in
        /// polylineSelected: point mode collects picked points and draws a temporary Line per
        /// segment, while polyline mode copies the vertices of a picked polyline. Enter ends input
        /// and Escape ends the command. The vertices become a new Polyline turned into an Area,
        /// whose attribute is dragged and then edited in the prefix dialog.
        /// </summary>
        public static void LinetypeDataSelected(Document doc, SingleLinetypeData data)
        {
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // Started before the try so that the finally can always call Finish; its CurrentPoint
            // is read twice below as the attribute's alignment point.
            PointMonitor pointMonitor = PointMonitor.Start(ed);

            try
            {
                using (doc.LockDocument())
                {
                    // points holds the collected vertices and p0 the last picked point, which is
                    // the base for the dashed rubber line; _usedIdsDuringEntry holds the preview
                    // lines, one per segment in drawing order, so the last id belongs to the last
                    // segment.
                    List<Point3d> points = new List<Point3d>();
                    Point3d? p0 = null;
                    List<ObjectId> _usedIdsDuringEntry = new List<ObjectId>();
                    bool polylineSelected = false;
                    // Set on Escape or when fewer than two points remain; it makes the method
                    // return after the preview lines are erased.
                    bool closeEditing = false;
                    while (true)
                    {
                        if (!polylineSelected) //Enter new Points
                        {
                            PromptPointOptions prOpt = new PromptPointOptions("Punkt wählen");
                            prOpt.Keywords.Add("Polylinie");
                            prOpt.Keywords.Add("Zurück");
                            // AllowNone lets Enter end point entry, which is reported as
                            // PromptStatus.None.
                            prOpt.AllowNone = true;

                            // From the second point on, the prompt shows a dashed line from the
                            // previous point.
                            if (p0 != null)
                            {
                                prOpt.UseBasePoint = true;
                                prOpt.UseDashedLine = true;
                                prOpt.BasePoint = p0.Value;
                            }

                            PromptPointResult pr = ed.GetPoint(prOpt);
                            if (pr.Status == PromptStatus.OK)
                            {
                                // A segment line is drawn only from the second point on, since the
                                // first point has nothing to connect to; each line is committed at
                                // once so it stays visible during the next prompt.
                                if (p0 != null)
                                {
                                    using (Transaction tr = db.TransactionManager.StartTransaction())
                                    {
                                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                            OpenMode.ForWrite) as BlockTableRecord;

                                        var line = new Line();
                                        btr.AppendEntityCurrentLayer(line);
                                        tr.AddNewlyCreatedDBObject(line, true);
                                        line.StartPoint = (Point3d)p0;
                                        line.EndPoint = pr.Value;
                                        // Preview lines take the pattern color of the linetype,
                                        // the same color the final polyline gets.
                                        line.Color = Color.FromColor(data.LinetypeType.PatternColor.ToColor());
                                        _usedIdsDuringEntry.Add(line.ObjectId);

                                        tr.Commit();
                                    }
                                    ed.Regen();
                                }
                                points.Add(pr.Value);
                                p0 = pr.Value;
                                continue;
                            }
                            else if (pr.Status == PromptStatus.Keyword)
                            {
                                // Keywords are compared lower-cased, so the match does not depend
                                // on how the keyword was typed.
                                var result = pr.StringResult.ToLower();
                                if (result == "polylinie")
                                {
                                    // Switching to polyline mode discards all points and preview
                                    // lines entered so far; the picked polyline's vertices replace
                                    // them.
                                    points.Clear();
                                    p0 = null;

                                    using (Transaction tr = db.TransactionManager.StartTransaction())
                                    {
                                        foreach (var id in _usedIdsDuringEntry)
                                        {
                                            Entity entity = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                                            entity.Erase();
                                        }
                                        tr.Commit();
                                    }
                                    _usedIdsDuringEntry.Clear();
                                    polylineSelected = true;
                                }
                                else if (result == "zurück")
                                {
                                    // Undo example: with points A, B, C and lines AB, BC, Zurück
                                    // leaves A, B, makes B the base point and erases BC; with only
                                    // A there is no line, so points and p0 are cleared and nothing
                                    // is erased.
                                    if (points.Count > 0)
                                    {
                                        if (points.Count == 1)
                                        {
                                            p0 = null;
                                            points.Clear();
                                        }
                                        else
                                        {
                                            points.RemoveAt(points.Count - 1);
                                            p0 = points[points.Count - 1];
                                        }

                                        // This guard is needed because a single point has no
                                        // preview line.
                                        if (_usedIdsDuringEntry.Count > 0)
                                        {
                                            using (Transaction tr = db.TransactionManager.StartTransaction())
                                            {
                                                var e = tr.GetObject(_usedIdsDuringEntry.Last(), OpenMode.ForWrite) as Entity;
                                                e.Erase();
                                                _usedIdsDuringEntry.RemoveAt(_usedIdsDuringEntry.Count - 1);
                                                tr.Commit();
                                            }
                                        }
                                    }

                                    ed.Regen();
                                }
                            }
                            else if (pr.Status == PromptStatus.None)
                                break;
                            else if (pr.Status == PromptStatus.Cancel)
                            {
                                // Escape leaves the loop with closeEditing set, so the points are
                                // discarded once the preview lines have been erased.
                                closeEditing = true;
                                break;
                            }
                        }
                        else //Select 2D or 3D polyline
                        {
                            // In polyline mode one pick supplies all vertices and ends the loop;
                            // Enter ends the loop without a pick, leaving points empty, and the
                            // Punkte keyword returns to point mode.
                            PromptEntityOptions prOpt = new PromptEntityOptions("2D oder 3D-Polylinie wählen:");
                            prOpt.Keywords.Add("Punkte");
                            prOpt.AllowNone = true;
                            prOpt.SetRejectMessage("Keine 2D/3D Polylinie gewählt!");
                            // The true flag makes each allowed class an exact match, so only these
                            // three polyline types are accepted.
                            prOpt.AddAllowedClass(typeof(Polyline), true);
                            prOpt.AddAllowedClass(typeof(Polyline2d), true);
                            prOpt.AddAllowedClass(typeof(Polyline3d), true);
                            PromptEntityResult res = ed.GetEntity(prOpt);
                            if (res.Status == PromptStatus.OK)
                            {
                                using (Transaction tr = db.TransactionManager.StartTransaction())
                                {
                                    var staEntity = tr.GetObject(res.ObjectId, OpenMode.ForRead) as Entity;
                                    // At most one of the three casts succeeds, so only one branch
                                    // below adds points.
                                    Polyline polyline = staEntity as Polyline;
                                    Polyline2d polyline2d = staEntity as Polyline2d;
                                    Polyline3d polyline3d = staEntity as Polyline3d;
                                    if (polyline != null)
                                    {
                                        Point3d firstP = new Point3d();
                                        // Lightweight polyline vertices are read in index order;
                                        // for a closed polyline the first vertex is appended
                                        // again, so 4 vertices give 5 points.
                                        for (int i = 0; i < polyline.NumberOfVertices; i++)
                                        {
                                            var p = polyline.GetPoint3dAt(i);
                                            if (i == 0)
                                                firstP = p;
                                            points.Add(p);
                                        }
                                        if (polyline.Closed)
                                            points.Add(firstP);
                                    }
                                    if (polyline2d != null)
                                    {
                                        Point3d firstP = new Point3d();
                                        bool first = false;
                                        foreach (ObjectId id in polyline2d)
                                        {
                                            var vertex2d = tr.GetObject(id, OpenMode.ForRead) as Vertex2d;
                                            // Vertices of a 2D polyline are iterated as object ids
                                            // and opened one by one, and Z is set to 0.
                                            var p = new Point3d(vertex2d.Position.X, vertex2d.Position.Y, 0);
                                            if (!first) 
                                            { 
                                                first = true; 
                                                firstP = p; 
                                            }
                                            points.Add(p);
                                        }
                                        if (polyline2d.Closed)
                                            points.Add(firstP);
                                    }
                                    // As in the other two branches, a closed 3D polyline gets its
                                    // first point appended again as the closing point.
                                    if (polyline3d != null)
                                    {
                                        Point3d firstP = new Point3d();
                                        bool first = false;
                                        foreach (ObjectId id in polyline3d)
                                        {
                                            PolylineVertex3d vertex3d = tr.GetObject(id, OpenMode.ForRead) as PolylineVertex3d;
                                            // Z is replaced with 0, so only X and Y of each 3D
                                            // vertex are kept.
                                            var p = new Point3d(vertex3d.Position.X, vertex3d.Position.Y, 0);
                                            if (!first)
                                            {
                                                first = true;
                                                firstP = p;
                                            }
                                            points.Add(p);
                                        }
                                        if (polyline3d.Closed)
                                            points.Add(firstP);
                                    }
                                }
                                // The transaction above only reads, so it is disposed without
                                // commit, and the collected points leave the loop here.
                                break;
                            }
                            else if (res.Status == PromptStatus.Keyword)
                            {
                                if (res.StringResult.ToLower() == "punkte")
                                {
                                    points.Clear();
                                    // Returns to point mode with an empty point list, so point
                                    // entry starts from scratch.
                                    polylineSelected = false;
                                }
                            }
                            else if (res.Status == PromptStatus.None)
                                break;
                            else if (res.Status == PromptStatus.Cancel)
                            {
                                closeEditing = true;
                                break;
                            }
                        }
                    }

                    // Preview lines are erased on every path out of the loop, Escape included,
                    // before the point count is checked.
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        foreach (var id in _usedIdsDuringEntry)
                        {
                            DBObject dBObject = tr.GetObject(id, OpenMode.ForWrite);
                            dBObject.Erase();
                        }
                        tr.Commit();
                    }


                    // Two vertices are the minimum for the new polyline; Enter right after the
                    // first point, or in polyline mode without a pick, ends the command here.
                    if (points.Count < 2)
                    {
                        ed.WriteMessage("Minimum 2 Verteces sind erforderlich!");
                        closeEditing = true;
                    }

                    if (closeEditing)
                    {
                        return;
                    }

                    // The cursor position from the monitor is used as the initial place of the
                    // attribute.
                    Point3d aP = pointMonitor.CurrentPoint; //Alignment point

                    ObjectId ent2dId;

                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        TransactionData tdata = TransactionData.Create(doc, tr);
                        // Vertices are added with bulge 0 and zero widths, so every segment is
                        // straight and only X and Y of each point are used.
                        Polyline polyline = new Polyline();
                        btr.AppendEntityCurrentLayer(polyline);
                        tr.AddNewlyCreatedDBObject(polyline, true);

                        ent2dId = polyline.ObjectId;
                        polyline.Color = Color.FromColor(data.LinetypeType.PatternColor.ToColor());

                        int idx = 0;

                        foreach (var p in points)
                        {
                            polyline.AddVertexAt(idx++, new Point2d(p.X, p.Y), 0, 0, 0);
                        }

                        // CreateNew turns the polyline into an Area carrying the given linetype
                        // data; committing here lets the following transactions load it again
                        // through ent2dId.
                        Area area = tdata.ObjectManager.CreateNew(polyline, data);

                        area.Attribute.Refresh(aP);
                        tr.Commit();
                    }

                    //Jigging
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        // A new TransactionData is created for this transaction, and the area is
                        // reloaded from the polyline id instead of reusing objects from the
                        // committed transaction.
                        TransactionData tdata = TransactionData.Create(doc, tr);
                        Polyline polyline = tr.GetObject(ent2dId, OpenMode.ForRead) as Polyline;
                        Area area = tdata.ObjectManager.Load(polyline, false);
                        var attribute = area.Attribute;
                        // The point is read again because the cursor may have moved since the area
                        // was created.
                        aP = pointMonitor.CurrentPoint;
                        attribute.Refresh(aP);
                        // Only the attribute's text and boundary are dragged; the area polyline
                        // stays where it was drawn.
                        IEnumerable<Entity> attributeEntities = new List<Entity>() { attribute.Text, attribute.Boundary };
                        var jigger = new EntityJigger(attributeEntities, aP, ed.CurrentUserCoordinateSystem);

                        PromptResult res2 = ed.Drag(jigger);

                        // The commit happens whatever the drag returns, so the area and its
                        // attribute are kept in either case.
                        tr.Commit();
                    }

                    //Form to select attribute and area or distance
                    using (var tr = db.TransactionManager.StartTransaction())
                    {
                        TransactionData tdata = TransactionData.Create(doc, tr);
                        Polyline polyline = tr.GetObject(ent2dId, OpenMode.ForRead) as Polyline;
                        Area area = tdata.ObjectManager.Load(polyline, false);
                        var attribute = area.Attribute;
                        // The dialog receives the reloaded attribute while this transaction is
                        // open, and the commit after it keeps changes made through it in this
                        // transaction.
                        PrefixDialogView.ShowDialog(attribute);

                        tr.Commit();
                    }
                }
            }
            finally
            {
                // Finish runs on every exit, including the early returns inside the lock.
                pointMonitor.Finish();
            }

            // Skipped by the early returns above, since they leave before reaching it.
            ed.WriteMessage("\n:");

        }



        #region Helper

        /// <summary>
        /// Replaces the implied selection of the active document's editor with the given ids; null
        /// leaves it unchanged.
        /// </summary>
        static void SelectEntities(IEnumerable<ObjectId> entities)
        {
            if (entities == null)
                return;

            // Uses the active document, not a passed one, so it acts on whichever document is
            // current when it is called.
            var editor = App.DocumentManager.MdiActiveDocument.Editor;

            // Clear the current selection first
            editor.SetImpliedSelection(new ObjectId[0]); // empty the selection, for safety

            // Select the entities
            ObjectId[] objectIdsToSelect = entities.ToArray();
            editor.SetImpliedSelection(objectIdsToSelect);
            PromptSelectionResult promptSelRes = editor.SelectImplied();
        }

        #endregion
    }
}
