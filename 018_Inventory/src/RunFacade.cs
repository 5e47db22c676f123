using Inventory.CAD;
using Inventory.CAD.CadToInventories;
using Inventory.CAD.CadToInventories.Datas;
using Inventory.CAD.GeometryAssignment.Data;
using Inventory.Filters;
using Inventory.Model;

namespace Inventory;

/// <summary>
/// Entry of the CAD plug-in into the inventory: builds the main form and hands the data chosen
/// with "Draw to CAD" back to the plug-in.
/// </summary>
public static class RunFacade
{
    /// <summary>
    /// The open inventory form, null while none is open.
    /// </summary>
    public static Form ActiveForm { get; private set; }
    public static InventoryAction PerformAction { get; private set; } = InventoryAction.None;
    public static DisplayData CadDrawingData { get; private set; }

    /// <summary>
    /// Starts a new session and builds its main form; the caller shows it. On close the session is
    /// written to the autosave file.
    /// </summary>
    public static Form PrepareForm(Action<DataManagerEventArgs> assignGeometry)
    {
        PerformAction = InventoryAction.None;
        CadDrawingData = null;
        Manager.Reset();
        DataFilter.Clear();
        var form = new FormMain();
        form.AssignGeometry = assignGeometry;
        form.FormClosed += (_, __) =>
        {
            ProjectManager.Exit();
            ActiveForm = null;
        };
        ActiveForm = form;
        return form;
    }

    /// <summary>
    /// Opens the inventory on the pipes and shafts taken from the drawing.
    /// </summary>
    public static void Start(DataManager mgr)
    {
        Form form = PrepareForm(null);
        Manager.Instance.IsybauManager.LoadStammData(CreateIsybau.CreateFromData(mgr));
        form.ShowDialog();
        form.Dispose();
    }

    /// <summary>
    /// Data to draw once the form has closed.
    /// </summary>
    public static void SetDrawingData(DisplayData data)
    {
        CadDrawingData = data;
        PerformAction = InventoryAction.DrawData;
    }
}
