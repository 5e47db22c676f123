using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.TreeSegmentDisplay
{
    /// <summary>
    /// The positions as an indented table (groups and their positions in tree order) and the button
    /// that takes the current position's quantity from objects selected in the drawing.
    /// </summary>
    public class TreeSegmentDisplayView : UserControl
    {
        public DataGridView Grid { get; } = new DataGridView { Name = "dataGridViewSegments", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        public Button SelectObjects { get; } = new Button { Name = "buttonSelectObjects", Text = "Menge aus Zeichnung wählen", Dock = DockStyle.Bottom, Enabled = false };

        public TreeSegmentDisplayView()
        {
            foreach (var (name, header) in new[] { ("Position", "Position"), ("Title", "Titel"), ("Quantity", "Menge"), ("Unit", "Einheit"), ("UnitPrice", "Einheitspreis"), ("Total", "Gesamt"), ("Cad", "CAD") })
                Grid.Columns.Add(name, header);
            Controls.Add(Grid);
            Controls.Add(SelectObjects);
        }
    }
}
