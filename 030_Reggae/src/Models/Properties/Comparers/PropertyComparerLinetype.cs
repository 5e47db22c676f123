/*
 * Parses both strings as name|scale, comparing the names exactly and the scales within 0.0001.
 * Parse errors are not checked, so a scale that does not parse counts as 1.
 */
using Reggae.Models.Properties.Settings;
using System;

namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerLinetype : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            var lt1 = new LinetypeSettings();
            var lt2 = new LinetypeSettings();

            lt1.SetFromString(value1);
            lt2.SetFromString(value2);

            if (lt1.Name != lt2.Name)
                return false;
            if (Math.Abs(lt1.Scale - lt2.Scale) >= 1e-4)
                return false;

            return true;
        }
    }
}
