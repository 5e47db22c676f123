using Bricscad.ApplicationServices;
using SlopeMarker.Marking.Services;
using SlopeMarker.Samples;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Models;

/// <summary>
/// This is a logical table of group collections, which can be arranged in the drawing.
/// </summary>
class Table
{
	public List<GroupCollection> Collections { get; } = new();

	public Table()
	{
	}

	public void LoadSampleGroups(Document doc, List<GroupCollection> collections)
	{
		Collections.AddRange(collections);
	}

	/// <summary>
	/// Arrange the boxes in the drawing. No logical stuff is added here, only particular spot is added to the box.
	/// </summary>
	/// <param name="doc"></param>
	/// <param name="markMgr"></param>
	public Extents3d Arrange(Document doc, MarkGroupManager markMgr)
	{
		// We need to find the largest width box and the largest height box, because all need to be consistent or some of them
		// will end up overlapping others, being misplaced.
		double maxW = double.MinValue, maxH = double.MinValue;
		for (var i = 0; i < Collections.Count; ++i)
		{
			var collection = Collections[i];
			for (var j = 0; j < collection.Groups.Count; ++j)
			{
				if (collection.Groups[j] is GroupDisplayed g)
				{
					if (maxW < g.Width)
						maxW = g.Width;
					if (maxH < g.Height)
						maxH = g.Height;
				}
			}
		}

		// A 10% margin keeps neighbouring cells from touching.
		maxW = maxW * 1.1;
		maxH = maxH * 1.1;
		Point3d origin = new(), columnStart = origin;
		// Despite the names, xStep moves down to the next row within a column and yStep moves
		// right to the next column.
		Vector3d xStep = new(0, -maxH, 0), yStep = new(maxW, 0, 0);
		// Initially null.
		Extents3d? finalBorder = null;
		using (var tw = doc.StartTransaction(true))
		{
			//Next, place all the boxes with all the polylines inside.

			var point = columnStart;
			for (var i = 0; i < Collections.Count; ++i)
			{
				var collection = Collections[i];
				//If we should only mark certain columns and this column is not to be marked, skip it.
				if (markMgr.ApplyToDraw && !markMgr.IsColumnIncluded(i))
				{
					continue;
				}
				foreach (var group in collection.Groups)
				{
					//If we should only mark certain groups and this group is not to be marked, skip it.
					if (markMgr.ApplyToDraw && !(markMgr.IsGroupIncluded(group.Source.Name)))
					{
						continue;
					}
					if (group is not GroupDisplayed groupDisplayed)
					{
						continue;
					}
					groupDisplayed.SetPosition(tw, point, maxW, maxH, true);
					if (finalBorder == null)
					{
						finalBorder = groupDisplayed.Box;
					}
					else
					{
						finalBorder = GroupDisplayed.Merge(finalBorder.Value, groupDisplayed.Box);
					}
					point += xStep;
				}
				columnStart += yStep;
				point = columnStart;
			}
		}

		// Throws if no group was placed, for example an empty table or everything filtered out.
		return finalBorder!.Value;

	}
}
