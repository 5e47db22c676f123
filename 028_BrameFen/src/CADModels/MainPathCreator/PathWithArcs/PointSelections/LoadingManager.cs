using System.Collections.Generic;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections
{
    /// <summary>
    /// Turns the points assigned in a path type into loaded points.
    /// </summary>
    public class LoadingManager
    {
        private readonly IPathType pathType;

        public LoadingManager(IPathType pathType)
        {
            this.pathType = pathType;
        }

        public IEnumerable<ILoadedPoints> ProcessPoints() => pathType.ProcessPoints();
    }
}
