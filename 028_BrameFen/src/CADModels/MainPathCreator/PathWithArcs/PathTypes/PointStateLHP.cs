/*
 * Selection state fixed to LhpPoint, with no behaviour of its own.
 */
namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class PointStateLHP : PointSelectionStateBase
    {
        public override PointSelectionState State => PointSelectionState.LhpPoint;
    }
}
