/*
 * Shows shaft build shapes as labelled text for WPF binding.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;
using System;
using System.Windows.Data;


namespace BrameFen.Views.MainWindow.Views.ValueConverters
{
    internal class ShaftShapeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty string is treated like null, and null is shown as rund.
            if ("".Equals(value))
            {
                value = null;
            }

            // A value that is not one of the three shapes falls to the default case and is shown
            // as an empty string.
            var shape = (G305_Aufbauform)(value ?? G305_Aufbauform.rund);
            var retval = "";
            switch (shape)
            {
                case G305_Aufbauform.rund: retval = "R - rund"; break;
                case G305_Aufbauform.eckig: retval = "E - eckig"; break;
                case G305_Aufbauform.andere: retval = "Z - andere"; break;
                default:
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Converting back only casts the incoming value to the enum, so the bound value must
        /// already be a G305_Aufbauform, not the display text.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var shape = (G305_Aufbauform)value;
            return shape;
        }
    }
}
