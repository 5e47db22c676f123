/*
 * Builds a simple main path from a picked 3D polyline. Each vertex becomes a shaft of diameter 1
 * with its SMP at the vertex and both pipe heights at the vertex's Z. Each pair of consecutive
 * shafts is joined by a pipe of diameter 0.3 with one straight segment between their SMP centres.
 * The result replaces MainElements, and a cancelled pick leaves MainElements null rather than
 * throwing; connection pipes are always an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.Windows;
using KSopt.Exceptions;
using BrameFen.Networks;
using Bricscad.ApplicationServices;
using BrameFen.SewageElements;
using Teigha.Geometry;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using BrameFen.Networks.NetworkItems;
using CadPlugin.Common;

namespace BrameFen.CADModels.MainPathCreator
{
    public partial class MainPathPoints : ICreateMainPath
    {
        private Document doc;

        public MainPathPoints(Document doc)
        {
            this.doc = doc;
        }

        public IEnumerable<SewageElement> MainElements { get; private set; }

        public void UseExistingMainPath(SewageNetwork network) => MainElements = network.GetMainPathElements();

        public IEnumerable<ConnectionPipeData> GetConnectionPipes() => new List<ConnectionPipeData>();

        /// <summary>
        /// For example, two vertices give Shaft 1, Pipe 1, Shaft 2. A pipe is added when its start
        /// shaft is made, and its segment is attached once the next shaft exists, so the last shaft
        /// opens no pipe.
        /// </summary>
        public void LoadMainPathElements()
        {
            List<SewageElement> elements = null;
            var points = GetSMPPolylinePoints();
            if (points != null)
            {
                elements = new List<SewageElement>();
                Pipe pip = null;
                PipeSegment ps = null;
                int pipeInd = 1;
                int shaftInd = 1;
                for (int i = 0; i < points.Count; i++)
                {
                    var p = points[i];
                    var sh = new Shaft();
                    sh.Diameter = 1.0f;
                    sh.CenterSMP = CADGraphicsConverter.FromCADPoint(p);
                    sh.PipeInHeight = p.Z;
                    sh.PipeOutHeight = p.Z;
                    sh.Name = "Shaft " + shaftInd++;
                    // The DMP centre is the vertex moved along Z by the shaft's TotalDepth.
                    sh.CenterDMP = CADGraphicsConverter.FromCADPoint(p).Add(new MyUtilities.Geometry.Vector3d(0, 0, sh.TotalDepth));

                    elements.Add(sh);
                    if (ps != null)
                    {
                        ps.End = sh.CenterSMP;
                        pip.AddPipeSegment(ps);
                    }

                    if (i + 1 < points.Count)
                    {
                        var nextP = new Pipe((string)null);
                        nextP.Diameter = 0.3;
                        nextP.Name = "Pipe " + pipeInd++;
                        var nextPS = new PipeSegment();
                        nextPS.Start = sh.CenterSMP;

                        elements.Add(nextP);
                        ps = nextPS;
                        pip = nextP;
                    }
                }
            }
            this.MainElements = elements;
        }


        /// <summary>
        /// Returns null unless the selection ends with OK. Otherwise it returns the polyline's
        /// vertices in order, read inside a committed transaction.
        /// </summary>
        protected virtual List<Point3d> GetSMPPolylinePoints()
        {
            PromptEntityOptions peo = new PromptEntityOptions("Select SMP Polyline3d: ");
            peo.SetRejectMessage("Not a Polyline3d!");
            peo.AddAllowedClass(typeof(Polyline3d), true);

            PromptEntityResult per = CADEditorHelper.GetEntitySafe(doc.Editor, peo);

            if (per.Status == PromptStatus.OK)
            {
                Database db = doc.Database;
                using (Transaction transaction = db.TransactionManager.StartTransaction())
                {

                    BlockTable acBlkTbl = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord acBlkTblRec = transaction.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    var poly = transaction.GetObjectRead<Polyline3d>(per.ObjectId);
                    var points = poly.GetPoints(transaction).ToList();
                    transaction.Commit();
                    return points;
                }
            }
            return null;
        }
    }
}
