/*
 * Holds the section pairs, each with a left and right side, that make up a path.
 */
namespace SlopeMarker.Marking.Models;
class Path
{
	public List<SectionPair> Sections { get; } = new();
}
