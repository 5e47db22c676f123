using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs
{
    /// <summary>
    /// A path type: the point rules the user fills and the loading of the filled points.
    /// </summary>
    public interface IPathType : IPointsRuleCheck, ILoadedPointsManager
    {
    }
}
