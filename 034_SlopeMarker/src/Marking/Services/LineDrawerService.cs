/*
 * Turns intersection results into drawing entities. A result with no intersection gets a small
 * debug circle at its source point, and a found one gets a coloured line from the source point to
 * the intersection point on the short-line layer. Found results alternate between full-length and
 * shortened lines. Each entity id is stored in the section's collections, with debug circles kept
 * apart from the mark lines.
 */
using CadPlugin.Common;
using MyUtilities.Geometry;
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Models.Core;
using Colors = Teigha.Colors;
using Geom = Teigha.Geometry;
using Database = Teigha.DatabaseServices;
using MyUtils = MyUtilities.Geometry;

namespace SlopeMarker.Marking.Services;

/// <summary>
/// Creates marks between slopes. One per request.
/// </summary>
internal class LineDrawerService
{
	/// <summary>
	/// Created if missing and registered with the section's layers, just like the short-line layer.
	/// </summary>
	private const string DebugLayer = "123_debug_line_draw";

	private TransactionWrapper _tw;
	private SectionEntities sectionEntities;
	private MarkConfiguration config;

	public LineDrawerService(TransactionWrapper tw, MarkConfiguration config, SectionEntities sectionEntities)
	{
		_tw = tw;
		this.config = config;

		CADLayerHelper.AddLayerIfDoesntExist(tw.Db, config.LayerShortLine);
		CADLayerHelper.AddLayerIfDoesntExist(tw.Db, DebugLayer);

		sectionEntities.Layers.Add(config.LayerShortLine);
		sectionEntities.Layers.Add(DebugLayer);
		this.sectionEntities = sectionEntities;
	}

	/// <summary>
	/// Draw lines, where slope intersections was found.
	/// </summary>
	/// <param name="results"></param>
	public void DrawShortLines(List<Services.Result> results, bool sourceIsHigher)
	{
		// Toggled only for found results, so debug circles do not disturb the alternation. The
		// first line is full length, the second shortened, the third full length, and so on.
		var tryEveryThirdToGetHighScaleOut = false;

		foreach (var result in results)
		{
			if (!result.IsPointFound)
			{
				var debugPoint = _tw.CreateEntity<Database.Circle>();
				debugPoint.Center = result.SourcePoint.Point;
				debugPoint.Diameter = 0.5;

				sectionEntities.DebugEntities.Add(debugPoint.Id);
			}
			else
			{
				var line = _tw.CreateEntity<Database.Line>(config.LayerShortLine);
				line.Color = Colors.Color.FromColor(this.config.ShortLineColor);
				line.StartPoint = result.SourcePoint.Point;
				line.EndPoint = result.IntersectionPoint.Point;

				if (tryEveryThirdToGetHighScaleOut)
				{
					var normVec = line.StartPoint.GetVectorTo(line.EndPoint).GetNormal();
					// Example: a length of 4 and ShortLineWidthScale 0.5 give 2. A higher source
					// keeps the start and moves the end, otherwise the end stays and the start
					// moves.
					var normDist = line.Length * this.config.ShortLineWidthScale;

					if (sourceIsHigher)
					{
						line.EndPoint = line.StartPoint.Add(normVec * normDist);
					}
					else
					{
						line.StartPoint = line.EndPoint.Add(-normVec * normDist);
					}
				}

				tryEveryThirdToGetHighScaleOut = !tryEveryThirdToGetHighScaleOut;

				sectionEntities.Entities.Add(line.Id);
			}
		}
	}
}
