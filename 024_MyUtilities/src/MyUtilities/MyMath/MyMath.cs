/*
 * Extension forms of the degree and radian conversions, delegating to Helpers.Calculations.
 */
namespace MyUtilities.MyMath
{
    public static class AngleExtensions
    {
        public static double DegreesToRadians(this double degrees) => MyUtilities.Helpers.Calculations.DegreesToRadians(degrees);
        public static double RadiansToDegrees(this double radians) => MyUtilities.Helpers.Calculations.RadiansToDegrees(radians);
    }
}
