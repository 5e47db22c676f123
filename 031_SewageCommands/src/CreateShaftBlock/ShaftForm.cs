/*
 * Shows a modal dialog where the user picks the drawing blocks and attribute values used to build
 * a shaft block, in one of two modes chosen by the active tab: tab 0 (Triangulation) reads cover,
 * pipe-in, pipe-out and Bauwerk blocks, and tab 1 (Selected) reads cover and SMP blocks plus a
 * diameter from a list. Each block combo box carries a CombobBoxAttributeManager in its Tag. The
 * manager holds attribute settings loaded through DataStore and builds a ShaftBlockSettings
 * whenever a block is selected. The constructor wires the combos first, then fills and restores
 * them in initialize. OK runs areFieldsValid, and FormClosing with an OK result reads ShaftBlocks
 * and persists attributes, block names, tab, size and the Bauwerk flag.
 */
using SewageCommands.CreateShaftBlock.AttributeForm;
using SewageCommands.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Forms;

namespace SewageCommands.CreateShaftBlock
{
	public class ShaftForm : Form
	{
		/// <summary>
		/// Runs after validation passes and before DialogResult is set; its body is empty.
		/// </summary>
		private void OnButtonOkClick()
		{
		}

		private Button buttonOk;

		private ErrorProvider errorProvider1;

		private TabControl tabControl1;

		private TabPage tabPage1;

		private CheckBox checkBoxBauwerk;

		private CheckBox checkBoxPipeOut;

		private CheckBox checkBoxPipeIn;

		private ComboBox comboBoxBauwerk;

		private Label labelBuilding;

		private Label labelSchacht;

		private ComboBox comboBoxShaftT;

		private ComboBox comboBoxCoverT;

		private ComboBox comboBoxPipeOut;

		private ComboBox comboBoxPipeIn;

		private Label labelShaftCover;

		private Label labelPipeOut;

		private Label labelPipeIn;

		private TabPage tabPage2;

		private Label labelDiameter;

		private ListBox listBoxDiameters;

		private ComboBox comboBoxSmp;

		private Label labelSMP;

		private ComboBox comboBoxCoverS;

		private Label labelCover;

		private Button buttonPAttributesShaft;

		private Button buttonPAttributesSMP;

		private Button buttonPAttributesCover;

		private Button buttonDmpAlignment;

		private PictureBox pictureBox1;

		private ToolTip toolTip1;

		/// <summary>
		/// Builds a new ShaftBlocksNames on every read from the managers in the combo Tags, so a
		/// combo left on "None" yields null. Which combos are read depends on DiameterCalculation.
		/// </summary>
		public ShaftBlocksNames ShaftBlocks
		{
			get
			{
				ShaftBlocksNames shaftblocknames = new ShaftBlocksNames();

				switch (DiameterCalculation)
				{
					case DiameterSource.Triangulation:
						shaftblocknames.PipeIn = getBlockData(comboBoxPipeIn);
						shaftblocknames.PipeOut = getBlockData(comboBoxPipeOut);
						shaftblocknames.Cover = getBlockData(comboBoxCoverT);
						shaftblocknames.ShaftBlock = getBlockData(comboBoxShaftT);
						shaftblocknames.Bauwerk = getBlockData(comboBoxBauwerk);
						shaftblocknames.UseBauwerk = checkBoxBauwerk.Checked;
						break;

					case DiameterSource.Selected:
						shaftblocknames.SMP = getBlockData(comboBoxSmp);
						shaftblocknames.Cover = getBlockData(comboBoxCoverS);
						// comboBoxShaftT sits outside the tab control, so both modes read the same
						// shaft block.
						shaftblocknames.ShaftBlock = getBlockData(comboBoxShaftT);
						shaftblocknames.Bauwerk = getBlockData(comboBoxBauwerk);
						// List items are millimetre ints set in initialize, so dividing by 1000.0
						// gives metres, e.g. 1500 becomes 1.5. The cast needs a selected item.
						shaftblocknames.SelectedDiameter = ((int)listBoxDiameters.SelectedItem) / 1000.0;

						break;

					default:
						break;
				}

				return shaftblocknames;
			}
		}

		/// <summary>
		/// Initial values from the caller, used by initialize to preselect combos and diameters.
		/// </summary>
		private ShaftBlocksNames shaft { get; set; }

		/// <summary>
		/// Source of the block names for the combos and of the attribute names per block, looked up
		/// by ComboBoxBlockRelated_SelectedValueChanged.
		/// </summary>
		private ExistingBlocks blocks { get; set; }

		/// <summary>
		/// Calls Upgrade on the settings once for the type, before any instance reads SelectedTab.
		/// </summary>
		static ShaftForm()
		{
			CreateShaftSettings.Default.Upgrade();
		}

		public ShaftCoverDrawer CoverDrawer { get; } = new ShaftCoverDrawer();

		/// <summary>
		/// Registry keys for the last chosen block names: read in initialize when the caller gave
		/// null, written on an OK close.
		/// </summary>
		private string pipeInText = "SelectedPipeInBlock";

