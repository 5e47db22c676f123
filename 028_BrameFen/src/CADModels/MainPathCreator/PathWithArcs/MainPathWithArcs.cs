/*
 * Builds the main sewage path and its connection pipes from 3D polylines picked in a BricsCAD
 * drawing. A caller first fills the main path in one of two ways. LoadMainPathElements asks
 * interactively for a shaft point layout, a main polyline and an optional terrain polyline, then
 * turns the loaded points into Shaft and Pipe elements. UseExistingMainPath takes the elements of
 * an existing network instead. Either call sets MainPathPolyline3d, MainPathType and MainElements.
 * GetConnectionPipes relies on all three to attach each picked connection polyline to the main
 * element at its end point, and the static create helpers turn loaded points into element
 * geometry.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using BrameFen.Calculations.Connections;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using MyUtilities.Geometry;
using KSopt.Exceptions;
using static Teigha.DatabaseServices.BlockTableRecord;
using BrameFen.Infrastructure;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = Teigha.Geometry.Vector3d;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs
{
    internal class MainPathWithArcs : ICreateMainPath
    {
        private Document doc { get; }
        /// <summary>
        /// Id of the main polyline, set by Initialize or by UseExistingMainPath. GetConnectionPipes
        /// uses it to find where connection pipes touch the path and to refuse the main pipe as a
        /// connection.
        /// </summary>
        private ObjectId MainPathPolyline3d { get; set; }

        /// <summary>
        /// Main path elements in loaded order. GetConnectionPipes and findShaftIndex index into it
        /// through MainPathType.GetElementIndex, so this order must match the indexing of the path
        /// type.
        /// </summary>
        public IEnumerable<SewageElement> MainElements { get; private set; }
        private IPathType MainPathType { get; set; }
        private Initialization mainInitialization { get; set; }
        /// <summary>
        /// Set by whichever loader runs first. Any later call to either loader throws, even if the
        /// first call was cancelled, so each instance loads one main path at most.
        /// </summary>
        private bool mainPathSet = false;
        
        public MainPathWithArcs(Document doc)
        {
            this.doc = doc;
        }
        /// <summary>
        /// Shows the layout dialog modally. Closing it without OK throws UserCanceledException,
        /// which Initialize turns into a null result. Otherwise the layout chosen in the dialog is
        /// returned.
        /// </summary>
        protected virtual NetworkShaftPoints GetUsedPoints()
        {
            ShaftPointWPF ui = new ShaftPointWPF();
            ui.ShowDialog();
            if(!ui.CloseOk) throw new MyExceptions.UserCanceledException("Cancel used points selection.");
            NetworkShaftPoints points = ShaftPoints.Points;
            points = ui.Points;
            return points;
            
        }
        /// <summary>
        /// Returns null if the user cancels at any prompt, so callers must check for null.
        /// Otherwise it returns the path type together with an automatic or manual point selection
        /// bound to the chosen polyline.
        /// </summary>
        private Initialization Initialize()
        {
            try
            {
                UserData ud = new UserData();
                NetworkShaftPoints userpoints = GetUsedPoints();
                IPathType pathtype = null;
                // Maps the chosen layout to its path type. A layout not listed here leaves
                // pathtype null.
                switch (userpoints)
                {
                    case NetworkShaftPoints.SingleSMP:
                        pathtype = new SMP();
                        break;
                    case NetworkShaftPoints.DoubleSMP:
                        pathtype = new SMP2_SMP();
                        break;
                    case NetworkShaftPoints.RAP:
                        pathtype = new RAP_RAP();
                        break;
                    case NetworkShaftPoints.DoubleSMP_RAP:
                        pathtype = new RAP_SMP2_SMP_RAP();
                        break;
                    case NetworkShaftPoints.DoubleRAP_SMP:
                        pathtype = new RAP_SMP_RAP();
                        break;
                }
                MainPathType = pathtype;
                ObjectId main3d = ObjectId.Null;
                ObjectId? terrain3d = null;
                bool ok = false;
                // Repeats until the user picks a polyline that does not already belong to a
                // network. Escape ends the loop through the cancel exception.
                do
                {
                    PromptEntityOptions prompt = new PromptEntityOptions("Select main Polyline3d: ");
                    prompt.SetRejectMessage("Not a Polyline3d!");
                    prompt.AddAllowedClass(typeof(Polyline3d), true);
                    PromptEntityResult res = doc.Editor.GetEntity(prompt);
                    if (res.Status != PromptStatus.OK) throw new MyExceptions.UserCanceledException("");
                    if (EntityDataManager.DoesBelongToNetwork(doc, res.ObjectId))
                    {
                        doc.Editor.WriteMessage("Polyline already belongs to network! Select another one.");
                    }
                    else
                    {
                        ok = true;
                        main3d = res.ObjectId;
                        // Reuses the same options for the terrain prompt, so only a Polyline3d is
                        // accepted again. AllowNone lets Enter skip the terrain, which leaves
                        // terrain3d null; any other non-OK status cancels.
                        prompt.Message = "Select terrain Polyline3d: ";
                        prompt.AllowNone = true;
                        res = doc.Editor.GetEntity(prompt);
                        if (res.Status == PromptStatus.OK) terrain3d = res.ObjectId;
                        else if (res.Status != PromptStatus.None) throw new MyExceptions.UserCanceledException("");
                        bool flipPolyline = true;
                        if (flipPolyline)
                        {
                            using (var tr = doc.StartTransaction(true))
                            {
                                var mainPoly3dToFlip = tr.GetObjectRead<Polyline3d>(main3d);
                                var mainPoints3d = mainPoly3dToFlip.GetPoints(tr);
                                // Reverses the vertices when the first one is lower than the last,
                                // so the path always starts at its higher end. For example, start
                                // Z 100 and end Z 102 get swapped, giving start 102 and end 100.
                                // The terrain polyline is reversed only in this case, so both
                                // lines keep running the same way.
                                if (mainPoints3d.First().Z < mainPoints3d.Last().Z)
                                {
                                    mainPoly3dToFlip.UpgradeOpen();
                                    mainPoly3dToFlip.ReplacePoints(tr, mainPoints3d.Reverse().ToArray());

                                    if (terrain3d.HasValue && !terrain3d.Value.IsNull)
                                    {
                                        
                                        var terrainPoints3d = tr.GetObjectWrite<Polyline3d>(terrain3d.Value).GetPoints(tr);
                                        tr.GetObjectWrite<Polyline3d>(terrain3d.Value).ReplacePoints(tr, terrainPoints3d.Reverse().ToArray());
                                    }
                                }
                            }
                        }
                    }
                } while (!ok);
                bool manual = false;

                // A main polyline with exactly the path type's minimum number of vertices skips
                // the segment question and always uses automatic selection.
                using (var tr = doc.StartTransaction(false))
                {
                    var poly3d = tr.GetObjectRead<Polyline3d>(main3d);
                    var pts3d = poly3d.GetPoints(tr);
                    if (pts3d.Count() == MainPathType.MinimumPointsCount) manual = true;
                    tr.Commit();
                }
                if (!manual)
                {
                    PromptKeywordOptions opt = new PromptKeywordOptions("Segments exist (LHP or KMP points)? ");
                    opt.Keywords.Add("Yes");
                    opt.Keywords.Add("No");
                    opt.Keywords.Default = opt.Keywords[1].DisplayName;
                    opt.AllowArbitraryInput = false;
                    opt.AllowNone = false;
                    PromptResult res = doc.Editor.GetKeywords(opt);
                    if (res.Status != PromptStatus.OK) throw new MyExceptions.UserCanceledException("");
                    // Answering Yes picks ManualSelection below and No picks AutoSelection. The
                    // keyword is compared in lower case.
                    ud.IsManual = (res.StringResult.ToLower() == "yes");
                }
                else
                {
                    ud.IsManual = false;
                }
                ud.Points = userpoints;
                ud.Poly3d = main3d;
                MainPathPolyline3d = main3d;
                PointsSelection selection;
                if (ud.IsManual) selection = new ManualSelection(doc, ud.Poly3d, pathtype, terrain3d);
                else selection = new AutoSelection(doc, ud.Poly3d, pathtype, terrain3d);
                
                return new Initialization() { PathType = pathtype, Selection = selection };
            }
            catch (MyExceptions.UserCanceledException)
            {
                return null;
            }
        }
        /// <summary>
        /// Runs as an iterator, so nothing is prompted until a caller enumerates it, and each item
        /// is yielded right after one pick. Enter ends the list. Escape, or a connection selection
        /// that returns null, yields a single null and then stops, so consumers should treat null
        /// as a cancellation. The finally block deletes the main selection's marker when
        /// enumeration ends or the enumerator is disposed, which LoadMainPathElements prepared by
        /// setting ManuallyDeleteMarker.
        /// </summary>
        public IEnumerable<ConnectionPipeData> GetConnectionPipes()
        {
            try
            {
                using (var marker = new SelectionMarker(doc, MainPathPolyline3d))
                {
                    List<ConnectionPipeData> connections = new List<ConnectionPipeData>();
                    IPathType pathtype = new ConnectionAP();
                    // Ids already picked in this run. An id is added before its end point is
                    // checked, so a polyline rejected for not touching the main path cannot be
                    // picked again here.
                    HashSet<ObjectId> connectionPipesId = new HashSet<ObjectId>();
                    int connectionPipesCounter = 0;
                    int inputPipesCounter = 0;
                    while (true)
                    {
                        PromptEntityOptions opt = new PromptEntityOptions("Select connection pipe (press Enter to continue):");
                        opt.AllowNone = true;
                        opt.SetRejectMessage("Not a 3d Polyline!");
                        opt.AddAllowedClass(typeof(Polyline3d), true);
                        PromptEntityResult res = doc.Editor.GetEntity(opt);
                        if (res.Status == PromptStatus.None) break;
                        if (res.Status != PromptStatus.OK) { yield return null; yield break; }
                        if (MainPathPolyline3d == res.ObjectId)
                        {
                            doc.Editor.WriteMessage("\nMain pipe can't be selected!!\n");
                            continue;
                        }
                        else if (connectionPipesId.Contains(res.ObjectId))
                        {
                            doc.Editor.WriteMessage("\nPolyline has already been selected!\n");
                            continue;
                        }
                        connectionPipesId.Add(res.ObjectId);
                        ObjectId connPoly3dId = res.ObjectId;
                        // Becomes either a parameter on the main polyline or the index of a main
                        // vertex, and is then passed to GetElementIndex.
                        double connectionParameter = 0;
                        // checking right end of connection polyline
                        using (var tr = doc.StartTransaction(false))
                        {
                            var pl = tr.GetObjectRead<Polyline3d>(connPoly3dId);
                            var plMain = tr.GetObjectRead<Polyline3d>(MainPathPolyline3d);
                            var mainPoints = plMain.GetPoints(tr);   // actual list of points, doesn't have to be equal to MainElements
                            int shaftIndex = 0;
                            // Four tests in order: the end point lies on the main polyline; the
                            // start point does, in which case the polyline is reversed; the end
                            // point matches a shaft vertex in plan; or the start point does, again
                            // with a reversal. After any of these the end point is the connection
                            // point that later code relies on. Otherwise the pick is skipped with
                            // a message.
                            if (plMain.IsPointOnPolyline(pl.EndPoint))
                            {
                                connectionParameter = plMain.GetParameterAtPoint(pl.EndPoint);
                            }
                            else if (plMain.IsPointOnPolyline(pl.StartPoint))
                            {
                                // need to change direction of polyline so that End Point is on mainPolyline
                                pl.UpgradeOpen();
                                var pts = pl.GetPoints(tr);
                                pl.ReplacePoints(tr, pts.Reverse().ToArray());
                                connectionParameter = plMain.GetParameterAtPoint(pl.EndPoint);
                            }
                            else if ((shaftIndex = findShaftIndex(pl.EndPoint, mainPoints)) != -1)
                            {
                                // A matching shaft vertex passes its vertex index on, the same
                                // value findShaftIndex feeds to GetElementIndex.
                                connectionParameter = shaftIndex;
                            }
                            else if ((shaftIndex = findShaftIndex(pl.StartPoint, mainPoints)) != -1)
                            {
                                // need to change direction of polyline so that End Point is on mainPolyline
                                pl.UpgradeOpen();
                                var pts = pl.GetPoints(tr);
                                pl.ReplacePoints(tr, pts.Reverse().ToArray());
                                connectionParameter = shaftIndex;
                            }
                            else
                            {
                                doc.Editor.WriteMessage("\nConnection point is not on main polyline!\n");
                                continue;
                            }
                            tr.Commit();
                        }

                        PointsSelection selection = new ConnectionManualSelection(doc, connPoly3dId, pathtype);
                        // The main element found at the connection decides the branch below. A
                        // shaft is treated as an input pipe and a pipe as a side connection. If
                        // the element is neither, pos keeps its defaults.
                        int elementIndex = MainPathType.GetElementIndex(connectionParameter);
                        SewageElement element = MainElements.ElementAt(elementIndex);
                        Shaft shaft = element as Shaft;
                        Pipe pipe = element as Pipe;
                        var loadedPoints = selection.GetPoints();
                        if (loadedPoints == null) { yield return null; yield break; }
                        // ConnectionAP selections must give exactly two loaded points. The first
                        // element built is cast to Shaft and the last to Pipe, so they must come
                        // out in that order.
                        if (loadedPoints.Count() != 2) throw new PathException("Connection must have 2 points.");
                        var elements = createForConnection(loadedPoints, element);
                        Pipe connectionPipe = (Pipe)elements.Last();

                        ConnectionPipeData cpd;
                        using (var tr = doc.StartTransaction(false))
                        {
                            var pl3d = tr.GetObjectRead<Polyline3d>(MainPathPolyline3d);
                            var connPl3d = tr.GetObjectRead<Polyline3d>(connPoly3dId);
                            double param = pl3d.EndParam;
                            ConnectionPosition pos = new ConnectionPosition();
                            Vector3d connectionPipeVector;
                            // Moves the last vertex of the connection polyline onto the shaft's
                            // SMP centre. Distance2d keeps the old end height minus the SMP
                            // height, so an end at Z 101.2 over an SMP at Z 100.0 stores 1.2. The
                            // direction is taken over the last 0.01 of parameter after the move,
                            // so the angle follows the adjusted final segment.
                            if (shaft != null)
                            {
                                List<Point3d> points = connPl3d.GetPoints(tr).ToList();
                                double distance = points.Last().Z - shaft.CenterSMP.Z;
                                points.RemoveAt(points.Count - 1);
                                points.Add(shaft.CenterSMP.ToCADPoint());
                                connPl3d.UpgradeOpen();
                                connPl3d.ReplacePoints(tr, points.ToArray());

                                Point3d p1 = connPl3d.GetPointAtParameter(connPl3d.EndParam - 0.01);
                                Point3d p2 = connPl3d.EndPoint;
                                bool moveToSMP = connectionParameter - Math.Truncate(connectionParameter) > 0.01;
                                bool isManual = false;
                                connectionPipeVector = p1.GetVectorTo(p2);
                                marker.AddInput(connPoly3dId);
                                inputPipesCounter++;
                                pos.Distance2d = distance;
                                double angle = PipeConnectionCalculation.GetInputShaftAngleDeg(connectionPipeVector.FromCADVector());
                                pos.AngleDeg = angle;
                            }
                            else if (pipe != null)
                            {
                                connectionPipeVector = connPl3d.GetPointAtParameter(connPl3d.EndParam - 0.01).GetVectorTo(connPl3d.GetPointAtParameter(connPl3d.EndParam));
                                marker.AddConnection(connPoly3dId);
                                connectionPipesCounter++;
                                Point3d pipeStartFixed = pl3d.GetClosestPointTo(pipe.Start.ToCADPoint(), false);
                                double distance1 = pl3d.GetDistAtPoint(pipeStartFixed);
                                double distance2 = pl3d.GetDistAtPoint(connPl3d.EndPoint);
                                double distance = distance2 - distance1;
                                pos.Distance2d = distance;
                                Point3d p1 = pl3d.GetPointAtDist(distance2 - 0.01);
                                Point3d p2 = pl3d.GetPointAtDist(distance2);
                                Vector3d pipeVector = p1.GetVectorTo(p2);
                                double angle = PipeConnectionCalculation.GetConnectionPipeAngleDeg(pipeVector.FromCADVector(), connectionPipeVector.FromCADVector());
                                pos.AngleDeg = angle;
                            }

                            cpd = new ConnectionPipeData()
                            {
                                MainElement = element,
                                StartShaft = (Shaft)elements.First(),
                                ConnectionPipe = (Pipe)elements.Last(),
                                Position = pos,
                            };

                            tr.Commit();
                        }
                        doc.Editor.WriteMessage($"\nPipe selected!\n Connection pipes:{connectionPipesCounter}  Input pipes:{inputPipesCounter}\n");
                        yield return cpd;
                    }
                }
            }
            finally
            {
                mainInitialization?.Selection.DeleteMarker();
            }
        }
        /// <summary>
        /// Compares in plan only, with a 1e-5 tolerance, and the first matching vertex decides the
        /// result. If that vertex maps to an element that is not a Shaft, the method returns -1
        /// without checking later vertices. For example, if vertex 3 matches and GetElementIndex(3)
        /// gives a pipe, the result is -1.
        /// </summary>
        private int findShaftIndex(Point3d pt, IEnumerable<Point3d> points)
        {
            Point2d pt2d = pt.GetAs2d();
            int count = points.Count();
            for (int i = 0; i < count; i++)
            {
                Point3d ptToCompare = points.ElementAt(i);
                double dist = ptToCompare.GetAs2d().GetDistanceTo(pt2d);
                if (Math.Abs(dist) < 0.00001)
                {
                    int index = MainPathType.GetElementIndex(i);
                    SewageElement sz = MainElements.ElementAt(index);
                    if (sz is not Shaft) return -1;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds elements in the order of the loaded points and skips types it does not handle.
        /// FakeShaftLoadedPoints is tested first and becomes a ConnectionStartShaft at OutRAP with
        /// depth 1. Its DMP is the SMP raised by 1, so OutRAP Z 98.4 gives a DMP at Z 99.4.
        /// </summary>
        private IEnumerable<SewageElement> createForConnection(IEnumerable<ILoadedPoints> pts, SewageElement mainPathElement)
        {
            ILoadedPoints[] ldpts = pts.ToArray();
            List<SewageElement> sz = new List<SewageElement>();
            int shaftsCounter = 1;
            for (int shaftsCount = 1, i = 0; i < ldpts.Length; i++)
            {
                ILoadedPoints ldpt = ldpts[i];
                if (ldpt is FakeShaftLoadedPoints fsp)
                {
                    ConnectionStartShaft startShaft = new ConnectionStartShaft();
                    startShaft.CenterSMP = fsp.OutRAP.FromCADPoint();
                    startShaft.PipeOutHeight = fsp.OutRAP.Z;
                    startShaft.TotalDepth = 1;
                    startShaft.CenterDMP = startShaft.CenterSMP.Add(new MyUtilities.Geometry.Vector3d(0, 0, startShaft.TotalDepth));
                    sz.Add(startShaft);
                }
                else if (ldpt is ShaftLoadedPoints slp)
                {
                    Shaft shaft = new Shaft();
                    createConnectionShaft(slp, shaft);
                    sz.Add(shaft);
                }
                else if (ldpt is PipeLoadedPoints plp)
                {
                    Pipe pipe = new Pipe();
                    createConnectionPipe(plp, pipe);
                    sz.Add(pipe);
                }
            }
            return sz;
        }

        /// <summary>
        /// Takes the elements of an existing network and draws a new Polyline3d through the
        /// network's DoubleRAP_SMP shaft points, so connection lookups have a polyline to test
        /// against. The path type is set to RAP_SMP_RAP and given the same points, so
        /// GetElementIndex lines up with those elements.
        /// </summary>
        public void UseExistingMainPath(SewageNetwork network)
        {
            if (mainPathSet) throw new NotSupportedException("Main path already set");
            mainPathSet = true;
            MainElements = network.GetMainPathElements();
            var points = network.GetShaftPoints(NetworkShaftPoints.DoubleRAP_SMP);
            using (var tr = doc.StartTransaction(true))
            {
                var poly = tr.CreateEntity<Polyline3d>();
                poly.AddPoints(points.Select(x => x.ToCADPoint()).ToArray());
                MainPathPolyline3d = poly.Id;
            }
            MainPathType = new RAP_SMP_RAP();
            MainPathType.InitializePoints(points.Select(x => x.ToCADPoint()).ToList());
            MainPathType.AutoAssign();

        }
        /// <summary>
        /// A cancel in Initialize, or an empty point list, returns without setting MainElements
        /// while mainPathSet stays true. Loaded shafts and pipes are added in order, and any other
        /// loaded point type is ignored.
        /// </summary>
        public void LoadMainPathElements()
        {
            if (mainPathSet) throw new NotSupportedException("Main path already set");
            mainPathSet = true;
            mainInitialization = Initialize();
            if (mainInitialization == null) return;
            var pts = mainInitialization.Selection.GetPoints();
            if (pts == null || pts.Count() == 0) return;
            mainInitialization.Selection.ManuallyDeleteMarker = true;
            ILoadedPoints[] ldpts = pts.ToArray();
            List<SewageElement> sz = new List<SewageElement>();
            int shaftsCounter = 1;
            for (int i = 0; i < ldpts.Length; i++)
            {
                ILoadedPoints ldpt = ldpts[i];
                if (ldpt is ShaftLoadedPoints slp)
                {
                    Shaft shaft = new Shaft();
                    createShaft(slp, shaft);
                    sz.Add(shaft);
                }
                else if (ldpt is PipeLoadedPoints plp)
                {
                    Pipe pipe = new Pipe();
                    createPipe(plp, pipe);
                    sz.Add(pipe);
                }
            }
            MainElements = sz;
        }
        /// <summary>
        /// Requires SMP. The inflow height is taken from SMP2's Z, or from SMP's Z if SMP2 is
        /// missing, and the outflow height from SMP's Z. When InRAP exists, OutRAP must exist too:
        /// both heights come from them, and the diameter becomes twice the plan distance from InRAP
        /// to SMP, so 0.5 gives 1.0. The cover diameter is 0.6 times the diameter. TotalDepth is
        /// the inflow height minus the SMP Z, plus 0.5, plus ConeDepth, and the DMP is the SMP
        /// raised by that depth. For example, inflow 101.0, SMP 100.0 and ConeDepth 0.6 give a
        /// depth of 2.1 and a DMP at Z 102.1.
        /// </summary>
        internal static void createConnectionShaft(ShaftLoadedPoints lsp, Shaft s)
        {
            Point3d smp;
            if (lsp.SMP != null) smp = lsp.SMP.Value;
            else
            {
                throw new NotSupportedException("SMP point must exist at this place.");
            }
            s.CenterSMP = smp.FromCADPoint();
            s.PipeInHeight = lsp.SMP2?.Z ?? smp.Z;
            s.PipeOutHeight = s.CenterSMP.Z;
            s.Diameter = KsoptDefaults.Current.ShaftDiameter;
            if (lsp.InRAP != null)
            {
                s.PipeInHeight = lsp.InRAP.Value.Z;
                s.PipeOutHeight = lsp.OutRAP.Value.Z;
                double newDia = lsp.InRAP.Value.GetWithHeight(0).GetVectorTo(lsp.SMP.Value.GetWithHeight(0)).Length;
                s.Diameter = newDia * 2;
            }
            double dia = s.Diameter;
            s.DiameterCover = 0.6 * dia;
            s.TotalDepth = s.PipeInHeight - s.CenterSMP.Z + 0.5 + s.ConeDepth;
            s.CenterDMP = smp.Add(new Vector3d(0, 0, s.TotalDepth)).FromCADPoint();
        }
        /// <summary>
        /// Uses the default connection pipe diameter. Each loaded segment becomes a PipeSegment and
        /// becomes an arc when it has a middle point. All segments are added in one call, in their
        /// loaded order.
        /// </summary>
        internal static void createConnectionPipe(PipeLoadedPoints plp, Pipe p)
        {
            p.Diameter = KsoptDefaults.Current.ConnectionPipeDiameter;
            var sgs = plp.Segments.Select(sg =>
            {
                var seg = new PipeSegment()
                {
                    Start = sg.Start.FromCADPoint(),
                    End = sg.End.FromCADPoint(),
                };
                if (sg.Middle.HasValue) seg.SetArcPoint(sg.Middle.Value.FromCADPoint());
                return seg;
            });
            p.AddPipeSegment(sgs.ToArray());
        }
        /// <summary>
        /// Sets heights, diameter and cover the same way as createConnectionShaft; only the depth
        /// differs. A given DMP is used directly, and the depth is its Z minus the SMP Z. Without a
        /// DMP, the depth is the inflow height minus the SMP Z, plus 1, plus ConeDepth, so inflow
        /// 101.0, SMP 100.0 and ConeDepth 0.6 give 2.6.
        /// </summary>
        internal static void createShaft(ShaftLoadedPoints lsp, Shaft s)
        {
            Point3d smp;
            if (lsp.SMP != null) smp = lsp.SMP.Value;
            else
            {
                throw new NotSupportedException("SMP point must exist at this place.");
            }
            s.CenterSMP = smp.FromCADPoint();
            s.PipeInHeight = lsp.SMP2?.Z ?? smp.Z;
            s.PipeOutHeight = s.CenterSMP.Z;
            s.Diameter = KsoptDefaults.Current.ShaftDiameter;
            if (lsp.InRAP != null)
            {
                s.PipeInHeight = lsp.InRAP.Value.Z;
                s.PipeOutHeight = lsp.OutRAP.Value.Z;
                double newDia = lsp.InRAP.Value.GetWithHeight(0).GetVectorTo(lsp.SMP.Value.GetWithHeight(0)).Length;
                s.Diameter = newDia * 2;
            }
            double dia = s.Diameter;
            s.DiameterCover = 0.6 * dia;
            double totalDepth = 0;
            if (lsp.DMP != null) totalDepth = lsp.DMP.Value.Z - s.CenterSMP.Z;
            else totalDepth = s.PipeInHeight - s.CenterSMP.Z + 1 + s.ConeDepth;
            if (lsp.DMP != null) s.CenterDMP = lsp.DMP.Value.FromCADPoint();
            else s.CenterDMP = smp.Add(new Vector3d(0, 0, totalDepth)).FromCADPoint();
            s.TotalDepth = totalDepth;
        }
        /// <summary>
        /// Same conversion as createConnectionPipe, but with the default main pipe diameter.
        /// </summary>
        internal static void createPipe(PipeLoadedPoints plp, Pipe p)
        {
            p.Diameter = KsoptDefaults.Current.PipeDiameter;
            var sgs = plp.Segments.Select(sg =>
            {
                var seg = new PipeSegment()
                {
                    Start = sg.Start.FromCADPoint(),
                    End = sg.End.FromCADPoint(),
                };
                if (sg.Middle.HasValue) seg.SetArcPoint(sg.Middle.Value.FromCADPoint());
                return seg;
            });
            p.AddPipeSegment(sgs.ToArray());
        }
        /// <summary>
        /// Holds the choices Initialize collects before it creates the point selection.
        /// </summary>
        private class UserData
        {
            public NetworkShaftPoints Points { get; set; }
            public bool IsManual { get; set; }
            public ObjectId Poly3d { get; set; }
        }
        /// <summary>
        /// Result of Initialize. LoadMainPathElements reads points from Selection, and
        /// GetConnectionPipes later deletes Selection's marker.
        /// </summary>
        private class Initialization
        {
            public IPathType PathType { get; set; }
            public PointsSelection Selection { get; set; }
        }
    }
}
