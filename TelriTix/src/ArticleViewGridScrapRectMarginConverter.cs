using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Keeps the scrap frame off the scroll bars: the right and bottom margins are the parts of the
    /// scroll viewer its viewport does not cover. Values: viewport width and height, the frame's
    /// alignment, scroll viewer width and height. The frame's alignment places it inside what is
    /// left, so it changes nothing here.
    /// </summary>
    public class ArticleViewGridScrapRectMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double dViewportWidth = System.Convert.ToDouble(values[0]);
                double dViewportHeight = System.Convert.ToDouble(values[1]);
                double dActualWidth = System.Convert.ToDouble(values[3]);
                double dActualHeight = System.Convert.ToDouble(values[4]);

                return new Thickness(0, 0, Math.Max(0, dActualWidth - dViewportWidth), Math.Max(0, dActualHeight - dViewportHeight));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return new Thickness(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
