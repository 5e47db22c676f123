/*
 * Creates and tracks the CAD entities that show a pipe and its shafts, both as temporary preview
 * geometry and as the final drawing. An EntitiesManager instance is bound to one transaction and
 * one database. InitializeJig builds a preview line and shaft circles at the start point, Update
 * passes recalculated data to the registered callbacks, and Finish erases what the instance
 * tracks. The static DrawEntities works on its own: it adds layers, shaft markers and a
 * double-line pipe outline to model space and returns them to the caller.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.PipeEntitiesJigs;
using CadPlugin.Sewage.Create.Settings;
using MyLog;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = Bricscad.ApplicationServices.Application;

namespace CadPlugin.Sewage.Create
{
    class EntitiesManager
    {
        /// <summary>
        /// Holds the pipe and shaft input captured at construction; InitializeJig reads the shaft
        /// radii from it.
        /// </summary>
        private IPipeShaftData data;

        public Transaction Transaction { get; private set; }
        public Database Db { get; private set; }

        /// <summary>
        /// Extra preview entities that Finish erases along with the line and the shaft circles;
        /// InitializeJig empties this list.
        /// </summary>
        public IList<Entity> jiggingEntities = new List<Entity>();
        /// <summary>
        /// Callbacks that Update runs in the order they were registered; Finish clears them.
        /// </summary>
        private List<Action<CalculatedData>> updateActions = new List<Action<CalculatedData>>();

        internal EntitiesManager(IPipeShaftData data, Transaction tr, Database db)
        {
            this.data = data;
            Transaction = tr;
            Db = db;
        }

        /// <summary>
        /// The preview line stays null until InitializeJig runs, so calling Finish first throws a
        /// NullReferenceException.
        /// </summary>
        public Line Line;

        /// <summary>
        /// Each preview circle stays null when the matching shaft is absent from data, and Finish
        /// checks for that before erasing.
        /// </summary>
        public Circle StartShaft;
        public Circle EndShaft;

        internal void InitializeJig(BlockTableRecord modelSpace, Teigha.Geometry.Point3d start)
        {
            // The line starts with zero length at the start point and is added to the instance's
            // transaction.
            var pline = new Line(start, start);
            modelSpace.AppendEntityCurrentLayer(pline);
            Transaction.AddNewlyCreatedDBObject(pline, true);

            Line = pline;
            if (data.StartShaft != null)
            {
                // This overload's result is opened for write through the transaction, while the
                // overload used for the end shaft returns the Circle directly.
                var startShaft = CADCircleHelper.CreateCircle(Db, start, data.StartShaft.Radius);
                StartShaft = Transaction.GetObject(startShaft, OpenMode.ForWrite) as Circle;
            }
            if (data.EndShaft != null)
            {
                EndShaft = CADCircleHelper.CreateCircle(Transaction, modelSpace, start, data.EndShaft.Radius);
            }
            jiggingEntities.Clear();
        }
        /// <summary>
        /// The parameter hides the data field, so callbacks receive the new calculated values
        /// rather than the stored input.
        /// </summary>
        internal void Update(CalculatedData data)
        {
            foreach (var action in updateActions)
                action(data);
        }
        internal void Finish()
        {
            Line.Erase();
            if (StartShaft != null)
                StartShaft.Erase();
            if (EndShaft != null)
                EndShaft.Erase();
            foreach (var entity in jiggingEntities)
                entity.Erase();
            updateActions.Clear();
        }

        internal static List<Entity> DrawEntities(Database db, Transaction tr, BlockTableRecord modelSpace, IPipeShaftData data)
        {
            // Layers are created first so that every Layer assignment below names a layer that
            // exists.
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftCoverLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftTerrainLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftPipeInLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftPipeOutLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftBottomLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.ShaftLabelLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.Pipe3dPolyLayer);
            CADLayerHelper.AddLayerIfDoesntExist(db, CreatePipe.Pipe3dDoubleLineLayer);

            var entities = new List<Entity>();

            // Without shafts the outline runs between the raw start and end points; each shaft
            // that is present replaces its end with the pipe's own start or end point.
            var pipeStart = data.StartPoint.ToCADPoint();
            var pipeEnd = data.EndPoint.ToCADPoint();

            if (data.StartShaft != null)
            {
                pipeStart = data.Pipe.StartPoint.ToCADPoint();

                // Start shaft markers are a circle at the pipe-out centre, a point at terrain
                // height over the shaft centre, a circle at the bottom height, and a 0.1-radius
                // circle at the pipe start.
                var startShaft = CADCircleHelper.CreateCircle(tr, modelSpace, data.StartShaft.CenterPipeOutPoint.ToCADPoint(), data.StartShaft.Radius);
                startShaft.Layer = CreatePipe.ShaftPipeOutLayer;
                entities.Add(startShaft);

                var startShaftTerrainPointOriginPoint = new Teigha.Geometry.Point3d(data.StartShaft.Center.X, data.StartShaft.Center.Y, data.StartShaft.TerrainHeight);
                var cadPoint = new DBPoint(startShaftTerrainPointOriginPoint);
                // The point is appended on the current layer and then moved to the terrain layer.
                modelSpace.AppendEntityCurrentLayer(cadPoint);
                tr.AddNewlyCreatedDBObject(cadPoint, true);
                cadPoint.Layer = CreatePipe.ShaftTerrainLayer;
                entities.Add(cadPoint);

                var bottomPoint = new Teigha.Geometry.Point3d(data.StartShaft.Center.X, data.StartShaft.Center.Y, data.StartShaft.BottomHeight);
                var bottomShaft = CADCircleHelper.CreateCircle(tr, modelSpace, bottomPoint, data.StartShaft.Radius);
                bottomShaft.Layer = CreatePipe.ShaftBottomLayer;
                entities.Add(bottomShaft);

                var pipeOutCircle = new Teigha.Geometry.Point3d(pipeStart.X, pipeStart.Y, pipeStart.Z);
                var startShaftPointOutPoint = CADCircleHelper.CreateCircle(tr, modelSpace, pipeOutCircle, 0.1);
                startShaftPointOutPoint.Layer = CreatePipe.ShaftPipeOutLayer;
                entities.Add(startShaftPointOutPoint);



            }
            if (data.EndShaft != null)
            {
                pipeEnd = data.Pipe.EndPoint.ToCADPoint();

                // The end shaft gets the same set of markers on the pipe-in side, plus a cover
                // marker.
                var endShaft = CADCircleHelper.CreateCircle(tr, modelSpace, data.EndShaft.CenterPipeInPoint.ToCADPoint(), data.EndShaft.Radius);
                endShaft.Layer = CreatePipe.ShaftPipeInLayer;
                entities.Add(endShaft);

                var endShaftTerrainPoint = new Teigha.Geometry.Point3d(data.EndShaft.Center.X, data.EndShaft.Center.Y, data.EndShaft.TerrainHeight);
                var cadPoint = new DBPoint(endShaftTerrainPoint);
                modelSpace.AppendEntityCurrentLayer(cadPoint);
                tr.AddNewlyCreatedDBObject(cadPoint, true);
                cadPoint.Layer = CreatePipe.ShaftTerrainLayer;
                entities.Add(cadPoint);

                var endShaftTerrainBottomPoint = new Teigha.Geometry.Point3d(data.EndShaft.Center.X, data.EndShaft.Center.Y, data.EndShaft.BottomHeight);
                var endShaftBottom = CADCircleHelper.CreateCircle(tr, modelSpace, endShaftTerrainBottomPoint, data.EndShaft.Radius);
                endShaftBottom.Layer = CreatePipe.ShaftBottomLayer;
                entities.Add(endShaftBottom);

                var pipeInCircle = new Teigha.Geometry.Point3d(pipeEnd.X, pipeEnd.Y, pipeEnd.Z);
                var endShaftPointInPoint = CADCircleHelper.CreateCircle(tr, modelSpace, pipeInCircle, 0.1);
                endShaftPointInPoint.Layer = CreatePipe.ShaftPipeInLayer;
                entities.Add(endShaftPointInPoint);

                // The cover marker sits at cover height, halfway from the shaft centre toward the
                // pipe inlet in plan. For example, a centre at (0,0) and an inlet at (0.6,0.8)
                // give the vector (0.3,0.4), so the circle is centred at (0.3,0.4,CoverHeight).
                var pipeInCircle2d = new Teigha.Geometry.Point2d(pipeInCircle.X, pipeInCircle.Y);
                var shaftCenter2d = data.EndShaft.Center.ToCADPoint();
                var vector = shaftCenter2d.GetVectorTo(pipeInCircle2d);
                vector = vector.MultiplyBy(0.5);
                var coverCirclePoint = new Teigha.Geometry.Point3d(shaftCenter2d.X, shaftCenter2d.Y, data.EndShaft.CoverHeight).Add(new Teigha.Geometry.Vector3d(vector.X, vector.Y, 0));
                var cover = CADCircleHelper.CreateCircle(tr, modelSpace, coverCirclePoint, 0.15625);
                cover.Layer = CreatePipe.ShaftCoverLayer;
                entities.Add(cover);
            }

            // The points are converted out of the Teigha types for the vector math, and the
            // results are converted back with ToCADPoint for the lines.
            var pipeStartPoint = global::CADGraphicsConverter.FromCADPoint(pipeStart);
            var pipeEndPoint = global::CADGraphicsConverter.FromCADPoint(pipeEnd);
            var direction = pipeStartPoint.GetVectorTo(pipeEndPoint);
            // Crossing the pipe direction with the Z axis gives a horizontal vector perpendicular
            // to the pipe in plan; scaled to half the diameter, it offsets the two edge lines.
            // Example: start (0,0,0), end (10,0,0) and diameter 0.3 give direction (10,0,0), cross
            // product (0,-10,0) and offset (0,-0.15,0), so the lines run at y 0.15 and y -0.15
            // from x 0 to 10.
            var normal = direction.CrossProduct(global::CADGraphicsConverter.FromCADVector(Teigha.Geometry.Vector3d.ZAxis));
            normal = normal.GetUnitVector();
            normal = normal.Multiply(data.Pipe.Diameter / 2);
            var pipeStart1 = pipeStartPoint.Add(normal);
            var pipeStart2 = pipeStartPoint.Add(normal.Negate());
            // Each edge line adds the full 3D direction, so it keeps the pipe's slope.
            var line1 = new Line(pipeStart2.ToCADPoint(), pipeStart2.Add(direction).ToCADPoint());
            modelSpace.AppendEntityCurrentLayer(line1);
            tr.AddNewlyCreatedDBObject(line1, true);
            var line2 = new Line(pipeStart1.ToCADPoint(), pipeStart1.Add(direction).ToCADPoint());
            modelSpace.AppendEntityCurrentLayer(line2);
            tr.AddNewlyCreatedDBObject(line2, true);

            line1.Layer = CreatePipe.Pipe3dDoubleLineLayer;
            line2.Layer = CreatePipe.Pipe3dDoubleLineLayer;
            entities.Add(line1);
            entities.Add(line2);

            // The caller receives every created entity, with the shaft markers first and the two
            // edge lines last.
            return entities;
        }
    }
}
