/*
 * A WinForms dialog that forwards its button clicks as plain events and binds three text boxes to
 * a PipeLoadedData. Each binding's Format handler blanks its box until the matching property has
 * been assigned through its setter, so the constructor defaults show as empty fields. Key preview
 * lets Enter move from a text box to the next control.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Isybau2015.ReferenceTables;

namespace CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;

public partial class PipeDataParserView : Form, IPipeDataParserView
{
    internal PipeDataParserView(PipeLoadedData d)
    {
        InitializeComponent();
        buttonCancel.Click += (_, __) => Cancel?.Invoke();
        buttonApply.Click += (_, __) => Apply?.Invoke();
        buttonDiameter.Click += (_, __) => SelectDiameter?.Invoke();
        buttonMaterial.Click += (_, __) => SelectMaterial?.Invoke();
        buttonSlope.Click += (_, __) => SelectSlope?.Invoke();
        buttonSelectAllText.Click += (_, __) => SelectAll?.Invoke();
        const string DataBindingName = "Text";
        // The box refreshes through PipeLoadedData's PropertyChanged when a handler assigns a
        // value. Text typed into the box is written back on validation, which also sets the
        // property's flag.
        Binding diameterBinding = new(DataBindingName, d, nameof(d.Diameter));
        diameterBinding.Format += (_, e) =>
        {
            bool diameterSet = d.IsDiameterSet;
            e.Value = diameterSet ? e.Value : "";
        };
        textBoxDiameter.DataBindings.Add(diameterBinding);

        Binding materialBinding = new(DataBindingName, d, nameof(d.Material));
        materialBinding.Format += (_, e) =>
        {
            bool materialSet = d.IsMaterialSet;
            e.Value = materialSet ? e.Value : "";
        };
        textBoxMaterial.DataBindings.Add(materialBinding);

        Binding slopeBinding = new(DataBindingName, d, nameof(d.Slope));
        slopeBinding.Format += (_, e) =>
        {
            bool slopeSet = d.IsSlopeSet;
            e.Value = slopeSet ? e.Value : "";
        };
        textBoxSlope.DataBindings.Add(slopeBinding);
    }

    public TextBox Diameter => textBoxDiameter;
    public TextBox Material => textBoxMaterial;
    public TextBox Slope => textBoxSlope;

    public event Action? Apply;

    public event Action? Cancel;

    public event Action? SelectAll;

    public event Action? SelectDiameter;
    public event Action? SelectMaterial;
    public event Action? SelectSlope;
    protected override bool ProcessKeyPreview(ref Message m)
    {
        // WM_KEYUP is the Win32 key-release message; the base handler is still called afterwards,
        // so normal key processing continues.
        if (m.Msg == WM_KEYUP)
        {
            switch (m.WParam.ToInt32())
            {
                case (int)Keys.Enter:
                    TextBox? focusedTextbox = null;
                    if (textBoxDiameter.Focused) focusedTextbox = textBoxDiameter;
                    if (textBoxMaterial.Focused) focusedTextbox = textBoxMaterial;
                    if (textBoxSlope.Focused) focusedTextbox = textBoxSlope;
                    if (focusedTextbox is not null)
                        SelectNextControl(focusedTextbox, forward: true, nested: true, tabStopOnly: false, wrap: true);
                    break;
                // Escape is passed on to the base handling unchanged.
                case (int)Keys.Escape:
                    break;

            }
        }
        return base.ProcessKeyPreview(ref m);

    }
    private const int WM_KEYUP = 0x0101;
}
