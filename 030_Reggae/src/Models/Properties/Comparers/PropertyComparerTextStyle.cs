/*
 * Parses both strings as name|font|size and requires an equal name, an equal font and sizes within
 * 0.0001. A missing size, or one that does not parse, falls back to 1 before comparing.
 */
using Reggae.Models.Properties.Settings;
using System;

namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerTextStyle : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            var st1 = new TextStyleSettings();
            var st2 = new TextStyleSettings();

            st1.SetFromString(value1);
            st2.SetFromString(value2);

            if (st1.Name != st2.Name)
                return false;
            if (st1.Font != st2.Font)
                return false;
            if (Math.Abs(st1.Size - st2.Size) >= 1e-4)
                return false;

            return true;
        }
    }
}
