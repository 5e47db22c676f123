using System.Windows.Forms;

using WELBEBEX;

namespace C123AXGUI
{
	/// <summary>
	/// List entry for one applet (part) of the active road axis; shows its name.
	/// </summary>
	public class CRoadAxisApplet
	{
		public string Name;
		public short AppletIndex;

		public CRoadAxisApplet(short iIndex, string strName)
		{
			AppletIndex = iIndex;
			Name = strName;
		}

		/// <summary>
		/// Fills the list with the applets of the axis that is active in the manager.
		/// </summary>
		public static void FillListBox(ListBox.ObjectCollection pItems, ComManager pComMgr)
		{
			string[] aNames = (string[])pComMgr.IRoadAxis.GetApplets();
			for (short i = 0; i < aNames.Length; ++i)
				pItems.Add(new CRoadAxisApplet(i, aNames[i]));
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
