/*
 * Converts between System.Drawing.Color and HSLColor. ToRGB applies the standard chroma formula,
 * with the hue split into six 60-degree sectors, and ToHSL reads the hue, saturation and
 * brightness that System.Drawing computes.
 */
using System.Drawing;

namespace System.Drawing
{
    public static class ColorExtensions
    {
        public static Color ToRGB(this MyUtilities.Drawing.HSLColor hsl)
        {
            double hh = hsl.Hue;
            double s = hsl.Saturation;
            double l = hsl.Luminance;

            // c is the chroma, x is the second-largest component, and m lifts all three channels
            // to the luminance. Example: hue 120, saturation 1, luminance 0.5 gives c 1, x 0 and m
            // 0.
            double c = (1 - Math.Abs(2 * l - 1)) * s;
            double x = c * (1 - Math.Abs(((hh / 60) % 2) - 1));
            double m = l - c / 2d;

            int i = 0;
            // Hues of 360 or more wrap into 0..360 to choose the sector; x needs no wrap because
            // its period of 120 degrees divides 360.
            while (hh >= 360)
                hh -= 360;
            if (hh < 60)
                i = 0;
            else if (hh < 120)
                i = 1;
            else if (hh < 180)
                i = 2;
            else if (hh < 240)
                i = 3;
            else if (hh < 300)
                i = 4;
            else if (hh < 360)
                i = 5;

            double r = 0, g = 0, b = 0;
            Action<double, double, double> setValues = (double p1, double p2, double p3) =>
            {
                r = p1;
                g = p2;
                b = p3;
            };
            // Each sector places c and x on different channels. In the example, hue 120 falls in
            // sector 2 and gives (0, 1, 0).
            switch (i)
            {
                case 0:
                    setValues(c, x, 0);
                    break;
                case 1:
                    setValues(x, c, 0);
                    break;
                case 2:
                    setValues(0, c, x);
                    break;
                case 3:
                    setValues(0, x, c);
                    break;
                case 4:
                    setValues(x, 0, c);
                    break;
                case 5:
                    setValues(c, 0, x);
                    break;
            }

            // The cast truncates, so the example gives (0, 255, 0); Color.FromArgb throws when
            // saturation or luminance outside 0..1 pushes a channel outside 0..255.
            int red = (int)((r + m) * 255d);
            int green = (int)((g + m) * 255d);
            int blue = (int)((b + m) * 255d);
            var rgbColor = Color.FromArgb(red, green, blue);
            return rgbColor;
        }

        /// <summary>
        /// System.Drawing gives a hue in degrees from 0 to 360 and brightness and saturation from 0
        /// to 1, passed here as hue, saturation and brightness.
        /// </summary>
        public static MyUtilities.Drawing.HSLColor ToHSL(this Color rgb)
        {
            float h = rgb.GetHue();
            float l = rgb.GetBrightness();
            float s = rgb.GetSaturation();

            var result = new MyUtilities.Drawing.HSLColor(h, s, l);
            return result;
        }
    }
}
