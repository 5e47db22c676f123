/*
 * Writes messages to the status strip's label named toolStripStatusLabel, which the constructor
 * finds once. ShowIsybauColumnDescription looks up a grid column's description by the column's
 * name and shows it there.
 */
using System.Windows.Forms;

namespace Inventory.View
{
    public class MainFormStatusText
    {
        StatusStrip strip { get; set; }
        ToolStripLabel label { get; set; }
        string LastMessage { get; set; }
        public MainFormStatusText(StatusStrip strip)
        {
            this.strip = strip;
            foreach (var item in strip.Items)
            {
                // The strip must contain this label, since DisplayMessage and HideMessage use it
                // unconditionally. Only the first match is taken.
                if (item is ToolStripLabel l && l.Name == "toolStripStatusLabel")
                {
                    label = l;
                    label.Text = "";
                    break;
                }
            }
        }

        public void DisplayMessage(string msg)
        {
            LastMessage = msg;
            label.Text = msg;
        }
        public void HideMessage() { label.Text = ""; }      

        public void ShowIsybauColumnDescription(DataGridView dgv, int columnIndex)
        {
            // Out-of-range indexes, such as -1 for the row header, show nothing and leave the
            // current text.
            if (columnIndex < 0 || dgv.Columns.Count <= columnIndex)
                return;

            string col = dgv.Columns[columnIndex].Name;
            string description = IsybauColumns.GetColumnDescription(col);
            DisplayMessage(description);
        }
    }
}
