namespace Inventory.View.DocumentsForms
{
    partial class DocumentsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            dataGridView = new DataGridView();
            Column1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            label1 = new Label();
            textBoxDocumentsPath = new TextBox();
            buttonChangeDirectory = new Button();
            buttonAdd = new Button();
            buttonRemove = new Button();
            buttonOk = new Button();
            labelObjectData = new Label();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2, Column3, Column4 });
            dataGridView.Location = new Point(30, 83);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView.Size = new Size(880, 228);
            dataGridView.TabIndex = 0;
            // 
            // Column1
            // 
            Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column1.FillWeight = 20F;
            Column1.HeaderText = "Name";
            Column1.Name = "Column1";
            Column1.Resizable = DataGridViewTriState.True;
            Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            Column2.HeaderText = "Date";
            Column2.Name = "Column2";
            Column2.Resizable = DataGridViewTriState.True;
            Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column2.Width = 80;
            // 
            // Column3
            // 
            Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column3.HeaderText = "Relative path";
            Column3.Name = "Column3";
            Column3.Resizable = DataGridViewTriState.True;
            Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column4
            // 
            Column4.HeaderText = "Shared";
            Column4.Name = "Column4";
            Column4.Resizable = DataGridViewTriState.True;
            Column4.SortMode = DataGridViewColumnSortMode.NotSortable;
            Column4.Width = 60;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(27, 21);
            label1.Name = "label1";
            label1.Size = new Size(85, 13);
            label1.TabIndex = 1;
            label1.Text = "Documents path";
            // 
            // textBoxDocumentsPath
            // 
            textBoxDocumentsPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxDocumentsPath.Location = new Point(118, 18);
            textBoxDocumentsPath.Name = "textBoxDocumentsPath";
            textBoxDocumentsPath.ReadOnly = true;
            textBoxDocumentsPath.Size = new Size(724, 20);
            textBoxDocumentsPath.TabIndex = 2;
            // 
            // buttonChangeDirectory
            // 
            buttonChangeDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonChangeDirectory.Location = new Point(848, 16);
            buttonChangeDirectory.Name = "buttonChangeDirectory";
            buttonChangeDirectory.Size = new Size(62, 23);
            buttonChangeDirectory.TabIndex = 3;
            buttonChangeDirectory.Text = "Change";
            buttonChangeDirectory.UseVisualStyleBackColor = true;
            // 
            // buttonAdd
            // 
            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonAdd.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonAdd.Location = new Point(30, 317);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new Size(32, 28);
            buttonAdd.TabIndex = 4;
            buttonAdd.Text = "+";
            buttonAdd.UseVisualStyleBackColor = true;
            // 
            // buttonRemove
            // 
            buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonRemove.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonRemove.Location = new Point(78, 317);
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Size = new Size(32, 28);
            buttonRemove.TabIndex = 5;
            buttonRemove.Text = "-";
            buttonRemove.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(835, 360);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 6;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // labelObjectData
            // 
            labelObjectData.AutoSize = true;
            labelObjectData.Location = new Point(33, 49);
            labelObjectData.Name = "labelObjectData";
            labelObjectData.Size = new Size(35, 13);
            labelObjectData.TabIndex = 7;
            labelObjectData.Text = "label2";
            // 
            // DocumentsView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(939, 395);
            Controls.Add(labelObjectData);
            Controls.Add(buttonOk);
            Controls.Add(buttonRemove);
            Controls.Add(buttonAdd);
            Controls.Add(buttonChangeDirectory);
            Controls.Add(textBoxDocumentsPath);
            Controls.Add(label1);
            Controls.Add(dataGridView);
            Name = "DocumentsView";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Documents";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private DataGridView dataGridView;
        private Label label1;
        private TextBox textBoxDocumentsPath;
        private Button buttonChangeDirectory;
        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonOk;
        private Label labelObjectData;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
    }
}
