/*
 * Parses both strings as name|color layer settings and compares only the name and the color. Parse
 * errors are ignored, so "A|x" falls back to color 1 and equals "A|1".
 */
using Reggae.Models.Properties.Settings;

namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerLayer : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            var lt1 = new LayerSettings();
            var lt2 = new LayerSettings();

            lt1.SetFromString(value1);
            lt2.SetFromString(value2);

            if (lt1.Name != lt2.Name)
                return false;
            if (lt1.Color != lt2.Color)
                return false;

            return true;
        }
    }
}
