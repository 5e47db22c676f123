/*
 * Edits the left and right road-width vertices of the active road axis in two station/value lists
 * plus a shared detail panel for the selected vertex. Every edit goes straight to the axis through
 * m_pAxis; the lists are then rebuilt from the axis with FillWidthList, so the axis is the only
 * source of truth. Initialize must run before any other call, because every path reads m_pAxis.
 * Event handlers share m_bIsUpdating as a reentrancy guard: selecting in one list first commits
 * pending detail edits, then clears the other list's selection. Export and import move whole width
 * lists to and from files; an import ends in Replace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WELBEBEX.ExportImport.Core;
using WELBEBEX.Export;

namespace WELBEBEX
{
	[ComVisible(false)]
	public partial class CUsrTabWidths : System.Windows.Forms.UserControl, IAxisWidthStations
	{

#region " Construction and destruction "

		public CUsrTabWidths() 
		{
			//required by WinForm designer
			InitializeComponent();

			m_bIsUpdating = false
			;
			m_pSelItem = null;

			lstLeftWidth.PickVertexFromDwgButton.Visible = false;	// not yet implemented
			lstRightWidth.PickVertexFromDwgButton.Visible = false;	// not yet implemented

			// With no selection yet, this empties the text boxes and disables the connection-type
			// combo.
			ShowDetails();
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
		//UserControl overrides dispose to clean up the component list.

#endregion

		public void Initialize(ComManager pComMgr)
		{
			m_pComMgr = pComMgr;
			m_pAxis = m_pComMgr.GetActiveAxis();
		}

		public void StoreData()
		{
			StoreDetails();
		}

		public void DisplayData()
		{
			// The guard makes the selection-changed handlers ignore the SelectedIndex changes that
			// the refill causes, so no half-built item gets stored.
			m_bIsUpdating = true;

			FillWidthList(true, -1);
			FillWidthList(false, -1);

			m_pSelItem = null;

			ShowDetails();

			m_bIsUpdating = false;
		}

		private void FillWidthList(bool bLeft, short iNewSelected)
		{
			CUsrStationValueList pList = bLeft==true ? lstLeftWidth : lstRightWidth;

			pList.Items.Clear();

			// Each list item keeps its chain index i, and later axis calls use that index. A
			// vertex the axis refuses to return is left out.
			int vcount = m_pAxis.RoadWidthVertexCount(bLeft);

			for(short i=0; i < vcount; i++)
			{
				double station, value;
				ERoadWidthConnType type;
				bool bPickable;

				if(m_pAxis.GetRoadWidthVertex(bLeft, i, out station, out value, out type, out bPickable))
				{
					CRoadWidthItem item = new CRoadWidthItem();
					item.Set(i, station, value, type, bPickable, true);
					pList.Items.Add(item);
				}
			}

			pList.SelectedIndex = iNewSelected;
		}

		private void ShowDetails()
		{
			if(m_pSelItem!=null)
			{
				txtStation.Text = m_pSelItem.StationString;
				txtValue.Text = m_pSelItem.ValueString;

				cmbConnectionType.Enabled = true;

				// The case order must match the item order of cmbConnectionType in the designer. A
				// type not listed here leaves the combo's previous selection in place.
				switch(m_pSelItem.ConnType)
				{
					case ERoadWidthConnType.eLinear:			cmbConnectionType.SelectedIndex = 0; break;
					case ERoadWidthConnType.e2Parabel:		cmbConnectionType.SelectedIndex = 1; break;
					case ERoadWidthConnType.e2ParabelWithLine:	cmbConnectionType.SelectedIndex = 2; break;
					case ERoadWidthConnType.eArcStart:		cmbConnectionType.SelectedIndex = 3; break;
					case ERoadWidthConnType.eArcEnd:			cmbConnectionType.SelectedIndex = 4; break;
					case ERoadWidthConnType.eStraight:			cmbConnectionType.SelectedIndex = 5; break;
				}

				bool bError;
				string sErrMsg;
				// Reads the axis's error state for this vertex, so the info label appears only
				// while the axis reports a problem there.
				m_pAxis.GetRoadWidthVertexError(m_bLeftSelected, m_pSelItem.ChainIndex, out bError, out sErrMsg);
				lblError.Text = sErrMsg;
				lblError.Visible = bError;
			}
			else
			{
				txtStation.Text = "";
				txtValue.Text = "";
				cmbConnectionType.SelectedIndex = 0;

				cmbConnectionType.Enabled = false;
			}
		}

		/// <summary>
		/// Writes the edited station, value and type of one vertex back to the axis, but only when
		/// something changed. It returns false if there is no item, a text fails to parse, or
		/// nothing differs. It returns true if anything was modified, even when the axis rejects
		/// the write; in that case newIndex keeps the caller's value.
		/// </summary>
		private static bool SaveDetails(CUsrTabWidths control, CRoadAxis axis, CRoadWidthItem selectedItem, string stationText, string valueText, ERoadWidthConnType connectionType, bool isLeft, ref short newIndex)
		{
			if (selectedItem == null)
			{
				return false;
			}

			double station, value;
			ERoadWidthConnType type;

			bool bModified = false;

			// Text equal to the item's own formatted string keeps the stored double, so a value
			// shown rounded as "12.500" is not replaced by its parsed, rounded form. Parsing uses
			// the current culture.
			if(selectedItem.StationString==stationText) station = selectedItem.Station; else {if(!double.TryParse(stationText, out station)) return false;bModified = true;}
			if(selectedItem.ValueString==valueText) value = selectedItem.Value; else {if(!double.TryParse(valueText, out value)) return false;bModified = true;}

			if(selectedItem.ConnType==connectionType) type = connectionType; else {type = connectionType;bModified = true;}

			if(bModified==false) return false;

			short index;
			if(axis.SetRoadWidthVertex(isLeft, selectedItem.ChainIndex, station, value, type, out index) == true)
			{
				newIndex = index;
				// The axis may reorder vertices by station, so the item takes the index the axis
				// returns.
				selectedItem.Set(index, station, value, type, false, false);
			}
			return true;
		}
		private void StoreDetails()
		{
			ERoadWidthConnType type;
			// An unselected combo (index -1) maps to eUnknown.
			switch(cmbConnectionType.SelectedIndex)
			{
				case 0:		type = ERoadWidthConnType.eLinear; break;
				case 1:		type = ERoadWidthConnType.e2Parabel; break;
				case 2:		type = ERoadWidthConnType.e2ParabelWithLine; break;
				case 3:		type = ERoadWidthConnType.eArcStart; break;
				case 4:		type = ERoadWidthConnType.eArcEnd; break;
				case 5:		type = ERoadWidthConnType.eStraight; break;
				default:		type = ERoadWidthConnType.eUnknown; break;
			}

			short index = -1;
			bool changed = SaveDetails(this, m_pAxis, m_pSelItem, txtStation.Text, txtValue.Text, type, m_bLeftSelected, ref index);
			// The refill selects the vertex at its possibly new index. With -1, nothing is
			// selected.
			if (changed)
				FillWidthList(m_bLeftSelected, index);

		}

		private void AddVertex(bool bLeft)
		{
			CUsrStationValueList pList = bLeft==true ? lstLeftWidth : lstRightWidth;

			int count = m_pAxis.RoadWidthVertexCount(bLeft);

			short newIndex;
			// The midpoint rule applies only when the selection is in this same list and is not
			// the last vertex. Example: selected station 100, value 3.0 and next station 120,
			// value 4.0 insert station 110, value 3.5, linear.
			if(m_pSelItem!=null && m_bLeftSelected==bLeft && m_pSelItem.ChainIndex<count-1)
			{
				CRoadWidthItem next = (CRoadWidthItem) pList.Items[m_pSelItem.ChainIndex+1];
				if(!m_pAxis.InsertRoadWidthVertex(bLeft, (m_pSelItem.Station+next.Station)/2,  (m_pSelItem.Value+next.Value)/2, ERoadWidthConnType.eLinear, out newIndex))
				{
					return;
				}
			}
			else
			{
				// Otherwise a vertex is appended 1 station unit past the last one, with the same
				// width.
				var last = pList.Items.Cast<CRoadWidthItem>().Last();
				if(!m_pAxis.InsertRoadWidthVertex(bLeft, last.Station+1, last.Value, ERoadWidthConnType.eLinear, out newIndex))
				{
					return;
				}
			}

			FillWidthList(bLeft, newIndex);
		}

		private void RemoveVertex(bool bLeft)
		{
			Debug.Assert(bLeft == m_bLeftSelected);
			CUsrStationValueList pList = bLeft==true ? lstLeftWidth : lstRightWidth;
			if(pList==null) return;

			if(m_pSelItem==null)
			{
				if(pList.SelectedItems.Count==0)
				{
					return;
				}

				// Keyed by chain index so removal can run from the highest index down. Selected 2
				// and 5 removes 5 first; removing 2 first would shift 5 to 4.
				SortedList sortedList = new SortedList(pList.SelectedItems.Count);

				foreach(ListViewItem item in pList.SelectedItems)
				{
					CRoadWidthItem lvi = (CRoadWidthItem) item;
					if(lvi!=null)
					{
						sortedList.Add(lvi.ChainIndex, lvi);
					}
				}

				for(int i=sortedList.Count-1; i>=0; i--)
				{
					CRoadWidthItem lvi = (CRoadWidthItem) sortedList.GetByIndex(i);
					m_pAxis.RemoveRoadWidthVertex(bLeft, lvi.ChainIndex);
				}

				FillWidthList(bLeft, -1);
			}
			else 
			{
				if(bLeft==m_bLeftSelected && m_pAxis.RemoveRoadWidthVertex(bLeft, m_pSelItem.ChainIndex)==true)
				{
					FillWidthList(bLeft, -1);
				}
			}
		}

		private bool m_bIsUpdating;
		private CRoadWidthItem m_pSelItem;
		private bool m_bLeftSelected;

		private ComManager m_pComMgr;
		private CRoadAxis m_pAxis;
		private void lstLeftWidth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bIsUpdating) return;
			m_bIsUpdating = true;

			StoreDetails();
			lstRightWidth.SelectedIndex = -1;

			m_bLeftSelected = true;

			m_pSelItem = (CRoadWidthItem) lstLeftWidth.SelectedItem;

			ShowDetails();
			m_bIsUpdating = false;
		}

		private void lstRightWidth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bIsUpdating) return;
			m_bIsUpdating = true;

			StoreDetails();
			lstLeftWidth.SelectedIndex = -1;

			m_bLeftSelected = false;
			m_pSelItem = (CRoadWidthItem) lstRightWidth.SelectedItem;

			ShowDetails();
			m_bIsUpdating = false;
		}

		private void lstLeftWidth_AddButtonClick(object sender, System.EventArgs e)
		{
			AddVertex(true);
		}

		private void lstRightWidth_AddButtonClick(object sender, System.EventArgs e)
		{
			AddVertex(false);
		}

		private void lstLeftWidth_RemoveButtonClick(object sender, System.EventArgs e)
		{
			RemoveVertex(true);
		}

		private void lstRightWidth_RemoveButtonClick(object sender, System.EventArgs e)
		{
			RemoveVertex(false);
		}

		private void btnPickCoords_Click(object sender, System.EventArgs e)
		{
			if(m_pSelItem==null) return;

			double station, value, height;

			// For picking in the drawing, the left width is passed with its sign flipped, and the
			// picked value is flipped back below.
			double value2 = m_pSelItem.Value;
			if (m_bLeftSelected) value2 *= -1;

			short btnflags;
			if (m_pAxis.PickStation(ParentForm, out station, out value, out height, out btnflags, m_bLeftSelected, true, m_pSelItem.Station, value2) == true)
			{
				if (m_bLeftSelected) value *= -1;
				// Flags 0 means only a station was picked, so the existing width is kept.
				if (btnflags == 0) value = m_pSelItem.Value;

				short index;
				if (m_pAxis.SetRoadWidthVertex(m_bLeftSelected, m_pSelItem.ChainIndex, station, value, m_pSelItem.ConnType, out index))
				{
					FillWidthList(m_bLeftSelected, index);
				}

				// Bit 0x02 also derives a cross slope from the picked height relative to the axis
				// height. Example: height 101.0, axis 100.75, width 2.5 give slope 0.1.
				if ((btnflags & 0x02) > 0)
				{
					double z_cl;
					z_cl = m_pAxis.GetZat(station);
					double cs = (height - z_cl) / value;
					m_pAxis.InsertCrossSlopeVertex(m_bLeftSelected, station, cs, out index);
				}
			}
		}

		private void cmbConnectionType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_bIsUpdating) return;
			m_bIsUpdating = true;

			// StoreDetails commits the new type; ShowDetails then refreshes the error label for
			// it.
			StoreDetails();
			ShowDetails();

			m_bIsUpdating = false;
		}

		private void txtStation_Leave(object sender, System.EventArgs e)
		{
			if(m_bIsUpdating) return;
			m_bIsUpdating = true;

			// Leaving the box commits the edit, so typing alone changes nothing on the axis.
			StoreDetails();

			m_bIsUpdating = false;
		}

		private void txtValue_Leave(object sender, System.EventArgs e)
		{
			if(m_bIsUpdating) return;
			m_bIsUpdating = true;

			StoreDetails();

			m_bIsUpdating = false;
		}

		private void lstLeftWidth_AddPolylineButtonClick(object sender, System.EventArgs e)
		{
			// The axis handles the polyline interaction itself; the list is only refreshed when it
			// reports success.
			if(m_pAxis.AddRoadWidthPolyline(ParentForm, true)==true)
			{
				FillWidthList(true, -1);
			}
		}

		private void lstRightWidth_AddPolylineButtonClick(object sender, System.EventArgs e)
		{
			if(m_pAxis.AddRoadWidthPolyline(ParentForm, false)==true)
			{
				FillWidthList(false, -1);
			}
		}

		private void buttonExport_Click(object sender, EventArgs e)
        {
            var left = lstLeftWidth.Items.Cast<CRoadWidthItem>().ToList();
            var right = lstRightWidth.Items.Cast<CRoadWidthItem>().ToList();

            // Items are taken from the lists as shown, not read again from the axis.
            AxisWidthExport.Save(m_pAxis.Description, left, right);
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            AxisWidthImport.Load(this);
        }

        /// <summary>
        /// Replaces one side's vertices with the given data: the first vertex is overwritten, and
        /// the rest are inserted. data must hold at least one entry, and ExtraValue is cast
        /// directly to ERoadWidthConnType.
        /// </summary>
        public void Replace(List<StationData> data, Side side)
        {
			bool left = side == Side.Left;

			m_pSelItem = null;

			// remove all but first vertex
			int count = m_pAxis.RoadWidthVertexCount(left);
			// Removes from the end down to index 1, so the remaining indices stay valid and vertex
			// 0 survives to be overwritten.
			for (int i=count-1;i>0;i--)
            {
				bool rem = m_pAxis.RemoveRoadWidthVertex(left, (short)i);
				if (!rem && Debugger.IsAttached) Debugger.Break();
            }

			// replace first vertex
			var first = data[0];
			m_pAxis.SetRoadWidthVertex(left, 0, first.Station, first.Value, (ERoadWidthConnType)first.ExtraValue, out _);

			// spawn other vertices
			for (int i=1;i<data.Count;++i)
            {
				StationData sd = data[i];
				bool succ = m_pAxis.InsertRoadWidthVertex(left, sd.Station, sd.Value, (ERoadWidthConnType)sd.ExtraValue, out short index);
				// Inserting in order should put entry i at chain index i. A different index, such
				// as from data not sorted by station, breaks into an attached debugger.
				if (i != index && Debugger.IsAttached) Debugger.Break();
            }


            FillWidthList(left, 0);
            ShowDetails();
        }

		private void buttonClearLeft_Click(object sender, EventArgs e)
		{
            ClearWidthList(Side.Left);
		}

		private void buttonClearRight_Click(object sender, EventArgs e)
		{
            ClearWidthList(Side.Right);
        }

		private void ClearWidthList(Side side)
        {
            bool left = side == Side.Left;
            CUsrStationValueList pList = left ? lstLeftWidth : lstRightWidth;

            int count = pList.Items.Count;
			// remove all but first vertex
            for (short i = 1; i < count; i++)
            {
                // Each removal shifts the next vertex down into index 1. Example: with 4 items,
                // index 1 is removed three times, leaving only vertex 0.
                m_pAxis.RemoveRoadWidthVertex(left, 1);
            }

			// reset first vertex
            var sp = (CRoadWidthItem)pList.Items[0];
            short newIndex = -1;
            {
                // Resets vertex 0 to station 0 and width 2.5 with a linear connection. The strings
                // are formatted the same way SaveDetails parses them, so an already reset vertex
                // is left untouched.
                SaveDetails(this, m_pAxis, sp, (0.0).ToString("0.000"), (2.5).ToString("0.000"), ERoadWidthConnType.eLinear, left, ref newIndex);
            }

            FillWidthList(left, 0);
            ShowDetails();
        }
    }
}
