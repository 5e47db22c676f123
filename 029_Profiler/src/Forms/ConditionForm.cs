/*
 * Shows a modal dialog for adding, duplicating or editing a condition and returns the built
 * ConditionData, or null when the user backs out. Each static entry point stores the controller,
 * the input data and the duplicate flag in static fields before creating the form, because the
 * private constructor reads them to fill the combo boxes and pre-select values. A duplicate
 * carries input data yet still uses the add wording and leaves name and side editable. On Add the
 * controller first validates and then builds the data from the same control values; the Add
 * button, Cancel and FormClosing each set returnData for their own way of closing.
 */
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Language;
using System;
using System.Windows.Forms;

namespace Profiler.Forms
{
    public partial class ConditionForm : Form
    {
        /// <summary>
        /// Static state shared by the entry points and the private constructor; it must be set
        /// before the form is created.
        /// </summary>
        private static ControllerConditionWindow controller;
        private static Condition.ConditionData returnData;
        private static Condition.IConditionData inputEditData;
        private static bool Duplicate;

        /// <summary>
        /// Set by both buttons so FormClosing can tell their close apart from any other close,
        /// which discards the result.
        /// </summary>
        private bool ForceClose = false;

        /// <summary>
        /// True only when no input data was given, so a duplicate is not Add.
        /// </summary>
        private static bool Add { get { return inputEditData == null; } }

