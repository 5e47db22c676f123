/*
 * A form implementing IShaftStatusView that turns its three buttons into the NextElements, Cancel
 * and SelectPhoto events and exposes the entry controls through simple properties. It holds no
 * logic; the controller subscribes to the events and reads or writes the properties. Name, Type,
 * Subtype and Remaining are write-only display setters. Date and ErrorProviderDate hand out the
 * controls themselves, so the caller reads the value and sets errors directly. The layout is built
 * in InitializeComponent.
 */
#nullable enable

using System.ComponentModel;
using System.Windows.Forms;

namespace Inventory.View.ShaftInspectionStatus
{
    public class ShaftStatusView : System.Windows.Forms.Form, IShaftStatusView
    {
        public ShaftStatusView()
        {
            InitializeComponent();
            // The handlers are wired after InitializeComponent because the buttons exist only from
            // then on.
            buttonNext.Click += (_, _) => OnNextElements();
            buttonCancel.Click += (_, _) => OnCancel();
            buttonSelectPhoto.Click += (_, _) => OnSelectPhoto();
        }

        public event System.Action? NextElements;
        public event System.Action? Cancel;
        public event System.Action? SelectPhoto;

        private void OnNextElements()
        {
            // With no subscriber, a click does nothing.
            if (NextElements != null) NextElements!();
        }

        private void OnCancel()
        {
            if (Cancel != null) Cancel!();
        }

        private void OnSelectPhoto()
        {
            if (SelectPhoto != null) SelectPhoto!();
        }

