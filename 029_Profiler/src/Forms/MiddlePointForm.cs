/*
 * Shows a modal dialog for adding or editing a profile point, defined by a name, a source point, a
 * length and an angle of either -90 or 90 degrees. Callers use AddMiddlePoint or EditMiddlePoint,
 * which store the controller and the point being edited in static fields before building the form,
 * because the private constructor reads them. Once the dialog closes, the static returnData holds
 * the point built by the controller, or null if the user cancelled or closed the window.
 * Validation and point creation are handed to the controller as the raw text of the controls.
 */
using System;
using System.Windows.Forms;
using Profiler.Construction;
using Profiler.Language;
using Profiler.Controllers;

namespace Profiler.Forms
{
    public class MiddlePointForm : Form
    {
        #region Members

        /// <summary>
        /// These static fields carry state between the static entry points and the instance. They
        /// must be set before the constructor runs, and each call overwrites them.
        /// </summary>
        private static ControllerMiddlePointWindow controller;
        private static IPointData inputEditData;
        private static PointData returnData;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Label labelM;
        private System.Windows.Forms.TextBox textBoxLenght;
        private System.Windows.Forms.Label labelLenght;
        private System.Windows.Forms.ComboBox comboBoxFromPoint;
        private System.Windows.Forms.Label labelFromPoint;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonDownBorder;
        private System.Windows.Forms.Button buttonUpperBorder;
        private System.Windows.Forms.TextBox textBoxAngle;
        private System.Windows.Forms.Label labelAngle;
        #endregion
        private bool ForceClose = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// A null inputEditData means add mode; any non-null value means edit mode.
        /// </summary>
        private static bool Add
        {
            get { return inputEditData == null; }
        }



        #region Add/Edit section

        /// <summary>
        /// Show form for add new profile point
        /// </summary>
        /// <param name="control">Form controller</param>
        /// <returns>New profile point</returns>
        internal static PointData AddMiddlePoint(ControllerMiddlePointWindow control)
        {
            controller = control;
            inputEditData = null;
            var form = new MiddlePointForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        /// <summary>
        /// Show form for edit profile point
        /// </summary>
        /// <param name="data">Profile point for edit</param>
        /// <param name="control">Form controller</param>
        /// <returns>Changed profile point</returns>
        internal static PointData EditMiddlePoint(IPointData data, ControllerMiddlePointWindow control)
        {
            controller = control;
            inputEditData = data;
            var form = new MiddlePointForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        #endregion

        #region Constructors

        private MiddlePointForm()
        {
            InitializeComponent();
            SetText();
            comboBoxFromPoint.Items.AddRange(controller.GetPoints().ToArray());
            // When exactly one point is available it is preselected, so the user does not have to
            // pick it.
            if (comboBoxFromPoint.Items.Count == 1)
                comboBoxFromPoint.SelectedIndex = 0;
            // Sets the angle to -90° in both modes; in edit mode, PopulateForEdit may then switch
            // it to 90°.
            buttonUpperBorder_Click(null, null);

            if (!Add)
                PopulateForEdit();
        }
        private void SetText()
        {
            this.SuspendLayout();
            if (Add)
            {
                Text = AxisPointFormText.AddPoint;
                buttonAdd.Text = AxisPointFormText.Add;
            }
            else
            {
                Text = AxisPointFormText.EditPoint;
                buttonAdd.Text = AxisPointFormText.Edit;
            }
            labelName.Text = AxisPointFormText.Name;
            labelFromPoint.Text = AxisPointFormText.FromPoint;
            labelLenght.Text = AxisPointFormText.Lenght;
            buttonCancel.Text = AxisPointFormText.Cancel;
            labelAngle.Text = AxisPointFormText.Angle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void PopulateForEdit()
        {
            textBoxName.Text = inputEditData.Name;
            textBoxLenght.Text = Settings.AppSettings.FormatDoubleForDisplay(inputEditData.ActualLenght);
            // A negative ParameterValue maps to -90°, while zero or a positive value maps to 90°.
            if (inputEditData.ParameterValue < 0.0)
                buttonUpperBorder_Click(null, null);
            else
                buttonDownBorder_Click(null, null);

            comboBoxFromPoint.SelectedItem = inputEditData.FromPoint;
            // Name and source point are locked when editing, so only length and angle can change.
            textBoxName.Enabled = false;
            comboBoxFromPoint.Enabled = false;
        }

        private void MiddlePointForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ForceClose is still false when the window is closed any way other than through the
            // two buttons (for example by its title bar), so the result is cleared to null.
            if (!ForceClose)
                returnData = null;
        }
        #endregion

        #region Elements events

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateData())
                return;

            returnData = CreateData();
            // Must be set before Close, so that FormClosing keeps the created point instead of
            // clearing it.
            ForceClose   = true;

            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            returnData = null;
            ForceClose = true;
            Close();
        }
        #endregion

