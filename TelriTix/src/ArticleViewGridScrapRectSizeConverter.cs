using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// One side of the scrap frame over the article view: the shown part of the image, which is the
    /// smaller of the scroll viewport and the image. Without a visible image the frame covers the
    /// main grid. Values: viewport length, image visibility, image length, main grid length.
    /// </summary>
    public class ArticleViewGridScrapRectSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double dViewport = System.Convert.ToDouble(values[0]);
                double dImage = System.Convert.ToDouble(values[2]);
                double dMainGrid = System.Convert.ToDouble(values[3]);

                if (values[1] is Visibility && (Visibility)values[1] == Visibility.Visible)
                    return Math.Max(0, Math.Min(dViewport, dImage));

                return Math.Max(0, dMainGrid);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
