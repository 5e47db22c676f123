/*
 * Shows a PipeWaterType as its Isybau string through EntwaesserungConverter. It maps only the
 * three codes back.
 */
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using System;
using SewageUtilities.Pipes;

namespace BrameFen.CADModels.Views.MainWindow.Views.ValueConverters
{
    public class PipeWaterTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = (PipeWaterType)value;
            string isy = BrameFen.Isybau.EntwaesserungConverter.ToIsybauString(type);
            return isy;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast gives null for non-strings, which matches no case.
            switch (value as string)
            {
                case "KR": return PipeWaterType.REGENWASSER;
                case "KS": return PipeWaterType.SCHMUTZWASSER;
                case "KM": return PipeWaterType.MISCHWASSER;
            }
            // Any other input, such as "KX" or null, falls back to REGENWASSER.
            return PipeWaterType.REGENWASSER;
        }
    }
}
