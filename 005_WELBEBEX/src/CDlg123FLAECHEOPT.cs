/*
 * Edits the options of area proofs in the drawing. It lists the areas obtained from m_pComMgr,
 * sorted by SortIndex, and keeps one of them active in m_pArea through SetActiveArea. Editing is
 * delegated to two tab controls: StoreData saves the tab that was open and DisplayData reloads it.
 * Callers therefore store before changing the selection or tab and display afterwards.
 * m_bIsUpdating makes the change handlers return while the code alters the list itself, and the
 * window position is saved on close and restored on load.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace WELBEBEX
{
	/// <summary>
	/// Summary description for CDlg123FLAECHEOPT.
	/// </summary>
	[ComVisible(false)]
	public partial class CDlg123FLAECHEOPT : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label lblListCaption;
		internal System.Windows.Forms.Button btnUpdate;
		internal System.Windows.Forms.Button btnZoom;
		internal System.Windows.Forms.Button btnHelp;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnOk;

		private System.ComponentModel.IContainer components;
		
		private ComManager m_pComMgr;
		/// <summary>
		/// Area made active most recently; every button acts on it, and the multi-selection
		/// variants also receive the selected list positions as a string.
		/// </summary>
		private CAreaProof m_pArea;
		private bool m_bIsUpdating;
		/// <summary>
		/// True while more than one list entry is selected; chooses between the single and Multiple
		/// variants of pick origin and export.
		/// </summary>
		private bool m_bMultiSelect;
		/// <summary>
		/// Tab whose control receives StoreData and DisplayData; it is replaced only after the old
		/// tab's data has been stored.
		/// </summary>
		private System.Windows.Forms.TabPage m_pLastOpenTab;
		/// <summary>
		/// List position, not area index, of the last single selection; it is reselected when the
		/// user deselects everything.
		/// </summary>
		private int m_iLastSingleSelectedArea;
		private const string AREA_PROOF_FILE_DIR = "AreaProof";
		private const string AREA_OPT_FORM_POS_X = "AreaProofOptPosX";
		private const string AREA_OPT_FORM_POS_Y = "AreaProofOptPosY";
		private const short C123HELP_AREA_PROOF_OPT = 50;
		private System.Windows.Forms.ToolTip ToolTip;

		internal System.Windows.Forms.Button btnPrevArea;
		internal System.Windows.Forms.Button btnNextArea;
		internal System.Windows.Forms.ListBox lstAreas;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabGeneral;
		private WELBEBEX.CUsrAreaTabGeneral usrGeneral;
		private WELBEBEX.CUsrAreaTabVertices usrVertices;
		private System.Windows.Forms.ContextMenuStrip ctxtMenu;
		private System.Windows.Forms.ToolStripMenuItem mitSelectAll;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		internal System.Windows.Forms.Button btnErase;
		private System.Windows.Forms.TabPage tabVertices;

		#region Public Methods --------------------------------------------------------------------

		public CDlg123FLAECHEOPT(ComManager pComMgr)
		{
			// Set so that selection events raised while the list is filled are ignored.
			m_bIsUpdating = true;
			m_bMultiSelect = false;
			InitializeComponent();
			

			m_pComMgr = pComMgr;
			usrGeneral.Initialize(this, m_pComMgr);
			usrVertices.Initialize(this, m_pComMgr);
			
			// This is an area index; the next two lines turn it into the list position of that
			// area.
			m_iLastSingleSelectedArea = m_pComMgr.IDwg.GetCurrentAreaProofIndex();

			FillAreaListbox(m_iLastSingleSelectedArea);
			m_iLastSingleSelectedArea = lstAreas.SelectedIndex;

			m_pLastOpenTab = tabGeneral;
			DisplayData();

			UpdateDialogText();
			m_bIsUpdating = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();

			}

			base.Dispose(disposing);
		}

		public bool IsUpdating
		{
			get { return m_bIsUpdating; }
			set { m_bIsUpdating = value; }
		}
		#endregion Public Methods

		#region Public Properties -----------------------------------------------------------------

		public bool MultiSelect
		{
			get { return m_bMultiSelect; }
		}

		public CAreaProof AreaProof
		{
			get { return m_pArea; }
		}

		#endregion Public Properties

		#region Private Methods -------------------------------------------------------------------

		/// <summary>
		/// Builds the list by insertion sort: each area is activated to read its SortIndex and
		/// Description, then inserted before the first entry with a larger SortIndex. Equal keys
		/// keep the order of AreaProofIndices. For example, with keys 1,3,3 a new 3 goes to
		/// position 3 and a new 2 to position 1.
		/// </summary>
		private void FillAreaListbox(int iSelIndex)
		{
			lstAreas.Items.Clear();
			
			ArrayList indices = m_pComMgr.AreaProofIndices;
			for (int i = 0; i < indices.Count; i++)
			{
				int index = (int) indices[i]; 
				// Side effect: each area becomes active in turn, which is why the requested area
				// is made active again at the end.
				m_pArea = m_pComMgr.SetActiveArea(index);
				if (m_pArea != null)
				{
					int sortIndex = m_pArea.SortIndex;
					CAreaListItem newItem = new CAreaListItem(index, sortIndex, m_pArea.Description);
					CAreaListItem listItem = null; 
					int j = 0;
					foreach(CAreaListItem item in lstAreas.Items)
					{
						Debug.Assert(listItem == null || !(listItem.SortIndex > item.SortIndex));
						listItem = item;
						if (item.SortIndex > sortIndex)
						{
							break;
						}
						j++;
					}
					lstAreas.Items.Insert(j, newItem);
				}
			}

			// select item with 
			short nActIndex = 0;
			// Selects the entry whose area Index matches; if none matches, nothing is selected and
			// the assertion below fires.
			foreach(CAreaListItem item in lstAreas.Items)
			{
				if (item.Index == iSelIndex)
				{
					lstAreas.SelectedIndex = nActIndex;
					break;
				}
				nActIndex++;
			}
			if(! (lstAreas.SelectedItems.Count == 1))
			{
				Debug.Assert(false);
			}

			// make it the current axis
			m_pArea = m_pComMgr.SetActiveArea((short)iSelIndex);
			Debug.Assert(m_pArea != null);
		}

		private void MakeSelectedAxisActive()
		{

			// With several entries selected, SelectedItem is the first selected one, so that area
			// becomes active.
			CAreaListItem selectedArea = (CAreaListItem) lstAreas.SelectedItem;
			m_pArea = m_pComMgr.SetActiveArea(selectedArea.Index);
			Debug.Assert(m_pArea != null);
		}

		/// <summary>
		/// Acts only on a changed text. The list is rebuilt because each entry holds its own copy
		/// of the description and its sort position. The current selection is kept, and
		/// m_bIsUpdating stops the rebuild from triggering the handlers.
		/// </summary>
		public void SetDescription(string strDescription)
		{
			if (strDescription != m_pArea.IAreaProof.Description) 
			{
				m_pArea.IAreaProof.Description = strDescription;
				m_bIsUpdating = true;
				foreach(CAreaListItem item in lstAreas.Items)
				{
					if (item.Index == m_pArea.Index)
					{
						CAreaListItem selectedItem = (CAreaListItem)lstAreas.SelectedItem;
						int selectedIndex = selectedItem == null ? -1 : selectedItem.Index;
						FillAreaListbox(selectedIndex);
						break;
					}
				}
				UpdateDialogText();
				m_bIsUpdating = false;
			}
		}

		public void StoreData()
		{
			if (m_pLastOpenTab == tabGeneral) 
			{
				usrGeneral.StoreData();
			} 
            else if (m_pLastOpenTab == tabVertices) 
			{
				usrVertices.StoreData();
			}
		}

		private void DisplayData()
		{
			if (m_pLastOpenTab == tabGeneral) 
			{
				usrGeneral.DisplayData();
			} 
            else if (m_pLastOpenTab == tabVertices) 
			{
				usrVertices.DisplayData();
			}
		}		

		
		private void UpdateDialogText() 
		{			
			if (m_pArea != null)
			{
				this.Text = "Flächennachweis Optionen - " + m_pArea.Description;
			}
			else
			{
				this.Text = "Flächennachweis Optionen";
			}
		}

		

		/// <summary>
		/// Moves the selection by one list position and wraps around: with 4 entries, next from 3
		/// gives 0 and previous from 0 gives 3. Any multi-selection is cleared to a single entry.
		/// </summary>
		private void BrowseAreas(bool bNext) 
		{
			m_bIsUpdating = true;
			int selectedItem = lstAreas.SelectedIndex;
			if (bNext) 
			{
				if (selectedItem == lstAreas.Items.Count - 1) 
				{
					selectedItem = 0;
				}
				else
				{
					selectedItem++;
				}
			} 
			else
			{
				if (selectedItem == 0) 
				{
					selectedItem = lstAreas.Items.Count - 1;
				}
				else
				{
					selectedItem--;
				}
			}
			lstAreas.ClearSelected();
			lstAreas.SelectedIndex = selectedItem;
			m_bMultiSelect = false;
			m_iLastSingleSelectedArea = selectedItem;
			MakeSelectedAxisActive();
			m_bIsUpdating = false;
		}

		private void StoreLocation()
		{
			m_pComMgr.Defaults.SetInteger(AREA_OPT_FORM_POS_X, DesktopLocation.X);
			m_pComMgr.Defaults.SetInteger(AREA_OPT_FORM_POS_Y, DesktopLocation.Y);
		}


		private void RestoreLocation()
		{
			int xPos = m_pComMgr.Defaults.Int(AREA_OPT_FORM_POS_X);
			int yPos = m_pComMgr.Defaults.Int(AREA_OPT_FORM_POS_Y);

			SetDesktopLocation(xPos, yPos);
		}

		/// <summary>
		/// The dialog is hidden while the user picks in the drawing. With several entries selected,
		/// their list positions are joined by spaces, for example 0, 2 and 5 give "0 2 5", and the
		/// trailing space is removed.
		/// </summary>
		public void PickOrigin() 
		{
			Hide();
			if (m_bMultiSelect) 
			{
				ListBox.SelectedIndexCollection idx = lstAreas.SelectedIndices;
				StringBuilder indices = new StringBuilder();
				for (int i = 0; i < idx.Count; i++) 
				{
					indices.Append(idx[i] + " ");
				}
				indices.Remove(indices.Length - 1, 1);
				m_pArea.PickOriginMultiple(indices.ToString());
			}
			else
			{
				m_pArea.PickOrigin();
			}
			Show();
		}

		public void WriteToFile()
		{
			// Stores the open tab first so that the export includes unsaved edits.
			StoreData();
			// The last export folder is kept under its own registry key, separate from
			// m_pComMgr.Defaults, and is updated only when the user confirms the file dialog.
			C123Defaults defaults = new C123Defaults();
			defaults.Key = ComManager.C123_FILE_DLG_REG_KEY;
			saveFileDialog.InitialDirectory = defaults.String(AREA_PROOF_FILE_DIR);
			if (m_bMultiSelect) 
			{
				saveFileDialog.FileName = "Nachweis.txt";
			}
			else
			{
				// A single export is named after the description shown in the General tab.
				saveFileDialog.FileName = usrGeneral.txtDescription.Text + ".txt";
			}
			if (saveFileDialog.ShowDialog() == DialogResult.OK) 
			{
				defaults.SetString(AREA_PROOF_FILE_DIR, Path.GetDirectoryName(saveFileDialog.FileName));
				if (m_bMultiSelect) 
				{
					// Same space-separated list of positions as in PickOrigin.
					ListBox.SelectedIndexCollection idx = lstAreas.SelectedIndices;
					StringBuilder indices = new StringBuilder();
					for (int i = 0; i < idx.Count; i++) 
					{
						indices.Append(idx[i] + " ");
					}
					indices.Remove(indices.Length - 1, 1);
					m_pArea.ExportToFileMultiple(saveFileDialog.FileName, indices.ToString());
				} 
				else
				{
					m_pArea.ExportToFile(saveFileDialog.FileName);
				}
			}

		}

		#endregion Private Methods

		/// <summary>
		/// -------------------------------------------------------
		/// Summary: 
		///		Method for handling 
		///			- Update
		///			- Click
		///			- Zoom
		///			- Help
		/// Arguments:
		///		None
		/// Returns:
		///		None
		/// -------------------------------------------------------
		/// </summary>
		#region Buttons Handling

		#region lstAreas_SelectedIndexChanged
		private void lstAreas_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIsUpdating)
				return;

			// When the user deselects every entry, the last single position is reselected. That
			// raises this handler again with one entry selected.
			if(lstAreas.SelectedIndices.Count == 0)
			{
				// prohibits selection of zero items.
				lstAreas.SetSelected(m_iLastSingleSelectedArea, true);
			}
			else
			{				
				// Saves into the previously active area before another area is activated.
				StoreData();
				m_bMultiSelect = (lstAreas.SelectedIndices.Count > 1);
				Debug.WriteLine("m_bMultiSelect set to " + (m_bMultiSelect?"true":"false"));
				if(lstAreas.SelectedIndices.Count == 1)
				{
					m_iLastSingleSelectedArea = lstAreas.SelectedIndex;
				}
				MakeSelectedAxisActive();
				DisplayData();
				UpdateDialogText();
			}
		}
		#endregion lstAreas_SelectedIndexChanged

		#region btnUpdate_Click
		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			// Edits are stored first so that Update works on the current values.
			StoreData();
			m_pArea.Update();
		}
		#endregion btnUpdate_Click

		#region btnZoom_Click
		private void btnZoom_Click(object sender, System.EventArgs e)
		{
			m_pArea.ZoomExtents();
		}
		#endregion btnZoom_Click

		#region btnPrevSection_Click
		private void btnPrevSection_Click(object sender, System.EventArgs e)
		{
			// Stored before browsing and displayed after it, so each area keeps its own edits.
			StoreData();
			BrowseAreas(false);
			DisplayData();
		}
		#endregion btnPrevSection_Click

		#region btnNextSection_Click
		private void btnNextSection_Click(object sender, System.EventArgs e)
		{
			StoreData();
			BrowseAreas(true);
			DisplayData();
		}
		#endregion btnNextSection_Click

		#region btnOk_Click
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			StoreData();
		}
		#endregion btnOk_Click

		#region CDlg123FLAECHEOPT_Load
		private void CDlg123FLAECHEOPT_Load(object sender, System.EventArgs e)
		{
			RestoreLocation();
		}
		#endregion CDlg123FLAECHEOPT_Load
		
		#region CDlg123FLAECHEOPT_Closing
		private void CDlg123FLAECHEOPT_Closing(object sender, CancelEventArgs e)
		{
			StoreLocation();
		}
		#endregion CDlg123FLAECHEOPT_Closing

		#region btnHelp_Click
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_pComMgr.IApp.CallHelp(CDlg123FLAECHEOPT.C123HELP_AREA_PROOF_OPT);
		}
		#endregion btnHelp_Click

		#region tabMain_SelectedIndexChanged
		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_bIsUpdating)
				return;
			
			// m_pLastOpenTab still names the tab being left, so its data is saved before the
			// switch.
			StoreData();
			m_pLastOpenTab = tabMain.SelectedTab;
			DisplayData();
		}
		#endregion tabMain_SelectedIndexChanged

		#region mitSelectAll_Click
		private void mitSelectAll_Click(object sender, System.EventArgs e)
		{
			// Each SetSelected raises SelectedIndexChanged, which stores, reactivates and
			// redisplays as the selection grows; from the second entry on, MultiSelect is true.
			for (int i = 0; i < lstAreas.Items.Count; i++) 
			{
				lstAreas.SetSelected(i, true);
			}
		}
		#endregion mitSelectAll_Click

		#region btnErase_Click
		private void btnErase_Click(object sender, System.EventArgs e)
		{
			// Only the active area is erased, even when several entries are selected.
			CAreaListItem selectedArea = (CAreaListItem) lstAreas.SelectedItem;
			if (selectedArea == null)
				return;

			int selectedIndex = lstAreas.SelectedIndex;
			m_pArea.Erase();

			// The list has not been rebuilt yet, so a count of 1 means the erased area was the
			// last one.
			if (lstAreas.Items.Count == 1) 
			{
				MessageBox.Show("Alle Objekte wurden gelöscht! Der Dialog wird geschlossen.");
				Close();
				DialogResult = DialogResult.OK;
			}
			else
			{
				// Picks the neighbour that will be shown next: the following entry, or the
				// previous one when the last entry was erased. With 5 entries, erasing position 4
				// picks 3 and erasing position 1 picks 2.
				if (selectedIndex == lstAreas.Items.Count - 1) 
				{
					selectedArea = (CAreaListItem) lstAreas.Items[lstAreas.Items.Count - 2];
				}
				else
				{
					selectedArea = (CAreaListItem) lstAreas.Items[selectedIndex + 1];
				}

				m_bIsUpdating = true;
				// The neighbour's area index is kept because list positions change once the
				// indices are rebuilt from the drawing.
				int newIndex = selectedArea.Index;
				m_pComMgr.AreaProofIndices.Clear();
				m_pComMgr.BuildAreaProofArray();
				FillAreaListbox(newIndex);
				m_iLastSingleSelectedArea = lstAreas.SelectedIndex;
				DisplayData();
				UpdateDialogText();
				m_bIsUpdating = false;
			}
		}
		#endregion btnErase_Click

		#endregion Buttons Handling

	}

	/// <summary>
	/// List entry holding an area index, its sort key and a copy of its description, which the list
	/// box displays through ToString.
	/// </summary>
	internal class CAreaListItem
	{
		private int m_iIndex;
		private int m_iSortIndex;
		private string m_sDescription;

		public CAreaListItem(int iIndex, int iSortIndex, string sDescription)
		{
			m_iIndex = iIndex;
			m_iSortIndex = iSortIndex;
			m_sDescription = sDescription;
		}

		public int Index
		{
			get { return m_iIndex; }
		}

		public int SortIndex
		{
			get { return m_iSortIndex; }
		}

		public string Description
		{
			get { return m_sDescription; }
			set { m_sDescription = value; }
		}

		public override string ToString()
		{
			return m_sDescription;
		}
	}
}
