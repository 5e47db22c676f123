/*
 * Holds the colours of a vehicle and derives a lighter hatch shade for each part of a multi-part
 * vehicle.
 */
using System.Drawing;
using MyUtilities.Drawing;

namespace Autotrack.Models
{
    public class VehicleColor
    {
        public Color ChasisColor { get; set; }
        public Color HatchColor { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// With 3 parts the step is 0.7/3 ≈ 0.233: part 0 adds 0, part 1 adds 0.2 and part 2 adds ≈
        /// 0.433. A single part adds 0.2, and totalVehicles 0 uses a step of 0.1.
        /// </summary>
        public Color GetForVehicleIndex(int i, int totalVehicles = 0)
        {
            const float step = 0.7f;
            float stepScale = 0.1f;

            if (totalVehicles > 0)
                stepScale = step / totalVehicles;

            float lum = 0.2f;
            if (i == 0)
            {
                if (totalVehicles == 1)
                    lum = lum;
                else lum = 0.0f;
            }
            else lum += stepScale * (i - 1);

            var hsl = HatchColor.ToHSL();
            hsl.Luminance += lum;
            // Luminance is capped at 0.95, so later parts never turn fully white.
            if (hsl.Luminance > 0.95f) hsl.Luminance = 0.95f;
            var cx = hsl.ToRGB();
            return cx;
        }

    }
}
