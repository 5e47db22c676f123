/*
 * Draws the DTM's grid by outlining each GridCell with four two-point polylines, from corner 1 to
 * 2, 2 to 3, 3 to 4 and 4 back to 1, all in one colour. The grid view keeps no handles, so edge
 * flipping and memento calls do nothing.
 */
using Bricscad.ApplicationServices;
using DTM.Save;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw
{
    public class GridDraw : DrawBase
    {
        // --- ÖFFENTLICHE METHODEN ---
        public override void Draw(DtmObject dtmObject)
        {
            // kein try-catch - über alle Katchberührungspunkte
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                foreach (GridCell col in dtmObject.Grid)
                {
                    DrawLine(col.Point1, col.Point2, transaction, col.P1 + "_" + col.P2, dtmObject.Name);
                    DrawLine(col.Point2, col.Point3, transaction, col.P2 + "_" + col.P3, dtmObject.Name);
                    DrawLine(col.Point3, col.Point4, transaction, col.P3 + "_" + col.P4, dtmObject.Name);
                    DrawLine(col.Point4, col.Point1, transaction, col.P4 + "_" + col.P1, dtmObject.Name);
                }
                transaction.Commit();
            }
        }

        public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
        {

        }

        public override void GetMemento(MementoDtmObject memento)
        {

        }

        public override void SetMemento(MementoDtmObject memento)
        {

        }

        /// <summary>
        /// The layer name is the fixed prefix followed by the DTM name, so every grid line of one
        /// DTM lands on the same layer.
        /// </summary>
        private void DrawLine(Point3d point1, Point3d point2, Transaction transaction, string layer, string name)
        {
            List<Point3d> points = new List<Point3d>();
            points.Add(point1);
            points.Add(point2);

            Helper.DrawPolyline(points, $"123_DGM_Gitter_{name}", Color.FromRgb(204, 204, 102));
        }
    }
}
