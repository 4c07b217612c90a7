using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The line cut button is enabled while another cut mode is chosen, so the current mode's
    /// button cannot be pressed again.
    /// </summary>
    public class EnablenewspaperLineButton : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is CustomCut && (CustomCut)value == CustomCut.Line);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
