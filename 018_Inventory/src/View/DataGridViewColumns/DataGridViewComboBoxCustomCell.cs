/*
 * Provides a string cell edited through the custom combo box. When editing starts, the cell asks
 * its column for a data source for that row, copies its value into the control, and subscribes to
 * two events. Closing the drop-down ends the edit, and any value change sets a flag. On detach,
 * the cell unsubscribes and raises CellValueChanged only if the flag was set. Painting keeps the
 * base text and border and then draws the combo box look over the cell.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Inventory.View.ComboBoxCustom;

namespace Inventory.View.DataGridViewColumns
{
    public class DataGridViewComboBoxCustomCell : DataGridViewTextBoxCell
    {

        /// <summary>
        /// Records whether the value changed during the current edit; it is cleared each time
        /// editing starts.
        /// </summary>
        private bool IsEditValueChanged = false;
        public DataGridViewComboBoxCustomCell() : base()
        {

        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            DataGridViewComboBoxCustomEditingControl ctl = this.DataGridView.EditingControl as DataGridViewComboBoxCustomEditingControl;
            // The cast requires the cell to sit in a DataGridViewComboBoxCustomColumn.
            var column = (DataGridViewComboBoxCustomColumn)this.DataGridView.Columns[this.ColumnIndex];

            // The column raises DataSourceNeeded with this row index, so handlers can supply a
            // table that is specific to the row.
            var dataSource = column.GetDataSource(rowIndex);

            ctl.DataSource = dataSource;

            // An empty cell starts the control at the default value of "".
            if (this.Value == null)
                ctl.Value = (string?)this.DefaultNewRowValue;
            else
                ctl.Value = (string)this.Value;


            ctl.Width = column.Width;
            // Handlers are added on every edit and removed in DetachEditingControl, so repeated
            // edits do not stack subscriptions.
            ctl.DropDownClosed += control_DropDownClosed;

            // The flag is cleared before subscribing, so only changes made during this edit set
            // it.
            IsEditValueChanged = false;
            ctl.ValueChanged += control_ValueChanged;
        }

        private void control_ValueChanged(object? sender, EventArgs e)
        {
            IsEditValueChanged = true;
        }

        private void control_DropDownClosed(object? sender, EventArgs e)
        {
            // Closing the drop-down commits the edit at once.
            this.DataGridView.EndEdit();
        }

        public override void DetachEditingControl()
        {
            ((DataGridViewComboBoxCustomEditingControl)this.DataGridView.EditingControl).DropDownClosed -= control_DropDownClosed;
            ((DataGridViewComboBoxCustomEditingControl)this.DataGridView.EditingControl).ValueChanged -= control_ValueChanged;


            base.DetachEditingControl();

            // Edits that left the value untouched raise no CellValueChanged.
            if (IsEditValueChanged)
                RaiseCellValueChanged(new DataGridViewCellEventArgs(this.ColumnIndex, this.RowIndex));
        }

        protected override void PaintBorder(Graphics graphics, Rectangle clipBounds, Rectangle bounds, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Only the content foreground and border come from the base paint, so the base draws
            // no background or selection.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Border);

            // The custom drawing is narrowed by 2 pixels in width and 1 in height so it stays off
            // the cell's right and bottom edges.
            var correctedCellBounds = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width - 2, cellBounds.Height - 1);

            // A value that is not a string reaches the custom painter as null.
            var strValue = value as string;

            DataGridViewComboBoxCustom.Paint(new PaintEventArgs(graphics, correctedCellBounds), strValue, Control.DefaultFont);
        }


        protected override object GetValue(int rowIndex)
        {
            return base.GetValue(rowIndex);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // The edited text is stored without conversion.
            return formattedValue;
        }

        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewComboBoxCustomEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                return "";
            }
        }

        public static List<DataGridViewComboBoxCustomCell> CollectionOfAllInstances = new List<DataGridViewComboBoxCustomCell>();
    }
}
