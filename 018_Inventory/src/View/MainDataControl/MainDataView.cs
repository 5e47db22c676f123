/*
 * Builds the master data tab in code: a name search box, a count label, two drop-down-only combo
 * boxes, four command buttons and a virtual-mode grid below them. The control holds no logic of
 * its own. Each button click becomes a parameterless event, and the grid, text box and combo boxes
 * are exposed for the code that fills them and listens to them. The count text and the visibility
 * of the status button can only be set from outside, never read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.MainDataControl
{
    /// <summary>
    /// Tab Stamm: choice of the master data set and owner, name search, the object grid and the
    /// commands for the selected objects.
    /// </summary>
    public class MainDataView : UserControl, IMainDataView
    {
        /// <summary>
        /// The events carry no arguments, so a handler has to read the current selection from
        /// DataGridViewMain or the combo boxes itself.
        /// </summary>
        public event Action CreateStatus;
        public event Action StartDocumentsManager;
        public event Action CreateNewOrder;
        public event Action CreateFromStatus;
        public event Action AssignGeometry;

        private readonly Label labelCount = new Label { AutoSize = true, Location = new Point(132, 27) };
        /// <summary>
        /// Kept as a field because ButtonCreateStatusVisible must reach it later; the other buttons
        /// are locals, since nothing needs them once their Click is wired.
        /// </summary>
        private readonly Button buttonCreateStatus = new Button { Name = "buttonCreateStatus", Text = "Schachtinspektion", Bounds = new Rectangle(560, 22, 110, 23) };

        public bool ButtonCreateStatusVisible { set => buttonCreateStatus.Visible = value; }
        public string LabelCount { set => labelCount.Text = value; }
        public TextBox TextBoxAutocomplete { get; } = new TextBox { Bounds = new Rectangle(4, 24, 122, 20) };
        public DataGridView DataGridViewMain { get; } = new DataGridView();
        public ComboBox ComboBoxDataSelection { get; } = new ComboBox { Bounds = new Rectangle(230, 23, 120, 21), DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox ComboBoxOwner { get; } = new ComboBox { Bounds = new Rectangle(400, 23, 140, 21), DropDownStyle = ComboBoxStyle.DropDownList };

        public MainDataView()
        {
            Size = new Size(880, 443);
            TextBoxAutocomplete.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            // With CustomSource, suggestions come only from the text box's
            // AutoCompleteCustomSource, so the box offers nothing until that collection is filled.
            TextBoxAutocomplete.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // The grid starts at y 50, below the label and button row, and 50 + 393 = 443 is the
            // control's height, so it fills the rest; the four anchors keep it filling when the
            // tab is resized.
            DataGridViewMain.Bounds = new Rectangle(0, 50, 880, 393);
            DataGridViewMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DataGridViewMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewMain.AllowUserToAddRows = false;
            DataGridViewMain.AllowUserToDeleteRows = false;
            // In virtual mode the grid stores no cell values; it raises CellValueNeeded for each
            // shown cell, so rows display only what a handler of that event returns.
            DataGridViewMain.VirtualMode = true;
            DataGridViewMain.Name = "dataGridViewMain";

            var buttonDocuments = new Button { Name = "buttonDocuments", Text = "Dokumente", Bounds = new Rectangle(676, 22, 75, 23) };
            var buttonNewOrder = new Button { Name = "buttonNewOrder", Text = "Neuer Auftrag", Bounds = new Rectangle(757, 22, 90, 23) };
            var buttonAssignGeometry = new Button { Name = "buttonAssignGeometry", Text = "Geometrie zuweisen", Bounds = new Rectangle(853, 22, 115, 23) };
            // The null-conditional Invoke makes a click with no subscriber do nothing instead of
            // throwing.
            buttonCreateStatus.Click += (_, __) => CreateStatus?.Invoke();
            buttonDocuments.Click += (_, __) => StartDocumentsManager?.Invoke();
            buttonNewOrder.Click += (_, __) => CreateNewOrder?.Invoke();
            buttonAssignGeometry.Click += (_, __) => AssignGeometry?.Invoke();

            Controls.AddRange(new Control[]
            {
                new Label { Text = "Objektbezeichnung", AutoSize = true, Location = new Point(4, 5) },
                new Label { Text = "Stammdaten", AutoSize = true, Location = new Point(230, 5) },
                new Label { Text = "Eigentümer", AutoSize = true, Location = new Point(400, 5) },
                TextBoxAutocomplete, labelCount, ComboBoxDataSelection, ComboBoxOwner,
                buttonCreateStatus, buttonDocuments, buttonNewOrder, buttonAssignGeometry, DataGridViewMain
            });
        }
    }
}
