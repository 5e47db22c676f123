namespace Klotoida.Infrastructure
{
    internal static class StringExtensions
    {
        /// <summary>Parses in the invariant culture; a decimal comma counts as a point ("12,5" gives 12.5).</summary>
        public static double ParseDoubleInvariant(this string s) => s.Replace(',', '.').ParseInvariantDouble();
    }
}
