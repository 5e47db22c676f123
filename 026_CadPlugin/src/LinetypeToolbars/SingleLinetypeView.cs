/*
 * A modal dialog that edits one SingleLinetypeData: its name, text height, color, transparency,
 * linetype pattern, scale and line weight. The constructor builds the controls and copies the data
 * into them through SetData. SetData also fills the pattern and weight lists and then attaches the
 * owner-draw handlers. The dialog result starts as Cancel. Only the OK button writes the controls
 * back into the same data object through UpdateData, and only after CheckData accepts every field,
 * so the caller reads its changes from the object it passed in.
 */
using CadPlugin.Common;
using CadPlugin.LinetypeToolbars.Data;
using System;
using System.Collections.Generic;
using System.Configuration.Internal;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Teigha.DatabaseServices;

namespace CadPlugin.LinetypeToolbars
{
  public class SingleLinetypeView : Form
  {
    /// <summary>
    /// Shared by every instance and replaced on each SetData call with the linetype names returned
    /// by CADLineTypeHelper.GetLineTypes.
    /// </summary>
    static List<string> loadedLinetypes;

    /// <summary>
    /// The caller's object; UpdateData writes the edits into it, so the changes reach the caller
    /// without a return value.
    /// </summary>
    private SingleLinetypeData data;

    /// <summary>
    /// Marks invalid fields during CheckData and is cleared at the start of each check.
    /// </summary>
    private ErrorProvider error = null;

    private Label label1, labelColor;
    private TextBox textBoxName;
    private ColorDialog colorDialog1;
    private TextBox textBoxColor;
    private Button buttonColorChange;
    private Button buttonOk;
    private Label labelTextSize;
    private TextBox textBoxTextSize;
    private Label labelTransparency;
    private Label labelTransparencyLevel;
    private TrackBar trackBarTransparency;
    private ComboBox comboBoxPatterns;
    private System.ComponentModel.IContainer components = null;
    private ToolTip toolTip1;
    private TextBox textBoxScale;
    private Label labelScale;
    private Label labelWeight;
    private ComboBox comboBoxWeight;
    private Label labelLinetype;

    internal SingleLinetypeView(SingleLinetypeData d)
    {

      InitializeComponent();
      this.error = new ErrorProvider();
      this.data = d;
      this.SetData();
      // Starts as Cancel so that closing the window any way other than a validated OK click
      // reports Cancel to the caller.
      this.DialogResult = DialogResult.Cancel;

      // Runs after InitializeComponent and replaces the designer's English captions; the name
      // label and the OK button keep their designer text.
      SetGermanText();

    }

    private void SetGermanText()
    {
      Text = "Linientyp-Definition";
      labelTextSize.Text = "Text-Höhe";
      labelColor.Text = "Farbe";
      buttonColorChange.Text = "Ändern";
      labelTransparency.Text = "Transparenz";
      labelLinetype.Text = "Linientyp";
      labelScale.Text = "Skalierung";
      labelWeight.Text = "Linienstärke";
    }

