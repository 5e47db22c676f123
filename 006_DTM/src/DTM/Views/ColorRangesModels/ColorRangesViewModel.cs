/*
 * Backs the window that edits slope colour ranges. ColorRangesViewModel reads the ranges of the
 * current TriangleSlopeColorSource from ColorSourceManager. It wraps each range in a
 * ColorRangeModel that knows its neighbours, which lets the model show its interval as text.
 * Adding, removing or resetting ranges changes the source first, then Refresh rebuilds every
 * wrapper. Colour changes go straight through to the underlying ColorRange. Notify supplies the
 * change events the bindings rely on, and ColorRangeController opens the window with a fresh view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using DTM.DTM.Markings.Coloring;

namespace DTM.DTM.Views.ColorRangesModels
{
    public class Notify : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Runs the optional action first so that listeners see the new value; propertyName
        /// defaults to the name of the calling member.
        /// </summary>
        protected void OnPropertyChanged(Action? a = null, [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            if (a != null)
                a();

            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    public class ColorRangeModel : Notify
    {
        /// <summary>
        /// Reads the view model's static UIPrecision, so that value must be set before any model is
        /// built.
        /// </summary>
        public static int Precision => ColorRangesViewModel.UIPrecision;

        public ColorRange Source { get; }

        public String StartRange { get; }

        public String EndRange { get; }

        public String RangeString { get; }

        public Color Color
        {
            get
            {
                return Source.Color;
            }
            set
            {
                // The value is stored in the wrapped ColorRange, so the colour source's own range
                // object changes.
                OnPropertyChanged(
                    () => Source.Color = value,
                    "Color");
            }
        }

        public ColorRangeModel(ColorRange previous, ColorRange current, ColorRange next)
        {
            Source = current;

            // The first range shows no lower bound and the last range shows no upper bound; both
            // show "  -" with no % sign.
            StartRange = previous == null
                       ? "  -"
                       : (current.Start).ToStringInvariant("F" + Precision);
            // The upper bound is the next range's start minus one step at the shown precision: a
            // next start of 15 with precision 1 gives 14.9.
            EndRange = next == null
                       ? "  -"
                       : (next.Start - (1 / Math.Pow(10, Precision))).ToStringInvariant("F" + Precision);

            if (previous != null)
                StartRange += " %";
            if (next != null)
                EndRange += " %";


            var label = "Intervall";
            // Each bound is padded to 10 characters so the intervals line up in a list.
            RangeString = $"{label}: [{StartRange.PadLeft(10)} , {EndRange.PadLeft(10)}]";
        }
    }

    public class ColorRangesViewModel : Notify
    {
        /// <summary>
        /// Replaced only by Reset; every other change goes through this same source object.
        /// </summary>
        private TriangleSlopeColorSource currentSource;

        public static int UIPrecision { get; private set; }

        public Color DefaultColor { get; set; }

        public List<ColorRangeModel> Ranges { get; private set; }

        private ColorRangeModel _current;
        public ColorRangeModel Current
        {
            get { return _current; }
            set
            {
                OnPropertyChanged(() => _current = value, "Current");
                // CanRemoveRange depends on Current, so its change is announced as well.
                OnPropertyChanged(null, "CanRemoveRange");
            }
        }

        /// <summary>
        /// At least one range must remain, so removal needs a selection and two or more ranges.
        /// </summary>
        public bool CanRemoveRange => (Current != null) && (Ranges.Count() > 1);

        private string _newRange;
        public string NewRange
        {
            get { return _newRange; }
            set
            {
                var slopeValue = 0D;
                if (value != "")
                {
                    var slope = double.Parse(value, CultureInfo.InvariantCulture);
                    slopeValue = slope;
                }


                OnPropertyChanged(() => _newRange = value, "NewRange");
            }
        }

        public ColorRangesViewModel()
        {
            UIPrecision = TriangleSlopeColorSource.SlopePrecision;
            UIPrecision = 1;

            // The source is fetched once here; Refresh only rereads its Ranges list.
            currentSource = ColorSourceManager.Current;
            Refresh();
        }

        private void Refresh()
        {
            // A new list is built and announced each time so bindings pick up the new instance.
            // The selection is cleared because the old models are gone.
            Ranges = new List<ColorRangeModel>();
            for (int i = 0; i < currentSource.Ranges.Count; i++)
            {
                ColorRange prevRange = i > 0 ? currentSource.Ranges[i - 1] : null;
                ColorRange currRange = currentSource.Ranges[i];
                ColorRange nextRange = i < currentSource.Ranges.Count - 1 ? currentSource.Ranges[i + 1] : null;
                var m = new ColorRangeModel(prevRange, currRange, nextRange);
                Ranges.Add(m);
            }

            OnPropertyChanged(null, "Ranges");
            Current = null;
        }

        // The WPF message box stays in a method of its own, so the model runs where WPF is absent (Mono).
        private static void ShowMessage(string text) => MessageBox.Show(text);

        public void AddRange()
        {
            // Input that is not a number is reported and leaves the ranges unchanged.
            if (!double.TryParse(NewRange, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out double range))
            {
                // Parsing failed
                ShowMessage("Range is not valid!");
                return;
            }

            var index = currentSource.AddRange(range);

            Refresh();
            // This must come after Refresh, which clears Current. A negative index from the source
            // leaves nothing selected.
            Current = index >= 0 ? Ranges[index] : null;
            // Empty text skips parsing in the NewRange setter and clears the input box.
            NewRange = "";
        }

        public void RemoveRange()
        {
            if (Current == null)
            {
                ShowMessage("Please select a range!");
                return;
            }

            // Removes the wrapped ColorRange from the source, then rebuilds all wrappers because
            // the neighbouring bounds change.
            currentSource.RemoveRange(Current.Source);
            Refresh();
        }

        public void Reset()
        {
            // ColorSourceManager.Reset runs first; the current source is then fetched again and
            // the list is rebuilt from it.
            ColorSourceManager.Reset();
            currentSource = ColorSourceManager.Current;
            Refresh();
        }

        public void ChangeCurrentColor(ColorRangeModel range)
        {
            System.Windows.Forms.ColorDialog clrd = new System.Windows.Forms.ColorDialog();
            clrd.Color = range.Color;
            // Only a confirmed dialog changes the colour; cancelling leaves the range as it was.
            if (clrd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                range.Color = clrd.Color;
            }
        }
    }

    public class ColorRangeController
    {
        public static bool Run()
        {
            ColorRangesViewModel viewModel = new ColorRangesViewModel();
            ColorRangesWindow win = new ColorRangesWindow();
            win.DataContext = viewModel;
            // A window closed without a true DialogResult returns false.
            return win.ShowDialog().GetValueOrDefault();
        }
    }

}
