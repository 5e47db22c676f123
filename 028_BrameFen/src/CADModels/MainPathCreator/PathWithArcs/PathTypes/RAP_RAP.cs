using MyExceptions;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class RAP_RAP : PathTypeBase
    {
        public override SupportedPoint MainPointType => SupportedPoint.RAP;
        public override string PointToSelect => "Output RAP";
        public override int MinimumPointsCount => 2;
        public RAP_RAP() : base()
        {
            InitializeMainState();
            InitializeLhpState();
            InitializeKmpState();
        }

        private void InitializeMainState()
        {
            // RAP1 can't be LHP, RAP or KMP
            var mainStateRap1Rules = new PathRules();
            // For the main point, the rule with no neighbours is allowed and a RAP before the
            // point is not.
            mainStateRap1Rules.AddRule(null, null, true); // there is not RAP0
            mainStateRap1Rules.AddRule(SupportedPoint.RAP, null, false); // RAP2 not possible

            RuleManager mainStateRules = new RuleManager();
            mainStateRules.AddRule(SupportedPoint.RAP, mainStateRap1Rules);
            allStates[PointSelectionState.MainPoint].UserRules = mainStateRules;

            // RAP0 can't be LHP, KMP or SMP2
            var mainStateRap0Rules = new PathRules();
            // Each AddRule takes the types before and after the point, then whether the point is
            // allowed there.
            mainStateRap0Rules.AddRule(null, SupportedPoint.RAP, true); // RAP1 must be RAP
            mainStateRap0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 must be RAP

            RuleManager pathRules = new RuleManager();
            pathRules.AddRule(SupportedPoint.RAP, mainStateRap0Rules);
            allStates[PointSelectionState.MainPoint].PathRules = pathRules;
        }

        private void InitializeLhpState()
        {
            // RAP1 can't be LHP, RAP or KMP
            var lhpStateRap1Rules = new PathRules();
            lhpStateRap1Rules.AddRule(null, null, true); // RAP2 can be anything
            lhpStateRap1Rules.AddRule(null, SupportedPoint.LHP, true); // LHP2 can be anything
            lhpStateRap1Rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true); // LHP2 can be LHP
            lhpStateRap1Rules.AddRule(SupportedPoint.RAP, null, true); // RAP1, RAP2 can be anything
            lhpStateRap1Rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, true); // RAP1, LHP2 can be anything
            lhpStateRap1Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 can be anything

            RuleManager lhpStateRules = new RuleManager();
            lhpStateRules.AddRule(SupportedPoint.LHP, lhpStateRap1Rules);
            allStates[PointSelectionState.LhpPoint].UserRules = lhpStateRules;

            // RAP0 can't be LHP, KMP or SMP2
            var lhpStateRap0Rules = new PathRules();
            lhpStateRap0Rules.AddRule(null, SupportedPoint.RAP, true); // RAP1 can be anything
            lhpStateRap0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true); // RAP1 must be RAP
            lhpStateRap0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 must be RAP

            // LHP0 can't be KMP and SMP2
            var lhpStateLhp0Rules = new PathRules();
            lhpStateLhp0Rules.AddRule(null, null, true); // RAP1 can be anything
            lhpStateLhp0Rules.AddRule(null, SupportedPoint.LHP, true); // LHP1 can be anything
            lhpStateLhp0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true); // LHP2 can be LHP
            lhpStateLhp0Rules.AddRule(SupportedPoint.RAP, null, true); // RAP1, RAP2 can be anything
            lhpStateLhp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, true); // RAP1, LHP2 can be anything
            lhpStateLhp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 can be anything

            RuleManager pathRules = new RuleManager();
            pathRules.AddRule(SupportedPoint.RAP, lhpStateRap0Rules);
            pathRules.AddRule(SupportedPoint.LHP, lhpStateLhp0Rules);
            allStates[PointSelectionState.LhpPoint].PathRules = pathRules;
        }

        private void InitializeKmpState()
        {
            allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager();

            // RAP0 can't be LHP, KMP or SMP2
            var kmpStateRap0Rules = new PathRules();
            kmpStateRap0Rules.AddRule(null, SupportedPoint.RAP, true); // RAP1 can be RAP
            kmpStateRap0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true); // RAP1 can be RAP
            kmpStateRap0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 can be RAP
            kmpStateRap0Rules.AddRule(SupportedPoint.KMP, SupportedPoint.RAP, true); // RAP1 can be RAP

            // LHP0 can't be KMP and SMP2
            var kmpStateLhp0Rules = new PathRules();
            kmpStateLhp0Rules.AddRule(null, null, true); // RAP1 can be anything
            kmpStateLhp0Rules.AddRule(null, SupportedPoint.LHP, true); // LHP1 can be anything
            kmpStateLhp0Rules.AddRule(null, SupportedPoint.KMP, true); // KMP1 can be anything
            kmpStateLhp0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true); // LHP2 can be LHP
            kmpStateLhp0Rules.AddRule(SupportedPoint.RAP, null, true); // RAP1, RAP2 can be anything
            kmpStateLhp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, true); // RAP1, LHP2 can be anything
            kmpStateLhp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 can be either RAP or arc around SMP'2
            kmpStateLhp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, true); // RAP1 RAP2 = RAP, KMP .. since KMP = RAP'1
            kmpStateLhp0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true); // RAP1, RAP2 can be either RAP or arc around SMP'2
            kmpStateLhp0Rules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true); // RAP1, RAP2 = KMP, KMP .. since KMP = RAP'1

            // KMP0 can't be either KMP or RAP, since its SMP'2
            // KMP1 can be LHP or RAP (but not KMP or SMP2), since RAP1 = KMP0 = SMP'2
            var kmpStateKmp0Rules = new PathRules();
            kmpStateKmp0Rules.AddRule(null, null, true); // RAP1 can be anything
            kmpStateKmp0Rules.AddRule(null, SupportedPoint.LHP, true); // LHP1 can be anything
            kmpStateKmp0Rules.AddRule(null, SupportedPoint.KMP, true); // KMP1 can be anything
            kmpStateKmp0Rules.AddRule(null, SupportedPoint.RAP, true); // RAP1 can be anything
            kmpStateKmp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true); // RAP1, RAP2 can be either RAP or arc around SMP'2
            kmpStateKmp0Rules.AddRule(SupportedPoint.KMP, SupportedPoint.RAP, true); // RAP1 RAP2 = RAP, KMP .. since KMP = RAP'1
            kmpStateKmp0Rules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            kmpStateKmp0Rules.AddRule(SupportedPoint.RAP, SupportedPoint.LHP, true); // RAP1, RAP2 can be either RAP or arc around SMP'2
            kmpStateKmp0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true); // RAP1, RAP2 can be either RAP or arc around SMP'2
            kmpStateKmp0Rules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);

            RuleManager pathRules = new RuleManager();
            pathRules.AddRule(SupportedPoint.RAP, kmpStateRap0Rules);
            pathRules.AddRule(SupportedPoint.LHP, kmpStateLhp0Rules);
            pathRules.AddRule(SupportedPoint.KMP, kmpStateKmp0Rules);
            allStates[PointSelectionState.KmpPoint].PathRules = pathRules;
        }

        protected override IEnumerable<DefaultPoint> Initialize()
        {
            if (NumberOfPoints < MinimumPointsCount)
                throw new MyExceptions.NotSupportedException("RAP-RAP must have at least 2 points.", null);
            var defaultPoints = new List<DefaultPoint>();

            // The self variable is never read after this line.
            IPointsRuleCheck self = this;

            defaultPoints.Add(new DefaultPoint(0, SupportedPoint.RAP));
            defaultPoints.Add(new DefaultPoint(NumberOfPoints - 1, SupportedPoint.RAP));

            // Initialize mask states/rules
            foreach (var item in defaultPoints)
                setMask(item.Index, item.Point);

            PointChanged += RAP_RAP_PointChangedWrapper;
            return defaultPoints;
        }

        /// <summary>
        /// The handler unsubscribes itself while it runs, because setMask inside it would raise
        /// PointChanged again and recurse. The finally block restores the subscription even if the
        /// handler throws.
        /// </summary>
        private void RAP_RAP_PointChangedWrapper(PointTypeChangedEventArgs e)
        {
            try
            {
                PointChanged -= RAP_RAP_PointChangedWrapper;
                RAP_RAP_PointChanged(e);
            }
            finally
            {
                PointChanged += RAP_RAP_PointChangedWrapper;
            }
        }

        private void RAP_RAP_PointChanged(PointTypeChangedEventArgs obj)
        {
            if (obj.OldValue != null)
            {
                switch (obj.OldValue)
                {
                    // When a RAP is removed, its partner is cleared too. The RAPs before it are
                    // counted: an even count means the removed RAP opened a pair, so the next
                    // point is cleared; otherwise the previous one is.
                    case SupportedPoint.RAP:
                        var rapCount = 0;
                        for (int i = 1; i < maskCollection.Count() - 2; i++)
                        {
                            if (i == obj.Index)
                            {
                                if (rapCount % 2 == 0)
                                    setMask(obj.Index + 1, null);
                                else
                                    setMask(obj.Index - 1, null);
                            }
                            if (maskCollection.ElementAt(i) == SupportedPoint.RAP) rapCount++;
                        }
                        break;
                }
            }

            if (obj.NewValue == null) return;

            switch (obj.NewValue.Value)
            {
                case SupportedPoint.RAP:
                    // A new RAP always starts a pair, so the following point is marked RAP as
                    // well.
                    setMask(obj.Index + 1, SupportedPoint.RAP);
                    break;
                case SupportedPoint.SMP:
                    break;
                case SupportedPoint.SMP2:
                    break;
                case SupportedPoint.LHP:
                    break;
                case SupportedPoint.KMP:
                    break;
                default:
                    break;
            }
        }

        public override List<RuleCheckItem> CheckCurrentState()
        {
            if (!maskInitialized) throw new InvalidOperationException("Not initialized!");
            var n = NumberOfPoints;
            var errMessages = new List<RuleCheckItem>();
            if (!getMask(0).HasValue || getMask(0).Value != SupportedPoint.RAP)
            {
                errMessages.Add(new RuleCheckItem { Index = 0, Message = "Start point is not RAP." });
            }
            if (!getMask(n - 1).HasValue || getMask(n - 1).Value != SupportedPoint.RAP)
            {
                errMessages.Add(new RuleCheckItem { Index = 0, Message = "End point is not RAP." });
            }
            // Index n-2 is never checked here, because it is the first RAP of the final shaft
            // pair.
            for (int i = 1; i < n - 2; i++)
            {
                var supportedPoint = getMask(i);
                if (supportedPoint == null) continue;
                if (!currentState.PathRules.CheckRule(supportedPoint.Value, i, maskCollection))
                {
                    var errMsg = $"{supportedPoint.Value.ToString()} can't be selected between {getMask(i - 1)} and {((i + 1) < NumberOfPoints ? getMask(i + 1).ToString() : "-")}";
                    errMessages.Add(new RuleCheckItem(i, errMsg));
                }
            }
            // null, not an empty list, means the state is valid. ProcessPoints relies on this.
            return errMessages.Any() ? errMessages : null;
        }

        public override bool CanUserSelectPoint(int index, SupportedPoint pt)
        {
            bool canUserSelectPoint = true;
            // Index 0 can never be picked, and neither can any index before the mask is set.
            if (!(1 <= index && index <= NumberOfPoints - 1) || !maskInitialized)
                canUserSelectPoint = false;
            else
            {
                canUserSelectPoint = currentState.UserRules.CheckRule(pt, index, maskCollection);
            }
            return canUserSelectPoint;
        }

        public override bool CanUserUnselectPoint(int index)
        {
            // RAP must remain
            return (1 <= index && index < NumberOfPoints - 1);
        }

        private Point3d getSMPFromRAPPoints(Point3d end1, Point3d start2)
        {
            Point3d? termIntersection2 = null;
            // This returns the midpoint of end1 and start2, with its Z set to start2's Z. For
            // (0,0,0) and (4,2,6) the result is (2,1,6).
            termIntersection2 = termIntersection2 ?? end1.Add(end1.GetVectorTo(start2).MultiplyBy(0.5));
            var intersection2 = termIntersection2.Value.GetWithHeight(start2.Z);
            return intersection2;
        }

        /// <summary>
        /// This adds an outer RAP before the first point and after the last one. Each original end
        /// RAP then becomes the second point of a shaft pair.
        /// </summary>
        private void FixPoints(List<Point3d> points, List<SupportedPoint?> mask)
        {
            double startRapDistance = 1;
            double endRapDistance = 1;
            var raps = new List<Point3d>();
            for (int i = 0; i < points.Count; i++)
            {
                if (mask[i].HasValue && mask[i].Value == SupportedPoint.RAP)
                    raps.Add(points[i]);
            }
            // With at least four RAPs, each end offset is the full distance between the inner RAP
            // pair. Twice the distance to the midpoint equals that distance; RAPs 1 and 2 four
            // units apart give 4. With fewer RAPs the offset stays at 1.
            if (raps.Count >= 4)
            {
                var end1 = getSMPFromRAPPoints(raps[1], raps[2]);
                startRapDistance = raps[1].GetVectorTo(end1).Length * 2;
                var totalRaps = raps.Count;
                var start2 = getSMPFromRAPPoints(raps[totalRaps - 3], raps[totalRaps - 2]);
                endRapDistance = raps[totalRaps - 3].GetVectorTo(start2).Length * 2;
            }
            var startPoint = raps[0];
            var endPoint = raps[raps.Count - 1];
            // Z is dropped, so the added start point lies on the horizontal line through the first
            // two RAPs, behind the start RAP.
            var dir = startPoint.GetVectorTo(raps[1]).GetWithZ(0);
            points.Insert(0, startPoint.Add(dir.GetNormal().MultiplyBy(startRapDistance).Negate()));
            // Unlike the start direction, this one keeps its Z. The added end point lies past the
            // last RAP, away from the second-to-last one.
            var dir2 = endPoint.GetVectorTo(raps[raps.Count - 2]);
            points.Add(endPoint.Add(dir2.GetNormal().MultiplyBy(endRapDistance).Negate()));
            // terrainPoints is padded here so it keeps the same indices as points after the
            // inserts.
            terrainPoints?.Insert(0, null);
            terrainPoints?.Add(null);
            mask.Insert(0, SupportedPoint.RAP);
            mask.Add(SupportedPoint.RAP);
        }

        protected void checkTerrain(ShaftLoadedPoints s, int startRap)
        {
            if (!TerrainPointsUsed) return; // Terrain is not a property of current path type.
            // The terrain point at the shaft's first RAP is used first, and the point after it is
            // the fallback. A shaft with neither one throws.
            if (terrainPoints[startRap].HasValue) s.DMP = terrainPoints[startRap];
            else {
                if(startRap+1 < mainPoints.Count) s.DMP = terrainPoints[startRap + 1];
            }
            if(!s.DMP.HasValue) 
            {
                throw new InvalidOperationException($"DMP point for start RAP {startRap} not set!");
            }
        }

        public override IEnumerable<ILoadedPoints> ProcessPoints()
        {
            if (!maskInitialized) throw new KSopt.Exceptions.PathException("Point mask hasn't been set!", null);
            var points = mainPoints.ToList();
            if (CheckCurrentState() != null) throw new InvalidOperationException("Points are not in valid state!");
            var ret = new List<ILoadedPoints>();
            var mask = maskCollection.ToList();

            // This must run before the loops below. It adds a point and a RAP mask entry at each
            // end, so the indices here are offset by one from maskCollection. points is a copy
            // of mainPoints; the terrainPoints padding is removed again when processing ends.
            FixPoints(points, mask);

            try
            {
                // Points the user left unassigned between the RAPs are treated as KMP when segments
                // are built.
                for (int i = 0; i < mask.Count; i++)
                    if (!mask[i].HasValue) mask[i] = SupportedPoint.KMP;

                // Each pass builds one shaft from the RAP pair at i and i+1, then jumps to the next
                // RAP at or after i+2. Pipe segments span the points from the second RAP of this shaft
                // through the first RAP of the next one. With mask RAP,RAP,KMP,RAP,RAP, the shaft uses
                // points 0 and 1, the pipe uses points 1 to 3, and the next pass starts at 3.
                for (int i = 0; i < points.Count;)
                {
                    var ptr = new ShaftLoadedPoints();
                    ret.Add(ptr);
                    var inRap = points[i];
                    // i + 1 must exist. After FixPoints the RAP points pair up, so every i reached
                    // here is the first point of a pair.
                    var outRap = points[i + 1];
                    ptr.InRAP = inRap;
                    ptr.OutRAP = outRap;

                    checkTerrain(ptr, i);

                    var j = i + 2;
                    if (j < points.Count)
                    {
                        while (mask[j].Value != SupportedPoint.RAP) j++;
                        var pipepoints = points.GetRange(i + 1, j - i).Select(x => new PipePoint { Point = x }).ToArray();

                        for (int k = 0; k < pipepoints.Length; k++)
                        {
                            pipepoints[k].PointType = mask[i + 1 + k].Value;
                        }
                        var retsegments = ExtractSegments(pipepoints);
                        var ptp = new PipeLoadedPoints();
                        ptp.Segments.AddRange(retsegments);
                        ret.Add(ptp);
                    }

                    int offset = j - i;
                    var intersection = getSMPFromRAPPoints(inRap, outRap);
                    ptr.SMP = intersection;
                    i += offset;
                }
            }
            finally
            {
                terrainPoints?.RemoveAt(0);
                terrainPoints?.RemoveAt(terrainPoints.Count - 1);
            }

            return ret;
        }

        public override bool IsPointCountValid(int pointCount)
        {
            // Shafts are built from RAP pairs, so the count must be even and at least 2, for
            // example 2, 4 or 6.
            bool isValid = pointCount >= MinimumPointsCount && pointCount % 2 == 0;
            return isValid;
        }
        public override void AutoAssign()
        {
            if (!IsPointCountValid(NumberOfPoints))
                throw new MyExceptions.NotSupportedException("Invalid number of points for RAP-RAP .\n" +
                    $"{NumberOfPoints} does not match (2 + 2 * n) ", null);

            // Every even index gets a RAP, which gives pairs 0-1, 2-3 and so on. For 6 points,
            // indices 0, 2 and 4 become RAP, and their partners are set by the change handler.
            for (int i = 0; i < NumberOfPoints; i+=2)
            {
                setMask(i, SupportedPoint.RAP);
            }
            SetState(PointSelectionState.KmpPoint);
        }

        protected override List<Tuple<int, int>> ExtractShafts(double parameter)
        {
            var ret = new List<Tuple<int, int>>();

            // The first entry (-1, 0) stands for the shaft before the first point.
            ret.Add(new Tuple<int, int>(-1, 0));
            var n = NumberOfPoints;
            for (int i = 1; i < n; i++)
            {
                if (!getMask(i).HasValue) throw new System.NotSupportedException("All points must be assigned");
                var cur = getMask(i).Value;

                if (cur == SupportedPoint.RAP)
                {
                    ret.Add(new Tuple<int, int>(i, i + 1));
                    // A RAP must be followed by its partner RAP; anything else throws.
                    if (i + 1 < n && getMask(i + 1) != SupportedPoint.RAP) throw new System.NotSupportedException();

                    // Collection stops at the first shaft whose RAP index reaches the parameter.
                    if (parameter <= i)
                    {
                        break;
                    }
                    // This skips the partner RAP that was just added as i + 1.
                    i++;
                }
            }
            return ret;
        }
    }
}
