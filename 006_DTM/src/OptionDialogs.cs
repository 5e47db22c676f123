/*
 * Dialogs that edit static drawing settings, built on one base form. The base form lays out rows
 * from top to bottom with a running offset: each subclass adds its rows in its constructor and
 * then calls Finish, which places OK and Cancel below them and sizes the window. OK runs the
 * subclass's Apply, and only a true result closes the dialog. Each Apply parses every box into
 * locals first and writes the statics only after all of them parse, so one bad field leaves every
 * setting as it was. The slope and intersection dialogs also set Operation to 1, which their
 * callers can read after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DTM.Draw;
using Teigha.DatabaseServices;
using Utility;
using Color = Teigha.Colors.Color;

namespace DTM
{
    /// <summary>
    /// Base of the small settings dialogs of the DTM dialog: one labelled text box or check box per
    /// setting, OK (accept) and Cancel. OK takes the values only when all of them parse.
    /// </summary>
    public abstract class SettingsDialog : Form
    {
        /// <summary>
        /// Top of the next row in pixels. AddText adds 28, AddCheck 26 and AddButton 30, and Finish
        /// uses the final value for the buttons and the window height. For example, the four text
        /// rows of IsolinesOptions end at 12 + 4 * 28 = 124, so the buttons go to 130 and the
        /// client height is 166.
        /// </summary>
        private int _rowTop = 12;
        private readonly Button _okBtn = new Button { Text = "OK", Name = "okBtn" };
        /// <summary>
        /// Cancel carries DialogResult.Cancel, so clicking it closes the modal form without calling
        /// Apply. OK has no preset result, and its click handler decides whether the form closes.
        /// </summary>
        private readonly Button _cancelBtn = new Button { Text = "Abbrechen", Name = "cancelBtn", DialogResult = DialogResult.Cancel };

        protected SettingsDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = _okBtn;
            CancelButton = _cancelBtn;
            _okBtn.Click += (s, e) =>
            {
                // A failed Apply has already shown its message. Returning before DialogResult is
                // set keeps the modal form open so the value can be corrected.
                if (!Apply()) return;
                DialogResult = DialogResult.OK;
            };
        }

        protected TextBox AddText(string name, string label, string value)
        {
            // The label sits 3 px lower than its box so that its text lines up with the text
            // inside the box.
            Controls.Add(new Label { Text = label, Left = 12, Top = _rowTop + 3, Width = 170 });
            var box = new TextBox { Name = name, Text = value, Left = 190, Top = _rowTop, Width = 110 };
            Controls.Add(box);
            _rowTop += 28;
            return box;
        }

        /// <summary>
        /// The number is written with the invariant culture, so 2.5 appears as "2.5" whatever the
        /// system locale is.
        /// </summary>
        protected TextBox AddNumber(string name, string label, double value) => AddText(name, label, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Writes the "R,G,B" form that ColorValue parses back, for example "255,0,0".
        /// </summary>
        protected TextBox AddColor(string name, string label, Color color) => AddText(name, label, $"{color.Red},{color.Green},{color.Blue}");

        protected CheckBox AddCheck(string name, string label, bool value)
        {
            var box = new CheckBox { Name = name, Text = label, Checked = value, Left = 12, Top = _rowTop, Width = 290 };
            Controls.Add(box);
            _rowTop += 26;
            return box;
        }

        protected Button AddButton(string name, string label, EventHandler click)
        {
            var button = new Button { Name = name, Text = label, Left = 12, Top = _rowTop, Width = 288 };
            button.Click += click;
            Controls.Add(button);
            _rowTop += 30;
            return button;
        }

        /// <summary>Places OK/Cancel below the rows; called at the end of each constructor.</summary>
        protected void Finish()
        {
            // The buttons go 6 px below the last row, and the extra 42 px of client height make
            // room for them and a margin.
            _okBtn.SetBounds(140, _rowTop + 6, 75, 25);
            _cancelBtn.SetBounds(225, _rowTop + 6, 75, 25);
            Controls.Add(_okBtn);
            Controls.Add(_cancelBtn);
            ClientSize = new Size(315, _rowTop + 42);
        }

        /// <summary>
        /// By default only numbers greater than zero pass, so 0 or -1 is rejected with the same
        /// message as text that does not parse. The message names the box by its Name, which is the
        /// setting name, not the label.
        /// </summary>
        protected bool Number(TextBox box, out double value, bool positive = true)
        {
            if (box.Text.TryParseInvariant(out value) && (!positive || value > 0)) return true;
            MessageBox.Show("Wert ist keine Zahl - " + box.Name + "!");
            return false;
        }

        protected bool ColorValue(TextBox box, out Color color)
        {
            // On failure the out value stays null.
            color = null;
            // Each comma-separated part is trimmed and must parse as a byte from 0 to 255. A part
            // that fails becomes null. "255, 128,0" gives three values, while "256,0,0", "1,2" and
            // "1,2,3,4" are rejected.
            var parts = box.Text.Split(',').Select(p => byte.TryParse(p.Trim(), out byte b) ? (byte?)b : null).ToArray();
            if (parts.Length == 3 && parts.All(p => p.HasValue))
            {
                color = Color.FromRgb(parts[0].Value, parts[1].Value, parts[2].Value);
                return true;
            }
            MessageBox.Show("Farbe als R,G,B eingeben - " + box.Name + "!");
            return false;
        }

        /// <summary>Reads the boxes into the settings; false keeps the dialog open.</summary>
        protected abstract bool Apply();
    }

    /// <summary>Isoline intervals and colours (IsolinesDraw settings).</summary>
    public class IsolinesOptions : SettingsDialog
    {
        private readonly TextBox _main, _second, _color1, _color2;

        public IsolinesOptions() : base("Isolinien")
        {
            _main = AddNumber("MainInterval", "Hauptintervall", IsolinesDraw.MainInterval);
            _second = AddNumber("SecondInterval", "Zwischenintervall", IsolinesDraw.SecondInterval);
            _color1 = AddColor("Color1", "Farbe Hauptlinien (R,G,B)", IsolinesDraw.Color1);
            _color2 = AddColor("Color2", "Farbe Zwischenlinien (R,G,B)", IsolinesDraw.Color2);
            Finish();
        }

        protected override bool Apply()
        {
            // The checks short-circuit, so only the first failing box shows a message and the
            // boxes after it are not checked.
            if (!Number(_main, out double main) || !Number(_second, out double second) || !ColorValue(_color1, out Color c1) || !ColorValue(_color2, out Color c2))
                return false;
            IsolinesDraw.MainInterval = main;
            IsolinesDraw.SecondInterval = second;
            IsolinesDraw.Color1 = c1;
            IsolinesDraw.Color2 = c2;
            return true;
        }
    }

    /// <summary>Grid cell size and the five height colours (GridDraw settings).</summary>
    public class GridOptions : SettingsDialog
    {
        private readonly TextBox _sizeX, _sizeY;
        private readonly TextBox[] _colors;

        public GridOptions() : base("Raster")
        {
            _sizeX = AddNumber("GridCellSizeX", "Zellgröße X", GridDraw.GridCellSizeX);
            _sizeY = AddNumber("GridCellSizeY", "Zellgröße Y", GridDraw.GridCellSizeY);
            var colors = new[] { GridDraw.Color1, GridDraw.Color2, GridDraw.Color3, GridDraw.Color4, GridDraw.Color5 };
            // The index gives the names Color1 to Color5 in the same order as GridDraw.Color1 to
            // Color5, and Apply relies on that order when it writes them back.
            _colors = colors.Select((c, i) => AddColor("Color" + (i + 1), $"Farbe {i + 1} (R,G,B)", c)).ToArray();
            Finish();
        }

        protected override bool Apply()
        {
            if (!Number(_sizeX, out double x) || !Number(_sizeY, out double y)) return false;
            // All five colours are parsed into this array before anything is assigned, so a bad
            // fifth colour also leaves the cell sizes unchanged.
            var colors = new Color[5];
            for (int i = 0; i < 5; i++)
                if (!ColorValue(_colors[i], out colors[i])) return false;
            GridDraw.GridCellSizeX = x;
            GridDraw.GridCellSizeY = y;
            GridDraw.Color1 = colors[0];
            GridDraw.Color2 = colors[1];
            GridDraw.Color3 = colors[2];
            GridDraw.Color4 = colors[3];
            GridDraw.Color5 = colors[4];
            return true;
        }
    }

    /// <summary>
    /// Slope settings: open polyline (left/right side, angles changing from start to end) or closed
    /// polyline (corners rounded or not), angles in degrees, the polyline to start from, and how the
    /// lines are drawn. The settings are static: OpenLineSlope and ClosedLineSlope read them.
    /// </summary>
    public class SlopeDialog : SettingsDialog
    {
        /// <summary>
        /// These statics keep their values for the rest of the process. Each new dialog shows them,
        /// and only a successful Apply changes them.
        /// </summary>
        public static bool IsOpen = true;
        public static bool IsLeft = true;
        public static bool IsRight = false;
        public static bool IsCorner = false;
        public static double CutStartAngle = 45;
        public static double CutEndAngle = 45;
        public static double FillStartAngle = 45;
        public static double FillEndAngle = 45;
        public static double InterpolationStep = 1;
        public static double RadiusStep = 1;
        public static bool CreateSeparate = true;
        public static bool CreateContinuous = false;
        /// <summary>
        /// Stays ObjectId.Null until a dialog is accepted with a polyline.
        /// </summary>
        public static ObjectId PolylineId = ObjectId.Null;

        /// <summary>0 = aborted, 1 = settings taken.</summary>
        public int Operation;

        private readonly CheckBox _open, _left, _right, _corner, _separate, _continuous;
        private readonly TextBox _cutStart, _cutEnd, _fillStart, _fillEnd, _interpolation, _radius;
        /// <summary>
        /// Working copy of the polyline choice. Picking a polyline changes only this copy, so
        /// Cancel leaves PolylineId as it was.
        /// </summary>
        private ObjectId _polylineId;

        public SlopeDialog() : base("Böschung")
        {
            _polylineId = PolylineId;
            AddButton("selectPolylineBtn", "Polylinie wählen", (s, e) => SelectPolyline());
            _open = AddCheck("IsOpen", "Offene Polylinie", IsOpen);
            _left = AddCheck("IsLeft", "Links", IsLeft);
            _right = AddCheck("IsRight", "Rechts", IsRight);
            _corner = AddCheck("IsCorner", "Ecken (geschlossene Polylinie)", IsCorner);
            _cutStart = AddNumber("CutStartAngle", "Abtrag Winkel Anfang [°]", CutStartAngle);
            _cutEnd = AddNumber("CutEndAngle", "Abtrag Winkel Ende [°]", CutEndAngle);
            _fillStart = AddNumber("FillStartAngle", "Auftrag Winkel Anfang [°]", FillStartAngle);
            _fillEnd = AddNumber("FillEndAngle", "Auftrag Winkel Ende [°]", FillEndAngle);
            _interpolation = AddNumber("InterpolationStep", "Interpolationsschritt", InterpolationStep);
            _radius = AddNumber("RadiusStep", "Radiusschritt", RadiusStep);
            _separate = AddCheck("CreateSeparate", "Einzelne Linien", CreateSeparate);
            _continuous = AddCheck("CreateContinuous", "Durchgehende Linie", CreateContinuous);
            Finish();
        }

        private void SelectPolyline()
        {
            var id = ObjectSelector.SelectPolylineObjectId();
            // A null id means nothing was picked, and the earlier choice is kept.
            if (!id.IsNull) _polylineId = id;
        }

        protected override bool Apply()
        {
            // A polyline is required even when every number is valid.
            if (_polylineId.IsNull)
            {
                MessageBox.Show("Bitte Polylinie wählen!");
                return false;
            }
            // Every value uses the default positive check, so an angle or step of 0 is rejected.
            if (!Number(_cutStart, out double cutStart) || !Number(_cutEnd, out double cutEnd) || !Number(_fillStart, out double fillStart)
                || !Number(_fillEnd, out double fillEnd) || !Number(_interpolation, out double interpolation) || !Number(_radius, out double radius))
                return false;
            IsOpen = _open.Checked;
            IsLeft = _left.Checked;
            IsRight = _right.Checked;
            IsCorner = _corner.Checked;
            CutStartAngle = cutStart;
            CutEndAngle = cutEnd;
            FillStartAngle = fillStart;
            FillEndAngle = fillEnd;
            InterpolationStep = interpolation;
            RadiusStep = radius;
            CreateSeparate = _separate.Checked;
            CreateContinuous = _continuous.Checked;
            PolylineId = _polylineId;
            // Operation stays 0 when the dialog is cancelled, because Apply never runs on that
            // path.
            Operation = 1;
            return true;
        }
    }

    /// <summary>Picks the second DTM to intersect the active one with (never the active one).</summary>
    public class IntersectionDialog : SettingsDialog
    {
        /// <summary>0 = aborted, 1 = a second DTM was chosen.</summary>
        public int Operation;
        public string SelectedDtm = "";
        private readonly ComboBox _dtmList;

        public IntersectionDialog(string activeDtmName) : base("DGM Verschneidung")
        {
            Controls.Add(new Label { Text = "Zweites DGM", Left = 12, Top = 15, Width = 170 });
            _dtmList = new ComboBox { Name = "SelectedDtm", Left = 190, Top = 12, Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
            // Lists every known DTM name except the active one, so the active DTM cannot be chosen
            // as its own partner.
            _dtmList.Items.AddRange(DtmManager.Instance.GetDtmListInfo().Select(x => x.Name).Where(x => x != activeDtmName).ToArray());
            // With an empty list, SelectedItem stays null and Apply returns false without a
            // message. OK then does nothing, and only Cancel closes the dialog.
            if (_dtmList.Items.Count > 0) _dtmList.SelectedIndex = 0;
            Controls.Add(_dtmList);
            AddText("activeDtm", "Aktuelles DGM", activeDtmName).ReadOnly = true;
            Finish();
        }

        protected override bool Apply()
        {
            if (_dtmList.SelectedItem == null) return false;
            SelectedDtm = (string)_dtmList.SelectedItem;
            Operation = 1;
            return true;
        }
    }
}
