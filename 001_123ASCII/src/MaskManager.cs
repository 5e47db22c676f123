/*
 * Edits the static MaskControl mask through a modal form. showMask fills the controls, hands on to
 * showGroup, which hands on to showAttribute; storeAttribute and storeMask write the controls back
 * into the mask. The refreshing flag is set while controls are being filled, so the change events
 * this raises don't write half-filled values back. The form keeps its own layer list and acts as
 * layer manager for LayerName and LineConnectionDialog. For block masks, the block manager reads
 * each block's attribute tags, which become the group's attributes. OK stores the form, checks the
 * line settings and builds the table data before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _123ASCII.Models;

namespace _123ASCII
{
    /// <summary>
    /// Mask editor: coordinate columns, point or block import, single or grouped blocks with their
    /// layer and attributes, line connections, and loading and saving of mask files.
    /// </summary>
    public class MaskManager : Form, ILayerManager
    {
        /// <summary>
        /// Layer given to every new group.
        /// </summary>
        public static string DefaultLayer => "0";

        /// <summary>
        /// The mask being edited.
        /// </summary>
        public static MaskController MaskControl { get; private set; }

        /// <summary>
        /// Gives the column count for the column lists and the group names for a grouping column.
        /// </summary>
        _123ASCIIController ascii;
        /// <summary>
        /// A copy of the caller's list, so layers added here don't go into the caller's list.
        /// </summary>
        List<string> layers;
        /// <summary>
        /// Created on the first Settings click and reused, so its state lasts between openings;
        /// loadMask disposes it and sets it to null.
        /// </summary>
        LineConnectionDialog lineDialog;
        /// <summary>
        /// True while show methods fill controls; every handler that writes to the mask returns
        /// early while it is set.
        /// </summary>
        bool refreshing;

        /// <summary>
        /// Shows the editor modally. Without a current mask, the last used mask file is loaded if
        /// it still exists. Returns the mask on OK, null on cancel.
        /// </summary>
        public static MaskController ShowMaskManager(List<string> layers, _123ASCIIController ascii, MaskController current)
        {
            // Set before the form is built, because showMask reads it; a new controller is used
            // when there is no current mask.
            MaskControl = current ?? new MaskController();
            using (MaskManager manager = new MaskManager(layers, ascii))
            {
                // The last used file is only loaded when no mask was passed in, so a current mask
                // is never replaced by the file.
                string last = current == null ? FileHandler.Instance.GetLastUsedMaskFile() : null;
                if (last != null) manager.loadMask(last);
                // Runs after the optional load, so the controls show the loaded mask.
                manager.showMask();
                // On OK the static mask is returned, which may be the loaded one rather than
                // current; on cancel null is returned, but MaskControl keeps the edits.
                return manager.ShowDialog() == DialogResult.OK ? MaskControl : null;
            }
        }

        public MaskManager(List<string> layers, _123ASCIIController ascii)
        {
            this.ascii = ascii;
            this.layers = new List<string>(layers);
            // Builds the controls; it must come before the text and list setup below, which use
            // them.
            InitializeComponent();
            // Replaces the English captions from InitializeComponent; controls not named there
            // keep them.
            setGermanText();
            // The same list goes into all five combos, so a combo's SelectedIndex equals the
            // column index; with 3 columns the items are "Column 0" to "Column 2".
            string[] columns = GetColumns().ToArray();
            foreach (ComboBox c in new[] { comboBoxX, comboBoxY, comboBoxZ, comboBoxGroupingColumn, comboBoxAttributeColumn })
                c.Items.AddRange(columns);
            comboBoxLayer.Items.AddRange(this.layers.ToArray());
        }

        private void setGermanText()
        {
            Text = "Maskendefinition";
            radioButtonPoint.Text = "Punkte"; radioButtonBlock.Text = "Blöcke";
            checkBoxGrouping.Text = "Gruppieren nach Spalte";
            buttonBlock.Text = "Block..."; buttonNewLayer.Text = "Neuer Layer";
            checkBoxDraw.Text = "Zeichnen"; radioButtonColumn.Text = "Spalte"; radioButtonValue.Text = "Wert";
            checkBoxLineConnection.Text = "Linienverbindungen"; buttonLineConnection.Text = "Einstellungen...";
            buttonLoad.Text = "Laden..."; buttonSave.Text = "Speichern..."; buttonCancel.Text = "Abbruch";
        }

        #region Callers of LineConnectionDialog and LayerName

        /// <summary>
        /// Returns the form's own list, so callers see layers added later.
        /// </summary>
        public List<string> GetLayers() { return layers; }

        /// <summary>
        /// Group names of a grouped mask, null for a single group.
        /// </summary>
        public List<string> GetAllGroups()
        {
            // Null unless the mask is grouped and its Groups list exists.
            if (MaskControl.GroupBlock != BlockGoup.MULTIPLE || MaskControl.Groups == null) return null;
            return MaskControl.Groups.Select(g => g.GroupName).ToList();
        }

        public List<string> GetColumns()
        {
            // One name per column index, from 0 to MaxNumberOfColumns - 1; a count of 0 gives an
            // empty list.
            return Enumerable.Range(0, ascii.MaxNumberOfColumns).Select(i => "Column " + i).ToList();
        }

        public void AddNewLayers(IEnumerable<string> names)
        {
            foreach (string name in names) AddNewLayer(name);
        }

        public void AddNewLayer(string name)
        {
            // Null, blank and existing names are ignored, so showGroup can pass a null layer and
            // the combo holds each layer once.
            if (string.IsNullOrWhiteSpace(name) || layers.Contains(name)) return;
            layers.Add(name);
            comboBoxLayer.Items.Add(name);
            // Keeps the line dialog's layer choices in step, if it has been created.
            lineDialog?.RefreshLayers();
        }

        /// <summary>
        /// Same as AddNewLayer, with the same checks.
        /// </summary>
        public void AddNew(string name) { AddNewLayer(name); }

        public bool LayerExists(string name) { return layers.Contains(name); }

        #endregion

        #region Mask to form and back

        private void showMask()
        {
            // Stops the selection and check changes below from firing storeMask, grouping_Changed
            // and the other handlers.
            refreshing = true;
            MaskController m = MaskControl;
            // Clamped to the last item: a stored column 7 with 5 columns selects index 4; with no
            // items the index becomes -1, meaning no selection.
            comboBoxX.SelectedIndex = Math.Min(m.XCoordinate, comboBoxX.Items.Count - 1);
            comboBoxY.SelectedIndex = Math.Min(m.YCoordinate, comboBoxY.Items.Count - 1);
            comboBoxZ.SelectedIndex = Math.Min(m.ZCoordinate, comboBoxZ.Items.Count - 1);
            checkBoxX0.Checked = m.XIs0; checkBoxY0.Checked = m.YIs0; checkBoxZ0.Checked = m.ZIs0;
            radioButtonBlock.Checked = m.Type == MaskType.BLOCK;
            radioButtonPoint.Checked = m.Type == MaskType.POINT;
            textBoxBlockPath.Text = m.BlockPath;
            checkBoxGrouping.Checked = m.GroupBlock == BlockGoup.MULTIPLE;
            // The grouping column is shown only for grouped masks; -1 clears the selection.
            comboBoxGroupingColumn.SelectedIndex = m.GroupBlock == BlockGoup.MULTIPLE ? Math.Min(m.SelectedGroupingColumn, comboBoxGroupingColumn.Items.Count - 1) : -1;
            checkBoxLineConnection.Checked = m.LineConnectionSettings.IsLineConnectionUsed;
            listBoxGroups.Items.Clear();
            if (m.GroupBlock == BlockGoup.MULTIPLE)
            {
                listBoxGroups.Items.AddRange(GetAllGroups().ToArray());
                // An out-of-range group index is reset to 0 in the mask itself.
                if (m.SelectedGroup < 0 || m.SelectedGroup >= m.Groups.Count) m.SelectedGroup = 0;
                // With no groups, nothing is selected.
                listBoxGroups.SelectedIndex = m.Groups.Count > 0 ? m.SelectedGroup : -1;
            }
            // Cleared before showGroup, which sets and clears the flag itself.
            refreshing = false;
            showGroup();
        }

        private void showGroup()
        {
            refreshing = true;
            // A grouped mask without groups has no current group, so the fields are cleared;
            // otherwise the mask's current group is shown.
            Group g = MaskControl.GroupBlock == BlockGoup.MULTIPLE && (MaskControl.Groups?.Count ?? 0) == 0 ? null : MaskControl.GetCurrentGroup();
            textBoxBlockName.Text = g?.BlockName ?? "";
            // Adds the group's layer first, so a layer read from a file is in the combo before it
            // is selected.
            AddNewLayer(g?.Layer);
            comboBoxLayer.SelectedItem = g?.Layer;
            listBoxAttributes.Items.Clear();
            if (g != null) listBoxAttributes.Items.AddRange(MaskControl.GetCurrentAttributes().ToArray());
            // The stored attribute index is only selected when it is in range; otherwise nothing
            // is selected and showAttribute shows an empty panel.
            if (g != null && g.CurrentAttribute >= 0 && g.CurrentAttribute < listBoxAttributes.Items.Count) listBoxAttributes.SelectedIndex = g.CurrentAttribute;
            refreshing = false;
            showAttribute();
        }

        private void showAttribute()
        {
            refreshing = true;
            // The attribute shown is the mask's current attribute, and only when the list has a
            // selection.
            MyAttribute a = listBoxAttributes.SelectedIndex < 0 ? null : MaskControl.GetCurrentGroup().GetCurrentAttribute();
            // The panel is disabled without an attribute, so its fields can't be edited.
            panelAttribute.Enabled = a != null;
            checkBoxDraw.Checked = a?.DrawAttribute ?? false;
            radioButtonValue.Checked = a?.FixedValue ?? false;
            // The two radios are exclusive: column mode is on whenever value mode is off.
            radioButtonColumn.Checked = !radioButtonValue.Checked;
            // -1 when there is no attribute or its column is beyond the combo's items.
            comboBoxAttributeColumn.SelectedIndex = a == null || a.Column >= comboBoxAttributeColumn.Items.Count ? -1 : a.Column;
            textBoxValue.Text = a?.Value ?? "";
            textBoxPrefix.Text = a?.Prefix ?? "";
            textBoxSuffix.Text = a?.Sufix ?? "";
            // numericDecimals accepts -1 to 10, so both the stored value and DecimalNotSet must
            // lie in that range.
            numericDecimals.Value = a?.DecimalPlaces ?? MyAttribute.DecimalNotSet;
            refreshing = false;
        }

        /// <summary>
        /// Writes the fields of the shown attribute into the current group's attribute.
        /// </summary>
        private void storeAttribute()
        {
            // Skipped while controls are being filled and when no attribute is selected.
            if (refreshing || listBoxAttributes.SelectedIndex < 0) return;
            bool isColumn = radioButtonColumn.Checked;
            // Column mode stores the column index as text, for example "3"; with no column
            // selected it stores "0". Value mode stores the typed value.
            string colOrValue = isColumn ? Math.Max(comboBoxAttributeColumn.SelectedIndex, 0).ToString() : textBoxValue.Text;
            MaskControl.SaveCurrentAttributeData(checkBoxDraw.Checked, isColumn, colOrValue, textBoxPrefix.Text, textBoxSuffix.Text);
            MaskControl.GetCurrentGroup().GetCurrentAttribute().DecimalPlaces = (int)numericDecimals.Value;
        }

        private void storeMask()
        {
            MaskController m = MaskControl;
            // With no selection, the coordinate falls back to column 0.
            m.XCoordinate = Math.Max(comboBoxX.SelectedIndex, 0);
            m.YCoordinate = Math.Max(comboBoxY.SelectedIndex, 0);
            m.ZCoordinate = Math.Max(comboBoxZ.SelectedIndex, 0);
            m.XIs0 = checkBoxX0.Checked; m.YIs0 = checkBoxY0.Checked; m.ZIs0 = checkBoxZ0.Checked;
            m.BlockPath = textBoxBlockPath.Text;
            // Any state other than Block checked is stored as points.
            if (radioButtonBlock.Checked) m.SetToBlock(); else m.SetToPoint();
        }

        #endregion

        #region Blocks

        /// <summary>
        /// Opens the block in the block manager and returns its attribute tags, or null when the
        /// block can't be read.
        /// </summary>
        private List<string> openBlock(string blockName)
        {
            List<string> blockLayers = new List<string>();
            List<string> attributes = new List<string>();
            try
            {
                // Reads MaskControl.BlockPath, so the path must be stored before this call; the
                // layer list is filled but not used here.
                Program.MyManager.OpenBlock(MaskControl.BlockPath, blockName, ref blockLayers, ref attributes);
                return attributes;
            }
            catch (Exception ex)
            {
                // Any error is shown and null is returned, so callers skip this block.
                MessageBox.Show("Block " + blockName + ": " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Opens the blocks of all groups, so the caller can take them from the block manager, and
        /// lists group attributes the block doesn't have.
        /// </summary>
        private void openMaskBlocks()
        {
            // Only block masks are checked, and only when the block manager exists.
            if (MaskControl.Type != MaskType.BLOCK || Program.MyManager == null) return;
            InvalidMaskAttributes invalid = new InvalidMaskAttributes();
            // An ungrouped mask checks only its single group.
            IEnumerable<Group> groups = MaskControl.GroupBlock == BlockGoup.MULTIPLE ? MaskControl.Groups : new[] { MaskControl.SingleGroup };
            // Groups without a block name are skipped.
            foreach (Group g in groups.Where(x => x.BlockName != ""))
            {
                List<string> tags = openBlock(g.BlockName);
                // An unreadable block was already reported; its attributes are not checked.
                if (tags == null) continue;
                // Collects, per group and block, each attribute name the block doesn't have.
                foreach (MyAttribute a in g.GetAttributes().Where(a => !tags.Contains(a.Name)))
                    invalid.Add(g.GroupName).Add(g.BlockName, a.Name);
            }
            // One warning lists them all; a group A with block B missing T1 and T2 gives the line
            // "A: B (T1, T2)".
            if (!invalid.IsAllValid)
                MessageBox.Show("Attribute nicht im Block gefunden:\n" + string.Join("\n", invalid.Groups.Where(x => x.Value.BlockAttributes.Any())
                    .Select(x => x.Key + ": " + string.Join(", ", x.Value.BlockAttributes.Select(b => b.Key + " (" + string.Join(", ", b.Value) + ")"))))
                    , "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void buttonBlock_Click(object sender, EventArgs e)
        {
            // The typed path is stored first, because SelectFile and openBlock read it.
            MaskControl.BlockPath = textBoxBlockPath.Text;
            string blockName = CurrentFolderView.SelectFile(MaskControl.BlockPath);
            if (string.IsNullOrEmpty(blockName)) return;
            List<string> tags = openBlock(blockName);
            if (tags == null) return;
            // Uses the selected layer, or DefaultLayer when none is selected.
            MaskControl.SaveCurrentGroup(blockName, (string)comboBoxLayer.SelectedItem ?? DefaultLayer);
            // Replaces the group's attributes; a tag that appears twice becomes one attribute.
            MaskControl.SetAttributesToCurrentGroup(tags.Distinct().Select(t => new MyAttribute(t)).ToList());
            // Selects the first attribute, or none when the block has no tags.
            MaskControl.SetCurrentAttribute(tags.Count > 0 ? 0 : -1);
            showGroup();
        }

        #endregion

        #region Event handlers

        private void radioButtonType_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios fire on a change; storeMask writes the whole upper part of the form, not
            // only the type.
            if (!refreshing) storeMask();
        }

        private void grouping_Changed(object sender, EventArgs e)
        {
            if (refreshing) return;
            // Pending edits go into the current group before the groups are rebuilt.
            storeAttribute();
            if (checkBoxGrouping.Checked && comboBoxGroupingColumn.SelectedIndex >= 0)
            {
                int column = comboBoxGroupingColumn.SelectedIndex;
                // Rebuilds the groups from the chosen column's values in the table, replacing the
                // previous groups.
                MaskControl.SetNewMultipleGroups(ascii.GetGroupsOnColumn(column), column);
                MaskControl.SetCurrentGroup(MaskControl.Groups.Count > 0 ? 0 : -1);
            }
            else if (!checkBoxGrouping.Checked) MaskControl.SetCurrentGroup(-1);
            lineDialog?.RefreshGroups();
            // Redraws the whole form from the mask, which also resets the grouping controls to the
            // mask's state.
            showMask();
        }

        private void listBoxGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshing || listBoxGroups.SelectedIndex < 0) return;
            // Stores edits into the old group before switching.
            storeAttribute();
            MaskControl.SetCurrentGroup(listBoxGroups.SelectedIndex);
            showGroup();
        }

        private void comboBoxLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshing || comboBoxLayer.SelectedIndex < 0) return;
            Group g = MaskControl.GetCurrentGroup();
            // Keeps the group's block and changes only its layer.
            MaskControl.SaveCurrentGroup(g.BlockName, (string)comboBoxLayer.SelectedItem);
        }

        private void listBoxAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is stored here: attribute_Changed already writes every edit as it happens.
            if (refreshing) return;
            MaskControl.SetCurrentAttribute(listBoxAttributes.SelectedIndex);
            showAttribute();
        }

        private void attribute_Changed(object sender, EventArgs e)
        {
            // Wired to every field in the attribute panel; storeAttribute ignores calls made while
            // the form is being filled.
            storeAttribute();
        }

        private void buttonNewLayer_Click(object sender, EventArgs e)
        {
            // The dialog is given this form, which checks and adds the new layer name.
            using (LayerName dialog = new LayerName(this)) dialog.ShowDialog(this);
        }

        private void buttonLineConnection_Click(object sender, EventArgs e)
        {
            // Opening the settings turns line connections on.
            checkBoxLineConnection.Checked = true;
            if (lineDialog == null) lineDialog = new LineConnectionDialog(this);
            lineDialog.ShowDialog(this);
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            // showMask also runs after a failed load; the old mask is then redrawn unchanged.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Maske (*.xml)|*.xml|Alle Dateien (*.*)|*.*" })
                if (dialog.ShowDialog(this) == DialogResult.OK) { loadMask(dialog.FileName); showMask(); }
        }

        /// <summary>
        /// Loads a mask file. A grouped mask gets its groups from the current table's grouping
        /// column; blocks, layers and attributes of equally named groups come from the file.
        /// </summary>
        private void loadMask(string file)
        {
            MaskController loaded;
            try
            {
                // On failure the message is shown and MaskControl keeps the previous mask.
                loaded = MaskLoad.LoadMask(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Maske kann nicht geladen werden:\n" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (loaded.GroupBlock == BlockGoup.MULTIPLE)
            {
                // The file's groups are kept in a temporary controller while the table's groups
                // are built.
                MaskController fileGroups = new MaskController { Groups = loaded.Groups };
                loaded.Groups = null;
                // Copied before the rebuild; afterwards only keys that still exist get the file's
                // layer back.
                Dictionary<string, string> lineLayers = new Dictionary<string, string>(loaded.LineConnectionSettings.GroupsLayers);
                loaded.SetNewMultipleGroups(ascii.GetGroupsOnColumn(loaded.SelectedGroupingColumn), loaded.SelectedGroupingColumn);
                loaded.ApplyGroups(fileGroups);
                // With file layers A→L1 and B→L2 and table groups A and C, A gets L1, B is dropped
                // and C keeps what the rebuild gave it.
                foreach (var item in lineLayers.Where(x => loaded.LineConnectionSettings.GroupsLayers.ContainsKey(x.Key)))
                    loaded.LineConnectionSettings.GroupsLayers[item.Key] = item.Value;
            }
            // The mask is replaced only after a successful load.
            MaskControl = loaded;
            // Adds the layers used by line connections; blank and known names are skipped.
            AddNewLayers(loaded.LineConnectionSettings.GroupsLayers.Values.Concat(new[] { loaded.LineConnectionSettings.Layer }));
            // The next Settings click builds a new dialog for this mask.
            lineDialog?.Dispose();
            lineDialog = null;
            FileHandler.Instance.SetLastUsedMaskFile(file);
            // Runs after MaskControl is set, because it checks the new mask's blocks.
            openMaskBlocks();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The attribute is stored before the mask, so the file matches the form.
            storeAttribute();
            storeMask();
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Maske (*.xml)|*.xml", DefaultExt = "xml", AddExtension = true })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Whether line connections are used comes from the checkbox, not from the
                    // mask.
                    MaskSave.SaveToFile(dialog.FileName, MaskControl, checkBoxLineConnection.Checked);
                    FileHandler.Instance.SetLastUsedMaskFile(dialog.FileName);
                }
        }

        /// <summary>
        /// Takes the form into the mask and builds the points and lines of the table. The form
        /// stays open while the line connection settings or the connection column are invalid.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            storeAttribute();
            storeMask();
            bool useLines = checkBoxLineConnection.Checked;
            // The line settings are only checked if the dialog was ever opened.
            if (useLines && lineDialog != null && !lineDialog.ValidateLineConnectionSettings())
            {
                MessageBox.Show("Linienverbindungen unvollständig!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Without lines, the point name column is reset to -1.
            if (!useLines) MaskControl.LineConnectionSettings.PointNameColumnIndex = -1;
            // When building the data fails, the form stays open.
            if (!LineConnectionDataCreator.GetData(ascii, MaskControl, useLines)) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Designer

        private ComboBox comboBoxX, comboBoxY, comboBoxZ, comboBoxGroupingColumn, comboBoxLayer, comboBoxAttributeColumn;
        private CheckBox checkBoxX0, checkBoxY0, checkBoxZ0, checkBoxGrouping, checkBoxDraw, checkBoxLineConnection;
        private RadioButton radioButtonPoint, radioButtonBlock, radioButtonColumn, radioButtonValue;
        private TextBox textBoxBlockPath, textBoxBlockName, textBoxValue, textBoxPrefix, textBoxSuffix;
        private ListBox listBoxGroups, listBoxAttributes;
        private NumericUpDown numericDecimals;
        private Button buttonBlock, buttonNewLayer, buttonLineConnection, buttonLoad, buttonSave, buttonOk, buttonCancel;
        private Panel panelType, panelAttribute;

        /// <summary>
        /// Names, places, sizes and captions a control, adds it to the parent and returns it with
        /// its own type, so it can be assigned to a typed field.
        /// </summary>
        private T add<T>(Control parent, T control, string name, int x, int y, int width, string text = "") where T : Control
        {
            control.Name = name;
            control.Location = new System.Drawing.Point(x, y);
            control.Width = width;
            control.Text = text;
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Builds the layout in code. Combos are drop-down lists, so only listed items can be
        /// chosen. Handlers are wired after all controls exist. Every control in the attribute
        /// panel gets TextChanged, and checkboxes and radios also get CheckedChanged, so every edit
        /// there runs storeAttribute. Cancel closes the form through its DialogResult without a
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComboBox combo(Control p, string n, int x, int y, int w) => add(p, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, n, x, y, w);
            add(this, new Label(), "labelX", 10, 12, 20, "X"); comboBoxX = combo(this, "comboBoxX", 30, 10, 90); checkBoxX0 = add(this, new CheckBox(), "checkBoxX0", 125, 10, 45, "= 0");
            add(this, new Label(), "labelY", 180, 12, 20, "Y"); comboBoxY = combo(this, "comboBoxY", 200, 10, 90); checkBoxY0 = add(this, new CheckBox(), "checkBoxY0", 295, 10, 45, "= 0");
            add(this, new Label(), "labelZ", 350, 12, 20, "Z"); comboBoxZ = combo(this, "comboBoxZ", 370, 10, 90); checkBoxZ0 = add(this, new CheckBox(), "checkBoxZ0", 465, 10, 45, "= 0");
            panelType = add(this, new Panel { Height = 26 }, "panelType", 10, 40, 200);
            radioButtonPoint = add(panelType, new RadioButton(), "radioButtonPoint", 0, 2, 90, "Points");
            radioButtonBlock = add(panelType, new RadioButton(), "radioButtonBlock", 95, 2, 90, "Blocks");
            textBoxBlockPath = add(this, new TextBox(), "textBoxBlockPath", 220, 42, 290);
            checkBoxGrouping = add(this, new CheckBox(), "checkBoxGrouping", 10, 75, 160, "Group by column");
            comboBoxGroupingColumn = combo(this, "comboBoxGroupingColumn", 175, 73, 100);
            listBoxGroups = add(this, new ListBox { Height = 200 }, "listBoxGroups", 10, 105, 150);
            textBoxBlockName = add(this, new TextBox { ReadOnly = true }, "textBoxBlockName", 170, 105, 180);
            buttonBlock = add(this, new Button(), "buttonBlock", 355, 104, 80, "Block...");
            comboBoxLayer = combo(this, "comboBoxLayer", 170, 135, 180);
            buttonNewLayer = add(this, new Button(), "buttonNewLayer", 355, 134, 80, "New layer");
            listBoxAttributes = add(this, new ListBox { Height = 140 }, "listBoxAttributes", 170, 165, 130);
            panelAttribute = add(this, new Panel { Height = 150 }, "panelAttribute", 305, 165, 210);
            checkBoxDraw = add(panelAttribute, new CheckBox(), "checkBoxDraw", 0, 0, 100, "Draw");
            radioButtonColumn = add(panelAttribute, new RadioButton(), "radioButtonColumn", 0, 25, 70, "Column");
            comboBoxAttributeColumn = combo(panelAttribute, "comboBoxAttributeColumn", 75, 25, 120);
            radioButtonValue = add(panelAttribute, new RadioButton(), "radioButtonValue", 0, 52, 70, "Value");
            textBoxValue = add(panelAttribute, new TextBox(), "textBoxValue", 75, 52, 120);
            add(panelAttribute, new Label(), "labelPrefix", 0, 82, 70, "Präfix/Suffix");
            textBoxPrefix = add(panelAttribute, new TextBox(), "textBoxPrefix", 75, 80, 58);
            textBoxSuffix = add(panelAttribute, new TextBox(), "textBoxSuffix", 137, 80, 58);
            add(panelAttribute, new Label(), "labelDecimals", 0, 110, 70, "Dezimalen");
            numericDecimals = add(panelAttribute, new NumericUpDown { Minimum = -1, Maximum = 10 }, "numericDecimals", 75, 108, 60);
            checkBoxLineConnection = add(this, new CheckBox(), "checkBoxLineConnection", 10, 320, 150, "Line connections");
            buttonLineConnection = add(this, new Button(), "buttonLineConnection", 165, 318, 100, "Settings...");
            buttonLoad = add(this, new Button(), "buttonLoad", 10, 355, 90, "Load...");
            buttonSave = add(this, new Button(), "buttonSave", 105, 355, 90, "Save...");
            buttonOk = add(this, new Button(), "buttonOk", 345, 355, 80, "OK");
            buttonCancel = add(this, new Button { DialogResult = DialogResult.Cancel }, "buttonCancel", 430, 355, 80, "Cancel");

            radioButtonPoint.CheckedChanged += radioButtonType_CheckedChanged;
            radioButtonBlock.CheckedChanged += radioButtonType_CheckedChanged;
            checkBoxGrouping.CheckedChanged += grouping_Changed;
            comboBoxGroupingColumn.SelectedIndexChanged += grouping_Changed;
            listBoxGroups.SelectedIndexChanged += listBoxGroups_SelectedIndexChanged;
            comboBoxLayer.SelectedIndexChanged += comboBoxLayer_SelectedIndexChanged;
            listBoxAttributes.SelectedIndexChanged += listBoxAttributes_SelectedIndexChanged;
            foreach (Control c in panelAttribute.Controls) { c.TextChanged += attribute_Changed; if (c is CheckBox cb) cb.CheckedChanged += attribute_Changed; if (c is RadioButton rb) rb.CheckedChanged += attribute_Changed; }
            comboBoxAttributeColumn.SelectedIndexChanged += attribute_Changed;
            numericDecimals.ValueChanged += attribute_Changed;
            buttonBlock.Click += buttonBlock_Click;
            buttonNewLayer.Click += buttonNewLayer_Click;
            buttonLineConnection.Click += buttonLineConnection_Click;
            buttonLoad.Click += buttonLoad_Click;
            buttonSave.Click += buttonSave_Click;
            buttonOk.Click += buttonOk_Click;

            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(525, 390);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        #endregion
    }
}
