/*
 * A property with no value check, used for Char, Bool and unrecognised types.
 */
namespace Reggae.Models.Properties.PropertyTypes
{
    public class PropertyString : SingleProperty
    {
        public PropertyString(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
