/*
 * Maps a tab's converter parameter ("path", "mouse" or "steer") to a pack URI for an image in the
 * Autotrack assembly's Images folder, and ignores the bound value. It only converts one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autotrack.Views.DriveView.Models
{
    public class TabImageValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var p = parameter as string;
            string imageName = null;
            switch (p)
            { 
                case "path":
                    imageName = "PathTrack.png";
                    break;
                case "mouse":
                    imageName = "MouseFollow.png";
                    break;
                case "steer":
                    imageName = "Drive.png";
                    break;
            }

            // An unknown or non-string parameter gives null, so the binding receives no image.
            if (imageName == null) return null;
            
            Uri uri1 = new Uri("pack://application:,,,/Autotrack;component/Images/" + imageName);
            return uri1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back always throws.
            throw new NotSupportedException();
        }
    }
}
