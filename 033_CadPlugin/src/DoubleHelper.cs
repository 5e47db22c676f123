using System;
using System.Globalization;
using System.Linq;

public static class DoubleHelper
{
    /// <summary>
    /// Cache of custom format strings indexed by decimal places, filled on first use; its length
    /// caps precision at 29 places.
    /// </summary>
    static string[] decimals = new string[30];

    /// <summary>
    /// Converts the specified double, rounded to the specified number of decimal places,
    /// to its equivalent string representation using the invariant culture
    /// </summary>
    public static string ToStringInvariant(double d, int decimalPlaces, bool thousandSeparator = false)
    {
        // Out-of-range requests are clamped instead of throwing: -3 becomes 0 and 40 becomes 29.
        if (decimalPlaces < 0) decimalPlaces = 0;
        if (decimalPlaces >= decimals.Length) decimalPlaces = decimals.Length - 1;

        // For 2 places this stores "0.00".
        if (decimals[decimalPlaces] == null) decimals[decimalPlaces] = "0." + string.Concat(Enumerable.Repeat("0", decimalPlaces));

        var format = decimals[decimalPlaces];

        // A comma between digit placeholders turns on grouping, so 1234.567 with 2 places gives
        // "1,234.57" instead of "1234.57".
        if (thousandSeparator) format = "0," + format;

        return d.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns double, after parsing it from the specified string
    /// using the invariant culture; it might contain a thousands separator,
    /// e.g. "1,234.56" shall be successfully interpreted as the 1234.56 double
    /// </summary>
    public static double ParseInvariantDouble(string s)
    {
        // Exponents, currency symbols and parentheses are not accepted, so "1e3" fails; comma is
        // always the group separator and dot the decimal point, whatever the user's locale.
        var numStyles = NumberStyles.AllowLeadingWhite |
            NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands;
        // Throws on null or unparsable input; use TryParseInvariant when failure is expected.
        return double.Parse(s, numStyles, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Tells whether the specified string can be converted
    /// to a double using the invariant culture
    /// (with all number styles allowed, including thousands separators)
    /// </summary>
    public static bool IsValidString(string s)
    {
        var numStyles = NumberStyles.AllowLeadingWhite |
            NumberStyles.AllowTrailingWhite |
            NumberStyles.AllowLeadingSign |
            NumberStyles.AllowDecimalPoint |
            NumberStyles.AllowThousands;
        // Same styles as ParseInvariantDouble, so a string accepted here also parses there.
        return double.TryParse(s, numStyles, CultureInfo.InvariantCulture, out double d);
    }

    /// <summary>
    /// Tries to parse the specified string to a double
    /// using the invariant culture; NumberStyles allowed when parsing
    /// are AllowLeadingWhite | AllowTrailingWhite |
    /// AllowLeadingSign | AllowDecimalPoint | AllowThousands,
    /// which means that no check for whitespace is going to be performed
    /// </summary>
    public static bool TryParseInvariant(string s, out double d)
    {
        var numStyles = NumberStyles.AllowLeadingWhite |
           NumberStyles.AllowTrailingWhite |
           NumberStyles.AllowLeadingSign |
           NumberStyles.AllowDecimalPoint |
           NumberStyles.AllowThousands;
        // On failure d is left as 0.
        if (!double.TryParse(s, numStyles, CultureInfo.InvariantCulture, out d))
            return false;
        return true;
    }

    [ObsoleteAttribute("Switch to MyUtilities DoubleHelper")]
    public static bool AreEqual(double d1, double d2, double precision)
    {
        // Strictly less than: a precision of 0 never reports equality, while 1.0 and 1.0005 with
        // precision 0.001 are equal.
        var diff = Math.Abs(d1 - d2);
        return diff < precision;
    }
}
