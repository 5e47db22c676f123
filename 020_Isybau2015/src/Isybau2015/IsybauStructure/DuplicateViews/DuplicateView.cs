using System;
using System.Windows.Forms;

namespace Isybau2015.IsybauStructure.DuplicateViews
{
    /// <summary>
    /// Modal form that shows one duplicate conflict at a time: a grid with the field, the first and
    /// the second value (click a value cell to pick it), info fields and the conflict counters.
    /// </summary>
    internal class DuplicateView : Form, IDuplicateView
    {
        private readonly Label info = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly Label counters = new Label { Dock = DockStyle.Bottom, AutoSize = true };
        /// <summary>
        /// Kept so each counter setter can redraw the line with the other value.
        /// </summary>
        private int total, remaining;

        /// <summary>
        /// Read-only with single cell selection: a click only picks a value and never edits it.
        /// </summary>
        public DataGridView DGVMain { get; } = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true,
            SelectionMode = DataGridViewSelectionMode.CellSelect, MultiSelect = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public event Action? ButtonNext_Click;
        public event Action? ButtonAllValue1_Click;
        public event Action? ButtonAllValue2_Click;

        /// <summary>
        /// Each setter redraws the whole info line from all five parts, so they may be set in any
        /// order.
        /// </summary>
        private string infoText = "", name = "", type = "", subtype = "", date = "";
        public string Info { set { infoText = value; ShowInfo(); } }
        /// <summary>
        /// Explicit implementation: this sets the shown object name, leaving the control's own Name
        /// untouched.
        /// </summary>
        string IDuplicateView.Name { set { name = value; ShowInfo(); } }
        public string Type { set { type = value; ShowInfo(); } }
        public string Subtype { set { subtype = value; ShowInfo(); } }
        public string Date { set { date = value; ShowInfo(); } }
        public int TotalConflicts { set { total = value; ShowCounters(); } }
        public int RemainingConflicts { set { remaining = value; ShowCounters(); } }

        public DuplicateView()
        {
            Width = 700; Height = 400; StartPosition = FormStartPosition.CenterScreen;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(MakeButton("buttonNext", "Weiter", () => ButtonNext_Click?.Invoke()));
            buttons.Controls.Add(MakeButton("buttonAllValue1", "Alle Wert 1", () => ButtonAllValue1_Click?.Invoke()));
            buttons.Controls.Add(MakeButton("buttonAllValue2", "Alle Wert 2", () => ButtonAllValue2_Click?.Invoke()));
            // Docking follows reverse order of adding: buttons sit lowest, counters above them,
            // info at top, and the grid fills the rest.
            Controls.Add(DGVMain);
            Controls.Add(info);
            Controls.Add(counters);
            Controls.Add(buttons);
        }

        private Button MakeButton(string id, string text, Action click)
        {
            var b = new Button { Name = id, Text = text, AutoSize = true };
            b.Click += (s, e) => click();
            return b;
        }

        private void ShowInfo() => info.Text = $"{infoText}\n{type} {subtype}: {name}   {date}";

        /// <summary>
        /// For example "Konflikte: 3 / 10".
        /// </summary>
        private void ShowCounters() => counters.Text = $"Konflikte: {remaining} / {total}";
    }
}
