/*
 * Plain data for one wheel: length, width, 2D position and rotation in degrees.
 */
using MyUtilities.Geometry;

namespace Autotrack.WheelCalculations;
public class SingleWheel
{
    public double Length { get; set; }
    public double Width { get; set; }
    public Point2d Position { get; set; }
    public double RotationDeg { get; set; }
}
