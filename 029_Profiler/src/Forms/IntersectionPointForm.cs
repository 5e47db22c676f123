/*
 * A modal Windows Forms dialog that collects a name, a side (left or right) and two line names for
 * an intersection point, in add, duplicate or edit mode. Each static entry point stores the
 * controller, the source data and the duplicate flag in static fields, then builds the form and
 * shows it modally over MainForm.Instance. The constructor reads those fields, so they must be set
 * before the form is created. The result comes back through the static returnData, which the Add
 * button fills once the controller accepts the input, and which is null after a cancel or any
 * other close.
 */
using System;
using System.Windows.Forms; // Added for Windows.Forms functionality
using System.Drawing;       // Added for Drawing functionality
using System.Collections.Generic; // Added for List<T>
using System.Linq;          // Added for Linq
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.IntersectionPoint;
using Profiler.Language;

namespace Profiler.Forms
{
    public class IntersectionPointForm : Form
    {
        /// <summary>
        /// Set by each entry point before construction; the constructor and event handlers read
        /// these instead of taking parameters.
        /// </summary>
        private static ControllerIntersectionPoint controller;
        private static IntersectionPointData returnData;
        private static IIntersectionPoint inputEditData;
        private static bool Duplicate;

        private System.Windows.Forms.GroupBox groupBoxSide;
        private Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonRight;
        private System.Windows.Forms.RadioButton radioButtonLeft;
        private System.Windows.Forms.ComboBox comboBoxSecondLine;
        private System.Windows.Forms.ComboBox comboBoxFirstLine;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Label labelSecondLine;
        private System.Windows.Forms.Label labelFirstLine;
        private System.Windows.Forms.Label labelName;

        /// <summary>
        /// Modes: add has no data (Add true), duplicate has data with Duplicate true, and edit has
        /// data with Duplicate false.
        /// </summary>
        private static bool Add => inputEditData == null;

        internal static IntersectionPointData AddIntersectionPoint(ControllerIntersectionPoint control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = null;

            IntersectionPointForm form = new IntersectionPointForm();
            form.ShowDialog(MainForm.Instance);

            // Holds the created data after Add, or null after Cancel or a window close.
            return returnData;
        }

        internal static IntersectionPointData DuplicateIntersectionPoint(IIntersectionPoint data, ControllerIntersectionPoint control)
        {
            Duplicate = true;
            controller = control;
            inputEditData = data;

            IntersectionPointForm form = new IntersectionPointForm();
            form.ShowDialog(MainForm.Instance);

            return returnData;
        }

        internal static IntersectionPointData EditIntersectionPoint(IIntersectionPoint data, ControllerIntersectionPoint control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = data;

            IntersectionPointForm form = new IntersectionPointForm();
            form.ShowDialog(MainForm.Instance);

            return returnData;
        }

        /// <summary>
        /// Tells FormClosing that a button has already decided returnData, so it must not be
        /// cleared.
        /// </summary>
        private bool ForceClose = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private IntersectionPointForm()
        {
            InitializeComponent();

            SetText();
            // Fills the combo boxes before PopulateDataForEdit, so the line items exist when the
            // saved selections are restored.
            SideChanged();

            if (Duplicate || !Add)
                PopulateDataForEdit();
            else
                ActiveControl = textBoxName;

            // In edit mode only the two lines can change; name and side are locked.
            if (!Add && !Duplicate)
                SetControlsForEdit();
        }

        internal void SetText()
        {
            SuspendLayout();

            if (Add || Duplicate)
            {
                Text = IntersectionPointText.AddIntersection;
                buttonAdd.Text = IntersectionPointText.Add;
            }
            else
            {
                Text = IntersectionPointText.EditIntersection;
                buttonAdd.Text = IntersectionPointText.Edit;
            }

            labelName.Text = IntersectionPointText.Name;
            groupBoxSide.Text = IntersectionPointText.Side;
            radioButtonLeft.Text = IntersectionPointText.Left;
            radioButtonRight.Text = IntersectionPointText.Right;
            labelFirstLine.Text = IntersectionPointText.FirstLine;
            labelSecondLine.Text = IntersectionPointText.SecondLine;
            buttonCancel.Text = IntersectionPointText.Cancel;

            // Applies all the text changes in a single layout pass.
            ResumeLayout(false);
            PerformLayout();
        }

