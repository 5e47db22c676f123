// Stand-in for the PdfFileWriter library (PdfFont), which NuGet does not serve: only the members
// 029_Profiler calls. PDFsharp measures and embeds the font.
using System.Drawing;
using PdfSharp.Drawing;

namespace PdfFileWriter
{
	/// <summary>
	/// A font family and style of a document; sizes are given per use, in points.
	/// </summary>
	public class PdfFont
	{
		private readonly PdfDocument doc;
		private readonly string family;
		private readonly XFontStyleEx style;
		private static readonly XGraphics measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);

		private PdfFont(PdfDocument document, string fontFamilyName, FontStyle fontStyle)
		{
			doc = document;
			family = fontFamilyName;
			style = (XFontStyleEx)(int)fontStyle;
		}

		public static PdfFont CreatePdfFont(PdfDocument document, string fontFamilyName, FontStyle fontStyle, bool embed)
		{
			return new PdfFont(document, fontFamilyName, fontStyle);
		}

		internal XFont XFont(double fontSize)
		{
			return new XFont(family, fontSize, style);
		}

		/// <summary>
		/// Width of the text at this size, in the document's unit of measure.
		/// </summary>
		public double TextWidth(double fontSize, string text)
		{
			return measure.MeasureString(text, XFont(fontSize)).Width / doc.ScaleFactor;
		}
	}
}
