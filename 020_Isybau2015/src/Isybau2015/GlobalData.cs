/*
 * Converts values to and from the text forms used in the exchange data: integers, doubles,
 * strings, booleans and dates. The ToString overloads pad with PadCharacter and mostly trim again,
 * and doubles are formatted with the invariant culture. ParseDateTime and ParseDouble read back
 * the layouts that the matching ToString overloads write. Booleans have two text forms:
 * "JA"/"NEIN" from ToString and "1"/"0" from BoolToDigit.
 */
using System.Globalization;

namespace Isybau2015
{
    public class GlobalData
    {
        public const string BoolTrue = "JA";
        public const string BoolFalse = "NEIN";

        /// <summary>
        /// Shared and writable by any caller. Trim only removes the padding again while this
        /// character is whitespace; a character such as '0' would stay in the output.
        /// </summary>
        public static char PadCharacter = ' ';

        public static string XMLNamespace { get { return "ns"; } }

        /// <summary>
        /// DWA exchange files carry no XML namespace.
        /// </summary>
        public static string dwaNamespace { get { return ""; } }

        /// <summary>
        /// With trim left on, the padding is removed again, so the result is just the plain number.
        /// With emptyIfDefaultValueOrNull, 0 gives "" (an unset code).
        /// </summary>
        public static string ToString(int value, int length, bool trim = true, bool emptyIfDefaultValueOrNull = false)
        {
            if (emptyIfDefaultValueOrNull && value == 0)
                return "";
            // For example, 42 with length 5 gives "   42" when trim is false. A value longer than
            // length is returned unchanged, never cut.
            string s = value.ToString().PadLeft(length, PadCharacter);
            if (trim)
                s = s.Trim();

            return s;
        }

        public static string ToString(double value, int beforeDecimal, int afterDecimal, bool trim = true)
        {
            string decimals = "0";
            // PadLeft only lengthens, so an afterDecimal of 0 or 1 still gives one decimal place,
            // and 3 gives "000".
            decimals = decimals.PadLeft(afterDecimal, '0');
            // The invariant culture always writes '.' as the separator, which ParseDouble expects.
            // For example, 3.14159 with format "0.00" gives "3.14".
            string formatted = value.ToString("0." + decimals, CultureInfo.InvariantCulture);
            string s = formatted.PadLeft(11, PadCharacter);
            s = s.Trim();

            return s;
        }

        public static string ToString(string s)
        {
            // A null s throws here. The overloads taking emptyIfDefaultValueOrNull check for null
            // before calling this one.
            return s.Substring(0);
        }

        public static string ToString(string s, int length)
        {
            // A string already at or above length comes back unchanged rather than truncated.
            return s.PadLeft(length, PadCharacter);
        }

        public static string ToString(string s, int length, bool emptyIfDefaultValueOrNull)
        {
            // On null, the flag chooses between "" and null. Only non-null strings reach the
            // padding.
            if (s == null)
                return emptyIfDefaultValueOrNull ? "" : null;
            return ToString(s, length);
        }

        public static string ToString(string s, bool emptyIfDefaultValueOrNull)
        {
            if (s == null)
                return emptyIfDefaultValueOrNull ? "" : null;
            return ToString(s);
        }

        public static string ToString(bool b)
        {
            if (b)
                return BoolTrue;
            else
                return BoolFalse;
        }

        public static string ToString(DateTime date, IsybauDateTimeFormat format)
        {
            string s;
            switch (format)
            {
                case IsybauDateTimeFormat.Date:
                    // Gives a four-digit year and two-digit month and day joined by hyphens. This
                    // is the layout ParseDateTime reads by position.
                    s = string.Format("{0:0000}-{1:00}-{2:00}", date.Year, date.Month, date.Day);
                    break;
                case IsybauDateTimeFormat.YearMonth:
                    s = string.Format("{0:0000}-{1:00}", date.Year, date.Month);
                    break;
                case IsybauDateTimeFormat.Year:
                    s = string.Format("{0:0000}", date.Year);
                    break;
                case IsybauDateTimeFormat.Time:
                    s = string.Format("{0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
                    break;
                default:
                    // An unknown format value yields the text "Error" instead of throwing.
                    s = "Error";
                    break;
            }

            return s;
        }

        public static DateTime ParseDateTime(string s, IsybauDateTimeFormat format)
        {
            // An unknown format leaves this default value, so the caller gets DateTime's minimum
            // rather than an exception.
            DateTime date = default(DateTime);
            string t = s.Trim();
            switch (format)
            {
                case IsybauDateTimeFormat.Date:
                    // Fields are read at fixed positions (year 0-3, month 5-6, day 8-9) and the
                    // separators are not checked. Input that is too short throws from Substring.
                    date = new DateTime(int.Parse(t.Substring(0, 4)), int.Parse(t.Substring(5, 2)), int.Parse(t.Substring(8, 2)));
                    break;
                case IsybauDateTimeFormat.YearMonth:
                    date = new DateTime(int.Parse(t.Substring(0, 4)), int.Parse(t.Substring(5, 2)), 1);
                    break;
                case IsybauDateTimeFormat.Year:
                    date = new DateTime(int.Parse(t.Substring(0, 4)), 1, 1);
                    break;
                case IsybauDateTimeFormat.Time:
                    // Only the time part matters here; the date part is a fixed placeholder day.
                    date = new DateTime(2000, 1, 1, int.Parse(t.Substring(0, 2)), int.Parse(t.Substring(3, 2)), int.Parse(t.Substring(6, 2)));
                    break;
            }

            return date;
        }

        public static bool ParseBool(string s)
        {
            s = s.TrimStart();
            // Only the first character after leading spaces is checked, and just '1', 't' or 'T'
            // mean true. An empty or all-blank string throws on s[0].
            return s[0] == '1' || s[0] == 't' || s[0] == 'T';
        }

        public static string BoolToDigit(bool b)
        {
            if (b)
                return "1";
            else
                return "0";
        }

        public static double ParseDouble(string value)
        {
            // The separator is '.' whatever the machine culture is. Text that is not a number
            // throws.
            return double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
