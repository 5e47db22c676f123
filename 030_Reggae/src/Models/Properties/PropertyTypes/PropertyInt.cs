/*
 * A property whose setter accepts only integer text; "2.5" throws before the stored value changes.
 */
namespace Reggae.Models.Properties.PropertyTypes
{
    public class PropertyInt : SingleProperty
    {
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                int.Parse(value);
                base.Value = value;
            }
        }

        public PropertyInt(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
