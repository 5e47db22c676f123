/*
 * Previews a clothoid between a line and a circle while the user moves or rotates the line. Each
 * CalcAndDrawArc overload that takes a point or an angle does the same steps in order. It erases
 * the previously drawn polyline and line by stored handle value and changes the line. It redraws
 * the line, which updates lineId, and then calls the parameterless overload. That overload
 * computes the clothoid through ClothoideOperations.CalculateClothoide and draws it as a polyline.
 * DrawPolyline creates the first vertex and sets arcId, and the Add helpers reopen the polyline
 * through arcId, so DrawPolyline must run first. Each helper commits its own transaction.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Teigha.Colors;
using System.Windows;
using Teigha.Runtime;
using Utility;

namespace Klotoida.Axis
{
    /// <summary>
    /// Klasa koja sluzi za kreiranje i crtanje klotoida izmedju Linije i Kruga
    /// </summary>
    public class ClothDialogCalculationCircleFirst
    {
        public LineEntity line;
        public CircleEntity circle;
        /// <summary>
        /// The last clothoid computed by CalcAndDrawArc(); it is replaced on each recalculation.
        /// </summary>
        public ClothoideEntity _cloth;
        public long arcId; // Handle value of the drawn clothoide polyline
        public long lineId; // Handle value of inital center line

        /// <summary>
        /// Konstruktor klase
        /// </summary>
        /// <param name="l">Linija</param>
        /// <param name="c">Kruznica</param>
        public ClothDialogCalculationCircleFirst(LineEntity l, CircleEntity c)
        {
            line = l;
            circle = c;
            // Taken from the entity so the first redraw erases the original center line.
            lineId = line.lineId;
            double a = line.line.GetVector2d().Angle;
        }

        /// <summary>
        /// Metoda koja pomera liniju kroz zadatu tacku i ponovo racuna i crta klotoidu
        /// </summary>
        /// <param name="point">Tacka kroz koju prolazi pomerena linija</param>
        public void CalcAndDrawArc(Point2d point)
        {
            // The previous preview polyline and line are erased by handle value before new ones
            // are drawn, so repeated calls replace the drawings instead of stacking them.
            Helper.EraseObject(arcId);
            Helper.EraseObject(lineId);

            // dist is the perpendicular distance from the point to the infinite line, and p1 is
            // the start moved two units along the left-hand normal. A point closer to p1 than dist
            // counts as lying on that side, and the offset sign follows. Example: for a line from
            // (0,0) along +x and point (0,5), dist is 5 and p1 is (0,2) at distance 3, so the
            // offset is +5.
            double dist = line.line.GetLine2d().GetDistanceTo(point);
            Point2d p1 = line.line.StartPoint2D + line.line.GetVector2d().GetPerpendicularVector() * 2;
            if (p1.GetDistanceTo(point) < dist)
            {
                line.line = line.line.GetOffsetLineInfo(dist);
            }
            else
            {
                line.line = line.line.GetOffsetLineInfo(-dist);
            }
            DrawLine(line.line.StartPoint, line.line.EndPoint);
            CalcAndDrawArc();
        }

        /// <summary>
        /// Metoda koja rotira liniju na zadati ugao i ponovo racuna i crta klotoidu
        /// </summary>
        /// <param name="angle">Ugao u gonima</param>
        public void CalcAndDrawArc(double angle)
        {
            Helper.EraseObject(arcId);
            Helper.EraseObject(lineId);

            // The angle is in gons, 400 per turn, so 100 gon is π/2. Rotating by the difference
            // from the current angle makes v point exactly at the given angle. The line keeps its
            // end point and length, and its start moves to end + v·length.
            double angr = Helper.GonToRad(angle);
            double prevAng = line.line.GetVector2d().Angle;
            Vector2d v = line.line.GetVector2d().RotateBy(angr - prevAng);
            v = v.GetNormal();
            this.line.line = new LineInfo(Helper.ToPoint3d_Em(line.line.EndPoint2D + v * line.line.EndPoint.DistanceTo(line.line.StartPoint)), line.line.EndPoint);
            DrawLine(line.line.StartPoint, line.line.EndPoint);
            CalcAndDrawArc();
        }

        /// <summary>
        /// Metoda za kalkulaciju i crtanje Klotodida
        /// </summary>
        public void CalcAndDrawArc()
        {
            // Called directly, this does not erase an earlier polyline; arcId simply moves to the
            // new one.
            ClothoideEntity newClothoide = ClothoideOperations.CalculateClothoide(line, circle);
            _cloth = newClothoide;
            DrawPolyline(newClothoide.clothoide.startPoint);
            AddPolylinePoints(newClothoide.GetClothoideDrawingPoints());
        }

        /// <summary>
        /// Metoda za crtanje polilinije
        /// </summary>
        /// <param name="point">Pocetna tacka polilinije</param>
        private void DrawPolyline(Point2d point)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {

                BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpaceBlockTableRecord = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Polyline pline = new Polyline();
                pline.Color = Color.FromRgb(230, 184, 92);
                // This is the polyline's first vertex. Its handle value is stored in arcId below
                // so the Add helpers can reopen the polyline.
                pline.AddVertexAt(0, point, 0, 0, 0);
                modelSpaceBlockTableRecord.AppendEntity(pline);
                trans.AddNewlyCreatedDBObject(pline, true);
                ObjectId objID = pline.ObjectId;
                arcId = objID.Handle.Value;

                trans.Commit();
            }
        }

        /// <summary>
        /// Metoda za dodavanje tacaka u Polilinju
        /// </summary>
        /// <param name="pointList">Lista tacaka</param>
        private void AddPolylinePoints(List<Point2d> pointList)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // Resolves the stored handle value back to an ObjectId. Vertices are appended at
                // index NumberOfVertices, which keeps the list order, all in one transaction; an
                // empty list leaves a single-vertex polyline.
                ObjectId objId = Helper.database.GetObjectId(false, new Handle(arcId), 0);
                Polyline pline = trans.GetObject(objId, OpenMode.ForWrite) as Polyline;

                foreach (Point2d item in pointList)
                {
                    pline.AddVertexAt(pline.NumberOfVertices, item, 0, 0, 0);
                }
                
                trans.Commit();
            }
        }

        /// <summary>
        /// Metoda za dodavanje tacke u polilinju
        /// </summary>
        /// <param name="point2D">Tacka</param>
        /// <param name="bulge">Bulge</param>
        private void AddPolylinePointWithBulge(Point2d point2D, double bulge)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                ObjectId objId = Helper.database.GetObjectId(false, new Handle(arcId), 0);
                Polyline pline = trans.GetObject(objId, OpenMode.ForWrite) as Polyline;

                pline.AddVertexAt(pline.NumberOfVertices, point2D, 0, 0, 0);
                // The bulge belongs to the new last vertex, so it shapes the segment from it to
                // the next vertex appended, not the segment leading to it.
                pline.SetBulgeAt(pline.NumberOfVertices - 1, bulge);

                trans.Commit();
            }
        }

        /// <summary>
        /// Metoda za dodavanje tacke u polilinju
        /// </summary>
        /// <param name="point2D">Tacka</param>
        private void AddPolylinePoint(Point2d point2D)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                ObjectId objId = Helper.database.GetObjectId(false, new Handle(arcId), 0);
                Polyline pline = trans.GetObject(objId, OpenMode.ForWrite) as Polyline;

                pline.AddVertexAt(pline.NumberOfVertices , point2D, 0, 0, 0);

                trans.Commit();
            }
        }

        /// <summary>
        /// Metoda za crtanje Kruga
        /// </summary>
        /// <param name="centerPoint">Centar kruga</param>
        /// <param name="radius">Poluprecnik kruga</param>
        public void DrawCircle(Point3d centerPoint, double radius)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {

                BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpaceBlockTableRecord = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The circle's handle is not kept, so CalcAndDrawArc never erases it.
                Circle circle = new Circle();
                circle.Center = centerPoint;
                circle.Radius = radius;
                circle.Color = Color.FromRgb(0, 0, 0);
                modelSpaceBlockTableRecord.AppendEntity(circle);
                trans.AddNewlyCreatedDBObject(circle, true);
                

                trans.Commit();
            }
        }

        /// <summary>
        /// Metoda za crtanje Linije
        /// </summary>
        /// <param name="startPoint">Pocetna tacka</param>
        /// <param name="endPoint">Krajnja tacka</param>
        public void DrawLine(Point3d startPoint, Point3d endPoint)
        {
            Database db = Helper.database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {

                BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpaceBlockTableRecord = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Line line = new Line(startPoint, endPoint);
                line.Color = Color.FromRgb(0, 0, 0);
                modelSpaceBlockTableRecord.AppendEntity(line);
                trans.AddNewlyCreatedDBObject(line, true);
                // The handle is stored here and on the LineEntity, so the next CalcAndDrawArc
                // erases this line and the entity refers to the line now drawn.
                lineId = line.ObjectId.Handle.Value;
                this.line.lineId = lineId;
                trans.Commit();
            }
        }

    }
}
