/*
 * Maps a three-letter procedure code to a display color through one switch, grouping the codes
 * into blue, brown, red, light green, magenta and cyan, with DefaultColor (black) for anything
 * else.
 */
namespace Isybau2015.Isybau2015.Colors
{
    public static class Verfahrensbezeichnung
    {
        public static System.Drawing.Color DefaultColor { get; private set; } = System.Drawing.Color.Black;

        public static System.Drawing.Color GetVerfahrensbezeichnung(string s)
        {
            var color = DefaultColor;
            // Matching is exact and case-sensitive, so "ber", " BER" or null match no case and
            // return DefaultColor.
            switch (s)
            {
                case "BER":
                case "UEB":
                case "ATB":
                case "NEU":
                case "RAU":
                case "TEI":
                    color = System.Drawing.Color.Blue;
                    break;

                case "ANS":
                case "AUF":
                case "APR":
                case "VDR":
                    color = System.Drawing.Color.Brown;
                    break;

                case "AVR":
                case "KUR":
                case "LAR":
                case "MON":
                case "NOP":
                case "RED":
                case "RST":
                case "RZV":
                case "RUV":
                case "SCH":
                case "WIK":
                    color = System.Drawing.Color.Red;
                    break;

                case "FLU":
                case "INU":
                case "INL":
                    color = System.Drawing.Color.LightGreen;
                    break;

                // These two codes get the same red as the larger group above, but they sit in a
                // group of their own.
                case "INM":
                case "OLA":
                    color = System.Drawing.Color.Red;
                    break;

                case "OBB":
                case "VFU":
                case "VMO":
                case "AUM":
                case "SSL":
                case "EVA":
                    color = System.Drawing.Color.Magenta;
                    break;

                // LRS is the only code mapped to cyan.
                case "LRS":
                    color = System.Drawing.Color.Cyan;
                    break;
            }
            return color;
        }
    }
}