        /// <summary>
        /// Hides the inherited Control.Name, so assignments through this type, including the Name
        /// line in InitializeComponent, set the name text box.
        /// </summary>
        public string Name { set { textBoxName.Text = value; } }
        public string Type { set { labelType.Text = value; } }
        public string Subtype { set { labelSubtype.Text = value; } }
        /// <summary>
        /// Returns the control itself, which the controller uses for the value, as the error anchor
        /// and as the Invoke target.
        /// </summary>
        public DateTimePicker Date { get { return dateTimePicker; } }
        public string Comment { get { return textBoxComment.Text; } set { textBoxComment.Text = value; } }
        public string Remaining { set { labelRemaining.Text = value; } }
        /// <summary>
        /// Read by the controller to decide whether the comment is kept for the next object.
        /// </summary>
        public bool SaveComment { get { return checkBoxSaveComment.Checked; } }
        public string PhotoFileName { get { return textBoxPhotoFileName.Text; } set { textBoxPhotoFileName.Text = value; } }
        public ErrorProvider ErrorProviderDate { get { return errorProvider; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Designer eingreifen
        //Von Designer aus (nur manuell)
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            textBoxName = new TextBox();
            labelType = new Label();
            labelSubtype = new Label();
            dateTimePicker = new DateTimePicker();
            label6 = new Label();
            label7 = new Label();
            textBoxComment = new TextBox();
            checkBoxSaveComment = new CheckBox();
            groupBox1 = new GroupBox();
            buttonSelectPhoto = new Button();
            textBoxPhotoFileName = new TextBox();
            label4 = new Label();
            label8 = new Label();
            labelRemaining = new Label();
            buttonCancel = new Button();
            buttonNext = new Button();
            errorProvider = new ErrorProvider(components);
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(36, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 13);
            label1.TabIndex = 0;
            label1.Text = "Name:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(46, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(28, 13);
            label2.TabIndex = 1;
            label2.Text = "Typ:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(176, 40);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(49, 13);
            label3.TabIndex = 2;
            label3.Text = "Subtype:";
            // 
            // textBoxName
            // 
            textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxName.Location = new System.Drawing.Point(80, 17);
            textBoxName.Name = "textBoxName";
            textBoxName.ReadOnly = true;
            textBoxName.Size = new System.Drawing.Size(96, 20);
            textBoxName.TabIndex = 3;
            textBoxName.Text = "202MFSH108";
            // 
            // labelType
            // 
            labelType.AutoSize = true;
            labelType.Location = new System.Drawing.Point(83, 40);
            labelType.Name = "labelType";
            labelType.Size = new System.Drawing.Size(39, 13);
            labelType.TabIndex = 4;
            labelType.Text = "<type>";
            // 
            // labelSubtype
            // 
            labelSubtype.AutoSize = true;
            labelSubtype.Location = new System.Drawing.Point(231, 40);
            labelSubtype.Name = "labelSubtype";
            labelSubtype.Size = new System.Drawing.Size(56, 13);
            labelSubtype.TabIndex = 5;
            labelSubtype.Text = "<subtype>";
            // 
            // dateTimePicker
            // 
            dateTimePicker.CustomFormat = "yyyy-MM-dd";
            dateTimePicker.Format = DateTimePickerFormat.Custom;
            dateTimePicker.Location = new System.Drawing.Point(80, 67);
            dateTimePicker.Name = "dateTimePicker";
            dateTimePicker.Size = new System.Drawing.Size(96, 20);
            dateTimePicker.TabIndex = 6;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(43, 70);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(33, 13);
            label6.TabIndex = 7;
            label6.Text = "Date:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(11, 132);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(63, 13);
            label7.TabIndex = 8;
            label7.Text = "Kommentar:";
            // 
            // textBoxComment
            // 
            textBoxComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxComment.Location = new System.Drawing.Point(80, 132);
            textBoxComment.Multiline = true;
            textBoxComment.Name = "textBoxComment";
            textBoxComment.Size = new System.Drawing.Size(248, 47);
            textBoxComment.TabIndex = 9;
            // 
            // checkBoxSaveComment
            // 
            checkBoxSaveComment.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxSaveComment.AutoSize = true;
            checkBoxSaveComment.Location = new System.Drawing.Point(80, 189);
            checkBoxSaveComment.Name = "checkBoxSaveComment";
            checkBoxSaveComment.Size = new System.Drawing.Size(107, 17);
            checkBoxSaveComment.TabIndex = 10;
            checkBoxSaveComment.Text = "Save Kommentar";
            checkBoxSaveComment.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(buttonSelectPhoto);
            groupBox1.Controls.Add(textBoxPhotoFileName);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(textBoxComment);
            groupBox1.Controls.Add(checkBoxSaveComment);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(textBoxName);
            groupBox1.Controls.Add(dateTimePicker);
            groupBox1.Controls.Add(labelType);
            groupBox1.Controls.Add(labelSubtype);
            groupBox1.Location = new System.Drawing.Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(364, 213);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Knoten KZustand";
            // 
            // buttonSelectPhoto
            // 
            buttonSelectPhoto.Location = new System.Drawing.Point(297, 91);
            buttonSelectPhoto.Name = "buttonSelectPhoto";
            buttonSelectPhoto.Size = new System.Drawing.Size(31, 23);
            buttonSelectPhoto.TabIndex = 13;
            buttonSelectPhoto.Text = "...";
            buttonSelectPhoto.UseVisualStyleBackColor = true;
            // 
            // textBoxPhotoFileName
            // 
            textBoxPhotoFileName.Location = new System.Drawing.Point(80, 93);
            textBoxPhotoFileName.Name = "textBoxPhotoFileName";
            textBoxPhotoFileName.Size = new System.Drawing.Size(211, 20);
            textBoxPhotoFileName.TabIndex = 12;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(20, 96);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(54, 13);
            label4.TabIndex = 11;
            label4.Text = "Photo file:";
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(13, 237);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(41, 13);
            label8.TabIndex = 12;
            label8.Text = "Objekt:";
            // 
            // labelRemaining
            // 
            labelRemaining.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelRemaining.AutoSize = true;
            labelRemaining.Location = new System.Drawing.Point(55, 237);
            labelRemaining.Name = "labelRemaining";
            labelRemaining.Size = new System.Drawing.Size(34, 13);
            labelRemaining.TabIndex = 13;
            labelRemaining.Text = "<x/y>";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new System.Drawing.Point(309, 232);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(67, 23);
            buttonCancel.TabIndex = 14;
            buttonCancel.Text = "Abbruch";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonNext
            // 
            buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonNext.Location = new System.Drawing.Point(228, 232);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(75, 23);
            buttonNext.TabIndex = 15;
            buttonNext.Text = "Next";
            buttonNext.UseVisualStyleBackColor = true;
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            // 
            // ShaftStatusView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(390, 262);
            Controls.Add(buttonNext);
            Controls.Add(buttonCancel);
            Controls.Add(labelRemaining);
            Controls.Add(label8);
            Controls.Add(groupBox1);
            Name = "ShaftStatusView";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ShaftStatusView";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        //component Bereich
        private System.ComponentModel.IContainer? components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelSubtype;
        private System.Windows.Forms.DateTimePicker dateTimePicker;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.CheckBox checkBoxSaveComment;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelRemaining;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonSelectPhoto;
        private System.Windows.Forms.TextBox textBoxPhotoFileName;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Created inside the components container, so disposing components in Dispose also
        /// disposes it.
        /// </summary>
        private ErrorProvider errorProvider;
        #endregion
    }
}
