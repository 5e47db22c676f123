/*
 * Dialog for editing the prefix, suffix and decimal count of each attribute in one
 * ShaftBlockSettings. It changes the attribute objects in place. Initialize must run before the
 * form is shown, because it binds the list box and hooks the Load, selection and closing handlers.
 * Selecting an attribute copies its values into the editors. Changing the selection or closing the
 * form writes the editor values back into the attribute that was shown. DecimalsSource converts
 * between stored decimal counts and the format strings shown in the combo box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SewageCommands.CreateShaftBlock;

public class AttributeData : Form
{
    public AttributeData()
    {
        InitializeComponent();
        setLanguage();
    }

    /// <summary>
    /// Runs after InitializeComponent, so these texts replace the ones set in the designer code.
    /// </summary>
    private void setLanguage()
    {
        Text = "Attribute Parameter";
        labelPrefix.Text = "Präfix";
        labelSuffix.Text = "Suffix";
        labelDecimals.Text = "Dezimal";
        buttonResetAll.Text = "Reset";
        buttonOk.Text = "OK";
        labelBlockNameStatic.Text = "Block-Name:";
    }

    private ShaftBlockSettings settings;
    private ListBox listBoxAttributes;
    private Label labelBlockNameStatic;
    private Label labelBlockName;
    private Label labelPrefix;
    private Label label3;
    private TextBox textBoxPrefix;
    private TextBox textBoxSuffix;
    private Label labelSuffix;
    private Label labelDecimals;
    private ComboBox comboBoxDecimals;
    private Button buttonOk;
    private Button buttonResetAll;
    /// <summary>
    /// Holds the attribute whose values are in the editors now. It is needed because by the time
    /// SelectedIndexChanged fires, SelectedValue already points at the new item.
    /// </summary>
    private ShaftBlockAttributeSettings lastAttribute = null;
    private readonly DecimalsSource decimalMgr = new();
    private IContainer components = null;

    /// <summary>
    /// For attributes named here the combo box is emptied and disabled, so SaveAttribute leaves
    /// their DecimalCount unchanged.
    /// </summary>
    private static HashSet<string> nonDecimalAttributes = new HashSet<string>()
    {
        "BEZEICHNUNG", "NAME"
    };

    private class DecimalsSource
    {
        /// <summary>
        /// The index equals the decimal count: "-" is 0 and "0.00" is 2.
        /// </summary>
        private string[] decimals = { "-", "0.0", "0.00", "0.000", "0.0000" };

        public string[] GetAllDecimals()
        {
            return decimals;
        }

        /// <summary>
        /// Out-of-range counts are clamped: 7 gives "0.0000" and -1 gives "-".
        /// </summary>
        public string GetFormat(int decimalCount)
        {
            int i = decimalCount;
            if (i >= decimals.Length) i = decimals.Length - 1;
            else if (i < 0) i = 0;
            return decimals[i];
        }

        /// <summary>
        /// The count is the length minus the "0." prefix, so "0.000" gives 5 - 2 = 3. An unknown
        /// string gives 0.
        /// </summary>
        public int GetDecimalsPlaces(string format)
        {
            string match = null;
            int count = 0;
            if (format == decimals[0]) count = 0;
            else
            {
                foreach (var d in decimals) if (d == format)
                    {
                        match = d;
                        count = d.Length - 2;
                        break;
                    }
            }

            return count;
        }
    }

    public void Initialize(ShaftBlockSettings settings)
    {
        this.settings = settings;

        labelBlockName.Text = settings.BlockName;
        listBoxAttributes.DisplayMember = nameof(ShaftBlockAttributeSettings.Name);
        // An empty ValueMember makes SelectedValue the bound attribute object itself, which the
        // handlers cast.
        listBoxAttributes.ValueMember = string.Empty;
        listBoxAttributes.DataSource = settings.Attributes.Values.ToList();
        listBoxAttributes.SelectedIndexChanged += ListBoxAttributes_SelectedIndexChanged;
        // Saves the selected attribute on close, so the last edit is kept whichever way the dialog
        // ends.
        FormClosing += (sender, args) =>
        {
            SaveAttribute();
        };
        Load += AttributeData_Load;
    }

    private void AttributeData_Load(object sender, EventArgs e)
    {
        ReloadCurrentAttribute();

        comboBoxDecimals.Items.AddRange(decimalMgr.GetAllDecimals());
    }

    private void SaveAttribute(ShaftBlockAttributeSettings att = null)
    {
        // With no argument, the attribute selected now is saved.
        var a = att ?? listBoxAttributes.SelectedValue as ShaftBlockAttributeSettings;
        if (a == null) return;
        a.Prefix = textBoxPrefix.Text;
        a.Suffix = textBoxSuffix.Text;
        // A null selection, from a disabled combo box or after a reset, keeps the stored
        // DecimalCount.
        if (comboBoxDecimals.SelectedItem != null)
            a.DecimalCount = decimalMgr.GetDecimalsPlaces((string) comboBoxDecimals.SelectedItem);
    }

    private void ListBoxAttributes_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Saves before reloading; otherwise the reload would overwrite the edits made to the
        // previous attribute.
        if (lastAttribute != null)
        {
            SaveAttribute(lastAttribute);
        }

        ReloadCurrentAttribute();
    }

    private void ReloadCurrentAttribute()
    {
        var attribute = listBoxAttributes.SelectedValue as ShaftBlockAttributeSettings;
        lastAttribute = attribute;

        // The attribute is null when nothing is selected or the list is empty, and the editors
        // then keep their old text.
        if (attribute == null) return;

        textBoxPrefix.Text = attribute.Prefix;
        textBoxSuffix.Text = attribute.Suffix;
        if (nonDecimalAttributes.Contains(attribute.Name))
        {
            comboBoxDecimals.Enabled = false;
            comboBoxDecimals.Items.Clear();
            comboBoxDecimals.SelectedItem = null;
        }
        else
        {
            comboBoxDecimals.Enabled = true;
            comboBoxDecimals.Items.Clear();
            comboBoxDecimals.Items.AddRange(decimalMgr.GetAllDecimals());
            // Selects the format for the stored count, so DecimalCount 2 selects "0.00".
            comboBoxDecimals.SelectedItem = decimalMgr.GetFormat(attribute.DecimalCount);
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
        // Setting DialogResult closes the modal form, which triggers the FormClosing save.
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Resets every attribute in the settings, not only the one shown. Attributes that allow
    /// decimals go back to one place ("0.0"). The editors are blanked, but the combo box list is
    /// not reloaded.
    /// </summary>
    private void buttonResetAll_Click(object sender, EventArgs e)
    {
        textBoxPrefix.Text = "";
        textBoxSuffix.Text = "";
        comboBoxDecimals.SelectedItem = null;
        foreach (var attribute in settings.Attributes.Values)
        {
            attribute.Prefix = "";
            attribute.Suffix = "";
            if (!nonDecimalAttributes.Contains(attribute.Name))
                attribute.DecimalCount = 1;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(AttributeData));
        listBoxAttributes = new ListBox();
        labelBlockNameStatic = new Label();
        labelBlockName = new Label();
        labelPrefix = new Label();
        label3 = new Label();
        textBoxPrefix = new TextBox();
        textBoxSuffix = new TextBox();
        labelSuffix = new Label();
        labelDecimals = new Label();
        comboBoxDecimals = new ComboBox();
        buttonOk = new Button();
        buttonResetAll = new Button();
        SuspendLayout();
        // 
        // listBoxAttributes
        // 
        listBoxAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        listBoxAttributes.FormattingEnabled = true;
        listBoxAttributes.Location = new Point(24, 77);
        listBoxAttributes.Name = "listBoxAttributes";
        listBoxAttributes.Size = new Size(120, 134);
        listBoxAttributes.TabIndex = 0;
        // 
        // labelBlockNameStatic
        // 
        labelBlockNameStatic.AutoSize = true;
        labelBlockNameStatic.Location = new Point(21, 19);
        labelBlockNameStatic.Name = "labelBlockNameStatic";
        labelBlockNameStatic.Size = new Size(69, 13);
        labelBlockNameStatic.TabIndex = 1;
        labelBlockNameStatic.Text = "Block name: ";
        // 
        // labelBlockName
        // 
        labelBlockName.AutoSize = true;
        labelBlockName.Location = new Point(87, 19);
        labelBlockName.Name = "labelBlockName";
        labelBlockName.Size = new Size(84, 13);
        labelBlockName.TabIndex = 2;
        labelBlockName.Text = "labelBlockName";
        // 
        // labelPrefix
        // 
        labelPrefix.Location = new Point(164, 77);
        labelPrefix.Name = "labelPrefix";
        labelPrefix.Size = new Size(59, 20);
        labelPrefix.TabIndex = 3;
        labelPrefix.Text = "Prefix";
        labelPrefix.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(21, 60);
        label3.Name = "label3";
        label3.Size = new Size(46, 13);
        label3.TabIndex = 4;
        label3.Text = "Attribute";
        // 
        // textBoxPrefix
        // 
        textBoxPrefix.Location = new Point(229, 77);
        textBoxPrefix.Name = "textBoxPrefix";
        textBoxPrefix.Size = new Size(100, 20);
        textBoxPrefix.TabIndex = 5;
        // 
        // textBoxSuffix
        // 
        textBoxSuffix.Location = new Point(229, 112);
        textBoxSuffix.Name = "textBoxSuffix";
        textBoxSuffix.Size = new Size(100, 20);
        textBoxSuffix.TabIndex = 6;
        // 
        // labelSuffix
        // 
        labelSuffix.Location = new Point(167, 115);
        labelSuffix.Name = "labelSuffix";
        labelSuffix.RightToLeft = RightToLeft.No;
        labelSuffix.Size = new Size(56, 13);
        labelSuffix.TabIndex = 7;
        labelSuffix.Text = "Suffix";
        labelSuffix.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelDecimals
        // 
        labelDecimals.Location = new Point(167, 149);
        labelDecimals.Name = "labelDecimals";
        labelDecimals.RightToLeft = RightToLeft.No;
        labelDecimals.Size = new Size(56, 13);
        labelDecimals.TabIndex = 8;
        labelDecimals.Text = "Decimals";
        labelDecimals.TextAlign = ContentAlignment.MiddleRight;
        // 
        // comboBoxDecimals
        // 
        comboBoxDecimals.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxDecimals.FormattingEnabled = true;
        comboBoxDecimals.Location = new Point(229, 146);
        comboBoxDecimals.Name = "comboBoxDecimals";
        comboBoxDecimals.Size = new Size(54, 21);
        comboBoxDecimals.TabIndex = 9;
        // 
        // buttonOk
        // 
        buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonOk.Location = new Point(254, 226);
        buttonOk.Name = "buttonOk";
        buttonOk.Size = new Size(75, 23);
        buttonOk.TabIndex = 11;
        buttonOk.Text = "Ok";
        buttonOk.UseVisualStyleBackColor = true;
        buttonOk.Click += buttonOk_Click;
        // 
        // buttonResetAll
        // 
        buttonResetAll.Location = new Point(254, 37);
        buttonResetAll.Name = "buttonResetAll";
        buttonResetAll.Size = new Size(75, 23);
        buttonResetAll.TabIndex = 12;
        buttonResetAll.Text = "Reset all";
        buttonResetAll.UseVisualStyleBackColor = true;
        buttonResetAll.Click += buttonResetAll_Click;
        // 
        // AttributeData
        // 
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(353, 261);
        Controls.Add(buttonResetAll);
        Controls.Add(buttonOk);
        Controls.Add(comboBoxDecimals);
        Controls.Add(labelDecimals);
        Controls.Add(labelSuffix);
        Controls.Add(textBoxSuffix);
        Controls.Add(textBoxPrefix);
        Controls.Add(label3);
        Controls.Add(labelPrefix);
        Controls.Add(labelBlockName);
        Controls.Add(labelBlockNameStatic);
        Controls.Add(listBoxAttributes);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MaximumSize = new Size(369, 1000);
        MinimizeBox = false;
        MinimumSize = new Size(369, 39);
        Name = "AttributeData";
        StartPosition = FormStartPosition.CenterParent;
        Text = "AttributeData";
        ResumeLayout(false);
        PerformLayout();
    }
}