        #region Validate

        /// <summary>
        /// Check before return data 
        /// </summary>
        private bool ValidateData()
        {
            return controller.Validate
                (
                    textBoxName.Text,
                    comboBoxFromPoint.SelectedIndex >= 0 ? (string)comboBoxFromPoint.SelectedItem : "",
                    textBoxLenght.Text
                );
        }

        private PointData CreateData()
        {
            var subString = textBoxAngle.Text;
            // Drops the trailing degree sign, so "-90°" becomes "-90" before it reaches the
            // controller.
            subString = subString.Remove(textBoxAngle.Text.Length - 1);
            return controller.CreatePointData
                (
                textBoxName.Text,
                subString,
                comboBoxFromPoint.SelectedIndex >= 0 ? (string)comboBoxFromPoint.SelectedItem : "",
                textBoxLenght.Text
                );
        }
        #endregion

        /// <summary>
        /// Both border buttons sit at the same location, and each hides itself and shows the other,
        /// so together they act as one toggle between -90° and 90°.
        /// </summary>
        private void buttonUpperBorder_Click(object sender, EventArgs e)
        {
            textBoxAngle.Text = "-90°";
            buttonUpperBorder.Visible = false;
            buttonDownBorder.Visible = true;
        }

        private void buttonDownBorder_Click(object sender, EventArgs e)
        {
            textBoxAngle.Text = "90°";
            buttonUpperBorder.Visible = true;
            buttonDownBorder.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// textBoxAngle is created disabled, so the angle can only be changed through the two
        /// border buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiddlePointForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.labelM = new System.Windows.Forms.Label();
            this.textBoxLenght = new System.Windows.Forms.TextBox();
            this.labelLenght = new System.Windows.Forms.Label();
            this.comboBoxFromPoint = new System.Windows.Forms.ComboBox();
            this.labelFromPoint = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonDownBorder = new System.Windows.Forms.Button();
            this.buttonUpperBorder = new System.Windows.Forms.Button();
            this.textBoxAngle = new System.Windows.Forms.TextBox();
            this.labelAngle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(346, 109);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 60;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.Location = new System.Drawing.Point(257, 109);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 59;
            this.buttonAdd.Text = "Add ";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // labelM
            // 
            this.labelM.AutoSize = true;
            this.labelM.BackColor = System.Drawing.Color.Transparent;
            this.labelM.Location = new System.Drawing.Point(384, 62);
            this.labelM.Name = "labelM";
            this.labelM.Size = new System.Drawing.Size(15, 13);
            this.labelM.TabIndex = 58;
            this.labelM.Text = "m";
            // 
            // textBoxLenght
            // 
            this.textBoxLenght.Location = new System.Drawing.Point(344, 59);
            this.textBoxLenght.Name = "textBoxLenght";
            this.textBoxLenght.Size = new System.Drawing.Size(37, 20);
            this.textBoxLenght.TabIndex = 56;
            this.textBoxLenght.Text = "1";
            // 
            // labelLenght
            // 
            this.labelLenght.AutoSize = true;
            this.labelLenght.BackColor = System.Drawing.Color.Transparent;
            this.labelLenght.Location = new System.Drawing.Point(343, 36);
            this.labelLenght.Name = "labelLenght";
            this.labelLenght.Size = new System.Drawing.Size(40, 13);
            this.labelLenght.TabIndex = 57;
            this.labelLenght.Text = "Lenght";
            // 
            // comboBoxFromPoint
            // 
            this.comboBoxFromPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFromPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboBoxFromPoint.FormattingEnabled = true;
            this.comboBoxFromPoint.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.comboBoxFromPoint.Location = new System.Drawing.Point(125, 58);
            this.comboBoxFromPoint.Name = "comboBoxFromPoint";
            this.comboBoxFromPoint.Size = new System.Drawing.Size(70, 21);
            this.comboBoxFromPoint.TabIndex = 54;
            // 
            // labelFromPoint
            // 
            this.labelFromPoint.AutoSize = true;
            this.labelFromPoint.BackColor = System.Drawing.Color.Transparent;
            this.labelFromPoint.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelFromPoint.Location = new System.Drawing.Point(126, 36);
            this.labelFromPoint.Name = "labelFromPoint";
            this.labelFromPoint.Size = new System.Drawing.Size(56, 13);
            this.labelFromPoint.TabIndex = 55;
            this.labelFromPoint.Text = "From point";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.BackColor = System.Drawing.Color.Transparent;
            this.labelName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelName.Location = new System.Drawing.Point(27, 36);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 53;
            this.labelName.Text = "Name";
            // 
            // textBoxName
            // 
            this.textBoxName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxName.Location = new System.Drawing.Point(27, 59);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(70, 20);
            this.textBoxName.TabIndex = 52;
            // 
            // buttonDownBorder
            // 
            this.buttonDownBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDownBorder.BackgroundImage")));
            this.buttonDownBorder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonDownBorder.Location = new System.Drawing.Point(224, 56);
            this.buttonDownBorder.Name = "buttonDownBorder";
            this.buttonDownBorder.Size = new System.Drawing.Size(27, 27);
            this.buttonDownBorder.TabIndex = 47;
            this.buttonDownBorder.TabStop = false;
            this.buttonDownBorder.UseVisualStyleBackColor = true;
            this.buttonDownBorder.Click += new System.EventHandler(this.buttonDownBorder_Click);
            // 
            // buttonUpperBorder
            // 
            this.buttonUpperBorder.BackColor = System.Drawing.Color.Transparent;
            this.buttonUpperBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonUpperBorder.BackgroundImage")));
            this.buttonUpperBorder.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonUpperBorder.Location = new System.Drawing.Point(224, 56);
            this.buttonUpperBorder.Name = "buttonUpperBorder";
            this.buttonUpperBorder.Size = new System.Drawing.Size(27, 27);
            this.buttonUpperBorder.TabIndex = 46;
            this.buttonUpperBorder.TabStop = false;
            this.buttonUpperBorder.UseVisualStyleBackColor = false;
            this.buttonUpperBorder.Click += new System.EventHandler(this.buttonUpperBorder_Click);
            // 
            // textBoxAngle
            // 
            this.textBoxAngle.Enabled = false;
            this.textBoxAngle.Location = new System.Drawing.Point(257, 59);
            this.textBoxAngle.Name = "textBoxAngle";
            this.textBoxAngle.Size = new System.Drawing.Size(30, 20);
            this.textBoxAngle.TabIndex = 68;
            // 
            // labelAngle
            // 
            this.labelAngle.AutoSize = true;
            this.labelAngle.BackColor = System.Drawing.Color.Transparent;
            this.labelAngle.Location = new System.Drawing.Point(254, 36);
            this.labelAngle.Name = "labelAngle";
            this.labelAngle.Size = new System.Drawing.Size(34, 13);
            this.labelAngle.TabIndex = 69;
            this.labelAngle.Text = "Angle";
            // 
            // MiddlePointForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(433, 144);
            this.Controls.Add(this.labelAngle);
            this.Controls.Add(this.textBoxAngle);
            this.Controls.Add(this.buttonDownBorder);
            this.Controls.Add(this.buttonUpperBorder);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.labelM);
            this.Controls.Add(this.textBoxLenght);
            this.Controls.Add(this.labelLenght);
            this.Controls.Add(this.comboBoxFromPoint);
            this.Controls.Add(this.labelFromPoint);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Name = "MiddlePointForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MiddlePointForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MiddlePointForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
