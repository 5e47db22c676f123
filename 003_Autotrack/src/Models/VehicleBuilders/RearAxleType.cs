/*
 * Kinds of rear axle held in a vehicle builder's rear axle list.
 */
namespace Autotrack.Models.VehicleBuilders;

public enum RearAxleType
{
    SingleWheel,
    SingleWheelSteerable,
    DoubleWheel
}
