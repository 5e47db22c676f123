/*
 * Adds double helpers to the System namespace, so they are visible wherever System is imported.
 * The helpers cover tolerance-based equality and formatting or parsing that ignores the current
 * culture. Two parsing styles differ: the Float-based methods accept exponents but not thousands
 * separators, while the GroupedNumber-based methods accept ',' grouping but not exponents.
 */
using System.Globalization;
using System.Runtime.CompilerServices;

namespace System
{
    public static class DoubleHelper
    {
        /// <summary>
        /// The difference must be strictly less than precision. Example: 1.0 and 1.00000005 are
        /// equal with the default 1e-7.
        /// </summary>
        public static bool AreEqual(this double d1, double d2, double precision = 1E-07)
        {
            double x = Math.Abs(d1 - d2);
            bool v = x < precision;
            return v;
        }

        /// <summary>
        /// Rounds to the given decimals and always writes '.'. Example: 3.14159 with 2 decimals
        /// gives "3.14".
        /// </summary>
        public static string ToStringInvariant(this double d, int decimals = 2)
        {
            string decimalPosition = new string('0', decimals);
            string s = d.ToString("0." + decimalPosition, CultureInfo.InvariantCulture);
            return s;
        }

        /// <summary>
        /// With noInteger the integer part is grouped by ',' (1234.567 with 2 decimals gives
        /// "1,234.57"); the decimal separator is always '.'.
        /// </summary>
        public static string ToStringInvariant(this double d, int decimals, bool noInteger)
        {
            string format = (noInteger ? "#,0." : "0.") + new string('0', decimals);
            return d.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null or empty input returns false with d set to 0. The Float style accepts "1e3" as 1000
        /// but rejects "1,234".
        /// </summary>
        public static bool TryParseDoubleInvariant(string s, out double d)
        {
            d = 0.0;
            if (string.IsNullOrEmpty(s))
                return false;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
            {
                d = v;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same Float style as TryParseDoubleInvariant, so null, empty and grouped text
        /// all give false.
        /// </summary>
        public static bool CheckParseToDoubleInvariant(string s)
        {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        // Parsing in the invariant culture with thousands separators: "1,234.56" is 1234.56.
        const NumberStyles GroupedNumber = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands;

        /// <summary>
        /// Throws on text that fails this style, for example "1e3".
        /// </summary>
        public static double ParseInvariantDouble(this string s) => double.Parse(s, GroupedNumber, CultureInfo.InvariantCulture);

        public static bool IsValidString(this string s) => double.TryParse(s, GroupedNumber, CultureInfo.InvariantCulture, out _);

        public static bool TryParseInvariant(this string s, out double d) => double.TryParse(s, GroupedNumber, CultureInfo.InvariantCulture, out d);
    }
}
