/*
 * Maintains a per-point type mask for paths built from repeated RAP, SMP2, SMP, RAP units, and
 * turns the points into shaft and pipe objects. The path starts with SMP, RAP and ends with RAP,
 * SMP2, and FixPoints completes these two half units. The constructor builds rule managers for
 * three selection states. Initialize fixes the four end slots and subscribes a PointChanged
 * handler that keeps each unit whole as SMPs are placed or removed. CheckCurrentState validates
 * the mask, and ProcessPoints needs a valid state before it emits alternating ShaftLoadedPoints
 * and PipeLoadedPoints.
 */
using KSopt.Exceptions;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;

/// <summary>
/// RAP - SMP2 - SMP - RMP - RAP
/// </summary>
public class RAP_SMP2_SMP_RAP : PathTypeBase
{
    public override SupportedPoint MainPointType => SupportedPoint.SMP;

    /// <summary>
    /// Four is the smallest layout, SMP, RAP, RAP, SMP2, and it is also the smallest count
    /// IsPointCountValid accepts.
    /// </summary>
    public override int MinimumPointsCount => 4;

    /// <summary>
    /// Each later state (LHP, then KMP) accepts more point types than the one before it, so the
    /// three initializers build separate managers.
    /// </summary>
    public RAP_SMP2_SMP_RAP()
    {
        InitializeMainState();
        InitializeLhpState();
        InitializeKmpState();
    }

    private void InitializeMainState()
    {
        { // Logic to check can user select a point
            // Read like the assignment rules below, this lets an SMP be picked only where the two
            // slots before it and the one after it are empty. Those are the three slots the
            // PointChanged handler then fills.
            var manager = new RuleManager();
            {
                var smpRules = new PathRules();
                smpRules.AddRuleMulti([null, null], [null]);
                manager.AddRule(SupportedPoint.SMP, smpRules);
            }
            allStates[PointSelectionState.MainPoint].UserRules = manager;
        }

        { // Logic to check can you assign a point
            var manager = new RuleManager();
            {
                var smpRule = new PathRules();
                // The pairs read as (previous, next) neighbours and follow the unit pattern: SMP
                // sits after RAP, SMP2 and before RAP, while SMP2 sits between RAP and SMP.
                smpRule.AddRuleMulti([SupportedPoint.RAP, SupportedPoint.SMP2], [SupportedPoint.RAP]);
                var smp2Rules = new PathRules();
                smp2Rules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP);
                var rapRules = new PathRules();
                // A RAP is either an in-RAP before an SMP2 or an out-RAP after an SMP. A null
                // neighbour allows for a path end.
                rapRules.AddRule(null, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.SMP, null);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.RAP);
                manager.AddRule(SupportedPoint.SMP, smpRule);
                manager.AddRule(SupportedPoint.SMP2, smp2Rules);
                manager.AddRule(SupportedPoint.RAP, rapRules);
            }

