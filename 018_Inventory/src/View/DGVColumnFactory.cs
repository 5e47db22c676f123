using System.Windows.Forms;
using Inventory.View.DataGridViewColumns;
using Isybau2015.ReferenceTables;
using System.Data.SqlTypes;
using System.Data;
using Isybau2015;

namespace Inventory.View
{
    public static class DGVColumnFactory
    {
        /// <summary>
        /// References table translated to ComboBox drop down column.
        /// </summary>
        /// <param name="id">Name and tooltip of the column.</param>
        /// <param name="table">Table with reference values.</param>
        /// <returns>New datagrid column.</returns>
        public static DataGridViewColumn CreateComboBoxColumn(ColumnID id, IReferenceTable table)
        {
            // Two unnamed columns hold the key and value of each reference entry, in table order.
            var source = new DataTable();
            source.Columns.Add();
            source.Columns.Add();

            foreach (var r in table.Values)
                source.Rows.Add(r.Key, r.Value);

            var col = new DataGridViewComboBoxCustomColumn()
            {
                Name = id.Name,
                ToolTipText = id.TooltipText
            };
            col.SetDataSource(source);
            return col;
        }

        /// <summary>
        /// Yes/No(null) column.
        /// </summary>
        /// <param name="id">Name and tooltip of the column.</param>
        public static DataGridViewColumn CreateCheckBoxColumn(ColumnID id)
        {
            // ThreeState allows null besides yes and no.
            return new DataGridViewCheckBoxColumn()
            {
                Name = id.Name,
                ToolTipText = id.TooltipText,
                ThreeState = true
            };
        }

        /// <summary>
        /// Column for DateTime data type, enabling DateTimePicker dropdown and validation.
        /// </summary>
        /// <returns>A new DataGridViewColumn.</returns>
        public static DataGridViewColumn CreateCalendarColumn(ColumnID id, DateTimeIsybauFormat format)
        {
            return new DataGridViewCalendarColumn(format)
            {
                Name = id.Name,
                ToolTipText = id.TooltipText
            };
        }

        /// <summary>
        /// New default column.
        /// </summary>
        /// <param name="id">Connect UI name with internal name</param>
        public static DataGridViewColumn CreateTextBoxColumn(ColumnID id)
        {
            // Only the text column sets HeaderText; the others keep the default header.
            return new DataGridViewTextBoxColumn
            {
                Name = id.Name,
                HeaderText = id.Header,
                ToolTipText = id.TooltipText
            };
        }
    }
}
