/*
 * Borderless, topmost form showing a single-row strip whose cells repeat a source grid's column
 * tooltip texts, drawn tilted by 45 degrees. UpdateData rebuilds the columns to match the source's
 * column count and widths. SetScrollOffset keeps the strip's horizontal offset in step with the
 * source, and BottomLeftLocation places the strip above a screen point. Red is the transparency
 * key, so any area painted red is see-through.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Inventory.View.ColumnNameHelp;

public partial class HelpFormDataGridView : Form, IHelpForm {

    [Obsolete("This class is not completed nor tested! Use HelpFormPictureBox insead")]
    public HelpFormDataGridView() {
        InitializeComponent();

        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        
        this.BackColor = SystemColors.ControlDark;

        dataGridView1.RowHeadersVisible = false; dataGridView1.ColumnHeadersVisible = false;
        dataGridView1.BorderStyle = BorderStyle.None;
        dataGridView1.RowCount = 1;
        // The single row takes the full grid height, giving the tilted labels room.
        dataGridView1.Rows[0].Height = dataGridView1.Height;
        dataGridView1.Columns[0].Width = 150;
        dataGridView1.ScrollBars = ScrollBars.None;
        dataGridView1.AllowUserToResizeColumns = false;

        this.Size = dataGridView1.Size;
        TopMost = true;
        
        dataGridView1.CurrentCell = null;
        dataGridView1.CellPainting += dataGridView1_CellPainting;
        dataGridView1.Paint += dataGridView1_Paint;

        TransparencyKey = Color.Red;
    }

    private void dataGridView1_Paint(Object? sender, PaintEventArgs e) {
        Debug.WriteLine("repaint");
    }

    private void dataGridView1_CellPainting(Object? sender, DataGridViewCellPaintingEventArgs e) {
        if(e.RowIndex == 0 && !(e.ColumnIndex < 0)){

            // Column 0 is filled with red, the transparency key, so that cell shows what lies
            // behind the form.
            if(e.ColumnIndex == 0 || e.ColumnIndex == dataGridView1.Columns.Count)
                e.Graphics.FillRectangle(new SolidBrush(Color.Red), e.CellBounds);
            else 
                e.Graphics.FillRectangle(new SolidBrush(Color.White), e.CellBounds);
            
            PointF location = new PointF(e.CellBounds.X + e.CellBounds.Width/2, e.CellBounds.Y + e.CellBounds.Height/2);
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // The origin moves to the cell centre and the axes turn 45 degrees counter-clockwise;
            // the label is then drawn along that tilted line, starting half a cell height before
            // the centre.
            e.Graphics.TranslateTransform(location.X, location.Y);
            e.Graphics.RotateTransform(-45); // rotate -> view from top to bottom  ||  read from left to right

            string value = dataGridView1[e.ColumnIndex, 0].Value as string ?? "";
            e.Graphics.FillRectangle(new SolidBrush(Color.White), new Rectangle(-e.CellBounds.Height/2, 0, 100, 20));
            e.Graphics.DrawString(value, SystemFonts.DefaultFont, new SolidBrush(Color.Black), new PointF(-e.CellBounds.Height/2, 0));
            // Resetting the transform keeps the rotation from applying to later drawing on the
            // same Graphics.
            e.Graphics.ResetTransform();
            e.Handled = true;
            Debug.WriteLine("painting. column: " + e.ColumnIndex.ToString());
        }
    }

    /// <summary>
    /// Shows it near to but not overlapping the location
    /// </summary>
    public Point BottomLeftLocation {
        set {
            // The bottom edge lands 28 pixels above the given point: for point (100, 500) and
            // height 84, Y is 500 - 84 + 2 - 30 = 388, so the bottom is at 472.
            Location = new Point(value.X, value.Y - Size.Height + 2 - 30);
        }
    }

    public void SetScrollOffset(int offset) {
        dataGridView1.HorizontalScrollingOffset = offset;
    }

    public void UpdateData(DataGridView source) {

        int nColumns = source.Columns.Count;

        dataGridView1.Columns.Clear();
        dataGridView1.Rows.Clear();

        // Column names are generated and headers are hidden; only the widths and the row's values
        // matter.
        for (int i = 0; i < nColumns; i++)
            dataGridView1.Columns.Add("c" + i.ToString(), "");

        dataGridView1.RowCount = 1;

        for (int i = 0; i < nColumns; i++) {
            DataGridViewColumn column = source.Columns[i];
            // Each cell copies its source column's tooltip text and width, so every label sits
            // over the column it describes.
            dataGridView1[i, 0].Value = column.ToolTipText;
            dataGridView1.Columns[i].Width = column.Width;
        }
    }

    public bool IsMyHandle(IntPtr handle) {
        return handle == this.Handle || dataGridView1.Handle == handle;
    }
}
