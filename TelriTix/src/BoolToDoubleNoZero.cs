using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// A side area's size while it is shown (values[1] true), 0 while it is hidden.
    /// </summary>
    public class BoolToDoubleNoZero : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] is bool && (bool)values[1] && values[0] is double)
                return (double)values[0];

            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
