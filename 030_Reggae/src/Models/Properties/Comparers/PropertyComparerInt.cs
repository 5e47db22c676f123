/*
 * Parses both strings as integers. Unequal integers differ by at least 1, so the tolerance check
 * amounts to exact equality; text that does not parse is never equal.
 */
using System;

namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerInt : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            int d1, d2;
            if (int.TryParse(value1, out d1) &&
                int.TryParse(value2, out d2) &&
                Math.Abs(d1 - d2) < 1e-4)
                return true;
            return false;
        }
    }
}
