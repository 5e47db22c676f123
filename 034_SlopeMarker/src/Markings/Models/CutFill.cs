/*
 * A two-valued enum telling cut from fill; Cut is its default value.
 */
namespace SlopeMarker.Markings.Models
{
    internal enum CutFill
    {
        Cut,
        Fill
    }
}