    void SetData()
    {
      textBoxName.Text = this.data.Name;
      textBoxColor.BackColor = this.data.LinetypeType.PatternColor.ToColor();
      textBoxTextSize.Text = this.data.TextSize.ToStringInvariant();
      trackBarTransparency.Value = this.data.LinetypeType.TransparencyLevel;
      loadedLinetypes = CADLineTypeHelper.GetLineTypes(null);
      Debug.WriteLine("Number of linetypes: " + loadedLinetypes.Count);
      var availablePatterns = new Dictionary<string, LinetypeType>();
      // Each loaded name becomes a key whose LinetypeType carries only the pattern name;
      // Dictionary.Add throws if the helper returns the same name twice.
      foreach(var x in loadedLinetypes)
      {
        availablePatterns.Add(x, new LinetypeType() { PatternName = x });
      }
      // The current pattern is added even when it is not among the loaded linetypes, so the stored
      // value stays selectable.
      if (!availablePatterns.ContainsKey(this.data.LinetypeType.PatternName))
        availablePatterns.Add(this.data.LinetypeType.PatternName, new LinetypeType() { PatternName = this.data.LinetypeType.PatternName });

      // Binding a dictionary yields KeyValuePair items, which is why the draw, measure and
      // selection handlers cast items to KeyValuePair<string, LinetypeType>.
      this.comboBoxPatterns.DataSource = new BindingSource(availablePatterns, null);
      this.comboBoxPatterns.DisplayMember = "Key";
      this.comboBoxPatterns.ValueMember = "Value";
      this.comboBoxPatterns.AutoCompleteCustomSource = new AutoCompleteStringCollection();
      this.comboBoxPatterns.AutoCompleteCustomSource.AddRange(availablePatterns.Select(x=>x.Key).ToArray());
      this.comboBoxPatterns.Text = this.data.LinetypeType.PatternName;
      this.textBoxScale.Text = this.data.LinetypeType.Scale.ToStringInvariant();
      var weights = new List<System.Collections.Generic.KeyValuePair<string, Teigha.DatabaseServices.LineWeight>>();
      var weightEnums = ((Teigha.DatabaseServices.LineWeight[])Enum.GetValues(typeof(Teigha.DatabaseServices.LineWeight))).ToList();
      bool found = false; ;
      // The three By* entries go first with German captions, so index 0, the fallback below, is
      // ByBlock.
      weights.Add(new System.Collections.Generic.KeyValuePair<string, Teigha.DatabaseServices.LineWeight>("VonBlock", Teigha.DatabaseServices.LineWeight.ByBlock));
      weights.Add(new System.Collections.Generic.KeyValuePair<string, Teigha.DatabaseServices.LineWeight>("VonLayer", Teigha.DatabaseServices.LineWeight.ByLayer));
      weights.Add(new System.Collections.Generic.KeyValuePair<string, Teigha.DatabaseServices.LineWeight>("VonLinientypVorgabe", Teigha.DatabaseServices.LineWeight.ByLineWeightDefault));
      foreach (var weightEnum in weightEnums)
      {
        // found becomes true for any enum value, including the By* ones, because the check runs
        // before the 'L' filter.
        if (weightEnum == this.data.LinetypeType.Weight) found = true;
        string text = weightEnum.ToString();
        // Only names starting with 'L' become numeric entries: for LineWeight025, Substring(10)
        // drops the ten-letter prefix to give 025, Insert makes 0.25, and the caption becomes 0.25
        // mm.
        if (text[0] == 'L')
        {
          text = text.Substring(10);
          text = text.Insert(1, ".");
          text += " mm";
          weights.Add(new System.Collections.Generic.KeyValuePair<string, Teigha.DatabaseServices.LineWeight>(text, weightEnum));
        }
      }
      this.comboBoxWeight.DataSource = weights;
      this.comboBoxWeight.ValueMember = "Value";
      this.comboBoxWeight.DisplayMember = "Key";
      // A weight that matches no enum value falls back to the first entry, ByBlock.
      if (found)
        this.comboBoxWeight.SelectedValue = this.data.LinetypeType.Weight;
      else
        this.comboBoxWeight.SelectedIndex = 0;
      // The handlers are attached only after the initial Text and selection are set, so this setup
      // does not run them.
      InitializeComboBoxDrawing();
    }

    private void InitializeComboBoxDrawing()
    {
      // OwnerDrawVariable makes MeasureItem run for each item, which lets items with a null value
      // be drawn one pixel high.
      comboBoxPatterns.DrawMode = DrawMode.OwnerDrawVariable;
      comboBoxPatterns.MeasureItem += ComboBoxPatterns_MeasureItem;
      comboBoxPatterns.DrawItem += ComboBoxPatterns_DrawItem;
      comboBoxPatterns.SelectedIndexChanged += ComboBoxPatterns_SelectedIndexChanged;
      // Changes from typing or autocomplete raise TextChanged, which is routed to the same handler
      // as a selection change.
      comboBoxPatterns.TextChanged += ComboBoxPatterns_SelectedIndexChanged;
    }

    private void ComboBoxPatterns_SelectedIndexChanged(object sender, EventArgs e)
    {
      var item = (KeyValuePair<string, LinetypeType>)comboBoxPatterns.SelectedItem;
      // An item without a LinetypeType cannot stay selected; the selection moves to the entry just
      // above it.
      if (item.Value == null)
        comboBoxPatterns.SelectedItem = comboBoxPatterns.Items[comboBoxPatterns.SelectedIndex - 1];
      else
      {
      }
    }

