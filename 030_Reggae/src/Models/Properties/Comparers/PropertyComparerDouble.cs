/*
 * Parses both strings as doubles in the current culture and counts them equal when they differ by
 * less than 0.0001. Text that does not parse is never equal.
 */
using System;

namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerDouble : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            double d1, d2;
            if (double.TryParse(value1, out d1) &&
                double.TryParse(value2, out d2) &&
                Math.Abs(d1 - d2) < 1e-4)
                return true;
            return false;
        }
    }
}
