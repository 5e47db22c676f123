/*
 * Wraps one I123AreaProof COM object behind .NET types, turning its short 0/1 flags into bools,
 * int decimals into shorts and numbers into formatted strings. SetActiveAxis selects which area
 * the object refers to and records that index, and the other members then act on the currently
 * active area. The Description, SortIndex and FrameWidth setters and the pick, vertex-edit and
 * export commands swallow COM errors. The flag and decimal properties, Update, Erase, ZoomExtents
 * and PerimeterValueString let COM errors propagate.
 */
using System.Diagnostics;

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Interop.C123YardXRXLib;

namespace WELBEBEX
{
[ComVisible(false)]
public class CAreaProof
{
	public CAreaProof(I123AreaProof pAreaProof)
	{
		m_pIAreaProof = pAreaProof;
	}

	//functions-----------------
	public bool SetActiveAxis(short iIndex)
	{
		try
		{
			// m_iIndex is updated only after SetActive succeeds, so a failed call leaves Index at
			// the previously active area, which is 0 before any success.
			m_pIAreaProof.SetActive(iIndex);
			//ok perform restore now
			m_iIndex = iIndex;
			return true;
		}
		catch
		{
			return false;
		}
	}

	//access--------------------
	public I123AreaProof IAreaProof
	{
		get{return m_pIAreaProof;}
	}
	public short Index
	{
		get{return m_iIndex;}
	}
	public string Description
	{
		get
		{
			return m_pIAreaProof.Description;
		}
		set
		{
			try
			{
				m_pIAreaProof.Description = value;
			}
			catch
			{
				// A failure only trips a debug assertion, and the caller gets no signal.
				Debug.Assert(false);
				//never show an Errormessage, just leave it!!
			}
		}
	}

