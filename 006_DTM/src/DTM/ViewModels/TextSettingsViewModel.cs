/*
 * Backs a text settings view. Prefix, Suffix and Decimals pass straight through to a
 * TextFormatter. TextHeight and the two offsets are kept as the typed strings and reach the
 * formatter only through Validate, so a bad entry leaves the formatter's previous number in place.
 * Parse failures are stored per property and reported through INotifyDataErrorInfo. Without a
 * formatter argument, every instance shares one static formatter, so edits carry over to the next
 * view model built that way.
 */
using DTM.DTM.Models;
using DTM.DTM.Views;
using DTM.DTM.Views.ColorRangesModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;

namespace DTM.DTM.ViewModels
{
    internal class TextSettingsViewModel : Notify, INotifyDataErrorInfo
    {
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public TextFormatter TextFormatter { get; }

        public DialogResult Result { get; private set; }

        public bool HasErrors => errors.Any();

        /// <summary>
        /// Ten choices, 0 through 9, for the number of decimals.
        /// </summary>
        public int[] AllDecimals => Enumerable.Range(0, 10).ToArray();

        public string Prefix
        {
            get => TextFormatter.Prefix;
            set => TextFormatter.Prefix = value;
        }

        public string Suffix
        {
            get => TextFormatter.Suffix;
            set => TextFormatter.Suffix = value;
        }

        public int Decimals
        {
            get => TextFormatter.Decimals;
            set => TextFormatter.Decimals = value;
        }

        public string TextHeight
        {
            get => textHeight;
            set
            {
                textHeight = value;
                OnPropertyChanged();
                // Text height must parse to at least 0.01; "0" or "abc" keeps the old height and
                // records an error for TextHeight.
                TextFormatter.TextHeight = Validate(value, TextFormatter.TextHeight, 0.01);
            }
        }

        public string OffsetX
        {
            get => offsetX;
            set
            {
                offsetX = value;
                OnPropertyChanged();
                // Offsets have no lower bound beyond double.MinValue, so any parsable number,
                // negative included, is accepted.
                TextFormatter.OffsetX = Validate(value, TextFormatter.OffsetX);
            }
        }

        public string OffsetY
        {
            get => offsetY;
            set
            {
                offsetY = value;
                OnPropertyChanged();
                TextFormatter.OffsetY = Validate(value, TextFormatter.OffsetY);
            }
        }

        /// <summary>
        /// Shared default used when no formatter is passed; changes made through one such view
        /// model are seen by the next.
        /// </summary>
        private static TextFormatter lastFormatter = new TextFormatter();
        private List<DataErrorsChangedEventArgs> errors = new List<DataErrorsChangedEventArgs>();
        private string offsetX;
        private string offsetY;
        private string textHeight;

        public TextSettingsViewModel(TextFormatter textFormatter = null)
        {
            TextFormatter = textFormatter ?? lastFormatter;
            // Going through the setters formats each value with two decimals and validates it, so
            // the formatter gets the rounded text back, e.g. a stored 1.006 becomes "1.01" and
            // then 1.01.
            TextHeight = DoubleHelper.ToStringInvariant(TextFormatter.TextHeight, "N2");
            OffsetX = DoubleHelper.ToStringInvariant(TextFormatter.OffsetX, "N2");
            OffsetY = DoubleHelper.ToStringInvariant(TextFormatter.OffsetY, "N2");
        }

        /// <summary>
        /// Returns the parsed number when it is at least minValue, otherwise defaultValue, the
        /// formatter's current value; the property name comes from the calling setter. Any earlier
        /// error for that property is removed first and re-added on failure, so the list holds at
        /// most one entry per property.
        /// </summary>
        private double Validate(string value, double defaultValue, double minValue = double.MinValue, [CallerMemberName] string property = null)
        {
            var result = defaultValue;
            var error = errors.FirstOrDefault(x => x.PropertyName == property);

            bool needInvoke = false;
            if (error != null)
            {
                needInvoke = true;
                errors.Remove(error);
            }

            // A comma is read as the decimal separator ("0,5" is 0.5); only text that does not parse
            // that way is read with thousands separators, as the "N2" text of 1000 or more is.
            if (!(double.TryParse(value?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)
                  || double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
                || parsed < minValue)
            {
                needInvoke = true;
                errors.Add(new DataErrorsChangedEventArgs(property));
            }
            else result = parsed;

            // Fires when an error was removed, added, or both, as when one bad value replaces
            // another.
            if (needInvoke)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property));
            }
            return result;
        }

        /// <summary>
        /// Yields one generic message per stored error for the property, so at most one.
        /// </summary>
        public IEnumerable GetErrors(string propertyName) =>
            errors.Where(x => x.PropertyName == propertyName).Select(x => "Invalid value.").ToList();

        /// <summary>
        /// Only records the outcome for the caller to read; no window is closed here.
        /// </summary>
        public void Close(DialogResult result)
        {
            Result = result;
        }
    }
}