            allStates[PointSelectionState.MainPoint].PathRules = manager;
        }
    }

    private void InitializeLhpState()
    {
        { // Logic to check can user select a point
            var manager = new RuleManager();
            {
                var anyRules = new PathRules();
                // Once in this state, an LHP may be picked between the listed pairs of empty, LHP
                // and RAP neighbours.
                anyRules.AddRule(null, null, true);
                anyRules.AddRule(null, SupportedPoint.LHP, true);
                anyRules.AddRule(null, SupportedPoint.RAP, true);

                anyRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
                anyRules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
                anyRules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);


                manager.AddRule(SupportedPoint.LHP, anyRules);
            }
            allStates[PointSelectionState.LhpPoint].UserRules = manager;
        }

        { // Logic to check can you assign a point
            var manager = new RuleManager();
            {
                // The SMP, SMP2 and RAP rules repeat the main state's rules, except that a RAP may
                // now also border an LHP.
                var smpRules = new PathRules();
                smpRules.AddRule(SupportedPoint.SMP2, SupportedPoint.RAP, false);

                var smp2Rules = new PathRules();
                smp2Rules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP, false);

                var rapRules = new PathRules();
                rapRules.AddRule(null, SupportedPoint.SMP2, false);

                rapRules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.SMP, null);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.LHP);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.RAP);

                var anyRules = new PathRules();
                anyRules.AddRule(null, null, true);
                anyRules.AddRule(null, SupportedPoint.LHP, true);
                anyRules.AddRule(null, SupportedPoint.RAP, true);

                anyRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
                anyRules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
                anyRules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);

                manager.AddRule(SupportedPoint.SMP, smpRules);
                manager.AddRule(SupportedPoint.SMP2, smp2Rules);
                manager.AddRule(SupportedPoint.RAP, rapRules);
                manager.AddRule(SupportedPoint.LHP, anyRules);
            }

            allStates[PointSelectionState.LhpPoint].PathRules = manager;
        }
    }

    private void InitializeKmpState()
    {
        // This RuleManager has no rules added, so user selection in the KMP state has none of its
        // own to match.
        allStates[PointSelectionState.KmpPoint].UserRules = new RuleManager();
        { // Logic to check can you assign a point
            var manager = new RuleManager();
            {
                var smpRules = new PathRules();
                smpRules.AddRule(SupportedPoint.SMP2, SupportedPoint.RAP, false);

                var smp2Rules = new PathRules();
                smp2Rules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP, false);

                var rapRules = new PathRules();
                rapRules.AddRule(null, SupportedPoint.SMP2, false);

                rapRules.AddRule(SupportedPoint.RAP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.LHP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.KMP, SupportedPoint.SMP2);
                rapRules.AddRule(SupportedPoint.SMP, null);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.LHP);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.RAP);
                rapRules.AddRule(SupportedPoint.SMP, SupportedPoint.KMP);

                // Compared with the LHP state, these rule sets also allow KMP as a neighbour of
                // LHP, RAP and KMP.
                var lhpRules = new PathRules();
                lhpRules.AddRule(null, null, true);
                lhpRules.AddRule(null, SupportedPoint.LHP, true);
                lhpRules.AddRule(null, SupportedPoint.RAP, true);
                lhpRules.AddRule(null, SupportedPoint.KMP, true);

                lhpRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
                lhpRules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
                lhpRules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);

                lhpRules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
                lhpRules.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, true);

                lhpRules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);

                var kmpRules = new PathRules();
                kmpRules.AddRule(null, null, true);
                kmpRules.AddRule(null, SupportedPoint.LHP, true);
                kmpRules.AddRule(null, SupportedPoint.RAP, true);
                kmpRules.AddRule(null, SupportedPoint.KMP, true);

                kmpRules.AddRule(SupportedPoint.LHP, SupportedPoint.LHP, true);
                kmpRules.AddRule(SupportedPoint.LHP, SupportedPoint.RAP, true);
                kmpRules.AddRule(SupportedPoint.LHP, SupportedPoint.KMP, true);

                kmpRules.AddRule(SupportedPoint.RAP, SupportedPoint.RAP, true);
                kmpRules.AddRule(SupportedPoint.RAP, SupportedPoint.KMP, true);

                kmpRules.AddRule(SupportedPoint.KMP, SupportedPoint.KMP, true);

                manager.AddRule(SupportedPoint.SMP, smpRules);
                manager.AddRule(SupportedPoint.SMP2, smp2Rules);
                manager.AddRule(SupportedPoint.RAP, rapRules);
                manager.AddRule(SupportedPoint.LHP, lhpRules);
                manager.AddRule(SupportedPoint.KMP, kmpRules);

            }

            allStates[PointSelectionState.KmpPoint].PathRules = manager;
        }
    }

    protected override IEnumerable<DefaultPoint> Initialize()
    {
        // The minimum check guarantees that the four fixed slots below are distinct. For example,
        // with 4 points the indices are 0, 1, 2 and 3.
        if (NumberOfPoints < MinimumPointsCount)
            throw new MyExceptions.NotSupportedException("RAP-SMP2-RMP-RAP must have at least 4 points.");

        var defaults = new List<DefaultPoint>();
        IPointsRuleCheck checker = this;
    
        // Start and end points: SMP, RAP, RAP, SMP2
        defaults.Add(new DefaultPoint(0, SupportedPoint.SMP));
        // The path opens with the tail of a unit (SMP, out-RAP) and closes with the head of one
        // (in-RAP, SMP2). FixPoints completes both before processing.
        defaults.Add(new DefaultPoint(1, SupportedPoint.RAP));
        defaults.Add(new DefaultPoint(NumberOfPoints - 2, SupportedPoint.RAP));
        defaults.Add(new DefaultPoint(NumberOfPoints - 1, SupportedPoint.SMP2));

        foreach (var item in defaults)
            setMask(item.Index, item.Point);
    
        // From here on, every mask change goes through the wrapper, which keeps the units
        // consistent.
        PointChanged += RAP_SMP2_SMP_RAP_PointChangedWrapper;

        return defaults;
    }

    private void RAP_SMP2_SMP_RAP_PointChangedWrapper(PointTypeChangedEventArgs e)
    {
        try
        {
            // Unsubscribing stops any PointChanged raised by the handler's own setMask calls from
            // re-entering it. The finally block restores the subscription even when the handler
            // throws.
            PointChanged -= RAP_SMP2_SMP_RAP_PointChangedWrapper;
            RAP_SMP2_SMP_RAP_PointChanged(e);
        }
        finally
        {
            PointChanged += RAP_SMP2_SMP_RAP_PointChangedWrapper;
        }
    }
    private void RAP_SMP2_SMP_RAP_PointChanged(PointTypeChangedEventArgs obj)
    {
        // The old value is handled first, so the rest of a removed unit is cleared before a new
        // SMP lays out its own neighbours.
        if (obj.OldValue is SupportedPoint oldValue)
        {
            if (oldValue == SupportedPoint.SMP)
            {
                // An SMP at index i owned RAP at i-2, SMP2 at i-1 and RAP at i+1.
                setMask(obj.Index - 2, null);
                setMask(obj.Index - 1, null);
                setMask(obj.Index + 1, null);
            }

            if (oldValue == SupportedPoint.SMP2)
            {
                // An SMP2 at index i owned RAP at i-1, SMP at i+1 and RAP at i+2.
                setMask(obj.Index - 1, null);
                setMask(obj.Index + 1, null);
                setMask(obj.Index + 2, null);
            }

            if (oldValue is SupportedPoint.RAP)
            {
                // A RAP right after an SMP is the unit's out-RAP, so the three slots before it are
                // cleared. Otherwise it must be the in-RAP before an SMP2, so the three slots
                // after it are cleared.
                var maskInitValue = getMask(obj.Index - 1);
                // Single RAP remove
                if (maskInitValue == SupportedPoint.SMP)
                {
                    setMask(obj.Index - 1, null);
                    setMask(obj.Index - 2, null);
                    setMask(obj.Index - 3, null);
                }
                else if (getMask(obj.Index + 1) == SupportedPoint.SMP2)
                {
                    setMask(obj.Index + 1, null);
                    setMask(obj.Index + 2, null);
                    setMask(obj.Index + 3, null);
                }
                else
                {
                    throw new PathException("RAP must be next from SMP or previous from SMP2");
                }
            }
        }

        // Only a new SMP changes other slots; any other new type affects just its own index.
        if (obj.NewValue is not { } sp) return;

        switch (sp)
        {
            case SupportedPoint.SMP:
                // For example, an SMP placed at 6 sets RAP at 4, SMP2 at 5 and RAP at 7.
                setMask(obj.Index - 2, SupportedPoint.RAP);
                setMask(obj.Index - 1, SupportedPoint.SMP2);

                setMask(obj.Index + 1, SupportedPoint.RAP);
                break;
        }
    }

    public override List<RuleCheckItem>? CheckCurrentState()
    {
        if (!maskInitialized) throw new InvalidOperationException("Not initialized!");
        int n = NumberOfPoints;
        var errors = new List<RuleCheckItem>();

        // The end slots are checked by type directly, because index 0 and the last index are not
        // checked by the rules below.
        if (getMask(0) is not SupportedPoint.SMP)
        {
            errors.Add(new() { Index = 0, Message = "Start point is not SMP." });
        }

        if(getMask(n-1) is not SupportedPoint.SMP2)
        {
            errors.Add(new() { Index = 0, Message = "End point is not SMP2." });
        }

        // The loop runs over indices 1 through n-3, so the fixed RAP at n-2 is not rule-checked.
        // Empty slots are allowed at this stage.
        for (int i = 1; i < n - 2; i++)
        {
            var pt = getMask(i);

            if (pt == null)
            {
                continue;
            }

            // The rules of the current selection state are used, so the same mask can pass in one
            // state and fail in another.
            if (!currentState.PathRules!.CheckRule(pt.Value, i, maskCollection))
            {
                string errorMessage = $"{pt.Value.ToString()} can't be selected between {getMask(i - 1)} and " +
                    $"{(i + 1 >= NumberOfPoints ? "-" : getMask(i + 1).ToString())}";
                errors.Add(new RuleCheckItem(i, errorMessage));
            }
        }
        // A null return means no errors, and ProcessPoints relies on that.
        return errors.Any() ? errors : null;
    }

    public override bool CanUserSelectPoint(int index, SupportedPoint pt)
    {
        bool result = true;

        // Indices 0 and 1 and the last two points are fixed by Initialize and cannot be chosen by
        // the user.
        if (index is < 2 || index >= NumberOfPoints - 2 || !maskInitialized)
            result = false;
        else
        {
            // UserRules decides whether the point type fits the current neighbours in the mask.
            result = currentState.UserRules!.CheckRule(pt, index, maskCollection);
        }

        return result;
    }

    /// <summary>
    /// Matches CanUserSelectPoint: the first two and last two points can't be unselected.
    /// </summary>
    public override bool CanUserUnselectPoint(int index) => 2 <= index && index < NumberOfPoints - 2;

    /// <summary>
    /// This adds two points before and two after. For example, with s1=(0,0,0) and s2=(1,0,0) the
    /// front becomes (-1,0,0), (0,0,0), (0,0,0), (1,0,0), that is, the added RAP, the SMP2 copy,
    /// the SMP and the RAP. The end is mirrored with e1 and e2.
    /// </summary>
    private void FixPoints(List<Point3d> points, List<SupportedPoint?> mask)
    {
        var s1 = points[0];
        var s2 = points[1];
        var e1 = points[NumberOfPoints - 2];
        var e2 = points[NumberOfPoints - 1];

        points.Insert(0, s1.Add(new Vector3d(0, 0, 0)));
        points.Insert(0, points[0].Add(s2.GetVectorTo(s1)));

        points.Add(e2.Add(new Vector3d(0, 0, 0)));
        points.Add(points.Last().Add(e1.GetVectorTo(e2)));

        // Terrain points receive the same padding, so their indices stay aligned with points in
        // checkTerrain.
        terrainPoints?.Insert(0, null);
        terrainPoints?.Insert(0, null);
        terrainPoints?.Add(null);
        terrainPoints?.Add(null);

        // After this, the mask reads RAP, SMP2, SMP, RAP at both ends, completing the two half
        // units.
        mask.Insert(0, SupportedPoint.SMP2);
        mask.Insert(0, SupportedPoint.RAP);
        mask.Add(SupportedPoint.SMP);
        mask.Add(SupportedPoint.RAP);
    }

    /// <summary>
    /// Each RAP is placed one shaft radius from currentSmp, toward the neighbouring point. If a
    /// neighbour is null, a unit X offset is used instead. For example, with radius 1, current
    /// (0,0,0) and last (10,0,0), inRap is (1,0,0).
    /// </summary>
    private Tuple<Point3d, Point3d> createInOutRAP(Point3d? lastSmp, Point3d currentSmp, Point3d? nextSmp)
    {
        double radius = KsoptDefaults.Current.ShaftDiameter / 2.0;

        Vector3d v;
        var inPoint = lastSmp ?? currentSmp.Add(new Vector3d(-1, 0, 0));
        var outPoint = nextSmp ?? currentSmp.Add(new Vector3d(1, 0, 0));

        v = currentSmp.GetVectorTo(inPoint);
        v = v.GetNormal();
        v = v.MultiplyBy(radius);

        var inRap = currentSmp.Add(v);

        v = currentSmp.GetVectorTo(outPoint);
        v = v.GetNormal();
        v = v.MultiplyBy(radius);

        var outRap = currentSmp.Add(v);

        return new Tuple<Point3d, Point3d>(inRap, outRap);
    }

    /// <summary>
    /// DMP is taken from the SMP's own terrain point, or else the first non-null terrain point
    /// among the in-RAP (i-2), the SMP2 (i-1) and the out-RAP (i+1). If none is found, an exception
    /// is thrown.
    /// </summary>
    protected void checkTerrain(ShaftLoadedPoints s, int smpIndex)
    {
        if (!TerrainPointsUsed) return;

        if (terrainPoints[smpIndex] is Point3d i) s.DMP = i;
        else
        {
            if (smpIndex - 2 >= 0) s.DMP = terrainPoints[smpIndex - 2];
            if (s.DMP == null && smpIndex - 1 >= 0) s.DMP = terrainPoints[smpIndex - 1];
            if (s.DMP == null && smpIndex + 1 < mainPoints.Count) s.DMP = terrainPoints[smpIndex + 1];
        }
        
        if (s.DMP == null)
        {
            throw new InvalidOperationException($"DMP point for SMP {smpIndex} not set!");
        }
    }

    public override IEnumerable<ILoadedPoints> ProcessPoints()
    {
        if (!maskInitialized)
            throw new PathException("Point mask hasn't been set!");

        // Points refers to mainPoints itself, so FixPoints makes mainPoints four points longer in
        // place.
        var points = mainPoints;

        if (CheckCurrentState() is not null)
            throw new InvalidOperationException("Points are not in valid state!");

        var resultPoints = new List<ILoadedPoints>();
        // The mask is copied, so padding and KMP filling leave maskCollection unchanged.
        var maskTmp = maskCollection.ToList(); 

        FixPoints(points, maskTmp);

        // Slots that were never assigned take part in the pipe segments as KMP points.
        for (int maskI = 0; maskI < maskTmp.Count; maskI++) 
            if (maskTmp[maskI] == null) maskTmp[maskI] = SupportedPoint.KMP;

        // i is always the index of an SMP. After padding, the first SMP is at 2, and i advances
        // from one SMP to the next.
        for (int i = 2; i+1 < points.Count;)
        {
            {
                var shaft = new ShaftLoadedPoints();
                resultPoints.Add(shaft);

                shaft.SMP = points[i];
                shaft.SMP2 = points[i - 1];

                checkTerrain(shaft, i);

                // By the unit layout, the in-RAP is two slots before the SMP and the out-RAP is
                // one slot after it.
                shaft.InRAP = points[i - 2];
                shaft.OutRAP = points[i + 1];
            }

            int rmpEnd = i + 1;

            // The search finds the next SMP. If it reaches the last index, no SMP follows, and the
            // shaft just added (the appended end unit) is the final result.
            while (rmpEnd < points.Count - 1 && maskTmp[rmpEnd] != SupportedPoint.SMP) 
                rmpEnd++;

            if (rmpEnd >= points.Count - 1)
                break;

            // The range runs from this shaft's out-RAP (i+1) through the next unit's in-RAP
            // (rmpEnd-2). For example, with i=2 and rmpEnd=8 it covers indices 3 to 6.
            List<PipePoint> attentionPoints = points
                .GetRange(i + 1, rmpEnd - i - 2)
                .Select(x => new PipePoint { Point = x })
                .ToList();

            for (int j = 0; j < attentionPoints.Count; j++)
            {
                attentionPoints[j].PointType = maskTmp[i + 1 + j]!.Value;
            }

            var rap = createInOutRAP(points[rmpEnd-2], points[rmpEnd], rmpEnd+1 < points.Count ? points[rmpEnd+1] : null);

            List<PipeLoadedSegment> segments = ExtractSegments(attentionPoints.ToArray());
            PipeLoadedPoints rmp = new PipeLoadedPoints();
            rmp.Segments.AddRange(segments);
            resultPoints.Add(rmp);

            // The next iteration starts at the SMP that was just found.
            i += rmpEnd - i;
        }

        return resultPoints;
    }

    /// <summary>
    /// For example, 8 points give SMP RAP | RAP SMP2 SMP RAP | RAP SMP2. A count of 6 is rejected.
    /// </summary>
    public override bool IsPointCountValid(int pointCount)
    {
        bool valid = pointCount >= MinimumPointsCount && pointCount % 4 == 0;
        return valid;
    }

    public override void AutoAssign()
    {
        if (!IsPointCountValid(NumberOfPoints))
            throw new MyExceptions.NotSupportedException(
                "Invalid number of points for RAP-SMP2-SMP-RAP .\n" +
                $"{NumberOfPoints} does not match (4 + 4 * n) ");

        // SMPs are set at 4, 8 and onward. With 12 points these are 4 and 8, and the slots at 10
        // and 11 come from Initialize. When PointChanged is raised, the handler adds the RAP, SMP2
        // and RAP around each SMP.
        for (int i = 2; i + 4 < NumberOfPoints; i += 4)
        {
            setMask(i + 2, SupportedPoint.SMP);
        }

        // Switching to the KMP state makes the widest rule set apply to the rest of the path.
        SetState(PointSelectionState.KmpPoint);
    }

    protected override List<Tuple<int, int>> ExtractShafts(double parameter)
    {
        var result = new List<Tuple<int, int>>();
        // (-2, 1) covers the unit that FixPoints completes in front of index 0: the added RAP and
        // SMP2, then the SMP at 0 and the RAP at 1.
        result.Add(new Tuple<int, int>(-2, 1));
        for (int i = 2; i < NumberOfPoints; i++)
        {
            // Types other than RAP, such as LHP or KMP, are stepped over one by one, but every
            // slot must hold some type.
            if(getMask(i) is not {} found) throw new NotSupportedException("All points must be assigned");

            if (found is SupportedPoint.RAP)
            {
                // A RAP at i starts a unit spanning i to i+3. The last RAP, at n-2, yields (n-2,
                // n+1), which reaches into the end padding, so its pattern is not checked.
                result.Add(new Tuple<int, int>(i, i+3));
                if (i + 3 < NumberOfPoints && (getMask(i + 1) != SupportedPoint.SMP2 || getMask(i + 2) != SupportedPoint.SMP 
                    || getMask(i + 3) != SupportedPoint.RAP))
                {
                    throw new NotSupportedException();
                }

                // The search stops after adding the first unit whose start index is at or past the
                // parameter.
                if(parameter <= i)
                {
                    break;
                }

                // Together with the loop increment, this jumps to the slot just after the unit's
                // closing RAP.
                i += 3;
            }
        }
        return result;
    }
}
