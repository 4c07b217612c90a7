using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// True while the bound value differs from the parameter. Numbers and enums are compared by
    /// their number, so a mode enum can be matched against an int parameter.
    /// </summary>
    public class ParameterNotEqualsToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IConvertible && parameter is IConvertible && !(value is string) && !(parameter is string))
            {
                return System.Convert.ToInt64(value) != System.Convert.ToInt64(parameter);
            }
            return !Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
