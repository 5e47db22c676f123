namespace Inventory.View.FileLoadManager;

/// <summary>
/// File manager: recently used files on the left, the loaded files on the right.
/// </summary>
public class FileLoadView : Form, IFileLoadView
{
    public event Action LoadNewFile;
    public event Action LoadSelectedFile;

    public ListBox ListBoxFiles { get; } = new() { Bounds = new Rectangle(12, 12, 360, 380), SelectionMode = SelectionMode.MultiExtended, HorizontalScrollbar = true };
    public DataGridView DGVFileData { get; } = new() { Bounds = new Rectangle(384, 12, 400, 380), AllowUserToAddRows = false, ReadOnly = true, RowHeadersVisible = false };

    public FileLoadView()
    {
        Text = "File Manager";
        ClientSize = new Size(796, 436);
        StartPosition = FormStartPosition.CenterParent;
        DGVFileData.Columns.Add("FileName", "File");
        DGVFileData.Columns.Add("FullFileName", "Path");
        var add = new Button { Text = "Add file...", Bounds = new Rectangle(12, 402, 90, 23) };
        var load = new Button { Text = "Load selected", Bounds = new Rectangle(108, 402, 90, 23) };
        var close = new Button { Text = "Close", Bounds = new Rectangle(709, 402, 75, 23), DialogResult = DialogResult.Cancel };
        add.Click += (_, __) => LoadNewFile?.Invoke();
        load.Click += (_, __) => LoadSelectedFile?.Invoke();
        Controls.AddRange(new Control[] { ListBoxFiles, DGVFileData, add, load, close });
        CancelButton = close;
    }
}
