using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Fills the page and offset rectangles: values are the background brush, bOffsetBackground
    /// and whether this is the offset rectangle. The background goes on the offset area when
    /// bOffsetBackground is set, else on the whole page. The other rectangle stays plain: a white
    /// page, or a transparent offset area that only draws its outline.
    /// </summary>
    public class scrapPageBackground_Rectangle : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Brush brush = values[0] as Brush;
            bool bOffsetBackground = values[1] is bool && (bool)values[1];
            bool bIsOffsetRect = values[2] is bool && (bool)values[2];

            if (bOffsetBackground == bIsOffsetRect)
                return brush;

            return bIsOffsetRect ? Brushes.Transparent : Brushes.White;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
