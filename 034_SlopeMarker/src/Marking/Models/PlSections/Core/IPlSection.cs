/*
 * Describes a polyline section tied to a drawing object. It exposes its total length and index,
 * converts between a distance along it and a slope point, and gives the direction at a point or
 * distance. It can also intersect another section or an entity, optionally projected onto a plane,
 * and implementations must be disposed.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry ;

namespace SlopeMarker.Marking.Models.PlSections.Core
{
    internal interface IPlSection : IDisposable
    {
        ObjectId SourceId { get; }

        double TotalDistance { get; }

        int SectionIndex { get; }

        Point3d GetSlopePointAtDistance(double distance);

        double GetSlopeDistanceAtPoint(Point3d point);

        /// <summary>
        /// By default only points that lie on both curves are collected; callers pass another
        /// Intersect mode to extend one or both operands.
        /// </summary>
        void IntersectWith(IPlSection other, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        void IntersectWith(IPlSection other, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        void IntersectWith(Entity entity, Plane plane, Point3dCollection collection, Intersect intersect = Intersect.OnBothOperands);

        Vector2d GetDirectionAtPoint(Point3d pt);

        Vector2d GetDirectionAtDistance(double distance);
    }
}
