/*
 * Enumerates axle wheel arrangements, starting at zero, and which end a wheel is on.
 */
namespace Autotrack.Models.Drawing.VehicleDrawers.Parts;

public enum AxleWheelSetup
{
    FrontSingleSteer = 0,
    RearSingle,
    RearSingleSteer,
    RearDouble,
}

public enum WheelSide
{
    Front,
    Rear
}
