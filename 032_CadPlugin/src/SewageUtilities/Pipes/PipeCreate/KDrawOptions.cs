using SewageUtilities.Helpers;
using SewageUtilities.PipeLabels;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.Pipes.PipeCreate;

/// <summary>
/// Options for creating a pipe on DrawPipe method inside KDraw class.
/// </summary>
public class KDrawOptions
{
    /// <summary>
    /// Defaults draw a 0.3 diameter rain water gravity pipe with labels.
    /// </summary>
    public PipeWaterType PipeType { get; set; } = PipeWaterType.REGENWASSER;
    public string PipeMaterial { get; set; }
    public double PipeDiameter { get; set; } = 0.3;
    /// <summary>
    /// Only used when PipeSystem is Druckleitung.
    /// </summary>
    public double PipePressure { get; set; }
    public PipePressureSystem PipeSystem { get; set; } = PipePressureSystem.Freispiegelleitung;
    public bool DrawLabels { get; set; } = true;
    public bool DrawPipe { get; set; } = true;
}
