/*
 * Connects inventory pipe and shaft adapters to entities in the active drawing. The user picks an
 * entity at the command line, and the entity's points are copied into the adapter. The entity is
 * then registered with a CadObjectObserver, so later edits to it flow back through
 * Observer_ObjectModified and raise PipeUpdated or ShaftUpdated. The document stays locked from
 * construction until Dispose, and the finalizer releases the lock if Dispose was never called.
 */
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Bricscad.DatabaseServices;
using SewageUtilities;
using Teigha.Geometry;
using CadPlugin.Inventories.GeometryAssignment.Data;
using CadPlugin.Common;
using DocumentLock = Bricscad.ApplicationServices.DocumentLock;
using Point3d = MyUtilities.Geometry.Point3d;

namespace CadPlugin.Inventories.GeometryAssignment
{
    /// <summary>
    /// Управляет всем, что связано с устройствами CAD
    /// </summary>
    public class CadManager : IDisposable
    {
        public readonly Document document;
        private readonly CadObjectObserver observer;
        public event Action<ShaftAdapter> ShaftUpdated;
        public event Action<PipeAdapter> PipeUpdated;
        private List<ObjectId> lastSelectedObjects = null; //прошлый выбранный объект, нужно очищать когда начинается новый выбор
        /// <summary>
        /// Observer_ObjectModified checks this flag before raising PipeUpdated or ShaftUpdated.
        /// ReversePipePoints clears it while it rewrites an entity, so that the caller gets one
        /// event at the end instead of one from the modification handler.
        /// </summary>
        private bool RaiseObjectUpdatedEvent = true;
        public CadManager() : this(Application.DocumentManager.MdiActiveDocument)
        { }


        /// <summary>
        /// Taken in the constructor and held for the whole lifetime of the manager. Dispose or the
        /// finalizer sets it back to null, so the lock is released at most once.
        /// </summary>
        private DocumentLock currentDocumentLock = null;
        public CadManager(Document doc)
        {
            document = doc;
            // The observer subscribes to the database's modification events at this point. Its
            // ObjectModified is wired to the handler before any entity is registered.
            observer = new CadObjectObserver(doc);
            observer.ObjectModified += Observer_ObjectModified;
            currentDocumentLock = document.LockDocument();

        }

