/*
 * Selection state fixed to KmpPoint, with no behaviour of its own.
 */
namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class PointStateKMP : PointSelectionStateBase
    {
        public override PointSelectionState State => PointSelectionState.KmpPoint;
    }
}
