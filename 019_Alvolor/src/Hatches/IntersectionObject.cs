/*
 * Holds a 2D point paired with a WraperEntity reference.
 */
using Teigha.Geometry;

namespace Alvolor.Hatches;

public class IntersectionObject
{
    public Point2d intersectionPoint;
    public WraperEntity intersectionEntity;

    public IntersectionObject(Point2d intersectionPoint, WraperEntity intersectionEntity)
    {
        this.intersectionEntity = intersectionEntity;
        this.intersectionPoint = intersectionPoint;
    }

    /// <summary>
    /// Point2d is a struct, so the point is copied, but the copy shares the same WraperEntity
    /// instance.
    /// </summary>
    public IntersectionObject Copy()
    {
        IntersectionObject intersectionCopy = new IntersectionObject(intersectionPoint, intersectionEntity);

        return intersectionCopy;
    }
}
