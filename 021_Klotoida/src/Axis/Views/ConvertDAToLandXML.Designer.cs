namespace Klotoida.Axis.Views
{
    partial class ConvertDAToLandXML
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertDAToLandXML));
            this.buttonOpenD21Dir = new System.Windows.Forms.Button();
            this.buttonOpenExportDir = new System.Windows.Forms.Button();
            this.listBoxInfo = new System.Windows.Forms.ListBox();
            this.buttonConvertLandXML = new System.Windows.Forms.Button();
            this.checkBoxDrawAxes = new System.Windows.Forms.CheckBox();
            this.textBoxFileD21Path = new System.Windows.Forms.TextBox();
            this.buttonSelectD21 = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonOpenD40Dir = new System.Windows.Forms.Button();
            this.textBoxFileD40Path = new System.Windows.Forms.TextBox();
            this.buttonSelectD40 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOpenD21Dir
            // 
            this.buttonOpenD21Dir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenD21Dir.Location = new System.Drawing.Point(524, 48);
            this.buttonOpenD21Dir.Name = "buttonOpenD21Dir";
            this.buttonOpenD21Dir.Size = new System.Drawing.Size(132, 23);
            this.buttonOpenD21Dir.TabIndex = 31;
            this.buttonOpenD21Dir.Text = "Show in directory";
            this.buttonOpenD21Dir.UseVisualStyleBackColor = true;
            this.buttonOpenD21Dir.Click += new System.EventHandler(buttonOpend21Dir_Click);
            // 
            // buttonOpenExportDir
            // 
            this.buttonOpenExportDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenExportDir.Location = new System.Drawing.Point(524, 202);
            this.buttonOpenExportDir.Name = "buttonOpenExportDir";
            this.buttonOpenExportDir.Size = new System.Drawing.Size(132, 23);
            this.buttonOpenExportDir.TabIndex = 30;
            this.buttonOpenExportDir.Text = "Export directory";
            this.buttonOpenExportDir.UseVisualStyleBackColor = true;
            this.buttonOpenExportDir.Click += new System.EventHandler(buttonOpenExportDir_Click);
            // 
            // listBoxInfo
            // 
            this.listBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxInfo.FormattingEnabled = true;
            this.listBoxInfo.Location = new System.Drawing.Point(10, 248);
            this.listBoxInfo.Name = "listBoxInfo";
            this.listBoxInfo.Size = new System.Drawing.Size(646, 147);
            this.listBoxInfo.TabIndex = 29;
            // 
            // buttonConvertLandXML
            // 
            this.buttonConvertLandXML.Location = new System.Drawing.Point(208, 200);
            this.buttonConvertLandXML.Name = "buttonConvertLandXML";
            this.buttonConvertLandXML.Size = new System.Drawing.Size(89, 23);
            this.buttonConvertLandXML.TabIndex = 22;
            this.buttonConvertLandXML.Text = "Convert";
            this.buttonConvertLandXML.UseVisualStyleBackColor = true;
            this.buttonConvertLandXML.Click += new System.EventHandler(this.buttonConvertLandXML_Click);
            // 
            // checkBoxDrawAxes
            // 
            this.checkBoxDrawAxes.AutoSize = true;
            this.checkBoxDrawAxes.Location = new System.Drawing.Point(105, 183);
            this.checkBoxDrawAxes.Name = "checkBoxDrawAxes";
            this.checkBoxDrawAxes.Size = new System.Drawing.Size(76, 17);
            this.checkBoxDrawAxes.TabIndex = 27;
            this.checkBoxDrawAxes.Text = "Draw axes";
            this.checkBoxDrawAxes.UseVisualStyleBackColor = true;
            this.checkBoxDrawAxes.Visible = false;
            // 
            // textBoxFileD21Path
            // 
            this.textBoxFileD21Path.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileD21Path.Location = new System.Drawing.Point(10, 22);
            this.textBoxFileD21Path.Name = "textBoxFileD21Path";
            this.textBoxFileD21Path.ReadOnly = true;
            this.textBoxFileD21Path.Size = new System.Drawing.Size(646, 20);
            this.textBoxFileD21Path.TabIndex = 28;
            // 
            // buttonSelectD21
            // 
            this.buttonSelectD21.Location = new System.Drawing.Point(10, 48);
            this.buttonSelectD21.Name = "buttonSelectD21";
            this.buttonSelectD21.Size = new System.Drawing.Size(117, 23);
            this.buttonSelectD21.TabIndex = 25;
            this.buttonSelectD21.Text = "Select D21";
            this.buttonSelectD21.UseVisualStyleBackColor = true;
            this.buttonSelectD21.Click += new System.EventHandler(this.buttonSelectD21_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(581, 430);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 23;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonOpenD40Dir
            // 
            this.buttonOpenD40Dir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenD40Dir.Location = new System.Drawing.Point(523, 120);
            this.buttonOpenD40Dir.Name = "buttonOpenD40Dir";
            this.buttonOpenD40Dir.Size = new System.Drawing.Size(132, 23);
            this.buttonOpenD40Dir.TabIndex = 34;
            this.buttonOpenD40Dir.Text = "Show in directory";
            this.buttonOpenD40Dir.UseVisualStyleBackColor = true;
            this.buttonOpenD40Dir.Click += new System.EventHandler(buttonOpenD40Dir_Click);
            // 
            // textBoxFileD40Path
            // 
            this.textBoxFileD40Path.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFileD40Path.Location = new System.Drawing.Point(9, 94);
            this.textBoxFileD40Path.Name = "textBoxFileD40Path";
            this.textBoxFileD40Path.ReadOnly = true;
            this.textBoxFileD40Path.Size = new System.Drawing.Size(646, 20);
            this.textBoxFileD40Path.TabIndex = 33;
            // 
            // buttonSelectD40
            // 
            this.buttonSelectD40.Location = new System.Drawing.Point(9, 120);
            this.buttonSelectD40.Name = "buttonSelectD40";
            this.buttonSelectD40.Size = new System.Drawing.Size(117, 23);
            this.buttonSelectD40.TabIndex = 32;
            this.buttonSelectD40.Text = "Select D40";
            this.buttonSelectD40.UseVisualStyleBackColor = true;
            this.buttonSelectD40.Click += new System.EventHandler(this.buttonSelectD40_Click);
            // 
            // ConvertDAToLandXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 475);
            this.Controls.Add(this.buttonOpenD40Dir);
            this.Controls.Add(this.textBoxFileD40Path);
            this.Controls.Add(this.buttonSelectD40);
            this.Controls.Add(this.buttonOpenD21Dir);
            this.Controls.Add(this.buttonOpenExportDir);
            this.Controls.Add(this.listBoxInfo);
            this.Controls.Add(this.buttonConvertLandXML);
            this.Controls.Add(this.checkBoxDrawAxes);
            this.Controls.Add(this.textBoxFileD21Path);
            this.Controls.Add(this.buttonSelectD21);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConvertDAToLandXML";
            this.Text = "ConvertDA2LandXML";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOpenD21Dir;
        private System.Windows.Forms.Button buttonOpenExportDir;
        private System.Windows.Forms.ListBox listBoxInfo;
        private System.Windows.Forms.Button buttonConvertLandXML;
        private System.Windows.Forms.CheckBox checkBoxDrawAxes;
        private System.Windows.Forms.TextBox textBoxFileD21Path;
        private System.Windows.Forms.Button buttonSelectD21;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonOpenD40Dir;
        private System.Windows.Forms.TextBox textBoxFileD40Path;
        private System.Windows.Forms.Button buttonSelectD40;
    }
}
