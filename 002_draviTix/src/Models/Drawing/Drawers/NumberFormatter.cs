/*
 * Builds label text for parcels and buildings. It joins a number with an optional subpart using a
 * slash and shortens identifiers to their last six characters. A private helper also arranges the
 * number, subpart and shortened id as centred rows joined by newlines. Every member is static and
 * stateless.
 */
using System;
using System.Linq;

namespace _draviTix.Models.Drawing.Drawers
{
    class NumberFormatter
    {
        /// <summary>
        /// The id must not be null, because Length is read before any check.
        /// </summary>
        private static string CreateIn3Rows(string number, string numberSubpart, string id)
        {
            var lastCount = 6;
            var end = id.Substring(Math.Max(id.Length - lastCount, 0));

            // Only the first row is wrapped in \L and \l; the other two rows are inserted as they
            // are.
            var formats = new[]
            {
                new { Format = @"\L{0}\l", Value = number }, //higher parcel number part
                new { Format = "{0}", Value    = numberSubpart }, //parcel number subpart
                new { Format = "{0}", Value    = $"({end})" } //id
            };


            // Empty number or subpart rows are dropped. The id row is always kept because the
            // parentheses make it non-empty, even for an empty id, so Max below always has at
            // least one row.
            var lines = formats.Where(x => !string.IsNullOrEmpty(x.Value)).ToList();

            var maxChars = lines.Max(x => x.Value.Length);
            lines = lines.Select(x =>
            {
                var val = x.Value;

                var spaces = maxChars - val.Length;

                // A row only one character shorter than the longest is left unpadded. With
                // maxChars 8, a 5-character value gives beforeCount 1 and afterCount 2, and a
                // 7-character value stays as it is.
                if (spaces > 1)
                {
                    var beforeCount = (maxChars - val.Length) / 2;
                    var afterCount = maxChars - val.Length - beforeCount;

                    val = val.PadLeft(beforeCount + val.Length, ' ');
                    val = val.PadRight(afterCount + val.Length, ' ');
                }

                return new { x.Format, Value = val };
            }).ToList();

            var numberText = string.Join("\n", lines.Select(x => string.Format(x.Format, x.Value)));

            return numberText;
        }

        /// <summary>
        /// Examples: ("12", "3") gives "12/3", ("12", null) gives "12", and (null, "3") gives "/3".
        /// </summary>
        private static string GetNumber(string number, string numberSubpart) => $"{number ?? ""}" + (!string.IsNullOrEmpty(numberSubpart) ? "/" + numberSubpart : "");

        /// <summary>
        /// Null becomes an empty string, and any other value keeps only its last six characters, so
        /// "ABCDEFGHIJ" gives "EFGHIJ" and "ABC" is returned whole.
        /// </summary>
        public static string GetDescription(string description)
        {
            if (description == null)
            {
                return "";
            }

            var lastCount = 6;
            var end = description.Substring(Math.Max(description.Length - lastCount, 0));

            return end;
        }

        /// <summary>
        /// Creates the text for <paramref name="number"/> and <paramref name="numberSubpart"/>
        /// </summary>
        /// <param name="number"></param>
        /// <param name="numberSubpart"></param>
        /// <returns></returns>
        public static string GetParcelNumber(string number, string numberSubpart)
        {
            return GetNumber(number, numberSubpart);
        }

        public static string GetParcelPointId(string s) => GetDescription(s);

        /// <summary>
        /// Creates the text for <paramref name="number"/> and <paramref name="numberSubpart"/>
        /// </summary>
        /// <param name="number"></param>
        /// <param name="numberSubpart"></param>
        /// <returns></returns>
        public static string GetBuildingNumber(string number, string numberSubpart)
        {
            return GetNumber(number, numberSubpart);
        }

        public static string GetBuildingDescription(string s) => GetDescription(s);
    }
}
