/*
 * Exposes the host's command entry points as a COM class. Each entry point opens one modal dialog
 * over a ComManager that is created once and shared by all calls on this instance. Each one first
 * sets the thread culture to en-US, then rebuilds any index lists its dialog reads from the
 * drawing, then shows the dialog and returns true only when the dialog closes with OK.
 */
using System.Threading;
using System.Globalization;

using System.Windows.Forms;
using System.Runtime.InteropServices;

using WELBEBEX;

[ClassInterface(ClassInterfaceType.None)]
[Guid("6AB9FCD5-1140-4129-A733-ECFB76D719F3")]
[ProgId("WELBEBEX.AXISGUI")]
[ComVisible(true)]
public class CoSELVINOR : IAxisGUI
{
	#region class CoSELVINOR
	private ComManager m_pComMgr;

	//functions-----------------
	public CoSELVINOR()
	{
		m_pComMgr = new ComManager();
	}
	public bool Execute123AXOPT()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		m_pComMgr.BuildRoadAxesArray();
		CDlg123AXOPT dlg = new CDlg123AXOPT(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}
	public bool Execute123FLAECHEOPT()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		// Lists are rebuilt on every call, so the dialog sees the objects currently in the
		// drawing. The bool result is ignored, so a failed build leaves an empty or partial list.
		m_pComMgr.BuildAreaProofArray();
		CDlg123FLAECHEOPT dlg = new CDlg123FLAECHEOPT(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}
	public bool Execute123QS()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		m_pComMgr.BuildRoadAxesArray();
		m_pComMgr.BuildSurfaceArray();
		CDlg123QS_ dlg = new CDlg123QS_(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}
	public bool Execute123DA66IMPORT()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		C123DA66IMPORT dlg = new C123DA66IMPORT(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}
	public bool Execute123TXT2DA11()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		// This is the only dialog here that is built without the ComManager.
		CDlg123TXT2DA11 dlg = new CDlg123TXT2DA11();
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}
	public bool Execute123LINIE()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		CDlg123LINIE dlg = new CDlg123LINIE(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}

	public bool Execute123BLOCKPRUEF()
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		Dlg123BLOCKPRUEF dlg = new Dlg123BLOCKPRUEF(m_pComMgr);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}

	public bool Execute123AXKOTE(double[] arCoords)
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		m_pComMgr.BuildRoadAxesArray();
		Dlg123AXKOTE dlg = new Dlg123AXKOTE(m_pComMgr, arCoords);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}

	public bool Execute123POLYSEG(long iObjectOldId, double[] arCoords)
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		Dlg123POLYSEG dlg = new Dlg123POLYSEG(m_pComMgr, iObjectOldId, arCoords);
		if (dlg.ShowDialog() == DialogResult.OK)
			return true;
		else
			return false;
	}

	public bool PickSectTerrainLine(bool bLSect, out string sTerrainName)
	{
		//Activate US-Culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

		DlgSelectTerrainLine dlg = new DlgSelectTerrainLine(m_pComMgr, bLSect);
		DialogResult result = dlg.ShowDialog();
		// The name is read whatever the dialog result, so the out parameter is filled on every
		// path and the return value tells whether the pick was confirmed.
		sTerrainName = dlg.SelectedTerrainName;

		if (result == DialogResult.OK)
			return true;
		else
			return false;
	}
	#endregion class CoSELVINOR
}
