/*
 * Combo box that offers reference heights around the value held by the section object in _Opt.
 * Initialize must run first. DisplayRefHeight fills the list from the section, and StoreRefHeight
 * writes the current text back to it. WndProc draws a custom border after every paint.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
	[DesignerGenerated]
	public class UsrCtrlRefHeight : ComboBox
	{
		// Fields
		private System.ComponentModel.IContainer components;
		private C123SECTOPT _Opt;
		private const double cFROM_MINUS = 12D;
		private const double cTO_PLUS = 8D;
		private const int WM_PAINT = 0x000F;

		// Constructor
		public UsrCtrlRefHeight()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		// Public methods
		public void Initialize(ref C123SECTOPT opt)
			=> _Opt = opt;

		public void DisplayRefHeight()
		{
			var itfSect = (Interop.C123YardXRXLib.Co123Sect)_Opt.ISect;

			this.Items.Clear();
			double dRefHeight = itfSect.RefHeight;
			// Steps by 1 from RefHeight - 12 to RefHeight + 8, and the 0.01 tolerance keeps the
			// upper end. A height of 100 gives 21 items, from 88 to 108.
			for (double dH = dRefHeight - cFROM_MINUS; dH < dRefHeight + cTO_PLUS + 0.01; dH++)
			{
				this.Items.Add(dH.ToString(C123SECTOPT.CoordFormat));
			}
			// Index 12 is the entry equal to the current reference height.
			this.SelectedIndex = (int)cFROM_MINUS;
		}

		public void StoreRefHeight()
		{
			var itfSect = (Interop.C123YardXRXLib.Co123Sect)_Opt.ISect;
			itfSect.RefHeight = Conversions.ToDouble(this.Text);
		}

		// Protected methods
		protected override void WndProc(ref Message m)
		{
			// The base paint runs first so the lines below are drawn over it: a black outer frame,
			// then a window-colored inner one.
			base.WndProc(ref m);

			if (m.Msg == WM_PAINT)
			{
				var pen = new System.Drawing.Pen(System.Drawing.Color.Black);
				var g = this.CreateGraphics();
				int iWidth = this.Size.Width;
				int iHeight = this.Size.Height;

				g.DrawLine(pen, 0, 0, iWidth, 0);
				g.DrawLine(pen, 0, 0, 0, iHeight);
				g.DrawLine(pen, 1, iHeight - 1, iWidth - 1, iHeight - 1);
				g.DrawLine(pen, iWidth - 1, 1, iWidth - 1, iHeight - 1);

				pen.Color = System.Drawing.SystemColors.Window;
				g.DrawLine(pen, 1, 1, iWidth - 2, 1);
				g.DrawLine(pen, 1, 1, 1, iHeight - 2);
				g.DrawLine(pen, 1, iHeight - 2, iWidth - 2, iHeight - 2);
				pen.Dispose();
				g.Dispose();
			}
		}
	}
}
