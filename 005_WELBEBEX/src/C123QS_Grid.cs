/*
 * Defines a modal dialog that edits the grid layout for inserting several cross sections: fill
 * order, maximum count per row or column, and row and column spacing. The constructor copies the
 * caller's four values into fields and shows them. ShowModeFillRowsFirst and
 * ShowModeFillColumnsFirst switch between the two check boxes and relabel the count field. OK
 * parses the text boxes back into the fields, and the caller reads them with GetData after
 * ShowDialog returns OK. Also holds C123ViewComboBoxItem, a combo box entry that pairs a display
 * text with an index.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WELBEBEX
{
    /// <summary>
    /// Combo box entry that shows its description while carrying a separate numeric index, so a
    /// selected entry maps back to an application index whatever its position in the list.
    /// </summary>
    internal class C123ViewComboBoxItem
    {
        /// <summary>
        /// A combo box displays what ToString returns, so the entry shows its description; this is
        /// null until Description has been set.
        /// </summary>
        public override string ToString()
        {
            return m_cDescription;
        }

        /// <summary>
        /// Write-only; the text is read back only through ToString.
        /// </summary>
        public string Description
        {
            set { m_cDescription = value; }
        }

        public C123ViewComboBoxItem()
		{
		}

        public int Index
        {
            get { return m_iIndex; }
            set { m_iIndex = value; }
        }

        private string m_cDescription;
        private int m_iIndex;
    }

    public partial class CDlg123QS_Grid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Help topic number passed to CallHelp by the help button.
        /// </summary>
        private const short C123HELP_QSECT_DRAW_SURFACE = 76;

        /// <summary>
        /// True while a mode switch is running, so a click handler entered during it returns at
        /// once.
        /// </summary>
        private bool m_bIsUpdating;
        /// <summary>
        /// Working copies of the grid settings: filled by the constructor, overwritten only by a
        /// successful OK, and read out by GetData.
        /// </summary>
        private bool m_bFillRowsFirst;
        private short m_iMaxRowsCols;
        private double m_dRowDistance;
        private double m_dColumnDistance;
        private ComManager m_pComMgr;

        private ToolTip ToolTip;
        internal Button btnHelp;
        internal Button btnCancel;
        internal Button btnOk;
        private CheckBox chkFillRowsFirst;
        private CheckBox chkFillColumnsFirst;
        internal Label lblMaxRowsCols;
        internal TextBox txtRowDistance;
        internal Label lblRowDistance;
        internal TextBox txtColDistance;
        internal Label lblColDistance;
        internal TextBox txtMaxRowsCols;
        private System.ComponentModel.IContainer components;

        public CDlg123QS_Grid(ComManager pComMgr, bool bFillRowsFirst, short iMaxRowCols, double dRowDistance, double dColumnDistance)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            m_pComMgr = pComMgr;
            m_bFillRowsFirst = bFillRowsFirst;
            m_iMaxRowsCols = iMaxRowCols;
            m_dRowDistance = dRowDistance;
            m_dColumnDistance = dColumnDistance;

            // The stored fill order decides which check box starts checked and which label and
            // tooltips the count field gets.
            if (m_bFillRowsFirst)
            { 
                ShowModeFillRowsFirst();
            }
            else
            {
                ShowModeFillColumnsFirst();
            }
            // Distances use the ComManager.DistanceMask format; the count uses plain ToString.
            txtMaxRowsCols.Text = m_iMaxRowsCols.ToString();
            txtRowDistance.Text = m_dRowDistance.ToString(ComManager.DistanceMask);
            txtColDistance.Text = m_dColumnDistance.ToString(ComManager.DistanceMask);
            m_bIsUpdating = false;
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

        /// <summary>
        /// Returns the working values: the parsed inputs after a successful OK, otherwise the
        /// values passed to the constructor.
        /// </summary>
        public void GetData(out bool bFillRowsFirst, out short iMaxRowCols, out double dRowDistance, out double dColumnDistance)
        {
            bFillRowsFirst = m_bFillRowsFirst;
            iMaxRowCols = m_iMaxRowsCols;
            dRowDistance = m_dRowDistance;
            dColumnDistance = m_dColumnDistance;
        }

        /// <summary>
        /// Sets the two check boxes and the label and tooltips for rows-first. m_bFillRowsFirst is
        /// not changed here; OK reads it from chkFillRowsFirst.
        /// </summary>
        private void ShowModeFillRowsFirst()
        {
            chkFillRowsFirst.Checked = true;
            chkFillColumnsFirst.Checked = false;
            lblMaxRowsCols.Text = "Profile pro Reihe";
            ToolTip.SetToolTip(lblMaxRowsCols, "Gibt die Anzahl der Querprofile pro Reihe an");
            ToolTip.SetToolTip(txtMaxRowsCols, "Gibt die Anzahl der Querprofile pro Reihe an");
        }

        private void ShowModeFillColumnsFirst()
        {
            chkFillRowsFirst.Checked = false;
            chkFillColumnsFirst.Checked = true;
            lblMaxRowsCols.Text = "Profile pro Spalte";
            ToolTip.SetToolTip(lblMaxRowsCols, "Gibt die Anzahl der Querprofile pro Spalte an");
            ToolTip.SetToolTip(txtMaxRowsCols, "Gibt die Anzahl der Querprofile pro Spalte an");
        }

        /// <summary>
        /// Returns early when a switch is already running or the box reads Checked at click time;
        /// otherwise it shows rows-first mode, which checks this box and unchecks the other. The
        /// columns-first handler below mirrors this.
        /// </summary>
        private void chkFillRowsFirst_Click(object sender, System.EventArgs e)
        {
            if (m_bIsUpdating || chkFillRowsFirst.Checked) return;
            m_bIsUpdating = true;
            ShowModeFillRowsFirst();
            m_bIsUpdating = false;
        }

        private void chkFillColumnsFirst_Click(object sender, System.EventArgs e)
        {
            if (m_bIsUpdating || chkFillColumnsFirst.Checked) return;
            m_bIsUpdating = true;
            ShowModeFillColumnsFirst();
            m_bIsUpdating = false;
        }

        /// <summary>
        /// A parse failure keeps the dialog open, and GetData then returns the earlier values.
        /// Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Parsed into locals first, so the fields stay untouched if any of the three texts
            // fails.
            short iMaxRowsCols;
            double dRowDistance;
            double dColumnDistance;
            try
            {
                iMaxRowsCols = System.Convert.ToInt16(txtMaxRowsCols.Text);
                dRowDistance = (double)System.Convert.ToDouble(txtRowDistance.Text);
                dColumnDistance = (double)System.Convert.ToDouble(txtColDistance.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show(this, "Ungültige Eingabe");
                // DialogResult None stops the modal form from closing on this click.
                DialogResult = DialogResult.None;
                return;
            }
            // Reached only when all three texts parsed, so the four fields change together or not
            // at all.
            m_bFillRowsFirst = chkFillRowsFirst.Checked;
            m_iMaxRowsCols = iMaxRowsCols;
            m_dRowDistance = dRowDistance;
            m_dColumnDistance = dColumnDistance;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens help through the application object held by the ComManager.
            m_pComMgr.IApp.CallHelp(C123HELP_QSECT_DRAW_SURFACE);
        }

    }
}
