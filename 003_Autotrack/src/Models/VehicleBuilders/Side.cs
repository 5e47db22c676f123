/*
 * Left or right side, used to choose a wheel position on an axle.
 */
namespace Autotrack.Models.VehicleBuilders;

public enum Side
{
    Left, Right
}
