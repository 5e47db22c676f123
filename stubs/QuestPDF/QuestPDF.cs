// Stand-in for the QuestPDF library, which NuGet does not serve: only the members 021_Klotoida's
// Axis.Print.cs calls. Boxes with borders, padding, alignment and one line of text, tables with
// relative columns, spans and a header repeated on every page; the content table breaks over
// pages. The PDF itself is written by PDFsharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Snippets.Font;
using QuestPDF.Infrastructure;

namespace QuestPDF
{
    public static class Settings
    {
        /// <summary>
        /// License is stored but never read in this stub, so a PDF is written while it is still
        /// unset; QuestPDF itself throws an exception when a document is generated with no licence
        /// type set.
        /// </summary>
        public static LicenseType? License { get; set; }
    }
}

namespace QuestPDF.Infrastructure
{
    public enum LicenseType { Community, Professional, Enterprise }
    public interface IContainer { }
    public interface IDocumentContainer { }

    public class PageSize
    {
        public float Width { get; }
        public float Height { get; }
        public PageSize(float width, float height) { Width = width; Height = height; }
        public PageSize Landscape() => new PageSize(Math.Max(Width, Height), Math.Min(Width, Height));
    }

    public class TextStyle
    {
        internal float Size = 12;
        public TextStyle FontSize(float size) => new TextStyle { Size = size };
    }

    /// <summary>One box of the layout: decorations and either text or a table.</summary>
    internal class Box : IContainer
    {
        internal float Left, Top, Right, Bottom, Pad;
        internal float? FixedHeight;
        internal string Background;
        internal XStringAlignment Align = XStringAlignment.Near;
        internal bool Middle;
        internal int Span = 1;
        internal List<Func<int, int, string>> Text;
        internal Fluent.TableDescriptor Table;
    }
}

namespace QuestPDF.Helpers
{
    public static class PageSizes
    {
        public static PageSize A4 => new PageSize(595.4f, 842);
    }

    public static class Colors
    {
        public static class Grey
        {
            public const string Lighten2 = "#EEEEEE";
        }
    }
}

namespace QuestPDF.Fluent
{
    public class TextDescriptor
    {
        internal readonly List<Func<int, int, string>> Parts = new List<Func<int, int, string>>();
        public void Span(string text) => Parts.Add((p, n) => text);
        public void CurrentPageNumber() => Parts.Add((p, n) => p.ToString(CultureInfo.InvariantCulture));
        public void TotalPages() => Parts.Add((p, n) => n.ToString(CultureInfo.InvariantCulture));
    }

    public class ColumnsDefinitionDescriptor
    {
        internal readonly List<float> Widths = new List<float>();
        public void RelativeColumn(float size = 1) => Widths.Add(size);
    }

    public class TableCellDescriptor
    {
        internal readonly List<Box> Cells = new List<Box>();
        public IContainer Cell() { var b = new Box(); Cells.Add(b); return b; }
    }

    public class TableDescriptor
    {
        internal readonly ColumnsDefinitionDescriptor Columns = new ColumnsDefinitionDescriptor();
        internal readonly TableCellDescriptor Body = new TableCellDescriptor(), Head = new TableCellDescriptor();
        public void ColumnsDefinition(Action<ColumnsDefinitionDescriptor> handler) => handler(Columns);
        public void Header(Action<TableCellDescriptor> handler) => handler(Head);
        public IContainer Cell() => Body.Cell();
    }

    public class PageDescriptor
    {
        internal PageSize PageSize = Helpers.PageSizes.A4;
        internal float PageMargin;
        internal TextStyle Style = new TextStyle();
        internal readonly Box HeaderBox = new Box(), ContentBox = new Box();
        public void Size(PageSize size) => PageSize = size;
        public void Margin(float value) => PageMargin = value;
        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => Style = handler(Style);
        public IContainer Header() => HeaderBox;
        public IContainer Content() => ContentBox;
    }

    internal class DocumentContainer : IDocumentContainer
    {
        internal readonly List<PageDescriptor> Pages = new List<PageDescriptor>();
    }

