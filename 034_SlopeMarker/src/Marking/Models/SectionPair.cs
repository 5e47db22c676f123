/*
 * Pairs the slope section on the left side with the one on the right.
 */
namespace SlopeMarker.Marking.Models;

class SectionPair
{
	public SlopeSection LeftSide { get; set; }
	public SlopeSection RightSide { get; set; }
}
