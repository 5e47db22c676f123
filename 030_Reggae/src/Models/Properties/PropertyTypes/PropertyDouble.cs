/*
 * A property whose setter rejects text that does not parse as a double.
 */
namespace Reggae.Models.Properties.PropertyTypes
{
    public class PropertyDouble : SingleProperty
    {
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // The parse result is discarded; a throw here leaves the previous value in place.
                double.Parse(value);
                base.Value = value;
            }
        }

        public PropertyDouble(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
