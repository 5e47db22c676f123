/*
 * Read-only view of a vehicle's placement: its direction and reference points, with a pivot point
 * that may be null.
 */
using MyUtilities.Geometry;

namespace Autotrack.Models;

public interface ICurrentPosition
{
    Vector2d Direction { get; }
    Point2d FrontPoint { get; }
    Point2d? PivotPoint { get; }
    Point2d Position { get; }
    Point2d RearPoint { get; }
    Point2d RearAckermannPoint { get; }
    Point2d RearAttachPosition { get; }
}
