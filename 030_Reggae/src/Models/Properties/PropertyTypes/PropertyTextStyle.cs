/*
 * A property that only accepts text styles of the form name|font|size.
 */
using Reggae.Models.Properties.Settings;
using System;

namespace Reggae.Models.Properties.PropertyTypes
{
    public class PropertyTextStyle : SingleProperty
    {
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                var es = new TextStyleSettings();
                // Fewer than three parts, or a size that is not a number, makes SetFromString
                // return true, which throws before the value is stored.
                if (es.SetFromString(value))
                {
                    throw new FormatException("TextStyle format is invalid.");
                }

                base.Value = value;
            }
        }

        public PropertyTextStyle(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
