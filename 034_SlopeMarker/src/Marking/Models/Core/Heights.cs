/*
 * Two strategies decide which side of a SlopeSection is the higher one. HeightManager2d matches
 * the section's source ids against the given higher curve id. HeightManager3d compares the Z of
 * each side's midpoint.
 */
using Bricscad.EditorInput;
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models.Core;

internal class HeightManager2d : IHeightManager     
{
	private readonly ObjectId higherId;
	private readonly ObjectId lowerId;

	public HeightManager2d(ObjectId higherId, ObjectId lowerId)
	{
		this.higherId = higherId;
		this.lowerId = lowerId;
	}

	public PlSections.Core.IPlSection GetHigher(SlopeSection section)
	{
		// Throws unless both stored ids appear among the section's two sources; once that holds,
		// whichever side comes from higherId is returned.
		if ((section.Higher.SourceId != higherId && section.Lower.SourceId != higherId) ||
			(section.Higher.SourceId != lowerId && section.Lower.SourceId != lowerId))
		{
			throw new NotSupportedException("Give polylines do not match the section!");
		}
		//If the higher side comes from the higher polyline, return it.
		else if (section.Higher.SourceId == higherId)
		{
			return section.Higher;
		}
		//If the lower side comes from the higher polyline, return it.
		else if (section.Lower.SourceId == higherId)
		{
			return section.Lower;
		}
		//Lower in last choice.
		else
		{
			return section.Lower;
		}
	}
}
internal class HeightManager3d : IHeightManager
{
	public HeightManager3d()
	{

	}

	public PlSections.Core.IPlSection GetHigher(SlopeSection section)
	{
		// Compares the points halfway along each side; equal Z values return section.Higher.
		var dToCheck1 = section.Higher.TotalDistance / 2;
		var dToCheck2 = section.Lower.TotalDistance / 2;
		var p1 = section.Higher.GetSlopePointAtDistance(dToCheck1);
		var p2 = section.Lower.GetSlopePointAtDistance(dToCheck2);
		if (p1.Z >= p2.Z)
		{
			return section.Higher;
		}
		else
			return section.Lower;
	}
}
