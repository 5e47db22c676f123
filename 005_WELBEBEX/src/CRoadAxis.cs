/*
 * Wraps the COM road axis and axis data interfaces for one axis at a time, chosen by index through
 * SetActiveAxis or StoreTo, so calls act on whichever axis the COM objects currently have active.
 * Most members catch COM exceptions and turn them into a false result, a -1 index or a fallback
 * value. The Description getter, the Draw flags, Update and ZoomExtents let COM exceptions reach
 * the caller. Booleans cross the COM boundary as short 1 or 0. Interactive picks hide the calling
 * form while the user works in the drawing and show it again on success and on failure.
 * FillCollection lists the axes from ComManager sorted for a combo box and then restores the
 * drawing's current axis.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Interop.C123YardXRXLib;

namespace WELBEBEX
{
	/// <summary>
	/// RoadAxis partly corresponds to the COM object CldRoadAxis
	/// </summary>
	[ComVisible(false)]
	public class CRoadAxis
	{

		/// <summary>
		/// Axis data and road axis COM objects; SetActiveAxis switches both of them to the same
		/// index.
		/// </summary>
		private	I123AxisData m_pAxData;
		private	I123RoadAxis m_pRoadAxis;
		private ComManager	m_pComMgr;

		/// <summary>
		/// Index of the last successful SetActiveAxis call; stays 0 until one succeeds.
		/// </summary>
		private short		m_iIndex;

		//---------------------------------------------

		private const ushort C123_RAPS_SHOW_RUBBER       =  0x01;
		/// <summary>
		/// These flags and SHOW_RUBBER above are OR-ed into the import flags of PickStation and
		/// PickCrossSlopeStation; only SHOW_RUBBER and SHOW_REVERSE_DIST are set in this class.
		/// </summary>
		private const ushort C123_RAPS_SHOW_ABS_DIST     =  0x10; 
		private const ushort C123_RAPS_SHOW_REVERSE_DIST =  0x20; 
		private const ushort C123_RAPS_REVERSE_RES_DIST  = 0x100; 
		private const ushort C123_RAPS_ABS_RES_DIST      = 0x200;

		public const ushort C123_RAPS_USE_OFFSET	= 0x01;
		public const ushort C123_RAPS_USE_3D_POINT	= 0x02;

		//---------------------------------------------

		public CRoadAxis()
		{
		}

		/// <summary>
		/// Inserts the axis of the chosen profile into the drawing again (as the administration
		/// dialog's "insert from profile" does); this object takes the profile's COM objects.
		/// </summary>
		internal bool StoreTo(ComManager pComMgr, CAxesListItem pItem)
		{
			// The COM objects are taken from pComMgr before activation, so the fields are replaced
			// even when activation fails; Update runs only once the axis is active.
			m_pComMgr = pComMgr;
			m_pAxData = pComMgr.IAxData;
			m_pRoadAxis = pComMgr.IRoadAxis;
			if (!SetActiveAxis(pItem.AxisDataIndex)) return false;
			Update();
			return true;
		}

		/// <summary>
		/// Activates no axis; m_iIndex stays 0 until SetActiveAxis succeeds.
		/// </summary>
		public CRoadAxis(
			I123AxisData pAxData,
			I123RoadAxis pRoadAxis,
			ComManager pComMgr)
		{
			m_pAxData = pAxData;
			m_pRoadAxis = pRoadAxis;
			m_pComMgr = pComMgr;
		}

		/// <summary>
		/// Activates the axis data object first and then the road axis. m_iIndex changes only if
		/// both calls succeed. If the second call throws, the axis data object has already
		/// switched.
		/// </summary>
		public bool SetActiveAxis(short iIndex)
		{
			try
			{
				m_pAxData.SetActive(iIndex);
				m_pRoadAxis.SetActive(iIndex);
				m_iIndex = iIndex;               
				return true;
			}
			catch
			{
				return false;
			}
		}

		public short Index
		{
			get{return m_iIndex;}
		}

		public string Description
		{
			// The getter is not guarded, so a COM error propagates; the setter swallows it and
			// only asserts in debug builds.
			get{return m_pRoadAxis.Description;}
			set 
            {
                try  
                {
                    m_pRoadAxis.Description = value;
                }
                catch {
                    System.Diagnostics.Debug.Assert(false);
                }
            }
		}

		public int SortIndex
		{
			// Reads fall back to 0 on COM failure, and failed writes are dropped silently.
			get
			{
				try
				{
					return m_pRoadAxis.SortIndex;
				}
				catch
				{
					return 0;
				}
			}
			set
			{
				try
				{
					m_pRoadAxis.SortIndex = value;
				}
                catch {}
			}
		}

		public double CalcEdgeDistance
		{
			// Falls back to 4 when the COM read fails; failed writes are ignored.
			get
			{
				try
				{
					return m_pRoadAxis.CalcEdgeDistance;
				}
				catch
				{
					return 4;
				}
			}
			set
			{
				try
				{
					m_pRoadAxis.CalcEdgeDistance = value;
				}
                catch {}
			}
		}

		/// <summary>
		/// The three drawing switches map any nonzero short to true and write 1 or 0; none of them
		/// catches COM errors.
		/// </summary>
		public bool Draw2dEdges
		{
			get
			{
				return m_pRoadAxis.Draw2dEdge != 0;
			}
			set
			{
				m_pRoadAxis.Draw2dEdge = value ? (short)1 : (short)0;
			}
		}
		public bool Draw3dEdges
		{
			get
			{
				return m_pRoadAxis.Draw3dEdge != 0;
			}
			set
			{
				m_pRoadAxis.Draw3dEdge = value ? (short)1 : (short)0;
			}
		}
		public bool DrawGradientSpiders
		{
			get
			{
				return m_pRoadAxis.DrawGradientSpiders != 0;
			}
			set
			{
				m_pRoadAxis.DrawGradientSpiders = value ? (short)1 : (short)0;
			}
		}

		public void Update()
		{
			m_pRoadAxis.Update();
		}

		public void ZoomExtents()
		{
			m_pRoadAxis.ZoomExtents();
		}

		/// <summary>
		/// Returns 0 on COM failure, which callers cannot tell apart from a side with no vertices;
		/// bLeft is passed as 1 for left and 0 for right.
		/// </summary>
		public int RoadWidthVertexCount(bool bLeft)
		{
			short iCount = 0;
			try 
			{
                iCount = m_pRoadAxis.RoadWidthVertexCount(bLeft ? (short)1 : (short)0);
			}
            catch 
    {
			}
			return iCount;
		}

		public bool GetRoadWidthVertex(
			bool bLeft,
			short iIndex,
			out double dStation,
			out double dValue,
			out ERoadWidthConnType eType,
			out bool bError)
		{
			short iType;
			int iError;

			try
			{
				// Converts the COM short type code to ERoadWidthConnType and any nonzero error
				// code to true. On failure every out value is reset (type eUnknown, error false)
				// and false is returned, so callers must check the result before using the vertex.
				m_pRoadAxis.GetRoadWidthVertex(bLeft? (short)1 : (short)0, iIndex, out dStation, out dValue, out iType, out iError);
				eType = (ERoadWidthConnType) iType;
				bError = iError != 0;
			}
			catch
			{
				dStation = 0;
				dValue = 0;
				eType = ERoadWidthConnType.eUnknown;
				bError = false;
				return false;
			}
			return true;
		}

		public void GetRoadWidthVertexError(
			bool bLeft,
			short iIndex,
			out bool bError,
			out string sError)
		{
			int iError;

			try
			{
                // Reads the error text for the same vertex; on failure bError is false and sError
                // is empty.
                m_pRoadAxis.GetRoadWidthVertexError(
					bLeft? (short)1 : (short)0, iIndex, out iError, out sError);
				bError = iError != 0;
			}
            catch 
    {
				bError = false;
				sError = "";
			}
		}

		/// <summary>
		/// iNewIndex receives the index the COM object reports for the vertex after the change; it
		/// is -1 when the call fails.
		/// </summary>
		public bool SetRoadWidthVertex(
			bool bLeft,
			short iIndex,
			double dStation,
			double dValue,
			ERoadWidthConnType eType,
			out short iNewIndex)
		{
			try
			{
				m_pRoadAxis.SetRoadWidthVertex(
					bLeft ? (short)1 : (short)0,
					iIndex,
					dStation,
					dValue,
					(short)eType,
					out iNewIndex);
			}
			catch
			{
				iNewIndex = -1;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Falls back to a width of 4 on failure, the same fallback value as CalcEdgeDistance.
		/// </summary>
		public double GetRoadWidthAt(bool bLeft, double dStation)
		{
			try
			{
				return m_pRoadAxis.GetRoadWidthAt(
					bLeft ? (short)1 : (short)0, dStation);
			}
            catch 
    {
				return 4;
			}
		}

		/// <summary>
		/// Update and BeginEditorCommand run before the form is hidden, so if either throws, the
		/// catch calls Show on a form that is still visible. The form is shown again however the
		/// pick ends.
		/// </summary>
		public bool PickStation(Control pParentForm, out double dStation)
		{
			try
			{
				m_pRoadAxis.Update();
				m_pComMgr.IApp.BeginEditorCommand();
				pParentForm.Hide();
				dStation = m_pRoadAxis.PickStationSimple();
			}
			catch
			{
				pParentForm.Show();
				dStation = 0;
				return false;
			}
			pParentForm.Show();
			return true;
		}

		/// <summary>
		/// Unlike the simple overload, no editor command is begun here, and the form's window
		/// handle is passed to the COM pick.
		/// </summary>
		public bool PickStation(
			Control pParentForm,
			out double dStation,
			out double dValue,
			out double dZ,
			out short iOutFlags,
			bool bLeft,
			bool bShowOld,
			double dStationOld,
			double dWidthOld)
		{
			try
			{
				double dValueOld = dWidthOld;

				// Example: bShowOld and bLeft together give 0x01 | 0x20 = 0x21; if neither is set,
				// the flags stay 0.
				ushort iImportFlags = 0;
				if (bShowOld)
				{
					iImportFlags = C123_RAPS_SHOW_RUBBER;
				}

				// set flag if the left road getting edited
				if (bLeft)
				{
					iImportFlags |= C123_RAPS_SHOW_REVERSE_DIST;
				}

				m_pRoadAxis.Update();
				pParentForm.Hide();

				m_pRoadAxis.PickStation(
					pParentForm.Handle, out dStation, out dValue, out dZ, out iOutFlags, (short)iImportFlags, dStationOld, dWidthOld);
			}
			catch
			{
				pParentForm.Show();
				dStation = 0;
				dValue = 0;
				dZ = 0;
				iOutFlags = 0;
				return false;
			}
			pParentForm.Show();
			return true;
		}

		public bool PickCrossSlopeStation(
			Control pParentForm,
			out double dStation,
			out double dValue,
			out double dZ,
			out short iOutFlags,
			bool bLeft,
			bool bShowOld,
			double dStationOld,
			double dValueOld)
		{
			try
			{
				// Only SHOW_RUBBER is set here; there is no left-side reverse-distance flag as in
				// PickStation.
				ushort iImportFlags = 0;
				if (bShowOld)
				{
					iImportFlags = C123_RAPS_SHOW_RUBBER;
				}

				m_pRoadAxis.Update();
				pParentForm.Hide();

				// Note: must pass dValueOld, since PickCrossSlopeStation() in the COM object
				// uses this value if iOutFlags == 0, i.e. no changes were made and the original (old) value should be used.
				m_pRoadAxis.PickCrossSlopeStation(
					pParentForm.Handle, out dStation, out dValue, out dZ, out iOutFlags, (short)iImportFlags, dStationOld, dValueOld);
				// Applies the same rule on this side, so dValue holds the old value whenever
				// iOutFlags reports no change.
				if (iOutFlags == 0)
					dValue = dValueOld;
			}
			catch
			{
				// On failure the old station and value come back instead of zeros, unlike in
				// PickStation.
				pParentForm.Show();
				dStation = dStationOld;
				dValue = dValueOld;
				dZ = 0;
				iOutFlags = 0;
				return false;
			}
			pParentForm.Show();
			return true;
		}

		/// <summary>
		/// The new vertex's index is the COM return value; -1 signals failure.
		/// </summary>
		public bool InsertRoadWidthVertex(bool bLeft, double dStation, double dValue, ERoadWidthConnType eType, out short iIndex)
		{
			try
			{
                iIndex = m_pRoadAxis.InsertRoadWidthVertex(bLeft ? (short)1 : (short)0,
					dStation, dValue, (short)eType);
			}
            catch 
    {
				iIndex = -1;
				return false;
			}
			return true;
		}

		public bool RemoveRoadWidthVertex(bool bLeft, short iIndex)
		{
			try
			{
                // Returns false only when the COM erase call throws.
                m_pRoadAxis.EraseRoadWidthVertex(bLeft ? (short)1 : (short)0, iIndex);
			}
            catch 
    {
				return false;
			}
			return true;
		}

		// count of cross slope vertices
		public int CrossSlopeVertexCount(bool bLeft)
		{
			// As with road widths, 0 is returned both for an empty side and for a COM failure.
			short iCount = 0;
			try
			{
				iCount = m_pRoadAxis.CrossSlopeVertexCount(
					bLeft ? (short)1 : (short)0);
			}
            catch 
    {
			}
			return iCount;
		}

		// returns cross slope, for reference see getRoadWidthVertex
		public bool GetCrossSlopeVertex(bool bLeft, short iIndex, out double dStation, out double dValue)
		{
			try
			{
				// Unlike road width vertices, cross slope vertices carry no type or error code.
				m_pRoadAxis.GetCrossSlopeVertex(bLeft ? (short)1 : (short)0,
												iIndex, out dStation, out dValue);
			}
			catch
			{
				dStation = 0;
				dValue = 0;
				return false;
			}
			return true;
		}

		// returns cross slope, for reference see getRoadWidthVertex
		public bool SetCrossSlopeVertex(bool bLeft, short iIndex, double dStation, double dValue, out short iNewIndex)
		{
			// iNewIndex works as in SetRoadWidthVertex and is -1 on failure.
			try
			{
				m_pRoadAxis.SetCrossSlopeVertex(bLeft ? (short)1 : (short)0,
					iIndex, dStation, dValue, out iNewIndex);
			}
			catch
			{
				iNewIndex = -1;
				return false;
			}
			return true;
		}

		public bool InsertCrossSlopeVertex(bool bLeft, double dStation, double dValue, out short iIndex)
		{
			try
			{
				iIndex = m_pRoadAxis.InsertCrossSlopeVertex(bLeft ? (short)1 : (short)0, dStation, dValue);
			}
			catch
			{
				iIndex = -1;
				return false;
			}
			return true;
		}

		public bool RemoveCrossSlopeVertex(bool bLeft, short iIndex)
		{
			try
			{
				m_pRoadAxis.EraseCrossSlopeVertex(bLeft ? (short)1 : (short)0, iIndex);
			}
            catch 
    {
				return false;
			}
			return true;
		}

		public bool AddRoadWidthPolyline(
			Control pParentForm, bool bLeft)
		{
			// Hide runs before the try block, unlike the other pick methods, and Update and
			// BeginEditorCommand are not called here.
			pParentForm.Hide();
			try
			{
                m_pRoadAxis.PickRoadWidthPolyline(pParentForm.Handle, bLeft ? (short)1 : (short)0);
			}
			catch
			{
				pParentForm.Show();
				return false;
			}
			pParentForm.Show();
			return true;
		}

		/// <summary>
		/// The wedge and spider methods share the Update, BeginEditorCommand, Hide order of the
		/// simple PickStation and its show-on-both-paths handling.
		/// </summary>
		public bool AddCrossSlopeWedges(Control pParentForm)
		{
			try
			{
				m_pRoadAxis.Update();
				m_pComMgr.IApp.BeginEditorCommand();
				pParentForm.Hide();
				m_pRoadAxis.AddCrossSlopeWedges();
			}
			catch
			{
				pParentForm.Show();
				return false;
			}
			pParentForm.Show();
			return true;
		}

		public bool EraseCrossSlopeWedges(Control pParentForm)
		{
			try
			{
				m_pRoadAxis.Update();
				m_pComMgr.IApp.BeginEditorCommand();
				pParentForm.Hide();
				m_pRoadAxis.EraseCrossSlopeWedges();
			}
			catch
			{
				pParentForm.Show();
				return false;
			}
			pParentForm.Show();
			return true;
		}

		public bool MoveGradientSpiders(Control pParentForm)
		{
			try
			{
				m_pRoadAxis.Update();
				m_pComMgr.IApp.BeginEditorCommand();
				pParentForm.Hide();
				m_pRoadAxis.MoveGradientSpiders();
			}
			catch
			{
				pParentForm.Show();
				return false;
			}
			pParentForm.Show();
			return true;
		}

		public ERoadCrossSlopeEditMode CrossSlopeEditMode
		{
			get
			{
				try 
				{
					// Casts the COM short to ERoadCrossSlopeEditMode. A failed read falls back to
					// eIndependent, and a failed write only asserts in debug builds.
					return (ERoadCrossSlopeEditMode) m_pRoadAxis.CrossSlopeEditMode;
				}
				catch
				{
					return ERoadCrossSlopeEditMode.eIndependent;
				}
			}
			set
			{
				try
				{
					m_pRoadAxis.CrossSlopeEditMode = (short)value;
				}
				catch
				{
					System.Diagnostics.Debug.Assert(false);
				}
			}
		}

		/// <summary>
		/// The coordinate getters return 0 on failure, which is indistinguishable from a real
		/// coordinate of 0.
		/// </summary>
		public double GetXat(double dStation)
		{
			try
			{
				return m_pRoadAxis.GetXat(dStation);
			}
            catch 
    {
				return 0;
			}
		}

		public double GetYat(double dStation)
		{
			try
			{
				return m_pRoadAxis.GetYat(dStation);
			}
            catch 
    {
				return 0;
			}
		}

		public double GetZat(double dStation)
		{
			try
			{
				return m_pRoadAxis.GetZat(dStation);
			}
            catch 
    {
				return 0;
			}
		}

		/// <summary>
		/// StartStation falls back to 0 and ignores failed writes; EndStation below is read-only.
		/// </summary>
		public double StartStation
		{
			get
			{
				try
				{
					return m_pRoadAxis.StartStation;
				}
				catch
				{
					return 0;
				}
			}
			set
			{
				try
				{
					m_pRoadAxis.StartStation = value;
				}
                catch {}
			}
		}

		public double EndStation
		{
			get
			{
				try
				{
					return m_pRoadAxis.EndStation;
				}
				catch
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Both margins are 0 when the COM call fails.
		/// </summary>
		public void GetVisibilityMargins(out double dStart, out double dEnd)
		{
			try
			{
				m_pRoadAxis.GetVisibiltyMargins(out dStart, out dEnd);
			}
			catch
			{
				dStart = 0;
				dEnd = 0;
			}
		}

		/// <summary>
		/// Failures are swallowed, so callers get no signal that synchronisation did not happen.
		/// </summary>
		public void SynchronizeCrossSlope(bool bLeft)
		{
			try
			{
				m_pRoadAxis.SynchronizeCrossSlope(bLeft ? (short)1 : (short)0);
			}
			catch {}
		}

		/// <summary>
		/// Fills pItems with one CAxesListItem per axis and returns the combo position of the
		/// drawing's current axis. The current index is read before the loop and passed to
		/// pComMgr.SetActiveAxis again afterwards, because the loop calls SetActiveAxis for each
		/// axis.
		/// </summary>
		public static int FillCollection(ComManager pComMgr, ComboBox.ObjectCollection pItems)
		{
			pItems.Clear();

			short iCurrentIndex = pComMgr.IDwg.GetCurrentRoadAxisIndex();

			ArrayList alAxisIndices = pComMgr.AxisIndices;

			foreach (int iAxisIndex in alAxisIndices)
			{
				CRoadAxis road = pComMgr.SetActiveAxis((short)iAxisIndex); 
				if (road != null)
				{
					int iSortIndex = road.SortIndex;
					CAxesListItem axis = new CAxesListItem((short)iAxisIndex, iSortIndex, road.Description);

					// add new item in sorted order
					CAxesListItem pSortedItem = null;

					// The insert position counts the items whose SortIndex is not greater than the
					// new one, which keeps the list sorted and places ties after existing equal
					// entries. With sort indices 1, 3, 3, 5 and a new 3, counting stops at 5,
					// giving position 3.
					int iSortedPosition = 0;
					foreach (CAxesListItem item in pItems)
					{
						// In debug builds, checks that the items seen so far are in ascending
						// SortIndex order.
						System.Diagnostics.Debug.Assert(pSortedItem == null || pSortedItem.SortIndex <= item.SortIndex);
						pSortedItem = item;
						if (item.SortIndex > iSortIndex)
						{
							break;
						}
						++iSortedPosition;
					}

					pItems.Insert(iSortedPosition, axis);
				}
			}

			// If the current axis is not in the list, the loop runs to the end and the returned
			// position equals pItems.Count.
			short iCurrentIndexPopUp = 0;
			foreach (CAxesListItem item in pItems)
			{
				if (item.AxisDataIndex == iCurrentIndex)
				{
					break;
				}
				++iCurrentIndexPopUp;
			}

			pComMgr.SetActiveAxis(iCurrentIndex);

			return iCurrentIndexPopUp;
		}

	}
}
