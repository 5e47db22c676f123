/*
 * Selection state fixed to MainPoint, with no behaviour of its own.
 */
namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public class PointStateMain : PointSelectionStateBase
    {
        public override PointSelectionState State { get => PointSelectionState.MainPoint; }
    }
}
