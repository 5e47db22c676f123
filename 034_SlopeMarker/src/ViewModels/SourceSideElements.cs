/*
 * Provides the two shared side choices with their display labels and sides; view models compare
 * against and return these same instances.
 */
using SlopeMarker.Markings.Models;
using System.Collections.Generic;

namespace SlopeMarker.ViewModels
{
    internal class SourceSideElements
    {
        public static SideViewModel Left { get; } = new SideViewModel("Links", PathSectionSide.Left);
        public static SideViewModel Right { get; } = new SideViewModel("Rechts", PathSectionSide.Right);
        public static List<SideViewModel> Sides { get; } = new List<SideViewModel> { Left, Right };
    }
}
