/*
 * Status data view with a left grid, separate right grids for pipes and shafts, and
 * data-selection, year, month and owner combo boxes. It also has an in-progress-only box, a slide
 * toggle, write-only folder, film and count labels, and folder-change and damage-calculation
 * events.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.StatusDataControl
{
    public interface IStatusDataView
    {
        event Action ButtonChangeFolderClick;
        event Action ButtonDamageCalculationClick;

        string FolderPath { set; }
        Button ButtonToggleSlide { get; }
        TextBox TextBoxAutocomplete { get; }
        string LabelFilmName { set; }
        string LabelCount { set; }
        DataGridView DGVLeft { get; }
        DataGridView DGVRightPipe { get; }
        DataGridView DGVRightShaft { get; }
        ComboBox ComboBoxDataSelection { get; }
        ComboBox ComboBoxYears { get; }
        ComboBox ComboBoxMonths { get; }
        CheckBox InProgressOnly { get; }
        ComboBox ComboBoxOwners { get; }
    }
}
