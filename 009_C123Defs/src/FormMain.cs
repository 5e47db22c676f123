/*
 * A dialog with a force button, an init button and a read-only log box. On Load it creates a
 * C123Execute that writes back into the box through a COutputMainForm, then loads the defaults
 * file. If loading fails, both buttons are disabled. The force button calls Force and the init
 * button calls Init, and each writes its progress into the box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C123Defs
{
	public class FormMain : System.Windows.Forms.Form
	{
		#region components
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.Button btnInit;
		private System.Windows.Forms.Button btnForce;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		private C123Execute m_pExecute;
		private COutputMainForm m_pOutput;

		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMain));
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.btnInit = new System.Windows.Forms.Button();
			this.btnForce = new System.Windows.Forms.Button();
			this.SuspendLayout();
					
			this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtOutput.Location = new System.Drawing.Point(0, 36);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtOutput.Size = new System.Drawing.Size(473, 270);
			this.txtOutput.TabIndex = 0;
			this.txtOutput.Text = "";
			
			this.btnInit.Location = new System.Drawing.Point(117, 7);
			this.btnInit.Name = "btnInit";
			this.btnInit.Size = new System.Drawing.Size(100, 23);
			this.btnInit.TabIndex = 1;
			this.btnInit.Text = "Initialisieren";
			this.btnInit.Click += new System.EventHandler(this.btnInit_Click);
			
			this.btnForce.Location = new System.Drawing.Point(8, 7);
			this.btnForce.Name = "btnForce";
			this.btnForce.Size = new System.Drawing.Size(100, 23);
			this.btnForce.TabIndex = 2;
			this.btnForce.Text = "Überschreiben";
			this.btnForce.Click += new System.EventHandler(this.btnForce_Click);
			
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(473, 306);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnForce,
																	 this.btnInit,
																	 this.txtOutput});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormMain";
			this.Text = "C123Defs";
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.ResumeLayout(false);
		}
		#endregion

		void btnForce_Click(object sender, System.EventArgs e)
		{
			this.m_pExecute.Force();
		}

		void btnInit_Click(object sender, System.EventArgs e)
		{
			this.m_pExecute.Init();
		}

		void FormMain_Load(object sender, System.EventArgs e)
		{
			this.m_pOutput = new COutputMainForm();
			// The form must be attached before C123Execute is created, because the constructor and
			// LoadFile can already write through it.
			this.m_pOutput.m_pForm = this;
			this.m_pExecute = new C123Execute(this.m_pOutput);;

			if (!this.m_pExecute.LoadFile())
			{
				// es ist ein Fehler aufgetreten -> Buttons disablen
				this.btnInit.Enabled = false;
				this.btnForce.Enabled = false;
			}

			// This prompt is written even after a load failure, below the error lines.
			this.Write("Bitte wählen Sie Button: Initialisieren.");
		}

		public void Write(string sOut)
		{
			// Text is appended, so messages from repeated button clicks pile up in the box.
			this.txtOutput.AppendText(sOut + System.Environment.NewLine);
		}
	}
}
