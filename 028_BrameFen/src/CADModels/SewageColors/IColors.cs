/*
 * Holds settable Teigha colors for pipes and shafts.
 */
using Teigha.Colors;

namespace BrameFen.CADModels.SewageColors
{
    public interface IColors
    {
        Color PipeColor { get; set; }
        Color ShaftColor { get; set; }
    }
}
