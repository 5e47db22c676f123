/*
 * Shaft status entry view with write-only name, type, subtype and remaining labels, a date picker
 * with its own error provider, comment and photo file fields, and next, cancel and select-photo
 * events.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.ShaftInspectionStatus;

internal interface IShaftStatusView
{
    event Action NextElements;
    event Action Cancel;
    event Action SelectPhoto;

    string Name { set; }
    string Type { set; }
    string Subtype { set; }
    DateTimePicker Date { get; }
    string Comment { get; set; }
    string Remaining { set; }
    bool SaveComment { get; }
    string PhotoFileName { get; set; }
    ErrorProvider ErrorProviderDate { get; }

}