    private void ComboBoxPatterns_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Index is -1 when no item is being drawn.
      if (e.Index < 0)
        return;
      var item = (KeyValuePair<string, LinetypeType>)comboBoxPatterns.Items[e.Index];
      if (item.Value == null)
      {
        // Items with a null value are drawn as a solid line in the foreground color, matching the
        // height of 1 set in MeasureItem.
        e.Graphics.FillRectangle(new SolidBrush(e.ForeColor), e.Bounds);
        return;
      } else
      {
        if (e.Index >= 0)
        {
          // Selected items get the system highlight background and other items the supplied back
          // color; the brushes are disposed after the key text is drawn.
          var graphics = e.Graphics;
          //The rectangle that has to be filled. We first fill it with our color

          var brushBackground = (e.State.HasFlag(DrawItemState.Selected) &&
              item.Value != null) ? new SolidBrush(SystemColors.Highlight) : new SolidBrush(e.BackColor);
          var brushText = new SolidBrush(e.ForeColor);
          graphics.FillRectangle(brushBackground, e.Bounds);

          //Add the label 
          e.Graphics.DrawString(item.Key, e.Font, brushText, e.Bounds, System.Drawing.StringFormat.GenericDefault);
          brushBackground.Dispose();
          brushText.Dispose();
        }

        e.DrawFocusRectangle();
      }
    }

    private void ComboBoxPatterns_MeasureItem(object sender, MeasureItemEventArgs e)
    {
      var item = (KeyValuePair<string, LinetypeType>)comboBoxPatterns.Items[e.Index];
      // Other items keep the default height the combo box supplies.
      if (item.Value == null)
        e.ItemHeight = 1;
    }

    /// <summary>
    /// Assumes CheckData has passed: the selected values are cast to LinetypeType and LineWeight
    /// without checks.
    /// </summary>
    void UpdateData()
    {
      string text = this.textBoxName.Text;
      this.data.Name = text;
      text = this.textBoxTextSize.Text;
      this.data.TextSize = text.ParseInvariantDouble();
      // The selected pattern is cloned so the list's instance is not modified; only the pattern
      // name comes from the list, and every other property is taken from the controls.
      var lt = ((LinetypeType)comboBoxPatterns.SelectedValue).Clone();
      lt.TransparencyLevel = this.trackBarTransparency.Value;
      lt.PatternColor = new ColorPersistence(this.textBoxColor.BackColor);
      text = this.textBoxScale.Text;
      lt.Scale = text.ParseInvariantDouble();
      lt.Weight = (Teigha.DatabaseServices.LineWeight)comboBoxWeight.SelectedValue;
      this.data.LinetypeType = lt.Clone();
    }

    /// <summary>
    /// Checks every field instead of stopping at the first failure, so each invalid control gets
    /// its own error marker; returns true only if all checks pass.
    /// </summary>
    bool CheckData()
    {
      this.error.Clear();
      bool result = true;
      string text = this.textBoxName.Text;
      if (string.IsNullOrEmpty(text))
      {
        this.error.SetError(this.textBoxName, "Please enter non empty name!");
        result = false;
      }
      text = this.textBoxTextSize.Text;
      // Text height must parse and be strictly positive.
      if (!text.TryParseInvariant(out double d) || d <= 0)
      {
        string msg = "Please enter decimal value!";
        if (d <= 0)
          msg = "Text size must be greater than 0!";
        this.error.SetError(this.textBoxTextSize, msg);
        result = false;
      }
      if (!(this.comboBoxPatterns.SelectedValue is LinetypeType))
      {
        this.error.SetError(this.comboBoxPatterns, "Please select a hatch");
        result = false;
      }
      text = this.textBoxScale.Text;
      // Scale must parse and be at least 0.01; for example, 0.005 fails.
      if (!text.TryParseInvariant(out d) || d < 0.01)
      {
        string msg = "Please enter decimal value!";
        if (d <= 0)
          msg = "Scale must be greater than 0!";
        this.error.SetError(this.textBoxScale, msg);
        result = false;
      }
      if (!(this.comboBoxWeight.SelectedValue is Teigha.DatabaseServices.LineWeight))
      {
        this.error.SetError(this.comboBoxWeight, "Please select line weight");
        result = false;
      }

      return result;
    }


