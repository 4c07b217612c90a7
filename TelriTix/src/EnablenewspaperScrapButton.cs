using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The scrap cut button is enabled while another cut mode is chosen, so the current mode's
    /// button cannot be pressed again.
    /// </summary>
    public class EnablenewspaperScrapButton : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is CustomCut && (CustomCut)value == CustomCut.Scrap);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
