/*
 * Disposable path-point source: GetNextPoint writes its result into next by reference and returns
 * a success flag.
 */
#nullable enable
using Teigha.Geometry;

namespace Autotrack.Models.PathTracking;

public interface INextPathPoint : IDisposable
{
    bool GetNextPoint(Point2d current, ref Point2d next);
}
