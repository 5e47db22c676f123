/*
 * Modal editor for a position number and a position text. A caller hands both strings to Execute,
 * which copies them into the two text boxes and shows the form with ShowDialog. Only when the
 * dialog ends with OK does Execute write the edited box contents back through the ref parameters.
 * The constructor runs InitializeComponent, which must happen before Execute touches the text
 * boxes. The buttons close the form through their DialogResult values, not through click handlers.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace OBDEREL
{
    public class dlgAccountEdit : Form
    {
        // required designer variable
        private IContainer components;

        /// <summary>
        /// Backing fields for the controls; the designer code reaches them only through the
        /// matching properties below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Label1")]
        private Label _Label1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("Label2")]
        private Label _Label2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("txtPosNr")]
        private TextBox _txtPosNr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("txtPosDescr")]
        private TextBox _txtPosDescr;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnOk")]
        private Button _btnOk;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("btnCancel")]
        private Button _btnCancel;

        [DebuggerNonUserCode]
        public dlgAccountEdit()
            : base()
        {
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        internal virtual Label Label1
        {
            get
            {
                return _Label1;
            }

            // Synchronized makes the setter lock on the form instance; the getter takes no lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual Label Label2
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

        internal virtual TextBox txtPosNr
        {
            get
            {
                return _txtPosNr;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtPosNr = value;
            }
        }

        internal virtual TextBox txtPosDescr
        {
            get
            {
                return _txtPosDescr;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _txtPosDescr = value;
            }
        }

        internal virtual Button btnOk
        {
            get
            {
                return _btnOk;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _btnOk = value;
            }
        }

        internal virtual Button btnCancel
        {
            get
            {
                return _btnCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _btnCancel = value;
            }
        }

        /// <summary>
        /// Builds the two label and text-box rows and the OK and Abbrechen buttons. The placeholder
        /// texts TextBox1 and TextBox2 never reach the user through Execute, which overwrites them
        /// before showing the form.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new System.Resources.ResourceManager(typeof(dlgAccountEdit));
            Label1 = new Label();
            Label2 = new Label();
            txtPosNr = new TextBox();
            txtPosDescr = new TextBox();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // Label1
            // 
            Label1.Location = new Point(18, 22);
            Label1.Name = "Label1";
            Label1.Size = new Size(127, 20);
            Label1.TabIndex = 0;
            Label1.Text = "Positionsnummer:";
            Label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Label2
            // 
            Label2.Location = new Point(18, 58);
            Label2.Name = "Label2";
            Label2.Size = new Size(127, 20);
            Label2.TabIndex = 1;
            Label2.Text = "Positionstext:";
            Label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtPosNr
            // 
            txtPosNr.Location = new Point(135, 22);
            txtPosNr.Name = "txtPosNr";
            txtPosNr.TabIndex = 0;
            txtPosNr.Text = "TextBox1";
            // 
            // txtPosDescr
            // 
            txtPosDescr.Location = new Point(135, 58);
            txtPosDescr.Name = "txtPosDescr";
            txtPosDescr.Size = new Size(298, 20);
            txtPosDescr.TabIndex = 1;
            txtPosDescr.Text = "TextBox2";
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(471, 12);
            btnOk.Name = "btnOk";
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(471, 43);
            btnCancel.Name = "btnCancel";
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Abbrechen";
            // 
            // dlgAccountEdit
            // 
            AutoScaleBaseSize = new Size(5, 13);
            ClientSize = new Size(559, 99);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(txtPosDescr);
            Controls.Add(txtPosNr);
            Controls.Add(Label2);
            Controls.Add(Label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "dlgAccountEdit";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Position bearbeiten";
            ResumeLayout(false);
        }
        public bool Execute(ref string strPosNr, ref string strDescr)
        {
            bool Execute = default;
            txtPosNr.Text = strPosNr;
            txtPosDescr.Text = strDescr;
            // ShowDialog blocks until a button with a DialogResult or the close box ends the
            // dialog. Closing with the close box yields Cancel, so it is treated like Abbrechen.
            DialogResult rc = ShowDialog();
            if (rc == DialogResult.OK)
            {
                Execute = true;
                // The ref parameters change only on OK, so a caller that passes fields directly
                // keeps their old values after a cancel.
                strPosNr = txtPosNr.Text;
                strDescr = txtPosDescr.Text;
            }
            else
            {
                Execute = false;
            }

            return Execute;
        }
    }
}
