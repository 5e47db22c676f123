using System.Drawing;
using System.Windows.Forms;
namespace CadPlugin.Inventories.GeometryAssignment.View
{
    partial class SliderControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private TrackBar trackBar;
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            label2 = new Label();
            trackBar = new TrackBar();
            ((System.ComponentModel.ISupportInitialize)trackBar).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(3, 4);
            label1.Name = "label1";
            label1.Size = new Size(22, 13);
            label1.TabIndex = 0;
            label1.Text = "out";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(266, 4);
            label2.Name = "label2";
            label2.Size = new Size(15, 13);
            label2.TabIndex = 1;
            label2.Text = "in";
            // 
            // trackBar
            // 
            trackBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            trackBar.LargeChange = 1;
            trackBar.Location = new Point(23, 0);
            trackBar.Name = "trackBar";
            trackBar.Size = new Size(242, 45);
            trackBar.TabIndex = 3;
            trackBar.Value = 5;
            trackBar.MouseEnter += trackBar_MouseEnter;
            trackBar.MouseLeave += trackBar_MouseLeave;
            // 
            // SliderControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(trackBar);
            Name = "SliderControl";
            Size = new Size(283, 28);
            ((System.ComponentModel.ISupportInitialize)trackBar).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
