/*
 * Builds and sizes a borderless, header-less DataGridView used as the drop-down list of a parent
 * control, one row per ComboBoxDisplayItem with its text in column 0 and its description in column
 * 1. Items enter through SetData or AddItem, which replace the item list; DataRefreshed then
 * rebuilds every row and UpdateDropDownWidth measures the text to size the columns. UpdateSize
 * limits the visible rows by item count and pixel height. Hovering makes a row current, which
 * drives the custom painting, and a click raises SelectedItemChanged with that row's item. Width
 * and Height are the manager's own size values, set alongside the grid's size but stored
 * separately.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MyUtilities.Forms.ComboBox2Types
{
    internal class DgvDropDownManager : IDisposable
    {
        #region public properites

        public DataGridView DropDownDgv { get; private set; }

        public int Width { get; set; } = 10;
        public int Height { get; set; } = 10;
        public int RowHeight { get; set; }
        public int ColumnCount { get; private set; }

        /// <summary>
        /// The getter returns the current row's Tag, or null when there is no current row or no
        /// grid.
        /// </summary>
        public ComboBoxDisplayItem? SelectedItem
        {
            get
            {
                return DropDownDgv?.CurrentRow?.Tag as ComboBoxDisplayItem;
            }
            set
            {
                // Rows are compared with == against value, and the first match wins; CurrentCell
                // is cleared first, so an unmatched value leaves nothing current. Setting this
                // does not raise SelectedItemChanged.
                int selectedIndex = -1;
                foreach (DataGridViewRow row in DropDownDgv.Rows)
                {
                    if (row.Tag as ComboBoxDisplayItem == value)
                    {
                        selectedIndex = row.Index;
                        break;
                    }
                }
                DropDownDgv.CurrentCell = null;
                if (selectedIndex >= 0) DropDownDgv.CurrentCell = DropDownDgv[0, selectedIndex];
            }
        }
        #endregion

        #region private properties
        List<ComboBoxDisplayItem> Data { get; set; } = new List<ComboBoxDisplayItem>();
        private Control Parent { get; set; }

        #endregion
        #region private fieleds
        private int mouseRowIndex = -1;
        #endregion

        #region events
        /// <summary>
        /// Raised on every cell click, even when the clicked row is already current; the argument
        /// is null when the click's RowIndex is negative.
        /// </summary>
        public event Action<ComboBoxDisplayItem> SelectedItemChanged;
        #endregion
        public DgvDropDownManager(Control parent)
        {
            Parent = parent;
            // These starting values from the parent are overwritten once SetData or UpdateSize
            // runs.
            Width = Parent.Width;
            Height = parent.Height;
            DropDownDgv = new DataGridView();
            DropDownDgv.CellPainting += DropDownDgv_CellPainting;
            // The painting colours depend on the current row, so making the hovered cell current
            // moves the highlight with the pointer.
            DropDownDgv.CellMouseEnter += (e1, e2) =>
            {
                mouseRowIndex = e2.RowIndex;
                DropDownDgv.Refresh();
                DropDownDgv.CurrentCell = DropDownDgv[e2.ColumnIndex, e2.RowIndex];
            };
            DropDownDgv.MouseLeave += (_, e) =>
            {
                mouseRowIndex = -1;
            };
            // Data already holds an empty list from its initializer, so the DataRefreshed reached
            // through SetColumns adds no rows here.
            InitializeDgv();
            DropDownDgv.SizeChanged += DropDownDgv_SizeChanged;
            DropDownDgv.CellClick += (_, e) =>
            {
                var newItem = e.RowIndex >= 0 ? DropDownDgv.Rows[e.RowIndex].Tag as ComboBoxDisplayItem : null;
                SelectedItemChanged?.Invoke(newItem);
            };
            // Cells are painted by hand, so the whole grid is repainted after each scroll.
            DropDownDgv.Scroll += (_, e) => DropDownDgv.Refresh();
        }

        #region drawing
        /// <summary>
        /// Paints every data cell itself and sets Handled to skip default painting. Column 0 gets
        /// the selected-style background and white text on the current row (black elsewhere). Other
        /// columns get the normal background with black text on the current row and light grey
        /// elsewhere. Text starts at the cell's top-left corner.
        /// </summary>
        private void DropDownDgv_CellPainting(object? sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1) return;
            var cellValue = DropDownDgv[e.ColumnIndex, e.RowIndex].Value as string;
            var x = new PointF(e.CellBounds.X, e.CellBounds.Y);
            var font = DropDownDgv.DefaultCellStyle.Font;

            // The Graphics object is shared with the rest of the grid's painting, so the rendering
            // hint is restored after drawing.
            var oldMode = e.Graphics.TextRenderingHint;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            var isCurrentRow = DropDownDgv.CurrentCell?.RowIndex == e.RowIndex;

            if (e.ColumnIndex == 0)
            {
                e.PaintBackground(e.CellBounds, true);
                var brushColor = isCurrentRow == true ? System.Drawing.Color.White : Color.Black;
                using (SolidBrush brush = new SolidBrush(brushColor))
                {
                    e.Graphics.DrawString(cellValue, font, brush, x);
                }
            }
            else
            {
                e.PaintBackground(e.CellBounds,false);                
                var color = isCurrentRow == true ? System.Drawing.Color.Black : Color.LightGray;
                using (SolidBrush brush = new SolidBrush(color))
                {
                    e.Graphics.DrawString(cellValue, font, brush, x);
                }
            }
            e.Graphics.TextRenderingHint = oldMode;
            e.Handled = true;
        }
        #endregion


        #region init        
        private void InitializeDgv()
        {
            DataGridView dgv = DropDownDgv;
            dgv.SuspendLayout();

            // A fixed 16 px row height is copied to RowHeight, which DataRefreshed multiplies by
            // the item count; the 13 px font fits inside it.
            dgv.RowTemplate.Height = 16;
            RowHeight = dgv.RowTemplate.Height;
            var totalheight = dgv.RowTemplate.Height;
            dgv.Size = new Size(50, totalheight);
            dgv.DefaultCellStyle.Font = new Font(Control.DefaultFont.FontFamily, 13, GraphicsUnit.Pixel);
            dgv.Margin = new Padding(0, 0, 0, 0);

            dgv.ColumnHeadersVisible = false;
            dgv.RowHeadersVisible = false;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToOrderColumns = false;
            dgv.AllowUserToResizeColumns = false;
            dgv.AllowUserToResizeRows = false;
            dgv.MultiSelect = false;

            dgv.AutoSize = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.BorderStyle = BorderStyle.None;
            dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgv.BackgroundColor = Color.Green;
            dgv.ResumeLayout();
            SetColumns(1); //set intital 1 column
        }

        private void DropDownDgv_SizeChanged(object? sender, EventArgs e)
        {

        }


        /// <summary>
        /// Replaces all columns and then rebuilds the rows. Zero throws; a negative count adds no
        /// columns. For example, 3 gives two fixed 20 px columns and a last Fill column.
        /// </summary>
        public void SetColumns(int columnCount)
        {
            ColumnCount = columnCount;
            if (columnCount == 0) throw new NotSupportedException("Drop Down dgv must have at least 1 column");
            DataGridView dgv = DropDownDgv;
            dgv.SuspendLayout();
            dgv.Columns.Clear();
            //add new columns, the last one fills up the rest
            for (int i = 0; i < columnCount; i++)
            {
                var col = new DataGridViewTextBoxColumn();
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                // Only the last column fills, so it absorbs any width left over.
                if (i + 1 == columnCount) col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                col.ReadOnly = true;
                // The padding-only width of an empty column (4 px) must stay allowed.
                col.MinimumWidth = 2;
                col.Width = 20;
                dgv.Columns.Add(col);
            }
            dgv.ResumeLayout();            
            DataRefreshed();
        }

        /// <summary>
        /// Each row's Tag holds its item so clicks and selection map back to data. Grid height is
        /// count × RowHeight, e.g. 5 × 16 = 80.
        /// </summary>
        private void DataRefreshed()
        {
            DataGridView dgv = DropDownDgv;
            dgv.SuspendLayout();
            dgv.Rows.Clear();
            foreach (var item in Data)
            {
                var rowIndex = dgv.Rows.Add(item.ValueText, item.ValueDescription);
                var row = dgv.Rows[rowIndex];
                row.Tag = item;
            }

            UpdateDropDownWidth();
            // The width set by UpdateDropDownWidth is captured before the height change and
            // assigned again after it.
            var width = DropDownDgv.Width;
            dgv.Height = Data.Count * RowHeight;
            dgv.Width = width;
            // An empty list gives a grid height of 0, but Height still reports at least 10.
            if (DropDownDgv.Height < 10) Height = 10;
            else Height = DropDownDgv.Height;

            dgv.ResumeLayout();

        }
        #endregion

        #region public data manipulators

        /// <summary>
        /// Copies the list and goes through SetData, so every add rebuilds and re-measures the
        /// whole grid.
        /// </summary>
        public void AddItem(ComboBoxDisplayItem item)
        {
            var data = Data.ToList();
            data.Add(item);
            SetData(data);
        }

        public void SetData(IEnumerable<ComboBoxDisplayItem> items)
        {
            Data.Clear();
            // Null or empty input leaves Data empty; otherwise Data becomes a new list copied from
            // items.
            if (items != null && items.Any()) Data = items.ToList();
            UpdateDropDownWidth();
            Width = DropDownDgv.Width;
            DataRefreshed();
        }

        /// <summary>
        /// A limit of zero or less is ignored. Example with 16 px rows: 20 items, maxItems 10 and
        /// maxHeight 100 give min(20, 10) = 10, then 100 / 16 = 6, so 6 rows and a height of 96. A
        /// maxHeight below 16 still shows 1 row.
        /// </summary>
        public void UpdateSize(int maxItems, int maxHeight)
        {
            UpdateDropDownWidth();

            Width = DropDownDgv.Width;
            // A wider parent sets the width from the parent, e.g. parent 120 and measured 80 give
            // 117.
            if (Parent.Width > Width) Width = Parent.Width - 3;
            DropDownDgv.Width = Width;


            int itemsToShow = Data.Count;
            if (maxItems > 0)
            {
                itemsToShow = itemsToShow > maxItems ? maxItems : itemsToShow;
            }
            var rowHeight = DropDownDgv.RowTemplate.Height;
            if (maxHeight > 0)
            {
                int itemsInHeight = 0;
                if (maxHeight < rowHeight) itemsInHeight = 1;
                else
                {
                    itemsInHeight = (int)(maxHeight / (double)rowHeight);
                }
                if (itemsInHeight > itemsToShow) itemsInHeight = itemsToShow;
                itemsToShow = itemsInHeight;
            }
            Height = itemsToShow * rowHeight;
            DropDownDgv.Height = Height;
            if (itemsToShow != Data.Count)
            {
                // Fewer visible rows than items widens the list by 15 px, e.g. 6 of 20 shown.
                Width += 15;
                DropDownDgv.Width = Width;
            }
        }

        /// <summary>
        /// Only the first two columns are measured, from ValueText and ValueDescription; any
        /// further column stays at 0 before padding.
        /// </summary>
        private void UpdateDropDownWidth()
        {
            //measure each column width individually for clarity
            DataGridView dgv = DropDownDgv;
            var font = dgv.DefaultCellStyle.Font;

            var columnsWidths = new int[dgv.Columns.Count];
            // Measuring uses the grid's own Graphics and font, and the using block disposes the
            // Graphics.
            using (Graphics g = DropDownDgv.CreateGraphics())
            {
                foreach (var item in Data)
                {
                    var columnValues = new string[] { item.ValueText, item.ValueDescription };
                    for (int i = 0; i < 2 && i < columnsWidths.Length; i++)
                    {
                        var columnValue = columnValues[i];
                        var size = g.MeasureString(columnValue, font);
                        // The stored width is the truncated measure plus 1, so a text measuring
                        // 57.6 px stores 58. A later text truncating to the same 58 still counts
                        // as wider and stores 59.
                        if ((int)size.Width > columnsWidths[i])
                            columnsWidths[i] = (int)size.Width + 1;
                    }
                }
            }
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                // Each column gets 4 px of padding, e.g. 58 becomes 62. The grid width is the sum
                // of all columns plus their divider widths.
                columnsWidths[i] += 4;
                dgv.Columns[i].Width = columnsWidths[i];
                columnsWidths[i] += dgv.Columns[i].DividerWidth; //add column divider in
            }

            dgv.Width = columnsWidths.Sum();
        }

        /// <summary>
        /// Data index i equals row index i because DataRefreshed adds rows in Data order. Uses
        /// string == on ValueText; with no match, the current cell stays unchanged. Raises no
        /// event.
        /// </summary>
        public void SelectItem(string value)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].ValueText == value)
                {
                    DropDownDgv.CurrentCell = DropDownDgv[0, i];
                    return;
                }
            }
        }
        #endregion

        #region dispose
        /// <summary>
        /// Disposes the grid and drops the references, after which the SelectedItem getter returns
        /// null.
        /// </summary>
        public void Dispose()
        {
            DropDownDgv?.Dispose();
            DropDownDgv = null;
            Data.Clear();
            Data = null;
            Parent = null;

        }
        #endregion
    }
}
