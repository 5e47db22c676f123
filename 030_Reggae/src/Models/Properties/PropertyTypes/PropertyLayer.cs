using Reggae.Models.Properties.Settings;
using System;

namespace Reggae.Models.Properties.PropertyTypes
{
    /// <summary>
    /// A property that only accepts layer text of the form name|integer color.
    /// </summary>
    public class PropertyLayer : SingleProperty
    {
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                var es = new LayerSettings();
                es.SetFromString(value);
                // HasError is set when the color part is missing or not an integer. So "Walls|3"
                // is accepted, while "Walls" throws and keeps the old value.
                if (es.HasError)
                {
                    throw new FormatException("Layer format is invalid.");
                }

                base.Value = value;
            }
        }

        public PropertyLayer(IPropertyValuesComparer p) : base(p)
        {
        }
    }
}
