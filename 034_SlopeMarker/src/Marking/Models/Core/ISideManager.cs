/*
 * Declares a point check that takes a source section, the other section, a distance along the
 * source and a list of candidate points, and returns a list of points.
 */
using SlopeMarker.Marking.Models.PlSections.Core;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models.Core
{
    internal interface ISideManager
    {
        List<Point3d> GetValidPoints(IPlSection source, IPlSection other, double sourceDistance,
            List<Point3d> testPoints);
    }
}
