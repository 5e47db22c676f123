/*
 * Holds one block attribute's display settings: name, prefix, suffix, numeric flag, decimal places
 * and visibility. Whether the value is numeric is decided once in the constructor from the default
 * value; Clone and Assign copy every other setting, while Name stays fixed after construction.
 */
using Newtonsoft.Json;
using System;

#nullable enable
namespace BrameFen.CADModels.AttributeSettings
{
    public class SingleAttributeSettings : Notify
    {
        public string Name { get; }
        public string Prefix { get; set; } = "";
        public string Suffix { get; set; } = "";
        public bool IsDouble { get; set; }

        private bool _isVisible = true;
        public bool IsVisible { get => _isVisible; set => OnPropertyChanged(() => _isVisible = value); }

        public int DecimalPlaces { get; set; } = 2;



        [JsonConstructor]
        public SingleAttributeSettings(string name, string value = "")
        {
            Name = name;
            IsDouble = true;
            // NAME and BEZEICHNUNG, in any letter case, are always text; any other name counts as
            // numeric only when its value parses through DoubleHelper.TryParseInvariant.
            switch (name.ToUpper())
            {
                case "NAME":
                case "BEZEICHNUNG":
                    IsDouble = false;
                    break;
                default:
                    IsDouble = DoubleHelper.TryParseInvariant(value, out var _);
                    break;
            }
        }

        public SingleAttributeSettings Clone()
        {
            // IsDouble is set explicitly in the initializer, so the constructor's guess from the
            // omitted value has no effect on the copy.
            return new SingleAttributeSettings(Name)
            {
                Prefix = Prefix,
                Suffix = Suffix,
                DecimalPlaces = DecimalPlaces,
                IsVisible = IsVisible,
                IsDouble = IsDouble
            };
        }

        public void Assign(SingleAttributeSettings settings)
        {
            Prefix = settings.Prefix;
            Suffix = settings.Suffix;
            IsVisible = settings.IsVisible;
            IsDouble = settings.IsDouble;
            DecimalPlaces = settings.DecimalPlaces;
        }
    }


}
