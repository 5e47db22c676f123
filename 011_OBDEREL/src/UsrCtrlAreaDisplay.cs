/*
 * Fits a collection of area containers into the panel and paints them. CalculateDisplayAreas takes
 * the bounding box of all areas and stores one uniform scale (_dFactor) and a model origin
 * (_dStartX, _dStartY). GetGraphX and GetGraphY turn model coordinates into pixels from those
 * three fields, so they give useful results only after CalculateDisplayAreas has run; with a zero
 * factor every X maps to 5 and every Y to Height - 5. PaintAreas clears the surface and paints the
 * areas, with the named one last.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
	[DesignerGenerated]
	public class UsrCtrlAreaDisplay : Panel
	{
		// Fields
		private System.ComponentModel.IContainer components;
		public const int C123AD_HOR_SPACING = 5;
		public const int C123AD_VER_SPACING = 5;
		private double _dStartX;
		private double _dStartY;
		private double _dFactor;

		// Constructor
		public UsrCtrlAreaDisplay()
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
			this.Name = "UsrCtrlAreaDisplay";
		}

		// Public methods
		public int GetGraphX(double dX)
			=> checked((int)Math.Round(Conversion.Int((dX - _dStartX) * _dFactor) + C123AD_HOR_SPACING));

		/// <summary>
		/// Y is flipped, so larger model values get smaller pixel rows. Conversion.Int floors
		/// before the margin is applied, and checked throws OverflowException when the pixel falls
		/// outside int.
		/// </summary>
		public int GetGraphY(double dY)
			=> checked((int)Math.Round(this.Height - Conversion.Int((dY - _dStartY) * _dFactor) - C123AD_VER_SPACING));

		public void CalculateDisplayAreas(ref System.Collections.ArrayList collAreas)
		{
			// An empty list leaves the previous mapping unchanged.
			if (collAreas.Count == 0)
				return;

			double dMaxX = double.MinValue;
			double dMaxY = double.MinValue;
			double dMinX = double.MaxValue;
			double dMinY = double.MaxValue;

			foreach (C123AreaContainer pArea in collAreas)
			{
				double val = pArea.GetMaxX();
				if (val > dMaxX) dMaxX = val;
				val = pArea.GetMaxY();
				if (val > dMaxY) dMaxY = val;
				val = pArea.GetMinX();
				if (val < dMinX) dMinX = val;
				val = pArea.GetMinY();
				if (val < dMinY) dMinY = val;
			}

			// dHeight holds the X extent and dWidth holds the Y extent.
			double dHeight = dMaxX - dMinX;
			double dWidth = dMaxY - dMinY;

			// If the extent's X/Y ratio is larger than the panel's, width is the limit. For
			// example, a 210×110 panel and extents of 100×20 give a factor of 200/100 = 2 and
			// dDelta = (110 - 40)/2 = 35, so _dStartY moves down 17.5 model units to center the
			// areas vertically. The else branch does the same with the axes swapped.
			if ((dHeight / dWidth) > ((double)this.Width / this.Height))
			{
				_dFactor = (this.Width - 2 * C123AD_HOR_SPACING) / dHeight;
				double dDelta = (this.Height - dWidth * _dFactor) * 0.5;
				_dStartX = dMinX;
				_dStartY = dMinY - dDelta / _dFactor;
			}
			else
			{
				_dFactor = (this.Height - 2 * C123AD_VER_SPACING) / dWidth;
				double dDelta = (this.Width - dHeight * _dFactor) * 0.5;
				_dStartX = dMinX - dDelta / _dFactor;
				_dStartY = dMinY;
			}
		}

		public void PaintAreas(ref C123AreaContainer pArea, ref System.Collections.ArrayList collAreas)
		{
			string strAreaName = pArea == null ? "" : pArea._strName;

			var pen = new System.Drawing.Pen(System.Drawing.Color.White);
			var g = this.CreateGraphics();
			g.Clear(DEF.GetColor(9));

			foreach (C123AreaContainer pAreaItem in collAreas)
			{
				// This is a binary, case-sensitive comparison. With no selected area the name is
				// empty, so every area with a non-empty name is painted unhighlighted here.
				if (Operators.CompareString(strAreaName, pAreaItem._strName, false) != 0)
					pAreaItem.Paint(g, pen, false);
			}

			// The selected area is painted after the others so it lands on top. Only the first
			// match is painted, and later areas with the same name are skipped in both passes.
			foreach (C123AreaContainer pAreaItem in collAreas)
			{
				if (Operators.CompareString(strAreaName, pAreaItem._strName, false) == 0)
				{
					pAreaItem.Paint(g, pen, true);
					break;
				}
			}
			pen.Dispose();
			g.Dispose();
		}
	}
}
