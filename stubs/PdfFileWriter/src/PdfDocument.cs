// Stand-in for the PdfFileWriter library (PdfDocument, PaperType, UnitOfMeasure), which NuGet does
// not serve: only the members 029_Profiler calls. The PDF itself is written by PDFsharp.
using System.Collections.Generic;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;

namespace PdfFileWriter
{
	public enum PaperType { A3 }

	public enum UnitOfMeasure { Millimeter }

	/// <summary>
	/// A document of pages of one paper size; positions are in the unit of measure, with the
	/// origin at the bottom left of the page. CreateFile writes it to the file name given.
	/// </summary>
	public class PdfDocument
	{
		internal readonly PdfSharp.Pdf.PdfDocument Doc = new PdfSharp.Pdf.PdfDocument();
		internal readonly double ScaleFactor, PageWidth, PageHeight;
		internal readonly List<PdfContents> Contents = new List<PdfContents>();
		private readonly string fileName;
		public bool Debug { get; set; }

		static PdfDocument()
		{
			// Windows fonts where there are; elsewhere the fonts PDFsharp ships.
			GlobalFontSettings.UseWindowsFontsUnderWindows = true;
			GlobalFontSettings.FallbackFontResolver = new FailsafeFontResolver();
		}

		public PdfDocument(PaperType paper, bool landscape, UnitOfMeasure unit, string fileName)
		{
			this.fileName = fileName;
			ScaleFactor = 72.0 / 25.4;
			double w = 297 * 72.0 / 25.4, h = 420 * 72.0 / 25.4;
			PageWidth = landscape ? h : w;
			PageHeight = landscape ? w : h;
		}

		public void CreateFile()
		{
			foreach (PdfContents c in Contents) c.Graphics.Dispose();
			Doc.Save(fileName);
		}
	}
}
