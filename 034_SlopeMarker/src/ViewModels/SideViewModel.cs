/*
 * Pairs a description string with a PathSectionSide value, both set through the constructor.
 */
using SlopeMarker.Markings.Models;

namespace SlopeMarker.ViewModels
{
    class SideViewModel
    {
        public string Description { get; set; }
        public PathSectionSide Side { get; set; }

        public SideViewModel(string description, PathSectionSide side)
        {
            Description = description;
            Side = side;
        }
    }
}
