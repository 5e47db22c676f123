using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.DGVMultiColumnSorts {

    /// <summary>
    /// Column header that shows, while a multi-column sort is being picked, the position of its
    /// column in the sort order.
    /// </summary>
    public class DGVColumnCustomHeader : DataGridViewColumnHeaderCell {
        private readonly DGVMultiColumnSort manager;

        public DGVColumnCustomHeader(DGVMultiColumnSort mgr) {
            manager = mgr;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            if (manager.DataGridView == null || !manager.IsColumnIncluded(ColumnIndex)) return;
            TextRenderer.DrawText(graphics, manager.GetColumnText(ColumnIndex), cellStyle.Font, cellBounds,
                Color.Red, TextFormatFlags.Right | TextFormatFlags.Top);
        }

        public override object Clone() {
            var header = new DGVColumnCustomHeader(manager);
            header.Value = Value;
            return header;
        }
    }
}
