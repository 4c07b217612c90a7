using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The outline at 70 % scale is shown while the page shows the 70 % image ("...p70.png"), but
    /// not its cut form ("...p70_cut.png").
    /// </summary>
    public class ArticleP70PolygonVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strPath = value as string;
            if (strPath == null)
                return Visibility.Collapsed;

            return (strPath.IndexOf("p70") != -1 && strPath.IndexOf("_cut") == -1) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
