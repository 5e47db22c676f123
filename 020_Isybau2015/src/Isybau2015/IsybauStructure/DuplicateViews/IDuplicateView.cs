/*
 * Declares a form contract: a grid, three argument-less button events, and write-only properties
 * for showing conflict details and counts.
 */
using System;
using System.Windows.Forms;

namespace Isybau2015.IsybauStructure.DuplicateViews;

internal interface IDuplicateView
{
    DataGridView DGVMain { get; }

    event Action? ButtonNext_Click;
    event Action? ButtonAllValue1_Click;
    event Action? ButtonAllValue2_Click;

    // Properties zur Anzeige von Daten im Formular
    string Info { set; }
    string Name { set; }
    string Type { set; }
    string Subtype { set; }
    string Date { set; }
    /// <summary>
    /// Both counts can only be set, not read back.
    /// </summary>
    int TotalConflicts { set; }
    int RemainingConflicts { set; }
}