	public int SortIndex
	{
		get
		{
			try
			{
				return m_pIAreaProof.SortIndex;
			}
			catch
			{
				// A failing read reports 0 instead of an error.
				return 0;
			}
		}
		set
		{
			try
			{
				m_pIAreaProof.SortIndex = value;
			}
			catch
			{
				//never show an Errormessage, just leave it!!
			}
		}
	}
	public void Update()
	{
		m_pIAreaProof.Update();
	}
	public void Erase()
	{
		m_pIAreaProof.Erase();
	}
	public void ZoomExtents()
	{
		m_pIAreaProof.ZoomExtents();
	}
	public string AreaValueString()
	{
		try
		{
			double dVal;
			dVal = m_pIAreaProof.AreaValue;
			short iDecs;
			iDecs = m_pIAreaProof.AreaValueDecimals;
			// With 2 decimals the mask is "#0.00", so 1234.5 reads "1234.50" and 0.456 reads
			// "0.46".
			string strMask = ComManager.GetFloatingMaskFromDecimals(iDecs);
			return dVal.ToString(strMask);
		}
		catch
		{
			// Any COM failure yields an empty string.
			return "";
		}

	}
	public string PerimeterValueString()
	{
		double dVal;
		dVal = m_pIAreaProof.PerimeterValue;
		short iDecs = m_pIAreaProof.PerimeterValueDecimals;
		string strMask = ComManager.GetFloatingMaskFromDecimals(iDecs);
		return dVal.ToString(strMask);
	}
	public bool Closed
	{
		get
		{
			// Any nonzero value counts as true, and the setter always stores exactly 1 or 0. The
			// other flag properties below work the same way.
			if (m_pIAreaProof.Closed == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.Closed = (short)((value)?(1):(0));
		}
	}
	public bool DrawDescription
	{
		get
		{
			if (m_pIAreaProof.DrawDescription == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawDescription = (short)((value)?(1):(0));
		}
	}
	public bool DrawAreaValue
	{
		get
		{
			if (m_pIAreaProof.DrawAreaValue == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawAreaValue = (short)((value)?(1):(0));
		}
	}
	public bool DrawPerimeterValue
	{
		get
		{
			if (m_pIAreaProof.DrawPerimeterValue == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawPerimeterValue = (short)((value)?(1):(0));
		}
	}
	public bool DrawCenterOfGravity
	{
		get
		{
			if (m_pIAreaProof.DrawCenterOfGravity == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawCenterOfGravity = (short)((value)?(1):(0));
		}
	}
	public bool DrawOrigin
	{
		get
		{
			if (m_pIAreaProof.DrawOrigin == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawOrigin = (short)((value)?(1):(0));
		}
	}
	public bool DrawFrame
	{
		get
		{
			if (m_pIAreaProof.DrawFrame == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawFrame = (short)((value)?(1):(0));
		}
	}
	public bool DrawTable
	{
		get
		{
			if (m_pIAreaProof.DrawTable == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawTable = (short)((value)?(1):(0));
		}
	}
	public bool DrawVertices
	{
		get
		{
			if (m_pIAreaProof.DrawVertices == 0) return false;
			else return true;
		}
		set
		{
			m_pIAreaProof.DrawVertices = (short)((value)?(1):(0));
		}
	}
	public string FrameWidth
	{
		get
		{
			// Formatted with ComManager.DistanceMask, which shows two decimals, so 2.5 reads
			// "2.50".
			return m_pIAreaProof.FrameWidth.ToString(ComManager.DistanceMask);
		}
		set
		{
			try
			{
				m_pIAreaProof.FrameWidth = Convert.ToDouble(value);
			}
			catch
			{
				//Never show Errormessage...
			}
		}
	}
	public int AreaValueDecimals
	{
		get
		{
			return m_pIAreaProof.AreaValueDecimals;
		}
		set
		{
			// The int is cast to short, so values outside the short range wrap around.
			m_pIAreaProof.AreaValueDecimals = (short)value;
		}
	}
	public int PerimeterValueDecimals
	{
		get
		{
			return m_pIAreaProof.PerimeterValueDecimals;
		}
		set
		{
			m_pIAreaProof.PerimeterValueDecimals = (short)value;
		}
	}
	public int VertexDecimals
	{
		get
		{
			return m_pIAreaProof.VertexDecimals;
		}
		set
		{
			m_pIAreaProof.VertexDecimals = (short)value;
		}
	}
	public bool GetVertex(int iIndex, out double dX, out double dY)
	{
		try
		{
			// On failure both outputs are set to zero and false is returned, because out
			// parameters must be assigned on every path.
			m_pIAreaProof.GetVertex(iIndex, out dX, out dY);
		}
		catch
		{
			dX = 0;
			dY = 0;
			return false;
		}
		return true;
	}
	public void PickStartIndexVertex()
	{
		try
		{
			m_pIAreaProof.PickStartIndexVertex();
		}
		catch
		{
		}
	}
	public void PickOrigin()
	{
		try
		{
			m_pIAreaProof.PickOrigin();
		}
		catch
		{
		}
	}
	public void PickOriginMultiple(string strIndices)
	{
		try
		{
			m_pIAreaProof.PickOriginMultiple(strIndices);
		}
		catch
		{
		}
	}
	public void MoveFrame()
	{
		try
		{
			m_pIAreaProof.MoveFrame();
		}
		catch
		{
		}
	}
	public void PickPolyline()
	{
		try
		{
			m_pIAreaProof.PickPolyline();
		}
		catch
		{
		}
	}
	public void PickVertexPosition(int iIndex)
	{
		try
		{
			m_pIAreaProof.PickVertexPosition(iIndex);
		}
		catch
		{
		}
	}
	public void AddVertex(int iIndex)
	{
		try
		{
			m_pIAreaProof.AddVertex(iIndex);
		}
		catch
		{
		}
	}
	public void RemoveVertex(int iIndex)
	{
		try
		{
			m_pIAreaProof.RemoveVertex(iIndex);
		}
		catch
		{
		}
	}
	public void ExportToFile(string strFilename)
	{
		try
		{
			m_pIAreaProof.WriteToFile(strFilename);
		}
		catch
		{
		}
	}
	public void ExportToFileMultiple(string strFilename, string strIndices)
	{
		try
		{
			// The COM method takes the indices before the file name, which is the reverse of this
			// wrapper's parameter order.
			m_pIAreaProof.WriteToFileMultiple(strIndices, strFilename);
		}
		catch
		{
		}
	}

	//variables-----------------
	private I123AreaProof	m_pIAreaProof;
	private short			m_iIndex;
}
}