    /// <summary>
    /// Validation comes before UpdateData, so an invalid form never changes the caller's object and
    /// the dialog stays open.
    /// </summary>
    void buttonOk_Click(object sender, EventArgs e)
    {
      bool ok = CheckData();
      if (!ok) return;
      UpdateData();

      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    void buttonColorChange_Click(object sender, EventArgs e)
    {
      // Seeding the dialog with the current swatch means Cancel leaves the color unchanged.
      this.colorDialog1.Color = this.textBoxColor.BackColor;
      DialogResult result = this.colorDialog1.ShowDialog();
      if (result == DialogResult.OK)
      {
        // The color is held only in the disabled text box's background until UpdateData copies it
        // into PatternColor.
        this.textBoxColor.BackColor = this.colorDialog1.Color;
      }
    }

    void trackBarTransparency_ValueChanged(object sender, EventArgs e)
    {
      // Shows the numeric level next to the track bar, whose range is 0 to 90.
      this.labelTransparencyLevel.Text = trackBarTransparency.Value.ToString();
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
    /// Designer layout: the track bar allows 0 to 90, both combo boxes accept only list choices,
    /// and the OK button is anchored to the bottom right.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      label1 = new Label();
      labelColor = new Label();
      textBoxName = new TextBox();
      colorDialog1 = new ColorDialog();
      textBoxColor = new TextBox();
      buttonColorChange = new Button();
      buttonOk = new Button();
      labelTextSize = new Label();
      textBoxTextSize = new TextBox();
      labelTransparency = new Label();
      labelTransparencyLevel = new Label();
      trackBarTransparency = new TrackBar();
      comboBoxPatterns = new ComboBox();
      toolTip1 = new ToolTip(components);
      textBoxScale = new TextBox();
      labelScale = new Label();
      labelWeight = new Label();
      comboBoxWeight = new ComboBox();
      labelLinetype = new Label();
      ((System.ComponentModel.ISupportInitialize)trackBarTransparency).BeginInit();
      SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Location = new Point(19, 20);
      label1.Name = "label1";
      label1.Size = new Size(35, 13);
      label1.TabIndex = 0;
      label1.Text = "Name";
      // 
      // labelColor
      // 
      labelColor.AutoSize = true;
      labelColor.Location = new Point(19, 78);
      labelColor.Name = "labelColor";
      labelColor.Size = new Size(31, 13);
      labelColor.TabIndex = 1;
      labelColor.Text = "Color";
      // 
      // textBoxName
      // 
      textBoxName.Location = new Point(85, 17);
      textBoxName.Name = "textBoxName";
      textBoxName.Size = new Size(101, 20);
      textBoxName.TabIndex = 4;
      // 
      // textBoxColor
      // 
      textBoxColor.Enabled = false;
      textBoxColor.Location = new Point(85, 74);
      textBoxColor.Name = "textBoxColor";
      textBoxColor.ReadOnly = true;
      textBoxColor.Size = new Size(39, 20);
      textBoxColor.TabIndex = 7;
      textBoxColor.TabStop = false;
      // 
      // buttonColorChange
      // 
      buttonColorChange.Location = new Point(131, 74);
      buttonColorChange.Name = "buttonColorChange";
      buttonColorChange.Size = new Size(55, 23);
      buttonColorChange.TabIndex = 8;
      buttonColorChange.Text = "Change";
      buttonColorChange.UseVisualStyleBackColor = true;
      buttonColorChange.Click += buttonColorChange_Click;
      // 
      // buttonOk
      // 
      buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      buttonOk.Location = new Point(111, 286);
      buttonOk.Name = "buttonOk";
      buttonOk.Size = new Size(75, 23);
      buttonOk.TabIndex = 9;
      buttonOk.Text = "Ok";
      buttonOk.UseVisualStyleBackColor = true;
      buttonOk.Click += buttonOk_Click;
      // 
      // labelTextSize
      // 
      labelTextSize.AutoSize = true;
      labelTextSize.Location = new Point(18, 47);
      labelTextSize.Name = "labelTextSize";
      labelTextSize.Size = new Size(49, 13);
      labelTextSize.TabIndex = 12;
      labelTextSize.Text = "Text size";
      // 
      // textBoxTextSize
      // 
      textBoxTextSize.Location = new Point(85, 44);
      textBoxTextSize.Name = "textBoxTextSize";
      textBoxTextSize.Size = new Size(39, 20);
      textBoxTextSize.TabIndex = 13;
      // 
      // labelTransparency
      // 
      labelTransparency.AutoSize = true;
      labelTransparency.Location = new Point(18, 110);
      labelTransparency.Name = "labelTransparency";
      labelTransparency.Size = new Size(72, 13);
      labelTransparency.TabIndex = 14;
      labelTransparency.Text = "Transparency";
      // 
      // labelTransparencyLevel
      // 
      labelTransparencyLevel.AutoSize = true;
      labelTransparencyLevel.Location = new Point(107, 110);
      labelTransparencyLevel.Name = "labelTransparencyLevel";
      labelTransparencyLevel.Size = new Size(19, 13);
      labelTransparencyLevel.TabIndex = 15;
      labelTransparencyLevel.Text = "90";
      // 
      // trackBarTransparency
      // 
      trackBarTransparency.Location = new Point(12, 126);
      trackBarTransparency.Maximum = 90;
      trackBarTransparency.Name = "trackBarTransparency";
      trackBarTransparency.Size = new Size(174, 45);
      trackBarTransparency.TabIndex = 16;
      trackBarTransparency.TickStyle = TickStyle.None;
      trackBarTransparency.Value = 2;
      trackBarTransparency.ValueChanged += trackBarTransparency_ValueChanged;
      // 
      // comboBoxPatterns
      // 
      comboBoxPatterns.AutoCompleteSource = AutoCompleteSource.ListItems;
      comboBoxPatterns.DropDownStyle = ComboBoxStyle.DropDownList;
      comboBoxPatterns.DropDownWidth = 139;
      comboBoxPatterns.FormattingEnabled = true;
      comboBoxPatterns.Location = new Point(95, 177);
      comboBoxPatterns.MaxDropDownItems = 10;
      comboBoxPatterns.Name = "comboBoxPatterns";
      comboBoxPatterns.Size = new Size(91, 21);
      comboBoxPatterns.TabIndex = 18;
      // 
      // textBoxScale
      // 
      textBoxScale.Location = new Point(95, 204);
      textBoxScale.Name = "textBoxScale";
      textBoxScale.Size = new Size(39, 20);
      textBoxScale.TabIndex = 20;
      // 
      // labelScale
      // 
      labelScale.AutoSize = true;
      labelScale.Location = new Point(19, 207);
      labelScale.Name = "labelScale";
      labelScale.Size = new Size(34, 13);
      labelScale.TabIndex = 19;
      labelScale.Text = "Scale";
      // 
      // labelWeight
      // 
      labelWeight.AutoSize = true;
      labelWeight.Location = new Point(19, 233);
      labelWeight.Name = "labelWeight";
      labelWeight.Size = new Size(41, 13);
      labelWeight.TabIndex = 21;
      labelWeight.Text = "Weight";
      // 
      // comboBoxWeight
      // 
      comboBoxWeight.DropDownHeight = 80;
      comboBoxWeight.DropDownStyle = ComboBoxStyle.DropDownList;
      comboBoxWeight.FormattingEnabled = true;
      comboBoxWeight.IntegralHeight = false;
      comboBoxWeight.Location = new Point(95, 230);
      comboBoxWeight.Name = "comboBoxWeight";
      comboBoxWeight.Size = new Size(91, 21);
      comboBoxWeight.TabIndex = 22;
      // 
      // labelLinetype
      // 
      labelLinetype.AutoSize = true;
      labelLinetype.Location = new Point(18, 180);
      labelLinetype.Name = "labelLinetype";
      labelLinetype.Size = new Size(47, 13);
      labelLinetype.TabIndex = 23;
      labelLinetype.Text = "Linetype";
      // 
      // SingleLinetypeView
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(207, 322);
      Controls.Add(labelLinetype);
      Controls.Add(comboBoxWeight);
      Controls.Add(labelWeight);
      Controls.Add(textBoxScale);
      Controls.Add(labelScale);
      Controls.Add(trackBarTransparency);
      Controls.Add(labelTransparencyLevel);
      Controls.Add(comboBoxPatterns);
      Controls.Add(labelTransparency);
      Controls.Add(textBoxTextSize);
      Controls.Add(labelTextSize);
      Controls.Add(buttonOk);
      Controls.Add(buttonColorChange);
      Controls.Add(textBoxColor);
      Controls.Add(textBoxName);
      Controls.Add(labelColor);
      Controls.Add(label1);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "SingleLinetypeView";
      ShowIcon = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "SingleLinetypeView";
      TopMost = true;
      ((System.ComponentModel.ISupportInitialize)trackBarTransparency).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
