/*
 * Edits a station range, an interval, a start index and a name prefix and suffix for inserting
 * several cross sections. It also keeps a label previewing how many sections would be inserted and
 * which names they get. Every numeric read in the preview and in GetData goes through GetFigures,
 * which substitutes fixed values for unparsable text instead of throwing. Leave handlers rewrite
 * the station fields in StationMask format. The pick buttons hide the form while a station is
 * picked on the active axis. The caller reads the results with GetData after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX
{
	public partial class CDlg123QS_Multiple : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button btnHelp;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label lblControlMsg;
		private System.Windows.Forms.Label lblQSectDescription;
		private System.Windows.Forms.Button btnPickStart;
		private System.Windows.Forms.Button btnPickEnd;
		internal System.Windows.Forms.TextBox txtStartStation;
		internal System.Windows.Forms.Label lblStartStation;
		internal System.Windows.Forms.TextBox txtEndStation;
		internal System.Windows.Forms.Label lblEndStation;
		internal System.Windows.Forms.TextBox txtInterval;
		internal System.Windows.Forms.Label lblInterval;
		internal System.Windows.Forms.TextBox txtStartIndex;
		internal System.Windows.Forms.Label lblStartIndex;
		internal System.Windows.Forms.TextBox txtPrefix;
		internal System.Windows.Forms.Label lblPrefix;
		internal System.Windows.Forms.TextBox txtSuffix;
		internal System.Windows.Forms.Label lblSuffix;

		/// <summary>
		/// Help context that btnHelp_Click passes to IApp.CallHelp.
		/// </summary>
		const Int16 C123HELP_QSECT_DRAW_SURFACE = 100;

		private System.ComponentModel.IContainer components;
		private ComManager m_pComMgr;
		private System.Windows.Forms.ToolTip ToolTip;
		/// <summary>
		/// Owner window passed to PickStation when a station is picked.
		/// </summary>
		private System.Windows.Forms.Form m_pMainDlg;
		
		public CDlg123QS_Multiple(System.Windows.Forms.Form pMainDlg, ComManager pComMgr,
			double dStartStation, double dEndStation, double dInterval, int iStartIndex, string sPrefix, string sSuffix)
		{
			//
			// Required for Windows Form Designer support
			//

			this.InitializeComponent();

			m_pMainDlg = pMainDlg;
			m_pComMgr = pComMgr;
			txtStartStation.Text = dStartStation.ToString(ComManager.StationMask);
			txtEndStation.Text = dEndStation.ToString(ComManager.StationMask);
			txtInterval.Text = dInterval.ToString(ComManager.StationMask);
			txtStartIndex.Text = iStartIndex.ToString();
			txtPrefix.Text = sPrefix;
			txtSuffix.Text = sSuffix;

			// Run once here so the preview label already reflects the initial values before any
			// edit.
			UpdateControlMessage();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Uses the same fallbacks as the preview, so bad text yields defaults rather than an
		/// exception.
		/// </summary>
		public void GetData(out double dStartStation, out double dEndStation, out double dInterval, out int iStartIndex, out string sPrefix, out string sSuffix)
		{
			GetFigures(out dStartStation, out dEndStation, out dInterval, out iStartIndex);
			sPrefix = txtPrefix.Text;
			sSuffix = txtSuffix.Text;
		}

		/// <summary>
		/// Each field is parsed on its own, so one bad field does not affect the others. The null
		/// provider means the current culture's number format is used. With all fields blank, the
		/// result is start 0, end 1, interval 1 and index 1.
		/// </summary>
		private void GetFigures(out double dStartStation, out double dEndStation, out double dInterval, out int iStartIndex)
		{
			System.Globalization.NumberFormatInfo FI = null; 
			try
			{
				dStartStation = (Convert.ToDouble(txtStartStation.Text, FI));
			}
			catch
			{
				dStartStation = 0.0;
			}

			try
			{
				dEndStation = (Convert.ToDouble(txtEndStation.Text, FI));
			}
			catch
			{
				dEndStation = 1.0;
			}
			
			try
			{
				dInterval = (Convert.ToDouble(txtInterval.Text, FI));
			}
			catch
			{
				dInterval = 1.0;
			}

			try
			{
				iStartIndex = (Convert.ToInt32(txtStartIndex.Text));
			}
			catch
			{
				iStartIndex = 1;
			}
		}

		/// <summary>
		/// Checks the order of the stations first and the section count second, and stops at the
		/// first problem it reports.
		/// </summary>
		private void UpdateControlMessage()
		{
			double dStartStation, dEndStation, dInterval;
			int iStartIndex;

			GetFigures(out dStartStation, out dEndStation, out dInterval, out iStartIndex);

			// A reversed range is reported before any division is done.
			if(dEndStation < dStartStation)
			{
				lblControlMsg.Text = "Die Endstation muss größer als die Anfangsstation sein.";
				return;
			}

			// Count includes both ends. Example: start 0, end 100, interval 20 gives floor(5) + 1
			// = 6 sections. Since end >= start here, the count is 0 or less only when the division is
			// negative or not finite, so an interval of 0 or a negative interval inserts nothing.
			int iCntSections = ((int)Math.Floor((dEndStation - dStartStation) / dInterval) + 1);
			// The explicit zero test does not depend on what the int cast yields for an infinite
			// or NaN quotient. For example, start 5, end 5 and interval 0 give 0/0.
			if(dInterval == 0.0 || iCntSections <= 0)
			{
				lblControlMsg.Text = "Es können keine Querprofile einfügt werden.";
				return;
			}

			// Example: start index 1 with 6 sections gives 6 here, start + count - 1.
			int lastIndex = iStartIndex + iCntSections - 1;
			lblControlMsg.Text = "Es werden " + iCntSections.ToString() + " Querprofile einfügt. " +
				"Die Bezeichnungen lauten von \"" + txtPrefix.Text + iStartIndex.ToString() + txtSuffix.Text + "\" bis \"" + 
				txtPrefix.Text + lastIndex.ToString() + txtSuffix.Text + "\".";

		}

		/// <summary>
		/// Shared text-changed handler. It recomputes the preview on each edit, so partly typed
		/// values are shown through the GetFigures fallbacks.
		/// </summary>
		private void txtAny_TextChanged(object sender, System.EventArgs e)
		{
			UpdateControlMessage();
		}

		/// <summary>
		/// Invalid text becomes 0.0, the same fallback that GetFigures uses for the start station.
		/// </summary>
		private void txtStartStation_Leave(object sender, System.EventArgs e)
		{
			System.Globalization.NumberFormatInfo FI = null; 
			double dVal;
			try
			{
				dVal = (Convert.ToDouble(txtStartStation.Text, FI));
			}
			catch
			{
				dVal = 0.0;
			}
			
			txtStartStation.Text = dVal.ToString(ComManager.StationMask);
		}

		/// <summary>
		/// Invalid text becomes 1.0, matching the end-station fallback in GetFigures.
		/// </summary>
		private void txtEndStation_Leave(object sender, System.EventArgs e)
		{
			System.Globalization.NumberFormatInfo FI = null; 
			double dVal;
			try
			{
				dVal = (Convert.ToDouble(txtEndStation.Text, FI));
			}
			catch
			{
				dVal = 1.0;
			}
			
			txtEndStation.Text = dVal.ToString(ComManager.StationMask);
		}

		/// <summary>
		/// Invalid text becomes 1.0, matching the interval fallback in GetFigures. A typed 0 is
		/// kept and left for the preview to reject.
		/// </summary>
		private void txtInterval_Leave(object sender, System.EventArgs e)
		{
			System.Globalization.NumberFormatInfo FI = null; 
			double dVal;
			try
			{
				dVal = (Convert.ToDouble(txtInterval.Text, FI));
			}
			catch
			{
				dVal = 1.0;
			}
			
			txtInterval.Text = dVal.ToString(ComManager.StationMask);
		}

		/// <summary>
		/// Hides the dialog so the user can pick in the main window. The form is shown again
		/// whether or not a station was picked, and the field changes only when PickStation returns
		/// true.
		/// </summary>
		private void btnPickStart_Click(object sender, System.EventArgs e)
		{
			CRoadAxis pRoadAxis = m_pComMgr.GetActiveAxis();
				this.Hide();
			double dStation;
			if(pRoadAxis.PickStation(m_pMainDlg, out dStation))
				txtStartStation.Text = dStation.ToString(ComManager.StationMask);
			this.Show();
		}

		/// <summary>
		/// Same hide, pick and show sequence as btnPickStart_Click, but it fills the end station.
		/// </summary>
		private void btnPickEnd_Click(object sender, System.EventArgs e)
		{
			CRoadAxis pRoadAxis = m_pComMgr.GetActiveAxis();
			this.Hide();
			double dStation;
			if(pRoadAxis.PickStation(m_pMainDlg, out dStation))
				txtEndStation.Text = dStation.ToString(ComManager.StationMask);
			this.Show();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			m_pComMgr.IApp.CallHelp(C123HELP_QSECT_DRAW_SURFACE);		
		}
	}
}
