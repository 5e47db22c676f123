namespace Autotrack.Models.Drawing;

/// <summary>
/// Each DrawParts value, apart from All, is a different bit of the integer. This allows you
/// to draw multiple parts at once by simply performing a bitwise or
/// e.g. DrawParts.Body | DrawParts.Wheels
/// </summary>
public enum DrawParts
{
    /// <summary>
    /// Each value is a distinct bit; combine parts with bitwise OR.
    /// </summary>
    Body = 0x0001,
    Wheels = 0x0002,
    TruckWheels = 0x0004,
    NonVehicle = 0x0008,
    Vehicle = 0x0010,
    /// <summary>
    /// All sets the low 16 bits, so it covers every defined part and any later added within them.
    /// </summary>
    All = 0xFFFF
}
