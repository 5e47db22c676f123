/*
 * Runs a modal dialog that collects the data for a new, duplicated or edited profile point and
 * returns it as PointData. Each static entry point first stores the mode, the controller and the
 * source point in static fields, then builds and shows the form, so the controller must be set
 * before the constructor runs. The constructor's side selection makes the controller fill the
 * point, line and condition lists. On Add, the controller validates the inputs and then builds the
 * result. That result is returned through a static field after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Profiler.Construction;
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Language;
using Profiler.Settings;

namespace Profiler.Forms
{
    /// <summary>
    /// Point form
    /// </summary>
    public partial class PointForm : Form
    {
        /// <summary>
        /// Source point for edit or duplicate; null means a plain add, which is what Add tests.
        /// </summary>
        private static IPointData inputEditData;
        /// <summary>
        /// Result read by the entry points after ShowDialog returns; it stays null on cancel or
        /// when the window is closed without Add.
        /// </summary>
        private static PointData returnData;
        private static ControllerPointWindow controller;
        private static bool AllowEvents = true;
        /// <summary>
        /// True only when AddNewPoint receives a source point: its data is copied but the point is
        /// placed on the opposite side.
        /// </summary>
        private static bool Duplicate = false;

        /// <summary>
        /// Exposes the from-point list to code outside the form.
        /// </summary>
        internal ComboBox ComboBoxFromPoint => comboBoxFromPoint;

        /// <summary>
        /// Set by the Add and Cancel buttons before Close, so FormClosing can tell those closes
        /// from closing the window directly.
        /// </summary>
        private bool MustClose = false;
        /// <summary>
        /// Points to the most recently constructed form; the constructor assigns it.
        /// </summary>
        internal static PointForm Instance { get; private set; }
        /// <summary>
        /// Any state other than Right checked is reported as LEFT.
        /// </summary>
        internal DisplaySide Side => radioButtonRight.Checked == true ? DisplaySide.RIGHT : DisplaySide.LEFT;

        #region Add/Edit

        private static bool Add { get { return inputEditData == null; } }

        #region Add

        /// <summary>
        /// Opens an empty form for a new point and blocks until it closes, returning null when
        /// nothing was added.
        /// </summary>
        internal static PointData AddNewPoint(Controllers.ControllerPointWindow control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = null;
            PointForm frm = new PointForm();
            frm.ShowDialog(MainForm.Instance);
            return returnData;
        }
        /// <summary>
        /// Opens the form prefilled from pointData and mirrored to the other side; the window still
        /// behaves as an add.
        /// </summary>
        internal static PointData AddNewPoint(Controllers.ControllerPointWindow control, IPointData pointData)
        {
            Duplicate = true;
            controller = control;
            inputEditData = pointData;
            PointForm frm = new PointForm();
            frm.ShowDialog(MainForm.Instance);
            return returnData;
        }

        #endregion

        #region Edit

        /// <summary>
        /// Opens the form on an existing point with name, side and from-point locked, returning the
        /// edited data or null.
        /// </summary>
        internal static PointData EditPoint(IPointData data, Controllers.ControllerPointWindow control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = data;
            PointForm frm = new PointForm();
            frm.ShowDialog(MainForm.Instance);
            return returnData;
        }

        #endregion

        #endregion

        /// <summary>
        /// Reads the static mode fields, so one of the entry points must have set them before this
        /// runs.
        /// </summary>
        public PointForm()
        {
            InitializeComponent();
            Instance = this;
            SetText();
            // The designer leaves Right checked, so this change raises
            // radioButtonSide_CheckedChanged, which loads every list from the controller's
            // left-side data before any values are restored.
            radioButtonLeft.Checked = true;
            // Raises radioButtonParameter_CheckedChanged, which sets which parameter controls are
            // enabled for the default 1:N mode.
            radioButton1N.Checked = true;

            // Duplicate and edit both restore the source values; a plain add only puts the focus
            // on the name box.
            if (Duplicate || !Add)
                PopulateDataForEdit();
            else
                this.ActiveControl = textBoxName;

            // Only a true edit locks the identity fields; a duplicate keeps them editable.
            if (!Add && !Duplicate)
                SetControlsForEdit();
        }

        /// <summary>
        /// Copies inputEditData into the controls, and the order matters: changing a side radio
        /// button clears and refills every list and may overwrite the prefix. That is why prefix
        /// and from-point are assigned again after the side is chosen.
        /// </summary>
        private void PopulateDataForEdit()
        {
            textBoxName.Text = inputEditData.Name;

            textBoxPrefix.Text = inputEditData.Prefix;
            // Selecting an item raises comboBoxFromPoint_SelectedIndexChanged, which notifies the
            // controller and rebuilds the condition list.
            comboBoxFromPoint.SelectedItem = inputEditData.FromPoint;

            textBoxName.Text = inputEditData.Name;

            // Only LEFT and RIGHT can be shown by the two radio buttons, so a MIDDLE point cannot
            // be loaded.
            if (inputEditData.Side == DisplaySide.MIDDLE)
            {
                throw new NotSupportedException();
            }

            // For a duplicate the side is flipped. For example, a LEFT source checks Right, which
            // reloads the lists with right-side points.
            if (inputEditData.Side == DisplaySide.LEFT)
            {
                if (Duplicate)
                    radioButtonRight.Checked = true;
                else
                    radioButtonLeft.Checked = true;
            }
            else if (inputEditData.Side == DisplaySide.RIGHT)
            {
                if (Duplicate)
                    radioButtonLeft.Checked = true;
                else
                    radioButtonRight.Checked = true;
            }

            // Restored again because the side change above may have cleared the from-point list
            // and replaced the prefix.
            textBoxPrefix.Text = inputEditData.Prefix;
            comboBoxFromPoint.SelectedItem = inputEditData.FromPoint;

            textBoxDelta.Text = AppSettings.FormatDoubleForDisplay( inputEditData.Delta);
            checkBoxUseDeltaHorizontaly.Checked = inputEditData.UseDeltaHorizontaly;

            textBoxValue.Text = AppSettings.FormatDoubleForDisplay(inputEditData.ParameterValue);
            textBoxLenght.Text = AppSettings.FormatDoubleForDisplay(inputEditData.ParameterLenght);

            // Slope modes take their references from SlopeFrom: one entry, a line, for SLOPE_LINE
            // and two entries, from and to points, for SLOPE_POINTS.
            if (inputEditData.ParameterType == PointParameterType.SLOPE_LINE)
            {
                radioButtonSlopeLine.Checked = true;
                comboBoxLines.SelectedItem = inputEditData.SlopeFrom[0];
                checkBoxSlopeLenght.Checked = inputEditData.UseSlopeLenght;
            }
            else if (inputEditData.ParameterType == PointParameterType.SLOPE_POINTS)
            {
                radioButtonSlopePoints.Checked = true;
                comboBoxSlopeFromPoint.SelectedItem = inputEditData.SlopeFrom[0];
                comboBoxSlopeToPoint.SelectedItem = inputEditData.SlopeFrom[1];
                checkBoxSlopeLenght.Checked = inputEditData.UseSlopeLenght;
            }
            else
            {
                switch (inputEditData.ParameterType)
                {
                    case PointParameterType.ONE_N:
                        radioButton1N.Checked = true;
                        break;
                    case PointParameterType.N_ONE:
                        radioButtonNOne.Checked = true;
                        break;
                    case PointParameterType.DEGREE:
                        radioButtonDegrees.Checked = true;
                        break;
                    case PointParameterType.PERCENT:
                        radioButtonPercent.Checked = true;
                        break;
                }
            }

            // Done last because restoring the from-point rebuilds comboBoxConditions and would
            // drop an earlier selection.
            if (inputEditData.UseCondition == true)
            {
                comboBoxConditions.SelectedItem = inputEditData.ConditionName;
                checkBoxCondition.Checked = true;
                textBoxValueSecond.Text = AppSettings.FormatDoubleForDisplay(inputEditData.ValueOfCondition);
                textBoxLenghtSecond.Text = AppSettings.FormatDoubleForDisplay(inputEditData.LenghtOfCondition);
            }
        }

        /// <summary>
        /// Locks the fields that identify the point in edit mode: side, name and from-point.
        /// </summary>
        private void SetControlsForEdit()
        {
            radioButtonLeft.Enabled = false;
            radioButtonRight.Enabled = false;
            textBoxName.Enabled = false;
            comboBoxFromPoint.Enabled = false;
        }

        /// <summary>
        /// Replaces the designer captions with the strings from PointFormText; the title and the
        /// Add button text depend on whether the form adds or edits.
        /// </summary>
        private void SetText()
        {
            SuspendLayout();

            if (Add || Duplicate)
                Text = PointFormText.AddPoint;
            else
                Text = PointFormText.EditPoint;

            labelName.Text = PointFormText.Name;
            groupBoxPoint.Text = PointFormText.Point;
            groupBoxSide.Text = PointFormText.Side;
            radioButtonLeft.Text = PointFormText.Left;
            radioButtonRight.Text = PointFormText.Right;
            labelPrefix.Text = PointFormText.Prefix;
            labelFromPoint.Text = PointFormText.FromPoint;

            groupBoxParameters.Text = PointFormText.Parameters;
            radioButton1N.Text = PointFormText.OneN;
            radioButtonNOne.Text = PointFormText.NOne;
            radioButtonDegrees.Text = PointFormText.Degrees;
            radioButtonPercent.Text = PointFormText.Percent;
            labelParameterValue.Text = PointFormText.Value;
            labelParameterLenght.Text = PointFormText.Lenght;
            radioButtonSlopePoints.Text = PointFormText.SlopePoints;
            radioButtonSlopeLine.Text = PointFormText.SlopeLine;
            labelParameterFrom.Text = PointFormText.From;
            labelParameterTo.Text = PointFormText.To;
            labelDelta.Text = PointFormText.Delta;
            checkBoxUseDeltaHorizontaly.Text = PointFormText.UseDeltaHorizontal;
            checkBoxSlopeLenght.Text = PointFormText.SlopeLenght;

            groupBoxCondition.Text = PointFormText.Condition;
            labelCondition.Text = PointFormText.ConditionName;
            labelApply.Text = PointFormText.Apply;
            labelCondValue.Text = PointFormText.Value;
            labelCondLenght.Text = PointFormText.Lenght;

            if (Add || Duplicate)
                buttonAdd.Text = PointFormText.Add;
            else
                buttonAdd.Text = PointFormText.Edit;
            buttonCancel.Text = PointFormText.Cancel;

            ResumeLayout(false);
            PerformLayout();
        }

        #region Parameters

        #region Buttons

        /// <summary>
        /// Switches to Degrees and writes 90 into the value box; checking Degrees also raises the
        /// parameter handler.
        /// </summary>
        private void buttonUpperBorder_Click(object sender, EventArgs e)
        {
            double value = 0;
            if (AppSettings.CheckDoubleFromString(textBoxValue.Text, ref value) == false)
                value = 0;
            radioButtonDegrees.Checked = true;
            textBoxValue.Text = "90";
        }

        private void buttonZeroBorder_Click(object sender, EventArgs e)
        {
            textBoxValue.Text = "0";
        }

        /// <summary>
        /// Same as the upper button but writes -90.
        /// </summary>
        private void buttonDownBorder_Click(object sender, EventArgs e)
        {
            double value = 0;
            if (AppSettings.CheckDoubleFromString(textBoxValue.Text, ref value) == false)
                value = 0;
            radioButtonDegrees.Checked = true;
            textBoxValue.Text = "-90";
        }

        #endregion

        #region Radio buttons

        /// <summary>
        /// Every parameter radio button shares this handler. It reads the Checked state of all of
        /// them, so it gives the same result whichever button raised the event.
        /// </summary>
        private void radioButtonParameter_CheckedChanged(object sender, EventArgs e)
        {
            double value = 0;
            if (AppSettings.CheckDoubleFromString(textBoxValue.Text, ref value) == false)
                value = 0;

            // Slope between points uses the two point lists and turns off the manual value box.
            if (radioButtonSlopePoints.Checked)
            {
                textBoxValue.Enabled = false;
                checkBoxSlopeLenght.Enabled = true;
                comboBoxSlopeToPoint.Enabled = true;
                comboBoxSlopeFromPoint.Enabled = true;
                comboBoxLines.Enabled = false;
            }
            else if (radioButtonSlopeLine.Checked)
            {
                textBoxValue.Enabled = false;
                checkBoxSlopeLenght.Enabled = true;
                comboBoxSlopeToPoint.Enabled = false;
                comboBoxSlopeFromPoint.Enabled = false;
                comboBoxLines.Enabled = true;
            }
            else
            {
                // Unchecking here raises checkBoxSlopeLenght_CheckedChanged, which turns the
                // length box back on.
                checkBoxSlopeLenght.Checked = false;
                checkBoxSlopeLenght.Enabled = false;
                comboBoxSlopeToPoint.Enabled = false;
                comboBoxSlopeFromPoint.Enabled = false;
                comboBoxLines.Enabled = false;
                textBoxValue.Enabled = true;

                if (radioButtonDegrees.Checked)
                {
                    if (value > 90)
                        value = 90;
                    else if (value < -90)
                        value = -90;
                }
                else if (radioButtonPercent.Checked)
                {
                    if (value > 100)
                        value = 100;
                    else if (value < -100)
                        value = -100;
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Raised for both Left and Right when the side changes. Each call rebuilds all five lists
        /// from the controller for whichever side is checked now, which also drops every current
        /// selection in them.
        /// </summary>
        private void radioButtonSide_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxFromPoint.Items.Clear();

            comboBoxSlopeFromPoint.Items.Clear();
            comboBoxSlopeToPoint.Items.Clear();
            comboBoxLines.Items.Clear();
            comboBoxConditions.Items.Clear();

            if (radioButtonLeft.Checked)
            {
                // With ApplyPrefix on, any typed prefix is replaced by the side's default prefix.
                if (AppSettings.ApplyPrefix)
                    textBoxPrefix.Text = AppSettings.LeftPrefix;

                // The same array fills the from-point list and both slope point lists, so all
                // three offer the same points.
                var LeftPointsArray = controller.GetLeftPoints().ToArray();
                comboBoxFromPoint.Items.AddRange(LeftPointsArray);
                comboBoxSlopeFromPoint.Items.AddRange(LeftPointsArray);
                comboBoxSlopeToPoint.Items.AddRange(LeftPointsArray);
                comboBoxConditions.Items.AddRange(controller.GetLeftConditions().ToArray());
                comboBoxLines.Items.AddRange(controller.GetLeftLines().ToArray());
            }
            else
            {
                if (AppSettings.ApplyPrefix)
                    textBoxPrefix.Text = AppSettings.RightPrefix;

                var rightPointsArray = controller.GetRightPoints().ToArray();
                comboBoxFromPoint.Items.AddRange(rightPointsArray);
                comboBoxSlopeFromPoint.Items.AddRange(rightPointsArray);
                comboBoxSlopeToPoint.Items.AddRange(rightPointsArray);
                comboBoxConditions.Items.AddRange(controller.GetRightConditions().ToArray());
                comboBoxLines.Items.AddRange(controller.GetRightLines().ToArray());
            }
        }

        /// <summary>
        /// With Slope Lenght checked, the manual length box is off.
        /// </summary>
        private void checkBoxSlopeLenght_CheckedChanged(object sender, EventArgs e)
        {
            textBoxLenght.Enabled = !checkBoxSlopeLenght.Checked;
        }

        /// <summary>
        /// Validation runs first; only on success is the result built and the dialog closed.
        /// MustClose is set before Close so FormClosing keeps the result.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            bool isDataCorrect = false;
            isDataCorrect = ValidateData();
            if (isDataCorrect)
            {
                MustClose = true;
                SetReturnData();
                this.Close();
            }
            else
            {
            }
        }

        /// <summary>
        /// Turns the checked parameter radio button into a PointParameterType, with ONE_N when no
        /// other is checked. It then passes every field to controller.CreateData, sending "" for
        /// any list with nothing selected.
        /// </summary>
        private void SetReturnData()
        {
            var parameterType = PointParameterType.ONE_N;

            if (radioButtonNOne.Checked)
                parameterType = PointParameterType.N_ONE;
            else if (radioButtonDegrees.Checked)
                parameterType = PointParameterType.DEGREE;
            else if (radioButtonPercent.Checked)
                parameterType = PointParameterType.PERCENT;
            else if (radioButtonSlopePoints.Checked)
                parameterType = PointParameterType.SLOPE_POINTS;
            else if (radioButtonSlopeLine.Checked)
                parameterType = PointParameterType.SLOPE_LINE;

            returnData = controller.CreateData(textBoxName.Text,
                radioButtonLeft.Checked == true ? DisplaySide.LEFT : DisplaySide.RIGHT,
                textBoxPrefix.Text,
                comboBoxFromPoint.SelectedIndex < 0 ? "" : (string)comboBoxFromPoint.SelectedItem,
                parameterType,
                textBoxValue.Text,
                textBoxLenght.Text,
                comboBoxSlopeFromPoint.SelectedIndex < 0 ? "" : (string)comboBoxSlopeFromPoint.SelectedItem,
                comboBoxSlopeToPoint.SelectedIndex < 0 ? "" : (string)comboBoxSlopeToPoint.SelectedItem,
                comboBoxLines.SelectedIndex < 0 ? "" : (string)comboBoxLines.SelectedItem,
                textBoxDelta.Text,
                checkBoxSlopeLenght.Checked,
                comboBoxConditions.SelectedIndex < 0 ? "" : (string)comboBoxConditions.SelectedItem,
                checkBoxCondition.Checked,
                textBoxValueSecond.Text,
                textBoxLenghtSecond.Text,
                checkBoxUseDeltaHorizontaly.Checked)
                ;
        }

        /// <summary>
        /// Clears the result so the caller receives null.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            MustClose = true;
            returnData = null;
            Close();
        }

        /// <summary>
        /// Closing the window directly leaves MustClose false, so the static result is cleared.
        /// Without this, the caller could receive data left over from an earlier dialog.
        /// </summary>
        private void PointForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MustClose == false)
            {
                returnData = null;
            }
        }

        /// <summary>
        /// Refuses to check the condition box when the current side has no conditions. Unchecking
        /// raises this handler again, which then does nothing.
        /// </summary>
        private void checkBoxCondition_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxCondition.Checked)
                if (comboBoxConditions.Items.Count == 0)
                    checkBoxCondition.Checked = false;
        }

        /// <summary>
        /// Uses the same radio-to-type mapping as SetReturnData. It passes the controller a smaller
        /// set of fields, without prefix, delta or the horizontal-delta flag.
        /// </summary>
        private bool ValidateData()
        {
            var parameterType = PointParameterType.ONE_N;

            if (radioButtonNOne.Checked)
                parameterType = PointParameterType.N_ONE;
            else if (radioButtonDegrees.Checked)
                parameterType = PointParameterType.DEGREE;
            else if (radioButtonPercent.Checked)
                parameterType = PointParameterType.PERCENT;
            else if (radioButtonSlopePoints.Checked)
                parameterType = PointParameterType.SLOPE_POINTS;
            else if (radioButtonSlopeLine.Checked)
                parameterType = PointParameterType.SLOPE_LINE;

            return controller.Validate(textBoxName.Text, radioButtonLeft.Checked == true ? DisplaySide.LEFT : DisplaySide.RIGHT,
                comboBoxFromPoint.SelectedIndex < 0 ? "" : (string)comboBoxFromPoint.SelectedItem,
                parameterType,
                textBoxValue.Text,
                textBoxLenght.Text,
                comboBoxSlopeFromPoint.SelectedIndex < 0 ? "" : (string)comboBoxSlopeFromPoint.SelectedItem,
                comboBoxSlopeToPoint.SelectedIndex < 0 ? "" : (string)comboBoxSlopeToPoint.SelectedItem,
                comboBoxLines.SelectedIndex < 0 ? "" : (string)comboBoxLines.SelectedItem,
                checkBoxSlopeLenght.Checked,
                comboBoxConditions.SelectedIndex < 0 ? "" : (string)comboBoxConditions.SelectedItem,
                checkBoxCondition.Checked,
                textBoxValueSecond.Text,
                textBoxLenghtSecond.Text);
        }

        /// <summary>
        /// Notifies the controller first, then reloads the condition list for the current side,
        /// clearing any condition that was selected.
        /// </summary>
        private void comboBoxFromPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.FromPointChanged();

            comboBoxConditions.Items.Clear();

            if (radioButtonLeft.Checked)
            {
                comboBoxConditions.Items.AddRange(controller.GetLeftConditions().ToArray());
            }
            else
            {
                comboBoxConditions.Items.AddRange(controller.GetRightConditions().ToArray());
            }
        }
    }
}
