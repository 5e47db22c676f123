/*
 * Holds the settings for a text label: prefix, suffix, height, decimal count and X/Y offsets.
 * Format builds the label text from a number, and the constructor defaults the height to 1 and the
 * decimals to 2.
 */
namespace DTM.DTM.Models
{ 
    public class TextFormatter
    {
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public double TextHeight { get; set; }
        public int Decimals { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }

        public TextFormatter()
        {
            TextHeight = 1;
            Decimals = 2;
        }

        public string Format(double value)
        {
            // The N2 standard format gives two decimals with group separators.
            var text = value.ToStringInvariant("N2");
            return $"{Prefix}{text}{Suffix}";
        }
    }
}
