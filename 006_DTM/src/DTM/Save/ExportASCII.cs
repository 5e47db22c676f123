/*
 * Writes a DTM's vertices to a text file, one row per vertex, either comma-separated or
 * space-separated. Export first builds one list of formatted strings per chosen column, in the
 * order given by ExportASCIIParams.Columns. FormatForExport then picks the separator and can pad
 * every cell of a column to that column's widest cell. Finally the rows are joined and written
 * out. Export returns false for a DTM without vertices, or when anything inside its try block
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using System.IO;

namespace DTM.DTM.Save
{
    internal class ExportASCIIParams
    {
        public string FileName { get; set; }

        public ASCIIExportFormat Format { get; set; } = ASCIIExportFormat.XYZ;

        /// <summary>
        /// The columns, should not be null. Will contain all columns by default. 
        /// To exclude a column, enter all columns to include in the array.
        /// !! The order of the columns matter, <see cref="ASCIIColumns.ColumnX"/> will be first, followed by <see cref="ASCIIColumns.ColumnY"/>, etc..
        /// </summary>
        public ASCIIColumns[] Columns
        {
            get { return columns; }
            set { columns = value; }
        }
        /// <summary>
        /// If true, will pad the left with the padding char so that all rows are equal length
        /// </summary>
        public bool PadColumnsRight { get; set; } = true;

        public int DecimalPlaces { get; set; } = 3;

        public char PaddingChar { get; set; } = ' ';

        private ASCIIColumns[] columns;

        public ExportASCIIParams()
        {
            // Starts with every ASCIIColumns value, in declaration order.
            Columns = Enum.GetValues(typeof(ASCIIColumns)).Cast<ASCIIColumns>().ToArray();
        }
    }

    internal class ExportASCII
    {
        public static bool Export(ExportASCIIParams options, DtmObject dtm)
        {
            if (dtm.Vertices == null || dtm.Vertices.Count == 0)
                return false;

            var columnOrder = options.Columns;
            // Creates one list per selected column; a column listed twice makes ToDictionary
            // throw, and that happens before the try block.
            var columns = columnOrder.ToDictionary(x => x, x => new List<string>());
            // Adds one cell to every selected column for the vertex at rowIndex; rowName is the
            // row number written into the Name column.
            Action<int, int> AppendToColumns = (rowIndex, rowName) =>
            {
                foreach (var column in columnOrder)
                {
                    switch (column)
                    {
                        case ASCIIColumns.Name:
                            columns[column].Add(rowName.ToString());
                            break;
                        case ASCIIColumns.ColumnX:
                            // Coordinates use the 0.000 pattern, so 12.3456 becomes 12.346.
                            columns[column].Add(dtm.Vertices[rowIndex].X.ToStringInvariant("0.000"));
                            break;
                        case ASCIIColumns.ColumnY:
                            columns[column].Add(dtm.Vertices[rowIndex].Y.ToStringInvariant("0.000"));
                            break;
                        case ASCIIColumns.ColumnZ:
                            columns[column].Add(dtm.Vertices[rowIndex].Z.ToStringInvariant("0.000"));
                            break;
                        default:
                            break;
                    }
                }
            };

            try
            {
                int i = 1, numRows = 0;
                for (int j = 0; j < dtm.Vertices.Count; j++)
                {
                    // Row names count up from 1, so vertex 0 is row 1.
                    AppendToColumns(j, i++);
                    numRows++;
                }

                // FileMode.Create overwrites any existing file with the same name.
                using (var file = new FileStream(options.FileName, FileMode.Create))
                using (var writer = new StreamWriter(file))
                {
                    FormatForExport(options, columns, out char separator);

                    for(i = 0; i < numRows; i++)
                    {
                        // Each row takes the i-th cell of every column in the chosen order; with
                        // XYZ and columns Name, X, Y, Z a row reads like "1 10.000 20.000 5.000".
                        var rowLine = string.Join(separator.ToString(), columnOrder.Select(x => columns[x][i]));
                        writer.WriteLine(rowLine);
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        private static void FormatForExport(ExportASCIIParams options, Dictionary<ASCIIColumns, List<string>> columnOrder, out char separator)
        {
            // Any format other than CSV or XYZ keeps this '.' separator.
            separator = '.';

            switch (options.Format)
            {
                case ASCIIExportFormat.CSV:
                    separator = ',';
                    break;
                case ASCIIExportFormat.XYZ:
                    separator = ' ';
                    break;
                default:
                    break;
            }

            // Cells are padded on the left to the length of the column's longest cell, so "1.000"
            // next to "12.500" becomes " 1.000" and the column lines up right-aligned.
            if (options.PadColumnsRight)
            {
                foreach (var column in columnOrder)
                {
                    var longestString = column.Value.Max(x => x.Length);
                    for (int i = 0; i < column.Value.Count; i++)
                    {
                        column.Value[i] = column.Value[i].PadLeft(longestString, options.PaddingChar);
                    }
                }
            }
        }
    }
}
