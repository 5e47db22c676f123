/*
 * View model of the naming dialog: an ordered list of name parts (prefix, pipe type, shaft type,
 * running ID, suffix) plus the numbering options step, digit count and padding. The constructor
 * builds the default parts, copies stored values onto them by Name, sets the move flags and
 * forwards every part's change as a change of the model, so one PropertyChanged subscription sees
 * edits anywhere. Save writes the parts as type-tagged JSON together with the numbering options
 * into the application settings, where loadFromSettings reads them back.
 */
using MyUtilities;
using SewageCommands.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.TextFormatting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SewageCommands.ShaftRename.Views
{
    /// <summary>
    /// One segment of the generated name with its label, value, optional list of allowed values and
    /// the flags the dialog uses to move it.
    /// </summary>
    public class NamePart : Notify
    {
        private bool _include = false;
        private string _displayName;
        private List<string> _supportedValues;
        private bool _canMoveLeft;
        private bool _canMoveRight;
        public string Name { get; }
        public bool Include
        {
            // A part that must be included reads as included even when _include is false.
            get => MustBeIncluded || _include;
            set => OnPropertyChanged(() =>
                _include = value);
        }
        public string DisplayName
        {
            get => _displayName;
            set => OnPropertyChanged(() =>
                _displayName = value);
        }
        public string Value
        {
            // For integer parts, int.Parse throws on non-numeric text before the value is stored,
            // so the previous value stays.
            get => _value; set
            {
                if (IsInteger)
                    int.Parse(value);
                OnPropertyChanged(() => _value = value);
            }
        }
        public List<string> SupportedValues
        {
            get => _supportedValues; set => OnPropertyChanged(() =>
               _supportedValues = value);
        }
        public bool IsInteger { get; set; }
        public bool HasMultipleValues { get; set; } = false;
        public bool MustBeIncluded { get; set; } = false;
        public bool CanMoveLeft
        {
            get => _canMoveLeft; set => OnPropertyChanged(() =>
               _canMoveLeft = value);
        }
        public bool CanMoveRight
        {
            get => _canMoveRight; set => OnPropertyChanged(() =>
               _canMoveRight = value);
        }

        private string _value = "";

        public NamePart(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Copies the stored fields but not Name or DisplayName, so labels always come from the
        /// defaults. Value is checked against this part's own IsInteger flag, since IsInteger is
        /// copied after it.
        /// </summary>
        public void AssignFrom(NamePart p)
        {
            Include = p.Include;
            SupportedValues = p.SupportedValues;
            Value = p.Value;
            HasMultipleValues = p.HasMultipleValues;
            MustBeIncluded = p.MustBeIncluded;
            IsInteger = p.IsInteger;
        }
    }

    /// <summary>
    /// The running-number part; BlockNameBuilder inserts its counter where this part stands.
    /// </summary>
    public class NamePartId : NamePart
    {
        public NamePartId(string name) : base(name)
        {
        }
        /// <summary>
        /// Parsed anew on each read, so it throws if Value holds no integer.
        /// </summary>
        public int StartIndex { get => int.Parse(Value); }
    }

    public class ShaftNameModel : Notify
    {
        List<NamePart> _nameParts;
        int _step = 1;
        int _digitsNr = 2;
        private bool _usePadding;
        private bool _canReselectOrder = true;
        private List<NamePair> _suggestedNames;

        public class NamePair
        {
            public string SourceName { get; set; }
            public string PreviewedName { get; set; }
        }

        public List<NamePart> NameParts
        {
            get => _nameParts; private set => OnPropertyChanged(() =>
                 _nameParts = value);
        }
        /// <summary>
        /// Clamped to at least 1, so 0 or -3 become 1 and numbers always increase.
        /// </summary>
        public int Step
        {
            get => _step; set => OnPropertyChanged(() =>
            {
                if (value < 1)
                    value = 1;
                _step = value;
            });
        }

        /// <summary>
        /// Padding width used by BlockNameBuilder when UsePadding is set; the dialog offers 1 to 10
        /// through Digits.
        /// </summary>
        public int DigitsNr
        {
            get => _digitsNr; set => OnPropertyChanged(() =>
                _digitsNr = value);
        }

        public bool UsePadding
        {
            get => _usePadding; set => OnPropertyChanged(() =>
                _usePadding = value);
        }


        public bool CanReselectOrder
        {
            get => _canReselectOrder; set => OnPropertyChanged(() =>
                _canReselectOrder = value);
        }

        public List<NamePair> SuggestedNames { 
                    get => _suggestedNames; set => OnPropertyChanged(() =>
                _suggestedNames = value);
                    }

        /// <summary>
        /// The parts are hooked only after loading and ordering, so those assignments are not
        /// forwarded as model changes.
        /// </summary>
        public ShaftNameModel()
        {
            NameParts = new List<NamePart>{
                    new NamePart("StreetId")
                    {
                        DisplayName = "PRÄFIX",
                        MustBeIncluded = false,
                        Include = true,
                        HasMultipleValues = false,
                        Value = "",
                    },
                    new NamePart("PipeType")
                    {
                        DisplayName = "ART",
                        MustBeIncluded = false,
                        Include = true,
                        HasMultipleValues = true,
                        SupportedValues = new List<string>
                        {
                            "R","S","M","RW","SW","MW"
                        },
                        Value = "R",
                    },
                    new NamePart("ShaftType")
                    {
                        DisplayName = "TYP",
                        MustBeIncluded = false,
                        Include = true,
                        HasMultipleValues = true,
                        SupportedValues = new List<string>
                        {
                            "SH","ME","AP","RE","HA","S","i","G","H",
                        },
                        Value = "SH",
                    },
                    new NamePartId("StartId")
                    {
                        DisplayName = "START-ID",
                        MustBeIncluded = true,
                        IsInteger = true,
                        Value = "0",
                    },
                    new NamePart("Custom")
                    {
                        DisplayName = "SUFFIX",
                        MustBeIncluded = false,
                        Include = true,
                        HasMultipleValues = false,
                        Value = ""
                    },
                };
            loadFromSettings();
            RefreshOrder();

            foreach (var p in NameParts)
                p.PropertyChanged += (_, __) =>
                    OnPropertyChanged();
        }

        /// <summary>
        /// The inner catch keeps default parts when the stored JSON is missing or invalid; the
        /// outer catch keeps the default options when the settings cannot be read. Step is set
        /// through its property, so a stored value below 1 is clamped.
        /// </summary>
        private void loadFromSettings()
        {
            try
            {
                var settings = RenameSettings.Default;
                try
                {
                    var json = settings.NamePartsOrdered;
                    // Object type names are written and read, so the ID part comes back as
                    // NamePartId and not as a plain NamePart.
                    var jsonSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects };
                    var ordered = JsonConvert.DeserializeObject<List<NamePart>>(json, jsonSettings);
                    if(ordered != null)
                    {

                        // take over the stored values of each part found by its name
                        foreach (var name in NameParts)
                        {
                            // Stored parts are matched by Name; defaults without a stored match
                            // keep their values, and stored parts without a default are ignored.
                            var loadFrom = ordered.FirstOrDefault(x => x.Name == name.Name);
                            if (loadFrom == null)
                                continue;
                            name.AssignFrom(loadFrom);
                        }
                    }
                }
                catch { }
                this.Step = settings.Step;
                this.UsePadding = settings.UsePadding;
                this.DigitsNr = settings.NumberOfDigits;
            }
            catch { }
        }

        public void Save()
        {
            var settings = RenameSettings.Default;
            var jsonSettings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Objects };
            var order = JsonConvert.SerializeObject(NameParts, jsonSettings);
            settings.NamePartsOrdered = order;
            settings.Step = Step;
            settings.UsePadding = UsePadding;
            settings.NumberOfDigits = DigitsNr;
            settings.Save();
        }

        /// <summary>
        /// The first part cannot move left and the last cannot move right.
        /// </summary>
        public void RefreshOrder()
        {
            for(int i=0;i < NameParts.Count; i++)
            {
                NameParts[i].CanMoveLeft = i > 0;
                NameParts[i].CanMoveRight = i +1 < NameParts.Count;
            }
        }

        public void MoveLeft(NamePart part)
        {
            int index = NameParts.IndexOf(part);
            if (index > 0)
            {
                NameParts.RemoveAt(index);
                NameParts.Insert(index - 1, part);
                // A new list is assigned so the NameParts setter raises a change; the in-place
                // RemoveAt and Insert raise none for a bound view.
                NameParts = NameParts.ToList();
                RefreshOrder();
            }
        }

        public void MoveRight(NamePart part)
        {
            int index = NameParts.IndexOf(part);
            if (index + 1 < NameParts.Count)
            {
                NameParts.RemoveAt(index);
                NameParts.Insert(index + 1, part);
                NameParts = NameParts.ToList();
                RefreshOrder();
                RefreshOrder();
            }
        }

        public List<int> Digits { get; } = Enumerable.Range(1,10).ToList();
    }

}
