namespace Inventory
{
    /// <summary>
    /// Tool window of the "Filter..." button: one value per column name. It is shown and hidden by
    /// the main form; closing it only hides it.
    /// </summary>
    public class Filter : Form
    {
        private readonly DataGridView dataGridView = new DataGridView();

        public Filter(FormMain owner)
        {
            Owner = owner;
            Text = "Filter";
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new Size(300, 200);
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.RowHeadersVisible = false;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Column", ReadOnly = true });
            dataGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value" });
            Controls.Add(dataGridView);
            FormClosing += (_, e) =>
            {
                if (e.CloseReason != CloseReason.UserClosing) return;
                e.Cancel = true;
                Hide();
            };
        }

        public void SetColumns(List<string> columns)
        {
            dataGridView.Rows.Clear();
            foreach (var c in columns)
                dataGridView.Rows.Add(c, "");
        }
    }
}
