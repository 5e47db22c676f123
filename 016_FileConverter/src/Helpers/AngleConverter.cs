/*
 * Converts angles between radians, degrees and gon (400 gon per full turn), routing radian
 * conversions through degrees via Calculations; for example, 90° becomes 100 gon and 200 gon
 * becomes 180°.
 */
using MyUtilities.Helpers;

namespace FileConverter.Helpers
{
    internal class AngleConverter
    {
        public static double RadToGon(double angleRad)
        {
            double deg = Calculations.RadiansToDegrees(angleRad);
            return DegToGon(deg);
        }
        public static double GonToRad(double angleGon)
        {
            var deg = GonToDeg(angleGon);
            return Calculations.DegreesToRadians(deg);
        }

        public static double DegToGon(double angleDeg)
        {
            var retGon = angleDeg / 360.0 * 400.0;
            return retGon;
        }
        public static double GonToDeg(double angleGon)
        {
            var retDeg = angleGon / 400.0 * 360.0;
            return retDeg;
        }

    }
}
