/*
 * Edits the line-connection settings object reached through
 * MaskManager.MaskControl.LineConnectionSettings. These settings hold the point-name and
 * connection columns, the line type, the line object kind, and either one target layer or a layer
 * for each group. One SelectedIndexChanged handler copies the combo box selections straight into
 * those settings. The groups grid runs in virtual mode and reads and writes the settings'
 * GroupsLayers dictionary through CellValueNeeded and CellValuePushed. Columns, layers and groups
 * come from the owning MaskManager form, and a refreshing flag is raised around bulk reloads so
 * handlers ignore the changes those reloads cause.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace _123ASCII
{
    public class LineConnectionDialog : Form
    {
        MaskManager parentForm;
        List<string> groups;
        /// <summary>
        /// Display names for comboBoxLineObject; their order must match the index mapping in
        /// initialize and the LineConnectionObject array in comboBox_SelectedIndexChanged.
        /// </summary>
        List<string> LineObjects = new List<string> { "Line", "2D-Polyline", "3D-Polyline" };

        /// <summary>
        /// Each access goes through the static MaskManager.MaskControl, so every write below
        /// changes that shared settings object rather than a field of this dialog.
        /// </summary>
        private LineConnectionSettings lineSettings { 
            get { return MaskManager.MaskControl.LineConnectionSettings; } 
        }
        
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set while controls are filled in code, so comboBox_SelectedIndexChanged and
        /// CellValueChanged do not write half-loaded state back into the settings.
        /// </summary>
        private bool refreshing = false;

        /// <summary>
        /// Normalises the stored settings before filling controls: unset column indexes (-1) become
        /// 0, and an empty or unknown line type falls back to the first entry of Program.LineTypes.
        /// InitializeComponent must run first because every later step touches designer controls.
        /// </summary>
        public LineConnectionDialog(MaskManager form)
        {
            InitializeComponent();
            
            parentForm = form;
            
            if (lineSettings.PointNameColumnIndex == -1)
                lineSettings.PointNameColumnIndex = 0;

            if (lineSettings.ConnectionPointColumnIndex == -1)
                lineSettings.ConnectionPointColumnIndex = 0;

            if (lineSettings.Linetype == "" || !Program.LineTypes.Contains(lineSettings.Linetype))
                lineSettings.Linetype = Program.LineTypes[0];

            setGermanText();

            initialize();
        }

        /// <summary>
        /// Replaces the English captions from InitializeComponent, so it must run after it.
        /// </summary>
        private void setGermanText()
        {
            this.Text = "Linien Verbindungen";
            labelPointNameColumn.Text = "Punkt-Name";
            labelConnectionDefinitionColumn.Text = "Linien-Verbindungen";
            labelLineType.Text = "Linien-Typ";
            buttonCreateNewLayer.Text = "Layer Hinzufügen";
            buttonApplyLayersGroups.Text = "OK";
            buttonApplySingleLayer.Text = "OK";
            buttonClose.Text = "Abbruch";
        }

        /// <summary>
        /// Fills the combo boxes from the parent's columns and Program.LineTypes and restores their
        /// selections from the settings. It then loads layers and groups and finally switches the
        /// grid to virtual mode.
        /// </summary>
        private void initialize()
        {
            refreshing = true;

            // DoubleBuffered is protected on DataGridView, so it is set through reflection to
            // reduce flicker when the grid redraws.
            typeof(DataGridView).InvokeMember(
                "DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty,
                null,
                dataGridViewLayersGroups,
                new object[] { true });

            comboBoxLineObject.Items.Clear();
            comboBoxLineType.Items.Clear();
            comboBoxPointNameColumn.Items.Clear();
            comboBoxConnectionDefinitionColumn.Items.Clear();
            comboBoxPointNameColumn.Items.AddRange(parentForm.GetColumns().ToArray());
            comboBoxConnectionDefinitionColumn.Items.AddRange(parentForm.GetColumns().ToArray());
            // A stored index past the end of the column list becomes -1, which leaves the combo
            // box without a selection; for example, index 5 with 3 columns gives -1.
            if (comboBoxPointNameColumn.Items.Count <= lineSettings.PointNameColumnIndex)
                lineSettings.PointNameColumnIndex = -1;
            comboBoxPointNameColumn.SelectedIndex = lineSettings.PointNameColumnIndex;
            if (comboBoxConnectionDefinitionColumn.Items.Count <= lineSettings.ConnectionPointColumnIndex)
                lineSettings.ConnectionPointColumnIndex = -1;
            comboBoxConnectionDefinitionColumn.SelectedIndex = lineSettings.ConnectionPointColumnIndex;

            comboBoxLineObject.Items.AddRange(LineObjects.ToArray());
            // Maps the enum to the LineObjects order: LINE gives 0, POLYLINE_2D gives 1, and any
            // other value gives 2.
            comboBoxLineObject.SelectedIndex = lineSettings.ConnectionObject == LineConnectionObject.LINE ? 0 : lineSettings.ConnectionObject == LineConnectionObject.POLYLINE_2D ? 1 : 2;

            comboBoxLineType.Items.AddRange(Program.LineTypes.ToArray());
            // A DropDownList combo box cannot select an item it does not contain, so a stored line
            // type missing from Program.LineTypes is appended first.
            if (!comboBoxLineType.Items.Contains(lineSettings.Linetype))
                comboBoxLineType.Items.Add(lineSettings.Linetype);
            comboBoxLineType.SelectedItem = lineSettings.Linetype;
            
            RefreshLayers();
            RefreshGroups();

            refreshing = false;

            // The grid handlers are attached only after the initial fill, so the RowCount changes
            // made while loading groups do not reach them.
            dataGridViewLayersGroups.DataError += DataGridViewLayersGroups_DataError;
            dataGridViewLayersGroups.VirtualMode = true;
            dataGridViewLayersGroups.CellValueNeeded += DataGridViewLayersGroups_CellValueNeeded;
            dataGridViewLayersGroups.CellValuePushed += DataGridViewLayersGroups_CellValuePushed;
            dataGridViewLayersGroups.CellValueChanged += DataGridViewLayersGroups_CellValueChanged;
            dataGridViewLayersGroups.CurrentCellDirtyStateChanged += DataGridViewLayersGroups_CurrentCellDirtyStateChanged;
        }
        
        /// <summary>
        /// Commits each edit at once, so choosing a layer in the combo cell raises CellValueChanged
        /// and CellValuePushed immediately instead of when the cell loses focus.
        /// </summary>
        private void DataGridViewLayersGroups_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridViewLayersGroups.IsCurrentCellDirty)
                dataGridViewLayersGroups.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Copies the edited value into the Layer column of every selected row, so one choice
        /// assigns a layer to several groups. Each of these writes reaches GroupsLayers through
        /// CellValuePushed.
        /// </summary>
        private void DataGridViewLayersGroups_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (refreshing) return;
            var rows = dataGridViewLayersGroups.SelectedRows;
            string value = (dataGridViewLayersGroups[e.ColumnIndex, e.RowIndex].Value as string);
            foreach (DataGridViewRow row in rows)
                row.Cells[1].Value = value;
        }

        private void DataGridViewLayersGroups_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Only column 1 is editable. The row index maps into the groups list, whose order
            // matches the rows built in RefreshGroups.
            if (e.ColumnIndex == 1)
                lineSettings.GroupsLayers[groups[e.RowIndex]] = e.Value as string;
        }

        private void DataGridViewLayersGroups_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Column 0 shows the group name, and column 1 shows the layer stored for that group in
            // GroupsLayers.
            if (e.ColumnIndex == 0)
                e.Value = groups[e.RowIndex];
            else
                e.Value = lineSettings.GroupsLayers[groups[e.RowIndex]];
        }

        /// <summary>
        /// Handling DataError stops the grid's default error dialog, for example when a stored
        /// layer is not in the Layer column's DataSource; the column, row and cell value are only
        /// written to debug output.
        /// </summary>
        private void DataGridViewLayersGroups_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Debug.WriteLine(e.ColumnIndex.ToString() + " " + e.RowIndex.ToString() + " " + dataGridViewLayersGroups.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString());
        }
        
        /// <summary>
        /// Reloads the layer list into the single-layer combo box and into the grid's Layer column.
        /// The saved layer is reselected if it is still listed; otherwise the first layer is
        /// selected.
        /// </summary>
        public void RefreshLayers() 
        {
            refreshing = true;

            var layers = parentForm.GetLayers();
            comboBoxLayers.Items.Clear();
            comboBoxLayers.Items.AddRange(layers.ToArray());
            if (layers.Contains(lineSettings.Layer))
                comboBoxLayers.SelectedItem = lineSettings.Layer;
            else
                comboBoxLayers.SelectedIndex = 0;

            var colLayers = (DataGridViewComboBoxColumn)dataGridViewLayersGroups.Columns[1];
            colLayers.DataSource = layers.Select(x => x).ToList();

            // Setting RowCount to 0 and back makes the virtual grid drop its rows and query every
            // cell again against the new layer list.
            var rowCount = dataGridViewLayersGroups.RowCount;
            dataGridViewLayersGroups.RowCount = 0;
            dataGridViewLayersGroups.RowCount = rowCount;
            
            refreshing = false;
        }

        /// <summary>
        /// Rebuilds the grid rows and GroupsLayers from the parent's groups, giving every group the
        /// first layer, so earlier per-group choices are discarded. If the parent returns null,
        /// both stay empty and the groups field keeps its previous list.
        /// </summary>
        public void RefreshGroups()
        {
            refreshing = true;

            var layers = parentForm.GetLayers();
            // This local shadows the groups field, which is why the field is written as
            // this.groups below.
            var groups = parentForm.GetAllGroups();

            dataGridViewLayersGroups.RowCount = 0;
            lineSettings.GroupsLayers.Clear();
            if (groups != null)
            {
                this.groups = new List<string>();
                dataGridViewLayersGroups.RowCount = groups.Count;
                foreach (var group in groups)
                {
                    lineSettings.GroupsLayers.Add(group, layers.First());
                    this.groups.Add(group);
                }
            }

            refreshing = false;
        }

        /// <summary>
        /// Applies a given settings object to the controls. Its layers are first added to the
        /// parent; the combo selections, per-group layers and tab are then set. The combo handler
        /// ignores these changes while refreshing is set, but row writes still reach GroupsLayers
        /// through CellValuePushed.
        /// </summary>
        public void LoadData(LineConnectionSettings settings)
        {
            refreshing = true;

            parentForm.AddNewLayers(settings.GroupsLayers.Values.ToList());

            var layers = parentForm.GetLayers().ToArray();
            var groups = parentForm.GetAllGroups();

            comboBoxPointNameColumn.SelectedIndex = settings.PointNameColumnIndex;
            comboBoxConnectionDefinitionColumn.SelectedIndex = settings.ConnectionPointColumnIndex;
            comboBoxLineType.SelectedItem = settings.Linetype;
            comboBoxLayers.SelectedItem = settings.Layer;

            // Groups missing from the given settings keep the layer they already have.
            foreach (DataGridViewRow row in dataGridViewLayersGroups.Rows)
            {
                var group = row.Cells[0].Value as string;
                if (settings.GroupsLayers.ContainsKey(group))
                    row.Cells[1].Value = settings.GroupsLayers[group];
            }

            // Tab 0 is the single-layer page and tab 1 the groups page, in the order they were
            // added. Changing the tab raises Selected, which writes DrawOnSingleLayer into the
            // shared settings.
            if (settings.DrawOnSingleLayer)
                tabControl.SelectedIndex = 0;
            else
                tabControl.SelectedIndex = 1;

            refreshing = false;
        }

        /// <summary>
        /// Sets each row's layer from the given map. Groups not in the map are skipped, as are
        /// layers the parent does not list, so the Layer combo cell only receives values present in
        /// its DataSource.
        /// </summary>
        private void updateGroupsLayers(IDictionary<string, string> groupsLayers)
        {
            var layers = new HashSet<string>(parentForm.GetLayers());
            foreach (DataGridViewRow row in dataGridViewLayersGroups.Rows)
            {
                string group = (string)row.Cells[0].Value;
                if (groupsLayers.ContainsKey(group))
                {
                    string layer = groupsLayers[group];
                    if (layers.Contains(layer))
                        row.Cells[1].Value = layer;
                }
            }
        }
        
        private void label1_Click(object sender, EventArgs e)
        {

        }
        
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void LineConnectionDialog_Load(object sender, EventArgs e)
        {

        }

        private void buttonCreateNewLayer_Click(object sender, EventArgs e)
        {
            // Passes the typed name to the parent; this handler does not reload the dialog's own
            // layer lists.
            parentForm.AddNewLayer(textBoxNewLayerName.Text);
        }
        
        /// <summary>
        /// Shared by all combo boxes: whenever any one changes, every current selection is copied
        /// into the settings. A line object index of -1 leaves ConnectionObject unchanged.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (refreshing) return;
            lineSettings.PointNameColumnIndex = comboBoxPointNameColumn.SelectedIndex;
            lineSettings.ConnectionPointColumnIndex = comboBoxConnectionDefinitionColumn.SelectedIndex;
            lineSettings.Linetype = (string)comboBoxLineType.SelectedItem;
            LineConnectionObject[] lineObjects = new LineConnectionObject[] { LineConnectionObject.LINE, LineConnectionObject.POLYLINE_2D, LineConnectionObject.POLYLINE_3D };
            if (comboBoxLineObject.SelectedIndex > -1)
                lineSettings.ConnectionObject = lineObjects[comboBoxLineObject.SelectedIndex];
            lineSettings.Layer = (string)comboBoxLayers.SelectedItem;
        }

        /// <summary>
        /// Returns false when the point-name column, the connection column, the layer or the line
        /// type has no selection. The line object and the group grid are not checked.
        /// </summary>
        public bool ValidateLineConnectionSettings()
        {
            bool retVal = true;
            if (comboBoxPointNameColumn.SelectedIndex == -1)
                retVal = false;
            if (comboBoxConnectionDefinitionColumn.SelectedIndex == -1)
                retVal = false;
            if (comboBoxLayers.SelectedIndex == -1)
                retVal = false;
            if (comboBoxLineType.SelectedIndex == -1)
                retVal = false;
            return retVal;
        }

        private void buttonApplySingleLayer_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void buttonApplyLayersGroups_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void buttonCreateGroupsLayers_Click(object sender, EventArgs e)
        {

        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Selecting the single-layer page sets DrawOnSingleLayer to true, and any other page
            // sets it to false.
            lineSettings.DrawOnSingleLayer = e.TabPage == tabPageSingleLayer;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Hides the form rather than closing it, so the same instance and its selections can
            // be shown again.
            Visible = false;
        }

        #region Designer

        private System.Windows.Forms.ComboBox comboBoxLayers;
        private System.Windows.Forms.ComboBox comboBoxLineType;
        private System.Windows.Forms.Label labelLineType;
        private System.Windows.Forms.ComboBox comboBoxConnectionDefinitionColumn;
        private System.Windows.Forms.Label labelConnectionDefinitionColumn;
        private System.Windows.Forms.ComboBox comboBoxPointNameColumn;
        private System.Windows.Forms.Label labelPointNameColumn;
        private System.Windows.Forms.DataGridView dataGridViewLayersGroups;
        private System.Windows.Forms.Label labelLineObject;
        private System.Windows.Forms.ComboBox comboBoxLineObject;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageSingleLayer;
        private System.Windows.Forms.TabPage tabPageGroups;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonApplySingleLayer;
        private System.Windows.Forms.TextBox textBoxNewLayerName;
        private System.Windows.Forms.Button buttonCreateNewLayer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonApplyLayersGroups;
        private System.Windows.Forms.Button buttonClose;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with English captions, which the constructor then replaces through
        /// setGermanText.
        /// </summary>
        private void InitializeComponent()
        {
            comboBoxLayers = new System.Windows.Forms.ComboBox();
            comboBoxLineType = new System.Windows.Forms.ComboBox();
            labelLineType = new System.Windows.Forms.Label();
            comboBoxConnectionDefinitionColumn = new System.Windows.Forms.ComboBox();
            labelConnectionDefinitionColumn = new System.Windows.Forms.Label();
            comboBoxPointNameColumn = new System.Windows.Forms.ComboBox();
            labelPointNameColumn = new System.Windows.Forms.Label();
            dataGridViewLayersGroups = new System.Windows.Forms.DataGridView();
            Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            labelLineObject = new System.Windows.Forms.Label();
            comboBoxLineObject = new System.Windows.Forms.ComboBox();
            tabControl = new System.Windows.Forms.TabControl();
            tabPageSingleLayer = new System.Windows.Forms.TabPage();
            buttonApplySingleLayer = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            tabPageGroups = new System.Windows.Forms.TabPage();
            buttonApplyLayersGroups = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            textBoxNewLayerName = new System.Windows.Forms.TextBox();
            buttonCreateNewLayer = new System.Windows.Forms.Button();
            buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)dataGridViewLayersGroups).BeginInit();
            tabControl.SuspendLayout();
            tabPageSingleLayer.SuspendLayout();
            tabPageGroups.SuspendLayout();
            SuspendLayout();
            // 
            // comboBoxLayers
            // 
            comboBoxLayers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLayers.FormattingEnabled = true;
            comboBoxLayers.Location = new System.Drawing.Point(71, 27);
            comboBoxLayers.Name = "comboBoxLayers";
            comboBoxLayers.Size = new System.Drawing.Size(142, 21);
            comboBoxLayers.TabIndex = 15;
            comboBoxLayers.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            // 
            // comboBoxLineType
            // 
            comboBoxLineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLineType.FormattingEnabled = true;
            comboBoxLineType.Location = new System.Drawing.Point(322, 38);
            comboBoxLineType.Name = "comboBoxLineType";
            comboBoxLineType.Size = new System.Drawing.Size(81, 21);
            comboBoxLineType.TabIndex = 7;
            comboBoxLineType.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            // 
            // labelLineType
            // 
            labelLineType.AutoSize = true;
            labelLineType.Location = new System.Drawing.Point(263, 41);
            labelLineType.Name = "labelLineType";
            labelLineType.Size = new System.Drawing.Size(50, 13);
            labelLineType.TabIndex = 5;
            labelLineType.Text = "Line type";
            // 
            // comboBoxConnectionDefinitionColumn
            // 
            comboBoxConnectionDefinitionColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxConnectionDefinitionColumn.FormattingEnabled = true;
            comboBoxConnectionDefinitionColumn.Location = new System.Drawing.Point(150, 64);
            comboBoxConnectionDefinitionColumn.Name = "comboBoxConnectionDefinitionColumn";
            comboBoxConnectionDefinitionColumn.Size = new System.Drawing.Size(81, 21);
            comboBoxConnectionDefinitionColumn.TabIndex = 4;
            comboBoxConnectionDefinitionColumn.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            // 
            // labelConnectionDefinitionColumn
            // 
            labelConnectionDefinitionColumn.AutoSize = true;
            labelConnectionDefinitionColumn.Location = new System.Drawing.Point(23, 67);
            labelConnectionDefinitionColumn.Name = "labelConnectionDefinitionColumn";
            labelConnectionDefinitionColumn.Size = new System.Drawing.Size(106, 13);
            labelConnectionDefinitionColumn.TabIndex = 3;
            labelConnectionDefinitionColumn.Text = "Connection definition";
            // 
            // comboBoxPointNameColumn
            // 
            comboBoxPointNameColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxPointNameColumn.FormattingEnabled = true;
            comboBoxPointNameColumn.Location = new System.Drawing.Point(150, 37);
            comboBoxPointNameColumn.Name = "comboBoxPointNameColumn";
            comboBoxPointNameColumn.Size = new System.Drawing.Size(81, 21);
            comboBoxPointNameColumn.TabIndex = 2;
            comboBoxPointNameColumn.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            // 
            // labelPointNameColumn
            // 
            labelPointNameColumn.AutoSize = true;
            labelPointNameColumn.Location = new System.Drawing.Point(23, 41);
            labelPointNameColumn.Name = "labelPointNameColumn";
            labelPointNameColumn.Size = new System.Drawing.Size(60, 13);
            labelPointNameColumn.TabIndex = 1;
            labelPointNameColumn.Text = "Point name";
            // 
            // dataGridViewLayersGroups
            // 
            dataGridViewLayersGroups.AllowUserToAddRows = false;
            dataGridViewLayersGroups.AllowUserToDeleteRows = false;
            dataGridViewLayersGroups.AllowUserToResizeRows = false;
            dataGridViewLayersGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridViewLayersGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewLayersGroups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column2 });
            dataGridViewLayersGroups.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            dataGridViewLayersGroups.Location = new System.Drawing.Point(7, 16);
            dataGridViewLayersGroups.Name = "dataGridViewLayersGroups";
            dataGridViewLayersGroups.RowHeadersVisible = false;
            dataGridViewLayersGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewLayersGroups.Size = new System.Drawing.Size(405, 148);
            dataGridViewLayersGroups.TabIndex = 3;
            // 
            // Column1
            // 
            Column1.HeaderText = "Group";
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // Column2
            // 
            Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            Column2.HeaderText = "Layer";
            Column2.Name = "Column2";
            // 
            // labelLineObject
            // 
            labelLineObject.AutoSize = true;
            labelLineObject.Location = new System.Drawing.Point(274, -4);
            labelLineObject.Name = "labelLineObject";
            labelLineObject.Size = new System.Drawing.Size(59, 13);
            labelLineObject.TabIndex = 6;
            labelLineObject.Text = "Line object";
            labelLineObject.Visible = false;
            // 
            // comboBoxLineObject
            // 
            comboBoxLineObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxLineObject.FormattingEnabled = true;
            comboBoxLineObject.Location = new System.Drawing.Point(347, -7);
            comboBoxLineObject.Name = "comboBoxLineObject";
            comboBoxLineObject.Size = new System.Drawing.Size(81, 21);
            comboBoxLineObject.TabIndex = 8;
            comboBoxLineObject.Visible = false;
            comboBoxLineObject.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageSingleLayer);
            tabControl.Controls.Add(tabPageGroups);
            tabControl.HotTrack = true;
            tabControl.Location = new System.Drawing.Point(26, 135);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(411, 225);
            tabControl.TabIndex = 20;
            tabControl.Selected += tabControl_Selected;
            // 
            // tabPageSingleLayer
            // 
            tabPageSingleLayer.Controls.Add(buttonApplySingleLayer);
            tabPageSingleLayer.Controls.Add(label1);
            tabPageSingleLayer.Controls.Add(comboBoxLayers);
            tabPageSingleLayer.Location = new System.Drawing.Point(4, 22);
            tabPageSingleLayer.Name = "tabPageSingleLayer";
            tabPageSingleLayer.Padding = new System.Windows.Forms.Padding(3);
            tabPageSingleLayer.Size = new System.Drawing.Size(403, 199);
            tabPageSingleLayer.TabIndex = 0;
            tabPageSingleLayer.Text = "Single layer";
            tabPageSingleLayer.UseVisualStyleBackColor = true;
            // 
            // buttonApplySingleLayer
            // 
            buttonApplySingleLayer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonApplySingleLayer.Location = new System.Drawing.Point(322, 170);
            buttonApplySingleLayer.Name = "buttonApplySingleLayer";
            buttonApplySingleLayer.Size = new System.Drawing.Size(75, 23);
            buttonApplySingleLayer.TabIndex = 20;
            buttonApplySingleLayer.Text = "Apply";
            buttonApplySingleLayer.UseVisualStyleBackColor = true;
            buttonApplySingleLayer.Click += buttonApplySingleLayer_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(20, 30);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(33, 13);
            label1.TabIndex = 15;
            label1.Text = "Layer";
            // 
            // tabPageGroups
            // 
            tabPageGroups.Controls.Add(buttonApplyLayersGroups);
            tabPageGroups.Controls.Add(dataGridViewLayersGroups);
            tabPageGroups.Location = new System.Drawing.Point(4, 22);
            tabPageGroups.Name = "tabPageGroups";
            tabPageGroups.Padding = new System.Windows.Forms.Padding(3);
            tabPageGroups.Size = new System.Drawing.Size(420, 199);
            tabPageGroups.TabIndex = 1;
            tabPageGroups.Text = "Layers groups";
            tabPageGroups.UseVisualStyleBackColor = true;
            // 
            // buttonApplyLayersGroups
            // 
            buttonApplyLayersGroups.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonApplyLayersGroups.Location = new System.Drawing.Point(339, 170);
            buttonApplyLayersGroups.Name = "buttonApplyLayersGroups";
            buttonApplyLayersGroups.Size = new System.Drawing.Size(75, 23);
            buttonApplyLayersGroups.TabIndex = 21;
            buttonApplyLayersGroups.Text = "Apply";
            buttonApplyLayersGroups.UseVisualStyleBackColor = true;
            buttonApplyLayersGroups.Click += buttonApplyLayersGroups_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(28, 110);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(83, 13);
            label2.TabIndex = 21;
            label2.Text = "New layer name";
            // 
            // textBoxNewLayerName
            // 
            textBoxNewLayerName.Location = new System.Drawing.Point(150, 107);
            textBoxNewLayerName.Name = "textBoxNewLayerName";
            textBoxNewLayerName.Size = new System.Drawing.Size(152, 20);
            textBoxNewLayerName.TabIndex = 18;
            textBoxNewLayerName.Text = "123_Linienverbindungen";
            // 
            // buttonCreateNewLayer
            // 
            buttonCreateNewLayer.Location = new System.Drawing.Point(322, 106);
            buttonCreateNewLayer.Name = "buttonCreateNewLayer";
            buttonCreateNewLayer.Size = new System.Drawing.Size(81, 23);
            buttonCreateNewLayer.TabIndex = 19;
            buttonCreateNewLayer.Text = "Create layer";
            buttonCreateNewLayer.UseVisualStyleBackColor = true;
            buttonCreateNewLayer.Click += buttonCreateNewLayer_Click;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonClose.Location = new System.Drawing.Point(362, 383);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(75, 23);
            buttonClose.TabIndex = 21;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += buttonClose_Click;
            // 
            // LineConnectionDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            ClientSize = new System.Drawing.Size(449, 418);
            ControlBox = false;
            Controls.Add(label2);
            Controls.Add(buttonClose);
            Controls.Add(tabControl);
            Controls.Add(textBoxNewLayerName);
            Controls.Add(buttonCreateNewLayer);
            Controls.Add(comboBoxLineObject);
            Controls.Add(labelPointNameColumn);
            Controls.Add(comboBoxPointNameColumn);
            Controls.Add(comboBoxLineType);
            Controls.Add(labelConnectionDefinitionColumn);
            Controls.Add(comboBoxConnectionDefinitionColumn);
            Controls.Add(labelLineObject);
            Controls.Add(labelLineType);
            Cursor = System.Windows.Forms.Cursors.Arrow;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(447, 216);
            Name = "LineConnectionDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Line Connection";
            TopMost = true;
            Load += LineConnectionDialog_Load;
            ((System.ComponentModel.ISupportInitialize)dataGridViewLayersGroups).EndInit();
            tabControl.ResumeLayout(false);
            tabPageSingleLayer.ResumeLayout(false);
            tabPageSingleLayer.PerformLayout();
            tabPageGroups.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
