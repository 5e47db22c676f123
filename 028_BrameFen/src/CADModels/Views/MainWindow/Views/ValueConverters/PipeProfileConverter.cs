/*
 * Converts between PipeProfile and the G205_Profilart enum in both binding directions through
 * PipeProfileIsybauConverter. Because of the direct casts, a value of any other type fails with an
 * exception instead of passing through.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;
using CadPlugin.Sewage.Pipe3dProfiles;
using System.Globalization;
using System.Windows.Data;
using System;

namespace BrameFen.CADModels.Views.MainWindow.Views.ValueConverters
{
    public class PipeProfileConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PipeProfile profile = (PipeProfile)value;
            G205_Profilart t2 = PipeProfileIsybauConverter.ToG205(profile);
            return t2;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            G205_Profilart isy = (G205_Profilart)value;
            PipeProfile profile = PipeProfileIsybauConverter.FromG205(isy);
            return profile;
        }
    }
}
