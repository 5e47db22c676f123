using System;

namespace Autotrack.WheelCalculations;

/// <summary>
/// Represents types of rear wheels.
/// </summary>
public enum RearWheelType
{
    /// <summary>
    /// Per-wheel counterpart of RearAxleType.
    /// </summary>
    Fixed,
    Steerable,
    Double
}
