/*
 * Maps a measure-type number, given as text or as an integer, to a drawing color and, if wanted, a
 * one-letter code. The string overload parses and delegates to the int overload, which delegates
 * to the out overload holding the single switch. Any input that does not parse or is outside 1–8
 * yields NoMassnahmeColor (black) and a blank code.
 */
using System;
namespace Isybau2015.Isybau2015.Colors
{
    public static class ArtMassnahmeColors
    {
        public static System.Drawing.Color NoMassnahmeColor { get; private set; } = System.Drawing.Color.Black;

        public static System.Drawing.Color GetArtMassnahmeColor(string s)
        {
            int val;

            // Parsing uses the current culture and the default integer style, so " 3 " gives 3
            // (blue), while null, empty or "3.0" fall back to NoMassnahmeColor.
            if (Int32.TryParse(s, out val))
                return GetArtMassnahmeColor(val);
            else
                return NoMassnahmeColor;
        }

        public static System.Drawing.Color GetArtMassnahmeColor(int i)
        {
            char charCode;
            return GetArtMassnahmeColor(i, out charCode);
        }

        public static System.Drawing.Color GetArtMassnahmeColor(int i, out char charCode)
        {
            var color = NoMassnahmeColor;
            // These defaults are returned unchanged for values outside 1–8: for example, 0 or -1
            // give black and ' '.
            charCode = ' ';
            switch (i)
            {
                case 1:
                    color = System.Drawing.Color.FromArgb(255, 201, 60, 32);
                    charCode = 'N';
                    break;
                case 2:
                    color = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                    charCode = 'E';
                    break;
                case 3:
                    color = System.Drawing.Color.FromArgb(255, 0, 0, 255);
                    charCode = 'R';
                    break;
                case 4:
                    color = System.Drawing.Color.FromArgb(255, 245, 245, 220);
                    charCode = 'P';
                    break;
                case 5:
                    color = System.Drawing.Color.FromArgb(255, 255, 0, 255);
                    charCode = 'B';
                    break;
                case 6:
                    color = System.Drawing.Color.FromArgb(255, 238, 130, 238);
                    charCode = 'S';
                    break;
                // For 7 only the letter is set, and the color stays NoMassnahmeColor.
                case 7:
                    charCode = 'K';
                    break;
                case 8:
                    color = System.Drawing.Color.FromArgb(255, 0, 255, 0);
                    charCode = 'U';
                    break;
            }
            return color;
        }
    }
}
