/*
 * Decides whether a point or curve counts as higher. The base class compares Z values, with ties
 * counting as higher; the 2d variant ignores the points and checks identity against a fixed curve.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

internal class HeightComparer
{
    public virtual bool IsHigher(Curve c1, Point3d p1, Point3d p2)
    {
        return p1.Z >= p2.Z;
    }
}

internal class HeightComparer2d(Curve higher) : HeightComparer
{
    private Curve Higher { get; } = higher;

    public override bool IsHigher(Curve c1, Point3d p1, Point3d p2)
    {
        return Higher == c1;
    }
}
