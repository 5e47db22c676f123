using Microsoft.VisualBasic;

using Microsoft.VisualBasic.CompilerServices;
namespace OBDEREL
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UsrCtrlVisibiltyMargins : global::System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        // Required by the Windows Form Designer

        private global::System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            txtLeft = new global::System.Windows.Forms.TextBox();
            lblLeft = new global::System.Windows.Forms.Label();
            txtRight = new global::System.Windows.Forms.TextBox();
            lblRight = new global::System.Windows.Forms.Label();
            lblCaption = new global::System.Windows.Forms.Label();
            ttip = new global::System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            // 
            // txtLeft
            // 
            txtLeft.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            txtLeft.Location = new global::System.Drawing.Point(101, 22);
            txtLeft.Name = "txtLeft";
            txtLeft.TabIndex = 12;
            txtLeft.Text = "txtLeft";
            ttip.SetToolTip(txtLeft, "Legt die linke Grenze des im Schnitt dargestellten Stationsbereiches fest");
            // 
            // lblLeft
            // 
            lblLeft.BackColor = global::System.Drawing.SystemColors.Window;
            lblLeft.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            lblLeft.Location = new global::System.Drawing.Point(2, 22);
            lblLeft.Name = "lblLeft";
            lblLeft.Size = new global::System.Drawing.Size(100, 20);
            lblLeft.TabIndex = 11;
            lblLeft.Text = "Links";
            lblLeft.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblLeft, "Legt die linke Grenze des im Schnitt dargestellten Stationsbereiches fest");
            // 
            // txtRight
            // 
            txtRight.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            txtRight.Location = new global::System.Drawing.Point(101, 41);
            txtRight.Name = "txtRight";
            txtRight.TabIndex = 14;
            txtRight.Text = "txtRight";
            ttip.SetToolTip(txtRight, "Legt die rechte Grenze des im Schnitt dargestellten Stationsbereiches fest");
            // 
            // lblRight
            // 
            lblRight.BackColor = global::System.Drawing.SystemColors.Window;
            lblRight.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            lblRight.Location = new global::System.Drawing.Point(2, 41);
            lblRight.Name = "lblRight";
            lblRight.Size = new global::System.Drawing.Size(100, 20);
            lblRight.TabIndex = 13;
            lblRight.Text = "Rechts";
            lblRight.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            ttip.SetToolTip(lblRight, "Legt die rechte Grenze des im Schnitt dargestellten Stationsbereiches fest");
            // 
            // lblCaption
            // 
            lblCaption.Location = new global::System.Drawing.Point(2, 2);
            lblCaption.Name = "lblCaption";
            lblCaption.Size = new global::System.Drawing.Size(100, 20);
            lblCaption.TabIndex = 15;
            lblCaption.Text = "Sichtbarer Bereich";
            lblCaption.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UsrCtrlVisibiltyMargins
            // 
            Controls.Add(lblCaption);
            Controls.Add(txtLeft);
            Controls.Add(lblLeft);
            Controls.Add(txtRight);
            Controls.Add(lblRight);
            Name = "UsrCtrlVisibiltyMargins";
            Size = new global::System.Drawing.Size(204, 64);
            ResumeLayout(false);
        }

        private global::System.Windows.Forms.TextBox _txtLeft;

        internal virtual global::System.Windows.Forms.TextBox txtLeft
        {
            get
            {
                return _txtLeft;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _txtLeft = value;
            }
        }

        private global::System.Windows.Forms.Label _lblLeft;

        internal virtual global::System.Windows.Forms.Label lblLeft
        {
            get
            {
                return _lblLeft;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _lblLeft = value;
            }
        }

        private global::System.Windows.Forms.TextBox _txtRight;

        internal virtual global::System.Windows.Forms.TextBox txtRight
        {
            get
            {
                return _txtRight;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _txtRight = value;
            }
        }

        private global::System.Windows.Forms.Label _lblRight;

        internal virtual global::System.Windows.Forms.Label lblRight
        {
            get
            {
                return _lblRight;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _lblRight = value;
            }
        }

        private global::System.Windows.Forms.Label _lblCaption;

        internal virtual global::System.Windows.Forms.Label lblCaption
        {
            get
            {
                return _lblCaption;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _lblCaption = value;
            }
        }

        private global::System.Windows.Forms.ToolTip _ttip;

        internal virtual global::System.Windows.Forms.ToolTip ttip
        {
            get
            {
                return _ttip;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ttip = value;
            }
        }
    }
}
