/*
 * Treats two values as equal only when both parse as integers with the same value, so "1" equals
 * "01", but "true" equals nothing.
 */
namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerBool : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            int b1, b2;
            if (int.TryParse(value1, out b1) && int.TryParse(value2, out b2) && b1 == b2)
                return true;

            return false;
        }
    }
}
