/*
 * Modal dialog that lets the user choose a terrain line for the current section from a combo box.
 * The constructor first adds a placeholder entry with an empty name. It then asks ComManager for
 * the terrain names and loads each one's description through the shared section terrain COM
 * object. OK confirms only a real line; choosing the placeholder ends the dialog as Cancel.
 * Return, Escape and F1 go through one key handler, which ignores Return for the first 250 ms
 * after loading, and SelectedTerrainName reports the choice.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WELBEBEX
{
	/// <summary>
	/// Summary description for DlgSelectTerrainLine.
	/// </summary>
	public class DlgSelectTerrainLine : System.Windows.Forms.Form
	{
		private const short C123HELP_GRAD = 88;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox grpSectName;
		private System.Windows.Forms.ComboBox cmbTerrainLine;
	
		private ComManager	_pComMgr;
		private bool		_bLSect;

		/// <summary>
		/// Time of the Load event; Dlg_KeyUp measures the Return-key delay from it.
		/// </summary>
		private DateTime _dtStart;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private class CTerrain
		{
			private string _sName;
			private string _sDescription;

			public CTerrain(string sName, string sDescr)
			{
				_sName        = sName;
				_sDescription = sDescr;
			}

			/// <summary>
			/// Switches pComMgr.ISectTerrain to sName to read its description, so once the list is
			/// built that object is left on the last listed name.
			/// </summary>
			public CTerrain(string sName, ComManager pComMgr)
			{
				_sName = sName;
				pComMgr.ISectTerrain.SetTerrain(sName);
				_sDescription = pComMgr.ISectTerrain.Description;
			}

			public string Name
			{
				get{return _sName;}
			}

			/// <summary>
			/// The combo box shows items through ToString, so the description appears in the list
			/// rather than the name.
			/// </summary>
			override public string ToString()
			{
				return _sDescription;
			}
		}

		public DlgSelectTerrainLine(ComManager pComMgr, bool bLSect)
		{
			//
			// Required for Windows Form Designer support
			//
			_pComMgr = pComMgr;
			_bLSect = bLSect;
			// InitializeComponent creates grpSectName and cmbTerrainLine, so it must run before
			// they are used below.
			InitializeComponent();

			grpSectName.Text = " " + _pComMgr.ISect.Description + " ";

			ArrayList alNames = _pComMgr.GetTerrainNames();

			cmbTerrainLine.Items.Clear();
			
			cmbTerrainLine.Items.Add
				(new CTerrain("", "<kein>"));

			foreach(string sName in alNames)
			{
				CTerrain pTerrain = new CTerrain(
					sName, _pComMgr);
				cmbTerrainLine.Items.Add(pTerrain);			
			}
			// Index 0 is the "<kein>" placeholder, so index 1 preselects the first real terrain
			// line; with no terrain names the placeholder is selected instead.
			cmbTerrainLine.SelectedIndex = (cmbTerrainLine.Items.Count > 1) ? 1 : 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgSelectTerrainLine));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.grpSectName = new System.Windows.Forms.GroupBox();
			this.cmbTerrainLine = new System.Windows.Forms.ComboBox();
			this.grpSectName.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new System.Drawing.Point(323, 9);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnOk.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Dlg_KeyUp);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(323, 41);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Dlg_KeyUp);
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHelp.Location = new System.Drawing.Point(323, 73);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 11;
			this.btnHelp.Text = "Hilfe";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			this.btnHelp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Dlg_KeyUp);
			// 
			// grpSectName
			// 
			this.grpSectName.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.cmbTerrainLine});
			this.grpSectName.Location = new System.Drawing.Point(7, 4);
			this.grpSectName.Name = "grpSectName";
			this.grpSectName.Size = new System.Drawing.Size(303, 93);
			this.grpSectName.TabIndex = 12;
			this.grpSectName.TabStop = false;
			this.grpSectName.Text = "grpSectName";
			// 
			// cmbTerrainLine
			// 
			this.cmbTerrainLine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTerrainLine.Location = new System.Drawing.Point(23, 38);
			this.cmbTerrainLine.Name = "cmbTerrainLine";
			this.cmbTerrainLine.Size = new System.Drawing.Size(257, 21);
			this.cmbTerrainLine.TabIndex = 0;
			this.cmbTerrainLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Dlg_KeyUp);
			// 
			// DlgSelectTerrainLine
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(407, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.grpSectName,
																		  this.btnHelp,
																		  this.btnCancel,
																		  this.btnOk});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DlgSelectTerrainLine";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Geländelinie wählen";
			this.Load += new System.EventHandler(this.DlgSelectTerrainLine_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Dlg_KeyUp);
			this.grpSectName.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Index 0 is the placeholder, so pressing OK with it selected reports Cancel to the
			// caller.
			this.DialogResult = (cmbTerrainLine.SelectedIndex != 0) ?
				DialogResult.OK : DialogResult.Cancel;

			Close();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			_pComMgr.IApp.CallHelp(C123HELP_GRAD);		
		}

		private void DlgSelectTerrainLine_Load(object sender, System.EventArgs e)
		{
			this.ActiveControl = cmbTerrainLine;
			_dtStart = DateTime.Now;
		}
		// this is to deal with the fact that when this dialog is brought
		//	up from the Edit page of the axis data form the axis 
		//	dialog receives a Keyup event for the enter key while
		//  this dialog is loading. the axis dialog will then do strange
		//  things because of this, hence a few ms of key events are 
		//	skipped
		private void Dlg_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode != Keys.Return		&& 
				e.KeyCode != Keys.Escape		&&
				e.KeyCode != Keys.F1               )
				return;

			// Example: Return pressed 100 ms after Load is dropped, while at 300 ms it acts as OK;
			// Escape and F1 are never delayed.
			TimeSpan ts = DateTime.Now.Subtract(_dtStart);
			if( e.KeyCode == Keys.Return && ts.TotalMilliseconds < 250 )
			{
				System.Diagnostics.Debug.WriteLine("Skipping Dlg_KeyUp handler after " + ts.Milliseconds.ToString() + " Milliseconds of Dialog loading (Key was " + e.KeyCode.ToString() + ").");
				return;
			}

			if( e.KeyCode == Keys.Return  )
				btnOk_Click(sender, e);
			else if( e.KeyCode == Keys.Escape  )
				btnCancel.PerformClick();
			else if( e.KeyCode == Keys.F1 )
				btnHelp_Click(sender, e);
			// Set only for the three keys acted on here; a dropped Return returns before this line
			// and stays unhandled.
			e.Handled = true;
		}

		public string SelectedTerrainName
		{
			get
			{
				// With nothing selected, the cast yields null and the name is empty, the same
				// result as for the placeholder.
				object pObj = cmbTerrainLine.SelectedItem;
				CTerrain pTerrain = (CTerrain)pObj;
				return pTerrain is null ? "" : pTerrain.Name;
			}
		}
	}
}
