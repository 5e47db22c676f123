/*
 * Stores one angle in both degrees and radians. The two factory methods convert the given value
 * once at creation. OneRadian is the number of degrees in a radian.
 */
namespace Profiler
{
	public class Angle
	{
		public const double OneRadian = 57.29577951308232;
		public const string DegreeSymbol = "°";

		public double Degrees { get; private set; }
		public double Radians { get; private set; }

		public static Angle CreateFromRadians(double radians)
		{
			return new Angle(radians, ToDegrees(radians));
		}
		public static Angle CreateFromDegrees(double degrees)
		{
			return new Angle(ToRadians(degrees), degrees);
		}
		private Angle(double radians, double degrees)
		{
			Degrees = degrees;
			Radians = radians;
		}

		public static double ToRadians(double degrees)
		{
			// Example: 90 / 57.2957… gives about 1.5708.
			return (double)degrees / OneRadian;
		}
		public static double ToDegrees(double radians)
		{
			return (double)radians * OneRadian;
		}
	}
}
