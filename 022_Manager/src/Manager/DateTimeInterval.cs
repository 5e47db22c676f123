/*
 * Computes time spans between two DateTime values. GetDifference returns end minus start, so an
 * end date in the future gives a positive span.
 */
using System;

namespace Manager
{
    public class DateTimeInterval
    {
        public static int DaysLeft(DateTime start, DateTime end)
        {
            int result = 0;
            // Subtract two DateTime instances to get a TimeSpan.
            TimeSpan span = GetDifference(start, end);

            return result;
        }

        public static TimeSpan GetDifference(DateTime start, DateTime end)
        {
            return end - start;
        }

    }
}
