namespace Manager.View
{
    partial class WaitingView
    {
      /// <summary>
      /// Designer variable used to keep track of non-visual components.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Disposes resources used by the form.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
        if (disposing)
        {
          if (components != null)
          {
            components.Dispose();
          }
        }
        base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// This method is required for Windows Forms designer support.
      /// Do not change the method contents inside the source code editor. The Forms designer might
      /// not be able to load this method if it was changed manually.
      /// </summary>
      private void InitializeComponent()
      {
          this.buttonCancel = new System.Windows.Forms.Button();
          this.progressBar = new System.Windows.Forms.ProgressBar();
          this.label = new System.Windows.Forms.Label();
          this.SuspendLayout();
          // 
          // buttonCancel
          // 
          this.buttonCancel.Location = new System.Drawing.Point(110, 98);
          this.buttonCancel.Name = "buttonCancel";
          this.buttonCancel.Size = new System.Drawing.Size(75, 23);
          this.buttonCancel.TabIndex = 0;
          this.buttonCancel.Text = "Cancel";
          this.buttonCancel.UseVisualStyleBackColor = true;
          this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
          // 
          // progressBar
          // 
          this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
          this.progressBar.Location = new System.Drawing.Point(43, 41);
          this.progressBar.MarqueeAnimationSpeed = 20;
          this.progressBar.Name = "progressBar";
          this.progressBar.Size = new System.Drawing.Size(211, 23);
          this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
          this.progressBar.TabIndex = 1;
          // 
          // label
          // 
          this.label.AutoSize = true;
          this.label.Location = new System.Drawing.Point(40, 25);
          this.label.Name = "label";
          this.label.Size = new System.Drawing.Size(181, 13);
          this.label.TabIndex = 2;
          this.label.Text = "Please wait, contacting web server...";
          // 
          // WaitingView
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(291, 133);
          this.ControlBox = false;
          this.Controls.Add(this.label);
          this.Controls.Add(this.progressBar);
          this.Controls.Add(this.buttonCancel);
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "WaitingView";
          this.ShowInTaskbar = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.Text = " ";
          this.TopMost = true;
          this.ResumeLayout(false);
          this.PerformLayout();
      }
      #endregion

      private System.Windows.Forms.Button buttonCancel;
      private System.Windows.Forms.ProgressBar progressBar;
      private System.Windows.Forms.Label label;
    }
}
