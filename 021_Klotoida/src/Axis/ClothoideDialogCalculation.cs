/*
 * Keeps one line and one circle and redraws a helper circle and a polyline for the transition
 * curve between them whenever the circle's centre or radius changes. Both CalcAndDrawArc overloads
 * that take an argument erase the polyline and circle drawn before, using their stored handle
 * values. They then update the circle data, draw a new circle and call the overload without
 * arguments. That overload computes a ClothoideEntity through ClothoideOperations, creates a
 * one-vertex polyline at its start point and appends the sampled points in a second transaction.
 * arcId and circId carry the handle values between these steps.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    public class ClothoideDialogCalculation
    {


        public LineEntity line;
        public CircleEntity circle;

        /// <summary>
        /// Last computed curve, replaced on every call of the CalcAndDrawArc overload without
        /// arguments.
        /// </summary>
        public ClothoideEntity _cloth;

        /// <summary>
        /// Handle values of the drawn polyline and circle; the vertex-adding methods reopen the
        /// polyline from arcId alone.
        /// </summary>
        public long arcId;
        public long circId;

        public ClothoideDialogCalculation(LineEntity l, CircleEntity c) 
        {
            line = l;
            circle = c;
            // Starts from the handle already stored on the circle entity, so the first redraw
            // erases the circle that is already in the drawing.
            circId = circle.arcId;
        }

        public void CalcAndDrawArc(Point2d point)
        {
            // Erasing before drawing keeps a single copy of the polyline and circle in the drawing
            // across repeated calls.
            Utility.Helper.EraseObject(arcId);
            Utility.Helper.EraseObject(circId);
            // Only the centre moves here; the radius is kept and the circle is redrawn with it.
            circle.circle.CenterPoint2D = point;
            DrawCircle(circle.circle.CenterPoint,circle.circle.Radius);
            CalcAndDrawArc();
        }

        /// <summary>
        /// Same sequence as the point overload, but only the radius changes and the centre stays
        /// put.
        /// </summary>
        public void CalcAndDrawArc(double radius)
        {
            Utility.Helper.EraseObject(arcId);
            Utility.Helper.EraseObject(circId);
            circle.circle.Radius = radius;
            DrawCircle(circle.circle.CenterPoint, circle.circle.Radius);
            CalcAndDrawArc();
        }

        public void CalcAndDrawArc()
        {
            ClothoideEntity cloth = ClothoideOperations.CalculateClothoide(line,circle);
            _cloth = cloth;
            // DrawPolyline must run first because AddPolylinePoints finds the polyline through the
            // arcId it sets.
            DrawPolyline(cloth.clothoide.startPoint);
            AddPolylinePoints(cloth.GetClothoideDrawingPoints());
        }

        private void DrawPolyline(Point2d point)
        {
            Database acCurDb = Utility.Helper.database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                var pLine = new Polyline();
                pLine.Color = Teigha.Colors.Color.FromRgb(230, 184, 92);
                pLine.AddVertexAt(0,point, 0, 0, 0);
                acBlkTblRec.AppendEntity(pLine);
                tr.AddNewlyCreatedDBObject(pLine, true);
                ObjectId acObjId = pLine.ObjectId;
                // Only the numeric handle is kept, and later transactions rebuild the ObjectId
                // from it.
                arcId = acObjId.Handle.Value;
                tr.Commit();
            }
        }

        private void AddPolylinePoints(List<Point2d> pointList)
        {
            Database acCurDb = Utility.Helper.database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                var acObjId = Utility.Helper.database.GetObjectId(false, new Handle(arcId), 0);
                Polyline pLine = tr.GetObject(acObjId, OpenMode.ForWrite) as Polyline;
                foreach (var point2D in pointList)
                {
                    pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// The bulge goes on the vertex just appended, so it shapes the segment from that vertex to
        /// the next one added.
        /// </summary>
        private void AddPolylinePointWithBulge(Point2d point2D, double bulge)
        {
            Database db = Utility.Helper.database;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                var id = Utility.Helper.database.GetObjectId(false, new Handle(arcId), 0);
                var pLine = tr.GetObject(id, OpenMode.ForWrite) as Polyline;

                pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);              
                pLine.SetBulgeAt(pLine.NumberOfVertices - 1, bulge);
                tr.Commit();
            }
        }

        private void AddPolylinePoint(Point2d point2D)
        {
            Database db = Utility.Helper.database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var id = Utility.Helper.database.GetObjectId(false, new Handle(arcId), 0);
                var pLine = tr.GetObject(id, OpenMode.ForWrite) as Polyline;

                pLine.AddVertexAt(pLine.NumberOfVertices, point2D, 0, 0, 0);
                tr.Commit();
            }
        }

        /// <summary>
        /// Writes the new handle to both circId and the circle entity's arcId, so the next redraw
        /// erases this circle whether it starts from this class or from the entity.
        /// </summary>
        public void DrawCircle(Point3d centerPoint, double radius)
        {
            Database acCurDb = Utility.Helper.database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                Circle acCirc = new Circle();
                acCirc.Center = centerPoint;
                acCirc.Radius = radius;
                acCirc.Color = Teigha.Colors.Color.FromRgb(0, 0, 0);
                acBlkTblRec.AppendEntity(acCirc);
                tr.AddNewlyCreatedDBObject(acCirc, true);
                circId = acCirc.ObjectId.Handle.Value;
                circle.arcId = circId;
                tr.Commit();
            }


        }
    }
}
