namespace Autotrack.Helpers
{
    class TireCalculatorHelper
    {
        /// <summary>
        /// The widths are in metres and are converted to whole millimetres. The cast truncates.
        /// </summary>
        public static double DefaultCarTireLength => GetWheelDiameter((int)(DefaultCarTireWidth * 1000), 55, 16);
        public static double DefaultTruckTireLength => GetWheelDiameter((int)(DefaultTruckTireWidth * 1000), 80, 22.5);
        public static double DefaultTrailerTireLength => GetWheelDiameter((int)(DefaultTrailerTireWidth * 1000), 80, 22.5);
        public static double DefaultCarTireWidth => .195;
        public static double DefaultTruckTireWidth => .295;
        public static double DefaultTrailerTireWidth => .315;

        /// <summary>
        /// Calculates the wheel diameter in meters out of the tire spec.
        /// </summary>
        /// <param name="width">the width in milimeters</param>
        /// <param name="profile">the profile height in % of width</param>
        /// <param name="rimDiameterInch">the rim diameter in inch</param>
        /// <returns>wheel diameter in meters.</returns>
        public static double GetWheelDiameter(int width, int profile, double rimDiameterInch)
        {
            // Example for 195/55 R16: 0.195 × 0.55 = 0.10725 per sidewall, twice that is 0.2145,
            // and the rim is 16 × 0.0254 = 0.4064. The total is 0.6209 m.
            double hInM = (width / 1000d) * (profile / 100.0);
            double rimInm = rimDiameterInch * 0.0254;
            return hInM * 2 + rimInm;
        }
    }
}
