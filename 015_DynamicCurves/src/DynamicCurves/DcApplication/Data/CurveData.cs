namespace DynamicCurves.DcApplication.Data
{
    /// <summary>
    /// Curve data shared by the vehicle classes, which import it with "using static"; none of them
    /// reads a member of it yet.
    /// </summary>
    public static class CurveData
    {
    }
}
