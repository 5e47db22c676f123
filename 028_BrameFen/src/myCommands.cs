/*
 * Test routine that repeats four times. Each pass creates a two-point 3D polyline from (0,0,0) to
 * (10,0,0) in the active drawing and commits it, then asks the section COM wrapper to create an LS
 * from the polyline's handle string. Finally it queries the LS count for a network whose Id is 1.
 */
using C123InteropWrapper;
using Bricscad.ApplicationServices;
using BrameFen.CADModels;
using BrameFen.CADModels.LSection;
using BrameFen.Networks;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Linq;
using BricscadApp = Bricscad.ApplicationServices.Application;
using BricscadDb = Teigha.DatabaseServices;

namespace BrameFen
{
    public class myCommands
    {

        public void Test()  
        {
            for (int i = 0; i < 4; i++)
            { 
            var doc = BricscadApp.DocumentManager.MdiActiveDocument;

            using (var sectComWrap = LSCOMWrapper.CreateWrapper())
            {
                List<Point3d> points = new List<Point3d>()
                { new Point3d(0,0,0),
                  new Point3d(10,0,0)
                };
                ObjectId id;
                    // The document lock covers both the transaction and the CreateLS call; the
                    // transaction is committed first, so the polyline is already in the database
                    // when its handle is passed on.
                    using (doc.LockDocument())
                    {
                        using (var tr = doc.StartTransaction())
                        {
                            var pl = tr.CreateEntity<Polyline3d>();

                            pl.AddPoints(points.ToArray());
                            id = pl.ObjectId;
                            tr.Commit();
                        }

                        var res = sectComWrap.Sect.CreateLS(id.Handle.ToString());
                    }
            }

                for (int j = 0; j < 1; j++)
                    LSManager.GetLSCount(doc, new SewageNetwork { Id = 1 });
               
            }

        }

    }
}
