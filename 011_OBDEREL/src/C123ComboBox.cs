#region Imports Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace OBDEREL
{
  public class C123ComboBox : ComboBox
  {
    public C123ComboBox()
    {
      
      InitializeComponent();
    }

    //C123ComboBox overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if ((components != null))
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    //Required by the Windows Component Designer
    private System.ComponentModel.IContainer components;

    //NOTE: The following procedure is required by the Windows Component Designer
    //It can be modified using the Windows Component Designer.
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
			this.components = new System.ComponentModel.Container();
		}

    const int WM_PAINT = 0xf;
    protected override void WndProc(ref Message m)
    {
      // The base control paints first, so the frame drawn below stays on top.
      base.WndProc(ref m);
      switch (m.Msg)
      {
        case WM_PAINT:
        {
          Graphics gr;
          Pen Myspen = new Pen(Color.Black);
          gr = CreateGraphics();
          int X = base.Size.Width;
          int Y = base.Size.Height;
          // The outer frame is black: top and left at 0, bottom and right at size minus 1. The
          // window-colored lines one pixel inside overdraw the ring next to it.
          gr.DrawLine(Myspen, 0, 0, X, 0);
          gr.DrawLine(Myspen, 0, 0, 0, Y);
          gr.DrawLine(Myspen, 1, Y - 1, X - 1, Y - 1);
          gr.DrawLine(Myspen, X - 1, 1, X - 1, Y - 1);
          Myspen.Color = SystemColors.Window;
          gr.DrawLine(Myspen, 1, 1, X - 2, 1);
          gr.DrawLine(Myspen, 1, 1, 1, Y - 2);
          gr.DrawLine(Myspen, 1, Y - 2, X - 2, Y - 2);
          Myspen.Dispose();
          gr.Dispose();
        }
        break;
      }
    }

    public bool Enabled2 
    { 
      get { return base.Enabled; } 
      // Unlike Enabled, this keeps the window background colour after the state changes.
      set { 
        base.Enabled = value;
        this.BackColor = SystemColors.Window;
      } 
    }
  }
}
