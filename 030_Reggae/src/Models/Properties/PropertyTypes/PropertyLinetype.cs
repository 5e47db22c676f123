/*
 * A property that only accepts linetype text of the form name|number.
 */
using Reggae.Models.Properties.Settings;
using System;

namespace Reggae.Models.Properties.PropertyTypes
{
    public class PropertyLinetype : SingleProperty
    {
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                var es = new LinetypeSettings();
                // SetFromString returns true on an error, so "Dash|0.5" passes, while "Dash"
                // throws a FormatException and the value stays unchanged.
                if (es.SetFromString(value))
                {
                    throw new FormatException("Linetype format is invalid.");
                }

                base.Value = value;
            }
        }

        public PropertyLinetype(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
