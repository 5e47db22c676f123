using Teigha.Geometry;

namespace SewageUtilities.PipeLabels
{
    /// <summary>
    /// Path along which a pipe label is placed.
    /// </summary>
    public interface ILabelPosition
    {
        Point3d Start { get; set; }
        Point3d End { get; set; }

        Point3d PositionFromParameter(double parameter2d);
    }
}
