/*
 * The two units that speed values can be expressed in.
 */
namespace Autotrack.Models;

public enum SpeedUnit
{
    MS,
    Kmh

}
