using System;
using System.Globalization;
using System.Windows.Forms;

namespace Klotoida.Axis
{
    /// <summary>
    /// Main menu of the Axis command: one button per AxisCommandType. File operations ask for
    /// their file first; renaming and the start station take the text box beside their button.
    /// After the dialog closes, the caller reads Operation and the parameters.
    /// </summary>
    public class NewAxisDIalog : Form
    {
        private const string Filter040 = "040 format files (*.040)|*.040";
        private const string FilterS40 = "S40 format files (*.s40)|*.s40";
        private const string FilterXml = "XML format files (*.xml)|*.xml";
        private const string FilterPdf = "Pdf format files (*.pdf)|*.pdf";

        private FlowLayoutPanel panel;
        private TextBox renameAxisTB;
        private TextBox setStartingPointTB;

        /// <summary>
        /// NoAction stays when the dialog is closed without pressing a button.
        /// </summary>
        public AxisCommandType Operation = AxisCommandType.NoAction;
        public string filePath = "";
        public string StringParameter;
        public double DoubleParameter;

        public NewAxisDIalog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button sets Operation and closes the dialog, unless its check (file choice, text
        /// field) says no.
        /// </summary>
        private Button AddButton(string name, string text, AxisCommandType operation, Func<bool> prepare = null)
        {
            Button button = new Button { Name = name, Text = text, Width = 220 };
            button.Click += (s, e) =>
            {
                // When prepare returns false (file dialog cancelled, bad input), the dialog stays
                // open and Operation is not changed.
                if (prepare != null && !prepare())
                    return;
                Operation = operation;
                this.Close();
            };
            panel.Controls.Add(button);
            return button;
        }

        private Func<bool> PickFile(bool open, string filter)
        {
            return () =>
            {
                using (FileDialog dialog = open ? new OpenFileDialog() : new SaveFileDialog())
                {
                    dialog.Filter = filter;
                    dialog.RestoreDirectory = true;
                    // Cancelling keeps filePath as it was.
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return false;
                    filePath = dialog.FileName;
                    return true;
                }
            };
        }

        private bool ReadName()
        {
            // Only an empty box is rejected; text of spaces only passes.
            if (renameAxisTB.Text == "")
            {
                MessageBox.Show("Bitte die Textfelder ausfüllen!");
                return false;
            }
            StringParameter = renameAxisTB.Text;
            return true;
        }

        private bool ReadStartPoint()
        {
            // Commas become dots before the invariant parse, so "12,5" and "12.5" both give 12.5.
            if (!double.TryParse(setStartingPointTB.Text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double d))
            {
                MessageBox.Show("Bitte eine “Zahl” eingeben!");
                return false;
            }
            DoubleParameter = d;
            return true;
        }

        /// <summary>
        /// Buttons stack top to bottom in the order they are added; each text box is added right
        /// after its button, so it sits below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new FlowLayoutPanel { Name = "panel", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            this.renameAxisTB = new TextBox { Name = "renameAxisTB", Width = 220 };
            this.setStartingPointTB = new TextBox { Name = "setStartingPointTB", Width = 220 };
            this.SuspendLayout();

            AddButton("newAxisBtn", "New Axis", AxisCommandType.NewAxis);
            AddButton("selectAxisBtn", "Select Axis", AxisCommandType.SelectAxis);
            AddButton("deleteAxisBtn", "Delete Axis", AxisCommandType.DeleteAxis);
            AddButton("addEntityBtn", "Add Entity", AxisCommandType.AddEntity);
            AddButton("deleteEntityBtn", "Delete Entity", AxisCommandType.DeleteEntity);
            AddButton("reverseElementsBtn", "Reverse elements", AxisCommandType.ReverseElements);
            AddButton("createClothoideBtn", "Create Clothoide", AxisCommandType.CreateClothoide);
            AddButton("createEggClothoideBtn", "Create Egg Clothoide", AxisCommandType.CreateEggClothoide);
            AddButton("createArcBtn", "Create Arc", AxisCommandType.CreateArc);
            AddButton("vendeClothBtn", "Create Vende Clothoide", AxisCommandType.CreateVendeClothoide);
            AddButton("verbundClothBtn", "Create Verbund Clothoide", AxisCommandType.CreateVerbundClothoide);
            AddButton("importBtn", "Import 040", AxisCommandType.Import, PickFile(true, Filter040));
            AddButton("exportBtn", "Export 040", AxisCommandType.Export, PickFile(false, Filter040));
            AddButton("importS40Btn", "Import S40", AxisCommandType.ImportS40, PickFile(true, FilterS40));
            AddButton("exportS40Btn", "Export S40", AxisCommandType.ExportS40, PickFile(false, FilterS40));
            AddButton("importLandXMLBtn", "Import LandXML", AxisCommandType.ImportLandXML, PickFile(true, FilterXml));
            AddButton("exportLandXmlBtn", "Export LandXML", AxisCommandType.ExportLandXml, PickFile(false, FilterXml));
            AddButton("exportXmlBtn", "Export OKSTRA XML", AxisCommandType.ExportXml, PickFile(false, FilterXml));
            AddButton("exportIdmvuBtn", "Export IDMVU", AxisCommandType.ExportIdmvu, PickFile(false, FilterXml));
            AddButton("printBtn", "Print", AxisCommandType.ExportPrint, PickFile(false, FilterPdf));
            // Both conversions are one operation; StringParameter names the source.
            AddButton("convertLandXMLBtn", "Convert LandXML to D40/D21", AxisCommandType.ConvertLandXML, () => { StringParameter = "LandXML"; return true; });
            AddButton("convertDAToLandXMLBtn", "Convert D40/D21 to LandXML", AxisCommandType.ConvertLandXML, () => { StringParameter = "DA"; return true; });
            AddButton("renameAxisBtn", "Rename axis", AxisCommandType.RenameAxis, ReadName);
            this.panel.Controls.Add(this.renameAxisTB);
            AddButton("setStartPointBtn", "Set starting position", AxisCommandType.SetStartPoint, ReadStartPoint);
            this.panel.Controls.Add(this.setStartingPointTB);

            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 720);
            this.Controls.Add(this.panel);
            this.Name = "NewAxisDIalog";
            this.Text = "Achse";
            this.ResumeLayout(false);
        }
    }
}
