/*
 * Keeps a per-point type mask for a list of main path points, and provides the shared rule
 * checking, terrain matching, segment splitting and parameter-to-element mapping that derived path
 * types build on. Callers must first pass the points to InitializePoints, which sizes the mask to
 * one empty entry per point and then hands off to the derived Initialize. Every later change to
 * the mask goes through setMask, which raises PointChanged with the index and the old and new
 * types. SetState switches among the three selection states registered in the constructor. Terrain
 * methods pair terrain points with main points whose 2D distance is under 0.0001 and store them by
 * main-point index in terrainPoints.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs
{
    /// <summary>
    /// Base class defines behavior of each pathtype, however derived classes must implement
    /// ProcessPoints and IsPointCountValid
    /// </summary>
    public abstract class PathTypeBase : IPathType, ILoadedPointsManager, IPointsRuleCheck
    {
        /// <summary>Occurs when [point changed].</summary>
        public event Action<PointTypeChangedEventArgs> PointChanged;

        /// <summary>Gets the main point type.</summary>
        public abstract SupportedPoint MainPointType { get; }
        /// <summary>Gets the minimum points count.</summary>
        public abstract int MinimumPointsCount { get; }
        /// <summary>Gets the number of points.</summary>
        public int NumberOfPoints { get; private set; }

        /// <summary>Initializes points, then calls mask initialize</summary>
        /// <returns>All visible points</returns>
        protected abstract IEnumerable<DefaultPoint> Initialize();
        /// <summary>Determines whether this user can select point on specific index</summary>
        public abstract bool CanUserSelectPoint(int index, SupportedPoint pt);
        /// <summary>Determines whether this user can unselect points on specific index.</summary>
        public abstract bool CanUserUnselectPoint(int index);
        /// <summary>Processes the mask into loaded points</summary>
        public abstract IEnumerable<ILoadedPoints> ProcessPoints();
        /// <summary>Checks the current state of mask.</summary>
        /// <returns>list of results</returns>
        public abstract List<RuleCheckItem> CheckCurrentState();
        /// <summary>Automatic point assigment.</summary>
        public abstract void AutoAssign();
        /// <summary>Determines whether given number of points is valid.</summary>
        public abstract bool IsPointCountValid(int pointCount);
        /// <summary>Extracts the shafts. Used in GetElementIndex().</summary>
        /// <param name="parameter">Pipeline parameter.</param>
        /// <returns>Shaft offsets</returns>
        protected abstract List<Tuple<int, int>> ExtractShafts(double parameter);

        /// <summary>
        /// Resets every mask entry holding the given type to null; it goes through setMask, so
        /// PointChanged fires once per cleared index.
        /// </summary>
        private void ClearPointType(SupportedPoint pt)
        {
            for (int i = 0; i < maskCollection.Count(); i++)
            {
                SupportedPoint? p = getMask(i);
                if (p == pt)
                    setMask(i, null);
            }
        }

        /// <summary>
        /// Registers one state object per selection state so SetState can look them up; a state not
        /// added here makes the dictionary lookup in SetState throw KeyNotFoundException.
        /// </summary>
        private protected PathTypeBase()
        {
            allStates.Add(PointSelectionState.MainPoint, new PointStateMain());
            allStates.Add(PointSelectionState.LhpPoint, new PointStateLHP());
            allStates.Add(PointSelectionState.KmpPoint, new PointStateKMP());
        }

        /// <summary>Sets the state of point selection.</summary>
        public void SetState(PointSelectionState state)
        {
            // Before any state is set, the old state counts as MainPoint, so a first call with
            // MainPoint reaches StateChanged with equal states and clears nothing.
            var old = currentState?.State ?? PointSelectionState.MainPoint;
            currentState = allStates[state];
            StateChanged(old, state);
        }

        /// <summary>Handles when state is changed</summary>
        /// <param name="old">Old state</param>
        /// <param name="newState">New state</param>
        protected virtual void StateChanged(PointSelectionState old, PointSelectionState newState)
        {
            // Only a move to a state that compares lower than the old one clears anything: going
            // back to LhpPoint removes KMP marks, and going back to MainPoint removes both KMP and
            // LHP marks, so marks from later steps cannot outlive a return to an earlier step.
            if (old <= newState) return;
            if (newState == PointSelectionState.LhpPoint)
                ClearPointType(SupportedPoint.KMP);
            if (newState == PointSelectionState.MainPoint)
            {
                ClearPointType(SupportedPoint.KMP);
                ClearPointType(SupportedPoint.LHP);
            }
        }

        /// <summary>Sets the mask and invokes event.</summary>
        /// <param name="index">Index.</param>
        /// <param name="newType">New type.</param>
        protected void setMask(int index, SupportedPoint? newType)
        {
            // The old value is read before the write so listeners get both sides of the change.
            var old = mask[index];
            mask[index] = newType;
            PointChanged?.Invoke(new PointTypeChangedEventArgs(index, old, newType));
        }

        protected SupportedPoint? getMask(int index) => mask[index];
        protected IEnumerable<SupportedPoint?> maskCollection => mask;
        /// <summary>Gets or sets the current state.</summary>
        protected PointSelectionStateBase currentState { get; set; }
        /// <summary>Gets or sets all states. Do not change anything in dictionary.</summary>
        protected Dictionary<PointSelectionState, PointSelectionStateBase> allStates { get; } = new Dictionary<PointSelectionState, PointSelectionStateBase>();
        /// <summary>Gets or sets the main points.</summary>
        protected List<Point3d> mainPoints { get; set; }
        /// <summary>
        /// Gets or sets the terrain points.
        /// </summary>
        protected List<Point3d?> terrainPoints { get; set; }
        /// <summary>Gets the point type to select.</summary>
        public virtual string PointToSelect { get; } = "SMP";
        /// <summary>Gets or sets a value indicating whether [terrain points used].</summary>
        public bool TerrainPointsUsed { get; set; } = false;

        protected bool maskInitialized = false;
        /// <summary>
        /// One nullable entry per main point, where null means not assigned yet; it stays null
        /// until InitializePoints runs, so getMask, setMask and UnselectIndex need that call first.
        /// </summary>
        private SupportedPoint?[] mask = null;

        IEnumerable<DefaultPoint> IPointsRuleCheck.InitializePoints(IEnumerable<Point3d> points)
        {
            // The points are copied into a list, and NumberOfPoints and the mask length are both
            // set from its count, so indices line up across mainPoints, the mask and
            // terrainPoints.
            mainPoints = points.ToList();
            NumberOfPoints = mainPoints.Count;
            mask = Enumerable.Repeat<SupportedPoint?>(null, mainPoints.Count).ToArray();
            
            maskInitialized = true;
            // The derived Initialize runs last, after the mask exists, so it can already read and
            // set mask entries.
            return Initialize();
        }

        /// <summary>
        /// Marks as SMP each main point that a terrain point lies on, and rolls those marks back if
        /// any matched point cannot take SMP. Terrain points that match no main point are ignored
        /// here. On success every matched index holds its terrain point in terrainPoints; on
        /// failure terrainPoints becomes null.
        /// </summary>
        bool IPointsRuleCheck.TrySetSmpFromDMP(IEnumerable<Point3d> terrain)
        {
            if (mainPoints == null) throw new InvalidOperationException("Main points not set!");
            List<int> smpUsed = new List<int>();
            bool success = true;
            Point3d?[] terrains = new Point3d?[mainPoints.Count];

            foreach (var item in terrain)
            {
                // loop for all main points
                for (int id = 0; id < mainPoints.Count; id++)
                {
                    var main = mainPoints[id];
                    // same point is found
                    if (main.GetAs2d().GetVectorTo(item.GetAs2d()).Length < 0.0001)
                    {
                        int maskID = id;
                        var maskSelected = getMask(id);
                        // A point already marked SMP or SMP2 is accepted as it is and no new mark
                        // is made; any other existing type fails the whole call.
                        if (maskSelected.HasValue)
                        {
                            if (maskSelected.Value == SupportedPoint.SMP || maskSelected.Value == SupportedPoint.SMP2)
                            { } // skip
                            else
                            {
                                success = false;
                                break;
                            }
                        }
                        else
                        {
                            // When the next main point sits at the same 2D spot, for example a
                            // pair of coincident points at indices 4 and 5, the SMP mark and the
                            // terrain point go to index 5 instead of 4.
                            if ((maskID + 1) < mainPoints.Count)
                            {
                                // special case when next point is overlaps to current point
                                if (mainPoints[(id + 1)].GetAs2d().GetVectorTo(item.GetAs2d()).Length < 0.0001)
                                {
                                    maskID++;
                                }
                            }

                            // Each mark made here is recorded in smpUsed, so only marks made by
                            // this call are undone if a later point fails.
                            if (CanUserSelectPoint(maskID, SupportedPoint.SMP))
                            {
                                (this as IPointsRuleCheck).SelectIndex(maskID, SupportedPoint.SMP);
                                smpUsed.Add(maskID);
                            }
                            else
                                success = false;
                        }

                        // The inner break below stops at the first matching main point, so each
                        // terrain point is used for at most one index.
                        if (success)
                            terrains[maskID] = item;
                        break;
                    }
                }

                if (!success)
                {
                    //rollback
                    break;
                }
            }

            if (!success)
            {
                // Points that were already SMP or SMP2 before the call are not in smpUsed and keep
                // their marks.
                foreach (var item in smpUsed)
                    (this as IPointsRuleCheck).UnselectIndex(item);
            }

            terrainPoints = success ? terrains.ToList() : null;
            TerrainPointsUsed = success;
            return success;
        }

        /// <summary>
        /// Accepts terrain only if every terrain point lies on a main point already marked RAP, SMP
        /// or SMP2. Unlike TrySetSmpFromDMP, a terrain point that matches no main point fails the
        /// call. On failure TerrainPointsUsed becomes false, but terrainPoints keeps its previous
        /// value.
        /// </summary>
        bool IPointsRuleCheck.TryUseTerrain(IEnumerable<Point3d> points)
        {
            bool success = true;
            Point3d?[] pointsFromterrain = new Point3d?[mainPoints.Count];

            foreach (var terrainPoint in points)
            {
                bool reference = false;

                for (int mainIndex = 0; mainIndex < mainPoints.Count; mainIndex++)
                {
                    // Indices already filled are skipped, so two terrain points at the same spot
                    // pair with two coincident main points in order instead of both taking the
                    // first one.
                    if (pointsFromterrain[mainIndex].HasValue) continue;

                    var mainPoint = mainPoints[mainIndex];
                    // same point is found
                    if (mainPoint.GetAs2d().GetVectorTo(terrainPoint.GetAs2d()).Length < 0.0001)
                    {
                        var mask = getMask(mainIndex);
                        // The first unfilled main point at that spot decides: a RAP, SMP or SMP2
                        // mark accepts the terrain point, while any other type or no type fails
                        // the call.
                        if (mask.HasValue && (mask.Value == SupportedPoint.RAP || mask.Value == SupportedPoint.SMP || mask.Value == SupportedPoint.SMP2))
                        {
                            // point is valid to use terrain
                            reference = true;
                            pointsFromterrain[mainIndex] = terrainPoint;
                            break;
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }
                }

                // This check also runs after a type failure, because reference is still false
                // then, and breaks the outer loop.
                if (!reference)
                {
                    success = false; break;
                }
            }
            TerrainPointsUsed = success;

            if (success)
                terrainPoints = pointsFromterrain.ToList();
            return success;
        }

        /// <summary>
        /// Unlike the plain setMask used by derived classes, this path enforces the derived
        /// selection rules and throws when they reject the point.
        /// </summary>
        void IPointsRuleCheck.SelectIndex(int index, SupportedPoint pt)
        {
            if (!CanUserSelectPoint(index, pt))
                throw new MyExceptions.ArgumentException("Check first if point index can be selected!", null);
            setMask(index, pt);
        }

        void IPointsRuleCheck.UnselectIndex(int index)
        {
            // An index outside the mask is ignored without an error.
            if (0 <= index && index < mask.Length)
            {
                setMask(index, null);
            }
        }

        /// <summary>
        /// When user has filled all obligatory assigments and user need to use specific point for remaining points, this method will assing them.
        /// </summary>
        /// <param name="defaultPoint">Point to use.</param>
        /// <exception cref="System.InvalidOperationException"></exception>
        public virtual void AssignRemaining(SupportedPoint defaultPoint)
        {
            // Filling is allowed only when CheckCurrentState reports nothing, that is, when it
            // returns null rather than a list; then each unassigned index gets defaultPoint and
            // raises PointChanged.
            if (CheckCurrentState() != null) throw new System.InvalidOperationException("");
            for (int i = 0; i < NumberOfPoints; i++)
            {
                if (!getMask(i).HasValue)
                    setMask(i, defaultPoint);
            }
        }

        protected class PipePoint
        {
            public Point3d Point { get; set; }
            public SupportedPoint PointType { get; set; }
        }

        /// <summary>
        /// Splits typed points into segments that run from one RAP or AP to the next RAP or AP. The
        /// first KMP between two such endpoints becomes the segment middle, and LHP points are
        /// passed over. Every point must be RAP, LHP, KMP or AP, and the first and last points must
        /// be RAP.
        /// </summary>
        protected static List<PipeLoadedSegment> ExtractSegments(PathTypeBase.PipePoint[] points)
        {
            foreach (var item in points)
            {
                switch (item.PointType)
                {
                    case SupportedPoint.RAP:
                    case SupportedPoint.LHP:
                    case SupportedPoint.KMP:
                    case SupportedPoint.AP:
                        break;
                    default:
                        throw new NotSupportedException("Point must be RAP, LHP, KMP or AP!");
                }
            }
            // An empty array fails here when points[0] is read, and a one-point array fails at
            // points[1] in the scan below.
            if (points[0].PointType != SupportedPoint.RAP || points[points.Length - 1].PointType != SupportedPoint.RAP)
                throw new NotSupportedException("Start and and point must be RAP!");

            List<PipeLoadedSegment> result = new List<PipeLoadedSegment>();

            int nextValue = 1;
            while (points[nextValue].PointType != SupportedPoint.RAP)
            {
                if (nextValue == points.Length - 1)
                    throw new IndexOutOfRangeException("Next input RAP not found!");
                nextValue++;
            }

            // Each segment starts at the endpoint where the previous one ended, and the loop stops
            // once i reaches the last index. For example RAP, LHP, KMP, AP, KMP, RAP gives RAP to
            // AP with the first KMP as middle, then AP to RAP with the second KMP as middle.
            for (int i = 0; i < points.Length; )
            {
                if (i + 1 == points.Length)
                {
                    break;
                }

                PipeLoadedSegment segment = new PipeLoadedSegment();
                segment.Start = points[i].Point;
                bool done = false;
                do
                {
                    i++;
                    // Inside the do loop, continue jumps to the while test: an AP or RAP sets the
                    // end and leaves the loop, while LHP skips ahead without touching the middle.
                    switch (points[i].PointType)
                    {
                        case SupportedPoint.AP:
                        case SupportedPoint.RAP:
                            segment.End = points[i].Point;
                            done = true;
                            continue;
                        case SupportedPoint.KMP:
                            break;
                        default:
                            continue;
                    }
                    // Only the first KMP of a segment is kept; later ones in the same segment are
                    // ignored.
                    if (!segment.Middle.HasValue) segment.Middle = points[i].Point;
                } while (!done);

                result.Add(segment);
            }
            return result;
        }

        /// <summary>Gets the element index (Used for map)</summary>
        /// <param name="parameter">Pipeline parameter.</param>
        /// <returns>index of element</returns>
        public int GetElementIndex(double parameter)
        {
            const double TOLERANCE = 0.01;

            // Parameters at or near the start map to element 0 without asking the derived class
            // for shafts.
            if (parameter <= TOLERANCE) return 0;

            // Elements alternate: shaft k has index 2k, and the gap after it has index 2k+1.
            var shafts = ExtractShafts(parameter);
            bool priorityDescending = false;
            int arc = -1;
            for (int i = 0; i < shafts.Count; i++)
            {
                var arcRange = shafts[i];
                // The first shaft that contains the parameter within tolerance is chosen; its
                // index is then twice its position.
                if (arcRange.Item1 - TOLERANCE < parameter && parameter < arcRange.Item2 + TOLERANCE)
                {
                    arc = i;
                    break;
                }
                else if (parameter <= arcRange.Item1 - TOLERANCE)
                {
                    // The parameter lies before shaft i, so it belongs to the gap after shaft i-1.
                    // With shafts (10,20) and (30,40) and parameter 25, arc is 0.
                    priorityDescending = true;
                    arc = i - 1;
                    break;
                }
            }

            int index = arc * 2;
            double p = parameter - shafts[arc].Item2;
            int ram = index;
            if (priorityDescending)
            {
                // Continuing that example, p = 25 - 20 = 5 is above the tolerance, so ram goes
                // from 0 to 1, the gap element; parameter 35 instead matches shaft 1 and returns
                // 2.
                if (TOLERANCE < p) ram++;
                if (p < -TOLERANCE) ram--;
            }

            return ram;
        }
    }
}
