/*
 * Pairs a contract that loads an Identifikation and starts column selection with a view exposing a
 * write-only count label, an autocomplete box and a grid.
 */
using System.Windows.Forms;

namespace Inventory.View.GlobalDataControl;

public interface IGlobalData
{
    void LoadData(Isybau2015.Identifikation id);
    void StartColumnSelectionObjects();
}

public interface IGlobalDataView
{
    string LabelCount { set; }
    TextBox TextBoxAutocomplete{ get; }
    DataGridView DataGridViewMain{ get; }
}
