/*
 * Builds a path whose shafts run between paired points, with each SMP directly preceded by an
 * SMP2, the first point fixed as SMP and the last as SMP2. The constructor fills per-state rule
 * tables that CanUserSelectPoint and CheckCurrentState consult. Initialize sets the two fixed ends
 * and hooks a PointChanged handler that keeps each newly set SMP paired with the SMP2 before it,
 * and AutoAssign fills an even-length list with such pairs. ProcessPoints first requires
 * CheckCurrentState to pass, then pads the points with a synthetic point above the start and one
 * below the end and emits alternating shaft and pipe records. ExtractShafts reports the same
 * shafts as index pairs.
 */
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point3d = Teigha.Geometry.Point3d;
using Vector2d = Teigha.Geometry.Vector2d;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class SMP2_SMP : PathTypeBase
    {
        public override SupportedPoint MainPointType => SupportedPoint.SMP;
        /// <summary>
        /// Two is also the smallest count IsPointCountValid accepts, because counts must be even:
        /// one SMP at index 0 and one SMP2 at the end.
        /// </summary>
        public override int MinimumPointsCount => 2;


        /// <summary>
        /// Fills the rule managers of the MainPoint, LhpPoint and KmpPoint selection states. Which
        /// one is consulted depends on currentState, which SetState changes; AutoAssign switches to
        /// KmpPoint.
        /// </summary>
        public SMP2_SMP()
        {  
            InitializeMainState();
            InitializeLhpState();
            InitializeKmpState();
        }

        
        /// <summary>
        /// MainPoint state knows only SMP and SMP2. Its user rules are keyed by SMP alone, and its
        /// path rules by SMP and SMP2.
        /// </summary>
        private void InitializeMainState()
        {
            RuleManager userRuleManager = new RuleManager();

            // SMP
            PathRules fromSmpUserRules = new PathRules();
            fromSmpUserRules.AddRule(null, null, true); // Any point
            fromSmpUserRules.AddRule(null, SupportedPoint.SMP2, false); // Not end
            userRuleManager.AddRule(SupportedPoint.SMP, fromSmpUserRules);

            allStates[PointSelectionState.MainPoint].UserRules = userRuleManager;


            RuleManager pathRuleManager = new RuleManager();

            //SMP
            PathRules fromSmpPathRules = new PathRules();
            // In all three states, every path rule keyed by SMP has SMP2 as its first argument,
            // and every rule keyed by SMP2 has SMP as its second, with the flag false.
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, null, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.SMP2, false);

            // SMP2
            PathRules fromSmp2PathRules = new PathRules();
            fromSmp2PathRules.AddRule(null, SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, false);

            pathRuleManager.AddRule(SupportedPoint.SMP, fromSmpPathRules);
            pathRuleManager.AddRule(SupportedPoint.SMP2, fromSmp2PathRules);

            allStates[PointSelectionState.MainPoint].PathRules = pathRuleManager;
        }

        /// <summary>
        /// Adds LHP to the main state. For LHP-keyed entries the flag is true only when both
        /// arguments are null or LHP, and false as soon as SMP or SMP2 appears.
        /// </summary>
        private void InitializeLhpState()
        {
            RuleManager userRuleManager = new RuleManager();

            // LHP
            PathRules fromLhpUserRules = new PathRules();
            fromLhpUserRules.AddRule(null, null, true); // Any point
            fromLhpUserRules.AddRule(null, SupportedPoint.LHP, true); // LHP point
            fromLhpUserRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true); // LHP point
            fromLhpUserRules.AddRule(SupportedPoint.SMP, null, false);
            fromLhpUserRules.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, false);
            fromLhpUserRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP2, false);
            fromLhpUserRules.AddRule(null, SupportedPoint.SMP2, false);
            fromLhpUserRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP2, false);
            userRuleManager.AddRule(SupportedPoint.LHP, fromLhpUserRules);

            allStates[PointSelectionState.LhpPoint].UserRules = userRuleManager;


            RuleManager pathRuleManager = new RuleManager();


            //SMP
            PathRules fromSmpPathRules = new PathRules();
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, null, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.LHP, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.SMP2, false);

            //SMP2
            PathRules fromSmp2PathRules = new PathRules();
            fromSmp2PathRules.AddRule(null,SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.SMP,SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.LHP,SupportedPoint.SMP, false);

            //LHP
            PathRules fromLHPPathRules = new PathRules();
            // The LHP path rules repeat the LHP user rules entry for entry.
            fromLHPPathRules.AddRule(null, null, true);
            fromLHPPathRules.AddRule(null, SupportedPoint.LHP, true);
            fromLHPPathRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            fromLHPPathRules.AddRule(SupportedPoint.SMP, null, false);
            fromLHPPathRules.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, false);
            fromLHPPathRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP2, false);
            fromLHPPathRules.AddRule(null, SupportedPoint.SMP2, false);
            fromLHPPathRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP2, false);


            pathRuleManager.AddRule(SupportedPoint.SMP,fromSmpPathRules);
            pathRuleManager.AddRule(SupportedPoint.SMP2, fromSmp2PathRules);
            pathRuleManager.AddRule(SupportedPoint.LHP, fromLHPPathRules);

            allStates[PointSelectionState.LhpPoint].PathRules = pathRuleManager;
        }

        /// <summary>
        /// Adds KMP keys and arguments. Here LHP- and KMP-keyed entries are true only for pairs
        /// drawn from null, LHP and KMP, and false whenever SMP or SMP2 is one of the arguments.
        /// </summary>
        private void InitializeKmpState()
        {
            allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager(); // Manager without any rules

            RuleManager pathRuleManager = new RuleManager();

            //SMP
            PathRules fromSmpPathRules = new PathRules();
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, null, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.LHP, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.SMP2, false);
            fromSmpPathRules.AddRule(SupportedPoint.SMP2, SupportedPoint.KMP, false);

            //SMP2
            PathRules fromSmp2PathRules = new PathRules();
            fromSmp2PathRules.AddRule(null, SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP, false);
            fromSmp2PathRules.AddRule(SupportedPoint.KMP, SupportedPoint.SMP, false);

            //LHP
            PathRules fromLhpPathRules = new PathRules();
            fromLhpPathRules.AddRule(null,null,true);
            fromLhpPathRules.AddRule(null,SupportedPoint.LHP,true);
            fromLhpPathRules.AddRule(null, SupportedPoint.KMP, true);
            fromLhpPathRules.AddRule(SupportedPoint.LHP,SupportedPoint.LHP,true);
            fromLhpPathRules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            fromLhpPathRules.AddRule(SupportedPoint.SMP, null, false);
            fromLhpPathRules.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, false);
            fromLhpPathRules.AddRule(SupportedPoint.SMP, SupportedPoint.KMP, false);
            fromLhpPathRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP2, false);
            fromLhpPathRules.AddRule(null, SupportedPoint.SMP2, false);
            fromLhpPathRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP2, false);
            fromLhpPathRules.AddRule(SupportedPoint.KMP, SupportedPoint.SMP2, false);

            //KMP
            PathRules fromKmpPathRules = new PathRules();
            fromKmpPathRules.AddRule(null,null,true);
            fromKmpPathRules.AddRule(null,SupportedPoint.KMP, true);
            fromKmpPathRules.AddRule(null,SupportedPoint.LHP,true);
            fromKmpPathRules.AddRule(null,SupportedPoint.SMP2,false);
            fromKmpPathRules.AddRule(SupportedPoint.KMP,SupportedPoint.KMP,true);
            fromKmpPathRules.AddRule(SupportedPoint.KMP,SupportedPoint.LHP,true);
            fromKmpPathRules.AddRule(SupportedPoint.KMP,SupportedPoint.SMP2,false);
            fromKmpPathRules.AddRule(SupportedPoint.LHP,SupportedPoint.LHP,true);
            fromKmpPathRules.AddRule(SupportedPoint.LHP,SupportedPoint.SMP2,false);
            fromKmpPathRules.AddRule(SupportedPoint.SMP,null,false);
            fromKmpPathRules.AddRule(SupportedPoint.SMP,SupportedPoint.LHP,false);
            fromKmpPathRules.AddRule(SupportedPoint.SMP,SupportedPoint.KMP,false);
            fromKmpPathRules.AddRule(SupportedPoint.SMP,SupportedPoint.SMP2,false);
            

            pathRuleManager.AddRule(SupportedPoint.SMP,fromSmpPathRules); 
            pathRuleManager.AddRule(SupportedPoint.SMP2,fromSmp2PathRules);
            pathRuleManager.AddRule(SupportedPoint.LHP,fromLhpPathRules);
            pathRuleManager.AddRule(SupportedPoint.KMP,fromKmpPathRules);
            allStates[PointSelectionState.KmpPoint].PathRules = pathRuleManager;

        }

        /// <summary>
        /// Initializes the point collection with default values (SMP-SMP2).
        /// </summary>
        protected override IEnumerable<DefaultPoint> Initialize()
        {
            // Rejects fewer than MinimumPointsCount (2) points; the message text is passed on as
            // written.
            if (NumberOfPoints < MinimumPointsCount)
                throw new MyExceptions.NotSupportedException("SMP must have at least 4 points.", null);

            var defaultPoints = new List<DefaultPoint>();

            defaultPoints.Add(new DefaultPoint(0, SupportedPoint.SMP));
            // Only the two ends get a type here; interior points stay null until the user or
            // AutoAssign sets them.
            defaultPoints.Add(new DefaultPoint(NumberOfPoints-1, SupportedPoint.SMP2));
            
            foreach (var defaultPoint in defaultPoints) 
                setMask(defaultPoint.Index, defaultPoint.Point);

            // Subscribed after the defaults are written, so setting index 0 to SMP does not reach
            // the handler, which would otherwise call setMask on index -1.
            PointChanged += SMP2_SMP_PointChangedWrapper;

            return defaultPoints;
        }

        /// <summary>
        /// Wrapper around SMP SMP2 point change event to prevent stack overflow
        /// </summary>
        /// <param name="e"></param>
        private void SMP2_SMP_PointChangedWrapper(PointTypeChangedEventArgs e)
        {
            // Detaching first means setMask calls made inside the handler cannot re-enter it. The
            // finally block reattaches it even when the handler throws.
            try
            {
                PointChanged -= SMP2_SMP_PointChangedWrapper;
                SMP2_SMP_PointChanged(e);
            }
            finally
            {
                PointChanged += SMP2_SMP_PointChangedWrapper;
            }
        }

        private void SMP2_SMP_PointChanged(PointTypeChangedEventArgs obj)
        {
            // Undoes the pairing of the old type. Example: removing an SMP from index 4 clears
            // index 3, and removing an SMP2 from index 3 clears index 4.
            if (obj.OldValue != null)
            {
                if (obj.OldValue == SupportedPoint.SMP)
                    setMask(obj.Index - 1, null);
                if (obj.OldValue == SupportedPoint.SMP2)
                    setMask(obj.Index + 1, null);
            }

            if (obj.NewValue == null)
                return;

            switch (obj.NewValue)
            {
                // A new SMP at index 4 writes SMP2 at index 3. SMP2, LHP and KMP get no partner.
                case SupportedPoint.SMP:
                    setMask(obj.Index - 1, SupportedPoint.SMP2);
                    break;
                case SupportedPoint.SMP2:
                case SupportedPoint.LHP:
                case SupportedPoint.KMP:
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no issue is found; ProcessPoints tests for null.
        /// </summary>
        public override List<RuleCheckItem> CheckCurrentState()
        {
            if (maskInitialized == false)
                throw new InvalidOperationException("Not initialized!");

            int count = NumberOfPoints;
            var issues = new List<RuleCheckItem>();

            if (getMask(0) == null || getMask(0) != SupportedPoint.SMP)
                issues.Add(new RuleCheckItem() { Index = 0, Message = "Start point is not SMP." });

            // Both end issues are reported with Index 0.
            if (getMask(count-1) == null || getMask(count-1) != SupportedPoint.SMP2)
                issues.Add(new RuleCheckItem() { Index = 0, Message = "End point is not SMP2." });
            
            // Only interior points are checked against the current state's PathRules, since the
            // ends were checked above; unassigned (null) points are skipped.
            for (int i = 1; i < count-1; i++)
            {
                var pt = getMask(i);

                if (pt == null)
                    continue;

                if (currentState.PathRules.CheckRule(pt.Value,i, maskCollection) == false)
                {
                    string error =
                        $"{pt.Value.ToString()} can't be selected between {(getMask(i - 1))} and {(((i+1) >= NumberOfPoints) ? "-" : getMask(i+1).ToString())}";
                    issues.Add(new RuleCheckItem(i, error));
                }
            }

            return (issues.Any()) ? issues : null;
        }

        /// <summary>
        /// Accepts indexes from 1 through NumberOfPoints-1, so the end point can be selected but
        /// the start cannot. Always false before the mask is initialized.
        /// </summary>
        public override bool CanUserSelectPoint(int index, SupportedPoint pt)
        {
            bool result = true;

            if(index < 1  || NumberOfPoints-1 < index || !maskInitialized)
                result = false;
            else
            {
                result = currentState.UserRules.CheckRule(pt,index, maskCollection); 
            }

            return result;
        }

        /// <summary>
        /// Only interior points 1 to NumberOfPoints-2 may be cleared, so both fixed ends keep their
        /// types.
        /// </summary>
        public override bool CanUserUnselectPoint(int index)
        {
            return (1 <= index && index < NumberOfPoints-1);
        }

        /// <summary>
        /// Inserts start and end points for shaft processing.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="mask"></param>
        private void FixPoints(List<Point3d> points, List<SupportedPoint?> mask)
        {
            // Both ends are read before anything is inserted, because Insert at 0 shifts every
            // index by one.
            Point3d firstPoint = points[0];
            Point3d lastPoint = points[NumberOfPoints-1];
            
            // The synthetic start point lies 1 unit above the first point, and the synthetic end
            // point 1 unit below the last.
            points.Insert(0,firstPoint.Add(new Vector3d(0,0,+1)));
         
            points.Add(lastPoint.Add(new Vector3d(0,0,-1)));

            // Null terrain entries keep terrainPoints aligned with the shifted point indexes.
            terrainPoints?.Insert(0,null);
            terrainPoints?.Add(null);
            
            // An SMP2 in front of the start SMP and an SMP after the end SMP2 make every shaft,
            // including both ends, an SMP2 directly followed by an SMP.
            mask.Insert(0,SupportedPoint.SMP2);
            
            mask.Add(SupportedPoint.SMP);

        }

        /// <summary>
        /// Returns two points half a ShaftDiameter from currentSmp, toward the previous and the
        /// next point. A missing neighbour defaults to the -X direction for the in point and +X for
        /// the out point. Example: currentSmp (0,0), nextSmp (10,0), diameter 2 gives outRap (1,0);
        /// with lastSmp null, inRap is (-1,0).
        /// </summary>
        private Tuple<Point2d, Point2d> createInOutRAP(Point2d? lastSmp, Point2d currentSmp, Point2d? nextSmp)
        {
            double distance = KsoptDefaults.Current.ShaftDiameter/2;
            
            Point2d inSegment = lastSmp ?? currentSmp.Add(new Vector2d(-1, 0));
            Point2d outSegment = nextSmp ?? currentSmp.Add(new Vector2d(1, 0));

            Vector2d directions = currentSmp.GetVectorTo(inSegment);
            directions = directions.GetNormal();
            Point2d inRap = currentSmp.Add(directions.MultiplyBy(distance));

            directions = currentSmp.GetVectorTo(outSegment);
            directions = directions.GetNormal();
            Point2d outRap = currentSmp.Add(directions.MultiplyBy(distance));

            return new Tuple<Point2d, Point2d>(inRap,outRap);
        }

        /// <summary>
        /// smpIndex is in the padded indexing. DMP comes from that index's terrain point, falling
        /// back to the index before it, which holds the paired SMP2. For the synthetic end SMP,
        /// whose entry is null, this picks the terrain point of the original end SMP2. Throws if
        /// both are null.
        /// </summary>
        protected void checkTerrain(ShaftLoadedPoints s, int smpIndex)
        {
            if (TerrainPointsUsed == false)
                return;

            if(terrainPoints[smpIndex] != null)
                s.DMP = terrainPoints[smpIndex];
            else
            {
                if(smpIndex >0)
                    s.DMP = terrainPoints[smpIndex - 1];
            }

            if (s.DMP == null)
            {
                throw new InvalidOperationException($"DMP point for SMP {smpIndex} not set!");
            }

        }

        public override IEnumerable<ILoadedPoints> ProcessPoints()
        {
            if (maskInitialized == false)
                throw new KSopt.Exceptions.PathException("Point mask hasn't been set!", null);

            var points = mainPoints;

            if (CheckCurrentState() != null)
                throw new InvalidOperationException("Points are not in valid state!");

            var result = new List<ILoadedPoints>();
            List<SupportedPoint?> mask = maskCollection.ToList();
            
            // From here on, indexes are padded: original index k is now k+1.
            FixPoints(points,mask); //Add first and last points

            // Unassigned interior points are processed as KMP.
            for (int i = 0; i < mask.Count; i++)
            {
               if(!mask[i].HasValue)
                   mask[i] = SupportedPoint.KMP;
            }
            
            // forwardPt always sits on an SMP. Each pass emits a shaft, and every shaft except the
            // last also gets a pipe to the next shaft. Example with 4 points [SMP,SMP2,SMP,SMP2]:
            // padded masks are [SMP2,SMP,SMP2,SMP,SMP2,SMP], and forwardPt takes 1, 3 and 5,
            // giving shaft, pipe, shaft, pipe, shaft.
            for (int forwardPt = 1; forwardPt < points.Count;)
            {
                //SMP -> SMP2
                var shaftLoadedPoints = new ShaftLoadedPoints();
                result.Add(shaftLoadedPoints);

                shaftLoadedPoints.SMP = points[forwardPt];
                shaftLoadedPoints.SMP2 = points[forwardPt - 1];

                checkTerrain(shaftLoadedPoints, forwardPt);
                int nextIndex = forwardPt + 1;

                // The last shaft, on the synthetic SMP at Count-1, gets no pipe.
                if(nextIndex < points.Count-1)
                {
                    //move to the next SMP
                    while (mask[nextIndex] != SupportedPoint.SMP) 
                        nextIndex++;

                    // Takes the points after this SMP, up to but excluding the next shaft's SMP2
                    // at nextIndex-1. Example: SMP at 1 and next SMP at 5 take indexes 2 and 3.
                    // Adjacent shafts give an empty list.
                    var npoints = points.GetRange(forwardPt+1, nextIndex-forwardPt-2 ).Select(x=>new PipePoint(){Point = x}).ToList();

                    for (int j = 0; j < npoints.Count; j++)
                    {
                        npoints[j].PointType = mask[forwardPt + 1 + j].Value;
                    }

                    Tuple<Point2d, Point2d> inOutRap;

                    // lastNot is the point before this shaft's SMP2. It is null for the first
                    // shaft, whose SMP2 is the synthetic start point.
                    Point2d? lastNot = forwardPt > 1 ? points[forwardPt-2].GetAs2d() : null;
                    inOutRap = createInOutRAP(lastNot, points[forwardPt].GetAs2d(), points[forwardPt + 1].GetAs2d());

                    // InRAP uses the SMP2's height, and OutRAP, aimed at the following point, uses
                    // the SMP's height.
                    shaftLoadedPoints.InRAP = inOutRap.Item1.GetAs3d(shaftLoadedPoints.SMP2.Value.Z);
                    shaftLoadedPoints.OutRAP = inOutRap.Item2.GetAs3d(shaftLoadedPoints.SMP.Value.Z);


                    Point2d? nextNext = nextIndex + 1 < points.Count ? points[nextIndex +1].To2d() : null;
                    // Computes the next shaft's entry RAP, aimed at points[nextIndex-2], the last
                    // point before its SMP2. Only Item1 is used, at that SMP2's Z.
                    inOutRap = createInOutRAP(points[nextIndex-2].To2d(), points[nextIndex].To2d(), nextNext);

                    npoints.Insert(0, new PipePoint()
                    {
                        Point = shaftLoadedPoints.OutRAP.Value,
                        PointType = SupportedPoint.RAP
                    });
                        
                    
                    npoints.Add(new PipePoint()
                    {
                        Point = inOutRap.Item1.GetAs3d(points[nextIndex - 1].Z),
                        PointType = SupportedPoint.RAP
                    });
                    // The pipe runs from this shaft's OutRAP through the intermediate points to
                    // the next shaft's entry RAP.
                    var segments = PathTypeBase.ExtractSegments(npoints.ToArray());
                    
                    PipeLoadedPoints pipe = new PipeLoadedPoints();
                    pipe.Segments.AddRange(segments);
                    result.Add(pipe);
                }

                // Jumps to the next SMP. For the last shaft, nextIndex is forwardPt+1, which ends
                // the loop.
                int diff = (nextIndex-forwardPt);
                forwardPt += diff; 

            }

            return result;

        }

        public override bool IsPointCountValid(int pointCount)
        {
            // Valid counts are 2 + 2n: the start SMP, n SMP2/SMP pairs, and the end SMP2.
            bool valid =
                pointCount >= MinimumPointsCount &&
                pointCount % 2 == 0;

            return valid;
        }

        public override void AutoAssign()
        {
            if (!IsPointCountValid(NumberOfPoints))
            {
                throw new MyExceptions.NotSupportedException("Invalid number of points for SMP2-SMP .\n" +
                                                $"{NumberOfPoints} does not match (2 + 2 * n) ", null);
            }

            // Only the SMP is written; the SMP2 before it is left to the PointChanged pairing
            // handler. Example: 6 points set indexes 2 and 4 to SMP, giving SMP, SMP2, SMP, SMP2,
            // SMP, SMP2.
            for (int i = 1; i < NumberOfPoints-1; i += 2)
            {
                setMask(i+1,SupportedPoint.SMP);
            }
            
            // Afterwards CheckCurrentState and CanUserSelectPoint use the KmpPoint rules.
            SetState(PointSelectionState.KmpPoint);
        }

        protected override List<Tuple<int,int>> ExtractShafts(double parameter)
        {
            // Pairs hold the (SMP2, SMP) indexes of each shaft in unpadded indexing, so -1 and
            // NumberOfPoints stand for the synthetic start and end points.
            List<Tuple<int,int>> shafts = new List<Tuple<int, int>>();

            // The first shaft joins the synthetic point above the start to the start SMP at index
            // 0.
            shafts.Add(new Tuple<int, int>(-1,0));

            for (int pt = 1; pt < NumberOfPoints; pt++)
            {
                // Throws if any point after index 0 is unassigned, even one that lies past where
                // the parameter would stop the scan.
                if(getMask(pt) == null)
                    throw new System.NotSupportedException("All points must be assigned");

                if (getMask(pt).Value == SupportedPoint.SMP2)
                {
                    // For the end SMP2 at NumberOfPoints-1, this adds (NumberOfPoints-1,
                    // NumberOfPoints).
                    shafts.Add(new Tuple<int,int>(pt,pt+1));
                    
                    if(pt+1 < NumberOfPoints && getMask(pt+1) != SupportedPoint.SMP)
                        throw new System.NotSupportedException();

                    // Stops after the first shaft whose SMP2 index is at least parameter. Example:
                    // masks SMP,SMP2,SMP,SMP2,SMP,SMP2 with parameter 2.5 yield (-1,0), (1,2),
                    // (3,4).
                    if (parameter <= pt)
                        break;

                    // Skips the SMP just paired, so the next pass starts after it.
                    pt++;
                }
            }

            return shafts;
        }
    }
}
