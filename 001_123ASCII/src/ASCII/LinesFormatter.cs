/*
 * Turns raw text lines into a table of string columns, marking each line as blank, comment or
 * data. FormatSourceFile reads the pattern first: comment markers, then either whitespace
 * splitting, one custom separator token, or fixed character cut-off positions. It classifies each
 * line with CheckIsLineComment and adds exactly one table row and one CommentsRowFlags entry per
 * source line, so table indexes match source line indexes. GetFirstValidRow depends on that
 * pairing, while FindFirstValidRow works on the raw lines.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace _123ASCII.ASCII
{
	/// <summary>
	/// Performs the data file parsing prior to column parsing
	/// </summary>
	class LinesFormatter
	{
		/// <summary>
		/// Number of coment lines in loaded source file.
        /// </summary>
		public int NumberOfCommentLines {get; private set;}
		
		/// <summary>
		/// Number of blank lines in loaded source file.
        /// </summary>
        public int NumberOfBlankRows { get; private set; }

        /// <summary>
        /// List of information of every single line is it comment-true or not-false.
        /// </summary>
        public List<bool>? CommentsRowFlags { get; private set; }

        /// <summary>
        /// Largest column count among data rows; blank and comment rows do not count.
        /// FormatSourceFile only raises it and never resets it, so a larger value from an earlier
        /// call stays unless the caller sets it back.
        /// </summary>
        public int MaximumColumnsInRow { get; set; }


        /// <summary>
        /// Formats loaded file into Table <List<List<string>
        /// </summary>
        /// <param name="pattern">Definition how to differentiate between two adjacent columns.</param>
        /// <param name="source">Lines from source file.</param>
        /// <param name="table">Returns the parsed rows of the source file.</param>
        /// <returns>Returns true when the source file was formatted.</returns>
        public bool FormatSourceFile(PatternColumnFormat pattern, string[] source, ref List<List<string>> table)
        {

            // A null source throws before anything is reset, so counters and flags from the
            // previous call remain.
            if (source == null) throw new NullReferenceException("Source cannot be null!");
            table = new();

            CommentsRowFlags = new();

            NumberOfBlankRows = 0;
			NumberOfCommentLines = 0;

			string[]? commentLines = null;

            int[]? _cutOffPoints = null;
            string[]? _columnSeparator = null;
            
            // Markers are space-separated tokens, e.g. "# //" gives "#" and "//"; any of them
            // marks a line that starts with it after leading whitespace.
            commentLines = pattern.Comment.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // An empty comment pattern gives no tokens, which here means that there are
            // no comment markers.
            if (commentLines.Length == 0) commentLines = null;

            CommentsRowFlags = new();
            if (pattern._Type == ColumnDivider.BlankSpace)
            {
                _columnSeparator = new string[] { " " };
            }
            else if(pattern._Type == ColumnDivider.CustomCharacter)
            {

                // Only the first space-separated token of Value is kept, and each of its
                // characters becomes a separator below; e.g. ";," splits "1;2,3" into 1, 2 and 3.
                _columnSeparator = Regex.Split(pattern.Value, " ");
                if (_columnSeparator != null)
                {
                    if (_columnSeparator.Length > 1) _columnSeparator = new[] { _columnSeparator[0] };
                    else if (_columnSeparator.Length == 0) throw new Exception();
                }
                else throw new Exception();
                
            }
            else
            {

                // Value lists absolute character positions where columns begin, separated by any
                // whitespace; an empty value becomes a single cut-off at 0.
                string value = pattern.Value;
                value = Regex.Replace(value, @"\s+", " ");

                if (string.IsNullOrEmpty(value)) value = "0";
                string[] strValues = Regex.Split(value, " ");

                _cutOffPoints = new int[strValues.Length];

                for(int i = 0; i < strValues.Length; i++)
                {
                    _cutOffPoints[i] = int.Parse(strValues[i]);
                }

            }

            for (int lineIndex = 0; lineIndex < source.Length; lineIndex++)
            {
                string line = source[lineIndex];

                LineType isCommentLine = CheckIsLineComment(line, commentLines);
                // The skipped first row is stored as a comment even when it is blank, so it counts
                // in NumberOfCommentLines, not NumberOfBlankRows.
                if (lineIndex == 0 && pattern.SkipFirstRow) isCommentLine = LineType.COMMENT;
                switch (isCommentLine)
                {
                    case LineType.BLANK:
                        {
                            // Blank and comment rows still get a flag and a one-cell row, which
                            // keeps table, flags and source lines on the same index.
                            CommentsRowFlags.Add(true);
                            table.Add(new List<string>() { "" });

                            NumberOfBlankRows++;
                            continue;
                        }
                    case LineType.COMMENT:
                        {
                            CommentsRowFlags.Add(true);
                            table.Add(new List<string>() { line });

							NumberOfCommentLines++;

                            continue;
                        }
                    case LineType.OTHER:
                        CommentsRowFlags.Add(false);
                        break;

                }


                if (pattern._Type == ColumnDivider.CustomCharacter || pattern._Type == ColumnDivider.BlankSpace)
                {
                    string[]? columns = null;

                    // The capturing group makes Regex.Split also return the last whitespace
                    // character of each run; e.g. "A  B\tC" gives A, " ", B, "\t", C, and the loop
                    // below keeps A, B, C.
                    if (pattern._Type == ColumnDivider.BlankSpace)
                        columns = Regex.Split(line, @"(\s)+");
                    else
                        columns = line.Split(_columnSeparator[0].ToCharArray());

                    List<string>? columnList = new();

                    for (int i = 0; i < columns.Length; i++)
                    {
                        string column = columns[i];
                        // A captured tab trims to empty and is dropped by the next check. Empty
                        // fields are dropped in both modes, so "1;;2" gives two columns and later
                        // columns shift left.
                        if (column != " ")
                        {
                            string editCol = column.Trim();
                            if (!string.IsNullOrEmpty(editCol))
                                columnList.Add(editCol);
                        }
                    }

                    table.Add(columnList);

                    if (columnList.Count > MaximumColumnsInRow)
                        MaximumColumnsInRow = columnList.Count;
                }
                else
                {
                    int col = 0;
                    int lineLenght = line.Length;
                    int columnCount = _cutOffPoints.Length;
                    int lastCol = 0;

                    var columnList = new List<string>();
                    for (; col < columnCount; col++)
                    {
                        // A cut-off beyond the line end takes the rest as the last column and
                        // stops; e.g. cut-offs 0 4 6 on "AB1" give just "AB1".
                        if (_cutOffPoints[col] > lineLenght)
                        {
                            columnList.Add(line.Substring(lastCol));
                            lastCol = lineLenght;
                            break;
                        }


                        int _column = _cutOffPoints[col];
                        int length = _column - lastCol;
                        // A zero or negative width adds nothing, so a leading 0 cut-off yields no
                        // empty first column.
                        if (length > 0)
                            columnList.Add(line.Substring(lastCol, length));

                        lastCol = _cutOffPoints[col];
                    }

					// Text after the last cut-off becomes one more column; e.g. cut-offs 0 4 6 on
					// "AB12CDEFG" give "AB12", "CD" and "EFG".
					if (lastCol < lineLenght) {
                        columnList.Add(line.Substring(lastCol));
                    }

					table.Add(columnList);


					if (columnList.Count > MaximumColumnsInRow)
						MaximumColumnsInRow = columnList.Count;
				}
            }
            return true;
        }

        /// <summary>
        /// Returns BLANK for null, empty or whitespace-only lines, COMMENT when a marker starts at
        /// the first non-whitespace character, otherwise OTHER.
        /// </summary>
        public LineType CheckIsLineComment(string line, string[]? pattern)
        {
            if (string.IsNullOrEmpty(line))
            {
                return LineType.BLANK;
            }

            //Skip blankspaces.
            int begin = 0;
            bool isBlank = false;
            // Only space, tab and newline are skipped; any other character, such as a carriage
            // return, makes the line non-blank.
            while (line[begin] == ' ' || line[begin] == '\t' || line[begin] == '\n')
            {
                begin++;
                if (line.Length == begin)
                {
                    isBlank = true;
                    break;
                }
                    
            }
            if (isBlank)
            {
                return LineType.BLANK;
            }


            //Check if is comment row.
            isBlank = false;
            if (pattern != null && pattern.Length > 0)
            {

                foreach (string comm in pattern)
                {
                    // The search window is only the marker's length from begin, so a match can
                    // only be at begin; with "//", the line "  // x" is a comment but "a // x" is
                    // not.
                    int index = line.IndexOf(comm, begin, Math.Min(comm.Length, line.Length - begin));
                    if (index == begin)
                    {
                        isBlank = true;
                        break;
                    }
                }
                if (isBlank) return LineType.COMMENT;
            }

            return LineType.OTHER;
        }

        /// <summary>
        /// Finds first row that isn't parsed (is not comment)
        /// </summary>
        /// <param name="commentPattern">Comment pattern</param>
        /// <param name="source">source file loaded</param>
        /// <returns>first row that is engineering data or null if there is nothing else (invalid formatting)</returns>
        public string? FindFirstValidRow(string commentPattern, string[] source)
        {
            string[] commentLines = commentPattern.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (commentPattern.Trim() == "")
            {
                commentLines = null;
            }

            // The first-row skip of FormatSourceFile is not applied here, so a header line that is
            // not a comment is returned.
            foreach (var line in source)
            {
                if (CheckIsLineComment(line, commentLines) == LineType.OTHER)
                    return line;
            }

            return null;
        }

        /// <summary>
        /// Uses the flags from the FormatSourceFile call that built this table, whose rows line up
        /// with them one to one; returns null when every row is blank or a comment.
        /// </summary>
        public List<string>? GetFirstValidRow(List<List<string>> table)
        {
            for (int line = 0; line < table.Count; line++)
            {
                if (CommentsRowFlags[line]) continue;
                else return table[line];
            }

            return null;
        }


    }
}
