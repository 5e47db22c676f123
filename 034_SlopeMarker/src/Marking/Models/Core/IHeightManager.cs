/*
 * Declares a single lookup that takes a slope section and returns one polyline section.
 */
using SlopeMarker.Marking.Models.PlSections.Core;

namespace SlopeMarker.Marking.Models.Core
{
    internal interface IHeightManager
    {
        IPlSection GetHigher(SlopeSection section);
    }
}
