/*
 * Describes a polyline section tied to a drawing object, with its 2D extents, Z range, length,
 * index and start and end distances. IntersectionCalculator walks the source section with
 * GetSlopePointAtDistance and builds a perpendicular line there. It intersects that line through
 * the plane overload with Intersect.ExtendArgument, then maps each hit back to a distance with
 * GetSlopeDistanceAtPoint.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Markings.Models.Core
{
    internal interface IPlSection : IDisposable
    {
        ObjectId SourceId { get; }

        Extents2d Extents { get; }

        double MinZ { get; }

        double MaxZ { get; }

        double TotalDistance { get; }

        int SectionIndex { get; }

        double StartDistance { get; }

        double EndDistance { get; }

        Point3d GetSlopePointAtDistance(double distance);

        double GetSlopeDistanceAtPoint(Point3d point);

        void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        /// <summary>
        /// IntersectionCalculator passes a temporary Line here with an XY plane at the origin.
        /// </summary>
        void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        Vector2d GetDirectionAtPoint(Point3d pt);

        Vector2d GetDirectionAtDistance(double distance);
    }
}
