using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WELBEBEX {
    /// <summary>
    /// Combo box that paints its own border over the native one after each paint.
    /// </summary>
    [ComVisible(false)]
    public class CUsrComboBox : ComboBox {
        private const int WM_PAINT = 0xF;   // WM_PAINT Message

        private System.ComponentModel.Container components = null;

        public CUsrComboBox()             // constructor
          : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        protected override void WndProc(ref Message m) // overridden WndProc method 
        {

            // The base paints first so the border lines are drawn on top of it. Drawing before it
            // would let the native paint cover them.
            base.WndProc(ref m);//call base method first
            switch (m.Msg)       //only need to check for WM_PAINT 
          {
                case WM_PAINT:
                    System.Drawing.Pen opaque = new System.Drawing.Pen(System.Drawing.Color.Black);   // create black pen
                    System.Drawing.Graphics gfx = this.CreateGraphics();  // create graphics object for this combobox

                    int srcWidth = this.Width;    // width of combobox
                    int srcHeight = this.Height;  // height of combobox

                    gfx.DrawLine(opaque, 0, 0, srcWidth, 0);         // top border
                    gfx.DrawLine(opaque, 0, 0, 0, srcHeight);        // left border
                    // Width - 1 and Height - 1 are the last visible pixel columns and rows.
                    gfx.DrawLine(opaque, 1, srcHeight - 1, srcWidth - 1, srcHeight - 1);  // bottom border
                    gfx.DrawLine(opaque, srcWidth - 1, 1, srcWidth - 1, srcHeight - 1);  // right border

                    // white border
                    opaque.Color = System.Drawing.SystemColors.Window;
                    // A window-coloured line one pixel inside the black frame. Only top, left and
                    // bottom get it.
                    gfx.DrawLine(opaque, 1, 1, srcWidth - 2, 1);        // top border
                    gfx.DrawLine(opaque, 1, 1, 1, srcHeight - 2);      // left border
                    gfx.DrawLine(opaque, 1, srcHeight - 2, srcWidth - 2, srcHeight - 2); // bottom border
                    gfx.Dispose();
                    opaque.Dispose();
                    break;
            }
        }
    }
}
