using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The outline on the cut image is shown while the page shows the cut image ("..._cut.png").
    /// </summary>
    public class ArticleCutPolygonVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strPath = value as string;
            if (strPath == null)
                return Visibility.Collapsed;

            return strPath.IndexOf("_cut") != -1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
