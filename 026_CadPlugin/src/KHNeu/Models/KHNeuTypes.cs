using System;

namespace CadPlugin.KHNeu.Models
{
    public enum WaterDirection { Downstream, Upstream }

    /// <summary>How a label shows a slope.</summary>
    public enum DisplayScale { Percent, Permille }
}

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    /// <summary>Whether a label belongs to the pipes or to the shafts.</summary>
    public enum TextDisplayType { Pipe, Shaft }
}

namespace CadPlugin.KHNeu.Models.TerrainHeights
{
    /// <summary>Terrain height (DMP) under a point.</summary>
    public interface ITerrainHeight
    {
        double GetHeight(MyUtilities.Geometry.Point3d p);
    }

    /// <summary>A terrain source that can show where its height comes from.</summary>
    public interface ITerrainHeightHighlight
    {
        void Highlight();
    }
}

namespace CadPlugin.KHNeu.Models.DTMs
{
    /// <summary>A running highlight; disposing it ends the highlight.</summary>
    public interface IHighlightSession : IDisposable { }
}

namespace CadPlugin.KHNeu.Views.Models
{
    /// <summary>Where the terrain heights come from.</summary>
    public enum HeightSourceType { Static, SelectPoint, SelectFace3d, SelectDTM }
}

namespace CadPlugin.KHNeu.Views.Shared
{
    /// <summary>Which height the first shaft's picked point gives.</summary>
    public enum ShaftPointType { DMP, SMP }
}

namespace CadPlugin.KHNeu.Views.UserControls.PipeModels
{
    /// <summary>Slope sign against the water direction (Up = rising along the drawing direction).</summary>
    public enum PipeSlopeState { DownstreamUp, DownstreamDown, UpstreamUp, UpstreamDown }
}

namespace CadPlugin.KHNeu.Views.KHNeuModels
{
    /// <summary>
    /// Decides, on a change of the pipe or shaft values, whether the next point must be picked
    /// again or the pipe only recalculated.
    /// </summary>
    internal interface INextPointValidCheck
    {
        event Action ReselectNeeded;
        event Action RecalculateNeeded;
    }
}
