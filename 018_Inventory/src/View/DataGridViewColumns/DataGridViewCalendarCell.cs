/*
 * Holds DateTime values in a grid cell and edits them with DataGridViewCalendarEditingControl. The
 * format constructor turns the enum into a .NET date pattern and stores it in the cell style. That
 * pattern then governs how the value is shown, how typed text is parsed back, and, through
 * ApplyCellStyleToEditingControl, how the picker displays it. When editing starts, the picker
 * receives the cell's value, or the current time if the cell is empty.
 */
using Isybau2015;
using System.ComponentModel;

namespace Inventory.View.DataGridViewColumns
{
    public class DataGridViewCalendarCell : DataGridViewTextBoxCell
    {
        public DataGridViewCalendarCell() : base()
        {
        }

        public DataGridViewCalendarCell(DateTimeIsybauFormat format)
        {
            // If the enum value matches none of the cases, the pattern stays empty and
            // ParseFormattedValue falls back to the base grid parsing.
            var form = "";
            switch (format)
            {
                case DateTimeIsybauFormat.Date:
                    form = "yyyy-MM-dd";
                    break;
                case DateTimeIsybauFormat.YearMonth:
                    form = "yyyy-MM";
                    break;
                case DateTimeIsybauFormat.Year:
                    form = "yyyy";
                    break;
                case DateTimeIsybauFormat.Time:
                    form = "HH:mm:ss";
                    break;
            }

            this.Style.Format = form;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewCalendarEditingControl ctl = DataGridView.EditingControl as DataGridViewCalendarEditingControl;

            // An empty cell starts the picker at DefaultNewRowValue, which is the current time.
            if (this.Value == null)
            {
                ctl.Value = (DateTime)this.DefaultNewRowValue;
            }
            else
            {
                ctl.Value = (DateTime)this.Value;
            }
        }

        /// <summary>
        /// Exact, culture-invariant parse against the cell's format; text that does not match
        /// throws FormatException. Without a format, the default grid parsing is used.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (string.IsNullOrEmpty(this.Style.Format))
            {
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
            // Fields missing from the pattern take defaults; for example, with "yyyy-MM" the text
            // gives the first day of that month at midnight.
            return DateTime.ParseExact((string)formattedValue, this.Style.Format, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewCalendarEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(DateTime);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                // This is read anew on each access, so it returns the time of that call.
                return System.DateTime.Now;
            }
        }
    }
}