		private string pipeOutext = "SelectedPipeOutBlock";

		private string shaftText = "SelectedShaftBlock";

		private string pipeCoverText = "SelectedCoverBlock";

		private string bauwerkText = "BauwerkBlock";

		private string formSize = "FormSize";
		private string checkBauwerk = "BauwerkChecked";
		private string smpText = "SelectedSMPBlock";
		/// <summary>
		/// Cache names for DataStore attribute data. Both cover combos use ShaftCoverCache, so they
		/// load and save the same attribute set.
		/// </summary>
		private string ShaftCoverCache = "ShaftCover_cache";
		private string SMPShaftCache = "SMPShaft_cache";
		private string ShaftCache = "Shaft_cache";
		private string PipeInCache = "PipeIn_cache";
		private string PipeOutCache = "PipeOut_cache";
		private string BauwerkCache = "Bauwerk_cache";

		/// <summary>
		/// Kept in step with the tab by TabControl1_SelectedIndexChanged.
		/// </summary>
		public DiameterSource DiameterCalculation { get; private set; } = DiameterSource.Triangulation;

		private IContainer components = null;

		public ShaftForm(ShaftBlocksNames shaft, ExistingBlocks blocks)
		{
			InitializeComponent();
			this.shaft = shaft;
			this.blocks = blocks;

			// Must run before initialize assigns DataSource, because binding fires
			// SelectedValueChanged and its handler casts Tag to the manager.
			initComboBox(comboBoxCoverT, ShaftCoverCache);
			initComboBox(comboBoxPipeIn, PipeInCache);
			initComboBox(comboBoxPipeOut, PipeOutCache);
			initComboBox(comboBoxShaftT, ShaftCache);
			initComboBox(comboBoxBauwerk, BauwerkCache);
			initComboBox(comboBoxCoverS, ShaftCoverCache);
			initComboBox(comboBoxSmp, SMPShaftCache);

			#region Language
			// Always false here, so the German tooltip text is used.
			bool english = false;

			string tooltext = "Wählen Sie RAP-E/RAP-A Blöcke für Schacht-Block, oder Bauwerks-Block";
			if (english)
			{
				tooltext = "Use pipe in/out points for shaft, or bauwerk points";
			}

			// A separate ToolTip instance from the designer's toolTip1.
			ToolTip tt = new ToolTip();
                tt.SetToolTip(checkBoxPipeIn, tooltext);
                tt.SetToolTip(checkBoxPipeOut, tooltext);
                tt.SetToolTip(checkBoxBauwerk, tooltext);
			#endregion

			// Keeps the pipe boxes opposite to Bauwerk; they are disabled in the designer, so only
			// this handler changes them.
			checkBoxBauwerk.CheckedChanged += (_, __) =>
			{
				bool checkbauwerk = checkBoxBauwerk.Checked;
				checkBoxPipeIn.Checked = !checkbauwerk;
				checkBoxPipeOut.Checked = !checkbauwerk;
			};

			#region restore settings
			// The bounds check ignores a stored index outside the current tabs. The mode itself is
			// synced later by the direct handler call at the end of initialize.
			int selectedtab = global::SewageCommands.Properties.CreateShaftSettings.Default.SelectedTab;
			try
			{
				if (selectedtab >= 0 && selectedtab < tabControl1.TabCount)
					tabControl1.SelectTab(selectedtab);
			}
			finally
			{ }

			#endregion restore settings
			initialize();
			// On failed validation the errorProvider marks the boxes and the dialog stays open.
			buttonOk.Click += (_, __) =>
			{
				Debug.WriteLine("checking");
				if (!areFieldsValid())
					return;
				Debug.WriteLine("passed");

				OnButtonOkClick();
				DialogResult = DialogResult.OK;
				Close();
			};

            // Saves only on an OK close, so Escape leaves stored values untouched.
            // setTextAndRegistry skips null settings, so a "None" choice, or a combo not read in
            // the current mode, keeps its previous stored name.
            this.FormClosing += (_, __) =>
                {
                    if (this.DialogResult == DialogResult.OK)
					{
						var blocknames = ShaftBlocks;

						setTextAndRegistry(PipeInCache, pipeInText, blocknames.PipeIn);
						setTextAndRegistry(PipeOutCache, pipeOutext, blocknames.PipeOut);
						setTextAndRegistry(ShaftCache, shaftText, blocknames.ShaftBlock);
						setTextAndRegistry(ShaftCoverCache, pipeCoverText, blocknames.Cover);
						setTextAndRegistry(BauwerkCache, bauwerkText, blocknames.Bauwerk);
						setTextAndRegistry(SMPShaftCache, smpText, blocknames.SMP);

						#region savesettings

						CreateShaftSettings.Default.SelectedTab = tabControl1.SelectedIndex;

						CreateShaftSettings.Default.Save();
						// Stored as "width,height", the format initialize parses back.
						RegistryManager.SetValue(formSize, this.Size.Width + "," + this.Size.Height);

						RegistryManager.SetValue(checkBauwerk, blocknames.UseBauwerk.ToString());
						#endregion
					}
				};

			setLanguage();

		}

