/*
 * Defines a path type whose first and last points are SMP and whose inner points may be SMP, LHP
 * or KMP, and turns a valid selection into shaft and pipe objects. The constructor fills three
 * selection states with rule tables: UserRules are consulted by CanUserSelectPoint, and PathRules
 * by CheckCurrentState for points already placed. Initialize and AutoAssign write the point mask
 * through setMask. CheckCurrentState and ProcessPoints throw while maskInitialized is false.
 * ProcessPoints walks from one SMP to the next, emitting a shaft, then the pipe between the two
 * shafts, bounded by RAP points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using KSopt.Exceptions;
using MyExceptions;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class SMP : PathTypeBase
    {
        public override SupportedPoint MainPointType => SupportedPoint.SMP;
        /// <summary>
        /// Two is the floor because the start and end must both be SMP; Initialize and
        /// IsPointCountValid both compare against this value.
        /// </summary>
        public override int MinimumPointsCount => 2;

        public SMP()
        {
            InitializeMainState();
            InitializeLhpState();
            InitializeKmpState();
        }

        /// <summary>
        /// Main-point state: both UserRules and PathRules hold a single SMP entry whose pairs
        /// involve only null and SMP, so no LHP or KMP pair is registered in this state.
        /// </summary>
        private void InitializeMainState()
        {
            RuleManager ruleManager = new RuleManager();

            var smpPathRuleDefault = new PathRules();
            smpPathRuleDefault.AddRule(null, null, true);
            smpPathRuleDefault.AddRule(null, SupportedPoint.SMP, true);
            smpPathRuleDefault.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            ruleManager.AddRule(SupportedPoint.SMP, smpPathRuleDefault);

            allStates[PointSelectionState.MainPoint].UserRules = ruleManager;

            //Path rules
            var smpPathRules = new RuleManager();

            var _pathRules = new PathRules();
            _pathRules.AddRule(null, null, true);
            _pathRules.AddRule(null, SupportedPoint.SMP, true);
            _pathRules.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            smpPathRules.AddRule(SupportedPoint.SMP, _pathRules);
            
            allStates[PointSelectionState.MainPoint].PathRules = smpPathRules;
        }

        /// <summary>
        /// LHP state: the user table has an LHP entry only, while the path table holds entries for
        /// both SMP and LHP, so placed SMP points are rechecked against LHP neighbours.
        /// </summary>
        private void InitializeLhpState()
        {
            RuleManager ruleManager = new RuleManager();

            var lhpPathRuleDefault = new PathRules();
            lhpPathRuleDefault.AddRule(null, null, true);
            lhpPathRuleDefault.AddRule(null, SupportedPoint.LHP, true);
            lhpPathRuleDefault.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);

            lhpPathRuleDefault.AddRule(SupportedPoint.SMP,null, true);
            lhpPathRuleDefault.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, true);
            lhpPathRuleDefault.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);

            ruleManager.AddRule(SupportedPoint.LHP, lhpPathRuleDefault);
            allStates[PointSelectionState.LhpPoint].UserRules = ruleManager;

            //Path rules
            var pathRules = new RuleManager();

            var _pathRules_smp = new PathRules();
            // This (null, null) pair on the SMP entry is the only one the constructor registers
            // with false.
            _pathRules_smp.AddRule(null, null, false);
            _pathRules_smp.AddRule(null, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(null, SupportedPoint.LHP, true);
            _pathRules_smp.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(SupportedPoint.LHP, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            var _pathRules_lhp = new PathRules();
            _pathRules_lhp.AddRule(null, null, true);
            _pathRules_lhp.AddRule(null, SupportedPoint.LHP, true);
            _pathRules_lhp.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);

            _pathRules_lhp.AddRule(SupportedPoint.SMP, null, true);
            _pathRules_lhp.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, true);
            _pathRules_lhp.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            pathRules.AddRule(SupportedPoint.SMP, _pathRules_smp);
            pathRules.AddRule(SupportedPoint.LHP, _pathRules_lhp);

            allStates[PointSelectionState.LhpPoint].PathRules = pathRules;
        }

        private void InitializeKmpState()
        {
            // The KMP state gets an empty UserRules manager, so CanUserSelectPoint here returns
            // whatever RuleManager.CheckRule yields for a type with no entry.
            allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager();

            //Path rules
            var pathRules = new RuleManager();

            // The three PathRules sets below repeat the LHP state's pairs and add pairs with KMP,
            // and a third entry covers KMP points themselves.
            var _pathRules_smp = new PathRules();
            _pathRules_smp.AddRule(null,null, true);
            _pathRules_smp.AddRule(null, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(null, SupportedPoint.LHP, true);
            _pathRules_smp.AddRule(null, SupportedPoint.KMP, true);

            _pathRules_smp.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(SupportedPoint.LHP, SupportedPoint.SMP, true);
            _pathRules_smp.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            _pathRules_smp.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);

            _pathRules_smp.AddRule(SupportedPoint.SMP, SupportedPoint.KMP, true);

            _pathRules_smp.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);

            var _pathRules_lhp = new PathRules();
            _pathRules_lhp.AddRule(null, null, true);
            _pathRules_lhp.AddRule(null, SupportedPoint.LHP, true);
            _pathRules_lhp.AddRule(null, SupportedPoint.KMP, true);

            _pathRules_lhp.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);

            _pathRules_lhp.AddRule(SupportedPoint.SMP, null, true);

            _pathRules_lhp.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, true);
            _pathRules_lhp.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);

            _pathRules_lhp.AddRule(SupportedPoint.SMP, SupportedPoint.KMP, true);

            _pathRules_lhp.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);

            _pathRules_lhp.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);

            var _pathRules_kmp = new PathRules();
            _pathRules_kmp.AddRule(null,null, true);
            _pathRules_kmp.AddRule(null, SupportedPoint.LHP, true);
            _pathRules_kmp.AddRule(null, SupportedPoint.KMP, true);
            _pathRules_kmp.AddRule(null, SupportedPoint.SMP, true);
            
            _pathRules_kmp.AddRule(SupportedPoint.SMP, SupportedPoint.SMP, true);
            _pathRules_kmp.AddRule(SupportedPoint.KMP, SupportedPoint.SMP, true);
            
            _pathRules_kmp.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);

            _pathRules_kmp.AddRule(SupportedPoint.SMP, SupportedPoint.LHP, true);
            _pathRules_kmp.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);
            
            _pathRules_kmp.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);

            pathRules.AddRule(SupportedPoint.SMP, _pathRules_smp);
            pathRules.AddRule(SupportedPoint.LHP, _pathRules_lhp);
            pathRules.AddRule(SupportedPoint.KMP, _pathRules_kmp);

            allStates[PointSelectionState.KmpPoint].PathRules = pathRules;
        }

        /// <summary>
        /// Rejects fewer than two points, then pins index 0 and index NumberOfPoints - 1 to SMP and
        /// returns those two defaults.
        /// </summary>
        protected override IEnumerable<DefaultPoint> Initialize()
        {
            if (NumberOfPoints < MinimumPointsCount)
                throw new MyExceptions.NotSupportedException(
                    "SMP must have at least 2 points.",null);

            var result = new List<DefaultPoint>();

            /*
             * if you want to assign default main points, use IPointsRuleCheck to determine
             * CanAssignPoint at index
             */
            IPointsRuleCheck checkUserRules = this;

            // Only the endpoints get a type here; inner points stay unassigned (null in the mask)
            // until the user or AutoAssign sets them.
            result.Add(new DefaultPoint(0, SupportedPoint.SMP));
            result.Add(new DefaultPoint(NumberOfPoints - 1, SupportedPoint.SMP));


            // Writing these into the mask is what CheckCurrentState, ProcessPoints and
            // ExtractShafts later read.
            foreach (var pt in result)
                setMask(pt.Index, pt.Point);

            return result;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is wrong; ProcessPoints relies on
        /// that null to accept the state.
        /// </summary>
        public override List<RuleCheckItem> CheckCurrentState()
        {
            if (!maskInitialized)
                throw new InvalidOperationException("Not initialized!");

            var n = NumberOfPoints;
            List<RuleCheckItem> errors = new List<RuleCheckItem>();

            //First and last point is SMP
            if (getMask(0) == null || getMask(0) != SupportedPoint.SMP)
                errors.Add(new RuleCheckItem{Index = 0,Message = "Start point is not SMP."});

            if (getMask(n - 1) == null || getMask(n - 1) != SupportedPoint.SMP)
                errors.Add(new RuleCheckItem{Index = n - 1,Message = "End point is not SMP."});
            
            // Unassigned inner points are skipped, so a partly chosen selection can still pass;
            // typed points are checked with the whole mask against the current state's PathRules.
            for (int i = 1; i < n - 1; i++)
            {
                var val = getMask(i);
                if(val == null)
                    continue;
                
                if (!currentState.PathRules.CheckRule(val.Value, i, maskCollection))
                {
                    var error = $"{val} can't be selected between {getMask(i - 1)} and {(i+1>=NumberOfPoints?"-":getMask(i + 1))}";
                    errors.Add(new (i,error));
                }
            }

            return errors.Any() ? errors : null;
        }

        /// <summary>
        /// Refuses index 0, indices beyond NumberOfPoints - 1 and any call before the mask exists;
        /// otherwise the current state's UserRules decide, given the whole mask.
        /// </summary>
        public override bool CanUserSelectPoint(int index, SupportedPoint pt)
        {
            bool result = true;
            if (index < 1 || index > NumberOfPoints - 1 || !maskInitialized)
                result = false;
            else
            {
                result = currentState.UserRules.CheckRule(pt, index, maskCollection);
            }
            return result;
        }

        public override bool CanUserUnselectPoint(int index)
        {
            // Index 0 and NumberOfPoints - 1 are excluded so the endpoint SMPs cannot be cleared;
            // with 5 points only 1, 2 and 3 qualify.
            return (1 <= index && index < NumberOfPoints - 1);
        }

        /// <summary>
        /// Returns two points at half the shaft diameter from currentSmp: Item1 toward the previous
        /// point, Item2 toward the next, each direction normalised after GetWithZ(0). With diameter
        /// 0.6, current (10,0,0) and last (10,4,0), the in point is (10,0.3,0).
        /// </summary>
        private Tuple<Point3d, Point3d> createInOutRAP(Point3d? lastSmp,Point3d currentSmp,Point3d? nextSmp)
        {
            double offsetLength = KsoptDefaults.Current.ShaftDiameter / 2.0;
            Point3d ptIn;
            Point3d ptOut;

            // A missing neighbour is replaced by a point one unit along -X (before) or +X (after),
            // so a shaft without a predecessor still gets an in point on the -X side.
            var lastPoint = lastSmp ?? currentSmp.Add(new Vector3d(-1, 0, 0));
            var nextPoint = nextSmp ?? currentSmp.Add(new Vector3d(1, 0, 0));

            var lastVector = currentSmp.GetVectorTo(lastPoint).GetWithZ(0).GetNormal();
            ptIn = currentSmp.Add(lastVector * offsetLength);

            var nextVector = currentSmp.GetVectorTo(nextPoint).GetWithZ(0).GetNormal();
            ptOut = currentSmp.Add(nextVector * offsetLength);

            return Tuple.Create(ptIn, ptOut);
        }

        /// <summary>
        /// Without terrain points nothing is checked; with them, a terrain value at this index
        /// overrides the shaft's DMP, and a shaft left with no DMP aborts processing.
        /// </summary>
        protected void checkTerrain(ShaftLoadedPoints s,int smpPointIndex)
        {
            if (!TerrainPointsUsed)
                return;

            if (terrainPoints[smpPointIndex].HasValue)
            {
                s.DMP = terrainPoints[smpPointIndex];
            }

            if (!s.DMP.HasValue)
            {
                throw new InvalidOperationException($"DMP point for smp {smpPointIndex} not set!");
            }
        }

        /// <summary>
        /// Builds the result in order shaft, pipe, shaft, and so on, ending with the last shaft; it
        /// refuses to run unless CheckCurrentState found no errors.
        /// </summary>
        public override IEnumerable<ILoadedPoints> ProcessPoints()
        {
            if (!maskInitialized)
                throw new PathException("Point mask hasn't been set!", null);

            var points = mainPoints.ToList();
            var check = CheckCurrentState();
            if (check != null)
            {
                throw new InvalidOperationException("Points are not in valid state!");
            }

            var result = new List<ILoadedPoints>();
            // Works on a copy so the unassigned-to-KMP substitution below does not alter the real
            // mask.
            var localmask = maskCollection.ToList();

            for (int i = 0; i < localmask.Count; i++)
            {
                // must mask it during auto assing...
                if (!localmask[i].HasValue) localmask[i] = SupportedPoint.KMP;
            }

            // Example: mask [SMP, LHP, null, SMP] becomes [SMP, LHP, KMP, SMP]; at i=0 nextSmp
            // stops at 3, the pipe is [RAP, p1 as LHP, p2 as KMP, RAP]; at i=3 nextSmp is 4, so
            // only a shaft is added and the loop ends.
            for (int i = 0; i < points.Count;)
            {
                var s = new ShaftLoadedPoints();
                result.Add(s);

                s.SMP = points[i];

                checkTerrain(s, i);

                // search for pipes

                int nextSmp = i + 1;

                if (nextSmp < points.Count)
                {
                    // The scan ends because the validated mask has SMP at the last index.
                    while (localmask[nextSmp].Value != SupportedPoint.SMP)
                        nextSmp++;

                    // Points strictly between the two SMPs, each typed from the local mask at the
                    // same offset.
                    var between = points.GetRange(i + 1, nextSmp - i - 1).Select(x=>new PathTypeBase.PipePoint{Point = x}).ToList();

                    for (int j = 0; j < between.Count; j++)
                    {
                        between[j].PointType = localmask[i + 1 + j].Value;
                    }

                    // region -> RAP and shaft

                    // create RAP in and out point
                    var rapIn = createInOutRAP(i > 0 ? points[i - 1]:null,points[i], points[i + 1]);

                    // InRAP and OutRAP are set only for shafts followed by a pipe; the final shaft
                    // gets neither here.
                    s.InRAP = rapIn.Item1;
                    s.OutRAP = rapIn.Item2;

                    // add pipe parts for SMP shaft
                    var rapOut = createInOutRAP(points[nextSmp - 1], points[nextSmp],
                        nextSmp < points.Count - 2 ? points[nextSmp + 2] : null);

                    

                    // The pipe starts at this shaft's out point and, after the next line, ends at
                    // the next shaft's in point, both typed RAP.
                    between.Insert(0, new PathTypeBase.PipePoint()
                    {
                        Point = rapIn.Item2, PointType = SupportedPoint.RAP
                    });

                    between.Add(new PathTypeBase.PipePoint()
                    {
                        Point = rapOut.Item1, PointType = SupportedPoint.RAP
                    });

                    // create segments pipe loaded points
                    var pipe = PathTypeBase.ExtractSegments(between.ToArray());

                    var pipeLoaded = new PipeLoadedPoints();
                    pipeLoaded.Segments.AddRange(pipe);
                    result.Add(pipeLoaded);
                }

                // Jumping straight to nextSmp means every intermediate point is consumed by
                // exactly one pipe.
                var dif = nextSmp - i;
                i += dif;
            }

            return result;
        }

        /// <summary>
        /// Any count of two or more is accepted; there is no upper limit.
        /// </summary>
        public override bool IsPointCountValid(int pointCount)
        {
            var baseRes = pointCount >= MinimumPointsCount;
            return baseRes;
        }

        /// <summary>
        /// Marks every point, endpoints included, as SMP, then switches to the KMP selection state,
        /// whose rule tables are the broadest.
        /// </summary>
        public override void AutoAssign()
        {
            if (!IsPointCountValid(NumberOfPoints))
                throw new MyExceptions.NotSupportedException("Invalid number of points for SMP .\n"+
                    $"{NumberOfPoints} does not match (2 + n) ", null);

            for (int i = 0; i < NumberOfPoints; i++)
            {
                setMask(i, SupportedPoint.SMP);
            }

            SetState(PointSelectionState.KmpPoint);
        }

        /// <summary>
        /// Lists SMP indices as (i, i) pairs, starting with index 0 unconditionally without reading
        /// its mask; the parameter is not read here.
        /// </summary>
        protected override List<Tuple<int, int>> ExtractShafts(double parameter)
        {
            var result = new List<Tuple<int, int>>();
            // first of all point must be SMP
            result.Add(new Tuple<int, int>(0, 0));
            // iterate for  next points
            for (int i = 1; i < NumberOfPoints; i++)
            {
                // Unlike CheckCurrentState, unassigned points are an error here, reported as
                // System.NotSupportedException rather than the MyExceptions type.
                if (getMask(i) == null)
                    throw new System.NotSupportedException("All points must be assigned");

                SupportedPoint j = getMask(i)!.Value;

                // LHP and KMP points are passed over, so only SMP indices become shafts.
                switch (j)
                {

                    case SupportedPoint.SMP:
                        result.Add(new Tuple<int, int>(i, i));
                        break;
                }
            }

            return result;
        }
    }
}
