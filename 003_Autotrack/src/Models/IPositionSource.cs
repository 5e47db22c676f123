/*
 * Supplies a point computed from a given vehicle, together with an offset vector.
 */
using Teigha.Geometry;

namespace Autotrack.Models;

public interface IPositionSource
{
    #region methods

    Point2d GetPosition(Vehicle vh);

    #endregion methods

    #region properties

    Vector2d Offset { get; }

    #endregion properties
}