		/// <summary>
		/// Replaces the English designer texts with German ones. It runs last in the constructor so
		/// these texts win.
		/// </summary>
		private void setLanguage()
		{
			this.Text = "Schachtblock erstellen";

			this.tabPage1.Text = "mit RAP";
			this.tabPage2.Text = "nur SMP";


			labelCover.Text = "Deckel (DMP)";

			labelPipeIn.Text = "Einlauf";
			labelPipeOut.Text = "Auslauf";
			labelShaftCover.Text = "Deckel";
			var buttontext = "Attribute";
			buttonPAttributesCover.Text = buttontext;
			buttonPAttributesShaft.Text = buttontext;
			buttonPAttributesSMP.Text = buttontext;

			labelDiameter.Text = "Durchmesser (mm)";
			labelSMP.Text = "Sohle (SMP)";
			labelSchacht.Text = "Schacht-Block";
			buttonDmpAlignment.Text = "Achse";
		}

		/// <summary>
		/// Items are KeyValuePairs: Key is shown, and Value is the block name, or null for the
		/// "None" entry. Cached attributes are loaded into the manager before any block is chosen.
		/// </summary>
		private void initComboBox(ComboBox cb, string cacheName)
		{
			cb.DisplayMember = "Key";
			cb.ValueMember = "Value";
			cb.SelectedValueChanged += ComboBoxBlockRelated_SelectedValueChanged;

			var comboBoxAttributes = new CombobBoxAttributeManager();
			cb.Tag = comboBoxAttributes;
			comboBoxAttributes.Cache.Initialize(DataStore.LoadAttributes(cacheName));
		}

		/// <summary>
		/// Index 0 is always the "None" entry added in initialize, so it clears the block like an
		/// empty value. Otherwise a fresh ShaftBlockSettings is built from that block's attribute
		/// names.
		/// </summary>
		private void ComboBoxBlockRelated_SelectedValueChanged(object sender, EventArgs e)
		{
			var box = (ComboBox)sender;
			var manager = (CombobBoxAttributeManager)box.Tag;

			string blkname = box.SelectedValue as string;
			bool isempty = string.IsNullOrEmpty(blkname) || box.SelectedIndex == 0;
			if (isempty)
				manager.ClearBlock();
			else
				manager.SetNewBlock(blkname, blocks.AllBlocks[blkname]);

		}

		/// <summary>
		/// Escape cancels and closes; FormClosing then saves nothing because the result is not OK.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}


			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
		}

