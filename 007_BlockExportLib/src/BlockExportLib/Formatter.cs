/*
 * Pads numbers and strings to a fixed column width with right or left alignment, using composite
 * format strings for numbers.
 */
using System.Globalization;

namespace BlockExportLib
{
    public enum Aligment { LEFT = 0, RIGHT = 1, CENTER = 2 }

    internal interface Formatter
    {
        string FormatReal(double v);

        string FormatReal(float v);

        string FormatInt(int v);

        string FormatString(string v);
    }

    internal class ColumnWidthFormatter : Formatter
    {
        private short _columnWidth;

        private short _decimalPlaces;
        private string _decimal;

        Aligment _aligment;

        public virtual string FormatReal(double v)
        {
            // With width 6 and 2 decimals the format is "{0,6:0.00}", so 3.14159 becomes "  3.14".
            // Invariant culture keeps the point as the decimal mark.
            string format = "{0," + _columnWidth.ToString() + ":0." + _decimal + "}";
            return string.Format(CultureInfo.InvariantCulture, format, v);
        }

        public virtual string FormatReal(float v)
        {
            return FormatReal((double)v);
        }

        public virtual string FormatInt(int v)
        {
            string format = "{0," + _columnWidth.ToString() + "}";
            return string.Format(format, v);
        }

        public virtual string FormatString(string v)
        {
            // Strings longer than the width are returned whole instead of being cut.
            int add = Math.Abs(_columnWidth) - v.Length;
            if (add < 0)
                return v;
            else if (_aligment == Aligment.LEFT)
                return v.PadRight(v.Length + add);
            else
                return v.PadLeft(v.Length + add);
        }

        /// <summary>
        /// Only LEFT and RIGHT are accepted. LEFT is stored as a negative width, which makes
        /// composite formatting left-align. _decimal holds one zero per decimal place for the
        /// custom numeric format.
        /// </summary>
        public ColumnWidthFormatter(short width, short decimalPlaces, Aligment al)
        {
            if (al == Aligment.CENTER)
                throw new NotSupportedException();

            _decimalPlaces = decimalPlaces;
            _aligment = al;
            _columnWidth = width;
            if (_aligment == Aligment.LEFT)
                _columnWidth *= -1;

            _decimal = "";
            for (int i = 0; i < decimalPlaces; i++)
                _decimal += "0";
        }
    }
}
