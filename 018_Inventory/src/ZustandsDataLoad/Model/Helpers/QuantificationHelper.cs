using System.Globalization;

namespace ZustandsDataLoad.Model.Helpers
{
    public static class QuantificationHelper
    {
        /// <summary> The quantification as number: a double as stored, a text read invariant; else null. </summary>
        public static double? ToNumber(object value)
        {
            if (value is double d) return d;
            if (value is string s && double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return null;
        }
    }
}
