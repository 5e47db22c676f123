/*
 * Converts doubles to and from text with the invariant culture, so the decimal separator is always
 * '.' whatever the user's locale; the try-parse variant accepts the Float number style and leaves
 * the output at 0 when parsing fails.
 */
using System.Globalization;

namespace DTM
{
  public static class DoubleHelper
  {
    public static string ToStringInvariant(this double d, string format = null)
    {
      if (format == null)
        return d.ToString(CultureInfo.InvariantCulture);
      return d.ToString(format, CultureInfo.InvariantCulture);
    }

    public static double ParseInvariant(string s)
    {
      return double.Parse(s, CultureInfo.InvariantCulture);
    }

    public static bool TryParseInvariant(this string s, out double d)
    {
      d = 0;
      if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
      {
        d = value;
        return true;
      }
      return false;
    }
  }
}
