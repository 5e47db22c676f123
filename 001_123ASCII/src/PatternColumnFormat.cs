/*
 * Holds a column-splitting setting: the divider kind, its value, a comment and whether to skip the
 * first row. For CustomFormat the constructor keeps only digits and spaces, so " 4 x6 " becomes "4
 * 6".
 */
using System.Text;

namespace _123ASCII
{
    public struct PatternColumnFormat
    {
        public string Value;
        public ColumnDivider _Type;
        public string Comment;
        public bool SkipFirstRow;

        public PatternColumnFormat(ColumnDivider type, string value, string comment, bool skipFirstLine)
        {
            Value = value;
            _Type = type;
            Comment = comment;
            SkipFirstRow = skipFirstLine;
            cleanFormat();

        }

        void cleanFormat()
        {
            if (_Type == ColumnDivider.CustomFormat)
            {
                //Remove unsafe characters
                char[] list = Value.Trim().ToArray();
                StringBuilder sb = new StringBuilder();
                foreach (char ch in list)
                    if (ch == (' ') || ('0' <= ch && '9' >= ch))
                        sb.Append(ch);
                Value = sb.ToString();
            }
        }

    }
}
