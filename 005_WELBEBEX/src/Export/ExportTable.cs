/*
 * Renders columns into fixed-width text lines. It first pads every column to the same row count,
 * then writes one '#'-prefixed line per header row and one 's'-prefixed line per data row. Each
 * column is PaddingLeft + MinimumWidth + PaddingRight wide, and each cell is centred within that
 * width. Neighbouring columns that share a header text in a row are merged into one spanning cell.
 * Create changes the given Columns by appending empty cells to them.
 */
using System.Collections.Generic;
using System.Linq;

namespace WELBEBEX.Export
{
    class ExportTable
    {
        public IReadOnlyList<Column> Columns { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingLeft { get; set; } = 6;

        public ExportTable(IReadOnlyList<Column> columns)
        {
            Columns = columns;
        }

        public List<string> Create()
        {
            // Must run first, so every column has maxDataRow cells.
            FillEmptyDataRows();

            var maxHeader = Columns.Max(x => x.Header.Count);
            var maxDataRow = Columns.Max(x => x.Data.Count);
            // Each line starts with its marker and grows as cells are appended. Every column needs
            // at least maxHeader header entries, or Header[rowIndex] throws.
            var lines = new List<string>(Enumerable.Repeat('#'.ToString(), maxHeader).Concat(Enumerable.Repeat('s'.ToString(), maxDataRow)));
            var seprarator = true;
            for (int rowIndex = 0; rowIndex < maxHeader; rowIndex++)
            {
                var headerRow = Columns.Select(x => x.Header[rowIndex]).ToArray();
                int headerStart = 0;
                for (int headerIndex = 0; headerIndex < headerRow.Length; headerIndex++)
                {
                    var text = headerRow[headerIndex];
                    // The loop continues while the next text matches. When the text changes or the
                    // row ends, it emits one cell spanning headerStart to the current index,
                    // giving, for example, one cell over columns 0–2 and one over columns 3–5.
                    if (headerIndex + 1 < headerRow.Length)
                    {
                        if (text == headerRow[headerIndex + 1])
                        {
                            continue;
                        }
                    }

                    var formatHeader = FormatHeader(text, startColumn: headerStart, endColumn: headerIndex, useSeparator: seprarator);
                    lines[rowIndex] += formatHeader;

                    headerStart =headerIndex + 1;
                }
            }

            for (int dataIndex = 0; dataIndex < maxDataRow; dataIndex++)
            {
                for (int columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
                {
                    var text = FormatData(columnIndex, dataIndex);
                    var split = "";
                    // Separators go only between columns, never after the last one.
                    if (seprarator && columnIndex + 1 < Columns.Count)
                    {
                        split = '|'.ToString();
                    }
                    lines[dataIndex + maxHeader] += text + split;
                }
            }

            return lines;
        }

        private int GetColumnWidth(Column c) => PaddingLeft + c.MinimumWidth() + PaddingRight;

        private string FormatHeader(string text, int startColumn, int endColumn, bool useSeparator)
        {
            // A span's width is the sum of its column widths plus one per spanned column, so three
            // columns 16 wide give 48 + 3 = 51.
            var span = endColumn - startColumn + 1;

            var m = Columns.Skip(startColumn).Take(span).Sum(x => GetColumnWidth(x));

            if (useSeparator)
            {
                m += span;
            }

            var formatted = AlignCenter(text, m);

            return formatted;
        }

        private string FormatData(int columnIndex, int dataRowIndex)
        {
            var column = Columns[columnIndex];

            if (column.Data.Count <= dataRowIndex)
            {
                return "";
            }

            var data = column.Data[dataRowIndex];

            var t = data.Item;
            var t2 = column.MinimumWidth() + PaddingLeft + PaddingRight;
            var second = AlignCenter(t, t2);

            return second;
        }

        private static string AlignCenter(string text, int totalLength)
        {
            // The smaller half of the free space goes on the left. A 10-character text in 16
            // leaves 6, split 3 and 3; in 17 it leaves 7, split 3 left and 4 right.
            totalLength -= text.Length;
            var left = totalLength / 2;
            var right = totalLength - left;

            var result = text.PadLeft(left + text.Length).PadRight(left + text.Length + right);

            return result;
        }

        private void FillEmptyDataRows()
        {
            var maxDataRow = Columns.Max(x => x.Data.Count);

            for (int i = 0; i < maxDataRow; i++)
            {
                foreach (var column in Columns)
                {
                    if (column.Data.Count <= i)
                    {
                        column.Data.Add(new EmptyItem());
                    }
                }
            }
        }
    }
}
