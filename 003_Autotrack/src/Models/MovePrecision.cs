/*
 * Four movement precision levels, listed from very high down to low.
 */
namespace Autotrack.Models;

public enum MovePrecision
{
    VeryHighPrecision,
    HighPrecision,
    StandardPrecision,
    LowPrecision
}
