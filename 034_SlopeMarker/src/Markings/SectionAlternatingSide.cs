/*
 * Implements ISectionPolylineSideManager by visiting sections in list order; AdjustSide is virtual
 * so subclasses can replace it.
 */
using CadPlugin.Common;

using SlopeMarker.Markings.Models;


using Teigha.Geometry;

namespace SlopeMarker.Markings
{
    internal class SectionAlternatingSide : ISectionPolylineSideManager
    {
        public virtual void AdjustSide(List<PathSection> sections)
        {
            for (int i = 0; i < sections.Count; i++)
            {
                var section = sections[i];

                // Odd indexes (1, 3, 5...) are selected; index 0 counts as even.
                if (i % 2 == 1)
                {
                }
            }
        }
    }
}
