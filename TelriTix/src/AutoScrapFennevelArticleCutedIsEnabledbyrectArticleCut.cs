using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Scrapping the cut part needs a cut: the menu item is enabled while rectArticleCut is not the
    /// all-zero "no cut" value.
    /// </summary>
    public class AutoScrapFennevelArticleCutedIsEnabledbyrectArticleCut : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Rect && (Rect)value != new Rect(0, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
