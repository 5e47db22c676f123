/*
 * Builds a three-point 3D polyline path and a circle of radius 0.2 at its start in model space. It
 * sweeps the circle along the path into a Solid3d and commits all three entities, so the path and
 * the circle stay in the drawing next to the solid.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Entity = Teigha.DatabaseServices.Entity;

namespace CadPlugin.Commands.Private {
    internal class SolidPipeTransformTest {
        public static void Invoke()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using (Transaction transaction = db.TransactionManager.StartTransaction()) {
                BlockTable bt = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = transaction.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The solid starts empty and is added to the database first. CreateSweptSolid
                // fills in its geometry later.
                Solid3d swept = new Solid3d();
                btr.AppendEntity(swept);
                transaction.AddNewlyCreatedDBObject(swept, true);

                Vector3d tVector3d = new Vector3d(1, 0.8, -0.6);
                // Scaling gives (5, 4, -3). The third path point is therefore (2,3,1)+(5,4,-3) =
                // (7,7,-2), after a first segment straight up to (2,3,2).
                tVector3d = tVector3d.MultiplyBy(5);

                Polyline3d path = new Polyline3d();
                Point3d startPointPath = new Point3d(2, 3, 1);
                btr.AppendEntity(path);
                transaction.AddNewlyCreatedDBObject(path, true);
                    // The points are appended only after the path has been added to the database
                    // and the transaction.
                    path.AppendPoint(startPointPath);
                    path.AppendPoint(startPointPath.Add(Vector3d.ZAxis));
                    path.AppendPoint(startPointPath.Add(tVector3d));

                Circle circleProfile = new Circle();
                btr.AppendEntity(circleProfile);
                    transaction.AddNewlyCreatedDBObject(circleProfile, true);
                    // The circle keeps its default Z-axis normal, which matches the direction of
                    // the first path segment.
                    circleProfile.Center = path.StartPoint;
                    circleProfile.Radius = 0.2;

                SweepOptionsBuilder sob = new SweepOptionsBuilder();
                // The profile is aligned perpendicular to the path before sweeping. BasePoint at
                // the path start keeps the circle from being shifted away from it.
                sob.Align = SweepOptionsAlignOption.AlignSweepEntityToPath;
                sob.BasePoint = path.StartPoint;

                swept.CreateSweptSolid(circleProfile, path, sob.ToSweepOptions());

                transaction.Commit();
            }
        }
    }
}
