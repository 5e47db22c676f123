using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.SewageColors;
using BrameFen.CADModels.Views.MainWindow.SewageViewModels;
using BrameFen.CADModels.Views.MainWindow.SewageViewModels.NetworkSettingsViewModels;

namespace BrameFen.CADModels
{
    /// <summary>
    /// Drawing options that decide how pipes and shafts appear and are coloured.
    /// </summary>
    interface ILayoutSettings
    {
        IColors Colors { get; }
        bool DrawSingleLine { get; }
        PipeDrawMode PipeDraw { get; }
        SewageColorSource ColorSource { get; }
    }
}
