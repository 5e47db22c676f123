/*
 * Keeps a vehicle's wheels in left and right lists, which start empty and cannot be replaced.
 */
namespace Autotrack.WheelCalculations;

public class VehicleWheels
{
    public List<SingleWheel> LeftWheels { get; } = new List<SingleWheel>();
    public List<SingleWheel> RightWheels { get; } = new List<SingleWheel>(); 
}
