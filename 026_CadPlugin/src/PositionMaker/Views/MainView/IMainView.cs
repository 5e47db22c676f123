using System;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.MainView
{
    /// <summary>
    /// The position maker window: project data, the positions tree and unit panels, the description
    /// of the selected position (or of the project), the total, and the commands.
    /// </summary>
    internal interface IMainView
    {
        Panel PanelTreeSegment { get; }
        Panel PanelUnits { get; }
        TextBox Description { get; }
        CheckBox ShowProjectDescription { get; }
        TextBox ServiceInfo { get; }
        TextBox ProjektName { get; }
        TextBox Purchaser { get; }
        TextBox Company { get; }
        TextBox Currency { get; }
        DateTimePicker Date { get; }
        string TotalSum { set; }

        event Action ReadPositionFromDwg;
        event Action CreatePositionClick;
        event Action ExportXML;
        event Action ImportXML;
        event Action ImportD8X;
        event Action ImportPrices;
        event Action ManageGroups;
    }
}