		private void initialize()
		{
			// The SMP and RAP combos offer only SelectedBlockNames, while the shaft combo offers
			// every key in AllBlocks. Each list starts with ("None", null) so index 0 means no
			// block.
			var smpmache = blocks.SelectedBlockNames.Select(x => new KeyValuePair<string, string>(x, x)).ToArray();

			var existingblocks = blocks.AllBlocks.Select(x => new KeyValuePair<string, string>(x.Key, x.Key)).ToArray();
			// add blocks to comboboxes

			var rapall = new List<KeyValuePair<string, string>>();
			rapall.Add(new KeyValuePair<string, string>("None", null));
			rapall.AddRange(existingblocks);

			var rapexisting = new List<KeyValuePair<string, string>>();
			rapexisting.Add(new KeyValuePair<string, string>("None", null));
			rapexisting.AddRange(smpmache);

			comboBoxCoverT.DataSource = rapexisting;
			// Each combo gets its own list copy, because combos bound to the same list instance
			// share one CurrencyManager in the form's BindingContext, and selecting in one would
			// move the others.
			comboBoxPipeIn.DataSource = rapexisting.ToList();
			comboBoxPipeOut.DataSource = rapexisting.ToList();
			comboBoxBauwerk.DataSource = rapexisting.ToList();

			comboBoxCoverS.DataSource = rapexisting.ToList();
			comboBoxSmp.DataSource = rapexisting.ToList();

			comboBoxShaftT.DataSource = rapall;

			#region restore settings

			// Diameters become millimetre ints so the list shows whole numbers, e.g. 1.5 becomes
			// 1500. The preselected diameter is looked up the same way.
			var possiblediamters = shaft.Diameters.Select(x => (int)(x * 1000)).ToList();

			int selecteddiameter = (int)(shaft.SelectedDiameter * 1000);

			listBoxDiameters.DataSource = possiblediamters;
			int indexfordiameter = possiblediamters.IndexOf(selecteddiameter);
			// select index 0 if the item is not the available ones
			if (indexfordiameter == -1)
				indexfordiameter = 0;
			listBoxDiameters.SelectedIndex = indexfordiameter;

			// Without a caller value, the combo is set through Text to the name last stored in the
			// registry.
			if (shaft.Cover == null)
				comboBoxCoverT.Text = RegistryManager.GetValue(pipeCoverText);
			else
				comboBoxCoverT.SelectedValue = shaft.Cover;

			if (shaft.PipeIn == null)
				comboBoxPipeIn.Text = RegistryManager.GetValue(pipeInText);
			else
				comboBoxPipeIn.SelectedValue = shaft.PipeIn;

			if (shaft.PipeOut == null)
				comboBoxPipeOut.Text = RegistryManager.GetValue(pipeOutext);
			else
				comboBoxPipeOut.SelectedValue = shaft.PipeOut;

			if (shaft.ShaftBlock == null)
				comboBoxShaftT.Text = RegistryManager.GetValue(shaftText);
			else
				comboBoxShaftT.SelectedValue = shaft.ShaftBlock;

			if (shaft.Bauwerk == null)
				comboBoxBauwerk.Text = RegistryManager.GetValue(bauwerkText);
			else
				comboBoxBauwerk.SelectedValue = shaft.Bauwerk;


			if (shaft.Cover == null)
				comboBoxCoverS.Text = RegistryManager.GetValue(pipeCoverText);
			else
				comboBoxCoverS.SelectedValue = shaft.Cover;

			if (shaft.SMP == null)
				comboBoxSmp.Text = RegistryManager.GetValue(smpText);
			else
				comboBoxSmp.SelectedValue = shaft.SMP;


			// E.g. "450,400" gives width 450, height 400. Any parse failure is swallowed and the
			// designer size stays.
			string latestSize = RegistryManager.GetValue(formSize);
			

			if (!string.IsNullOrEmpty(latestSize))
			{
				try
				{
					string width = latestSize.Substring(0, latestSize.IndexOf(","));
					string height = latestSize.Substring(latestSize.IndexOf(",") + 1);
					int w = int.Parse(width);
					int h = int.Parse(height);
					this.Size = new System.Drawing.Size(w, h);
				}
				catch
				{ }
			}

			// Defaults to checked when nothing is stored. Setting Checked fires the handler above,
			// so the pipe boxes become unchecked.
			var checkBauwerkValue = RegistryManager.GetValue(checkBauwerk) ?? "true";

			try
			{
				bool checkbauwerk = bool.Parse(checkBauwerkValue);

				this.checkBoxBauwerk.Checked = checkbauwerk;
			}
			catch
			{ }
			#endregion restore settings

			// Subscribes, then calls once by hand so DiameterCalculation matches the tab restored
			// in the constructor.
			tabControl1.SelectedIndexChanged += TabControl1_SelectedIndexChanged;

			TabControl1_SelectedIndexChanged(null, null);
            
		}

        
	

