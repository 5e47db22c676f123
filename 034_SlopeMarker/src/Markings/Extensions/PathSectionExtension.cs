using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Core;

namespace SlopeMarker.Markings.Extensions
{
    /// <summary>
    /// Maps a side to the section's edge lines; the source edge is the one points are walked along,
    /// the other is the one perpendiculars are intersected with.
    /// </summary>
    internal static class PathSectionExtension
    {  
        /// <summary>
        /// Gets the <see cref="IPlSection"/> from the side.
        /// </summary>
        /// <param name="section"> The source section. </param>
        /// <param name="fromSide"> The side. </param>
        /// <returns> Source <see cref="PathSection.Left"/> for <see cref="PathSectionSide.Left"/>, and vice versa</returns>
        public static IPlSection GetSourcePlSection(this PathSection section, PathSectionSide fromSide)
        {
            // Any value other than Left is treated as Right, so the two lookups always return
            // opposite edges.
            IPlSection plFrom = fromSide == PathSectionSide.Left ? section.Left : section.Right;

            return plFrom;
        }

        /// <summary>
        /// Gets the <see cref="IPlSection"/> from the other side (opposite to <see cref="GetSourcePlSection(PathSection, PathSectionSide)"/>).
        /// </summary>
        /// <param name="section"> The source section. </param>
        /// <param name="fromSide"> The side. </param>
        /// <returns><see cref="PathSection.Left"/> for <see cref="PathSectionSide.Right"/>, and vice versa</returns>
        public static IPlSection GetOtherPlSection(this PathSection section, PathSectionSide fromSide)
        {
            // Mirror of the source lookup; for the same side the two results are never the same
            // edge.
            IPlSection plToSide = fromSide == PathSectionSide.Left ? section.Right : section.Left;

            return plToSide;
        }

        /// <summary>
        /// Gets the <see cref="IPlSection"/> pair, the source <see cref="IPlSection"/> from side
        /// and the <see cref="IPlSection"/> from other side.
        /// </summary>
        /// <param name="section"> The section. </param>
        /// <param name="fromSide"> The side. </param>
        /// <returns> The <see cref="IPlSection"/> pair
        /// (<see cref="GetSourcePlSection"/> and <see cref="GetOtherPlSection"/>).
        /// </returns>
        public static (IPlSection source, IPlSection other) GetPlSectionPair(this PathSection section, PathSectionSide fromSide) 
        {
            // Both lookups use the same side, so the pair is always the source edge and the
            // opposite edge.
            IPlSection plSideFrom = GetSourcePlSection(section, fromSide);

            IPlSection plOtherFrom = GetOtherPlSection(section, fromSide);

            return (plSideFrom, plOtherFrom);
        }
    }
}
