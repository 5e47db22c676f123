namespace Inventory.View.DocumentsForms.AddDocuments
{
    partial class AddDocumentsView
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
            listBox = new ListBox();
            buttonCancel = new Button();
            buttonOk = new Button();
            checkBoxShared = new CheckBox();
            checkBoxDate = new CheckBox();
            dateTimePicker = new DateTimePicker();
            buttonAddFiles = new Button();
            comboBoxProjectName = new ComboBox();
            label1 = new Label();
            SuspendLayout();
            // 
            // listBox
            // 
            listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listBox.FormattingEnabled = true;
            listBox.Location = new Point(12, 12);
            listBox.Name = "listBox";
            listBox.Size = new Size(355, 199);
            listBox.TabIndex = 0;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(292, 334);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(211, 334);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 2;
            buttonOk.Text = "Ok";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // checkBoxShared
            // 
            checkBoxShared.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxShared.AutoSize = true;
            checkBoxShared.Location = new Point(26, 237);
            checkBoxShared.Name = "checkBoxShared";
            checkBoxShared.Size = new Size(60, 17);
            checkBoxShared.TabIndex = 3;
            checkBoxShared.Text = "Shared";
            checkBoxShared.UseVisualStyleBackColor = true;
            // 
            // checkBoxDate
            // 
            checkBoxDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxDate.AutoSize = true;
            checkBoxDate.Location = new Point(26, 260);
            checkBoxDate.Name = "checkBoxDate";
            checkBoxDate.Size = new Size(49, 17);
            checkBoxDate.TabIndex = 4;
            checkBoxDate.Text = "Date";
            checkBoxDate.UseVisualStyleBackColor = true;
            // 
            // dateTimePicker
            // 
            dateTimePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            dateTimePicker.CustomFormat = "dd.MM.yyy";
            dateTimePicker.Format = DateTimePickerFormat.Custom;
            dateTimePicker.Location = new Point(92, 257);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new Size(91, 20);
            dateTimePicker.TabIndex = 5;
            // 
            // buttonAddFiles
            // 
            buttonAddFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAddFiles.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonAddFiles.Location = new Point(336, 214);
            buttonAddFiles.Name = "buttonAddFiles";
            buttonAddFiles.Size = new Size(31, 28);
            buttonAddFiles.TabIndex = 6;
            buttonAddFiles.Text = "+";
            buttonAddFiles.UseVisualStyleBackColor = true;
            // 
            // comboBoxProjectName
            // 
            comboBoxProjectName.AutoCompleteMode = AutoCompleteMode.Suggest;
            comboBoxProjectName.FormattingEnabled = true;
            comboBoxProjectName.Location = new Point(69, 286);
            comboBoxProjectName.Name = "comboBoxProjectName";
            comboBoxProjectName.Size = new Size(121, 21);
            comboBoxProjectName.TabIndex = 7;
            comboBoxProjectName.Text = "prc";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(23, 289);
            label1.Name = "label1";
            label1.Size = new Size(40, 13);
            label1.TabIndex = 8;
            label1.Text = "Project";
            // 
            // AddDocumentsView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(379, 369);
            Controls.Add(label1);
            Controls.Add(comboBoxProjectName);
            Controls.Add(buttonAddFiles);
            Controls.Add(dateTimePicker);
            Controls.Add(checkBoxDate);
            Controls.Add(checkBoxShared);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Controls.Add(listBox);
            MinimumSize = new Size(395, 353);
            Name = "AddDocumentsView";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Add documents";
            ResumeLayout(false);
            PerformLayout();
        }

        private ListBox listBox;
        private Button buttonCancel;
        private Button buttonOk;
        private CheckBox checkBoxShared;
        private CheckBox checkBoxDate;
        private DateTimePicker dateTimePicker;
        private Button buttonAddFiles;
        private ComboBox comboBoxProjectName;
        private Label label1;
    }
}
