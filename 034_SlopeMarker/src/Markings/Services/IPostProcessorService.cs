/*
 * Declares a step that applies a path section's line point results, together with its section
 * entities.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;

namespace SlopeMarker.Markings.Services
{
    internal interface IPostProcessorService
    {
        void Apply(PathSection section, IEnumerable<LinePointResult> results, SectionEntities sectionEntities);
    }
}
