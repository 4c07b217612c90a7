using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// The article info caption is black while at least one of its parts (date, page, category,
    /// size; 1 means shown) is on. With none on, the caption holds only the "_" placeholder that
    /// keeps its line, and it is drawn transparent.
    /// </summary>
    public class ArticleInfoFontColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (object value in values)
            {
                if (value is int && (int)value == 1)
                    return new SolidColorBrush(Colors.Black);
            }
            return new SolidColorBrush(Colors.Transparent);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