		private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (tabControl1.SelectedIndex)
			{
				case 0:
					DiameterCalculation = DiameterSource.Triangulation;
					break;
				case 1:
					DiameterCalculation = DiameterSource.Selected;
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Clears all error marks on both tabs, then checks the active tab's boxes. In Selected
		/// mode a null or "none" value is an error. In both modes any two boxes with the same block
		/// name are flagged, e.g. pipe-in and pipe-out both "A" marks both and returns false. The
		/// outer loop stops one short of the end, so the last box takes part only as the j partner.
		/// marked keeps the first message on a box from being overwritten.
		/// </summary>
		private bool areFieldsValid()
		{
			bool passed = true;
			bool chooseNone = true;
			ComboBox[] tab1 = new ComboBox[]
			{
				comboBoxCoverT,comboBoxPipeIn,comboBoxPipeOut, comboBoxShaftT,
			};
			ComboBox[] tab2 = new ComboBox[]
			{
				comboBoxCoverS,comboBoxSmp, comboBoxShaftT,
			};
			
			ComboBox[] cboxestochecks = null;

			switch (DiameterCalculation)
			{
				case DiameterSource.Triangulation:
					cboxestochecks = tab1;
					chooseNone = false;
					break;
				case DiameterSource.Selected:
					cboxestochecks = tab2;
					chooseNone = true;
					break;
				default:
					break;
			}


			bool[] marked = new bool[cboxestochecks.Length];
			foreach (var item in tab1.Concat(tab2))
			{
				errorProvider1.SetError(item, null);
			}
			for (int i = 0; i < cboxestochecks.Length-1; i++)
			{
				ComboBox ithBox = cboxestochecks[i];

				// The "None" entry's value is null, so the null test catches it. The lowercase
				// comparison also catches a literal "none" name.
				if (chooseNone && (ithBox.SelectedValue == null || (ithBox.SelectedValue as string)?.ToLower() == "none"))
				{
					errorProvider1.SetError(ithBox, "Blöcke wurden nicht gewählt!");
					
					marked[i] = true;
					passed = false;
					continue;
				}
				if (ithBox.SelectedValue == null)
					continue;

				for (int j = i + 1; j < cboxestochecks.Length; j++)
				{
					ComboBox jthBox = cboxestochecks[j];

					if (string.Equals(ithBox.SelectedValue as string, jthBox.SelectedValue as string))
					{
						string text = "Bitte unterschiedliche Blöcke verwenden!";
						if (!marked[i])
						{
							errorProvider1.SetError(ithBox, text);
							marked[i] = true;
						}

						if (!marked[j])
						{
							errorProvider1.SetError(jthBox, text);
							marked[j] = true;
						}
						passed = false;
					}
				}
			}

			return passed;
		}

		/// <summary>
		/// The cover button maps to comboBoxCoverS on tab 1. After the attribute form returns, the
		/// edited values are copied back into the combo's cache, so later selections pick them up.
		/// </summary>
		private void buttonAttributes_Click(object sender, EventArgs e)
		{
			ComboBox box = null;
			if (sender == buttonPAttributesCover)
				box = comboBoxCoverS;
			else if (sender == buttonPAttributesSMP)
				box = comboBoxSmp;
			else if(sender == buttonPAttributesShaft)
				box = comboBoxShaftT;

			var manager = (CombobBoxAttributeManager)box.Tag;
			if (manager.CurrentBlockSettings == null)
			{
				MessageBox.Show("Bitte zunächst Schacht-Block wählen!");
				return;
			}

			AttributeController.StartForm(manager.CurrentBlockSettings);
			manager.UpdateBlockData(manager.CurrentBlockSettings);
		}

		/// <summary>
		/// CoverDrawer is public, so the caller can read the chosen polyline after the dialog
		/// closes.
		/// </summary>
		private void buttondmpAlignment_Click(object sender, EventArgs e)
		{
			CoverDrawer.SelectAlignmentPolyline();
		}

		/// <summary>
		/// Attribute settings keyed by Name. Initialize replaces the dictionary and ignores null
		/// input. ToDictionary throws if two entries share a name. The indexer creates and stores a
		/// default entry for an unknown name.
		/// </summary>
		public class ComboBoxAttributeCache
		{
			Dictionary<string, ShaftBlockAttributeSettings> attributes = new Dictionary<string, ShaftBlockAttributeSettings>();
			public void Initialize(IEnumerable<ShaftBlockAttributeSettings> data)
			{
				if (data == null)
					return;
				attributes = data.ToDictionary(x => x.Name, y => y);
			}

			public ShaftBlockAttributeSettings this[string attributeName]
			{
				get
				{
					if (!attributes.ContainsKey(attributeName))
						SetAttribute(new ShaftBlockAttributeSettings(attributeName));
					return attributes[attributeName];
				}
			}

			public void SetAttribute(ShaftBlockAttributeSettings att)
			{
				attributes[att.Name] = att;
			}
		}
		/// <summary>
		/// Links a combo's cache to the block currently selected. SetNewBlock fills
		/// CurrentBlockSettings with Clone() of each cached entry, and values reach the cache again
		/// only through UpdateBlockData.
		/// </summary>
		public class CombobBoxAttributeManager
		{
			public ComboBoxAttributeCache Cache { get; } = new ComboBoxAttributeCache();
			public ShaftBlockSettings CurrentBlockSettings { get; private set; }
			public void ClearBlock()
			{
				CurrentBlockSettings = null;
			}
			public void SetNewBlock(string blockName, IEnumerable<string> attributes)
			{
				CurrentBlockSettings = new ShaftBlockSettings(blockName);
				foreach (var att in attributes)
				{
					CurrentBlockSettings.Attributes.Add(att, Cache[att].Clone());
				}
			}

			public void UpdateBlockData(ShaftBlockSettings shaftSettings)
			{
				foreach (var att in shaftSettings.Attributes)
				{
					Cache.SetAttribute(att.Value.Clone());
				}
			}
		}

		/// <summary>
		/// Triangulation is tab 0 and Selected is tab 1, as mapped in
		/// TabControl1_SelectedIndexChanged.
		/// </summary>
		public enum DiameterSource
		{
			Triangulation,
			Selected
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls with English texts that setLanguage replaces. The cover and SMP
		/// attribute buttons start hidden, and the pipe checkboxes start checked and disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShaftForm));
			this.buttonOk = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.buttonDmpAlignment = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.checkBoxBauwerk = new System.Windows.Forms.CheckBox();
			this.checkBoxPipeOut = new System.Windows.Forms.CheckBox();
			this.checkBoxPipeIn = new System.Windows.Forms.CheckBox();
			this.comboBoxBauwerk = new System.Windows.Forms.ComboBox();
			this.labelBuilding = new System.Windows.Forms.Label();
			this.comboBoxCoverT = new System.Windows.Forms.ComboBox();
			this.comboBoxPipeOut = new System.Windows.Forms.ComboBox();
			this.comboBoxPipeIn = new System.Windows.Forms.ComboBox();
			this.labelShaftCover = new System.Windows.Forms.Label();
			this.labelPipeOut = new System.Windows.Forms.Label();
			this.labelPipeIn = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.buttonPAttributesSMP = new System.Windows.Forms.Button();
			this.buttonPAttributesCover = new System.Windows.Forms.Button();
			this.labelDiameter = new System.Windows.Forms.Label();
			this.listBoxDiameters = new System.Windows.Forms.ListBox();
			this.comboBoxSmp = new System.Windows.Forms.ComboBox();
			this.labelSMP = new System.Windows.Forms.Label();
			this.comboBoxCoverS = new System.Windows.Forms.ComboBox();
			this.labelCover = new System.Windows.Forms.Label();
			this.labelSchacht = new System.Windows.Forms.Label();
			this.comboBoxShaftT = new System.Windows.Forms.ComboBox();
			this.buttonPAttributesShaft = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Location = new System.Drawing.Point(362, 357);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(57, 23);
			this.buttonOk.TabIndex = 6;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// errorProvider1
			// 
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.SetIconAlignment(this.buttonDmpAlignment, System.Windows.Forms.ErrorIconAlignment.BottomLeft);
			// 
			// buttonDmpAlignment
			// 
			this.buttonDmpAlignment.Image = ((System.Drawing.Image)(resources.GetObject("buttonDmpAlignment.Image")));
			this.buttonDmpAlignment.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.buttonDmpAlignment.Location = new System.Drawing.Point(323, 305);
			this.buttonDmpAlignment.Name = "buttonDmpAlignment";
			this.buttonDmpAlignment.Size = new System.Drawing.Size(96, 32);
			this.buttonDmpAlignment.TabIndex = 24;
			this.buttonDmpAlignment.Text = "DMP align";
			this.buttonDmpAlignment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip1.SetToolTip(this.buttonDmpAlignment, "Achse/Polylinie zur Ausrichtung der Schachtabdeckung anwählen");
			this.buttonDmpAlignment.UseVisualStyleBackColor = true;
			this.buttonDmpAlignment.Click += new System.EventHandler(this.buttondmpAlignment_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(411, 240);
			this.tabControl1.TabIndex = 16;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.checkBoxBauwerk);
			this.tabPage1.Controls.Add(this.checkBoxPipeOut);
			this.tabPage1.Controls.Add(this.checkBoxPipeIn);
			this.tabPage1.Controls.Add(this.comboBoxBauwerk);
			this.tabPage1.Controls.Add(this.labelBuilding);
			this.tabPage1.Controls.Add(this.comboBoxCoverT);
			this.tabPage1.Controls.Add(this.comboBoxPipeOut);
			this.tabPage1.Controls.Add(this.comboBoxPipeIn);
			this.tabPage1.Controls.Add(this.labelShaftCover);
			this.tabPage1.Controls.Add(this.labelPipeOut);
			this.tabPage1.Controls.Add(this.labelPipeIn);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(403, 214);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Bestand";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// checkBoxBauwerk
			// 
			this.checkBoxBauwerk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxBauwerk.AutoSize = true;
			this.checkBoxBauwerk.Location = new System.Drawing.Point(324, 131);
			this.checkBoxBauwerk.Name = "checkBoxBauwerk";
			this.checkBoxBauwerk.Size = new System.Drawing.Size(15, 14);
			this.checkBoxBauwerk.TabIndex = 28;
			this.checkBoxBauwerk.UseVisualStyleBackColor = true;
			// 
			// checkBoxPipeOut
			// 
			this.checkBoxPipeOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxPipeOut.AutoSize = true;
			this.checkBoxPipeOut.Checked = true;
			this.checkBoxPipeOut.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPipeOut.Enabled = false;
			this.checkBoxPipeOut.Location = new System.Drawing.Point(324, 75);
			this.checkBoxPipeOut.Name = "checkBoxPipeOut";
			this.checkBoxPipeOut.Size = new System.Drawing.Size(15, 14);
			this.checkBoxPipeOut.TabIndex = 27;
			this.checkBoxPipeOut.UseVisualStyleBackColor = true;
			// 
			// checkBoxPipeIn
			// 
			this.checkBoxPipeIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxPipeIn.AutoSize = true;
			this.checkBoxPipeIn.Checked = true;
			this.checkBoxPipeIn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPipeIn.Enabled = false;
			this.checkBoxPipeIn.Location = new System.Drawing.Point(324, 47);
			this.checkBoxPipeIn.Name = "checkBoxPipeIn";
			this.checkBoxPipeIn.Size = new System.Drawing.Size(15, 14);
			this.checkBoxPipeIn.TabIndex = 26;
			this.checkBoxPipeIn.UseVisualStyleBackColor = true;
			// 
			// comboBoxBauwerk
			// 
			this.comboBoxBauwerk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxBauwerk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBauwerk.FormattingEnabled = true;
			this.comboBoxBauwerk.Location = new System.Drawing.Point(88, 126);
			this.comboBoxBauwerk.Name = "comboBoxBauwerk";
			this.comboBoxBauwerk.Size = new System.Drawing.Size(201, 21);
			this.comboBoxBauwerk.TabIndex = 25;
			// 
			// labelBuilding
			// 
			this.labelBuilding.AutoSize = true;
			this.labelBuilding.Location = new System.Drawing.Point(10, 129);
			this.labelBuilding.Name = "labelBuilding";
			this.labelBuilding.Size = new System.Drawing.Size(49, 13);
			this.labelBuilding.TabIndex = 24;
			this.labelBuilding.Text = "Bauwerk";
			// 
			// comboBoxCoverT
			// 
			this.comboBoxCoverT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxCoverT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCoverT.FormattingEnabled = true;
			this.comboBoxCoverT.Location = new System.Drawing.Point(88, 15);
			this.comboBoxCoverT.Name = "comboBoxCoverT";
			this.comboBoxCoverT.Size = new System.Drawing.Size(201, 21);
			this.comboBoxCoverT.TabIndex = 21;
			// 
			// comboBoxPipeOut
			// 
			this.comboBoxPipeOut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPipeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPipeOut.FormattingEnabled = true;
			this.comboBoxPipeOut.Location = new System.Drawing.Point(88, 70);
			this.comboBoxPipeOut.Name = "comboBoxPipeOut";
			this.comboBoxPipeOut.Size = new System.Drawing.Size(201, 21);
			this.comboBoxPipeOut.TabIndex = 20;
			// 
			// comboBoxPipeIn
			// 
			this.comboBoxPipeIn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxPipeIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPipeIn.FormattingEnabled = true;
			this.comboBoxPipeIn.Location = new System.Drawing.Point(88, 43);
			this.comboBoxPipeIn.Name = "comboBoxPipeIn";
			this.comboBoxPipeIn.Size = new System.Drawing.Size(201, 21);
			this.comboBoxPipeIn.TabIndex = 19;
			// 
			// labelShaftCover
			// 
			this.labelShaftCover.AutoSize = true;
			this.labelShaftCover.Location = new System.Drawing.Point(10, 18);
			this.labelShaftCover.Name = "labelShaftCover";
			this.labelShaftCover.Size = new System.Drawing.Size(62, 13);
			this.labelShaftCover.TabIndex = 18;
			this.labelShaftCover.Text = "Shaft cover";
			// 
			// labelPipeOut
			// 
			this.labelPipeOut.AutoSize = true;
			this.labelPipeOut.Location = new System.Drawing.Point(10, 73);
			this.labelPipeOut.Name = "labelPipeOut";
			this.labelPipeOut.Size = new System.Drawing.Size(46, 13);
			this.labelPipeOut.TabIndex = 17;
			this.labelPipeOut.Text = "Pipe out";
			// 
			// labelPipeIn
			// 
			this.labelPipeIn.AutoSize = true;
			this.labelPipeIn.Location = new System.Drawing.Point(10, 46);
			this.labelPipeIn.Name = "labelPipeIn";
			this.labelPipeIn.Size = new System.Drawing.Size(42, 13);
			this.labelPipeIn.TabIndex = 16;
			this.labelPipeIn.Text = "Pipe in ";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.buttonPAttributesSMP);
			this.tabPage2.Controls.Add(this.buttonPAttributesCover);
			this.tabPage2.Controls.Add(this.labelDiameter);
			this.tabPage2.Controls.Add(this.listBoxDiameters);
			this.tabPage2.Controls.Add(this.comboBoxSmp);
			this.tabPage2.Controls.Add(this.labelSMP);
			this.tabPage2.Controls.Add(this.comboBoxCoverS);
			this.tabPage2.Controls.Add(this.labelCover);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(403, 214);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Planung";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// buttonPAttributesSMP
			// 
			this.buttonPAttributesSMP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPAttributesSMP.Location = new System.Drawing.Point(324, 41);
			this.buttonPAttributesSMP.Name = "buttonPAttributesSMP";
			this.buttonPAttributesSMP.Size = new System.Drawing.Size(65, 23);
			this.buttonPAttributesSMP.TabIndex = 15;
			this.buttonPAttributesSMP.Text = "Attributes";
			this.buttonPAttributesSMP.UseVisualStyleBackColor = true;
			this.buttonPAttributesSMP.Visible = false;
			this.buttonPAttributesSMP.Click += new System.EventHandler(this.buttonAttributes_Click);
			// 
			// buttonPAttributesCover
			// 
			this.buttonPAttributesCover.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPAttributesCover.Location = new System.Drawing.Point(324, 13);
			this.buttonPAttributesCover.Name = "buttonPAttributesCover";
			this.buttonPAttributesCover.Size = new System.Drawing.Size(65, 23);
			this.buttonPAttributesCover.TabIndex = 14;
			this.buttonPAttributesCover.Text = "Attributes";
			this.buttonPAttributesCover.UseVisualStyleBackColor = true;
			this.buttonPAttributesCover.Visible = false;
			this.buttonPAttributesCover.Click += new System.EventHandler(this.buttonAttributes_Click);
			// 
			// labelDiameter
			// 
			this.labelDiameter.AutoSize = true;
			this.labelDiameter.Location = new System.Drawing.Point(10, 97);
			this.labelDiameter.Name = "labelDiameter";
			this.labelDiameter.Size = new System.Drawing.Size(79, 13);
			this.labelDiameter.TabIndex = 13;
			this.labelDiameter.Text = "Diameters (mm)";
			// 
			// listBoxDiameters
			// 
			this.listBoxDiameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left)));
			this.listBoxDiameters.FormattingEnabled = true;
			this.listBoxDiameters.Location = new System.Drawing.Point(13, 119);
			this.listBoxDiameters.Name = "listBoxDiameters";
			this.listBoxDiameters.Size = new System.Drawing.Size(76, 82);
			this.listBoxDiameters.TabIndex = 12;
			// 
			// comboBoxSmp
			// 
			this.comboBoxSmp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxSmp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSmp.FormattingEnabled = true;
			this.comboBoxSmp.Location = new System.Drawing.Point(88, 43);
			this.comboBoxSmp.Name = "comboBoxSmp";
			this.comboBoxSmp.Size = new System.Drawing.Size(201, 21);
			this.comboBoxSmp.TabIndex = 9;
			// 
			// labelSMP
			// 
			this.labelSMP.AutoSize = true;
			this.labelSMP.Location = new System.Drawing.Point(10, 46);
			this.labelSMP.Name = "labelSMP";
			this.labelSMP.Size = new System.Drawing.Size(58, 13);
			this.labelSMP.TabIndex = 8;
			this.labelSMP.Text = "SMP Shaft";
			// 
			// comboBoxCoverS
			// 
			this.comboBoxCoverS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxCoverS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCoverS.FormattingEnabled = true;
			this.comboBoxCoverS.Location = new System.Drawing.Point(88, 15);
			this.comboBoxCoverS.Name = "comboBoxCoverS";
			this.comboBoxCoverS.Size = new System.Drawing.Size(201, 21);
			this.comboBoxCoverS.TabIndex = 7;
			// 
			// labelCover
			// 
			this.labelCover.AutoSize = true;
			this.labelCover.Location = new System.Drawing.Point(10, 18);
			this.labelCover.Name = "labelCover";
			this.labelCover.Size = new System.Drawing.Size(62, 13);
			this.labelCover.TabIndex = 6;
			this.labelCover.Text = "Shaft cover";
			// 
			// labelSchacht
			// 
			this.labelSchacht.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelSchacht.AutoSize = true;
			this.labelSchacht.Location = new System.Drawing.Point(26, 276);
			this.labelSchacht.Name = "labelSchacht";
			this.labelSchacht.Size = new System.Drawing.Size(65, 13);
			this.labelSchacht.TabIndex = 23;
			this.labelSchacht.Text = "Shaft create";
			// 
			// comboBoxShaftT
			// 
			this.comboBoxShaftT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxShaftT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxShaftT.FormattingEnabled = true;
			this.comboBoxShaftT.Location = new System.Drawing.Point(104, 273);
			this.comboBoxShaftT.Name = "comboBoxShaftT";
			this.comboBoxShaftT.Size = new System.Drawing.Size(201, 21);
			this.comboBoxShaftT.TabIndex = 22;
			// 
			// buttonPAttributesShaft
			// 
			this.buttonPAttributesShaft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonPAttributesShaft.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonPAttributesShaft.Location = new System.Drawing.Point(323, 272);
			this.buttonPAttributesShaft.Name = "buttonPAttributesShaft";
			this.buttonPAttributesShaft.Size = new System.Drawing.Size(96, 23);
			this.buttonPAttributesShaft.TabIndex = 16;
			this.buttonPAttributesShaft.Text = "Attributes";
			this.buttonPAttributesShaft.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip1.SetToolTip(this.buttonPAttributesShaft, "Details zu den Attributwerten");
			this.buttonPAttributesShaft.UseVisualStyleBackColor = true;
			this.buttonPAttributesShaft.Click += new System.EventHandler(this.buttonAttributes_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBox1.Location = new System.Drawing.Point(15, 300);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(182, 80);
			this.pictureBox1.TabIndex = 25;
			this.pictureBox1.TabStop = false;
			// 
			// ShaftForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(436, 392);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonDmpAlignment);
			this.Controls.Add(this.buttonPAttributesShaft);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.comboBoxShaftT);
			this.Controls.Add(this.labelSchacht);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShaftForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ShaftForm";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Returns null when the combo is on "None" or nothing was selected.
		/// </summary>
		internal static ShaftBlockSettings getBlockData(ComboBox box)
		{
			var manager = (CombobBoxAttributeManager)box.Tag;
			return manager.CurrentBlockSettings;
		}

		/// <summary>
		/// Saves the attribute values under the cache name and the block name under the registry
		/// key. Null data leaves both unchanged.
		/// </summary>
		internal static void setTextAndRegistry(string cache, string registry, ShaftBlockSettings data)
		{
			if (data == null)
				return;
			DataStore.SaveAttributes(cache, data.Attributes.Values);
			RegistryManager.SetValue(registry, data.BlockName);
		}
	}
}
