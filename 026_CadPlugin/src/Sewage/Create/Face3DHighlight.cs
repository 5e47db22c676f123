/*
 * Draws a closed, wide polyline over the outline of a 3D face so the face stands out, and
 * remembers the polyline's ObjectId so that Unhighlight can erase it later. Each method opens its
 * own transaction and commits it, so the highlight stays in the drawing between the two calls.
 */
using Bricscad.EditorInput;
using System.Drawing;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Sewage.Create
{
    class Face3DHighlight
    {
        private ObjectId? createdPolyline;

        public Face3DHighlight()
        {
            createdPolyline = null;
        }

        public void Highlight(Editor ed, Database db, ObjectId faceId)
        {
            createdPolyline = null;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var entity = tr.GetObject(faceId, OpenMode.ForRead) as Entity;

                var face = entity as Face;
                // A non-face entity returns early; the transaction is then disposed without a
                // commit and no id is stored, so a later Unhighlight does nothing.
                if (face == null) return;

                Point3d[] vertices = new Point3d[4];
                for (short i = 0; i < 4; i++)
                    vertices[i] = face.GetVertexAt(i);

                // Create a closed Polyline to highlight the 3dFace
                var polyline = new Polyline();
                btr.AppendEntityCurrentLayer(polyline);
                tr.AddNewlyCreatedDBObject(polyline, true);

                polyline.Closed = true;
                polyline.Color = Teigha.Colors.Color.FromColor(Color.FromArgb(0, 0, 202, 202));

                var width = 0.0;
                // The width is a quarter of one percent of the current view height, so it follows
                // the zoom level: a view 200 units high gives a width of 0.5.
                using (var view = ed.GetCurrentView())
                    width = view.Height / 100.0 / 4;

                // Add the 3dFace vertices to the Polyline
                for (int i = 0; i < 4; i++)
                {
                    // Only X and Y are kept, so the outline lies flat in the polyline's plane
                    // whatever the face's heights are.
                    Point2d vertex = new Point2d(vertices[i].X, vertices[i].Y);
                    polyline.AddVertexAt(i, vertex, 0, width, width);
                }

                createdPolyline = polyline.ObjectId;
                tr.Commit();
            }
        }

        public void Unhighlight(Database db)
        {
            if (!createdPolyline.HasValue) return;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBObject dbObj = tr.GetObject(createdPolyline.Value, OpenMode.ForWrite);
                dbObj.Erase();
                tr.Commit();
            }
        }
    }
}
