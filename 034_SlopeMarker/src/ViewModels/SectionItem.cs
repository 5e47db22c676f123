/*
 * Shows one side of a section as its length and start and end stations, each read live from the
 * wrapped IPlSection.
 */
using SlopeMarker.Markings.Models.Core;

namespace SlopeMarker.ViewModels
{
    class SectionItem
    {
        public IPlSection Source { get; set; }
        public double Length => Source.TotalDistance;
        public double StartStation => Source.StartDistance;
        public double EndStation => Source.EndDistance;

        public SectionItem(IPlSection source)
        {
            Source = source;
        }
    }
}
