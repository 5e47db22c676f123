/*
 * Owner-drawn combo box control whose drop-down list is a borderless DataGridView shown in a
 * PopUpForm beneath it. DataSource copies the first two columns of a DataTable into the grid and
 * sizes the grid to fit the widest row: the first column holds the value and the second a lighter
 * description. A mouse press on the control toggles the pop-up. Clicking a row stores that row's
 * first cell in Value, raises ValueChanged, and moves focus off the grid, so its LostFocus handler
 * closes the pop-up and raises DropDownClosed. The same grid instance is reused for every pop-up.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Inventory.View.ComboBoxCustom;

/// <summary>
/// Simulates combobox using a datagridview
/// Select only when you click on a cell(row)
/// </summary>
public class DataGridViewComboBoxCustom : UserControl {
    
    /// <summary>
    /// Set exactly while the drop-down is shown; a new PopUpForm is created each time the list
    /// opens.
    /// </summary>
    private PopUpForm? form;
    /// <summary>
    /// Created once in the constructor and handed to every pop-up; PopUpForm removes it from its
    /// controls on closing, so the grid outlives each pop-up.
    /// </summary>
    private DataGridView dataGridView;

   
    // PROPERTY and custom events
    private string __Value;
    /// <summary>
    /// Selected value
    /// </summary>
    public string Value { 
        get {
            // The constructor assigns an empty string, so this is non-null unless null is assigned
            // later.
            return __Value!;
        }
        set {
            __Value = value;
        }
    }

    /// <summary>
    /// When the user clicks on a row 
    /// </summary>
    public event EventHandler? ValueChanged;
    protected virtual void OnValueChanged(EventArgs e){
        ValueChanged?.Invoke(this, e);
    }
            

    /// <summary>
    /// When the DropDown is performed and it is closed
    /// </summary>
    public event EventHandler? DropDownClosed;
    private void OnDropDownClosed(EventArgs e){
        DropDownClosed?.Invoke(this, e);
    }


    /// <summary>
    /// Highlights the first row whose first cell equals Value, so reopening the list shows the
    /// current choice; an empty Value or an empty grid leaves the current cell unchanged.
    /// </summary>
    private void selectItemIfExists() {
        if (string.IsNullOrEmpty(Value) || dataGridView == null || dataGridView.Rows.Count == 0)
            return;

        foreach(DataGridViewRow row in dataGridView.Rows)
            if((string) row.Cells[0].Value == Value) {
                dataGridView.CurrentCell = row.Cells[0];
                break;
            }
    }

    /// <summary>
    /// The item list.
    /// </summary>
    private DataTable __DataSource;
    /// <summary>
    /// The item list.
    /// </summary>
    public DataTable DataSource {
        get {
            return __DataSource;
        }

        set {
            // The table is stored before the grid is refilled; a null table throws at
            // value.Columns below.
            __DataSource = value;

            // ADD ROWS
            dataGridView.Rows.Clear();
            int columnsCount = value.Columns.Count;
            foreach(DataRow row in value.Rows) {
                // Cells that are not strings become null through the as cast; with a single column
                // the description cell is empty.
                string column1_Value = row[0] as string;
                string column2_Value = columnsCount>1? row[1] as string: "";

                dataGridView.Rows.Add(column1_Value, column2_Value);
            }

            // CALCULATE BEST WIDTH
            int bestWidth = 0;
            // Widths are measured with the grid's own cell font, so the pop-up fits the text as it
            // is painted.
            using (Graphics graphics = dataGridView.CreateGraphics()) {
                foreach (DataGridViewRow row in dataGridView.Rows){
                    double width = 0;
                    SizeF size;
                    

                    size = graphics.MeasureString((string) row.Cells[0].Value, dataGridView.DefaultCellStyle.Font);
                    width += size.Width;
                    if(columnsCount>1) {
                        size = graphics.MeasureString((string) row.Cells[1].Value, dataGridView.DefaultCellStyle.Font);
                        width += size.Width;
                    }

                    // A row's width is the sum of both cells: 60.4 and 39.8 give 100.2, truncated
                    // to 100, and if that is the widest row the grid becomes 105 pixels wide.
                    int widthInt = (int) width;
                    if (widthInt > bestWidth) bestWidth = widthInt;
                }
            }
            dataGridView.Width = bestWidth + 5;
            
            // One template height per row, with no empty space: five rows at 16 pixels give an
            // 80-pixel-high grid.
            dataGridView.Height = dataGridView.Rows.Count * dataGridView.RowTemplate.Height;
        }
    }

    /// <summary>
    /// Wether the mouse is in the combobox part of the control
    /// (not the popped dropped shown if bring there
    /// </summary>
    public bool IsMouseInComboBox { get; private set; }

    /// <summary>
    /// To know if the popup is showed
    /// </summary>
    public bool IsDropDownActive {
        get {
            return form != null;
        }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DataGridViewComboBoxCustom() {
        MinimumSize = new Size(20, 15);
        Value = "";
        this.IsMouseInComboBox = false;
        this.initializeDataGridView();
        // Whether the pointer is over the control decides if LostFocus closes the pop-up; a click
        // on the control itself is left to OnMouseDown, which toggles the list instead of closing
        // and reopening it.
        this.MouseEnter += (e1, e2) => IsMouseInComboBox = true;
        this.MouseLeave += (e1, e2) => IsMouseInComboBox = false;
        // Repainting on resize keeps the text centred and the arrow at the right edge.
        this.Resize += (e1, e2) => Refresh();
    }
    
    private void initializeDataGridView(){
        this.dataGridView =
            new DataGridView{
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToOrderColumns = false,
                AllowUserToResizeColumns = false,
                AllowUserToResizeRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RowHeadersVisible = false,
                ColumnHeadersVisible = false,
                BorderStyle = BorderStyle.None,
                CellBorderStyle = DataGridViewCellBorderStyle.None,
                BackgroundColor = System.Drawing.Color.Red,
            };

        // The first column is sized to its content, and the second fills the remaining width.
        dataGridView.Columns.Add( new DataGridViewTextBoxColumn {
            Name = "C1",
            AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
            Width = 50,
            ToolTipText = null,
        });

        dataGridView.Columns.Add( new DataGridViewTextBoxColumn {
            Name = "C2",
            AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
            ToolTipText = null,
        });

        dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
       
        // Moving the current cell under the pointer makes the full-row selection follow the mouse,
        // and the painting code shows that row as highlighted.
        dataGridView.CellMouseEnter += (e1, e2) => 
        {
            dataGridView.CurrentCell = dataGridView[e2.ColumnIndex, e2.RowIndex];
        };
        dataGridView.RowTemplate.Height = 16;
        dataGridView.DefaultCellStyle.Font = new Font(DefaultFont.FontFamily, 13, GraphicsUnit.Pixel);
        // Until a DataSource is set, the grid holds ten empty rows of 16 pixels, 160 in all.
        dataGridView.Height = 10 * dataGridView.RowTemplate.Height;
        dataGridView.RowCount = 10;
        
        dataGridView.CellClick += (e1, e2) => {
                // Only column 0, the value, is stored; the description in column 1 is not.
                string rowSelected = (string)dataGridView[0,e2.RowIndex].Value;
                Value = rowSelected;
                this.OnValueChanged(new EventArgs());
                // Focusing the pop-up form takes focus from the grid; its LostFocus handler then
                // closes the drop-down, since the pointer is over the list and not the control.
                dataGridView.Parent!.Focus(); // to fire th leave focus event and close the dropdown
                this.Refresh();
            };
        
      
        /// Close dropdown
        dataGridView.LostFocus += (e1, e2) => 
            { 
                if (IsDropDownActive && !IsMouseInComboBox) {
                    closeDropDown(DateTime.Now.Second.ToString() + " Form closed by lost focus");
                }
            };

        dataGridView.CellPainting += dataGridView_CellPainting;
    }

    private void dataGridView_CellPainting(Object? sender, DataGridViewCellPaintingEventArgs e) {
        if(DataSource != null) {
            TextRenderingHint hint = e.Graphics.TextRenderingHint;
            // Text comes from the DataTable rather than the cell; grid row indexes match table
            // rows because the setter adds one grid row per DataRow, and columns beyond the
            // table's get an empty string.
            string data = e.ColumnIndex < DataSource.Columns.Count? DataSource.Rows[e.RowIndex][e.ColumnIndex] as string: "";

            PointF location = new PointF(e.CellBounds.X, e.CellBounds.Y);
            Font font = dataGridView.DefaultCellStyle.Font;

            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // A row counts as selected when it holds the current cell, which hovering and
            // selectItemIfExists move.
            bool isSelected = dataGridView.CurrentCell.RowIndex == e.RowIndex;

            // The value cell gets the selection background with white text when selected; the
            // description cell keeps the normal background and switches from light gray to black.
            if(e.ColumnIndex == 0) {
                e.PaintBackground(e.CellBounds, true);
                Color dataColor = isSelected ? Color.White : Color.Black;
                e.Graphics.DrawString(data, font, new SolidBrush(dataColor), location);
            } else {
                e.PaintBackground(e.CellBounds, false);
                Color desciptionColor = isSelected ? Color.Black : Color.LightGray;
                e.Graphics.DrawString(data, font, new SolidBrush(desciptionColor), location);
            }
                        
            // Restoring the previous hint leaves the Graphics as it was for any later drawing.
            e.Graphics.TextRenderingHint = hint;
        } else e.PaintBackground(e.CellBounds, true);
        // Marking the event handled suppresses default cell painting, so without a DataSource the
        // cells show only their background.
        e.Handled = true;
    }

    public void toggleDropDown() {
        if(IsDropDownActive){
            closeDropDown(DateTime.Now.Second.ToString() + " Form closed by combobox click");
        } else {
            form = new PopUpForm(dataGridView);
            Debug.WriteLine(DateTime.Now.Second.ToString() + " Form created");

            // The list is at least the control's width minus 3 pixels: a 120-pixel control widens
            // a 105-pixel grid to 117.
            if(dataGridView.Width < Width - 3) dataGridView.Width = Width - 3;

            selectItemIfExists();
            // One pixel in and one pixel above the bottom edge puts the pop-up just under the
            // control; PopUpForm shifts it left if it would run past the screen's right edge.
            form.PerformDropDown(PointToScreen(new Point(1, Height - 1)), this);
        }
        // Repainting lets OnPaint draw the button pressed or released to match IsDropDownActive.
        this.Refresh();
    }

    protected override
    void OnMouseDown(MouseEventArgs e) {
        base.OnMouseDown(e);
        // Every press toggles the list, so a second press closes an open list.
        toggleDropDown();
    }

    private
    void closeDropDown(string logMessage="") {
        Debug.WriteLine(logMessage);
        // Callers check IsDropDownActive first, since form must be set here.
        form!.Close();
        form = null;
        // The field is cleared before DropDownClosed is raised, so handlers already see
        // IsDropDownActive as false.
        this.OnDropDownClosed(new EventArgs());
        this.Refresh();
    }


    /// <summary>
    /// Draws the same closed-combo look as OnPaint into the clip rectangle of any PaintEventArgs,
    /// always unpressed, with text and font supplied by the caller.
    /// </summary>
    public static
    void Paint(PaintEventArgs e, string value, Font font){
        Rectangle rect = e.ClipRectangle;
        ComboBoxState stateButton = ComboBoxState.Normal;
        PushButtonState stateRec = PushButtonState.Normal;

        ButtonRenderer.DrawButton(e.Graphics, rect, stateRec);

        // The arrow button occupies a strip as wide as a vertical scroll bar at the right edge,
        // inset one pixel at top and bottom.
        Rectangle scrollRect = new Rectangle(
            rect.X + rect.Width - SystemInformation.VerticalScrollBarWidth,
            rect.Y + 1,
            SystemInformation.VerticalScrollBarWidth,
            rect.Height - 2);
        // Without visual styles (e.g. under Mono) the classic combo button is drawn instead.
        if (ComboBoxRenderer.IsSupported)
            ComboBoxRenderer.DrawDropDownButton(e.Graphics, scrollRect, stateButton);
        else
            ControlPaint.DrawComboButton(e.Graphics, scrollRect, ButtonState.Normal);
        
        if(!string.IsNullOrEmpty(value)){
            TextRenderingHint hint = e.Graphics.TextRenderingHint;

            // The text is centred in the area to the left of the arrow strip.
            Rectangle rectDropdown = new Rectangle(
                rect.X, 
                rect.Y,
                rect.Width - SystemInformation.VerticalScrollBarWidth,
                rect.Height);

            System.Drawing.StringFormat format = new(StringFormat.GenericDefault) {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.DrawString(value, font, new SolidBrush(Color.Black), rectDropdown, format);
            e.Graphics.TextRenderingHint = hint;
        }
    }


    protected override
    void OnPaint(PaintEventArgs e) {
     
        Rectangle rect = new Rectangle(0, 0, Width, Height);
        // The button and arrow are drawn pressed while the pop-up is open.
        ComboBoxState stateButton = IsDropDownActive? ComboBoxState.Pressed : ComboBoxState.Normal;
        PushButtonState stateRec = IsDropDownActive? PushButtonState.Pressed : PushButtonState.Normal;

        ButtonRenderer.DrawButton(e.Graphics, rect, stateRec);

        Rectangle scrollRect = new Rectangle(
            rect.Width - SystemInformation.VerticalScrollBarWidth,
            1,
            SystemInformation.VerticalScrollBarWidth,
            rect.Height - 2);
        // Without visual styles (e.g. under Mono) the classic combo button is drawn instead.
        if (ComboBoxRenderer.IsSupported)
            ComboBoxRenderer.DrawDropDownButton(e.Graphics, scrollRect, stateButton);
        else
            ControlPaint.DrawComboButton(e.Graphics, scrollRect, ButtonState.Normal);
        
        if(!string.IsNullOrEmpty(Value)){
            TextRenderingHint hint = e.Graphics.TextRenderingHint;

            Rectangle rectDropdown = new Rectangle(
                rect.X, 
                rect.Y,
                rect.Width - SystemInformation.VerticalScrollBarWidth,
                rect.Height);

            System.Drawing.StringFormat format = new(StringFormat.GenericDefault) {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // The closed control draws Value in the grid's Font, centred left of the arrow.
            e.Graphics.DrawString(Value, this.dataGridView.Font, new SolidBrush(Color.Black), rectDropdown, format);
            e.Graphics.TextRenderingHint = hint;
        }
    }
}
