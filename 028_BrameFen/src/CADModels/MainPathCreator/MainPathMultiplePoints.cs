/*
 * Builds the main path of a sewage network from a 3D polyline that the user picks in the drawing.
 * The vertices are grouped into per-shaft point sets according to the layout chosen in the
 * ShaftPoints dialog. For the paired layouts, extra points are added at the ends so every shaft
 * has a full group. The groups are then turned into an alternating list of shafts and pipes, where
 * each pipe's single segment runs from the previous shaft's output point to the next shaft's input
 * point, or to the shaft centre where no such point exists. The ICreateMainPath load method stores
 * the result in MainElements, and connection pipes are always an empty list.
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
    public partial class MainPathMultiplePoints : ICreateMainPath, IDisposable
    {
        /// <summary>
        /// Points found for one shaft. Only SMP is required, and PipeOutput is read whenever
        /// PipeInput is set.
        /// </summary>
        class LoadedShaftPoints
        {
            public Point3d? PipeInput { get; set; }
            public Point3d? SMP2 { get; set; }
            public Point3d? SMP { get; set; }
            public Point3d? PipeOutput { get; set; }
        }
        private Document doc;

        public IEnumerable<SewageElement> MainElements { get; private set; }

        void ICreateMainPath.LoadMainPathElements() => MainElements = LoadMainPathElements();

        public void UseExistingMainPath(SewageNetwork network) => MainElements = network.GetMainPathElements();

        public IEnumerable<ConnectionPipeData> GetConnectionPipes() => new List<ConnectionPipeData>();

        public MainPathMultiplePoints(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Throws PathException when the pick is cancelled or the polyline yields no points. For
        /// example, three vertices in the single-SMP layout give Shaft 1, Pipe 1, Shaft 2, Pipe 2,
        /// Shaft 3.
        /// </summary>
        public IEnumerable<SewageElement> LoadMainPathElements()
        {
            List<SewageElement> elements = null;
            var points = GetSMPPolylinePoints();
            if (points == null || points.Count == 0)
                throw new PathException("No points returned for main path!");

            var varient = GetUsedPoints();

            IEnumerable<LoadedShaftPoints> shaftPoints = null;
            switch (varient)
            {
                case NetworkShaftPoints.SingleSMP:
                    shaftPoints = GetPoints_SMP(points);
                    break;
                case NetworkShaftPoints.DoubleSMP:
                    shaftPoints = GetPoints_doubleSMP(points);
                    break;
                case NetworkShaftPoints.RAP:
                    // The RAP pairs are read as the RAP-RAP path type reads them: each shaft lies
                    // between its input and output RAP, and the first and last get an outer RAP.
                    PathWithArcs.IPathType rapPath = new PathWithArcs.PathTypes.RAP_RAP();
                    rapPath.InitializePoints(points);
                    rapPath.AutoAssign();
                    shaftPoints = rapPath.ProcessPoints().OfType<PathWithArcs.LoadedPoints.ShaftLoadedPoints>()
                        .Select(x => new LoadedShaftPoints() { PipeInput = x.InRAP, SMP = x.SMP, PipeOutput = x.OutRAP }).ToList();
                    break;
                case NetworkShaftPoints.DoubleSMP_RAP:
                    shaftPoints = GetPoints_doubleSMP_doubleRAP(points);
                    break;
                case NetworkShaftPoints.DoubleRAP_SMP:
                    shaftPoints = GetPoints_doubleRAP_doubleSMP(points);
                    break;
            }

            // Each pipe is added to the list as soon as its start shaft is done. Its segment is
            // completed and attached only on the next iteration, once the end shaft's input point
            // is known, and the last shaft opens no pipe.
            var loadedPoints = shaftPoints.ToArray();
            elements = new List<SewageElement>();
            Pipe pip = null;
            PipeSegment ps = null;
            int pipeInd = 1;
            int shaftInd = 1;
            for(int i = 0; i < loadedPoints.Length; i++)
            {
                var pnt = loadedPoints[i];
                var sh = new Shaft();
                ApplyShaftPoints(pnt, sh);
                sh.Name = "Shaft " + shaftInd++;

                elements.Add(sh);
                if (ps != null)
                {
                    ps.End = !pnt.PipeInput.HasValue
                         ? sh.CenterSMP
                         : CADGraphicsConverter.FromCADPoint(pnt.PipeInput.Value);
                    pip.AddPipeSegment(ps);
                }

                if (i + 1 < loadedPoints.Length)
                {
                    var nextP = new Pipe((string)null);
                    nextP.Name = "Pipe " + pipeInd++;
                    var nextPS = new PipeSegment();
                    nextPS.Start = !pnt.PipeOutput.HasValue
                        ? sh.CenterSMP
                        : CADGraphicsConverter.FromCADPoint(pnt.PipeOutput.Value);

                    elements.Add(nextP);
                    ps = nextPS;
                    pip = nextP;
                }
            }

            return elements;
        }

        /// <summary>
        /// Reads the chosen layout from the static ShaftPoints.Points after the modal dialog
        /// closes. Because the method is virtual, a subclass can supply the layout without the
        /// dialog.
        /// </summary>
        protected virtual NetworkShaftPoints GetUsedPoints()
        {
            var dialog = new ShaftPoints();
            dialog.ShowDialog();

            var varient = ShaftPoints.Points;
            return varient;
        }

        /// <summary>
        /// Returns null when the selection does not end with OK. Otherwise it returns the
        /// polyline's vertices in order, read inside a committed transaction.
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

        /// <summary>
        /// One shaft per vertex, with each vertex used as that shaft's SMP.
        /// </summary>
        private IEnumerable<LoadedShaftPoints> GetPoints_SMP(List<Point3d> points)
        {
            List<LoadedShaftPoints> sh_points = points.Select(x => new LoadedShaftPoints() { SMP = x }).ToList();
            return sh_points;
        }

        /// <summary>
        /// Expects an even count of at least two points, each pair belonging to one shaft. When the
        /// first two points are more than 0.0001 apart, a point 1 unit above the first is put in
        /// front. When the last two are, a point 1 unit below the last is appended. For example, 4
        /// points with both end pairs apart become 6 points.
        /// </summary>
        private void FixDoubleSMP(List<Point3d> points)
        {
            if (points.Count < 2 || points.Count % 2 != 0)
                throw new PathPointsCountException($"Invalid number of points ({points.Count}) (vSMP-SMP).");

            if (points[0].GetVectorTo(points[1]).Length > 0.0001)
                points.Insert(0, points[0].Add(new Vector3d(0, 0, 1)));

            if (points[points.Count - 2].GetVectorTo(points[points.Count - 1]).Length > 0.0001)
                points.Add(points[points.Count - 1].Add(new Vector3d(0, 0, -1)));
        }

        /// <summary>
        /// Expects groups of four points (RAP, vSMP, SMP, RAP) and adds one group's worth of
        /// points: two in front built from the first two points and two at the end built from the
        /// last two. The count therefore stays a multiple of four. For example, p0 (0,0,10) and p1
        /// (2,0,9) give p3 (0,0,11) and p2 = p3 + (p0 - p1) = (-2,0,12), which become the new first
        /// two points.
        /// </summary>
        private void FixRAP2SMP(List<Point3d> points)
        {
            if (points.Count < 4 || points.Count % 4 != 0)
                throw new PathPointsCountException($"Invalid number of points ({points.Count}) (RAP-vSMP-SMP-RAP).");

            var p0 = points[0];
            var p1 = points[1];
            
            var p3 = p0.Add(new Vector3d(0, 0, 1));
            var p2 = p3.Add(p1.GetVectorTo(p0));
            points.Insert(0, p2);
            points.Insert(1, p3);
            

            var count = points.Count;
            var p_1 = points[count - 1];
            var p_2 = points[count - 2];

            var pp3 = p_1.Add(new Vector3d(0, 0, -1));
            var pp2 = pp3.Add(p_2.GetVectorTo(p_1));
            points.Insert(count, pp3);
            points.Insert(count + 1, pp2);
        }

        /// <summary>
        /// Accepts 4, 7, 10 ... points. It mirrors the second point through the first onto the
        /// front, and the second-to-last through the last onto the end. These two added points make
        /// the count a multiple of three. For example, p0 (0,0,5) and p1 (3,0,4) add (-3,0,6) in
        /// front.
        /// </summary>
        private void Fix2RAPSMP(List<Point3d> points)
        {
            if (points.Count < 4 || (points.Count - 4) % 3 != 0)
                throw new PathPointsCountException($"Invalid number of points ({points.Count}) (RAP-SMP-RAP).");
            var p0 = points[0];
            var p1 = points[1];
            var p2 = p0.Add(p1.GetVectorTo(p0));
            points.Insert(0, p2);

            var count = points.Count;
            var p_1 = points[count - 1];
            var p_2 = points[count - 2];

            var pp2 = p_1.Add(p_2.GetVectorTo(p_1));
            points.Insert(count, pp2);

        }

        private IEnumerable<LoadedShaftPoints> GetPoints_doubleSMP(List<Point3d> points)
        {
            var sh_points = new List<LoadedShaftPoints>();
            if (points.Count < 2)
                throw new ArgumentException();
            FixDoubleSMP(points);

            // The order inside each pair is decided once from the first pair and then applied to
            // every pair. When the first point is not lower, pairs are taken as SMP2 then SMP;
            // otherwise each pair is swapped.
            bool first2SMPZ = points[0].Z >= points[1].Z;
            for (int i = 0; i < points.Count; i += 2)
            {
                var node = new LoadedShaftPoints();
                var p0 = points[i];
                var p1 = points[i + 1];

                if (!first2SMPZ)
                {
                    var p = p0;
                    p0 = p1;
                    p1 = p;
                }

                node.SMP2 = p0;
                node.SMP = p1;
                sh_points.Add(node);

            }
            return sh_points;
        }

        private IEnumerable<LoadedShaftPoints> GetPoints_doubleSMP_doubleRAP(List<Point3d> points)
        {
            var sh_points = new List<LoadedShaftPoints>();
            if (points.Count < 4)
                throw new ArgumentException();
            // Here the order is read before the end points are added. When it is false, every
            // group is rotated by one place, so its last point becomes PipeInput and the others
            // shift one slot later.
            bool first2SMPZ = points[0].Z >= points[1].Z;
            FixRAP2SMP(points);

            for (int i = 0; i < points.Count; i += 4)
            {
                var node = new LoadedShaftPoints();
                Point3d? p0 = null, p1 = null, p2 = null, p3 = null;
                p0 = points[i];
                p1 = points[i + 1];
                p2 = points[i + 2];
                p3 = points[i + 3];

                if (!first2SMPZ)
                {
                    var p = p3;
                    p3 = p2;
                    p2 = p1;
                    p1 = p0;
                    p0 = p;
                }

                node.PipeInput = p0;
                node.SMP2 = p1;
                node.SMP = p2;
                node.PipeOutput = p3;
                sh_points.Add(node);
            }
            return sh_points;
        }

        private IEnumerable<LoadedShaftPoints> GetPoints_doubleRAP_doubleSMP(List<Point3d> points)
        {
            var sh_points = new List<LoadedShaftPoints>();
            if (points.Count < 4)
                throw new ArgumentException();
            bool first2SMPZ = points[0].Z >= points[1].Z;
            Fix2RAPSMP(points);

            for (int i = 0; i < points.Count; i += 3)
            {
                var node = new LoadedShaftPoints();
                Point3d? p0 = null, p1 = null, p2 = null;
                p0 = points[i];
                p1 = points[i + 1];
                p2 = points[i + 2];
                

                // When the first point is lower than the second, each group of three is rotated:
                // its last point becomes PipeInput, its first becomes SMP and its middle becomes
                // PipeOutput.
                if (!first2SMPZ)
                {
                    var p = p2;
                    p2 = p1;
                    p1 = p0;
                    p0 = p;
                }

                node.PipeInput = p0;
                node.SMP = p1;
                node.PipeOutput = p2;

                // Replaces the SMP just assigned with p1 passed through GetOnZ, using the output
                // point's Z.
                node.SMP = p1.Value.GetOnZ(p2.Value.Z);

                sh_points.Add(node);
            }
            return sh_points;
        }

        public void Dispose()
        {
            doc = null;
        }


        /// <summary>
        /// Heights default to the SMP's Z and the diameter defaults to 1. When input and output
        /// points are present, their Z values become the pipe heights. The diameter then becomes
        /// twice the distance from the input point to the SMP, after both go through
        /// GetWithHeight(0); a distance of 0.75 gives 1.5 and a cover diameter of 0.9. CenterDMP is
        /// the SMP moved along Z by the shaft's TotalDepth.
        /// </summary>
        static void ApplyShaftPoints(LoadedShaftPoints lsp, Shaft s)
        {
            Point3d smp;
            if (lsp.SMP != null)
                smp = lsp.SMP.Value;
            else
                throw new NotSupportedException("SMP point must exist at this place.");

            s.CenterSMP = CADGraphicsConverter.FromCADPoint(smp);

            s.PipeOutHeight = s.PipeInHeight = s.CenterSMP.Z;
            s.Diameter = 1.0f;
            if (lsp.PipeInput != null)
            {
                s.PipeInHeight = lsp.PipeInput.Value.Z;
                s.PipeOutHeight = lsp.PipeOutput.Value.Z;

                var p = lsp.PipeInput.Value.GetWithHeight(0).GetVectorTo(lsp.SMP.Value.GetWithHeight(0)).Length;
                s.Diameter = p * 2;
            }


            var d = s.Diameter;
            s.DiameterCover = 0.6 * d;
            s.CenterDMP = CADGraphicsConverter.FromCADPoint(smp.Add(new Vector3d(0, 0, s.TotalDepth)));
        }
    }
}
