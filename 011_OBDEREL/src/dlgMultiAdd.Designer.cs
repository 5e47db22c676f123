using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace OBDEREL
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class dlgMultiAdd : System.Windows.Forms.Form
    {

        // Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Wird vom Windows Form-Designer benötigt.
        private System.ComponentModel.IContainer components;

        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            LabelName = new System.Windows.Forms.Label();
            TextBoxName = new System.Windows.Forms.TextBox();
            TextBoxLevelline = new System.Windows.Forms.TextBox();
            LabelLevelline = new System.Windows.Forms.Label();
            ListBoxProfiles = new System.Windows.Forms.ListBox();
            Label1 = new System.Windows.Forms.Label();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonOk = new System.Windows.Forms.Button();
            LabelCurrentQS = new System.Windows.Forms.Label();
            Label2 = new System.Windows.Forms.Label();
            TextBoxAxis = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // LabelName
            // 
            LabelName.AutoSize = true;
            LabelName.Location = new System.Drawing.Point(29, 58);
            LabelName.Name = "LabelName";
            LabelName.Size = new System.Drawing.Size(69, 13);
            LabelName.TabIndex = 0;
            LabelName.Text = "Bezeichnung";
            // 
            // TextBoxName
            // 
            TextBoxName.Location = new System.Drawing.Point(179, 55);
            TextBoxName.Name = "TextBoxName";
            TextBoxName.Size = new System.Drawing.Size(140, 20);
            TextBoxName.TabIndex = 1;
            // 
            // TextBoxLevelline
            // 
            TextBoxLevelline.Location = new System.Drawing.Point(179, 82);
            TextBoxLevelline.Name = "TextBoxLevelline";
            TextBoxLevelline.Size = new System.Drawing.Size(82, 20);
            TextBoxLevelline.TabIndex = 3;
            // 
            // LabelLevelline
            // 
            LabelLevelline.AutoSize = true;
            LabelLevelline.Location = new System.Drawing.Point(29, 85);
            LabelLevelline.Name = "LabelLevelline";
            LabelLevelline.Size = new System.Drawing.Size(82, 13);
            LabelLevelline.TabIndex = 2;
            LabelLevelline.Text = "Kennzahl (REB)";
            // 
            // ListBoxProfiles
            // 
            ListBoxProfiles.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            ListBoxProfiles.FormattingEnabled = true;
            ListBoxProfiles.Location = new System.Drawing.Point(179, 121);
            ListBoxProfiles.Name = "ListBoxProfiles";
            ListBoxProfiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            ListBoxProfiles.Size = new System.Drawing.Size(70, 251);
            ListBoxProfiles.TabIndex = 4;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(29, 121);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(124, 13);
            Label1.TabIndex = 5;
            Label1.Text = "Querschnitte auswählen:";
            // 
            // ButtonCancel
            // 
            ButtonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            ButtonCancel.Location = new System.Drawing.Point(174, 441);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.Size = new System.Drawing.Size(75, 23);
            ButtonCancel.TabIndex = 6;
            ButtonCancel.Text = "Abbrechen";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            ButtonOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            ButtonOk.Location = new System.Drawing.Point(174, 412);
            ButtonOk.Name = "ButtonOk";
            ButtonOk.Size = new System.Drawing.Size(75, 23);
            ButtonOk.TabIndex = 7;
            ButtonOk.Text = "Ok";
            ButtonOk.UseVisualStyleBackColor = true;
            // 
            // LabelCurrentQS
            // 
            LabelCurrentQS.AutoSize = true;
            LabelCurrentQS.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            LabelCurrentQS.ForeColor = System.Drawing.Color.Brown;
            LabelCurrentQS.Location = new System.Drawing.Point(28, 402);
            LabelCurrentQS.Name = "LabelCurrentQS";
            LabelCurrentQS.Size = new System.Drawing.Size(42, 20);
            LabelCurrentQS.TabIndex = 8;
            LabelCurrentQS.Text = "label";
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Location = new System.Drawing.Point(29, 30);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(37, 13);
            Label2.TabIndex = 9;
            Label2.Text = "Achse";
            // 
            // TextBoxAxis
            // 
            TextBoxAxis.Location = new System.Drawing.Point(179, 27);
            TextBoxAxis.Name = "TextBoxAxis";
            TextBoxAxis.ReadOnly = true;
            TextBoxAxis.Size = new System.Drawing.Size(101, 20);
            TextBoxAxis.TabIndex = 10;
            // 
            // dlgMultiAdd
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(331, 476);
            ControlBox = false;
            Controls.Add(TextBoxAxis);
            Controls.Add(Label2);
            Controls.Add(LabelCurrentQS);
            Controls.Add(ButtonOk);
            Controls.Add(ButtonCancel);
            Controls.Add(Label1);
            Controls.Add(ListBoxProfiles);
            Controls.Add(TextBoxLevelline);
            Controls.Add(LabelLevelline);
            Controls.Add(TextBoxName);
            Controls.Add(LabelName);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(347, 2000);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(347, 475);
            Name = "dlgMultiAdd";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Geländelinien";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual System.Windows.Forms.Label LabelName
        {
            get
            {
                return _LabelName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelName = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox TextBoxName
        {
            get
            {
                return _TextBoxName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxName = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox TextBoxLevelline
        {
            get
            {
                return _TextBoxLevelline;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxLevelline = value;
            }
        }

        internal virtual System.Windows.Forms.Label LabelLevelline
        {
            get
            {
                return _LabelLevelline;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelLevelline = value;
            }
        }

        internal virtual System.Windows.Forms.ListBox ListBoxProfiles
        {
            get
            {
                return _ListBoxProfiles;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListBoxProfiles = value;
            }
        }

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler val1 = new EventHandler(ButtonCancel_Click);
                {
                    var withBlock = _ButtonCancel;
                    if (withBlock is not null)
                    {
                        withBlock.Click -= val1;
                    }
                }

                _ButtonCancel = value;
                {
                    var withBlock = _ButtonCancel;
                    if (withBlock is not null)
                    {
                        withBlock.Click += val1;
                    }
                }
            }
        }

        internal virtual System.Windows.Forms.Button ButtonOk
        {
            get
            {
                return _ButtonOk;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler val2 = new EventHandler(ButtonOk_Click);
                {
                    var withBlock = _ButtonOk;
                    if (withBlock is not null)
                    {
                        withBlock.Click -= val2;
                    }
                }

                _ButtonOk = value;
                {
                    var withBlock = _ButtonOk;
                    if (withBlock is not null)
                    {
                        withBlock.Click += val2;
                    }
                }
            }
        }

        internal virtual System.Windows.Forms.Label LabelCurrentQS
        {
            get
            {
                return _LabelCurrentQS;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelCurrentQS = value;
            }
        }

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox TextBoxAxis
        {
            get
            {
                return _TextBoxAxis;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxAxis = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("LabelName")]
        private System.Windows.Forms.Label _LabelName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("TextBoxName")]
        private System.Windows.Forms.TextBox _TextBoxName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("TextBoxLevelline")]
        private System.Windows.Forms.TextBox _TextBoxLevelline;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("LabelLevelline")]
        private System.Windows.Forms.Label _LabelLevelline;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ListBoxProfiles")]
        private System.Windows.Forms.ListBox _ListBoxProfiles;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Label1")]
        private System.Windows.Forms.Label _Label1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ButtonCancel")]
        private System.Windows.Forms.Button _ButtonCancel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("ButtonOk")]
        private System.Windows.Forms.Button _ButtonOk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("LabelCurrentQS")]
        private System.Windows.Forms.Label _LabelCurrentQS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Label2")]
        private System.Windows.Forms.Label _Label2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("TextBoxAxis")]
        private System.Windows.Forms.TextBox _TextBoxAxis;
    }
}
