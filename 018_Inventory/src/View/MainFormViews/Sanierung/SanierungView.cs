/*
 * Lays out the orders tab: a drop-down-only master data box above an order grid that fills the
 * rest and resizes with the control. Its columns and rows are added from outside.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.MainFormViews.Sanierung
{
    /// <summary>
    /// Tab Aufträge: the master data set and its rehabilitation orders, each row with edit, delete
    /// and draw buttons.
    /// </summary>
    public class SanierungView : UserControl, ISanierungView
    {
        public DataGridView DGVOrderList { get; } = new DataGridView();
        /// <summary>
        /// These strings become the Name of the button columns and are compared with the clicked
        /// column's Name, so changing one here changes both sides.
        /// </summary>
        public string EditColumnName => "Edit";
        public string DeleteColumnName => "Delete";
        public string DrawToCadColumnName => "DrawToCad";
        public ComboBox Stammdaten { get; } = new ComboBox { Bounds = new Rectangle(4, 24, 150, 21), DropDownStyle = ComboBoxStyle.DropDownList };

        public SanierungView()
        {
            Size = new Size(880, 443);
            // 50 + 393 = 443, the control's height, so the grid fills everything below the combo
            // box row.
            DGVOrderList.Bounds = new Rectangle(0, 50, 880, 393);
            DGVOrderList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGVOrderList.AllowUserToAddRows = false;
            DGVOrderList.AllowUserToDeleteRows = false;
            // Fill shares the whole grid width among the columns.
            DGVOrderList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Controls.AddRange(new Control[] { new Label { Text = "Stammdaten", AutoSize = true, Location = new Point(4, 5) }, Stammdaten, DGVOrderList });
        }
    }
}
