/*
 * Compares the raw strings exactly, so case and spacing count.
 */
namespace Reggae.Models.Properties.Comparers
{
    public class PropertyComparerDefault : IPropertyValuesComparer
    {
        public bool AreValuesEqual(string value1, string value2)
        {
            return value1 == value2;
        }
    }
}
