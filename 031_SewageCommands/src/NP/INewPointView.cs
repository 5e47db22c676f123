/*
 * View contract for a new-point form. It exposes X, Y and Z text boxes, layer and block combo
 * boxes, an association grid and an error provider. It also raises events when the block-select
 * button or the OK button is clicked.
 */
using System;
using System.Windows.Forms;

namespace SewageCommands.NP;
public interface INewPointView
{
    TextBox TextBoxXCoordinate { get; }
    TextBox TextBoxYCoordinate { get; }
    TextBox TextBoxZCoordinate { get; }
    ComboBox ComboBoxLayers { get; }
    ComboBox ComboBoxBlocks { get; }
    DataGridView DGVAssotiation { get; }
    ErrorProvider ErrorProviderTextBox { get; }

    public event Action SelectBlockButtonClick;
    public event Action OkButtonClick;
}
