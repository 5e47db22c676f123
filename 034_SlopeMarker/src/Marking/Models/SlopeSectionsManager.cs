/*
 * Wraps each given slope section in its own intersections calculator, built with the shared
 * configuration and transaction wrapper and kept in input order. It exposes both the calculators
 * and the underlying sections.
 */
using SlopeMarker.Marking.Services;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models;
/// <summary>
/// Holds the slope sections, each wrapped by an intersections calculator.
/// </summary>
class SlopeSectionsManager
{
	private readonly List<SlopeSectionIntersectionsCalculator> wrappers;
	public IReadOnlyList<SlopeSectionIntersectionsCalculator> Wrappers => wrappers;

	public SlopeSectionsManager(
		TransactionWrapper tw,
		MarkConfiguration config,
		IEnumerable<SlopeSection> sections)
	{
		wrappers = sections.Select(x => new SlopeSectionIntersectionsCalculator(x, config, tw)).ToList();
	}

	public IEnumerable<SlopeSection> GetSections() => wrappers.Select(x => x.Section);
}
