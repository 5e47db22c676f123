/*
 * Builds the CAD entities that show one pipe with its two shafts and tracks them so they can be
 * erased again. DrawCurrentEntities first makes sure its layers exist. Inside the caller's
 * transaction it then adds DMP points, SMP circles and RAP circles for the shafts flagged as
 * drawn. It also adds two parallel lines that mark the pipe's width. EntitiesDrawerManager runs
 * this in a transaction on its own document and keeps the ids of everything created, which
 * DeleteAll erases together.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.KHNeu.Models.Datas;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.KHNeu.Models.EntityDrawers
{
    class EntitiesDrawer
    {
        /// <summary>
        /// Erstellt die Haltungslinien und Schachtradien im aktuellen Data-Objekt
        /// </summary>
        internal static List<Entity> DrawCurrentEntities(TransactionWrapper tw, DataHistory data)
        {
            var db = tw.Database;

            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Schacht_DMP");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Schacht_RAP");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Schacht_RAP");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Schacht_SMP");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Schacht_Texte");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_SohlLinie");
            CADLayerHelper.AddLayerIfDoesntExist(db, "123_KHNeu_Haltung_DN");

            List<Entity> allObjects = new();

            PipeData pipe = data.Pipe;
            ShaftData shaft1 = data.Shaft1;
            ShaftData shaft2 = data.Shaft2;

            Point3d startShaft = pipe.Point1.ToCADPoint();
            Point3d endShaft = pipe.Point2.ToCADPoint();

            // For upstream flow the pipe's ends are swapped, so drawing starts at Point2. The RAP
            // circles and the pipe lines follow this swap, while the DMP and SMP geometry uses the
            // shaft centers directly.
            if (data.WaterDirection == WaterDirection.Upstream)
            {
                var tmp = startShaft;
                startShaft = endShaft;
                endShaft = tmp;
            }

            var startPipe = startShaft;
            var endPipe = endShaft;

            // Der Schacht wird immer gezeichnet, aber nicht der DMP-Punkt und die SMP-Linie. Nur wenn ich es ausdrücklich möchte oder wenn das der erste Schacht von der Haltung der erste der Datenbasis ist.

            if ((data.IsFirstPipe) && (data.Shaft1.IsDrawn))
            {
                // DMP Point
                Point3d shaft1DMPCenter = new(shaft1.Center.X, shaft1.Center.Y, shaft1.HeightDMP);

                // The DMP point sits at the shaft center, with HeightDMP as its Z.
                var dbpDMP = tw.CreateEntity<DBPoint>("123_KHNeu_Schacht_DMP");
                dbpDMP.Position = shaft1DMPCenter;
                allObjects.Add(dbpDMP);

                // SMP Circle
                Point3d shaft1SMPCenter = shaft1DMPCenter.GetOnZ(shaft1.HeightSMP);

                // The SMP circle uses the shaft's own radius and gets its Z from HeightSMP through
                // GetOnZ on the DMP point.
                var smpShaft1 = CADCircleHelper.CreateCircle(tw, shaft1SMPCenter, shaft1.Radius);
                smpShaft1.Layer = "123_KHNeu_Schacht_SMP";
                allObjects.Add(smpShaft1);
            }

            if (data.Shaft1.IsDrawn)
            {
                //RAP Circle
                Point3d rapShaft1 = startShaft;


                // The RAP circle sits on the pipe end, not on the shaft center, and has 95 % of
                // the pipe radius: a pipe radius of 0.2 gives 0.19. It depends only on IsDrawn,
                // not on IsFirstPipe.
                var raptShaft1 = CADCircleHelper.CreateCircle(tw, rapShaft1, pipe.Radius * 0.95);
                raptShaft1.Layer = "123_KHNeu_Schacht_RAP";
                allObjects.Add(raptShaft1);
            }

            // Shaft 2 has no first-pipe condition: when IsDrawn is set, its DMP point, SMP circle
            // and RAP circle are all drawn.
            if (shaft2.IsDrawn)
            {
                // DMP Point
                Point3d shaft2DMPCenter = new(shaft2.Center.X, shaft2.Center.Y, shaft2.HeightDMP);

                var dbpDMP = tw.CreateEntity<DBPoint>("123_KHNeu_Schacht_DMP");
                dbpDMP.Position = shaft2DMPCenter;
                allObjects.Add(dbpDMP);

                // SMP Circle
                Point3d shaft2SMPCenter = new(shaft2.Center.X, shaft2.Center.Y, shaft2.HeightSMP);

                var smpShaft2 = CADCircleHelper.CreateCircle(tw, shaft2SMPCenter, shaft2.Radius);
                smpShaft2.Layer = "123_KHNeu_Schacht_SMP";
                allObjects.Add(smpShaft2);

                // RAP Circle
                Point3d rapShaft2 = endShaft;


                var raptShaft2 = CADCircleHelper.CreateCircle(tw, rapShaft2, pipe.Radius * 0.95);
                raptShaft2.Layer = "123_KHNeu_Schacht_RAP";
                allObjects.Add(raptShaft2);
            }

            // start pipe
            var pipeLeft = startPipe.FromCADPoint();
            var pipeRight = endPipe.FromCADPoint();

            // Crossing the pipe vector with the Z axis gives (dy, -dx, 0), which is horizontal
            // even for a sloped pipe; scaled to half the diameter, it is the offset for both edge
            // lines. For dir (10, 0, 0) and diameter 0.3 the offset is (0, -0.15, 0), so the lines
            // start at Y−0.15 and Y+0.15 and run 10 along X.
            var dir = pipeLeft.GetVectorTo(pipeRight);
            var normal = dir.CrossProduct(Vector3d.ZAxis.FromCADVector());
            normal = normal.GetUnitVector();
            normal = normal.Multiply(data.Pipe.Diameter / 2.0);
            var leftPipe = pipeLeft.Add(normal);
            var rightPipe = pipeLeft.Add(normal.Negate());

            // Both edge lines start beside the start end and add the full pipe vector, so each
            // ends beside the other end, including its height.
            var l1pipe = tw.CreateEntity<Line>("123_KHNeu_Haltung_DN");
            l1pipe.StartPoint = rightPipe.ToCADPoint();
            l1pipe.EndPoint = rightPipe.Add(dir).ToCADPoint();

            var l2pipe = tw.CreateEntity<Line>("123_KHNeu_Haltung_DN");
            l2pipe.StartPoint = leftPipe.ToCADPoint();
            l2pipe.EndPoint = leftPipe.Add(dir).ToCADPoint();

            allObjects.Add(l1pipe);
            allObjects.Add(l2pipe);
            // end pipe

            return allObjects;
        }

    }

    /// <summary>
    /// Manages the drawn entities from the DataHistory
    /// </summary>
    class EntitiesDrawerManager
    {
        DataHistory manager { get; }
        Document doc { get; }

        /// <summary>
        /// Gathers ids across every DrawCurrent call; only the ids are kept, not the entity
        /// objects.
        /// </summary>
        List<ObjectId> allObjects { get; } = new();

        public EntitiesDrawerManager(DataHistory mgr, Document doc)
        {
            manager = mgr;
            this.doc = doc;
        }

        public void DrawCurrent()
        {
            using (var tw = doc.StartTransaction(true))
            {
                // Draws from the DataHistory given to the constructor. Each call adds a new set of
                // entities rather than updating the ones drawn before.
                var ents = EntitiesDrawer.DrawCurrentEntities(tw, manager);
                allObjects.AddRange(ents.Select(x => x.Id));
            }
        }

        public void DeleteAll()
        {
            // Erases every entity recorded by DrawCurrent in this manager's document in a single
            // call.
            doc.Erase(allObjects.ToArray());
        }
    }

}
