/*
 * Fills the view's grid with one row per segment, walking each first segment and its children
 * depth first, and keeps each row's segment in its Tag. The rows themselves are built only in
 * SetNewDataSource; Refresh rewrites their displayed values from the segments after each change.
 * Edits in the grid are written back to the segment and reported through DataChanged. The
 * select-objects button is enabled only for a position that the hasButton predicate accepts. The
 * filling flag silences the grid's change events while the code itself writes cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CadPlugin.PositionMaker.Models.CadInterface;
using Inventory.Positions;

namespace CadPlugin.PositionMaker.Views.TreeSegmentDisplay
{
    /// <summary>
    /// Shows the segments of the positions manager in tree order; quantity, unit and unit price of a
    /// position are edited in place (when editable). Positions whose unit is measurable in the drawing
    /// are marked and can take their quantity from selected objects.
    /// </summary>
    internal class TreeSegmentDisplayController
    {
        private readonly TreeSegmentDisplayView view;
        private readonly bool editable;
        private PositionsManager data;
        /// <summary>
        /// By default no position is marked, so the button stays disabled until
        /// SetPositionsWhichHaveButton is called.
        /// </summary>
        private Func<SegmentData, bool> hasButton = _ => false;
        /// <summary>
        /// True while the code writes cells, so the grid's own events do not loop back into the
        /// handlers.
        /// </summary>
        private bool filling;

        public event Action SelectedSegmentChanged;
        public event Action<Segment> DataChanged;
        public event Action<SegmentData> SegmentUnitChanged;
        public event Action<SegmentData> SelectPositionObjects;

        /// <summary>
        /// Null when the grid has no current row.
        /// </summary>
        public Segment SelectedSegment => view.Grid.CurrentRow?.Tag as Segment;
        public bool Enabled { get => view.Grid.Enabled; set => view.Grid.Enabled = value; }

        public TreeSegmentDisplayController(TreeSegmentDisplayView view, PositionsManager data, bool editable)
        {
            this.view = view;
            this.editable = editable;
            view.Grid.CurrentCellChanged += (_, _) =>
            {
                if (filling) return;
                UpdateButton();
                SelectedSegmentChanged?.Invoke();
            };
            view.Grid.CellValueChanged += Grid_CellValueChanged;
            view.SelectObjects.Click += (_, _) =>
            {
                if (!(SelectedSegment is SegmentData position)) return;
                SelectPositionObjects?.Invoke(position);
                // The rows are redrawn after the handler runs, so any value it set on the position
                // is shown.
                Refresh();
                DataChanged?.Invoke(position);
            };
            SetNewDataSource(data);
        }

        public void SetNewDataSource(PositionsManager data)
        {
            this.data = data;
            filling = true;
            // Rows are rebuilt from scratch, and filling keeps CurrentCellChanged quiet while rows
            // are cleared and added.
            view.Grid.Rows.Clear();
            foreach (var segment in data.FirstSegmentsCollection)
                AddRows(segment, 0);
            filling = false;
            Refresh();
            // Raised once after the rebuild, because the selection changes during filling were
            // ignored.
            SelectedSegmentChanged?.Invoke();
        }

        private void AddRows(Segment segment, int depth)
        {
            var row = view.Grid.Rows[view.Grid.Rows.Add()];
            row.Tag = segment;
            // Two spaces per level indent the id; for example, depth 2 gives four leading spaces.
            row.Cells["Position"].Value = new string(' ', 2 * depth) + segment.GetIdPrefix();
            row.ReadOnly = !editable;
            // Position, total and the CAD mark can never be edited, even in an editable grid; rows
            // that are not positions also lock quantity, unit and price.
            row.Cells["Position"].ReadOnly = row.Cells["Total"].ReadOnly = row.Cells["Cad"].ReadOnly = true;
            if (!(segment is SegmentData))
                row.Cells["Quantity"].ReadOnly = row.Cells["Unit"].ReadOnly = row.Cells["UnitPrice"].ReadOnly = true;
            if (segment is SegmentNode node)
                foreach (var child in node.Children)
                    AddRows(child, depth + 1);
        }

        /// <summary>Writes the values of all segments into their rows.</summary>
        private void Refresh()
        {
            filling = true;
            foreach (DataGridViewRow row in view.Grid.Rows)
            {
                var segment = (Segment)row.Tag;
                row.Cells["Title"].Value = segment.Title;
                row.Cells["Total"].Value = PositionsManager.FormatPrice(segment.GetTotalPrice());
                if (segment is SegmentData position)
                {
                    // Numbers are written invariant, with 3 decimals for the quantity and 2 for
                    // the price, which matches the invariant parsing in Grid_CellValueChanged.
                    row.Cells["Quantity"].Value = position.Quantity.ToStringInvariant(3);
                    row.Cells["Unit"].Value = position.UnitOfMeasurement;
                    row.Cells["UnitPrice"].Value = position.UnitPrice.ToStringInvariant(2);
                    row.Cells["Cad"].Value = hasButton(position) ? "x" : "";
                }
            }
            filling = false;
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores writes made by the code and header-row events, whose index is -1.
            if (filling || e.RowIndex < 0) return;
            var segment = (Segment)view.Grid.Rows[e.RowIndex].Tag;
            // A cleared cell has a null value, which is read as empty text.
            var text = view.Grid[e.ColumnIndex, e.RowIndex].Value as string ?? "";
            var column = view.Grid.Columns[e.ColumnIndex].Name;
            var position = segment as SegmentData;
            if (column == "Title")
                segment.Title = text;
            else if (position == null)
                return;
            else if (column == "Unit")
            {
                // Stored trimmed, and reported through SegmentUnitChanged before the general
                // DataChanged.
                position.UnitOfMeasurement = text.Trim();
                SegmentUnitChanged?.Invoke(position);
            }
            else if (column == "Quantity" && DoubleHelper.TryParseInvariant(text, out var quantity))
                position.Quantity = quantity;
            else if (column == "UnitPrice" && DoubleHelper.TryParseInvariant(text, out var price))
                position.UnitPrice = price;
            // If the text does not parse as a number, the value is left unchanged and Refresh
            // writes the old value back into the cell.
            Refresh();
            DataChanged?.Invoke(segment);
        }

        /// <summary>Marks the positions that can take their quantity from the drawing (only e when given).</summary>
        public void SetPositionsWhichHaveButton(Func<SegmentData, bool> hasButton, SegmentData e = null)
        {
            this.hasButton = hasButton;
            // Without e, every row is redrawn; with e, only that position's CAD cell is updated,
            // and only if its row exists.
            if (e == null) Refresh();
            else
            {
                filling = true;
                // Rows are matched by reference to the segment held in their Tag.
                var row = view.Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == e);
                if (row != null) row.Cells["Cad"].Value = hasButton(e) ? "x" : "";
                filling = false;
            }
            UpdateButton();
        }

        /// <summary>
        /// A group never enables the button; a position enables it only when hasButton accepts it.
        /// </summary>
        private void UpdateButton() => view.SelectObjects.Enabled = SelectedSegment is SegmentData position && hasButton(position);

        /// <summary>The quantities of the selected position, or of all positions below the selected group
        /// (all positions when nothing is selected), are read from the position blocks of the drawing.</summary>
        public void ReadSelectedPositionsQuantity()
        {
            var positions = SelectedSegment == null ? data.GetAllSegmentData() : Positions(SelectedSegment);
            PositionReader.ReadPositions(positions.ToList());
            Refresh();
            // DataChanged receives null when nothing was selected.
            DataChanged?.Invoke(SelectedSegment);
        }

        /// <summary>
        /// Recurses depth first: a position yields itself and a group yields the positions of all
        /// its descendants, so a group without children yields nothing.
        /// </summary>
        private static IEnumerable<SegmentData> Positions(Segment segment)
            => segment is SegmentNode node ? node.Children.SelectMany(Positions) : new[] { (SegmentData)segment };
    }
}
