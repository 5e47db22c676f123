/*
 * Dialog view for picking objects: a radio button for an existing order with an order list,
 * checked pipe and shaft lists each with an include box, and OK and cancel events.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.Orders.ObjectsSelection
{
    public interface IObjectSelectionView
    {
        RadioButton ExistingOrder { get; }
        ComboBox Orders { get; }
        CheckedListBox Pipes { get; }
        CheckedListBox Shafts { get; }
        CheckBox IncludePipes { get; }
        CheckBox IncludeShafts { get; }

        event Action ClickOk;
        event Action Cancel;
    }
}
