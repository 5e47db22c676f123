using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.ComboBoxCustom;

/// <summary>
/// A borderless, topmost popup that hosts a grid it does not own and sizes itself around that grid.
/// </summary>
public class PopUpForm: Form {
    private DataGridView dgv;

    public PopUpForm (DataGridView dgv) {
        this.dgv = dgv;
        dgv.Margin = new Padding(0, 0, 1, 1);
        // The grid sits at (1,1) and has a right and bottom margin of 1, so the ControlDark
        // background shows as a one-pixel frame.
        dgv.Location = new Point(1, 1);

        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        
        this.BackColor = SystemColors.ControlDark;
        ShowInTaskbar = false;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Width = dgv.Width;
        AutoSize = true;
        TopMost = true;
        Controls.Add(dgv);
    }
    public void PerformDropDown(Point p, Control c) {
        // Location where the form will be showed
        Location = p;
        // It should consider the needed bounds for data and then deduct the DropDownbutton
        Point formEndPoint = new Point(p.X + dgv.Width, p.Y);
        Screen? scrItem = Screen.FromControl(c);
        Point screenEndPoint = new Point(scrItem.Bounds.Width+scrItem.Bounds.X, scrItem.Bounds.Height+scrItem.Bounds.Y);

        // Moves left by the overflow plus 5 pixels. For example, with a screen right edge of 1920
        // and a form end of 2000, the form moves 85 pixels left.
        if(screenEndPoint.X < formEndPoint.X) { // x does not fit in screen, it is going to overlap it
            // Put it to the left
            Location = new Point(p.X - (formEndPoint.X - screenEndPoint.X)-5, Location.Y);
        }
        /* No support for vertical adjustament */
        Show();
    }

    protected override
    void OnClosing(System.ComponentModel.CancelEventArgs e) {
        this.Controls.Clear(); // So the data grid view is not disposed, it is not owned by the pop up Form
        base.OnClosing(e);
    }

    private void InitializeComponent() {
        this.SuspendLayout();
        this.ClientSize = new System.Drawing.Size(284, 261);
        this.Name = "PopUpForm";
        this.TopMost = true;
        this.ResumeLayout(false);
    }
}
