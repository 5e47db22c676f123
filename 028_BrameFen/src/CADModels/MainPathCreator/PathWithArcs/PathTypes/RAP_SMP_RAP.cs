/*
 * Builds a path that starts and ends with an SMP point with a RAP just inside it, lets the user
 * fill the interior, and turns the result into shaft and pipe pieces. The constructor fills
 * per-state rule tables, which CheckCurrentState and CanUserSelectPoint then consult. Initialize
 * fixes the four end types and hooks a PointChanged handler that keeps RAP neighbours around each
 * SMP in step with edits. AutoAssign can instead place SMPs on a 4 + 3n grid. ProcessPoints
 * validates the mask, pads both ends with mirrored RAP points, and walks the padded list, emitting
 * a shaft per SMP and a pipe for each run between SMPs.
 */
using KSopt.Exceptions;
using MyExceptions;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class RAP_SMP_RAP : PathTypeBase
    {
        public override SupportedPoint MainPointType => SupportedPoint.SMP;
        /// <summary>
        /// Four is the smallest path that holds both fixed ends, SMP then RAP at the start and RAP
        /// then SMP at the end.
        /// </summary>
        public override int MinimumPointsCount => 4;

        /// <summary>
        /// Each selection state gets its rule tables here, before any point is checked, because
        /// CheckCurrentState and CanUserSelectPoint read them through currentState.
        /// </summary>
        public RAP_SMP_RAP()
        {
            InitializeMainState();
            InitializeLhpState();
            InitializeKmpState();
        }

        /// <summary>
        /// In the MainPoint state the user rules hold a single entry, for SMP, so only SMP is
        /// offered. The path rules cover SMP and RAP, with SMP listed only against RAP on both
        /// sides.
        /// </summary>
        private void InitializeMainState()
        {
            RuleManager ruleManager1 = new RuleManager();
            PathRules pathRules1 = new PathRules();
            pathRules1.AddRule(null, null, true);
            ruleManager1.AddRule(SupportedPoint.SMP, pathRules1);
            allStates[PointSelectionState.MainPoint].UserRules = ruleManager1;

            RuleManager ruleManager2 = new RuleManager();
            PathRules pathRules2 = new PathRules();
            pathRules2.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            PathRules pathRules3 = new PathRules();
            pathRules3.AddRule(null, SupportedPoint.SMP, true);
            pathRules3.AddRule(SupportedPoint.RAP, SupportedPoint.SMP, true);
            ruleManager2.AddRule(SupportedPoint.SMP, pathRules2);
            ruleManager2.AddRule(SupportedPoint.RAP, pathRules3);
            allStates[PointSelectionState.MainPoint].PathRules = ruleManager2;
        }

        /// <summary>
        /// The LhpPoint state accepts the same SMP and RAP combinations as MainPoint, plus LHP.
        /// User selection here is keyed only on LHP.
        /// </summary>
        private void InitializeLhpState()
        {
            RuleManager ruleManager1 = new RuleManager();
            PathRules pathRules1 = new PathRules();
            pathRules1.AddRule(null, null, true);
            pathRules1.AddRule(null, SupportedPoint.LHP, true);
            pathRules1.AddRule(null, SupportedPoint.RAP, true);
            pathRules1.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRules1.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
            pathRules1.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            ruleManager1.AddRule(SupportedPoint.LHP, pathRules1);
            allStates[PointSelectionState.LhpPoint].UserRules = ruleManager1;
            RuleManager ruleManager2 = new RuleManager();
            PathRules pathRules2 = new PathRules();
            pathRules2.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            PathRules pathRules3 = new PathRules();
            pathRules3.AddRule(null, SupportedPoint.SMP, true);
            pathRules3.AddRule(SupportedPoint.RAP, SupportedPoint.SMP, true);
            pathRules3.AddRule(SupportedPoint.LHP, SupportedPoint.SMP, true);
            PathRules pathRules4 = new PathRules();
            pathRules4.AddRule(null, null, true);
            pathRules4.AddRule(null, SupportedPoint.LHP, true);
            pathRules4.AddRule(null, SupportedPoint.RAP, true);
            pathRules4.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRules4.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
            pathRules4.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            ruleManager2.AddRule(SupportedPoint.SMP, pathRules2);
            ruleManager2.AddRule(SupportedPoint.RAP, pathRules3);
            ruleManager2.AddRule(SupportedPoint.LHP, pathRules4);
            allStates[PointSelectionState.LhpPoint].PathRules = ruleManager2;
        }

        /// <summary>
        /// The KmpPoint state widens the path rules to KMP neighbours. Its user rule manager is
        /// left empty.
        /// </summary>
        private void InitializeKmpState()
        {
            allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager();
            RuleManager ruleManager1 = new RuleManager();
            PathRules pathRules1 = new PathRules();
            pathRules1.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            PathRules pathRules2 = new PathRules();
            pathRules2.AddRule(null, SupportedPoint.SMP, true);
            pathRules2.AddRule(SupportedPoint.RAP, SupportedPoint.SMP, true);
            pathRules2.AddRule(SupportedPoint.LHP, SupportedPoint.SMP, true);
            pathRules2.AddRule(SupportedPoint.KMP, SupportedPoint.SMP, true);
            PathRules pathRules3 = new PathRules();
            pathRules3.AddRule(null, null, true);
            pathRules3.AddRule(null, SupportedPoint.LHP, true);
            pathRules3.AddRule(null, SupportedPoint.RAP, true);
            pathRules3.AddRule(null, SupportedPoint.KMP, true);
            pathRules3.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRules3.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
            pathRules3.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);
            pathRules3.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            pathRules3.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, true);
            pathRules3.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            PathRules pathRules4 = new PathRules();
            pathRules4.AddRule(null, null, true);
            pathRules4.AddRule(null, SupportedPoint.LHP, true);
            pathRules4.AddRule(null, SupportedPoint.RAP, true);
            pathRules4.AddRule(null, SupportedPoint.KMP, true);
            pathRules4.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
            pathRules4.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
            pathRules4.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);
            pathRules4.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
            pathRules4.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, true);
            pathRules4.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);
            ruleManager1.AddRule(SupportedPoint.SMP, pathRules1);
            ruleManager1.AddRule(SupportedPoint.RAP, pathRules2);
            ruleManager1.AddRule(SupportedPoint.LHP, pathRules3);
            ruleManager1.AddRule(SupportedPoint.KMP, pathRules4);
            allStates[PointSelectionState.KmpPoint].PathRules = ruleManager1;
        }

        /// <summary>
        /// Marks the fixed ends and returns them. For 7 points, index 0 is SMP, 1 is RAP, 5 is RAP
        /// and 6 is SMP.
        /// </summary>
        protected override IEnumerable<DefaultPoint> Initialize()
        {
            if (NumberOfPoints < MinimumPointsCount)
            {
                throw new MyExceptions.NotSupportedException("RAP-SMP-RAP must have at least 4 points.");
            }

            List<DefaultPoint> pts = new List<DefaultPoint>();
            IPointsRuleCheck rules = this;

            pts.Add(new DefaultPoint(0, SupportedPoint.SMP));
            pts.Add(new DefaultPoint(1, SupportedPoint.RAP));
            pts.Add(new DefaultPoint(NumberOfPoints - 2, SupportedPoint.RAP));
            pts.Add(new DefaultPoint(NumberOfPoints - 1, SupportedPoint.SMP));

            foreach (var pt in pts)
            {
                setMask(pt.Index, pt.Point);
            }
            // The handler is attached only after the fixed ends are set, so those four setMask
            // calls are not handled by it.
            PointChanged += RAP_SMP_RAP_PointChangedWrapper;
            return pts;
        }

        /// <summary>
        /// The handler is detached while it runs, so mask changes it makes itself cannot invoke it
        /// again through PointChanged. The finally block reattaches it even if the handler throws.
        /// </summary>
        private void RAP_SMP_RAP_PointChangedWrapper(PointTypeChangedEventArgs e)
        {
            try
            {
                PointChanged -= RAP_SMP_RAP_PointChangedWrapper;
                RAP_SMP_RAP_PointChanged(e);
            }
            finally
            {
                PointChanged += RAP_SMP_RAP_PointChangedWrapper;
            }
        }

        /// <summary>
        /// Keeps every SMP flanked by RAPs. Placing SMP at 3 sets 2 and 4 to RAP. Removing an SMP
        /// clears both of its neighbours. Removing a RAP clears the SMP beside it and that SMP's
        /// other RAP: if index 4 was RAP and 3 is SMP, then 2 and 3 are cleared.
        /// </summary>
        private void RAP_SMP_RAP_PointChanged(PointTypeChangedEventArgs obj)
        {
            if (obj.OldValue != null)
            {
                if (obj.OldValue == SupportedPoint.SMP)
                {
                    setMask(obj.Index - 1, null);
                    setMask(obj.Index + 1, null);
                }
                if (obj.OldValue == SupportedPoint.RAP)
                {
                    SupportedPoint? prev = getMask(obj.Index - 1);
                    SupportedPoint? next = getMask(obj.Index + 1);
                    // The previous neighbour is tried first, so when SMPs sit on both sides only
                    // the pair before the index is cleared.
                    if (prev != null && prev == SupportedPoint.SMP)
                    {
                        setMask(obj.Index - 2, null);
                        setMask(obj.Index - 1, null);
                    }
                    else if (next != null && next == SupportedPoint.SMP)
                    {
                        setMask(obj.Index + 1, null);
                        setMask(obj.Index + 2, null);
                    }
                }
            }
            if (obj.NewValue == null) return;
            switch (obj.NewValue.Value)
            {
                case SupportedPoint.SMP:
                    setMask(obj.Index - 1, SupportedPoint.RAP);
                    setMask(obj.Index + 1, SupportedPoint.RAP);
                    break;
                case SupportedPoint.RAP:
                case SupportedPoint.LHP:
                case SupportedPoint.KMP:
                    break;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is wrong, and ProcessPoints relies
        /// on that null. The four end positions are checked directly. Only interior points from
        /// index 2 to count - 3 that have a type are checked against the current state's path
        /// rules; unassigned points are skipped.
        /// </summary>
        public override List<RuleCheckItem> CheckCurrentState()
        {
            if (!maskInitialized) throw new InvalidOperationException("Not initialized!");

            int count = NumberOfPoints;
            var allItems = new List<RuleCheckItem>();

            // a. Start/end point rules
            if (getMask(0) == null || getMask(0) != SupportedPoint.SMP)
                allItems.Add(new RuleCheckItem { Index = 0, Message = "Start point is not SMP." });

            if (getMask(1) != SupportedPoint.RAP)
                allItems.Add(new RuleCheckItem { Index = 0, Message = "Start output point is not RAP." });

            if (getMask(count - 2) != SupportedPoint.RAP)
                allItems.Add(new RuleCheckItem { Index = 0, Message = "End input point is not RAP." });

            if (getMask(count - 1) == null || getMask(count - 1) != SupportedPoint.SMP)
                allItems.Add(new RuleCheckItem { Index = 0, Message = "End point is not SMP." });

            // b. Rule checking loop
            for (int i = 2; i < count - 2; i++)
            {
                SupportedPoint? point = getMask(i);
                if (point == null) continue;

                if (!currentState.PathRules.CheckRule(point.Value, i, maskCollection))
                {
                    // The next neighbour is shown as "-" when the index is the last one, although
                    // the loop bounds keep i + 1 inside the list.
                    var message = $"{point.Value} can't be selected between {getMask(i - 1)} and " +
                                  $"{(i + 1 >= NumberOfPoints ? "-" : getMask(i + 1).ToString())}";
                    allItems.Add(new RuleCheckItem(i, message));
                }
            }

            return allItems.Any() ? allItems : null;
        }

        /// <summary>
        /// The four end indices are never user-selectable, and nothing can be selected before the
        /// mask is initialized. For 7 points, only indices 2 to 4 pass.
        /// </summary>
        public override bool CanUserSelectPoint(int index, SupportedPoint pt)
        {
            var retval = true;
            if (index < 2 || NumberOfPoints - 2 <= index || !maskInitialized)
            {
                retval = false;
            }
            else
            {
                retval = currentState.UserRules.CheckRule(pt, index, maskCollection);
            }
            return retval;
        }

        /// <summary>
        /// Uses the same interior range as CanUserSelectPoint, but it does not check whether the
        /// mask is initialized.
        /// </summary>
        public override bool CanUserUnselectPoint(int index)
        {
            return index >= 2 && index < NumberOfPoints - 2;
        }

        /// <summary>
        /// Reflects point 1 through point 0 and prepends the result, then mirrors the last pair the
        /// same way. For point 0 at (0,0,0) and point 1 at (1,0,0), the new point is (-1,0,0). The
        /// terrain list and the mask get matching padding, so every list shifts by one and stays
        /// index-aligned.
        /// </summary>
        private void FixPoints(List<Point3d> points, List<SupportedPoint?> mask)
        {
            var start1 = points[0];
            var end1 = points[1];
            var end2 = points[NumberOfPoints - 2];
            var start2 = points[NumberOfPoints - 1];
            points.Insert(0, start1.Add(end1.GetVectorTo(start1)));
            points.Add(start2.Add(end2.GetVectorTo(start2)));
            terrainPoints?.Insert(0, null);
            terrainPoints?.Add(null);
            mask.Insert(0, SupportedPoint.RAP);
            mask.Add(SupportedPoint.RAP);
        }

        /// <summary>
        /// Places the in and out RAPs at half the shaft diameter from the SMP, toward the previous
        /// and next SMP. A missing neighbour falls back to -X or +X. For an SMP at the origin, a
        /// next SMP at (10,0,0) and a diameter of 2, the out RAP is (1,0,0).
        /// </summary>
        private Tuple<Point3d, Point3d> createInOutRAP(Point3d? lastSmp, Point3d currentSmp, Point3d? nextSmp)
        {
            double radius = KsoptDefaults.Current.ShaftDiameter / 2;
            Point3d leftSmp;
            Point3d rightSmp;
            Point3d inRAP;
            Point3d outRAP;

            if (lastSmp == null)
            {
                leftSmp = currentSmp.Add(new Vector3d(-1, 0, 0));
            }
            else
            {
                leftSmp = lastSmp.Value;
            }
            if (nextSmp == null)
            {
                rightSmp = currentSmp.Add(new Vector3d(1, 0, 0));
            }
            else
            {
                rightSmp = nextSmp.Value;
            }

            var LVector = currentSmp.GetVectorTo(leftSmp);
            LVector = LVector.GetNormal();
            inRAP = currentSmp.Add(LVector.MultiplyBy(radius));

            LVector = currentSmp.GetVectorTo(rightSmp);
            LVector = LVector.GetNormal();
            outRAP = currentSmp.Add(LVector.MultiplyBy(radius));
            return new Tuple<Point3d, Point3d>(inRAP, outRAP);
        }

        /// <summary>
        /// Takes the DMP from the terrain point at the SMP, falling back to the previous index,
        /// then the next. It throws if all are null. The index is into the padded lists, which
        /// FixPoints kept aligned.
        /// </summary>
        protected void checkTerrain(ShaftLoadedPoints s, int smpIndex)
        {
            if (!TerrainPointsUsed) return;

            if (terrainPoints[smpIndex] != null)
            {
                s.DMP = terrainPoints[smpIndex];
            }
            else
            {
                if (smpIndex > 0) s.DMP = terrainPoints[smpIndex - 1];
                if (s.DMP == null && smpIndex + 1 < mainPoints.Count)
                    s.DMP = terrainPoints[smpIndex + 1];
            }
            if (s.DMP == null)
            {
                throw new InvalidOperationException($"DMP point for SMP {smpIndex} not set!");
            }
        }

        /// <summary>
        /// Fails unless the mask passes CheckCurrentState. After padding, unassigned points become
        /// KMP. The loop starts at index 1, where the original start SMP now sits.
        /// </summary>
        public override IEnumerable<ILoadedPoints> ProcessPoints()
        {
            if (!maskInitialized)
                throw new PathException("Point mask hasn't been set!");

            var res = new List<ILoadedPoints>();
            List<SupportedPoint?> mask = maskCollection.ToList();
            List<Point3d> points = mainPoints;

            if (CheckCurrentState() != null)
            {
                throw new InvalidOperationException("Points are not in valid state!");
            }

            FixPoints(points, mask);
            for (int i = 0; i < mask.Count; i++)
                if (mask[i] == null)
                    mask[i] = SupportedPoint.KMP;

            // Worked case with 7 original points and 9 after padding. At i = 1 a shaft is built,
            // and the scan stops at the SMP at 7, so points 2 to 6 form a pipe and i jumps to 7.
            // At i = 7 a second shaft is built; start = 8 is the last index, so no pipe follows
            // and the loop ends.
            for (int i = 1; i + 1 < points.Count;)
            {
                ShaftLoadedPoints shaftPoint = new ShaftLoadedPoints();
                res.Add(shaftPoint);
                // The SMP is passed through GetOnZ with the Z of its out point.
                shaftPoint.SMP = points[i].GetOnZ(points[i + 1].Z);

                shaftPoint.InRAP = points[i - 1];
                shaftPoint.OutRAP = points[i + 1];
                checkTerrain(shaftPoint, i);

                int start = i + 1, end;

                // The scan ends at the next SMP. CheckCurrentState already required the last
                // original point to be SMP.
                if (start < points.Count - 1)
                {
                    while (mask[start].Value != SupportedPoint.SMP)
                        start++;

                    var PipePoints = points.GetRange(i + 1, start - i - 1)
                                           .Select(x => new PipePoint { Point = x })
                                           .ToList();

                    for (int j = 0; j < PipePoints.Count; j++)
                    {
                        // Each pipe point keeps its mask type. The RAPs at both ends of the run
                        // are included, along with any KMP filler.
                        PipePoints[j].PointType = mask[i + 1 + j].Value;
                    }

                    var firstInOut = createInOutRAP(i > 0 ? points[i - 1] : null,
                                                    points[i],
                                                    points[i + 1]);
                    var lastInOut = createInOutRAP(points[start - 1],
                                                   points[start],
                                                   start + 2 < points.Count ? points[start + 2] : null);

                    var PointSegments = ExtractSegments(PipePoints.ToArray());

                    PipeLoadedPoints pipePoints = new PipeLoadedPoints();
                    pipePoints.Segments.AddRange(PointSegments);
                    res.Add(pipePoints);
                }

                end = start - i;
                i += end;
            }
            return res;
        }

        /// <summary>
        /// Accepts 4 + 3n points. Seven passes because (7 - 4) % 3 is 0; eight fails.
        /// </summary>
        public override bool IsPointCountValid(int pointCount)
        {
            var isVAlid = pointCount >= MinimumPointsCount && (pointCount - 4) % 3 == 0;
            return isVAlid;
        }

        public override void AutoAssign()
        {
            if (!IsPointCountValid(NumberOfPoints))
            {
                throw new MyExceptions.NotSupportedException("Invalid number of points for RAP-SMP-RAP .\n" +
                    $"{NumberOfPoints} does not match (4 + 3 * n) ");
            }
            // Only SMPs are placed here. The RAPs around them are set by RAP_SMP_RAP_PointChanged
            // when the change is reported. With 10 points, SMPs go to 3 and 6, which with the
            // fixed ends gives the pattern S R R S R R S R R S.
            for (int i = 2; i < NumberOfPoints - 2; i += 3)
            {
                setMask(i + 1, SupportedPoint.SMP);
            }
            SetState(PointSelectionState.KmpPoint);
        }

        /// <summary>
        /// The first pair (-1, 1) stands for the start shaft, reaching back to the mirrored point
        /// that FixPoints adds. Each later RAP begins a RAP-SMP-RAP range of (i, i + 2) and must be
        /// followed by SMP and RAP when those indices exist. Every point must be assigned, or the
        /// method throws.
        /// </summary>
        protected override List<Tuple<int, int>> ExtractShafts(double parameter)
        {
            var result = new List<Tuple<int, int>>();
            result.Add(new Tuple<int, int>(-1, 1));

            for (int i = 2; i < NumberOfPoints; i++)
            {
                if (getMask(i) == null) throw new System.NotSupportedException("All points must be assigned");
                if (getMask(i).Value == SupportedPoint.RAP)
                {
                    result.Add(new Tuple<int, int>(i, i + 2));
                    if ((i + 2 < NumberOfPoints) && ((getMask(i + 1) != SupportedPoint.SMP) || (getMask(i + 2) != SupportedPoint.RAP)))
                        throw new System.NotSupportedException();

                    // Scanning stops after the first shaft whose RAP index is at or beyond the
                    // parameter. Otherwise i skips past the SMP and the closing RAP. With 7 points
                    // and only index 5 a RAP after the start, the result is (-1, 1) and (5, 7).
                    if (parameter <= i)
                    {
                        break;
                    }
                    i += 2;
                }
            }
            return result;
        }
    }
}
