/*
 * Contract for checking point selection along a path. It names the main point type and what to
 * select next, raises PointChanged when a point's type changes, and reports rule results through
 * CheckCurrentState. Selection works per point index, guarded by the CanUser checks, and
 * AutoAssign or AssignRemaining fill in the rest.
 */
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;
using System;
using System.Collections.Generic;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections
{
    public enum SupportedPoint
    {
        SMP,
        SMP2,
        RAP,
        LHP,
        KMP,
        AP
    }

    public interface IPointsRuleCheck
    {
        event Action<PointTypeChangedEventArgs> PointChanged;
        SupportedPoint MainPointType { get; }
        string PointToSelect { get; }

        int MinimumPointsCount { get; }

        bool TerrainPointsUsed { get; }

        IEnumerable<DefaultPoint> InitializePoints(IEnumerable<Point3d> points);

        /// <summary>
        /// Both return whether terrain points could be used.
        /// </summary>
        bool TrySetSmpFromDMP(IEnumerable<Point3d> terrain);
        bool TryUseTerrain(IEnumerable<Point3d> points);


        List<RuleCheckItem> CheckCurrentState();

        /// <summary>
        /// This applies only to manually selected points
        /// </summary>
        /// <param name="pointCount"></param>
        /// <returns></returns>
        bool IsPointCountValid(int pointCount);

        /// <summary>
        /// Meant to be asked before SelectIndex or UnselectIndex for the same index.
        /// </summary>
        bool CanUserSelectPoint(int index, SupportedPoint pt);
        bool CanUserUnselectPoint(int index);

        void SelectIndex(int index, SupportedPoint pt);
        void UnselectIndex(int index);

        void AutoAssign();

        void AssignRemaining(SupportedPoint defaultPoint);

        void SetState(PointSelectionState state);
    }


}