        internal static Condition.ConditionData AddCondition(ControllerConditionWindow control)
        {
            // Clearing inputEditData makes Add true, so the constructor skips PopulateData and
            // focuses the name box. ShowDialog blocks until the form closes, so returnData is read
            // after a close path has set it.
            Duplicate = false;
            controller = control;
            inputEditData = null;
            var form = new ConditionForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        internal static Condition.ConditionData DuplicateCondition(ControllerConditionWindow control, Condition.ConditionSingle data)
        {
            Duplicate = true;
            controller = control;
            inputEditData = data;
            var form = new ConditionForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        /// <summary>
        /// Unlike a duplicate, an edit disables the name box and both side buttons.
        /// </summary>
        internal static Condition.ConditionData EditCondition(ControllerConditionWindow control, Condition.IConditionData data)
        {
            Duplicate = false;
            controller = control;
            inputEditData = data;
            var form = new ConditionForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        #region Initialize

        private ConditionForm()
        {
            InitializeComponent();
            SetText();
            // Left is checked by the designer, so the point lists start with the left points.
            SideChanged();

            comboBoxParameter.Items.AddRange(controller.GetParameters().ToArray());
            comboBoxOperation.Items.AddRange(controller.GetOperations().ToArray());

            // Setting index 0 throws ArgumentOutOfRangeException if the controller returned no
            // items, so both lists must be nonempty.
            comboBoxParameter.SelectedIndex = 0;
            comboBoxOperation.SelectedIndex = 0;

            if (Duplicate || !Add)
                PopulateData();
            else
                ActiveControl = textBoxName;


            if (!Add && !Duplicate)
                SetControlsForEdit();
        }

        private void SetText()
        {
            SuspendLayout();
            if (Add || Duplicate)
            {
                Text = ConditionText.AddCondition;
                buttonAdd.Text = ConditionText.Add;
            }
            else
            {
                Text = ConditionText.EditCondition;
                buttonAdd.Text = ConditionText.Edit;
            }

            labelName.Text = ConditionText.Name;
            groupBoxSide.Text = ConditionText.Side;
            radioButtonLeftSide.Text = ConditionText.Left;
            radioButtonRightSide.Text = ConditionText.Right;

            labelParameter.Text = ConditionText.Parameter;
            labelPoint1.Text = ConditionText.Point1;
            labelPoint2.Text = ConditionText.Point2;
            labelOperation.Text = ConditionText.Operation;

            buttonCancel.Text = ConditionText.Cancel;
            ResumeLayout(false);
            PerformLayout();
        }

        private void SetControlsForEdit()
        {
            textBoxName.Enabled = false;
            radioButtonLeftSide.Enabled = false;
            radioButtonRightSide.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Values are setup when editing, or duplicating
        /// 
        /// The parameter index is looked up from the properties of the input data
        /// 
        /// The operation index is looked up from the operation of the input data
        /// 
        /// The side is set first, then the points are selected from the side's point list
        /// </summary>
        private void PopulateData()
        {
            textBoxName.Text = inputEditData.Name;
            comboBoxParameter.SelectedIndex = controller.GetIndexForParameter(inputEditData.Properties);
            comboBoxOperation.SelectedIndex = controller.GetIndexForOperation(inputEditData.Operation);

            // When duplicating, the right side is chosen whatever the input side was. Checking a
            // button that changes state fires CheckedChanged, which reloads the point lists, so
            // the points must be selected after this.
            if (inputEditData.Side == DisplaySide.LEFT && !Duplicate)
                radioButtonLeftSide.Checked = true;
            else
                radioButtonRightSide.Checked = true;

            // SelectedItem is matched against the current side's point list, so the stored points
            // must be entries of it.
            comboBoxPointFirst.SelectedItem = inputEditData.FirstPoint;
            comboBoxPointSecond.SelectedItem = inputEditData.SecondPoint;
        }

        /// <summary>
        /// Changes content in points combo boxes. Content is generated from Left or Right Points
        /// </summary>
        private void SideChanged()
        {
            // Clearing means a side switch drops the chosen points; both boxes then reset to the
            // first point, which must exist.
            comboBoxPointFirst.Items.Clear();
            comboBoxPointSecond.Items.Clear();
            if (radioButtonLeftSide.Checked)
            {
                comboBoxPointFirst.Items.AddRange(controller.GetLeftPoints().ToArray());
                comboBoxPointSecond.Items.AddRange(controller.GetLeftPoints().ToArray());
            }
            else
            {
                comboBoxPointFirst.Items.AddRange(controller.GetRightPoints().ToArray());
                comboBoxPointSecond.Items.AddRange(controller.GetRightPoints().ToArray());
            }
            comboBoxPointFirst.SelectedIndex = 0;
            comboBoxPointSecond.SelectedIndex = 0;

        }

        #region Event handlers

        /// <summary>
        /// Both radio buttons use this handler, so a switch raises it for the button losing the
        /// check too; SideChanged reads only the left button, so both runs give the same lists.
        /// </summary>
        private void radioButtonLeftSide_CheckedChanged(object sender, EventArgs e)
        {
            SideChanged();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // On failed validation the dialog stays open and returnData is untouched.
            if (!Validate())
                return;

            returnData = CreateData();
            ForceClose = true;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ForceClose = true;
            returnData = null;
            Close();
        }

        private void ConditionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close not started by a button, such as the title-bar close box, yields null.
            if (!ForceClose)
                returnData = null;
        }

        #endregion

        /// <summary>
        /// The parameter and operation are passed as the selected indexes of their combo boxes
        /// 
        /// The side is passed from the radio buttons, the points as the selected strings
        /// </summary>
        private bool Validate()
        {
            // The indexes line up with the controller's lists because the combo boxes were filled
            // in that order. CreateData passes the same values, so what passes validation is what
            // gets built.
            return controller.Validate(textBoxName.Text.Trim(),
                                        radioButtonLeftSide.Checked ? DisplaySide.LEFT : DisplaySide.RIGHT,
                                        comboBoxParameter.SelectedIndex,
                                        (string)comboBoxPointFirst.SelectedItem,
                                        comboBoxOperation.SelectedIndex,
                                        (string)comboBoxPointSecond.SelectedItem);
        }

        /// <summary>
        /// The parameter and operation are passed as the selected indexes of their combo boxes
        /// 
        /// The side is passed from the radio buttons, the points as the selected strings
        /// </summary>
        private Condition.ConditionData CreateData()
        {
            return controller.CreateData(textBoxName.Text.Trim(),
                                            radioButtonLeftSide.Checked ? DisplaySide.LEFT : DisplaySide.RIGHT,
                                            comboBoxParameter.SelectedIndex,
                                            (string)comboBoxPointFirst.SelectedItem,
                                            comboBoxOperation.SelectedIndex,
                                            (string)comboBoxPointSecond.SelectedItem);
        }
    }
}
