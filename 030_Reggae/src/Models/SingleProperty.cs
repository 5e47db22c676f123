/*
 * Abstract base for one editable setting inside a Data node, tracking its current Value, a
 * DefaultValue and the value read from the registry. The constructor subscribes to the object's
 * own PropertyChanged, so any change to Value or RegistryValue recomputes IsRegistryDifferent
 * through the injected comparer. That change then notifies the parent Data, whose handler listens
 * for that property name. A property that is not visible never reports a difference.
 */
using Reggae.Models.Properties;
using System.ComponentModel;
using System;

namespace Reggae.Models
{
    public abstract class SingleProperty : Notify
    {
        public Data Parent { get; set; }
        public bool Visible { get; set; }
        public string Name { get; set; }
        public SupportedType Type { get; set; }
        private string defaulValue = "";
        public string DefaultValue => defaulValue;
        private string _registryValue = "";
        public string RegistryValue
        {
            get => _registryValue;
            set => OnPropertyChanged(() => _registryValue = value);
        }

        public string Label { get; set; }

        private string _value;
        public virtual string Value
        {
            get => _value;
            set => OnPropertyChanged(() => _value = value);
        }

        private bool _valueChanged;
        public bool IsRegistryDifferent {
            get => _valueChanged;
            private set {
                // Visibility is checked only when the flag is assigned; changing Visible later
                // does not recompute it.
                if(Visible == false)
                {
                    value = false;
                }
                OnPropertyChanged(() => _valueChanged = value);
            }
        }
        private IPropertyValuesComparer comparer;
        
        public SingleProperty(IPropertyValuesComparer p)
        {
            comparer = p;
            PropertyChanged += (_, __) =>
            {
                switch (__.PropertyName)
                {
                    case "Value":
                    case "RegistryValue":
                        // Uses the injected comparer rather than string equality, and compares the
                        // backing fields, so an override of Value does not affect this check.
                        this.IsRegistryDifferent = !comparer.AreValuesEqual(_value, _registryValue);
                        break;

                    default:
                        break;
                }
            };
        }
        /// <summary>
        /// Setting Value first recomputes the flag against the registry value, so the flag is
        /// forced false afterwards and a fresh default always starts unflagged.
        /// </summary>
        public void SetDefaultValue(string value)
        {
            defaulValue = value;
            Value = value;
            IsRegistryDifferent = false;
        }

        public override string ToString()
        {
            return Name + ":" + DefaultValue;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares metadata and current and default values; RegistryValue, Parent and the comparer
        /// are not part of equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SingleProperty;
            if (other == null)
                return false;

            if (Visible != other.Visible)
                return false;
            if (Name != other.Name)
                return false;
            if (Label != other.Label)
                return false;
            if (Type != other.Type)
                return false;
            if (Value != other.Value)
                return false;
            if (DefaultValue != other.DefaultValue)
                return false;

            return true;

        }
    }
}
