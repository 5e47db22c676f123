/*
 * Shows the current labeling settings, lets the user pick one labeling action, and reports that
 * choice back to the caller. The constructor copies values from the static settings on DtmObject
 * and IsolinesDraw into the text boxes. Each action button first runs the check method for its
 * group, which parses the fields and writes them back to those same static settings. Only if that
 * succeeds does it set Operation and close the form. The caller reads Operation, plus
 * TriangleMiddleHeightSecondDtm for the middle-height action, after the dialog has closed.
 */
using System;
using System.Windows.Forms;
using DTM.DTM.Views;

namespace DTM {
    public partial class MarkDialog: Form {
        /// <summary>
        /// Assigned only in buttonTriangleMiddleHeight_Click after a second DTM is confirmed; on
        /// every other path it keeps its default null.
        /// </summary>
        public string TriangleMiddleHeightSecondDtm;

        /// <summary>
        /// Doubles are shown with ToStringInvariant so the check methods can read them back with
        /// TryParseInvariant regardless of the user's culture.
        /// </summary>
        public MarkDialog(string mainDtm) {
            InitializeComponent();
            dtmNameLbl.Text = "Horizont: " + mainDtm;
           
                pointNumTextSizeTB.Text = DtmObject.PointNumberingTextSize.ToStringInvariant();
                faceNumTextSizeTB.Text = DtmObject.FaceNumberingTextSize.ToStringInvariant();
                isolineTextSizeTB.Text = global::DTM.Draw.IsolinesDraw.TextSize.ToStringInvariant();
                isolineDecimalsNumberTB.Text = global::DTM.Draw.IsolinesDraw.NumberOfDecimals.ToString();
                faceNumberingOffsetXTB.Text = DtmObject.FaceNumberingOffsetX.ToStringInvariant();
                faceNumberingOffsetYTB.Text = DtmObject.FaceNumberingOffsetY.ToStringInvariant();
                trianglePrefixTB.Text = DtmObject.TriangleMarkingPrefix;
                triangleSufixTB.Text = DtmObject.TriangleMarkingSufix;
                triangleTextSizeTB.Text = DtmObject.TriangleMarkingTextSize.ToStringInvariant();
                triangleDecimalsNumberTB.Text = DtmObject.TriangleMarkingDecimalNumber.ToString();
                triangleOffsetXTB.Text = DtmObject.TriangleOffsetX.ToStringInvariant();
                triangleOffsetYTB.Text = DtmObject.TriangleOffsetY.ToStringInvariant();
            // Setting Checked raises that radio button's CheckedChanged, which enables the
            // slope-text button only in 3D mode, so the button state matches the stored mode from
            // the start.
            if (DtmObject.IsTriangleMarking3D) {
                triangle3dRB.Checked = true;
            }
            else {
                triangle2dRB.Checked = true;
            }

            // Closing the window by any route other than an action button therefore reports None.
            Operation = MarkDialogOperation.None;
        }

        /// <summary>
        /// Holds the result for the caller; it is read after Close.
        /// </summary>
        public MarkDialogOperation Operation;

        private void pointNumberingBtn_Click(object sender, EventArgs e) {
            if (!CheckDtmMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.PointNumbering;
            Close();
        }

        private void faceNumberingBtn_Click(object sender, EventArgs e) {
            if (!CheckDtmMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.FaceNumbering;
            Close();
        }

        private void markPointBtn_Click(object sender, EventArgs e) {
            if (!CheckIsolineFields()) {
                return;
            }
            Operation = MarkDialogOperation.MarkPoint;
            Close();
        }

        private void markLineBtn_Click(object sender, EventArgs e) {
            if (!CheckIsolineFields()) {
                return;
            }
            Operation = MarkDialogOperation.MarkLine;
            Close();
        }

        /// <summary>
        /// Each value is stored as soon as it parses, so if the decimals field then fails, the new
        /// text size has already been applied to IsolinesDraw.
        /// </summary>
        private bool CheckIsolineFields() {
            double value;
            if (!(isolineTextSizeTB.Text.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl - Isoline Text size!");
                return false;
            }
            global::DTM.Draw.IsolinesDraw.TextSize = value;

            int intVal;
            if (!int.TryParse(isolineDecimalsNumberTB.Text, out intVal)) {
                MessageBox.Show("Wert ist keine Zahl - Decimals number!");
                return false;
            }
            // Accepts 0 through 8 inclusive; for example "9" and "-1" parse but are rejected here.
            if (intVal < 0 || intVal > 8) {
                MessageBox.Show("Decimals number must be between 0 and 8!");
                return false;
            }

            global::DTM.Draw.IsolinesDraw.NumberOfDecimals = intVal;
            return true;
        }

        /// <summary>
        /// Used by both the point and the face numbering buttons, so point numbering also needs
        /// valid face size and offset fields. The four fields are checked in order and stored one
        /// by one, stopping at the first that fails to parse.
        /// </summary>
        private bool CheckDtmMarkingFields() {
            var sizeValue = pointNumTextSizeTB.Text;
            double value;
            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl - Point Text size!");
                return false;
            }
            DtmObject.PointNumberingTextSize = value;

            sizeValue = faceNumTextSizeTB.Text;

            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl - Face Text size!");
                return false;
            }
            DtmObject.FaceNumberingTextSize = value;

            sizeValue = faceNumberingOffsetXTB.Text;

            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl -!");
                return false;
            }
            DtmObject.FaceNumberingOffsetX = value;

            sizeValue = faceNumberingOffsetYTB.Text;

            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl -!");
                return false;
            }
            DtmObject.FaceNumberingOffsetY = value;


