/*
 * Main dialog for inserting cross sections at several stations of a road axis. The constructor
 * loads stored settings through m_Default and takes the current axis and surface from
 * m_pComMgr.IQSectMultiInsert. ShowData then fills the combo boxes, the station list and the edit
 * boxes. Stations come one at a time from picks on the axis (Add) or as generated series through
 * CDlg123QS_Multiple. Grid and parallel-line options are edited in CDlg123QS_Grid and
 * CDlg123QS_Paralell and kept in fields. OK pushes all settings and the station list back to
 * IQSectMultiInsert and saves most of them as defaults; the window position is restored on load
 * and saved on closing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELBEBEX
{
	public partial class CDlg123QS_: System.Windows.Forms.Form
    {
		/// <summary>
		/// Key path that m_Default is opened on; the public value names below are its entries for
		/// the grid settings.
		/// </summary>
		public static string C123_QSECT_REG_KEY = @"Software\talnorio\QSect";
		public static  string C123_RN_QSECT_MI_FILL_ROWS_FIRST = "Multi_Insert_Fill_Rows_First";
		public static string C123_RN_QSECT_MI_MAX_ROW_COLUMN = "Multi_Insert_Max_Row_Column";
		public static string C123_RN_QSECT_MI_ROW_DISTANCE = "Multi_Insert_Row_Distance";
		public static string C123_RN_QSECT_MI_COLUMN_DISTANCE = "Multi_Insert_Column_Distance";
        /// <summary>
        /// Help topic number passed to CallHelp by the help button.
        /// </summary>
        private const short C123HELP_QSECT_DRAW_SURFACE = 100;
        private ComManager m_pComMgr;
        private C123Defaults m_Default;
        private bool m_bFillRowsFirst;
        private short m_iMaxRowsCols;
        private double m_dRowDistance;
        private double m_dColumnDistance;
        /// <summary>
        /// Parallel-line settings for surfaces 0 and 1. They are loaded from defaults, changed only
        /// through CDlg123QS_Paralell, and sent to IQSectMultiInsert on OK.
        /// </summary>
        private bool m_bDrawParalell0;
        private double m_dParaDist0;
        private string m_sBorderlineCodePara0;
        private bool m_bDrawParalell1;
        private double m_dParaDist1;
        private string m_sBorderlineCodePara1;
        /// <summary>
        /// List item whose station and description fill the two edit boxes. Its edits are written
        /// back when the selection changes, on OK and before a series is added; null when there is
        /// not exactly one selection.
        /// </summary>
        private ListViewItem m_pLastSelection;

        /// <summary>
        /// Window position values, stored through m_pComMgr.Defaults rather than m_Default.
        /// </summary>
        private const string QS_MULTI_INSERT_FORM_POS_X =  "QSectMultiInsertPosX";
        private const string QS_MULTI_INSERT_FORM_POS_Y = "QSectMultiInsertPosY";

        private const short C123HELP_QS_MULTI_INSERT = 97;

        /// <summary>
        /// Value names read and written through m_Default.
        /// </summary>
        private const string C123_RN_QSECT_MI_LEFT_WIDTH = "Multi_Insert_Left_Width";
        private const string C123_RN_QSECT_MI_RIGHT_WIDTH = "Multi_Insert_Right_Width";
        private const string C123_RN_QSECT_MI_SURFACE_0_BL_CODE = "Multi_Insert_Surface0_Borderline_Code";
        private const string C123_RN_QSECT_MI_SURFACE_0_PARA_DRAW = "Multi_Insert_Surface0_Paralell_Draw";
        private const string C123_RN_QSECT_MI_SURFACE_0_PARA_DISTANCE = "Multi_Insert_Surface0_Paralell_Distance";
        private const string C123_RN_QSECT_MI_SURFACE_0_PARA_BL_CODE = "Multi_Insert_Surface0_Paralell_Borderline_Code";
        private const string C123_RN_QSECT_MI_USE_SURFACE1 = "Multi_Insert_Use_Surface1";
        private const string C123_RN_QSECT_MI_SURFACE_1_BL_CODE = "Multi_Insert_Surface1_Borderline_Code";
        private const string C123_RN_QSECT_MI_SURFACE_1_PARA_DRAW = "Multi_Insert_Surface1_Paralell_Draw";
        private const string C123_RN_QSECT_MI_SURFACE_1_PARA_DISTANCE = "Multi_Insert_Surface1_Paralell_Distance";
        private const string C123_RN_QSECT_MI_SURFACE_1_PARA_BL_CODE = "Multi_Insert_Surface1_Paralell_Borderline_Code";
        private const string C123_RN_QSECT_MI_INTERVALL = "Multi_Insert_Intervall";
        private const string C123_RN_QSECT_MI_START_INDEX = "Multi_Insert_Start_Index";
        private const string C123_RN_QSECT_MI_PREFIX = "Multi_Insert_Prefix";
        private const string C123_RN_QSECT_MI_SUFFIX = "Multi_Insert_Suffix";

        private ToolTip ToolTip;
        private Button btnSurface1Paralell;
        private Button btnPickSurface1;
        private Button btnSurface0Paralell;
        private Button btnPickSurface0;
        private Button btnPickAxis;
        private Button btnRemove;
        private Button btnAdd;
        internal TextBox txtSurface1REBCode;
        internal Label lblSurface1REBCode;
        private Button btnRowCols;
        private Button btnMultiAdd;
        internal TextBox txtQSectDescription;
        internal Label lblQSectDescription;
        internal TextBox txtQSectStation;
        internal Label lblQSectStation;
        internal TextBox txtSurface0REBCode;
        internal Label lblSurface0REBCode;
        internal TextBox txtLeftWidth;
        internal Label lblLeftWidth;
        internal TextBox txtRightWidth;
        internal Label lblRightWidth;
        private ListView lstQSects;
        internal Button btnHelp;
        internal Button btnCancel;
        internal Button btnOk;
        internal Label lblSurface1;
        private CUsrComboBox cmbSurface1;
        internal Label lblSurface0;
        private CUsrComboBox cmbSurface0;
        internal Label lblAxis;
        private CUsrComboBox cmbAxis;
        private ColumnHeader hdrStation;
        private ColumnHeader hdrDescription;
        private ImageList imgLstRowCols;
        private ImageList imgLstParalells;
        private System.ComponentModel.IContainer components;

        public CDlg123QS_(ComManager pComMgr)
        {
            InitializeComponent();

            m_pComMgr = pComMgr;
            m_Default = new C123Defaults();
            // The key must be set before the reads below, which all go through it.
            m_Default.Key = C123_QSECT_REG_KEY;

            // Loaded before ShowData, because ShowData reads the fill-order and parallel flags to
            // choose button images.
            m_bFillRowsFirst = m_Default.Boolean(C123_RN_QSECT_MI_FILL_ROWS_FIRST);
            m_iMaxRowsCols = (short)m_Default.Int(C123_RN_QSECT_MI_MAX_ROW_COLUMN);
            m_dRowDistance = m_Default.Double(C123_RN_QSECT_MI_ROW_DISTANCE);
            m_dColumnDistance = m_Default.Double(C123_RN_QSECT_MI_COLUMN_DISTANCE);
            m_bDrawParalell0 = m_Default.Boolean(C123_RN_QSECT_MI_SURFACE_0_PARA_DRAW);
            m_dParaDist0 = m_Default.Double(C123_RN_QSECT_MI_SURFACE_0_PARA_DISTANCE);
            m_sBorderlineCodePara0 = m_Default.String(C123_RN_QSECT_MI_SURFACE_0_PARA_BL_CODE);
            m_bDrawParalell1 = m_Default.Boolean(C123_RN_QSECT_MI_SURFACE_1_PARA_DRAW);
            m_dParaDist1 = m_Default.Double(C123_RN_QSECT_MI_SURFACE_1_PARA_DISTANCE);
            m_sBorderlineCodePara1 = m_Default.String(C123_RN_QSECT_MI_SURFACE_1_PARA_BL_CODE);
            m_pLastSelection = null;
            // The application's current axis and surface preselect the combo boxes.
            int iCurrAxisIndex = m_pComMgr.IQSectMultiInsert.AxisIndex;
            int iCurrSurfaceIndex = m_pComMgr.IQSectMultiInsert.Surface0Index;
            ShowData(iCurrAxisIndex, iCurrSurfaceIndex);
        }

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

        private void ShowData(int iCurrAxisIndex, int iCurrSurfaceIndex)
        {
            cmbAxis.Items.Clear();
            cmbSurface0.Items.Clear();
            cmbSurface1.Items.Clear();
            CRoadAxis pAxis;
            // Position 0 is selected when the current index is not among the listed ones.
            int iSelIndexAxis = 0;
            int iSelIndexSurface = 0;
            //Read existing axis indices and center line names
            ArrayList v = m_pComMgr.AxisIndices;
            for (int i = 0; i < v.Count; i++)
            {
                int iIndex = (int)v[i];
                pAxis = m_pComMgr.SetActiveAxis((short)iIndex); //Activate axis to get name from daddy CAD
                C123ViewComboBoxItem pItem = new C123ViewComboBoxItem();
                pItem.Index = iIndex;
                pItem.Description = pAxis.Description;
                // Items.Add returns the entry's position; SelectedIndex uses that position, not
                // the application index.
                int ip = cmbAxis.Items.Add(pItem);
                if (iIndex == iCurrAxisIndex) iSelIndexAxis = ip;
            }
            cmbAxis.SelectedIndex = iSelIndexAxis;
            //Now read the surface names
            cmbSurface1.Items.Add("<kein>");
            ArrayList vSurfaces = m_pComMgr.SurfaceIndices;
            for (int i = 0; i < vSurfaces.Count; i++)
            {
                int iIndex = (int)vSurfaces[i];
                C123ViewComboBoxItem pItem = new C123ViewComboBoxItem();
                pItem.Index = iIndex;
                // Labels count from 1: application index 0 shows as "DGM 1", index 2 as "DGM 3".
                pItem.Description = "DGM " + System.Convert.ToString(iIndex + 1);
                int ip = cmbSurface0.Items.Add(pItem);
                cmbSurface1.Items.Add(pItem);
                // ip is the position in cmbSurface0 only, so it is applied to that box alone.
                if (iIndex == iCurrSurfaceIndex) iSelIndexSurface = ip;
            }
            cmbSurface0.SelectedIndex = iSelIndexSurface;
            // The second surface always starts at "<kein>", whatever was used before.
            cmbSurface1.SelectedIndex = 0;
            // For the parallel buttons, image 0 means parallels are drawn and 1 means not.
            btnSurface0Paralell.ImageIndex = m_bDrawParalell0 ? 0 : 1;
            btnSurface1Paralell.ImageIndex = m_bDrawParalell1 ? 0 : 1;

            int iCount = m_pComMgr.IQSectMultiInsert.GetQSectInsertCount();
            for (int i = 0; i < iCount; i++)
            {
                double dStation;
                string sDescription;
                m_pComMgr.IQSectMultiInsert.GetQSect(i, out dStation, out sDescription);
                ListViewItem item = new ListViewItem();
                item.Text = dStation.ToString(ComManager.StationMask);
                item.SubItems.Add(sDescription);
                lstQSects.Items.Add(item);
            }
            // The application hands over the entry of the current position first; it is dropped
            // here, and OK writes the whole list back.
            if (lstQSects.Items.Count > 0)
                lstQSects.Items.Remove(lstQSects.Items[0]);

            // Border line codes and widths start from the values saved by the last OK.
            txtSurface0REBCode.Text = m_Default.String(C123_RN_QSECT_MI_SURFACE_0_BL_CODE);
            txtSurface1REBCode.Text = m_Default.String(C123_RN_QSECT_MI_SURFACE_1_BL_CODE);
            txtLeftWidth.Text = m_Default.Double(C123_RN_QSECT_MI_LEFT_WIDTH).ToString(ComManager.DistanceMask);
            txtRightWidth.Text = m_Default.Double(C123_RN_QSECT_MI_RIGHT_WIDTH).ToString(ComManager.DistanceMask);
            txtQSectStation.Text = "";
            txtQSectDescription.Text = "";
            // For the grid button, image 1 means rows-first, the opposite of the parallel buttons'
            // convention.
            btnRowCols.ImageIndex = m_bFillRowsFirst ? 1 : 0;
        }

        /// <summary>
        /// Writes the edit boxes into m_pLastSelection: the station text is parsed and reformatted
        /// with StationMask. A description subitem is added when the item has only its station
        /// text.
        /// </summary>
        private void StoreLastSelection()
        {
            if (m_pLastSelection != null)
            {
                double dStation = System.Convert.ToDouble(txtQSectStation.Text);
                m_pLastSelection.Text = dStation.ToString(ComManager.StationMask);
                if (m_pLastSelection.SubItems.Count > 1)
                {
                    m_pLastSelection.SubItems[1].Text = txtQSectDescription.Text;
                }
                else
                {
                    m_pLastSelection.SubItems.Add(txtQSectDescription.Text);
                }
            }
        }

        private void StoreLocation()
        {
            m_pComMgr.Defaults.SetInteger(QS_MULTI_INSERT_FORM_POS_X, DesktopLocation.X);
            m_pComMgr.Defaults.SetInteger(QS_MULTI_INSERT_FORM_POS_Y, DesktopLocation.Y);
        }

        /// <summary>
        /// Called on Load; moves the form to the position saved by StoreLocation.
        /// </summary>
        private void RestoreLocation()
        {
            int iX = m_pComMgr.Defaults.Int(QS_MULTI_INSERT_FORM_POS_X);
            int iY = m_pComMgr.Defaults.Int(QS_MULTI_INSERT_FORM_POS_Y);
            SetDesktopLocation(iX, iY);
        }

        private void btnOk_Click(object sender, System.EventArgs e)
		{
            // With an empty list, only a message is shown and the dialog stays open.
            if (lstQSects.Items.Count == 0)
            {
                MessageBox.Show("Bitte wählen Sie zumindest eine Station, an der ein Querprofil gezeichnet werden soll.");
            }
            else
            {
                // Runs first, so text still being edited in the boxes reaches the list before the
                // list is written out.
                StoreLastSelection();
                object pSelection = cmbAxis.SelectedItem;
                // The casts expect cmbAxis and cmbSurface0 to hold a selected
                // C123ViewComboBoxItem.
                C123ViewComboBoxItem pItem = (C123ViewComboBoxItem)pSelection;
                m_pComMgr.IQSectMultiInsert.AxisIndex = pItem.Index;
                pItem = (C123ViewComboBoxItem)cmbSurface0.SelectedItem;
                m_pComMgr.IQSectMultiInsert.Surface0Index = pItem.Index;
                m_pComMgr.IQSectMultiInsert.Surface0BorderlineCode = txtSurface0REBCode.Text;
                m_Default.SetString(C123_RN_QSECT_MI_SURFACE_0_BL_CODE, txtSurface0REBCode.Text);
                // IQSectMultiInsert takes flags as short 1 or 0.
                m_pComMgr.IQSectMultiInsert.Surface0Paralell = (short)(m_bDrawParalell0 ? 1 : 0);
                // Distance and code are sent only when parallels are drawn; otherwise
                // IQSectMultiInsert keeps whatever it held.
                if (m_bDrawParalell0)
                {
                    m_pComMgr.IQSectMultiInsert.Surface0ParalellDistance = m_dParaDist0;
                    m_pComMgr.IQSectMultiInsert.Surface0ParalellBorderlineCode = m_sBorderlineCodePara0;
                }

                // Position 0 is "<kein>", so any higher position is a real surface.
                if (cmbSurface1.SelectedIndex > 0)
                {
                    pItem = (C123ViewComboBoxItem)cmbSurface1.SelectedItem;
                    m_pComMgr.IQSectMultiInsert.Surface1Index = pItem.Index;
                    m_pComMgr.IQSectMultiInsert.Surface1BorderlineCode = txtSurface1REBCode.Text;
                    m_Default.SetString(C123_RN_QSECT_MI_SURFACE_1_BL_CODE, txtSurface1REBCode.Text);
                    m_pComMgr.IQSectMultiInsert.UseSurface1 = 1;
                    m_pComMgr.IQSectMultiInsert.Surface1Paralell = (short)(m_bDrawParalell1 ? 1 : 0);
                    if (m_bDrawParalell1)
                    {
                        m_pComMgr.IQSectMultiInsert.Surface1ParalellDistance = m_dParaDist1;
                        m_pComMgr.IQSectMultiInsert.Surface1ParalellBorderlineCode = m_sBorderlineCodePara1;
                    }
                }
                else
                {
                    m_pComMgr.IQSectMultiInsert.UseSurface1 = 0;
                }

                // A width that is not a number throws here, after the axis and surface settings
                // above have already been sent.
                double dWidth = System.Convert.ToDouble(txtLeftWidth.Text);
                m_pComMgr.IQSectMultiInsert.LeftWidth = dWidth;
                m_Default.SetDouble(C123_RN_QSECT_MI_LEFT_WIDTH, dWidth);
                dWidth = System.Convert.ToDouble(txtRightWidth.Text); 
                m_pComMgr.IQSectMultiInsert.RightWidth = dWidth;
                m_Default.SetDouble(C123_RN_QSECT_MI_RIGHT_WIDTH, dWidth);
                // Grid settings come from the fields set through CDlg123QS_Grid, not from controls
                // on this form.
                m_pComMgr.IQSectMultiInsert.FillRowsFirst = (short)(m_bFillRowsFirst ? 1 : 0);
                m_Default.SetBoolean(C123_RN_QSECT_MI_FILL_ROWS_FIRST, m_bFillRowsFirst);
                m_pComMgr.IQSectMultiInsert.RowColSize = m_iMaxRowsCols;
                m_Default.SetInteger(C123_RN_QSECT_MI_MAX_ROW_COLUMN, m_iMaxRowsCols);
                m_pComMgr.IQSectMultiInsert.RowDistance = m_dRowDistance;
                m_Default.SetDouble(C123_RN_QSECT_MI_ROW_DISTANCE, m_dRowDistance);
                m_pComMgr.IQSectMultiInsert.ColumnDistance = m_dColumnDistance;
                m_Default.SetDouble(C123_RN_QSECT_MI_COLUMN_DISTANCE, m_dColumnDistance);

                // The application's list is cleared and rebuilt in display order, each station
                // parsed back from its item text.
                m_pComMgr.IQSectMultiInsert.ResetQSects();
                foreach (ListViewItem item in lstQSects.Items)
                {
                    double dStation = System.Convert.ToDouble(item.Text);
                    string sDescription = "";
                    if (item.SubItems.Count > 1)
                    {
                        sDescription = item.SubItems[1].Text;
                    }
                    // AddQSect takes the description first and the station second.
                    m_pComMgr.IQSectMultiInsert.AddQSect(item.SubItems[1].Text, dStation);
                }
                DialogResult = DialogResult.OK;
                // Close raises CDlg123QS_Closing, which saves the window position.
                Close();
            }
		}

		/// <summary>
		/// Hands the current grid values to CDlg123QS_Grid. On OK they are read straight back into
		/// the fields, and only the grid button image changes; they reach the defaults store only
		/// on this dialog's OK. Cancel leaves everything unchanged.
		/// </summary>
		private void btnRowCols_Click(object sender, System.EventArgs e)
		{
            CDlg123QS_Grid pDialog = new CDlg123QS_Grid(m_pComMgr, m_bFillRowsFirst, m_iMaxRowsCols, m_dRowDistance, m_dColumnDistance);
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                pDialog.GetData(out m_bFillRowsFirst, out m_iMaxRowsCols, out m_dRowDistance, out m_dColumnDistance);
                btnRowCols.ImageIndex = m_bFillRowsFirst ? 1 : 0;
            }
		}

        private void lstQSects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Commits the edit boxes to the previously selected item, as StoreLastSelection does,
            // before the boxes are reloaded.
            if (m_pLastSelection != null)
            {
                double dStation = System.Convert.ToDouble(txtQSectStation.Text);
                m_pLastSelection.Text = dStation.ToString(ComManager.StationMask);
                if (m_pLastSelection.SubItems.Count > 1)
                {
                    m_pLastSelection.SubItems[1].Text = txtQSectDescription.Text;
                }
                else
                {
                    m_pLastSelection.SubItems.Add(txtQSectDescription.Text);
                }
            }

            ListView.SelectedListViewItemCollection pSelection = lstQSects.SelectedItems;
            // The edit boxes are usable only with exactly one selected item.
            lblQSectStation.Enabled = (pSelection.Count == 1);
            lblQSectDescription.Enabled = (pSelection.Count == 1);
            txtQSectStation.Enabled = (pSelection.Count == 1);
            txtQSectDescription.Enabled = (pSelection.Count == 1);
            // With none or several selected, the boxes are cleared and m_pLastSelection is nulled,
            // so the next change writes nothing back.
            if (pSelection.Count != 1)
            {
                txtQSectStation.Text = "";
                txtQSectDescription.Text = "";
                m_pLastSelection = null;
            }
            else
            {
                m_pLastSelection = pSelection[0];
                txtQSectStation.Text = m_pLastSelection.Text;
                // An item without a description subitem leaves the description box with its
                // previous text.
                if (m_pLastSelection.SubItems.Count > 1)
                {
                    txtQSectDescription.Text = m_pLastSelection.SubItems[1].Text;
                }
            }
        }

        /// <summary>
        /// Picks a station on the axis chosen in cmbAxis. The new item gets an empty description
        /// subitem, so OK's SubItems[1] access finds one. Focus then moves to the description box.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            C123ViewComboBoxItem pItem = (C123ViewComboBoxItem)cmbAxis.SelectedItem;
            CRoadAxis pAxis = m_pComMgr.SetActiveAxis((short)pItem.Index);
            double dStation;
            if (pAxis.PickStation(this, out dStation))
            {
                ListViewItem item = new ListViewItem();
                item.Text = dStation.ToString(ComManager.StationMask);
                item.SubItems.Add("");
                item.Selected = true;
                lstQSects.Items.Add(item);
                txtQSectDescription.Select();
            }
        }

        /// <summary>
        /// Acts only on a single selection. After removal the item that moved into the same index
        /// is selected. With five items, removing index 2 selects the former index 3; removing the
        /// last item leaves nothing selected, since 4 &gt; 4 fails.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection pSelection = lstQSects.SelectedItems;
            if (pSelection.Count != 1) return;
            m_pLastSelection = pSelection[0];
            int iIndex = m_pLastSelection.Index;
            lstQSects.Items.Remove(m_pLastSelection);
            // Nulled before the next item is selected, so that selection change does not write the
            // edit boxes into the removed item.
            m_pLastSelection = null;
            if (lstQSects.Items.Count > iIndex)
            {
                ListViewItem item = lstQSects.Items[iIndex];
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }

        private void btnMultiAdd_Click(object sender, EventArgs e)
        {
            // Pending edits go into the list before new items are appended.
            StoreLastSelection();
            object pSelection = cmbAxis.SelectedItem;
            C123ViewComboBoxItem pItem = (C123ViewComboBoxItem)pSelection;
            CRoadAxis pAxis = m_pComMgr.SetActiveAxis((short)pItem.Index);
            // The assert acts only in debug builds; the null check below also covers release
            // builds.
            System.Diagnostics.Debug.Assert(pAxis != null);
            if (pAxis == null) return;
            // The axis start and end are the proposed range; interval, start index, prefix and
            // suffix come from defaults.
            double dStart = pAxis.StartStation;
            double dEnd = pAxis.EndStation;
            double dIntervall = m_Default.Double(C123_RN_QSECT_MI_INTERVALL);
            int iIndex = m_Default.Int(C123_RN_QSECT_MI_START_INDEX);
            string sPrefix = m_Default.String(C123_RN_QSECT_MI_PREFIX);
            string sSuffix = m_Default.String(C123_RN_QSECT_MI_SUFFIX);
            CDlg123QS_Multiple pDialog = new CDlg123QS_Multiple(this, m_pComMgr, dStart, dEnd, dIntervall, iIndex, sPrefix, sSuffix);
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                pDialog.GetData(out dStart, out dEnd, out dIntervall, out iIndex, out sPrefix, out sSuffix);
                // An end below the start adds nothing, but the settings are still saved below.
                if (dEnd >= dStart)
                {
                    int iCount = 0;
                    // Names count up from the start index. Start 0, end 100, interval 25, index 1,
                    // prefix "P" and empty suffix give stations 0, 25, 50, 75 and 100, named P1 to
                    // P5.
                    for (double dStation = dStart; dStation <= dEnd; dStation += dIntervall)
                    {
                        int iCurrIndex = iIndex + iCount;
                        ListViewItem item = new ListViewItem();
                        item.Text = dStation.ToString(ComManager.StationMask);
                        item.SubItems.Add(sPrefix + iCurrIndex.ToString() + sSuffix);
                        lstQSects.Items.Add(item);
                        iCount++;
                    }
                }
                // Only interval, start index and affixes are saved; start and end come from the
                // axis each time.
                m_Default.SetDouble(C123_RN_QSECT_MI_INTERVALL, dIntervall);
                m_Default.SetInteger(C123_RN_QSECT_MI_START_INDEX, iIndex);
                m_Default.SetString(C123_RN_QSECT_MI_PREFIX, sPrefix);
                m_Default.SetString(C123_RN_QSECT_MI_SUFFIX, sSuffix);
            }
        }

        /// <summary>
        /// Picks an axis in the drawing and selects the combo entry with that application index;
        /// without a match the selection stays unchanged.
        /// </summary>
        private void btnPickAxis_Click(object sender, EventArgs e)
        {
            int iIndex;
            if (m_pComMgr.PickRoadAxis(this, out iIndex))
            {
                foreach (C123ViewComboBoxItem pItem in cmbAxis.Items)
                {
                    if (pItem.Index == iIndex)
                    {
                        cmbAxis.SelectedItem = pItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as for the axis, applied to cmbSurface0.
        /// </summary>
        private void btnPickSurface0_Click(object sender, EventArgs e)
        {
            int iIndex;
            if (m_pComMgr.PickSurface(this, out iIndex))
            {
                foreach (C123ViewComboBoxItem pItem in cmbSurface0.Items)
                {
                    if (pItem.Index == iIndex)
                    {
                        cmbSurface0.SelectedItem = pItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The dialog's result is saved to the defaults at once, even if this dialog is later
        /// cancelled. Distance and code are saved only when parallels are drawn.
        /// </summary>
        private void btnSurface0Paralell_Click(object sender, EventArgs e)
        {
            CDlg123QS_Paralell pDialog = new CDlg123QS_Paralell(m_pComMgr, m_bDrawParalell0, m_dParaDist0, m_sBorderlineCodePara0);
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                pDialog.GetData(out m_bDrawParalell0, out m_dParaDist0, out m_sBorderlineCodePara0);
                m_Default.SetBoolean(C123_RN_QSECT_MI_SURFACE_0_PARA_DRAW, m_bDrawParalell0);
                if (m_bDrawParalell0)
                {
                    m_Default.SetDouble(C123_RN_QSECT_MI_SURFACE_0_PARA_DISTANCE, m_dParaDist0);
                    m_Default.SetString(C123_RN_QSECT_MI_SURFACE_0_PARA_BL_CODE, m_sBorderlineCodePara0);
                }
                btnSurface0Paralell.ImageIndex = m_bDrawParalell0 ? 0 : 1;
            }
        }

        private void btnPickSurface1_Click(object sender, EventArgs e)
        {
            int iIndex;
            if (m_pComMgr.PickSurface(this, out iIndex))
            {
                // cmbSurface1 also holds the "<kein>" string, so only C123ViewComboBoxItem
                // entries are compared.
                foreach (object pEntry in cmbSurface1.Items)
                {
                    if (pEntry is C123ViewComboBoxItem && ((C123ViewComboBoxItem)pEntry).Index == iIndex)
                    {
                        cmbSurface1.SelectedItem = pEntry;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Same as the surface 0 handler, for the second surface's parallel settings.
        /// </summary>
        private void btnSurface1Paralell_Click(object sender, EventArgs e)
        {
            CDlg123QS_Paralell pDialog = new CDlg123QS_Paralell(m_pComMgr, m_bDrawParalell1, m_dParaDist1, m_sBorderlineCodePara1);
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                pDialog.GetData(out m_bDrawParalell1, out m_dParaDist1, out m_sBorderlineCodePara1);
                m_Default.SetBoolean(C123_RN_QSECT_MI_SURFACE_1_PARA_DRAW, m_bDrawParalell1);
                if (m_bDrawParalell1)
                {
                    m_Default.SetDouble(C123_RN_QSECT_MI_SURFACE_1_PARA_DISTANCE, m_dParaDist1);
                    m_Default.SetString(C123_RN_QSECT_MI_SURFACE_1_PARA_BL_CODE, m_sBorderlineCodePara1);
                }
                btnSurface1Paralell.ImageIndex = m_bDrawParalell1 ? 0 : 1;
            }
        }

        private void CDlg123QS_Load(object sender, EventArgs e)
        {
            // Restored on Load, once the form exists.
            RestoreLocation();
        }

        private void CDlg123QS_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saved on every close, whether by OK, Cancel or the window frame.
            StoreLocation();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            m_pComMgr.IApp.CallHelp(C123HELP_QSECT_DRAW_SURFACE);
        }
    }
}
