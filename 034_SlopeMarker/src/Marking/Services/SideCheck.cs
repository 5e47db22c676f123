using Teigha.Geometry;
using CADGeom = Teigha.Geometry;

namespace SlopeMarker.Marking.Services;

/// <summary>
/// Check if 3d polyline points should be valid points. We should avoid points, that are on other
/// side of slopes.
/// </summary>
internal class SideCheck
{
    private CADGeom.Vector3d relativeZAxis;

    /// <summary>
    /// Init the reference with first slope heading and reference vector
    /// </summary>
    /// <param name="polyline1Direction"></param>
    /// <param name="polyline1to2ReferencePoint"></param>
    public SideCheck(CADGeom.Vector3d polyline1Direction, CADGeom.Vector3d polyline1to2ReferencePoint)
    {
        // The cross product sign gives which side of the first slope the second lies on. Vectors
        // are handled through GetWithZ.
        relativeZAxis = polyline1Direction.GetWithZ().CrossProduct(polyline1to2ReferencePoint.GetWithZ());
    }

    /// <summary>
    /// Tests if given direction is on valid side of first slope.
    /// </summary>
    public bool IsOnValidSide(CADGeom.Vector3d polyline1Direction, CADGeom.Vector3d testVector)
    {
        var testVectorCross = polyline1Direction.GetWithZ().CrossProduct(testVector.GetWithZ());

        // Valid only when the signs match. A zero Z, with collinear vectors, is never valid.
        if ((relativeZAxis.Z > 0 && testVectorCross.Z > 0)
            || (relativeZAxis.Z < 0 && testVectorCross.Z < 0))
        {
            return true;
        }

        return false;
    }
}
