using System.Windows.Forms;
namespace _123ASCII
{
	partial class LayerName
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.textBoxLayerName = new System.Windows.Forms.TextBox();
			this.labelLayerName = new System.Windows.Forms.Label();
			this.labelSuccess = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.Location = new System.Drawing.Point(258, 34);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.TabIndex = 0;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.Location = new System.Drawing.Point(258, 90);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// textBoxLayerName
			// 
			this.textBoxLayerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxLayerName.Location = new System.Drawing.Point(24, 36);
			this.textBoxLayerName.Name = "textBoxLayerName";
			this.textBoxLayerName.Size = new System.Drawing.Size(216, 20);
			this.textBoxLayerName.TabIndex = 2;
			this.textBoxLayerName.TextChanged += new System.EventHandler(this.textBoxLayerName_TextChanged);
			// 
			// labelLayerName
			// 
			this.labelLayerName.AutoSize = true;
			this.labelLayerName.Location = new System.Drawing.Point(21, 17);
			this.labelLayerName.Name = "labelLayerName";
			this.labelLayerName.Size = new System.Drawing.Size(83, 13);
			this.labelLayerName.TabIndex = 3;
			this.labelLayerName.Text = "New layer name";
			// 
			// labelSuccess
			// 
			this.labelSuccess.AutoSize = true;
			this.labelSuccess.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.labelSuccess.Location = new System.Drawing.Point(21, 95);
			this.labelSuccess.Name = "labelSuccess";
			this.labelSuccess.Size = new System.Drawing.Size(35, 13);
			this.labelSuccess.TabIndex = 4;
			this.labelSuccess.Text = "label2";
			// 
			// LayerName
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(345, 125);
			this.ControlBox = false;
			this.Controls.Add(this.labelSuccess);
			this.Controls.Add(this.labelLayerName);
			this.Controls.Add(this.textBoxLayerName);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonAdd);
			this.Name = "LayerName";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Layer";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Button buttonAdd;
		private Button buttonClose;
		private TextBox textBoxLayerName;
		private Label labelLayerName;
		private Label labelSuccess;
	}
}
