/*
 * Draws point sets into model space as DBPoint entities, each set in a single transaction with a
 * progress bar advanced once per point. DrawReducedPoints draws every table point of the reduced
 * data and returns how many were drawn. DrawAllPoints draws raw points while the current layer is
 * temporarily switched to AllPoints, and returns nothing.
 */
using Bricscad.EditorInput;
using Microsoft.Extensions.DependencyInjection;
using MyUtilities.Geometry;
using System.Collections.Generic;

namespace CadPlugin.PointReduction.CAD
{
    using GlobalDependencyInjection;
    using System.Linq;
    using Teigha.DatabaseServices;

    internal class PointCadDrawer
    {
        public static int DrawReducedPoints(Database db, ReducedPoints data)
        {
            // Incremented once per appended point, so the return value equals the number of
            // entities created.
            int cnt = 0;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                using (ProgressBar pb = new ProgressBar())
                {
                    var allPoints = data.GetAllTablePoints();
                    pb.Start(
                        (uint)allPoints.Count(),
                        "Drawing points");
                    foreach (var pt in allPoints)
                    {
                        cnt++;
                        DBPoint dbpt = new DBPoint(new Teigha.Geometry.Point3d(pt.X, pt.Y, pt.Z));
                        // Each point is appended to model space and then registered with the
                        // transaction, so it is kept when the transaction commits.
                        btr.AppendEntity(dbpt);
                        tr.AddNewlyCreatedDBObject(dbpt, true);
                        pb.PerformIteration();
                    }
                    pb.SetToFull();
                    tr.Commit();
                }
            }

            return cnt;
        }

        public static void DrawAllPoints(Database db, IEnumerable<Point3d> pts)
        {
            string layerName = "AllPoints";
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The layer table is opened for write so the AllPoints layer can be added on first
                // use; later calls find it and reuse it.
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                if (!lt.Has(layerName))
                {
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = layerName;
                    lt.Add(ltr);
                    tr.AddNewlyCreatedDBObject(ltr, true);
                }

                using (ProgressBar pb = new ProgressBar())
                {
                    // The previous current layer is saved and restored after the loop, so the
                    // switch to AllPoints lasts only while these points are added.
                    var oldLayer = db.Clayer;
                    db.Clayer = lt[layerName];
                    pb.Start((uint)pts.Count(),
                        "Drawing points");

                    foreach (var pt in pts)
                    {
                        // pts uses a different Point3d type, so X, Y and Z are copied one by one
                        // into a Teigha point.
                        DBPoint dbpt = new DBPoint(new Teigha.Geometry.Point3d(pt.X, pt.Y, pt.Z));
                        btr.AppendEntity(dbpt);
                        tr.AddNewlyCreatedDBObject(dbpt, true);
                        pb.PerformIteration();
                    }
                    pb.Stop();
                    db.Clayer = oldLayer;
                    tr.Commit();
                }
            }
        }
    }
}
