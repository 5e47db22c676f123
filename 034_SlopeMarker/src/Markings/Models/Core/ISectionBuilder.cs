/*
 * Declares builders that turn a pair of polylines of the same kind (2D, lightweight or 3D) into
 * path sections using a transaction mediator.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;

namespace SlopeMarker.Markings.Models.Core
{
    internal interface ISectionBuilder
    {
        List<PathSection> Execute(TransactionMediator entitiesManager, Polyline2d c1, Polyline2d c2);

        List<PathSection> Execute(TransactionMediator entitiesManager, Polyline c1, Polyline c2);

        List<PathSection> Execute(TransactionMediator entitiesManager, Polyline3d c1, Polyline3d c2);
    }
}
