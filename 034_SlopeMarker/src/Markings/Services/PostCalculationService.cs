/*
 * Runs a process-wide list of post-processors over one section's results. Apply first keeps only
 * the results whose point the filter draws, then hands that same list to each processor in list
 * order. With an empty chain it does nothing.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;
using System.Collections.Generic;
using System.Linq;

namespace SlopeMarker.Markings.Services;
internal class PostCalculationService
{
	public static PostCalculationService Current { get; } = new();

	public List<IPostProcessorService> Chain { get; } = [];

	public void Apply(PathSection section,
		IEnumerable<LinePointResult> results,
		SectionEntities sectionEntities,
		DrawFilter filter)
	{
		var resultsFiltered = results.Where(x => filter.IsPointDrawn(section.Index, x.PointIndex)).ToList();
		foreach (var processor in Chain)
		{
			processor.Apply(section, resultsFiltered, sectionEntities);
		}
	}

	public void ClearChain()
	{
		Chain.Clear();
	}
}
