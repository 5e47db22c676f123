using System;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class dlgNullQSects
        : global::System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            btnOk = new global::System.Windows.Forms.Button();
            btnHelp = new global::System.Windows.Forms.Button();
            btnNew = new global::System.Windows.Forms.Button();
            btnDelete = new global::System.Windows.Forms.Button();
            _GroupBox1 = new global::System.Windows.Forms.GroupBox();
            txtCurve = new global::System.Windows.Forms.TextBox();
            Label4 = new global::System.Windows.Forms.Label();
            Label3 = new global::System.Windows.Forms.Label();
            txtCenterX = new global::System.Windows.Forms.TextBox();
            cmbAreaTypes = new global::System.Windows.Forms.ComboBox();
            txtStation = new global::System.Windows.Forms.TextBox();
            Label2 = new global::System.Windows.Forms.Label();
            Label1 = new global::System.Windows.Forms.Label();
            trvNullQSects = new global::System.Windows.Forms.TreeView();
            btnApply = new global::System.Windows.Forms.Button();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            btnOk.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            btnOk.Location = new global::System.Drawing.Point(192, 160);
            btnOk.Name = "btnOk";
            btnOk.Size = new global::System.Drawing.Size(76, 27);
            btnOk.TabIndex = 13;
            btnOk.Text = "&Ok";
            // 
            // btnHelp
            // 
            btnHelp.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            btnHelp.Location = new global::System.Drawing.Point(276, 160);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new global::System.Drawing.Size(76, 27);
            btnHelp.TabIndex = 12;
            btnHelp.Text = "&Help";
            // 
            // btnNew
            // 
            btnNew.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            btnNew.Location = new global::System.Drawing.Point(276, 56);
            btnNew.Name = "btnNew";
            btnNew.Size = new global::System.Drawing.Size(72, 23);
            btnNew.TabIndex = 14;
            btnNew.Text = "&New";
            // 
            // btnDelete
            // 
            btnDelete.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            btnDelete.Location = new global::System.Drawing.Point(276, 88);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new global::System.Drawing.Size(72, 23);
            btnDelete.TabIndex = 15;
            btnDelete.Text = "&Delete";
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(txtCurve);
            GroupBox1.Controls.Add(Label4);
            GroupBox1.Controls.Add(Label3);
            GroupBox1.Controls.Add(txtCenterX);
            GroupBox1.Controls.Add(cmbAreaTypes);
            GroupBox1.Controls.Add(txtStation);
            GroupBox1.Controls.Add(Label2);
            GroupBox1.Controls.Add(Label1);
            GroupBox1.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            GroupBox1.Location = new global::System.Drawing.Point(8, 144);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Size = new global::System.Drawing.Size(168, 152);
            GroupBox1.TabIndex = 16;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Details";
            // 
            // txtCurve
            // 
            txtCurve.Location = new global::System.Drawing.Point(80, 120);
            txtCurve.Name = "txtCurve";
            txtCurve.Size = new global::System.Drawing.Size(72, 20);
            txtCurve.TabIndex = 7;
            txtCurve.Text = "0.000";
            txtCurve.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Label4
            // 
            Label4.Location = new global::System.Drawing.Point(16, 120);
            Label4.Name = "Label4";
            Label4.Size = new global::System.Drawing.Size(56, 24);
            Label4.TabIndex = 6;
            Label4.Text = "Curve";
            Label4.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label3
            // 
            Label3.Location = new global::System.Drawing.Point(16, 88);
            Label3.Name = "Label3";
            Label3.Size = new global::System.Drawing.Size(56, 24);
            Label3.TabIndex = 5;
            Label3.Text = "Center X";
            Label3.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCenterX
            // 
            txtCenterX.Location = new global::System.Drawing.Point(80, 88);
            txtCenterX.Name = "txtCenterX";
            txtCenterX.Size = new global::System.Drawing.Size(72, 20);
            txtCenterX.TabIndex = 4;
            txtCenterX.Text = "0";
            txtCenterX.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbAreaTypes
            // 
            cmbAreaTypes.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAreaTypes.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            cmbAreaTypes.Location = new global::System.Drawing.Point(80, 48);
            cmbAreaTypes.Name = "cmbAreaTypes";
            cmbAreaTypes.Size = new global::System.Drawing.Size(72, 21);
            cmbAreaTypes.TabIndex = 3;
            // 
            // txtStation
            // 
            txtStation.Location = new global::System.Drawing.Point(80, 16);
            txtStation.Name = "txtStation";
            txtStation.Size = new global::System.Drawing.Size(56, 20);
            txtStation.TabIndex = 2;
            txtStation.Text = "0.000";
            txtStation.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Label2
            // 
            Label2.Location = new global::System.Drawing.Point(16, 48);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(48, 24);
            Label2.TabIndex = 1;
            Label2.Text = "Area Type";
            Label2.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            Label1.Location = new global::System.Drawing.Point(16, 16);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(48, 24);
            Label1.TabIndex = 0;
            Label1.Text = "Station";
            Label1.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trvNullQSects
            // 
            trvNullQSects.BackColor = System.Drawing.SystemColors.Control;
            trvNullQSects.Location = new global::System.Drawing.Point(8, 8);
            trvNullQSects.Name = "trvNullQSects";
            trvNullQSects.Size = new global::System.Drawing.Size(256, 128);
            trvNullQSects.TabIndex = 17;
            // 
            // btnApply
            // 
            btnApply.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            btnApply.Location = new global::System.Drawing.Point(276, 120);
            btnApply.Name = "btnApply";
            btnApply.Size = new global::System.Drawing.Size(72, 23);
            btnApply.TabIndex = 18;
            btnApply.Text = "A&pply";
            // 
            // dlgNullQSects
            // 
            AutoScaleBaseSize = new global::System.Drawing.Size(5, 13);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new global::System.Drawing.Size(366, 300);
            Controls.Add(btnApply);
            Controls.Add(trvNullQSects);
            Controls.Add(GroupBox1);
            Controls.Add(btnDelete);
            Controls.Add(btnNew);
            Controls.Add(btnHelp);
            Controls.Add(btnOk);
            Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, Conversions.ToByte(0));
            Name = "dlgNullQSects";
            Text = "Null Q Sections";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.Button _btnOk;

        internal virtual global::System.Windows.Forms.Button btnOk
        {
            get
            {
                return _btnOk;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = btnOk_Click;
                var objectValue = _btnOk;
                if (objectValue is not null)
                {
                    objectValue.Click -= value_default;
                }

                _btnOk = value;
                objectValue = _btnOk;
                if (objectValue is not null)
                {
                    objectValue.Click += value_default;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnHelp;

        internal virtual global::System.Windows.Forms.Button btnHelp
        {
            get
            {
                return _btnHelp;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = btnHelp_Click;
                var objectValue = _btnHelp;
                if (objectValue is not null)
                {
                    objectValue.Click -= value_default;
                }

                _btnHelp = value;
                objectValue = _btnHelp;
                if (objectValue is not null)
                {
                    objectValue.Click += value_default;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnNew;

        internal virtual global::System.Windows.Forms.Button btnNew
        {
            get
            {
                return _btnNew;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = btnNew_Click;
                var objectValue = _btnNew;
                if (objectValue is not null)
                {
                    objectValue.Click -= value_default;
                }

                _btnNew = value;
                objectValue = _btnNew;
                if (objectValue is not null)
                {
                    objectValue.Click += value_default;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnDelete;

        internal virtual global::System.Windows.Forms.Button btnDelete
        {
            get
            {
                return _btnDelete;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = btnDelete_Click;
                var objectValue = _btnDelete;
                if (objectValue is not null)
                {
                    objectValue.Click -= value_default;
                }

                _btnDelete = value;
                objectValue = _btnDelete;
                if (objectValue is not null)
                {
                    objectValue.Click += value_default;
                }
            }
        }

        private global::System.Windows.Forms.GroupBox _GroupBox1;

        internal virtual global::System.Windows.Forms.GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        private global::System.Windows.Forms.Label _Label2;

        internal virtual global::System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private global::System.Windows.Forms.Label _Label1;

        internal virtual global::System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private global::System.Windows.Forms.ComboBox _cmbAreaTypes;

        internal virtual global::System.Windows.Forms.ComboBox cmbAreaTypes
        {
            get
            {
                return _cmbAreaTypes;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cmbAreaTypes = value;
            }
        }

        private global::System.Windows.Forms.TextBox _txtStation;

        internal virtual global::System.Windows.Forms.TextBox txtStation
        {
            get
            {
                return _txtStation;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = txtStation_Leave;
                var objectValue = _txtStation;
                if (objectValue is not null)
                {
                    objectValue.Leave -= value_default;
                }

                _txtStation = value;
                objectValue = _txtStation;
                if (objectValue is not null)
                {
                    objectValue.Leave += value_default;
                }
            }
        }

        private global::System.Windows.Forms.TreeView _trvNullQSects;

        internal virtual global::System.Windows.Forms.TreeView trvNullQSects
        {
            get
            {
                return _trvNullQSects;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.Windows.Forms.TreeViewCancelEventHandler value_default = trvNullQSects_BeforeSelect;
                global::System.Windows.Forms.TreeViewEventHandler value_default1 = trvNullQSects_AfterSelect;
                var objectValue = _trvNullQSects;
                if (objectValue is not null)
                {
                    objectValue.BeforeSelect -= value_default;
                    objectValue.AfterSelect -= value_default1;
                }

                _trvNullQSects = value;
                objectValue = _trvNullQSects;
                if (objectValue is not null)
                {
                    objectValue.BeforeSelect += value_default;
                    objectValue.AfterSelect += value_default1;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnApply;

        internal virtual global::System.Windows.Forms.Button btnApply
        {
            get
            {
                return _btnApply;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_default = btnApply_Click;
                var objectValue = _btnApply;
                if (objectValue is not null)
                {
                    objectValue.Click -= value_default;
                }

                _btnApply = value;
                objectValue = _btnApply;
                if (objectValue is not null)
                {
                    objectValue.Click += value_default;
                }
            }
        }

        private global::System.Windows.Forms.Label _Label3;

        internal virtual global::System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }

        private global::System.Windows.Forms.TextBox _txtCenterX;

        internal virtual global::System.Windows.Forms.TextBox txtCenterX
        {
            get
            {
                return _txtCenterX;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _txtCenterX = value;
            }
        }

        private global::System.Windows.Forms.Label _Label4;

        internal virtual global::System.Windows.Forms.Label Label4
        {
            get
            {
                return _Label4;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label4 = value;
            }
        }

        private global::System.Windows.Forms.TextBox _txtCurve;

        internal virtual global::System.Windows.Forms.TextBox txtCurve
        {
            get
            {
                return _txtCurve;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _txtCurve = value;
            }
        }
    }
}
