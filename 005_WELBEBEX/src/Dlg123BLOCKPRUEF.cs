using System; 
using System.Drawing;
using System.Collections; 
using System.Windows.Forms; 

namespace WELBEBEX
{
	/// <summary>
	// Summary description for Dlg123BLOCKPRUEF.
	/// </summary>
	public class Dlg123BLOCKPRUEF : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cmbBlocks;
		private System.Windows.Forms.ComboBox cmbAttributes;
		private System.Windows.Forms.ListView lstResult;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label lblNoResult;

		private ComManager m_pComMgr;
        private string m_strBlock;
        private string m_strAttribute;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        #region Public Methods --------------------------------------------------------------------
        
        public Dlg123BLOCKPRUEF( ComManager pComMgr )
		{
			InitializeComponent();
			m_pComMgr = pComMgr;
            m_strBlock = null;
            m_strAttribute = null;
			InitComboboxes();
		}

        public Dlg123BLOCKPRUEF(ComManager pComMgr, string strStartBlock, string strStartAttribute)
        {
            InitializeComponent();
            m_pComMgr = pComMgr;
            m_strBlock = strStartBlock;
            m_strAttribute = strStartAttribute;
            InitComboboxes();
        }

        /// <summary>
        /// Clean up any resources being used.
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
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dlg123BLOCKPRUEF));
            this.cmbBlocks = new System.Windows.Forms.ComboBox();
            this.cmbAttributes = new System.Windows.Forms.ComboBox();
            this.lstResult = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCheck = new System.Windows.Forms.Button();
            this.lblNoResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // cmbBlocks
            this.cmbBlocks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBlocks.Location = new System.Drawing.Point(52, 7);
            this.cmbBlocks.Name = "cmbBlocks";
            this.cmbBlocks.Size = new System.Drawing.Size(121, 21);
            this.cmbBlocks.TabIndex = 1;
            // cmbAttributes
            this.cmbAttributes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAttributes.Location = new System.Drawing.Point(249, 7);
            this.cmbAttributes.Name = "cmbAttributes";
            this.cmbAttributes.Size = new System.Drawing.Size(121, 21);
            this.cmbAttributes.TabIndex = 3;
            this.cmbAttributes.SelectedIndexChanged += new System.EventHandler(this.cmbAttributes_SelectedIndexChanged);
            // lstResult
            this.lstResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstResult.AutoArrange = false;
            this.lstResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstResult.Location = new System.Drawing.Point(7, 36);
            this.lstResult.Name = "lstResult";
            this.lstResult.Size = new System.Drawing.Size(450, 301);
            this.lstResult.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstResult.TabIndex = 5;
            this.lstResult.View = System.Windows.Forms.View.Details;
            // columnHeader1
            this.columnHeader1.Text = "Attribut Text";
            this.columnHeader1.Width = 341;
            // columnHeader2
            this.columnHeader2.Text = "Anzahl";
            this.columnHeader2.Width = 105;
            // btnClose
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(382, 344);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Schließen";
            // label1
            this.label1.Location = new System.Drawing.Point(7, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Block:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // label2
            this.label2.Location = new System.Drawing.Point(193, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "Attribut:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // btnCheck
            this.btnCheck.Location = new System.Drawing.Point(382, 6);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.TabIndex = 4;
            this.btnCheck.Text = "Prüfen";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // lblNoResult
            this.lblNoResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblNoResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNoResult.Location = new System.Drawing.Point(106, 107);
            this.lblNoResult.Name = "lblNoResult";
            this.lblNoResult.Size = new System.Drawing.Size(254, 84);
            this.lblNoResult.TabIndex = 7;
            this.lblNoResult.Text = "Alle Blöcke # haben unterschiedliche Werte im Attribut #.";
            this.lblNoResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoResult.Visible = false;
            // Dlg123BLOCKPRUEF
            this.AcceptButton = this.btnClose;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(465, 374);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblNoResult,
            this.btnCheck,
            this.label2,
            this.label1,
            this.btnClose,
            this.lstResult,
            this.cmbAttributes,
            this.cmbBlocks});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dlg123BLOCKPRUEF";
            this.ShowInTaskbar = false;
            this.Text = "Blöcke nach doppelten Einträgen durchsuchen";
            this.ResumeLayout(false);

        }
		#endregion

		#endregion Public Methods

		#region Private Methods -------------------------------------------------------------------

		/// <summary>
		/// Init comboboxes values:
		/// - Blocks
		/// - Attributes of Block
		/// -----
		/// Disable controls if nothing to do
		/// -----
		/// </summary>
		private void InitComboboxes()
		{
			// Get block names
			ArrayList blockNames = m_pComMgr.GetBlockNames();
			// Exit if there are no blocks as well
			if(blockNames.Count == 0)
			{
				// With no blocks every input control is disabled, so the check can never run on an
				// empty block name.
				MessageBox.Show("Es befinden sich keine Blöcke in der Zeichnung");
				cmbBlocks.Enabled = false;
				cmbAttributes.Enabled = false;
				btnCheck.Enabled = false;
				lstResult.Enabled = false;
			}
			else
			{
				// Add loop over the array list block names for adding to the combobox.
				for(int i = 0; i < blockNames.Count; i++)
					cmbBlocks.Items.Add(blockNames[i]);

                // set start block name
                if (m_strBlock != null)
                {
                    // IndexOf gives -1 when the start block is not in the drawing; the first
                    // block is selected then.
                    int idx = cmbBlocks.Items.IndexOf(m_strBlock);
                    cmbBlocks.SelectedIndex = ((idx < 0) ? 0 : idx);
                }
                else
                {
                    // Set the block to first block name
                    cmbBlocks.SelectedIndex = 0;
                }
				// Put the attributes of the block in the combobox
				UpdateAttributes();
                // Call the function to update the attributes in the combobox at every time the block index changes
				cmbBlocks.SelectedIndexChanged += new System.EventHandler(this.cmbBlocks_SelectedIndexChanged);
			}

		}

		/// <summary>
		/// When update is performed for the combobox Blocks then there should be the updation of
		/// combobox attribute accordingly for the blockname selection.
		/// </summary>
		private void UpdateAttributes()
		{
			cmbAttributes.Items.Clear();
			// The selected block name is cached here so the check and the Blockname property use
			// the block shown in the combobox.
			m_strBlock = cmbBlocks.Text;
			ArrayList alAttributes = m_pComMgr.GetAttributesOfBlock(m_strBlock);
			for(int j = 0; j < alAttributes.Count; j++)
				cmbAttributes.Items.Add(alAttributes[j]);

            // Collect the index providing the attribute name with exact string
            // and return the index value. if returned is -ive value then set the value to zero.
            if (cmbAttributes.Items.Count == 0)
            {
                // Nothing to select when the block has no attributes.
            }
            else if (m_strAttribute != null)
            {
                int idx = cmbAttributes.Items.IndexOf(m_strAttribute);
                // A start attribute missing from this block falls back to the first entry; IndexOf
                // returns -1 when no item matches.
                cmbAttributes.SelectedIndex = ((idx < 0) ? 0 : idx);
            }
            else
            {
                // The list is not empty here, so index 0 exists.
                cmbAttributes.SelectedIndex = 0;
            }

		}

		/// <summary>
		/// -------------------------------------------------------
		/// Summary: 
		///		Method for Combobox Change Event
		/// Arguments:
		///		sender  - object
		///		e - event args
		/// Returns:
		///		None
		/// -------------------------------------------------------
		/// </summary>
		private void cmbBlocks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateAttributes();
		}


		/// <summary>
		/// -------------------------------------------------------
		/// Summary: 
		///		Method for Combobox Change Event
		/// Arguments:
		///		sender  - object
		///		e - event args
		/// Returns:
		///		None
		/// -------------------------------------------------------
		/// </summary>
		private void cmbAttributes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Remembered across block changes so the same attribute name is preselected if the
            // next block also has it.
            m_strAttribute = cmbAttributes.Text;
		}

		/// <summary>
		/// -------------------------------------------------------
		/// Summary: 
		///		Method for Button Click Event
		/// Arguments:
		///		sender  - object
		///		e - event args
		/// Returns:
		///		None
		/// -------------------------------------------------------
		/// </summary>
		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			lstResult.Items.Clear();
			lblNoResult.Visible = false;

			// Actually the return type of GetBlockAttributeMultiples( ) is a SafeArray
			// It can not be used in managed array without conversion. The conversion can be 
			// different if the block is having varying values.

			Object arrReport = m_pComMgr.IDwg.GetBlockAttributeMultiples(m_strBlock, m_strAttribute);
			Array  arrBlockAttrMulti = (Array)arrReport;

			for(int i = 0; i < arrBlockAttrMulti.Length; i++)
			{
                string sTemp = arrBlockAttrMulti.GetValue(i).ToString();
                // Each entry is "value|count"; splitting at the last pipe keeps pipes inside the
                // value, e.g. "A|B|3" gives "A|B" and "3".
                int lastPipeIndex = sTemp.LastIndexOf("|");
                // An entry without a pipe gives -1 here and Substring throws.
                string sAttri = sTemp.Substring(0, lastPipeIndex);
                string sQuant = sTemp.Substring(lastPipeIndex + 1);
                ListViewItem item = new ListViewItem(sAttri);
                item.SubItems.Add(sQuant);
                lstResult.Items.Add(item);
			}

			// An empty result means no attribute value occurs more than once, so the hint label
			// replaces the empty list.
			if(arrBlockAttrMulti.Length == 0)
			{
				lblNoResult.Text = "Alle Blöcke '" + m_strBlock + "' haben unterschiedliche Werte im Attribut '" + m_strAttribute + "'.";
				lblNoResult.Visible = true;
			}
		}

        #endregion Private Methods

        #region Public Properties -----------------------------------------------------------------

        public string Blockname
        {
            get { return m_strBlock; }
        }

        public string Attributename
        {
            get { return m_strAttribute; }
        }

        #endregion Public Properties

    }
}
