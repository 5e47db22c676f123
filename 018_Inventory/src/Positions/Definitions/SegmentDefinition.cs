using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventory.Positions.Definitions
{
    /// <summary>
    /// Single segment in a position (for example TR.123.A - there would be 3 segment definitions, TR, 123 and A (single char))
    /// </summary>
    public abstract class SegmentDefinition
    {
        /// <summary>
        /// Maximum number of chars in this definition (for example TR has MaxCharWidth equal to 2)
        /// </summary>
        public int MaxCharWidth { get; }

        public static string SegmentDivider { get => "."; }

        /// <summary>
        /// Start value to presented on start and after counter reset (for example zeros in 00)
        /// </summary>
        public virtual string StartValue { get; set; }

        /// <summary>
        /// FormatValues[n] is a string of n zeros, used as a numeric format to pad to n digits; n
        /// ranges from 0 to 9.
        /// </summary>
        protected static string[] FormatValues { get; }

        static SegmentDefinition()
        {
            int max_chars = 10;
            List<string> values = new List<string>();
            string allZeroString = string.Concat(Enumerable.Repeat("0", max_chars));


            for (int i = 0; i < max_chars; ++i)
            {
                values.Add(allZeroString.Substring(0, i));
            }

            FormatValues = values.ToArray();
        }

        /// <summary>
        /// Widths below 1 are rejected; widths of 10 or more would exceed FormatValues when used
        /// for formatting.
        /// </summary>
        public SegmentDefinition(int charCount)
        {
            if (charCount < 1)
                throw new NotSupportedException("Number of characters must be at least 1!");
            MaxCharWidth = charCount;
        }

        public abstract string GetNextValue(string currentValue);
    }
}
