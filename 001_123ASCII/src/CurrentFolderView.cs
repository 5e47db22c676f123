/*
 * Shows a modal list of the .dwg files in one folder and returns the chosen file name. SelectFile
 * stores the folder in a static field, then builds and shows the dialog. The constructor reads
 * that field to fill the list, and the button handlers write the result into a second static
 * field, which SelectFile returns once ShowDialog ends.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace _123ASCII
{
	/// <summary>
	/// Summary description for CurrectFolderView.
	/// </summary>
	public class CurrentFolderView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBoxFiles;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Written by the OK and cancel handlers and read by SelectFile after the dialog closes, so
		/// it carries the result out of the instance.
		/// </summary>
		static string file;																	// <<< static!!!
		/// <summary>
		/// The constructor reads this, so SelectFile must set it before creating the dialog.
		/// </summary>
		static string path;																	// <<< static!!!


		public static string SelectFile(string folder)
		{
			if (!Directory.Exists(folder)) 
			{
				// A missing folder gives null, while a cancelled or empty choice gives an empty
				// string.
				return null;
			}

			path = folder;
			CurrentFolderView dlg = new CurrentFolderView();
			dlg.ShowDialog();			

			return file;

		}
		
		public CurrentFolderView()
		{
			// Required for Windows Form Designer support
			InitializeComponent();	
			if( path[path.Length-1] != '\\') path += "\\";
			string[] filesFound = System.IO.Directory.GetFiles( path, "*.dwg" );		     // List only dwg files in folder
			// GetFiles returns full paths, and only the part after the last backslash is listed,
			// so the result is a bare name such as door.dwg.
			foreach( string fname in filesFound) listBoxFiles.Items.Add( fname.Substring( fname.LastIndexOf('\\') + 1) );
			setText();
		}

	
		/// <summary>
		/// set dialog text
		/// </summary>
		void setText()
		{
			buttonOk.Text = "OK";
			buttonCancel.Text = "Abbruch";
			this.Text = "Block-Verzeichnis";
		}
		#region dialog block
		
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			file = "";
			this.Close();
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, OK acts like cancel and yields an empty string.
			if( listBoxFiles.SelectedIndex > -1) file = (string) listBoxFiles.SelectedItem;
			else file = "";
			this.Close();
		}

		private void listBoxFiles_DoubleClick(object sender, System.EventArgs e)
		{
			buttonOk_Click(null, null);
		}
		#endregion dialog block
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.listBoxFiles = new System.Windows.Forms.ListBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBoxFiles
			// 
			this.listBoxFiles.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listBoxFiles.BackColor = System.Drawing.Color.WhiteSmoke;
			this.listBoxFiles.FormattingEnabled = true;
			this.listBoxFiles.Location = new System.Drawing.Point(0, 0);
			this.listBoxFiles.Name = "listBoxFiles";
			this.listBoxFiles.Size = new System.Drawing.Size(241, 238);
			this.listBoxFiles.TabIndex = 0;
			this.listBoxFiles.DoubleClick += new System.EventHandler(this.listBoxFiles_DoubleClick);
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOk.Location = new System.Drawing.Point(120, 250);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(50, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.Location = new System.Drawing.Point(176, 250);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(61, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// CurrentFolderView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClientSize = new System.Drawing.Size(241, 279);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.listBoxFiles);
			this.Name = "CurrentFolderView";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CurrentFolderView";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