        private void PopulateDataForEdit()
        {
            textBoxName.Text = inputEditData.Name;
            // A duplicate always starts on Right. Checking Right fires CheckedChanged, which
            // reloads both lists with right lines before the saved line names are selected.
            if (inputEditData.Side == DisplaySide.LEFT && !Duplicate)
                radioButtonLeft.Checked = true;
            else
                radioButtonRight.Checked = true;
            comboBoxFirstLine.SelectedItem = inputEditData.FirstLine;
            comboBoxSecondLine.SelectedItem = inputEditData.SecondLine;
        }

        private void SetControlsForEdit()
        {
            radioButtonLeft.Enabled = false;
            radioButtonRight.Enabled = false;
            textBoxName.Enabled = false;
        }

        internal void SideChanged()
        {
            // Clearing both lists means a side switch drops any earlier line selection.
            comboBoxFirstLine.Items.Clear();
            comboBoxSecondLine.Items.Clear();

            if (radioButtonLeft.Checked)
            {
                // The controller is queried once for each combo, so each list gets its own array.
                comboBoxFirstLine.Items.AddRange(controller.GetLeftLines().ToArray());
                comboBoxSecondLine.Items.AddRange(controller.GetLeftLines().ToArray());
            }
            else
            {
                comboBoxFirstLine.Items.AddRange(controller.GetRightLines().ToArray());
                comboBoxSecondLine.Items.AddRange(controller.GetRightLines().ToArray());
            }
        }

        internal void SetDataForEdit()
        {
        }

        /// <summary>
        /// Hides the inherited Form.Validate, so this.Validate() inside the class binds here. A
        /// missing selection is sent as "" and the name is trimmed, e.g. "  A1 " becomes "A1".
        /// </summary>
        private bool Validate()
        {
            return controller.Validate(textBoxName.Text.Trim(),
                              (radioButtonLeft.Checked ?  DisplaySide.LEFT : DisplaySide.RIGHT),
                              (string)comboBoxFirstLine.SelectedItem ?? "",
                              (string)comboBoxSecondLine.SelectedItem ?? "");
        }

        /// <summary>
        /// Reached only after Validate succeeds, so the selections are passed without the ""
        /// fallback.
        /// </summary>
        private IntersectionPointData CreateData()
        {
            return controller.CreateData(textBoxName.Text.Trim(),
                              (radioButtonLeft.Checked ?  DisplaySide.LEFT : DisplaySide.RIGHT),
                              (string)comboBoxFirstLine.SelectedItem,
                              (string)comboBoxSecondLine.SelectedItem);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open with the input unchanged.
            if (!this.Validate())
                return;

            returnData = this.CreateData();
            // Must be set before Close, because Close raises FormClosing, which would otherwise
            // null returnData.
            ForceClose = true;
            this.Close();
        }

        private void IntersectionPointForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close from the title bar or system menu discards any result.
            if (!ForceClose)
            {
                returnData = null;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ForceClose = true;
            returnData = null;
            this.Close();
        }

