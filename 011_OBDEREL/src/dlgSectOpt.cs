/*
 * Edits the options of one longitudinal or cross section, picked from a list of all sections of
 * that kind, across several tab pages. Initialize must run before the dialog is used: it builds
 * the general tab for the section kind, hands the options object to each tab and fills the list
 * ordered by sort index. Each change of tab or section follows the same order: store the tab last
 * shown, change the active section, then redisplay that tab. _bUpdating mutes the list and tab
 * handlers while the code itself changes a selection. Auto zoom and the cross-section dialog size
 * live in static fields, so they carry over to the next dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using Microsoft.VisualBasic;

namespace OBDEREL;

public partial class dlgSectOpt : Form
{
	/// <summary>
	/// One list entry: the shown description, the section's index in the drawing, and the sort
	/// index that orders the list.
	/// </summary>
	public class ListBoxSectItem
	{
		public string _strDescr;

		public int _iIndex;

		public int _iSortIndex;

		[DebuggerNonUserCode]
		public override string ToString()
		{
			return _strDescr;
		}
	}

	private const string FORM_POS_X = "SectOptPosX";

	private const string FORM_POS_Y = "SectOptPosY";

	private const string DLG_LSECT_CAPTION = "Längenschnitt Optionen - ";

	private const string DLG_QSECT_CAPTION = "Querschnitt Optionen - ";

	/// <summary>
	/// Which tab's data is shown: 0 is the general tab and 1 to 4 follow the designer's tab order.
	/// It stays -1 until Initialize sets it.
	/// </summary>
	private int _iLastSelTab;

	/// <summary>
	/// Starts true in the constructor, so selection changes made during Initialize neither store
	/// nor reload tabs.
	/// </summary>
	private bool _bUpdating;

	private C123SECTOPT _Opt;

	/// <summary>
	/// Client size of the last closed cross-section dialog. While it is 0, Initialize keeps the
	/// designer size.
	/// </summary>
	private static double LastWidth = 0.0;

	private static double LastHeight = 0.0;

	public static bool AutoZoom = true;

	private void closing()
	{
		// Only cross-section dialogs become sizable (see Initialize), so only their size is kept.
		if (_Opt.IsQSect)
		{
			LastWidth = base.ClientSize.Width;
			LastHeight = base.ClientSize.Height;
		}
	}

	public void Initialize(ref C123SECTOPT opt)
	{
		_Opt = opt;
		if (_Opt.IsQSect && LastHeight > 0.0)
		{
			base.ClientSize = new Size((int)Math.Round(LastWidth), (int)Math.Round(LastHeight));
		}
		// Index is the section active on entry. It is reselected after the list is filled, because
		// filling activates every section in turn.
		_Opt.ISect.GetCurrentSectInfo(out var Index, out var SectType);
		if (_Opt.IsLSect)
		{
			Debug.Assert(SectType == 1);
			usrGenTab = new UsrLSectGenTab();
		}
		else
		{
			if (!_Opt.IsQSect)
			{
				// For a section of neither kind, no tab is initialized and _bUpdating stays true.
				Debug.Assert(condition: false);
				return;
			}
			Debug.Assert(SectType == 0);
			usrGenTab = new UsrQSectGenTab();
		}
		tabGeneral.Controls.AddRange(new Control[1] { usrGenTab });
		usrGenTab.Location = new System.Drawing.Point(5, 9);
		usrGenTab.Name = "usrGenTab";
		usrGenTab.Size = new System.Drawing.Size(416, 445);
		usrGenTab.TabIndex = 0;
		if (_Opt.IsLSect)
		{
			UsrLSectGenTab usrLSectGenTab = (UsrLSectGenTab)usrGenTab;
			usrLSectGenTab.Initialize(ref _Opt);
		}
		else if (_Opt.IsQSect)
		{
			UsrQSectGenTab usrQSectGenTab = (UsrQSectGenTab)usrGenTab;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			usrQSectGenTab.Initialize(ref _Opt);
		}
		usrTerrTab.Initialize(ref _Opt);
		usrRowTab.Initialize(ref _Opt);
		usrPropTab.Initialize(ref _Opt);
		if (_Opt.IsLSect)
		{
			// Longitudinal sections have no areas tab, so only tabs 0 to 3 remain, which matches
			// the cases in the store and display switches.
			tabMain.TabPages.Remove(tabAreas);
			tabMain.SelectedIndex = 0;
			lblListCaption.Text = "Längenschnitte";
		}
		else
		{
			usrAreaTab.Initialize(ref _Opt);
			usrAreaTab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblListCaption.Text = "Querschnitte";
		}
		FillSectionsListBox();
		SelectCurrentSection(Index);
		SetSectionToSelected();
		_iLastSelTab = 0;
		DisplayGeneral();
		UpdateDialogText();
		_bUpdating = false;
		// Setting Checked raises CheckedChanged only when the value changes. That handler disables
		// the manual zoom button while auto zoom is on.
		CheckBoxAutoZoom.Checked = AutoZoom;
		tryAutoZoom();
	}

	private void RestoreLocation()
	{
		string strKey = FORM_POS_X;
		// Reads the position stored by StoreLocation. It runs from the Load handler, after
		// Initialize has set _Opt.
		int X = _Opt.Defaults.Int(ref strKey);
		strKey = FORM_POS_Y;
		int Y = _Opt.Defaults.Int(ref strKey);
		SetDesktopLocation(X, Y);
	}

	private void StoreLocation()
	{
		string strKey = FORM_POS_X;
		_Opt.Defaults.SetRegInteger(ref strKey, DesktopLocation.X);
		strKey = FORM_POS_Y;
		_Opt.Defaults.SetRegInteger(ref strKey, DesktopLocation.Y);
	}

	private void FillSectionsListBox()
	{
		CoDwg idwg = (CoDwg)(object)_Opt.IDwg;
		Co123Sect isect = (Co123Sect)(object)_Opt.ISect;
		lstSections.Items.Clear();
		int[] array;
		if (_Opt.IsLSect)
		{
			// Indices of all sections of this kind in the drawing.
			array = (int[])idwg.GetLSects();
		}
		else
		{
			if (!_Opt.IsQSect)
			{
				return;
			}
			array = (int[])idwg.GetQSects();
		}
		int[] array2 = array;
		// Insertion sort: each entry goes before the first entry with a larger sort index, so
		// equal sort indices keep drawing order. For example, with sort indices [1,3,3,5], a new 3
		// gives num = 3 and lands before the 5.
		foreach (int index in array2)
		{
			ListBoxSectItem listBoxSectItem = new ListBoxSectItem();
			if (_Opt.IsLSect)
			{
				// Activating a section is the only way to read its description and sort index, so
				// the active section changes. Callers must reselect afterwards. The checked cast
				// throws if an index exceeds the short range.
				isect.SetActiveLSect(checked((short)index));
			}
			else if (_Opt.IsQSect)
			{
				isect.SetActiveQSect(checked((short)index));
			}
			listBoxSectItem._strDescr = isect.Description;
			listBoxSectItem._iIndex = index;
			listBoxSectItem._iSortIndex = isect.SortIndex;
			ListBoxSectItem listBoxSectItem2 = null;
			int num = 0;
			foreach (ListBoxSectItem item2 in lstSections.Items)
			{
				if (listBoxSectItem2 != null)
				{
					Debug.Assert(listBoxSectItem2._iSortIndex <= item2._iSortIndex);
				}
				listBoxSectItem2 = item2;
				if (item2._iSortIndex > listBoxSectItem._iSortIndex)
				{
					break;
				}
				num++;
			}
			lstSections.Items.Insert(num, listBoxSectItem);
		}
	}

	private void SelectCurrentSection(short iCurrIndex)
	{
		if (_Opt.IsLSect)
		{
			_Opt.ISect.SetActiveLSect(iCurrIndex);
		}
		else if (_Opt.IsQSect)
		{
			_Opt.ISect.SetActiveQSect(iCurrIndex);
		}
		// The index is read back from ISect after activation. If no entry matches, the list
		// selection stays unchanged.
		int index = _Opt.ISect.index;
		foreach (object item in lstSections.Items)
		{
			ListBoxSectItem listBoxSectItem = (ListBoxSectItem)item;
			Debug.Assert(listBoxSectItem != null);
			if (listBoxSectItem._iIndex == index)
			{
				// This raises SelectedIndexChanged, so callers keep _bUpdating true around it.
				lstSections.SelectedItem = item;
				break;
			}
		}
	}

	private void UpdateDialogText()
	{
		if (_Opt.IsLSect)
		{
			Text = DLG_LSECT_CAPTION + _Opt.ISect.Description;
		}
		else
		{
			Text = DLG_QSECT_CAPTION + _Opt.ISect.Description;
		}
	}

	private void UpdateLastSelectedTab()
	{
		int num = _iLastSelTab;
		if (num == 0)
		{
			DisplayGeneral();
		}
		else
		{
			// The terrain, row and area tabs receive every section in list order.
			IEnumerable<ListBoxSectItem> source = Enumerable.Cast<ListBoxSectItem>(lstSections.Items);
			switch (num)
			{
			case 1:
				usrTerrTab.UpdateData(source.ToList());
				break;
			case 2:
				usrRowTab.UpdateData(source.ToList());
				break;
			case 3:
				usrPropTab.DisplayProps();
				break;
			case 4:
				usrAreaTab.DisplayAreas(source.ToList());
				break;
			}
		}
		UpdateDialogText();
	}

	private object SaveLastSelectedTab()
	{
		switch (_iLastSelTab)
		{
		case 0:
			StoreGeneral();
			break;
		case 1:
			usrTerrTab.StoreData();
			break;
		case 2:
			usrRowTab.StoreData();
			break;
		case 3:
			usrPropTab.StoreProps();
			break;
		case 4:
			usrAreaTab.StoreAreaData();
			break;
		}
		// The return value is always null.
		return null;
	}

	private void btnZoom_Click(object sender, EventArgs e)
	{
		_Opt.ISect.ZoomExtents();
	}

	private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (!_bUpdating)
		{
			// The old tab must be stored before _iLastSelTab moves on, or its edits would be lost.
			SaveLastSelectedTab();
			_iLastSelTab = tabMain.SelectedIndex;
			UpdateLastSelectedTab();
		}
	}

	/// <summary>
	/// Both buttons close the dialog through the DialogResult set in the designer. Cancel stores no
	/// tab, but edits already stored by earlier switches remain.
	/// </summary>
	private void btnOk_Click(object sender, EventArgs e)
	{
		SaveLastSelectedTab();
		StoreLocation();
		AutoZoom = CheckBoxAutoZoom.Checked;
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		StoreLocation();
		AutoZoom = CheckBoxAutoZoom.Checked;
	}

	private void btnHelp_Click(object sender, EventArgs e)
	{
		_Opt.CallHelp();
	}

	private void lstSections_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (!_bUpdating)
		{
			SaveLastSelectedTab();
			SetSectionToSelected();
			UpdateLastSelectedTab();
			tryAutoZoom();
		}
	}

	private void btnPrevSection_Click(object sender, EventArgs e)
	{
		SaveLastSelectedTab();
		BrowseSections(Back: true);
		UpdateLastSelectedTab();
	}

	private void btnNextSection_Click(object sender, EventArgs e)
	{
		SaveLastSelectedTab();
		BrowseSections(Back: false);
		UpdateLastSelectedTab();
	}

	private void dlgSectOpt_Load(object sender, EventArgs e)
	{
		RestoreLocation();
	}

	private void btnUpdate_Click(object sender, EventArgs e)
	{
		SaveLastSelectedTab();
		// The visible tab is stored first, so the update uses the latest input.
		_Opt.ISect.Update();
	}

	private void btnRemoveSection_Click(object sender, EventArgs e)
	{
		ListBoxSectItem listBoxSectItem = (ListBoxSectItem)lstSections.SelectedItem;
		int selectedIndex = lstSections.SelectedIndex;
		if (listBoxSectItem != null)
		{
			// Erase acts on the active section, which is the selected entry.
			_Opt.ISect.Erase();
			// The count still includes the erased entry, because the list is refilled only later.
			if (lstSections.Items.Count == 1)
			{
				Interaction.MsgBox("Alle Schnitte wurden gelöscht! Der Dialog wird geschlossen.", MsgBoxStyle.ApplicationModal, null);
				Close();
				base.DialogResult = DialogResult.OK;
				return;
			}
			// Takes the next entry, or the previous one if the last entry was erased. For example,
			// with 4 entries and index 3 selected, entry 2 is chosen; with index 1 selected, entry
			// 2 is chosen.
			listBoxSectItem = ((selectedIndex != lstSections.Items.Count - 1) ? ((ListBoxSectItem)lstSections.Items[selectedIndex + 1]) : ((ListBoxSectItem)lstSections.Items[lstSections.Items.Count - 2]));
			// Refilling and reselecting would otherwise fire the list handler and store into a
			// section that no longer exists.
			_bUpdating = true;
			int iIndex = listBoxSectItem._iIndex;
			FillSectionsListBox();
			SelectCurrentSection(checked((short)iIndex));
			SetSectionToSelected();
			// The refill shows the new section's data on the visible tab page.
			_iLastSelTab = tabMain.SelectedIndex;
			UpdateLastSelectedTab();
			_bUpdating = false;
		}
	}

	private void CheckBoxAutoZoom_CheckedChanged(object sender, EventArgs e)
	{
		AutoZoom = CheckBoxAutoZoom.Checked;
		// Manual zoom is offered only while auto zoom is off.
		btnZoom.Enabled = !AutoZoom;
	}

	private void tryAutoZoom()
	{
		if (AutoZoom)
		{
			_Opt.ISect.ZoomExtents();
		}
	}

	/// <summary>
	/// Makes the section selected in the list the active one.
	/// </summary>
	private void SetSectionToSelected()
	{
		ListBoxSectItem listBoxSectItem = (ListBoxSectItem)lstSections.SelectedItem;
		if (listBoxSectItem == null)
		{
			return;
		}
		if (_Opt.IsLSect)
		{
			_Opt.ISect.SetActiveLSect(checked((short)listBoxSectItem._iIndex));
		}
		else if (_Opt.IsQSect)
		{
			_Opt.ISect.SetActiveQSect(checked((short)listBoxSectItem._iIndex));
		}
	}

	/// <summary>
	/// Steps to the previous or next section of the list (no wrap) and makes it active.
	/// </summary>
	private void BrowseSections(bool Back)
	{
		// With the first entry selected and Back true, num is -1, so nothing changes.
		int num = lstSections.SelectedIndex + (Back ? (-1) : 1);
		if (num < 0 || num >= lstSections.Items.Count)
		{
			return;
		}
		// Muted because the button handlers already store and redisplay the tab around this call.
		_bUpdating = true;
		lstSections.SelectedIndex = num;
		_bUpdating = false;
		SetSectionToSelected();
		tryAutoZoom();
	}

	private void DisplayGeneral()
	{
		if (_Opt.IsQSect)
		{
			((UsrQSectGenTab)usrGenTab).DisplayQSGeneralData();
		}
		else if (_Opt.IsLSect)
		{
			((UsrLSectGenTab)usrGenTab).DisplayLSGeneralData();
		}
	}

	private void StoreGeneral()
	{
		if (_Opt.IsQSect)
		{
			((UsrQSectGenTab)usrGenTab).StoreQSGeneralData();
		}
		else if (_Opt.IsLSect)
		{
			((UsrLSectGenTab)usrGenTab).StoreLSGeneralData();
		}
	}
}