        /// <summary>
        /// Снимает выделение объекта с прошлого выбора
        /// </summary>
        public void UnselectCurrentObject()
        {
            if (lastSelectedObjects != null)
            {
                // After resetting the list to null, a second call does nothing until a new
                // selection is stored.
                SetObjectSelectedState(lastSelectedObjects, false);
                lastSelectedObjects = null;
            }
        }
        /// <summary>
        /// Выделяет объекты или снимает с них выделение
        /// </summary>
        private void SetObjectSelectedState(IEnumerable<ObjectId> oids, bool selected)
        {
            // All entities are highlighted or unhighlighted in one transaction. They are opened
            // for write and committed together. Null ids are skipped.
            using (var tr = document.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId oid in oids)
                {
                    if (oid.IsNull) continue;
                    var ent = tr.GetObject(oid, OpenMode.ForWrite) as Entity;
                    if (selected) ent.Highlight(); else ent.Unhighlight();
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Prompts the user to pick a text entity and returns its string. It returns null when the
        /// prompt is cancelled or fails.
        /// </summary>
        public string GetTextString()
        {

            string str = null;
            Editor ed = document.Editor;
            var opts = new PromptEntityOptions("Select Text");
            opts.SetRejectMessage("Object is not text!");
            // exactMatch restricts picking to exactly MText and DBText, not types derived from
            // them.
            opts.AddAllowedClass(typeof(MText), exactMatch: true);
            opts.AddAllowedClass(typeof(DBText), exactMatch: true);
            PromptEntityResult std = ed.GetEntity(opts);
            if (std.Status == PromptStatus.OK)
            {
                using (var tr = document.Database.TransactionManager.StartTransaction())
                {
                    var ent = tr.GetObject(std.ObjectId, OpenMode.ForRead) as Entity;
                    MText mtext = ent as MText;
                    DBText dbtext = ent as DBText;
                    // MText exposes its string through Contents, while single-line DBText uses
                    // TextString.
                    if (mtext != null) str = mtext.Contents;
                    if (dbtext != null) str = dbtext.TextString;
                }
            }

            // Ends the prompt line, so later editor output starts on a new line whatever the
            // prompt result was.
            ed.WriteMessage("\n");
            return str;
        }
        /// <summary>
        /// Lets the user pick a Circle or BlockReference as the shaft and stores its location in
        /// the adapter. A circle gives its center and a block gives its insertion position. Returns
        /// true only for an OK prompt with a non-null id.
        /// </summary>
        public bool AssignShaftEntity(ShaftAdapter shaft)
        {
            Editor ed = document.Editor;
            var opts = new PromptEntityOptions("Select Shaft:");
            opts.SetRejectMessage("Object can be: BlockReference, Circle!");
            opts.AddAllowedClass(typeof(BlockReference), exactMatch: true);
            opts.AddAllowedClass(typeof(Circle), exactMatch: true);
            PromptEntityResult std = ed.GetEntity(opts);

            // The branch is keyed on the id rather than the status. A cancelled prompt leaves the
            // id null and changes nothing.
            if (!std.ObjectId.IsNull)
            {
                var geometries = new List<Point3d>();
                Point3d point = new Point3d();
                using (var tr = document.Database.TransactionManager.StartTransaction())
                {
                    var data = new TransactionData(document, tr);
                    var ent = tr.GetObject(std.ObjectId, OpenMode.ForRead) as Entity;
                    Circle c = ent as Circle;
                    BlockReference b = ent as BlockReference;
                    if (c != null)
                    {
                        point = CADGraphicsConverter.FromCADPoint(c.Center);
                    }
                    if (b != null)
                    {
                        point = CADGraphicsConverter.FromCADPoint(b.Position);
                    }
                }
                // The observer is re-pointed in three steps. The link to the previously assigned
                // entity is dropped before the adapter takes the new id, and the new id is
                // registered afterwards. This way edits to the old entity no longer update this
                // shaft.
                observer.Remove(shaft.AssociatedCadEntity);
                shaft.AssignCadEntity(std.ObjectId, point);
                observer.Add(std.ObjectId, shaft);
            }
            ed.WriteMessage("\n");
            return (std.Status == PromptStatus.OK && !std.ObjectId.IsNull);
        }
        /// <summary>
        /// Lets the user pick a line or polyline as the pipe and copies its points into the
        /// adapter. The observer is re-pointed from the old entity to the new one. Returns true
        /// only for an OK prompt with a non-null id.
        /// </summary>
        public bool AssignPipeEntity(PipeAdapter pipe)
        {
            Editor ed = document.Editor;
            var opts = new PromptEntityOptions("Select Pipe:");
            opts.SetRejectMessage("Object can be: Line, Polyline, Polyline3d!");
            opts.AddAllowedClass(typeof(Line), exactMatch: true);
            opts.AddAllowedClass(typeof(Polyline), exactMatch: true);
            opts.AddAllowedClass(typeof(Polyline2d), exactMatch: true);
            opts.AddAllowedClass(typeof(Polyline3d), exactMatch: true);
            PromptEntityResult std = ed.GetEntity(opts);

            if (!std.ObjectId.IsNull)
            {
                var geometries = new List<Point3d>();
                using (var tr = document.Database.TransactionManager.StartTransaction())
                {
                    var ent = tr.GetObject(std.ObjectId, OpenMode.ForRead) as Entity;
                    Line l = ent as Line;
                    if (l != null)
                    {
                        // A Line contributes exactly its two endpoints, in start-to-end order.
                        geometries.Add(CADGraphicsConverter.FromCADPoint(l.StartPoint));
                        geometries.Add(CADGraphicsConverter.FromCADPoint(l.EndPoint));
                    }
                    else
                    {
                        // Polyline types take all their vertices from GetPoints. A null result
                        // leaves the geometry list empty.
                        var coords = ent.GetPoints(tr);
                        var converted = coords?.Select((x) => CADGraphicsConverter.FromCADPoint(x));
                        if (converted != null) geometries.AddRange(converted.ToArray());
                    }

                }                
                observer.Remove(pipe.AssociatedCadEntity);
                pipe.AssignGeometry(geometries, std.ObjectId);
                observer.Add(std.ObjectId, pipe);                
            }
            ed.WriteMessage("\n");
            var res = (std.Status == PromptStatus.OK && !std.ObjectId.IsNull);
            return res;
        }

        /// <summary>
        /// Reverses the vertex order of the pipe's entity in the drawing and copies the reversed
        /// points back into the adapter. It then raises PipeUpdated once. Throws when the adapter
        /// has no entity assigned.
        /// </summary>
        public void ReversePipePoints(PipeAdapter pa)
        {
            if (pa.AssociatedCadEntity.IsNull) throw new ArgumentNullException("Reverse pipe points: entity is null!");
            try
            {
                List<Teigha.Geometry.Point3d> coords = null;
                // Event raising is switched off before the entity is changed. The finally block
                // switches it back on even if opening or reversing throws.
                RaiseObjectUpdatedEvent = false;
                using (var tr = document.Database.TransactionManager.StartTransaction())
                {
                    var ent = tr.GetObject(pa.AssociatedCadEntity, OpenMode.ForWrite) as Entity;
                    ent.ReversePoints(tr);
                    if (ent is Line)
                    {
                        var l = (Line)ent;
                        coords = new List<Teigha.Geometry.Point3d>() { l.StartPoint, l.EndPoint };
                    }
                    else
                    {
                        coords = ent.GetPoints(tr);
                    }

                    tr.Commit();
                }
                // Runs after the commit. Any start/end-only geometry that the modification handler
                // assigned during the rewrite is then replaced by the full reversed vertex list.
                if (coords != null) pa.AssignGeometry(coords.Select(x => CADGraphicsConverter.FromCADPoint(x)).ToList(), pa.AssociatedCadEntity);
            }
            finally
            {
                RaiseObjectUpdatedEvent = true;
            }
            PipeUpdated?.Invoke(pa);
        }

        /// <summary>
        /// Links the entity id to the adapter, so later edits to that entity update the adapter. A
        /// second call with the same id replaces the adapter linked to it.
        /// </summary>
        public void AddAutomaticModifying(IAdapter adapter, ObjectId id)
        {
            observer.Add(id, adapter);
        }
        public void RemoveAutomaticModifying(IAdapter adapter)
        {
            observer.Remove(adapter);
        }

        /// <summary>
        /// Called by the observer with the modified entity and the adapter linked to it; any other
        /// adapter type is ignored. Pipes are always given just two points, the first and last
        /// vertex, even when the entity has more. Shafts get their center from a block position or
        /// circle center. Entity types not handled here leave the adapter unchanged.
        /// </summary>
        private void Observer_ObjectModified(DBObject arg1, object arg2)
        {

            var pipeadapter = arg2 as PipeAdapter;
            var shaftadapter = arg2 as ShaftAdapter;
            if (pipeadapter == null && shaftadapter == null) return;

            var geometries = new List<Point3d>();
            if (pipeadapter != null)
            {
                Line l = arg1 as Line;
                Polyline pl = arg1 as Polyline;
                Polyline2d pl2d = arg1 as Polyline2d;
                Polyline3d pl3d = arg1 as Polyline3d;
                MyUtilities.Geometry.Point3d lstart = new MyUtilities.Geometry.Point3d();
                MyUtilities.Geometry.Point3d lend = new MyUtilities.Geometry.Point3d();
                if (l != null)
                {
                    lstart = CADGraphicsConverter.FromCADPoint(l.StartPoint);
                    lend = CADGraphicsConverter.FromCADPoint(l.EndPoint);
                }
                else if (pl != null)
                {
                    lstart = CADGraphicsConverter.FromCADPoint(pl.GetPoint3dAt(0));
                    lend = CADGraphicsConverter.FromCADPoint(pl.GetPoint3dAt(pl.NumberOfVertices - 1));
                }
                else if (pl2d != null)
                {
                    lstart = CADGraphicsConverter.FromCADPoint(pl2d.GetPointAtParameter(0));
                    int points = 0;
                    // The vertex count is found by enumerating the vertices. The last vertex is at
                    // index count - 1, so four vertices give an end point at parameter 3.
                    foreach (var item in pl2d) points++;
                    lend = CADGraphicsConverter.FromCADPoint(pl2d.GetPointAtParameter(points - 1));
                }
                else if (pl3d != null)
                {
                    lstart = CADGraphicsConverter.FromCADPoint(pl3d.GetPointAtParameter(0));
                    int points = 0;
                    foreach (var item in pl3d) points++;
                    lend = CADGraphicsConverter.FromCADPoint(pl3d.GetPointAtParameter(points - 1));
                }
                else return;
                geometries.Add(lstart);
                geometries.Add(lend);
                pipeadapter.AssignGeometry(new List<MyUtilities.Geometry.Point3d>() { lstart, lend }, arg1.ObjectId);                
                if (RaiseObjectUpdatedEvent) PipeUpdated?.Invoke(pipeadapter);
            }
            else
            {
                BlockReference b = arg1 as BlockReference;
                Circle c = arg1 as Circle;
                MyUtilities.Geometry.Point3d center = new MyUtilities.Geometry.Point3d();
                if (b != null)
                {
                    center = CADGraphicsConverter.FromCADPoint(b.Position);
                }
                else if (c != null)
                {
                    center = CADGraphicsConverter.FromCADPoint(c.Center);
                }
                else return;
                shaftadapter.CenterBottom = center;
                if (RaiseObjectUpdatedEvent) ShaftUpdated?.Invoke(shaftadapter);
            }

        }

        /// <summary>
        /// Releases the document lock and detaches the observer from the database, so no further
        /// modification events reach the adapters.
        /// </summary>
        public void Dispose()
        {

            if (currentDocumentLock != null)
            {
                currentDocumentLock.Dispose();
                currentDocumentLock = null;
            }

            observer.Dispose();
        }

        ~CadManager()
        {
            if (currentDocumentLock != null)
            {
                // In debug builds this reports a manager that was never disposed. The lock is
                // still released afterwards.
                Debug.Fail("Document lock was not Disposed!");
                currentDocumentLock.Dispose();
                currentDocumentLock = null;
            }
        }
    }
}
