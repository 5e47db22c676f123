/*
 * Registers the command 123_TEST_INV_1, which builds an InterpolatedArc from three fixed points
 * and radius 25 and draws it into two new 3D polylines in model space. RunTests calls the same
 * method directly.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Inventories;
using CadPlugin.Inventories.Pipes.Segments;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using _DBObject = Teigha.DatabaseServices.DBObject;

namespace CadPlugin.Tests
{
    class InventoriesTestManager
    {
        internal static void RunTests()
        {
            GetPointAtDistance1();
        }

        [CommandMethod("123_TEST_INV_1")]
        public static void GetPointAtDistance1()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var transact = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transact.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord current = transact.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var s = new Point3d(-1, 0, 0);
                var e = new Point3d(0, 1, 1);
                var c = new Point3d(1, 0, 2);
                double r = 25;
                var arc = new InterpolatedArc(null, s, c, e, r);
                var pos = arc.GetPointAtDistance(26);

                // Each polyline is appended to model space and registered with the transaction
                // before Draw receives it.
                Polyline3d p1 = new Polyline3d();
                current.AppendEntityCurrentLayer(p1);
                transact.AddNewlyCreatedDBObject(p1, true);

                Polyline3d p2 = new Polyline3d();
                current.AppendEntityCurrentLayer(p2);
                transact.AddNewlyCreatedDBObject(p2, true);

                arc.Draw(p1);
                // p1 gets the single-argument Draw, and p2 gets the one with 26 and 27, the same
                // 26 passed to GetPointAtDistance above.
                arc.Draw(26, 27, p2);

                transact.Commit();
            }
        }
    }
}
