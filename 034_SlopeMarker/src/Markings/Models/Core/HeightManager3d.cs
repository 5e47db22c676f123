/*
 * For each section, marks the side whose point at half its own total distance has the greater Z;
 * equal heights resolve to Left.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using SlopeMarker.Markings.Models.Core;

namespace SlopeMarker.Markings.Models.Core;
/// <summary>
/// Uses mid point to detemrine higher polyline.
/// </summary>
internal class HeightManager3d : IHeightSectionManager
{
	public void SetHigherSection(List<PathSectionWrapper> sections)
	{
		foreach (var wrapp in sections)
		{
			// Each side is sampled at its own midpoint, so sides of different lengths are compared
			// at different plan positions.
			var leftDist = wrapp.Section.Left.TotalDistance / 2;
			var rightDist = wrapp.Section.Right.TotalDistance / 2;
			var leftPoint = wrapp.Section.Left.GetSlopePointAtDistance(leftDist);
			var rightPoint = wrapp.Section.Right.GetSlopePointAtDistance(rightDist);

			if (leftPoint.Z >= rightPoint.Z)
			{
				wrapp.HigherPolyline = PathSectionSide.Left;
			}
			else
			{
				wrapp.HigherPolyline = PathSectionSide.Right;
			}
		}
	}
}
