/*
 * Adds a two-face polyface mesh, built from six fixed vertices, to model space. It then turns the
 * active viewport to a tilted view so the mesh's one raised corner can be seen. The mesh is
 * appended to the block record and registered with the transaction before any vertex or face
 * record is added to it. Each vertex and face is likewise registered right after being appended.
 * The transaction is committed only after the viewport has been updated.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Commands.Private {
    class MeshPipeTest {
        public static void Invoke() {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (Transaction t = db.TransactionManager.StartTransaction()) {
                BlockTable bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                using (PolyFaceMesh pm = new PolyFaceMesh()) {
                    btr.AppendEntity(pm);
                    t.AddNewlyCreatedDBObject(pm, true);

                    // polyface's 6 vertices
                    Point3dCollection pts = new Point3dCollection();
                    // The vertices form a 3-by-2 grid: indices 1 to 3 lie on y=7 and 4 to 6 on
                    // y=6. Only vertex 6 is lifted to z=1.
                    pts.Add(new Point3d(4, 7, 0));
                    pts.Add(new Point3d(5, 7, 0));
                    pts.Add(new Point3d(6, 7, 0));
                    pts.Add(new Point3d(4, 6, 0));
                    pts.Add(new Point3d(5, 6, 0));
                    pts.Add(new Point3d(6, 6, 1));

                    // add vertices to the polyface
                    foreach (Point3d pt in pts) {
                        PolyFaceMeshVertex pmv = new PolyFaceMeshVertex(pt);
                        pm.AppendVertex(pmv);
                        t.AddNewlyCreatedDBObject(pmv, true);
                    }

                    // add face
                    using (FaceRecord fr1 = new FaceRecord(1, 2, 5, 4)) {
                        pm.AppendFaceRecord(fr1);
                        t.AddNewlyCreatedDBObject(fr1, true);
                    }

                    // add face
                    using (FaceRecord fr2 = new FaceRecord(2, 3, 6, 5)) {
                        pm.AppendFaceRecord(fr2);
                        t.AddNewlyCreatedDBObject(fr2, true);
                    }
                }

                ViewportTableRecord vptr = t.GetObject(doc.Editor.ActiveViewportId, OpenMode.ForWrite) as ViewportTableRecord;
                // The view direction points from the target toward the viewer, here from the
                // (-1,-1,+1) side, so the z offset of vertex 6 is visible.
                vptr.ViewDirection = new Vector3d(-1, -1, 1);
                // Without this call, the changed viewport record would not reach the display.
                doc.Editor.UpdateTiledViewportsFromDatabase();
                t.Commit();
            }
        }
    }
}