    public static class ContainerExtensions
    {
        static Box B(IContainer c) => (Box)c;
        static IContainer Set(IContainer c, Action<Box> set) { set(B(c)); return c; }
        public static IContainer BorderLeft(this IContainer c, float v) => Set(c, b => b.Left = v);
        public static IContainer BorderTop(this IContainer c, float v) => Set(c, b => b.Top = v);
        public static IContainer BorderRight(this IContainer c, float v) => Set(c, b => b.Right = v);
        public static IContainer BorderBottom(this IContainer c, float v) => Set(c, b => b.Bottom = v);
        public static IContainer Border(this IContainer c, float v) => Set(c, b => b.Left = b.Top = b.Right = b.Bottom = v);
        public static IContainer Padding(this IContainer c, float v) => Set(c, b => b.Pad = v);
        public static IContainer Background(this IContainer c, string color) => Set(c, b => b.Background = color);
        public static IContainer Height(this IContainer c, float v) => Set(c, b => b.FixedHeight = v);
        public static IContainer AlignLeft(this IContainer c) => Set(c, b => b.Align = XStringAlignment.Near);
        public static IContainer AlignCenter(this IContainer c) => Set(c, b => b.Align = XStringAlignment.Center);
        public static IContainer AlignRight(this IContainer c) => Set(c, b => b.Align = XStringAlignment.Far);
        public static IContainer AlignMiddle(this IContainer c) => Set(c, b => b.Middle = true);
        public static IContainer ColumnSpan(this IContainer c, uint span) => Set(c, b => b.Span = (int)span);
        public static void Element(this IContainer c, Action<IContainer> handler) => handler(c);
        public static void Text(this IContainer c, string text) => Text(c, t => t.Span(text));
        public static void Text(this IContainer c, Action<TextDescriptor> handler) { var t = new TextDescriptor(); handler(t); B(c).Text = t.Parts; }
        public static void Table(this IContainer c, Action<TableDescriptor> handler) { var t = new TableDescriptor(); handler(t); B(c).Table = t; }
        public static void Page(this IDocumentContainer d, Action<PageDescriptor> handler) { var p = new PageDescriptor(); handler(p); ((DocumentContainer)d).Pages.Add(p); }
    }

    public class Document
    {
        readonly DocumentContainer container = new DocumentContainer();

        static Document()
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            GlobalFontSettings.FallbackFontResolver = new FailsafeFontResolver();
        }

        public static Document Create(Action<IDocumentContainer> handler)
        {
            var d = new Document();
            handler(d.container);
            return d;
        }

        /// <summary>Lays every page descriptor out (its content table over as many sheets as it needs) and saves the PDF.</summary>
        public void GeneratePdf(string filePath)
        {
            var sheets = new List<(PageDescriptor Page, List<List<(Box, int)>> Rows)>();
            foreach (var p in container.Pages)
            {
                float top = p.PageMargin + Height(p.HeaderBox, p.Style), bottom = p.PageSize.Height - p.PageMargin;
                var table = p.ContentBox.Table;
                var head = table == null ? new List<List<(Box, int)>>() : Rows(table.Head.Cells, table.Columns.Widths.Count);
                var rows = table == null ? new List<List<(Box, int)>>() : Rows(table.Body.Cells, table.Columns.Widths.Count);
                float headHeight = head.Sum(r => RowHeight(r, p.Style));
                var sheet = new List<List<(Box, int)>>();
                float y = top + headHeight;
                foreach (var r in rows)
                {
                    float h = RowHeight(r, p.Style);
                    if (y + h > bottom && sheet.Count > 0) { sheets.Add((p, sheet)); sheet = new List<List<(Box, int)>>(); y = top + headHeight; }
                    sheet.Add(r); y += h;
                }
                sheets.Add((p, sheet));
            }

            using (var pdf = new PdfSharp.Pdf.PdfDocument())
            {
                for (int i = 0; i < sheets.Count; i++)
                {
                    var (p, rows) = sheets[i];
                    var page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(p.PageSize.Width);
                    page.Height = XUnit.FromPoint(p.PageSize.Height);
                    using (var g = XGraphics.FromPdfPage(page))
                    {
                        var r = new Render(g, p.Style, i + 1, sheets.Count);
                        float w = p.PageSize.Width - 2 * p.PageMargin, x = p.PageMargin, y = p.PageMargin;
                        y += r.Draw(p.HeaderBox, x, y, w);
                        var table = p.ContentBox.Table;
                        // Only the rows of a content table are drawn: the content box's own
                        // border, padding and background, and any text it holds, are left out,
                        // unlike QuestPDF, which renders whatever the content holds.
                        if (table == null) continue;
                        foreach (var row in Rows(table.Head.Cells, table.Columns.Widths.Count).Concat(rows))
                            y += r.DrawRow(row, table.Columns.Widths, x, y, w);
                    }
                }
                pdf.Save(filePath);
            }
        }

