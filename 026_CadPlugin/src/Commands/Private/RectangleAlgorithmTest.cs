/*
 * Asks the user to pick a lightweight polyline and copies its vertices into an array of the
 * utility library's Point3d type. It passes them to HoheBreiteCalculator.Calculate, which returns
 * whether they form a rectangle and fills hoehe and bre through ref. Both results are printed to
 * the command line.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.Geometry;
using Teigha.DatabaseServices;


namespace CadPlugin.Commands.Private {
    class RectangleAlgorithmTest {
        public static void TestRectangle() {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            PromptEntityOptions opts = new PromptEntityOptions("");
            opts.SetRejectMessage("not a polyline");
            // Passing true makes the class match exact, so only Polyline itself is accepted and
            // not derived types.
            opts.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult res = ed.GetEntity(opts);
            if (res.Status == PromptStatus.OK) {
                using (Transaction t = db.TransactionManager.StartTransaction()) {
                    DBObject obj = t.GetObject(res.ObjectId, OpenMode.ForRead);
                    Polyline pl = obj as Polyline;
                    Polyline3d pl3d = obj as Polyline3d;
                    List<Point3d> pts = new List<Point3d>();
                    if (pl != null) {
                        // GetPoint3dAt returns world coordinates, including the polyline's
                        // elevation as Z.
                        for (int i = 0; i < pl.NumberOfVertices; i++) pts.Add(pl.GetPoint3dAt(i));
                    }

                    double bre, hoehe;
                    // Both values start at zero, so 0.00 is printed for any value Calculate leaves
                    // unchanged.
                    bre = hoehe = 0.0;
                    // Each point is copied component by component (X, Y, Z) into the other Point3d
                    // type before the array is passed in.
                    bool isRectangle = CadPlugin.HatchToolbars.Data.HoheBreiteCalculator.Calculate(ref hoehe, ref bre, pts.Select(x => new MyUtilities.Geometry.Point3d(x.X, x.Y, x.Z)).ToArray());
                    ed.WriteMessage("Rectangle: " + (isRectangle ? "YES" : "NO") + "\n");
                    ed.WriteMessage("hoehe: " + hoehe.ToString("0.00") + " bre: " + bre.ToString("0.00") + "\n");
                }
            }
        }
    }
}