            return true;
        }

        /// <summary>
        /// Shared by all triangle actions. Values are written to DtmObject in field order, so a
        /// failure part way through keeps the fields already stored.
        /// </summary>
        private bool CheckTriangleMarkingFields() {
            var sizeValue = triangleTextSizeTB.Text;
            double value;
            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl - Point Text size!");
                return false;
            }
            DtmObject.TriangleMarkingTextSize = value;

            int intVal;
            if (!int.TryParse(triangleDecimalsNumberTB.Text, out intVal)) {
                MessageBox.Show("Wert ist keine Zahl - Decimals number!");
                return false;
            }
            if (intVal < 0 || intVal > 8) {
                MessageBox.Show("Decimals number must be between 0 and 8!");
                return false;
            }

            DtmObject.TriangleMarkingDecimalNumber = intVal;

            // Prefix and suffix are stored as typed with no check, so an empty box simply stores
            // an empty string.
            DtmObject.TriangleMarkingPrefix = trianglePrefixTB.Text;
            DtmObject.TriangleMarkingSufix = triangleSufixTB.Text;

            sizeValue = triangleOffsetXTB.Text;

            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl -!");
                return false;
            }
            DtmObject.TriangleOffsetX = value;

            sizeValue = triangleOffsetYTB.Text;

            if (!(sizeValue.TryParseInvariant(out value))) {
                MessageBox.Show("Wert ist keine Zahl -!");
                return false;
            }
            DtmObject.TriangleOffsetY = value;

            // Saves the mode that the constructor reads the next time the dialog opens.
            if (triangle3dRB.Checked) {
                DtmObject.IsTriangleMarking3D = true;
            }
            else {
                DtmObject.IsTriangleMarking3D = false;
            }

            return true;
        }
        /// <summary>
        /// Resets Operation explicitly, so the caller ignores any settings saved by an earlier
        /// failed check.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e) {
            Operation = MarkDialogOperation.None;
            Close();
        }

        private void triangleSideLengthBtn_Click(object sender, EventArgs e) {
            if (!CheckTriangleMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.TriangleSideLength;
            Close();
        }

        private void triangleAreaBtn_Click(object sender, EventArgs e) {
            if (!CheckTriangleMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.TriangleArea;
            Close();
        }

        /// <summary>
        /// Both radio handlers use the same expression because either button's change event can
        /// fire when the selection switches; only the slope-text button depends on the mode.
        /// </summary>
        private void triangle2dRB_CheckedChanged(object sender, EventArgs e) {
            triangleSlopeTextBtn.Enabled = triangle3dRB.Checked;
        }

        private void triangle3dRB_CheckedChanged(object sender, EventArgs e) {
            triangleSlopeTextBtn.Enabled = triangle3dRB.Checked;
        }

        private void triangleSlopeBtn_Click(object sender, EventArgs e) {
            if (!CheckTriangleMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.TriangleSlopeText;
            Close();
        }

        private void triangleSlopeColorBtn_Click(object sender, EventArgs e) {
            if (!CheckTriangleMarkingFields()) {
                return;
            }
            Operation = MarkDialogOperation.TriangleSlopeColor;
            Close();
        }

        /// <summary>
        /// Triangle fields are validated and saved before the DTM count is checked, so they persist
        /// even if this action is abandoned.
        /// </summary>
        private void buttonTriangleMiddleHeight_Click(object sender, EventArgs e) {
            if (!CheckTriangleMarkingFields()) {
                return;

            }
            // Counts the entries from DtmManager; fewer than two leaves no second DTM to choose
            // from.
            if (DtmManager.Instance.GetDtmListInfo().Count < 2) {
                MessageBox.Show("You need second DTM!");
                return;
            }
            var selectSecondDtm = new SelectSecondDtm();
            // If the picker is closed without OK, the handler returns, MarkDialog stays open, and
            // Operation is unchanged.
            if (Bricscad.ApplicationServices.Application.ShowModalDialog(selectSecondDtm) != DialogResult.OK) {
                return;
            }
            TriangleMiddleHeightSecondDtm = selectSecondDtm.SecondDtmName;
            Operation = MarkDialogOperation.TriangleMiddleHeight;
            Close();
        }
    }
}
