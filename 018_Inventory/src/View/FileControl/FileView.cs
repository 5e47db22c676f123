/*
 * A user control that lists files in a read-only, full-row-select grid with a "File path" and a
 * "Loaded" column, and turns its button clicks into parameterless events for whatever listens
 * through IFileView. It holds no file logic: a listener reads or fills the grid through DGVFiles
 * and reads or sets the autosave checkbox through AutosaveLoaded.
 */
namespace Inventory.View.FileControl;

internal class FileView : UserControl, IFileView
{
    public FileView()
    {
        InitializeComponent();

        // The handlers are attached after InitializeComponent, because the buttons and the grid do
        // not exist before it runs.
        buttonAdd.Click += (_, _) => OnAddNewFilesEvent();
        buttonLoadSelected.Click += (_, _) => LoadSelectedFilesEvent?.Invoke();
        buttonLoadOwners.Click += (_, _) => OnLoadOwnersFile();
        dataGridViewFiles.SelectionChanged += DataGridViewFiles_SelectionChanged;
    }

    private void DataGridViewFiles_SelectionChanged(object? sender, EventArgs e)
    {
        // Load selected is enabled only while at least one cell is selected; with full-row
        // selection, any selected row counts.
        buttonLoadSelected.Enabled = dataGridViewFiles.SelectedCells.Count > 0;
    }

    public DataGridView DGVFiles => dataGridViewFiles;

    public event Action? AddNewFilesEvent;
    private void OnAddNewFilesEvent() => AddNewFilesEvent?.Invoke();

    public event Action? LoadSelectedFilesEvent;
    private void OnLoadSelectedFilesEvent() => LoadSelectedFilesEvent?.Invoke();

    public event Action? LoadOwnersFileEvent;
    private void OnLoadOwnersFile() => LoadOwnersFileEvent?.Invoke();

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.Windows.Forms.DataGridView dataGridViewFiles;
    private System.Windows.Forms.Button buttonLoadSelected;
    private System.Windows.Forms.Button buttonAdd;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
    private DataGridViewTextBoxColumn Column1;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private Button buttonLoadOwners;
    private CheckBox checkBoxAutosaveLoaded;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
        dataGridViewFiles = new DataGridView();
        buttonLoadSelected = new Button();
        buttonAdd = new Button();
        buttonLoadOwners = new Button();
        checkBoxAutosaveLoaded = new CheckBox();
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
        Column1 = new DataGridViewTextBoxColumn();
        Column2 = new DataGridViewTextBoxColumn();
        dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
        ((System.ComponentModel.ISupportInitialize)dataGridViewFiles).BeginInit();
        SuspendLayout();
        // 
        // dataGridViewFiles
        // 
        dataGridViewFiles.AllowUserToAddRows = false;
        dataGridViewFiles.AllowUserToDeleteRows = false;
        dataGridViewFiles.AllowUserToOrderColumns = true;
        dataGridViewFiles.AllowUserToResizeColumns = false;
        dataGridViewFiles.AllowUserToResizeRows = false;
        dataGridViewFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dataGridViewFiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        dataGridViewFiles.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2 });
        dataGridViewFiles.Location = new Point(3, 3);
        dataGridViewFiles.Name = "dataGridViewFiles";
        dataGridViewFiles.ReadOnly = true;
        dataGridViewFiles.RowHeadersVisible = false;
        dataGridViewFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridViewFiles.ShowCellToolTips = false;
        dataGridViewFiles.Size = new Size(536, 307);
        dataGridViewFiles.TabIndex = 0;
        // 
        // buttonLoadSelected
        // 
        buttonLoadSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonLoadSelected.Location = new Point(438, 316);
        buttonLoadSelected.Name = "buttonLoadSelected";
        buttonLoadSelected.Size = new Size(101, 23);
        buttonLoadSelected.TabIndex = 1;
        buttonLoadSelected.Text = "Load selected";
        buttonLoadSelected.UseVisualStyleBackColor = true;
        // 
        // buttonAdd
        // 
        buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        buttonAdd.Location = new Point(545, 24);
        buttonAdd.Name = "buttonAdd";
        buttonAdd.Size = new Size(67, 23);
        buttonAdd.TabIndex = 2;
        buttonAdd.Text = "Add";
        buttonAdd.UseVisualStyleBackColor = true;
        // 
        // buttonLoadOwners
        // 
        buttonLoadOwners.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonLoadOwners.Location = new Point(438, 383);
        buttonLoadOwners.Name = "buttonLoadOwners";
        buttonLoadOwners.Size = new Size(101, 23);
        buttonLoadOwners.TabIndex = 3;
        buttonLoadOwners.Text = "Load owners";
        buttonLoadOwners.UseVisualStyleBackColor = true;
        // 
        // checkBoxAutosaveLoaded
        // 
        checkBoxAutosaveLoaded.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        checkBoxAutosaveLoaded.AutoSize = true;
        checkBoxAutosaveLoaded.Enabled = false;
        checkBoxAutosaveLoaded.Location = new Point(3, 322);
        checkBoxAutosaveLoaded.Name = "checkBoxAutosaveLoaded";
        checkBoxAutosaveLoaded.Size = new Size(106, 17);
        checkBoxAutosaveLoaded.TabIndex = 4;
        checkBoxAutosaveLoaded.Text = "Autosave loaded";
        checkBoxAutosaveLoaded.UseVisualStyleBackColor = true;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dataGridViewTextBoxColumn1.HeaderText = "File path";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn2
        // 
        dataGridViewTextBoxColumn2.HeaderText = "Loaded";
        dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        dataGridViewTextBoxColumn2.ReadOnly = true;
        dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.False;
        dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
        dataGridViewTextBoxColumn2.Width = 60;
        // 
        // Column1
        // 
        Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Column1.HeaderText = "File path";
        Column1.Name = "Column1";
        Column1.ReadOnly = true;
        // 
        // Column2
        // 
        Column2.HeaderText = "Loaded";
        Column2.Name = "Column2";
        Column2.ReadOnly = true;
        Column2.Resizable = DataGridViewTriState.False;
        Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
        Column2.Width = 60;
        // 
        // dataGridViewCheckBoxColumn1
        // 
        dataGridViewCheckBoxColumn1.HeaderText = "Loaded";
        dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
        dataGridViewCheckBoxColumn1.Resizable = DataGridViewTriState.False;
        dataGridViewCheckBoxColumn1.Width = 60;
        // 
        // FileView
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(checkBoxAutosaveLoaded);
        Controls.Add(buttonLoadOwners);
        Controls.Add(buttonAdd);
        Controls.Add(buttonLoadSelected);
        Controls.Add(dataGridViewFiles);
        Name = "FileView";
        Size = new Size(621, 409);
        ((System.ComponentModel.ISupportInitialize)dataGridViewFiles).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Passes straight through to the checkbox; the designer creates it disabled, so only code can
    /// change its value.
    /// </summary>
    public bool AutosaveLoaded
    {
        get => checkBoxAutosaveLoaded.Checked;
        set => checkBoxAutosaveLoaded.Checked = value;
    }
}
