/*
 * Builds a Path by wrapping each PathSection in a PathSectionWrapper and adding the wrappers in
 * the order of the input list, so an empty list gives a path with no sections.
 */
using SlopeMarker.Markings.Models;

using Bricscad.ApplicationServices;

using SlopeMarker.Markings.Extensions;
using SlopeMarker.Markings.Models.Core;

using Teigha.Geometry;
using Teigha.DatabaseServices;
using SlopeMarker.Markings.Calculations;
using SlopeMarker.Markings.Services;

namespace SlopeMarker.Markings
{
    internal class PathBuilderService
    {
        public static Path Create(List<PathSection> sections, TransactionMediator transactionMediator)
        {
            var path = new Path(transactionMediator);
            foreach( var section in sections)
            {
                // Each wrapper gets the same mediator instance that was given to the Path.
                path.Sections.Add(new PathSectionWrapper(section, transactionMediator));
            }
            return path;
        }
    }
}
