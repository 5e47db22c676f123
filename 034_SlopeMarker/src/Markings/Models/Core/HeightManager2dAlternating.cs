/*
 * Picks the higher side of each section from one designated polyline id and flips the choice on
 * every odd section index; a section with neither side sourced from that id raises
 * NotSupportedException.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using SlopeMarker.Markings.Models.Core;

namespace SlopeMarker.Markings.Models.Core;
/// <summary>
/// Establishes that sections with higher source polyline are always odd-even, where even is higher.
/// </summary>
internal class HeightManager2dAlternating : IHeightSectionManager
{
	private ObjectId higher;

	public HeightManager2dAlternating(ObjectId higher)
	{
		this.higher = higher;
	}

	public void SetHigherSection(List<PathSectionWrapper> sections)
	{
		var sidesOrder = new[] { PathSectionSide.Left, PathSectionSide.Right };

		for (int i = 0; i < sections.Count; i++)
		{
			var wrapp = sections[i];

			if (wrapp.Section.Left.SourceId != higher
				&& wrapp.Section.Right.SourceId != higher)
			{
				throw new NotSupportedException("Section contains polyline 2d which is not designated as higher.");
			}

			// 0 selects Left and 1 selects Right in sidesOrder; e.g. section index 1 whose Left is
			// the designated polyline starts at 0, is flipped to 1, and so Right is marked higher.
			var initHigherCorrespond = wrapp.Section.Left.SourceId == higher ? 0 : 1;

			var initHigher = initHigherCorrespond;

			if (i % 2 == 1)
				initHigher = (initHigher + 1) % 2;

			wrapp.HigherPolyline = sidesOrder[initHigher];
		}

	}
}
