/*
 * Declares a filter of candidate points for one source distance; IntersectionCalculator passes
 * lists sorted closest first and treats the first returned point as the nearest valid one.
 */
using Teigha.Geometry;

namespace SlopeMarker.Markings.Models.Core
{
    internal interface IPointSideCheckManager
    {
        List<Point3d> GetValidPoints(double sourceDistance, List<Point3d> testPoints);
    }
}
