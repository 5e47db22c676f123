// Stand-in for the PdfFileWriter library (PdfPage, PdfContents, PdfDrawTextCtrl, LineD), which
// NuGet does not serve: only the members 029_Profiler calls. PDFsharp draws the page.
using PdfSharp.Drawing;

namespace PdfFileWriter
{
	/// <summary>
	/// A new page added at the end of the document.
	/// </summary>
	public class PdfPage
	{
		internal readonly PdfDocument Document;
		internal readonly PdfSharp.Pdf.PdfPage Page;

		public PdfPage(PdfDocument document)
		{
			Document = document;
			Page = document.Doc.AddPage();
			Page.Width = XUnit.FromPoint(document.PageWidth);
			Page.Height = XUnit.FromPoint(document.PageHeight);
		}
	}

	/// <summary>
	/// A line from (X1, Y1) to (X2, Y2) in the document's unit of measure.
	/// </summary>
	public class LineD
	{
		public double X1, Y1, X2, Y2;

		public LineD(double x1, double y1, double x2, double y2)
		{
			X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
		}
	}

	/// <summary>
	/// Font and size of the text drawn with PdfContents.DrawText.
	/// </summary>
	public class PdfDrawTextCtrl
	{
		public PdfFont Font;
		public double FontSize;

		public PdfDrawTextCtrl(PdfFont font, double fontSize)
		{
			Font = font;
			FontSize = fontSize;
		}
	}

	/// <summary>
	/// The drawing of one page: lines with the current width and dash pattern, and texts.
	/// </summary>
	public class PdfContents
	{
		internal readonly XGraphics Graphics;
		private readonly PdfDocument doc;
		private double lineWidth = 1;
		private double[] dashArray;
		private double dashPhase;

		public PdfContents(PdfPage page)
		{
			doc = page.Document;
			Graphics = XGraphics.FromPdfPage(page.Page);
			doc.Contents.Add(this);
		}

		public void SetLineWidth(double width)
		{
			lineWidth = width;
		}

		public void SetDashLine(double[] dashArray, double dashPhase)
		{
			this.dashArray = dashArray;
			this.dashPhase = dashPhase;
		}

		public void DrawLine(LineD line)
		{
			DrawLine(line, lineWidth);
		}

		public void DrawLine(LineD line, double lineWidth)
		{
			double w = lineWidth * doc.ScaleFactor;
			XPen pen = new XPen(XColors.Black, w);
			if (dashArray != null)
			{
				// XPen counts the pattern in line widths, PdfFileWriter in units of measure.
				double[] pattern = new double[dashArray.Length];
				for (int i = 0; i < dashArray.Length; i++) pattern[i] = dashArray[i] * doc.ScaleFactor / w;
				pen.DashPattern = pattern;
				pen.DashOffset = dashPhase * doc.ScaleFactor / w;
			}
			Graphics.DrawLine(pen, X(line.X1), Y(line.Y1), X(line.X2), Y(line.Y2));
		}

		/// <summary>
		/// Draws the text with its base line starting at (posX, posY) and returns its width.
		/// </summary>
		public double DrawText(PdfDrawTextCtrl ctrl, double posX, double posY, string text)
		{
			Graphics.DrawString(text, ctrl.Font.XFont(ctrl.FontSize), XBrushes.Black, X(posX), Y(posY), XStringFormats.BaseLineLeft);
			return ctrl.Font.TextWidth(ctrl.FontSize, text);
		}

		private double X(double x) { return x * doc.ScaleFactor; }
		private double Y(double y) { return doc.PageHeight - y * doc.ScaleFactor; }
	}
}
