/*
 * Turns loaded points into ILoadedPoints groups and maps a path parameter to an element index.
 */
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;
using System.Collections.Generic;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs
{
    public interface ILoadedPointsManager
    {
        IEnumerable<ILoadedPoints> ProcessPoints();
        int GetElementIndex(double parameter);
    }
}
