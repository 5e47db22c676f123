/*
 * Defining DEBUG here keeps this file's Debug.Assert and Debug.WriteLine calls compiled in every
 * build configuration, because those methods are conditional on that symbol. The control lets a
 * user view and edit station/value rows: it shows a titled ListView with four buttons. Selection
 * changes and button clicks are passed on as the control's own events, with the control as sender,
 * so the host does the actual editing. The host fills rows through Items. It brackets bulk changes
 * with BeginUpdate/EndUpdate and calls CheckItemBkColor after adding rows so that new rows match
 * the enabled state. Properties map header texts, widths, the column count and button positions
 * onto the inner controls.
 */
#define DEBUG

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WELBEBEX
{
    [ComVisible(false)]
    public partial class CUsrStationValueList : UserControl
    {
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.ColumnHeader clhStation;
        private System.Windows.Forms.ColumnHeader clhValue;
        internal System.Windows.Forms.Button btnAddVertex;
        internal System.Windows.Forms.Button btnRemoveVertex;
        private System.Windows.Forms.ToolTip ttip;
        internal System.Windows.Forms.Button btnAddPolyline;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuItemSelectAll;
        public System.Windows.Forms.Button btnPickFromDrawing;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// These events are raised with this control as sender and the original EventArgs. A null
        /// check in each handler skips raising when nobody has subscribed.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        public event EventHandler AddButtonClick;
        public event EventHandler RemoveButtonClick;
        public event EventHandler AddPolylineButtonClick;
        public event EventHandler PickFromDwgButtonClick;


        public CUsrStationValueList()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The components container is disposed only on an explicit dispose (disposing true), not
        /// from a finalizer. The base class then handles the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Remove is enabled only when the list has at least two rows and some row is selected, so
        /// it is never offered for a single-row list. Pick is enabled only for exactly one selected
        /// row. Both states are set before the event is raised, so handlers see them already
        /// updated.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRemoveVertex.Enabled = listView.Items.Count > 1 && listView.SelectedItems.Count > 0;
            btnPickFromDrawing.Enabled = listView.SelectedItems.Count == 1;
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }


        private void btnAddVertex_Click(object sender, EventArgs e)
        {
            if (AddButtonClick != null) AddButtonClick(this, e);
        }


        private void btnRemoveVertex_Click(object sender, EventArgs e)
        {
            if (RemoveButtonClick != null) RemoveButtonClick(this, e);
        }


        private void btnAddPolyline_Click(object sender, EventArgs e)
        {
            if (AddPolylineButtonClick != null) AddPolylineButtonClick(this, e);
        }


        private void btnPickFromDrawing_Click(object sender, EventArgs e)
        {
            if (PickFromDwgButtonClick != null) PickFromDwgButtonClick(this, e);
        }



        //
        // Eigenschaften
        //
        #region Eigenschaften
        
        [Category("Appearance")]
        [Description("The title of the List")]
        [DefaultValue("UsrStationValueList")]
        public string Title
        {
            set { lblText.Text = value; }
            get { return lblText.Text; }
        }


        [Category("Appearance")]
        [Description("The number of columns of the List")]
        [DefaultValue("2")]
        public int ColumnCount
        {
            set
            {
                // Columns are removed from the end and blank headers are appended. For example,
                // going from 2 to 3 adds one untitled third column. A value of zero or less
                // removes every column. clhStation and clhValue still refer to their headers after
                // removal.
                while (listView.Columns.Count > value)
                {
                    listView.Columns.RemoveAt(listView.Columns.Count - 1);
                }
                while (listView.Columns.Count < value)
                {
                    ColumnHeader c = new ColumnHeader();
                    listView.Columns.Add(c);
                }
            }
            get { return listView.Columns.Count; }
        }


        [Category("Appearance")]
        [Description("Header text of the first column")]
        [DefaultValue("Station")]
        public string HeaderText0
        {
            set { clhStation.Text = value; }
            get { return clhStation.Text; }
        }


        [Category("Appearance")]
        [Description("Header text of the second column")]
        [DefaultValue("Wert")]
        public string HeaderText1
        {
            set { clhValue.Text = value; }
            get { return clhValue.Text; }
        }


        [Category("Appearance")]
        [Description("Header text of the third column")]
        [DefaultValue("Wert")]
        public string HeaderText2
        {
            set
            {
                // The third column has no field, so it is reached by index. Setting is ignored and
                // getting returns "" until ColumnCount is at least 3, so set ColumnCount first.
                if (listView.Columns.Count < 3) return;
                ColumnHeader c = listView.Columns[2];
                if (c == null) return;
                c.Text = value;
            }
            get
            {
                if (listView.Columns.Count < 3) return "";
                ColumnHeader c = listView.Columns[2];
                if (c == null) return "";
                return c.Text;
            }
        }


        [Category("Appearance")]
        [Description("Width of the first column")]
        [DefaultValue("60")]
        public int ColumnWidth0
        {
            set { clhStation.Width = value; }
            get { return clhStation.Width; }
        }


        [Category("Appearance")]
        [Description("Width of the second column")]
        [DefaultValue("60")]
        public int ColumnWidth1
        {
            set { clhValue.Width = value; }
            get { return clhValue.Width; }
        }


        [Category("Appearance")]
        [Description("Width of the third column")]
        [DefaultValue("60")]
        public int ColumnWidth2
        {
            set 
            {
                if (listView.Columns.Count < 3) return;
                ColumnHeader c = listView.Columns[2];
                if (c == null) return;
                c.Width = value;
            }
            get
            {
                // With fewer than three columns the width reads as 0.
                if (listView.Columns.Count < 3) return 0;
                ColumnHeader c = listView.Columns[2];
                if (c == null) return 0;
                return c.Width;
            }
        }

        [Category("Buttons")]
        [Description("Y-Order of the 'Remove Vertex' button; 0 is at the bottom of the control")]
        [DefaultValue("0")]
        public int YOrderRemoveVertexButton
        {
            // Buttons sit in 30-pixel slots counted up from the bottom, with a 26-pixel offset:
            // top Y = Height - 26 - slot*30. With Height 200 and slot 2, Y is 114, and reading
            // back gives (200-114-26)/30 = 2. Integer division truncates, so a button placed by
            // other means reports the slot rounded toward zero. The position uses the current
            // height, so a later resize does not move the button.
            get { return (Size.Height - btnRemoveVertex.Location.Y - 26) / 30; }
            set
            {
                int iYPos = Size.Height - (26 + value * 30);
                Point p = new Point(btnRemoveVertex.Location.X, iYPos);
                btnRemoveVertex.Location = p;
            }
        }
        

        [Category("Buttons")]
        [Description("Y-Order of the 'Add Vertex' button; 0 is at the bottom of the control")]
        [DefaultValue("1")]
        public int YOrderAddVertexButton
        {
            get { return (Size.Height - btnAddVertex.Location.Y - 26) / 30; }
            set
            {
                int iYPos = Size.Height - (26 + value * 30);
                Point p = new Point(btnAddVertex.Location.X, iYPos);
                btnAddVertex.Location = p;
            }
        }


        [Category("Buttons")]
        [Description("Y-Order of the 'Add Polyline' button; 0 is at the bottom of the control")]
        [DefaultValue("2")]
        public int YOrderAddPolylineButton
        {

            // Same slot arithmetic as the Remove button.
            get { return (Size.Height - btnAddPolyline.Location.Y - 26) / 30; }
            set
            {
                int iYPos = Size.Height - (26 + value * 30);
                Point p = new Point(btnAddPolyline.Location.X, iYPos);
                btnAddPolyline.Location = p;
            }
        }

        
        /// <summary>
        /// Its DefaultValue of 0 equals the Remove button's, so at those values both occupy the
        /// bottom slot.
        /// </summary>
        [Category("Buttons")]
        [Description("Y-Order of the 'Pick From Drawing' button; 0 is at the bottom of the control")]
        [DefaultValue("0")]
        public int YOrderPickFromDwgButton
        {
            get { return (Size.Height - btnPickFromDrawing.Location.Y - 26) / 30; }
            set
            {
                int iYPos = Size.Height - (26 + value * 30);
                Point p = new Point(btnPickFromDrawing.Location.X, iYPos);
                btnPickFromDrawing.Location = p;

            }
        }


        public ListView.ListViewItemCollection Items
        {
            get { return listView.Items; }
        }


        public ListView.SelectedListViewItemCollection SelectedItems
        {
            get { return listView.SelectedItems; }
        }


        public ListViewItem SelectedItem
        {
            get 
            { 
                // Returns null for no selection and also for a multiple selection.
                if(listView.SelectedItems.Count != 1) 
                {
                    return null;
                }
                Debug.Assert(listView.SelectedItems[0] != null);
                return listView.SelectedItems[0];
            }
        }


        public int SelectedIndex
        {
            set 
            { 
                // The selection is cleared first, so -1, an out-of-range index or a failed
                // selection all leave nothing selected. An index outside Items throws in the
                // indexer; the exception is caught and the setter returns silently.
                listView.SelectedItems.Clear();
                if (value == -1) return;

                ListViewItem item;
                try
                {
                    item = listView.Items[value];
                }
                catch
                {
                    return;
                }
                if (item == null) return;
                try
                {
                    item.Selected = true;
                }
                catch (Exception e)
                {
                    // A failure while selecting is only written to debug output.
                    Debug.WriteLine(e.ToString());
                }
            }
            get 
            {
                // Returns -1 unless exactly one row is selected. Otherwise it returns that row's
                // position in Items.
                if (listView.SelectedItems.Count != 1) return -1;
                return listView.SelectedIndices[0];
            }
        }


        [Category("Buttons")]
        [Description("The 'Add Vertex' button")]
        public System.Windows.Forms.Button AddVertexButton
        {
            // Assigning replaces only the reference held here. The selection handler and the
            // YOrder properties act on whatever this field holds.
            set { btnAddVertex = value; }
            get { return btnAddVertex; }
        }


        [Category("Buttons")]
        [Description("The 'Remove Vertex' button")]
        public System.Windows.Forms.Button RemoveVertexButton
        {
            set { btnRemoveVertex = value; }
            get { return btnRemoveVertex; }
        }


        [Category("Buttons")]
        [Description("The 'Pick Vertex from Drawing' button")]
        public System.Windows.Forms.Button PickVertexFromDwgButton
        {
            set { btnPickFromDrawing = value; }
            get { return btnPickFromDrawing; }
        }


        [Category("Buttons")]
        [Description("The 'Add Polyline from Drawing' button")]
        public System.Windows.Forms.Button AddPolylineButton
        {
            set { btnAddPolyline = value; }
            get { return btnAddPolyline; }
        }


        /// <summary>
        /// `new` hides Control.Enabled, so the row recoloring runs only when set through a
        /// CUsrStationValueList reference. Setting it through a Control reference changes the state
        /// without recoloring.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                CheckItemBkColor();
            }
        }

        #endregion


        //
        // Operationen
        //

        public void BeginUpdate()
        {
            // Calls should be paired so that drawing resumes after EndUpdate.
            listView.BeginUpdate();
        }


        public void EndUpdate()
        {
            listView.EndUpdate();
        }


        public void CheckItemBkColor()
        {
            // Enabled resolves to base.Enabled here. Rows get the window color when enabled and
            // the control color when disabled. Only existing rows are changed.
            Color bkColor = Enabled ? SystemColors.Window : SystemColors.Control;
            for (int i = 0; i < listView.Items.Count; i++)
            {
                listView.Items[i].BackColor = bkColor;
            }
        }


        private void mnuItemSelectAll_Click(object sender, EventArgs e)
        {
            // Selects every row one by one; the menu item does not check whether the list is
            // empty.
            foreach (ListViewItem item in listView.Items)
            {
                item.Selected = true;
            }
        }


    }
}
