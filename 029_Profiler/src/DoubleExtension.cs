/*
 * Treats a double as zero when its absolute value is below 0.0001.
 */
using System;

namespace Profiler
{
	public static class DoubleExtension
	{
		public static bool IsZero(this double value)
		{
			if (Math.Abs(value) < 0.0001) return true;
			return false;
		}
	}
}
