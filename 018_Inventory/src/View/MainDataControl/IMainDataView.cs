/*
 * Main data view that raises status, documents, new-order, from-status and geometry-assignment
 * events. It exposes a create-status button switch, a count label, an autocomplete box, a grid,
 * and data-selection and owner combo boxes.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.MainDataControl;

public interface IMainDataView
{
    event Action CreateStatus;
    event Action StartDocumentsManager;
    event Action CreateNewOrder;
    event Action CreateFromStatus;
    event Action AssignGeometry;

    bool ButtonCreateStatusVisible { set; }
    string LabelCount { set; }
    TextBox TextBoxAutocomplete { get; }
    DataGridView DataGridViewMain{ get; }
    ComboBox ComboBoxDataSelection { get; }
    ComboBox ComboBoxOwner { get; }
}
