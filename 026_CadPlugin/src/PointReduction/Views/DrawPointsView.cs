/*
 * Shows a dialog with the outcome of one reduction (loaded and remaining point counts, remaining
 * percentage and processing time) and lets the user choose whether to draw the reduced points, all
 * loaded points, or both. The constructor builds the controls, fills them from the Statistics and
 * applies German captions, in that order, because the later steps write to controls that
 * InitializeComponent creates. Result stays null unless Draw is pressed, so callers can treat null
 * as cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin.PointReduction.Views
{
    /// <summary>
    /// Draw choices returned to the caller; both flags are false if the user unchecks both boxes.
    /// </summary>
    public class DrawResult
    {
        public bool DrawReducedPoints { get; set; }
        public bool DrawAllPoints { get; set; }
    }

    public class DrawPointsView : Form, IDrawPointsView
    {
        Label labelTotalPointsTitle;
        Button buttonDraw;
        Button buttonCancel;
        CheckBox checkBoxReduced;
        CheckBox checkBoxAllLoaded;
        ToolTip toolTip1;
        GroupBox groupBoxDrawPoints;
        Label labelRemainingPointsTitle;
        Label labelProcessingTimeTitle;
        Label labelTotalPoints;
        Label labelRemainingPoints;
        Label labelProcessingTime;

        private System.ComponentModel.IContainer components = null;

        public DrawPointsView(Statistics stats)
        {
            InitializeComponent();
            buttonDraw.Click += ButtonDraw_Click;
            buttonCancel.Click += (_, __) => Close();

            Result = null;
            SetData(stats);
            SetGerman();
        }

        private void SetGerman()
        {
            Name = "Punkte importieren";
            labelTotalPointsTitle.Text = "Gesamt-Punkte:";
            labelRemainingPointsTitle.Text = "Reduzierte-Punkte:";
            labelProcessingTimeTitle.Text = "Zeitberechnung:";
            checkBoxReduced.Text = "Reduzierte punkte";
            checkBoxAllLoaded.Text = "Alle Punkte";
            buttonDraw.Text = "Zeichnen";
            buttonCancel.Text = "Abbruch";
        }

        private void ButtonDraw_Click(object? sender, EventArgs e)
        {
            Result = new DrawResult()
            {
                DrawReducedPoints = checkBoxReduced.Checked,
                DrawAllPoints = checkBoxAllLoaded.Checked
            };
            Close();
        }

        /// <summary>
        /// Null after Cancel or after closing the window; set only by the Draw button.
        /// </summary>
        public DrawResult? Result { get; set; }

        private void SetData(Statistics stats)
        {
            // Uses a space as the thousands separator, so 1234567 becomes "1 234 567".
            var numberFormat = new System.Globalization.NumberFormatInfo()
            {
                NumberGroupSeparator = " "
            };

            string totalPoints = stats.TotalPointsCount.ToString("n0", numberFormat);
            labelTotalPoints.Text = totalPoints + " (100%)";

            // A zero total shows 0% instead of dividing by zero.
            var remainingPercent = (stats.TotalPointsCount > 0)
                ? 100.0 * stats.PointsRemainingAfterReduction / stats.TotalPointsCount
                : 0.0;
            string remainingPercentStr = remainingPercent.ToStringInvariant(2) + "%";
            string remainingPoints = stats.PointsRemainingAfterReduction.ToString("n0", numberFormat);

            labelRemainingPoints.Text = remainingPoints + " (" + remainingPercentStr + ")";
            // The time shown adds the file loading and processing durations.
            labelProcessingTime.Text = ((double)(stats.PointsLoadedFromFileDuration + stats.PointsProcessedDuration)).ToStringInvariant(0) + " ms";

            checkBoxReduced.Text += " (" + remainingPoints.PadLeft(12) + ")";
            checkBoxAllLoaded.Text += " (" + totalPoints.PadLeft(12) + ")";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.labelTotalPointsTitle = new System.Windows.Forms.Label();
            this.buttonDraw = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxReduced = new System.Windows.Forms.CheckBox();
            this.checkBoxAllLoaded = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxDrawPoints = new System.Windows.Forms.GroupBox();
            this.labelRemainingPointsTitle = new System.Windows.Forms.Label();
            this.labelProcessingTimeTitle = new System.Windows.Forms.Label();
            this.labelTotalPoints = new System.Windows.Forms.Label();
            this.labelRemainingPoints = new System.Windows.Forms.Label();
            this.labelProcessingTime = new System.Windows.Forms.Label();
            this.groupBoxDrawPoints.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTotalPointsTitle
            // 
            this.labelTotalPointsTitle.Location = new System.Drawing.Point(28, 34);
            this.labelTotalPointsTitle.Name = "labelTotalPointsTitle";
            this.labelTotalPointsTitle.Size = new System.Drawing.Size(110, 19);
            this.labelTotalPointsTitle.TabIndex = 0;
            this.labelTotalPointsTitle.Text = "Total loaded points";
            this.labelTotalPointsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonDraw
            // 
            this.buttonDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDraw.Location = new System.Drawing.Point(138, 207);
            this.buttonDraw.Name = "buttonDraw";
            this.buttonDraw.Size = new System.Drawing.Size(75, 23);
            this.buttonDraw.TabIndex = 2;
            this.buttonDraw.Text = "Draw";
            this.buttonDraw.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(236, 207);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxReduced
            // 
            this.checkBoxReduced.AutoSize = true;
            this.checkBoxReduced.Checked = true;
            this.checkBoxReduced.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxReduced.Location = new System.Drawing.Point(6, 19);
            this.checkBoxReduced.Name = "checkBoxReduced";
            this.checkBoxReduced.Size = new System.Drawing.Size(70, 17);
            this.checkBoxReduced.TabIndex = 4;
            this.checkBoxReduced.Text = "Reduced";
            this.checkBoxReduced.UseVisualStyleBackColor = true;
            // 
            // checkBoxAllLoaded
            // 
            this.checkBoxAllLoaded.AutoSize = true;
            this.checkBoxAllLoaded.Location = new System.Drawing.Point(6, 42);
            this.checkBoxAllLoaded.Name = "checkBoxAllLoaded";
            this.checkBoxAllLoaded.Size = new System.Drawing.Size(66, 17);
            this.checkBoxAllLoaded.TabIndex = 5;
            this.checkBoxAllLoaded.Text = "All loded";
            this.toolTip1.SetToolTip(this.checkBoxAllLoaded, "Draw all points loaded from the file");
            this.checkBoxAllLoaded.UseVisualStyleBackColor = true;
            // 
            // groupBoxDrawPoints
            // 
            this.groupBoxDrawPoints.Controls.Add(this.checkBoxReduced);
            this.groupBoxDrawPoints.Controls.Add(this.checkBoxAllLoaded);
            this.groupBoxDrawPoints.Location = new System.Drawing.Point(51, 104);
            this.groupBoxDrawPoints.Name = "groupBoxDrawPoints";
            this.groupBoxDrawPoints.Size = new System.Drawing.Size(178, 65);
            this.groupBoxDrawPoints.TabIndex = 6;
            this.groupBoxDrawPoints.TabStop = false;
            this.groupBoxDrawPoints.Text = "Punkte zeichnen";
            // 
            // labelRemainingPointsTitle
            // 
            this.labelRemainingPointsTitle.Location = new System.Drawing.Point(31, 53);
            this.labelRemainingPointsTitle.Name = "labelRemainingPointsTitle";
            this.labelRemainingPointsTitle.Size = new System.Drawing.Size(107, 19);
            this.labelRemainingPointsTitle.TabIndex = 7;
            this.labelRemainingPointsTitle.Text = "Remaining points";
            this.labelRemainingPointsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelProcessingTimeTitle
            // 
            this.labelProcessingTimeTitle.Location = new System.Drawing.Point(31, 72);
            this.labelProcessingTimeTitle.Name = "labelProcessingTimeTitle";
            this.labelProcessingTimeTitle.Size = new System.Drawing.Size(107, 19);
            this.labelProcessingTimeTitle.TabIndex = 8;
            this.labelProcessingTimeTitle.Text = "Processing time";
            this.labelProcessingTimeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelTotalPoints
            // 
            this.labelTotalPoints.AutoSize = true;
            this.labelTotalPoints.Location = new System.Drawing.Point(144, 37);
            this.labelTotalPoints.Name = "labelTotalPoints";
            this.labelTotalPoints.Size = new System.Drawing.Size(27, 13);
            this.labelTotalPoints.TabIndex = 9;
            this.labelTotalPoints.Text = "total";
            // 
            // labelRemainingPoints
            // 
            this.labelRemainingPoints.AutoSize = true;
            this.labelRemainingPoints.Location = new System.Drawing.Point(144, 56);
            this.labelRemainingPoints.Name = "labelRemainingPoints";
            this.labelRemainingPoints.Size = new System.Drawing.Size(52, 13);
            this.labelRemainingPoints.TabIndex = 10;
            this.labelRemainingPoints.Text = "remaining";
            // 
            // labelProcessingTime
            // 
            this.labelProcessingTime.AutoSize = true;
            this.labelProcessingTime.Location = new System.Drawing.Point(144, 75);
            this.labelProcessingTime.Name = "labelProcessingTime";
            this.labelProcessingTime.Size = new System.Drawing.Size(26, 13);
            this.labelProcessingTime.TabIndex = 11;
            this.labelProcessingTime.Text = "time";
            // 
            // DrawPointsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(323, 242);
            this.Controls.Add(this.labelProcessingTime);
            this.Controls.Add(this.labelRemainingPoints);
            this.Controls.Add(this.labelTotalPoints);
            this.Controls.Add(this.labelProcessingTimeTitle);
            this.Controls.Add(this.labelRemainingPointsTitle);
            this.Controls.Add(this.groupBoxDrawPoints);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDraw);
            this.Controls.Add(this.labelTotalPointsTitle);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DrawPointsView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Draw points";
            this.TopMost = true;
            this.groupBoxDrawPoints.ResumeLayout(false);
            this.groupBoxDrawPoints.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
