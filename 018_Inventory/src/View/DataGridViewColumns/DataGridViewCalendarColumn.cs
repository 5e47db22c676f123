/*
 * Builds a grid column whose template cell is a calendar cell, optionally created with a date
 * format that is stored in that cell's style.
 */
using Isybau2015;

namespace Inventory.View.DataGridViewColumns
{
    public class DataGridViewCalendarColumn : DataGridViewColumn
    {
        public DataGridViewCalendarColumn() : base(new DataGridViewCalendarCell())
        {

        }

        public DataGridViewCalendarColumn(DateTimeIsybauFormat f) : base(new DataGridViewCalendarCell(f))
        {

        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                base.CellTemplate = value;
            }
        }
    }
}
