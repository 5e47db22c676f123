/*
 * Provides a DateTimePicker that the grid hosts while a calendar cell is being edited. The grid
 * applies the cell style, which switches the picker to a custom pattern. Text is exchanged with
 * the cell through that pattern. Every value change marks the current cell dirty so the edit is
 * committed.
 */
namespace Inventory.View.DataGridViewColumns
{
    public class DataGridViewCalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        public DataGridViewCalendarEditingControl()
        {
        }

        public object EditingControlFormattedValue
        {
            get
            {
                // CustomFormat comes from the cell style set in ApplyCellStyleToEditingControl.
                return this.Value.ToString(this.CustomFormat);
            }
            set
            {
                try
                {
                    // Values that are not strings are ignored, and the picker keeps its current
                    // value.
                    if (value is string)
                    {
                        this.Value = DateTime.ParseExact((string)value, this.CustomFormat, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch
                {
                    // Text that does not match the pattern resets the picker to the current time
                    // instead of raising an error.
                    this.Value = DateTime.Now;
                }
            }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {

            this.Font = dataGridViewCellStyle.Font;
            this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
            this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
            this.Format = DateTimePickerFormat.Custom;
            this.CustomFormat = dataGridViewCellStyle.Format;
            // Patterns without a day part, such as "yyyy-MM" or "HH:mm:ss", show spin buttons
            // instead of the drop-down calendar.
            this.ShowUpDown = !this.CustomFormat.Contains("dd");
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Arrow, Home, End and page keys stay with the picker so they change date parts
            // instead of moving the grid's current cell.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    return true;
                default:
                    // The picker takes any other key only when the grid does not claim it.
                    return !dataGridViewWantsInputKey;
            }
        }

        public Cursor EditingPanelCursor
        {
            get { return this.DefaultCursor; }
        }

        private bool valueChanged = false;

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Starting an edit counts as a change, so the grid reads the picker value back when
            // the edit ends.
            valueChanged = true;
            EditingControlFormattedValue = this.Value.ToString(this.CustomFormat);
        }

        public bool RepositionEditingControlOnValueChange { get { return false; } }

        protected override void OnValueChanged(EventArgs eventargs)
        {

            valueChanged = true;
            // Tells the grid the current cell has an uncommitted edit before the base raises
            // ValueChanged.
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }
}
