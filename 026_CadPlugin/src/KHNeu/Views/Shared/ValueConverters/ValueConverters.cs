/*
 * Defines WPF value converters that map settings and model values to and from their display form
 * in the plugin's views. They cover decimal digit choices, pipe diameters in millimetres, height
 * source radio buttons, percent and permille symbols, and slope arrow images. Each converter
 * stands alone and shares no state. Only the slope arrow converter is one-way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.Drawing.Text;


using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Models;
using CadPlugin.KHNeu.Models.TextDisplay;
using CadPlugin.KHNeu.Views.KHNeuModels;
using CadPlugin.KHNeu.Views.Models;
using CadPlugin.KHNeu.Views.KHNeuSettingsModels;
using System.Reflection.Emit;
using WPF;
using MyUtilities.Geometry;
using GlobalConfig;

namespace CadPlugin.KHNeu.Views.Shared.ValueConverters
{
    internal class DecimalsValueConverter : IValueConverter
    {
        /// <summary>
        /// Maps a digit count from 0 to 5 onto its entry in SettingsModel.Digits; any other value
        /// shows "0".
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = (int)value;
            var d = "0"; //default;

            if (0 <= v && v < 6)
            {
                d = SettingsModel.Digits[v];
            }

            return d;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var s = value as string;
            s = s.Trim();
            // Reverses the lookup by position in the list; text that is not found becomes index 0.
            int i = SettingsModel.Digits.IndexOf(s);
            
            if(i == -1)
                i = 0;

            return i;
        }
    }


    public class DiameterValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Shows metres as whole millimetres, e.g. 0.3 gives 300 and 0.2504 gives 250.
            var doubleValue = (double)value;

            int roundDouble = (int)(Math.Round(doubleValue * 1000.0));
            return roundDouble;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {

                var s = value as string;
                // Accepts both a comma and a point as decimal separator, so "250,5" gives 0.2505
                // metres.
                s = s.Replace(',', '.');

                var v = s.ParseInvariantDouble();

                v /= 1000.0;

                return v;
            }
            catch
            {
                // Any parse failure hands back the original input unchanged instead of a number.
                return value;
            }
        }
    }

    public class HeightTypeValueConverter : IValueConverter
    {
        /// <summary>
        /// Works as a radio button group: each button passes its key as parameter and is checked
        /// only when the enum matches that key; an unknown key gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumValue = (HeightSourceType)value;
            var opt = parameter as string;
            switch(opt)
            {
                case "static":return enumValue == HeightSourceType.Static;
                case "point": return enumValue == HeightSourceType.SelectPoint;
                case "face": return enumValue == HeightSourceType.SelectFace3d;
                case "dtm": return enumValue == HeightSourceType.SelectDTM;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unchecked button writes nothing, so only the button being checked sets the
            // source.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;

            // An unknown parameter falls back to Static.
            var enumValue = HeightSourceType.Static;

            var opt = parameter as string;
            switch (opt)
            {
                case "static": enumValue = HeightSourceType.Static; break;
                case "point": enumValue = HeightSourceType.SelectPoint; break;
                case "face": enumValue = HeightSourceType.SelectFace3d; break;
                case "dtm": return HeightSourceType.SelectDTM;
            }

            return enumValue;
        }
    }


    internal class DisplayScaleValueConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var scale = (DisplayScale)value;
            var result = "";
            switch (scale)
            {
                // Any other scale value shows an empty string.
                case DisplayScale.Percent: result = "%"; break;
                case DisplayScale.Permille: result = "‰"; break;
            }

            return result;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var str = value as string;
            // Any text other than the two symbols maps back to Percent.
            var result = DisplayScale.Percent;

            switch (str)
            {
                case "%":
                    result = DisplayScale.Percent;
                    break;
                case "‰":
                    result = DisplayScale.Permille;
                    break;
            }
            return result;
        }
    }


}

namespace CadPlugin.KHNeu.Views.UserControls.PipeModels
{
    public class SlopeArrowValueConverter : IValueConverter
    {
        /// <summary>
        /// Picks the arrow image from the water direction and the sign of the pipe slope. A
        /// negative slope gives the "-up" variant, and zero or a positive slope gives "-down". Any
        /// other direction leaves only ".png" as the name.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var k = ((KHNeuModel)value);

            var name = "";

            switch (k.WaterDirection)
            {
                case WaterDirection.Downstream:
                    if(k.Pipe.CurrentSlope < 0.0)
                        name = "stream_down-up";
                    else
                        name = "stream_down-down";
                    break;
                case WaterDirection.Upstream:
                    if(k.Pipe.CurrentSlope < 0.0)
                        name = "stream_up-up";
                    else
                        name = "stream_up-down";
                    break;
            }

            name += ".png";

            // The pack URI addresses an image resource of the application under Content/KHNEU.
            var uriString = $"pack://application:,,,/Content/KHNEU/{name}";
            return new Uri(uriString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new NotSupportedException();
        }
    }
}