        private void radioButtonSide_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so one switch runs SideChanged twice; the
            // lists are cleared first, so the result is the same.
            SideChanged();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region old
        /// <summary>
        /// Left is checked before its handler is attached, so no event fires here; the first list
        /// load is the constructor's SideChanged call. Both combos are DropDownList, so only listed
        /// line names can be picked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntersectionPointForm));
            groupBoxSide = new System.Windows.Forms.GroupBox();
            panel1 = new System.Windows.Forms.Panel();
            radioButtonRight = new System.Windows.Forms.RadioButton();
            radioButtonLeft = new System.Windows.Forms.RadioButton();
            comboBoxSecondLine = new System.Windows.Forms.ComboBox();
            comboBoxFirstLine = new System.Windows.Forms.ComboBox();
            textBoxName = new System.Windows.Forms.TextBox();
            buttonCancel = new System.Windows.Forms.Button();
            buttonAdd = new System.Windows.Forms.Button();
            labelSecondLine = new System.Windows.Forms.Label();
            labelFirstLine = new System.Windows.Forms.Label();
            labelName = new System.Windows.Forms.Label();
            groupBoxSide.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxSide
            // 
            groupBoxSide.BackColor = Color.Transparent;
            groupBoxSide.Controls.Add(panel1);
            groupBoxSide.ForeColor = Color.Black; // Literal color
            groupBoxSide.Location = new Point(96, 12); // Use Point
            groupBoxSide.Name = "groupBoxSide";
            groupBoxSide.Size = new Size(70, 70); // Use Size
            groupBoxSide.TabIndex = 25;
            groupBoxSide.TabStop = false;
            groupBoxSide.Text = "Side";
            // 
            // panel1
            // 
            panel1.BackColor = Color.Transparent;
            panel1.Controls.Add(radioButtonRight);
            panel1.Controls.Add(radioButtonLeft);
            panel1.ForeColor = SystemColors.ControlText;
            panel1.Location = new Point(6, 15); // Use Point
            panel1.Name = "panel1";
            panel1.Size = new Size(59, 49); // Use Size
            panel1.TabIndex = 17;
            // 
            // radioButtonRight
            // 
            radioButtonRight.AutoSize = true;
            radioButtonRight.Location = new Point(2, 29); // Use Point
            radioButtonRight.Name = "radioButtonRight";
            radioButtonRight.Size = new Size(50, 17); // Use Size
            radioButtonRight.TabIndex = 4;
            radioButtonRight.TabStop = true;
            radioButtonRight.Text = "Right";
            radioButtonRight.UseVisualStyleBackColor = true;
            radioButtonRight.CheckedChanged += radioButtonSide_CheckedChanged;
            // 
            // radioButtonLeft
            // 
            radioButtonLeft.AutoSize = true;
            radioButtonLeft.Checked = true;
            radioButtonLeft.Location = new Point(2, 4); // Use Point
            radioButtonLeft.Name = "radioButtonLeft";
            radioButtonLeft.Size = new Size(43, 17); // Use Size
            radioButtonLeft.TabIndex = 3;
            radioButtonLeft.TabStop = true;
            radioButtonLeft.Text = "Left";
            radioButtonLeft.UseVisualStyleBackColor = true;
            radioButtonLeft.CheckedChanged += radioButtonSide_CheckedChanged;
            // 
            // comboBoxSecondLine
            // 
            comboBoxSecondLine.DropDownStyle = ComboBoxStyle.DropDownList; // Use full enum name
            comboBoxSecondLine.FormattingEnabled = true;
            comboBoxSecondLine.Location = new Point(292, 45); // Use Point
            comboBoxSecondLine.Name = "comboBoxSecondLine";
            comboBoxSecondLine.Size = new Size(80, 21); // Use Size
            comboBoxSecondLine.TabIndex = 19;
            // 
            // comboBoxFirstLine
            // 
            comboBoxFirstLine.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFirstLine.FormattingEnabled = true;
            comboBoxFirstLine.Location = new Point(187, 45); // Use Point
            comboBoxFirstLine.Name = "comboBoxFirstLine";
            comboBoxFirstLine.Size = new Size(80, 21); // Use Size
            comboBoxFirstLine.TabIndex = 18;
            // 
            // textBoxName
            // 
            textBoxName.Location = new Point(14, 46); // Use Point
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(70, 20); // Use Size
            textBoxName.TabIndex = 17;
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new Point(296, 109); // Use Point
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23); // Use Size
            buttonCancel.TabIndex = 24;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonAdd
            // 
            buttonAdd.Location = new Point(215, 109); // Use Point
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new Size(75, 23); // Use Size
            buttonAdd.TabIndex = 20;
            buttonAdd.Text = "Add";
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += buttonAdd_Click;
            // 
            // labelSecondLine
            // 
            labelSecondLine.AutoSize = true;
            labelSecondLine.Location = new Point(289, 27); // Use Point
            labelSecondLine.Name = "labelSecondLine";
            labelSecondLine.Size = new Size(63, 13); // Use Size
            labelSecondLine.TabIndex = 23;
            labelSecondLine.Text = "Second line";
            // 
            // labelFirstLine
            // 
            labelFirstLine.AutoSize = true;
            labelFirstLine.Location = new Point(184, 27); // Use Point
            labelFirstLine.Name = "labelFirstLine";
            labelFirstLine.Size = new Size(45, 13); // Use Size
            labelFirstLine.TabIndex = 22;
            labelFirstLine.Text = "First line";
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new Point(11, 27); // Use Point
            labelName.Name = "labelName";
            labelName.Size = new Size(35, 13); // Use Size
            labelName.TabIndex = 21;
            labelName.Text = "Name";
            // 
            // IntersectionPointForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLightLight;
            ClientSize = new Size(387, 149); // Use Size
            Controls.Add(groupBoxSide);
            Controls.Add(comboBoxSecondLine);
            Controls.Add(comboBoxFirstLine);
            Controls.Add(textBoxName);
            Controls.Add(buttonCancel);
            Controls.Add(buttonAdd);
            Controls.Add(labelSecondLine);
            Controls.Add(labelFirstLine);
            Controls.Add(labelName);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "IntersectionPointForm";
            StartPosition = FormStartPosition.CenterParent; // Use full enum name
            Text = "IntersectionPointForm";
            FormClosing += IntersectionPointForm_FormClosing;
            groupBoxSide.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
