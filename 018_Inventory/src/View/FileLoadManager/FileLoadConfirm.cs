using Isybau2015.IsybauStructure;

namespace Inventory.View.FileLoadManager;

/// <summary>
/// Asks, for one file, which of its data groups (master data, condition data) are loaded.
/// </summary>
public class FileLoadConfirm : Form
{
    private readonly CheckBox checkBoxStamm = new() { Text = "Stammdaten", AutoSize = true, Location = new Point(12, 36) };
    private readonly CheckBox checkBoxZustand = new() { Text = "Zustandsdaten", AutoSize = true, Location = new Point(12, 60) };

    private FileLoadConfirm(string file, IsybauFileDataGroups groups)
    {
        Text = "Load file";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(420, 124);
        checkBoxStamm.Enabled = groups.StammDataExists;
        checkBoxStamm.Checked = groups.StammDataExists;
        checkBoxZustand.Enabled = groups.ZusDataExists;
        checkBoxZustand.Checked = groups.ZusDataExists;
        var ok = new Button { Text = "Load", Bounds = new Rectangle(252, 90, 75, 23), DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Skip", Bounds = new Rectangle(333, 90, 75, 23), DialogResult = DialogResult.Cancel };
        Controls.AddRange(new Control[] { new Label { Text = Path.GetFileName(file), AutoSize = true, Location = new Point(12, 12) }, checkBoxStamm, checkBoxZustand, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    /// <summary>
    /// False when the user skips the file or chooses no group; otherwise the choice is written
    /// to groups.
    /// </summary>
    public static bool LoadFile(string file, IsybauFileDataGroups groups)
    {
        using var form = new FileLoadConfirm(file, groups);
        if (form.ShowDialog() != DialogResult.OK) return false;
        groups.LoadStammData = form.checkBoxStamm.Checked;
        groups.LoadZusData = form.checkBoxZustand.Checked;
        return groups.LoadStammData || groups.LoadZusData;
    }
}