        static List<List<(Box, int)>> Rows(List<Box> cells, int columns)
        {
            var rows = new List<List<(Box, int)>>();
            int col = columns;
            foreach (var c in cells)
            {
                if (col + c.Span > columns) { rows.Add(new List<(Box, int)>()); col = 0; }
                rows[rows.Count - 1].Add((c, col));
                col += c.Span;
            }
            return rows;
        }

        internal static float RowHeight(List<(Box Cell, int)> row, TextStyle s) => row.Count == 0 ? 0 : row.Max(c => Height(c.Cell, s));

        internal static float Height(Box b, TextStyle s)
        {
            if (b.FixedHeight.HasValue) return b.FixedHeight.Value;
            // Text always counts as one line of 1.2 times the font size, and a nested table counts
            // only its body cells. QuestPDF instead wraps long text over as many lines as the
            // width needs and also lays out a nested table's header. For example, at size 10 a
            // padded box of 4 is 12 + 8 = 20 points high, however long its text is.
            float inner = b.Table != null ? Rows(b.Table.Body.Cells, b.Table.Columns.Widths.Count).Sum(r => RowHeight(r, s))
                : b.Text != null ? s.Size * 1.2f : 0;
            return inner + 2 * b.Pad;
        }

        sealed class Render
        {
            readonly XGraphics g; readonly TextStyle style; readonly int page, total; readonly XFont font;
            public Render(XGraphics g, TextStyle style, int page, int total) { this.g = g; this.style = style; this.page = page; this.total = total; font = new XFont("Arial", style.Size); }

            public float DrawRow(List<(Box Cell, int Col)> row, List<float> widths, float x, float y, float w)
            {
                float h = RowHeight(row, style), sum = widths.Sum();
                foreach (var (cell, col) in row)
                {
                    float cx = x + w * widths.Take(col).Sum() / sum, cw = w * widths.Skip(col).Take(cell.Span).Sum() / sum;
                    Draw(cell, cx, y, cw, h);
                }
                return h;
            }

            public float Draw(Box b, float x, float y, float w, float? rowHeight = null)
            {
                float h = rowHeight ?? Height(b, style);
                // Only the six hex digits of #RRGGBB are expected, and the alpha is forced to full
                // opacity. QuestPDF also accepts #AARRGGBB colours with transparency, which this
                // stub would draw opaque.
                if (b.Background != null) g.DrawRectangle(new XSolidBrush(XColor.FromArgb(int.Parse(b.Background.TrimStart('#'), NumberStyles.HexNumber) | unchecked((int)0xFF000000))), x, y, w, h);
                if (b.Table != null)
                {
                    float ty = y + b.Pad;
                    foreach (var r in Rows(b.Table.Body.Cells, b.Table.Columns.Widths.Count)) ty += DrawRow(r, b.Table.Columns.Widths, x + b.Pad, ty, w - 2 * b.Pad);
                }
                else if (b.Text != null)
                {
                    string text = string.Concat(b.Text.Select(t => t(page, total)));
                    var rect = new XRect(x + b.Pad, y + b.Pad, Math.Max(0, w - 2 * b.Pad), Math.Max(0, h - 2 * b.Pad));
                    var format = new XStringFormat { Alignment = b.Align, LineAlignment = b.Middle ? XLineAlignment.Center : XLineAlignment.Near };
                    g.DrawString(text, font, XBrushes.Black, rect, format);
                }
                Line(b.Left, x, y, x, y + h); Line(b.Top, x, y, x + w, y);
                Line(b.Right, x + w, y, x + w, y + h); Line(b.Bottom, x, y + h, x + w, y + h);
                return h;
            }

            void Line(float width, float x1, float y1, float x2, float y2) { if (width > 0) g.DrawLine(new XPen(XColors.Black, width), x1, y1, x2, y2); }
        }
    }
}
