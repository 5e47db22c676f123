/*
 * Vehicle measurements read by other code; MaxWidth and AckermannWheelbase are the only settable
 * values, and Clone returns the concrete Dimensions type rather than the interface.
 */
using Autotrack.Models.VehicleModels;

namespace Autotrack.Models;

public interface IDimensions
{
    #region properties

    double WheelBase { get; }
    double FrontAxleWidth { get; }
    double FrontLength { get; }
    double FrontTireLength { get; }
    double FrontTireWidth { get; }
    double RearAxleWidth { get; }
    double RearLength { get; }
    double RearTireLength { get; }
    double RearTireWidth { get; }
    double MaxWidth { get; set; }
    double RearAttachDistance { get; }

    double AckermannWheelbase { get; set; }

    double MaxSteerAngleDeg { get; }
    bool IsAttachBehindVehicle { get; }

    #endregion properties

    #region methods

    double GetTotalLength(bool includeRearAttachPoint = false);

    /// <summary>
    /// Both flags default to false, so callers must pass true to widen what the measured length
    /// covers.
    /// </summary>
    double GetLength(bool fromFrontConnect = false, bool toRearAttach = false);

    Dimensions Clone();

    #endregion methods
}
