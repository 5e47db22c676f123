/*
 * Declares a side adjustment over a list of path sections that returns nothing, so any effect
 * lands on the sections or elsewhere.
 */
using SlopeMarker.Markings.Models;

namespace SlopeMarker.Markings
{
    internal interface ISectionPolylineSideManager
    {
        void AdjustSide(List<PathSection> sections);
    }
}
