/*
 * Holds a colour as three float components named hue, saturation and luminance, with a readable
 * text form and an equality that compares each component through DoubleHelper.AreEqual with
 * tolerance 0.01.
 */
using System;

namespace MyUtilities.Drawing
{
    public struct HSLColor
    {
        public float Hue { get; set; }
        public float Saturation { get; set; }
        public float Luminance { get; set; }

        public HSLColor(float h, float s, float l)
        {
            Hue = h;
            Saturation = s;
            Luminance = l;
        }

        public override string ToString()
        {
            return $"H={Hue}, S={Saturation}, L={Luminance}";
        }

        public override bool Equals(object obj)
        {
            if (obj is not HSLColor) return false;

            var hsl = (HSLColor)obj;
            // Components are checked in order and the first one DoubleHelper.AreEqual rejects
            // returns false; a non-HSLColor or null argument fails the type test first.
            if (!DoubleHelper.AreEqual(Hue, hsl.Hue, 0.01)) return false;
            if (!DoubleHelper.AreEqual(Saturation, hsl.Saturation, 0.01)) return false;
            if (!DoubleHelper.AreEqual(Luminance, hsl.Luminance, 0.01)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Colours equal within tolerance must hash alike, and tolerance equality does not
            // bucket cleanly, so every colour gives the same hash.
            return 0;
        }
    }

}
