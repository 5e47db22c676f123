/*
 * Shows a modal dialog for entering or changing an arc, either by length and depth or by radius
 * with start and end angles, and passes the entered text to a ControllerArcWindow for validation
 * and for building an ArcData. Callers use one of three static methods, which store the
 * controller, the source data and a duplicate flag in static fields before constructing the form,
 * because the private constructor reads them; the result comes back through the static returnData
 * after ShowDialog returns. The constructor fills the controls, then sizes a bitmap and draws a
 * preview of the angle arc, which the angle boxes and the Inverted check box redraw as they
 * change. Add, Cancel and the closing handler together decide whether returnData holds new data or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Profiler.Drawing;
using Profiler.Settings;
using Profiler.Construction;
using Profiler.Controllers;

namespace Profiler.Forms
{
    public partial class ArcForm : Form
    {
        /// <summary>
        /// Static so the static entry points can hand values to the private constructor; each call
        /// overwrites them, and returnData keeps its last value until the next dialog sets it.
        /// </summary>
        private static ControllerArcWindow controller;
        /// <summary>
        /// Set only by Add and Cancel; when the window is closed any other way it stays false and
        /// the closing handler clears returnData.
        /// </summary>
        private bool ForceClose = false;
        private static IArcData inputEditData;
        private static ArcData returnData;
        private static bool Duplicate;

        private Bitmap image;
        /// <summary>
        /// Preview geometry in pixels: with the designer's 160 by 160 picture box, imageRadius is
        /// 160 - 30 = 130 and serves as the width and height of the circle's bounding square, both
        /// offsets are (160 - 130) / 2 = 15, and the center is 80, 80.
        /// </summary>
        private int imageWidth, imageHeight, imageRadius, imageOffsetX, imageOffsetY, imageCenterX, imageCenterY;

        /// <summary>
        /// True only when no source data was given, so the duplicate entry point also counts as not
        /// Add and gets the edit captions and button text.
        /// </summary>
        private static bool Add => inputEditData == null;


        /// <summary>
        /// Blank new arc; returns null if the dialog is cancelled or closed without Add.
        /// </summary>
        internal static ArcData AddArc(ControllerArcWindow control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = null;
            ArcForm form = new ArcForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        /// <summary>
        /// Prefills from data with the side mirrored, leaving every field editable.
        /// </summary>
        internal static ArcData AddArc(ControllerArcWindow control, IArcData data)
        {
            Duplicate = true;
            controller = control;
            inputEditData = data;
            ArcForm form = new ArcForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        /// <summary>
        /// Prefills from data and locks name, from point and side.
        /// </summary>
        internal static ArcData EditArc(IArcData data, ControllerArcWindow control)
        {
            Duplicate = false;
            controller = control;
            inputEditData = data;
            ArcForm form = new ArcForm();
            form.ShowDialog(MainForm.Instance);
            return returnData;
        }

        private ArcForm()
        {
            InitializeComponent();
            SetText();

            // Fires the shared radio handler, which fills the from-point list with left points;
            // SetEditData relies on the list being filled before it selects the start point.
            // Checking Right in InitializeComponent fired no handler, since the handler was
            // attached after it.
            radioButtonLeft.Checked = true;
            // A duplicate always carries source data, so this condition is the same as not Add.
            if (Duplicate || !Add)
                SetEditData();

            if (!Add && !Duplicate)
                SetEditControls();
            else
                ActiveControl = textBoxName;

            // for showing angle
            imageWidth = pictureBoxAngle.Width;
            imageHeight = pictureBoxAngle.Height;
            imageRadius = imageWidth < imageHeight ? imageWidth - 30 : imageHeight - 30;
            imageOffsetX = (imageWidth - imageRadius) / 2;
            imageOffsetY = (imageHeight - imageRadius) / 2;
            imageCenterX = imageWidth / 2;
            imageCenterY = imageHeight / 2;

            // Until this bitmap exists, TryDrawAngle and ClearImage return at once, so the
            // TextChanged and CheckedChanged events raised by SetEditData draw nothing; the call
            // below draws the first preview.
            image = new Bitmap(imageWidth, imageHeight);
            pictureBoxAngle.Image = image;
            TryDrawAngle();
        }

        private void SetText()
        {
            // Layout is suspended while every caption is replaced by its Language text and resumed
            // once at the end.
            SuspendLayout();

            if (Add)
            {
                Text = Language.ArcFormText.AddArc;
                buttonAdd.Text = Language.ArcFormText.Add;
            }
            else
            {
                Text = Language.ArcFormText.EditArc;
                buttonAdd.Text = Language.ArcFormText.Edit;
            }

            labelName.Text = Language.ArcFormText.Name;
            labelPrefix.Text = Language.ArcFormText.Prefix;
            labelFromPoint.Text = Language.ArcFormText.FromPoint;
            labelNumberOfPoints.Text = Language.ArcFormText.NumberOfPoints;
            groupBoxSide.Text = Language.ArcFormText.Side;
            radioButtonLeft.Text = Language.ArcFormText.Left;
            radioButtonRight.Text = Language.ArcFormText.Right;

            tabPageLenght.Text = Language.ArcFormText.LenghtPage;
            tabPageAngle.Text = Language.ArcFormText.AnglePage;
            labelRadius.Text = Language.ArcFormText.Radius;
            labelStartAngle.Text = Language.ArcFormText.StartAngle;
            labelEndAngle.Text = Language.ArcFormText.EndAngle;
            
            labelLenght.Text = Language.ArcFormText.Lenght;
            labelDepth.Text = Language.ArcFormText.Depth;
            
            checkBoxIsAngleInverted.Text = Language.ArcFormText.IsAngleInverted;

            buttonCancel.Text = Language.ArcFormText.Cancel;

            ResumeLayout(false);
            PerformLayout();
        }

        private void SetEditData()
        {
            textBoxName.Text = inputEditData.Name;
            textBoxPrefix.Text = inputEditData.Prefix;
            // A duplicate takes the side opposite the source, editing keeps it; checking a radio
            // button repopulates the from-point list for that side. Any other side value throws,
            // which escapes the constructor and the static method that called it.
            if (inputEditData.Side == Enums.DisplaySide.LEFT)
                if (Duplicate) radioButtonRight.Checked = true;
                else radioButtonLeft.Checked = true;
            else if (inputEditData.Side == Enums.DisplaySide.RIGHT)
                if (Duplicate) radioButtonLeft.Checked = true;
                else radioButtonRight.Checked = true;
            else throw new NotSupportedException();

            // The list now holds the points of the chosen side, so the start point can only be
            // selected if it is among them.
            comboBoxFromPoint.SelectedItem = inputEditData.StartPoint;
            textBoxNumberOfPoints.Text = inputEditData.NumberOfPoints.ToString();

            double[] parameters = inputEditData.Parameters;
            // Two parameters mean length and depth; otherwise they are radius, start angle, end
            // angle and an inverted flag stored as a number above zero, and the angle tab is
            // selected so Validate and CreateData read those boxes.
            if (parameters.Length == 2)
            {
                textBoxLenght.Text = AppSettings.FormatDoubleForDisplay(parameters[0]);
                textBoxDepth.Text = AppSettings.FormatDoubleForDisplay(parameters[1]);
            }
            else
            {
                textBoxRadius.Text = AppSettings.FormatDoubleForDisplay(parameters[0]);
                textBoxStartAngle.Text = AppSettings.FormatDoubleForDisplay(parameters[1]);
                textBoxEndAngle.Text = AppSettings.FormatDoubleForDisplay(parameters[2]);
                checkBoxIsAngleInverted.Checked = parameters[3] > 0;
                tabControl1.SelectedIndex = 1;
            }
        }

        private void SetEditControls()
        {
            comboBoxFromPoint.Enabled = false;
            textBoxName.Enabled = false;
            radioButtonLeft.Enabled = false;
            radioButtonRight.Enabled = false;
        }


        /// <summary>
        /// The selected tab decides which inputs are checked: length and depth, or radius and both
        /// angles with a null fourth slot. An empty string stands for no selected start point.
        /// Inside this class, the call in buttonAdd_Click resolves to this method rather than the
        /// inherited Validate.
        /// </summary>
        private bool Validate()
        {
            string[] data;
            if (tabControl1.SelectedTab == tabPageLenght)
                data = new[] { textBoxLenght.Text, textBoxDepth.Text };
            else
                data = new string[] { textBoxRadius.Text, textBoxStartAngle.Text, textBoxEndAngle.Text, null };

            return
                controller.Validate(
                    textBoxName.Text,
                    radioButtonLeft.Checked ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT,
                    comboBoxFromPoint.SelectedIndex >= 0 ? (comboBoxFromPoint.SelectedItem as string) : "",
                    textBoxNumberOfPoints.Text,
                    data);
        }

        /// <summary>
        /// Same inputs as Validate, except the angle array has three entries and the Inverted state
        /// is passed separately.
        /// </summary>
        private ArcData CreateData()
        {
            string[] data;
            if (tabControl1.SelectedTab == tabPageLenght)
                data = new[] { textBoxLenght.Text, textBoxDepth.Text };
            else
                data = new[] { textBoxRadius.Text, textBoxStartAngle.Text, textBoxEndAngle.Text };

            return controller.CreateData(
                textBoxName.Text,
                radioButtonLeft.Checked ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT,
                comboBoxFromPoint.SelectedIndex >= 0 ? (comboBoxFromPoint.SelectedItem as string) : "",
                textBoxNumberOfPoints.Text,
                data,
                checkBoxIsAngleInverted.Checked);
        }

        /// <summary>
        /// Both radio buttons share this handler, so a change of side runs it once for the button
        /// being cleared and once for the one being set; each run clears the list, dropping any
        /// selected point, and refills it from the side now checked.
        /// </summary>
        private void radioButtonLeft_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxFromPoint.Items.Clear();
            if (radioButtonLeft.Checked)
                comboBoxFromPoint.Items.AddRange(controller.GetLeftPoints().ToArray());
            else
                comboBoxFromPoint.Items.AddRange(controller.GetRightPoints().ToArray());
        }

        /// <summary>
        /// Each preset sets the check box and then both texts; every assignment triggers a redraw,
        /// so the preview settles only after the end angle is set. This one selects 0 to 270,
        /// inverted.
        /// </summary>
        private void button44_Click(object sender, EventArgs e)
        {
            checkBoxIsAngleInverted.Checked = true;
            textBoxStartAngle.Text = "0";
            textBoxEndAngle.Text = "270";
        }

        private void button34_Click(object sender, EventArgs e)
        {
            checkBoxIsAngleInverted.Checked = true;
            textBoxStartAngle.Text = "-90";
            textBoxEndAngle.Text = "180";
        }

        private void button14_Click(object sender, EventArgs e)
        {
            checkBoxIsAngleInverted.Checked = false;
            textBoxStartAngle.Text = "0";
            textBoxEndAngle.Text = "90";
        }

        private void button24_Click(object sender, EventArgs e)
        {
            checkBoxIsAngleInverted.Checked = false;
            textBoxStartAngle.Text = "90";
            textBoxEndAngle.Text = "180";
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // On failed validation the dialog stays open and returnData is left as it was.
            if (!Validate()) return;

            ForceClose = true;
            returnData = CreateData();
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            returnData = null;
            ForceClose = true;
            Close();
        }

        /// <summary>
        /// Runs for every close, including the window's close box; only Add and Cancel set
        /// ForceClose, so any other close returns null.
        /// </summary>
        private void ArcForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!ForceClose)
                returnData = null;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ArcForm_Load(object sender, EventArgs e)
        {

        }

        private void textBoxStartAngle_TextChanged(object sender, EventArgs e)
        {
            // Only whole numbers pass here; anything else, such as 45.5 or an empty box, shows
            // Error and wipes the whole preview, although TryDrawAngle itself reads the text as a
            // double.
            if (!int.TryParse(textBoxStartAngle.Text, out int x))
            {
                textBoxArcAngle.Text = "Error";
                ClearImage();
            }
            else TryDrawAngle();
        }

        private void textBoxEndAngle_TextChanged(object sender, EventArgs e)
        {
            if (!int.TryParse(textBoxEndAngle.Text, out int x))
            {
                textBoxArcAngle.Text = "Error";
                ClearImage();
            }
            else TryDrawAngle();
        }

        /// <summary>
        /// Clears the bitmap and redraws the reference circle, then draws the arc in blue only if
        /// both angles parse and the controller accepts them; otherwise the circle stays and the
        /// arc box reads Error.
        /// </summary>
        private void TryDrawAngle()
        {
            if (image == null) return;
            Graphics g = Graphics.FromImage(image);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            g.Clear(Color.White);

            DrawCircle(g);

            double startAngle = 0;
            double endAngle = 0;
            if (!AppSettings.CheckDoubleFromString(textBoxStartAngle.Text, ref startAngle) || !AppSettings.CheckDoubleFromString(textBoxEndAngle.Text, ref endAngle))
            {
                Trace.WriteLine("nije broj");
                textBoxArcAngle.Text = "Error";
                g.Flush();
                pictureBoxAngle.Refresh();
            }
            else
            {
                // Both angles are shifted down by 180 before validation and drawing; their
                // difference is unchanged, and that difference is what the arc box shows, even
                // when Inverted is set.
                startAngle -= 180;
                endAngle -= 180;
                double arcAngle = endAngle - startAngle;

                if (!controller.IsAngleValid(startAngle, endAngle))
                {
                    textBoxArcAngle.Text = "Error";
                    g.Flush();
                    pictureBoxAngle.Refresh();
                }
                else
                {
                    textBoxArcAngle.Text = arcAngle.ToString();
                    // GDI+ measures arc angles clockwise from the positive x axis. Uninverted, 0
                    // and 90 shift to -180 and -90, the sweep is 90 and the start passed is 180 -
                    // 90 = 90, so the arc runs from the bottom to the left, where the 90° and 0°
                    // labels sit. Inverted, 0 and 270 shift to -180 and 90, the sweep becomes 360
                    // - 270 = 90 and the start -90 - 90 = -180, so the arc runs from the left (0°)
                    // to the top (270°).
                    if (checkBoxIsAngleInverted.Checked)
                    {
                        double newArcAngle = 360 - (endAngle - startAngle);
                        startAngle = endAngle;
                        endAngle = newArcAngle;
                    }
                    else
                    {
                        endAngle -= startAngle;
                    }
                    g.DrawArc(new Pen(Color.FromArgb(0, 162, 232), 5), new Rectangle(imageOffsetX, imageOffsetY, imageRadius, imageRadius), (float)(-startAngle - endAngle), (float)(endAngle));

                    g.Flush();
                    pictureBoxAngle.Refresh();
                }
            }
        }

        /// <summary>
        /// Draws the outline and labels 0°, 90°, 180° and 270°. Adding 180 and mirroring y puts
        /// them at left, bottom, right and top: for 90 the angle is 270, y is 80 - 65 = 15,
        /// mirrored to 160 - 15 = 145. The switch then moves each label inward by its size,
        /// measured with DefaultFont, plus a few pixels.
        /// </summary>
        private void DrawCircle(Graphics g)
        {
            g.DrawArc(new Pen(Color.Black, 1), new Rectangle(imageOffsetX, imageOffsetY, imageRadius, imageRadius), 0, 360);

            for (int i = 0; i < 360; i += 90)
            {
                int angle = i + 180;
                double x = Math.Cos(angle * Math.PI / 180) * imageRadius / 2;
                double y = Math.Sin(angle * Math.PI / 180) * imageRadius / 2;
                x += imageCenterX;
                y += imageCenterY;
                y = imageHeight - y;
                string text = i.ToString() + "°";
                SizeF size = g.MeasureString(text, DefaultFont);
                switch (i)
                {
                    case 0:
                        y -= size.Height / 2;
                        x += 5;
                        break;
                    case 90:
                        y -= size.Height + 5;
                        x -= size.Width / 2;
                        break;
                    case 180:
                        y -= size.Height / 2;
                        x -= size.Width + 5;
                        break;
                    case 270:
                        y += 5;
                        x -= size.Width / 2;
                        break;
                }
                Font font = Drawer.Instance.textFont;
                g.DrawString(text, font, new SolidBrush(Color.Black), new PointF((float)x, (float)y));
            }
        }

        /// <summary>
        /// Blanks the whole bitmap, circle included; the next valid integer input draws it again.
        /// </summary>
        private void ClearImage()
        {
            if (image == null) return;
            Graphics g = Graphics.FromImage(image);

            g.Clear(Color.White);

            g.Flush();
            pictureBoxAngle.Refresh();
        }

        /// <summary>
        /// Inverting changes only which arc is drawn, not the entered numbers, so a redraw is all
        /// that is needed.
        /// </summary>
        private void checkBoxIsAngleInverted_CheckedChanged(object sender, EventArgs e)
        {
            TryDrawAngle();
        }
    }
}
