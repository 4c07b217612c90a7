using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The values come in pairs (edited, reference). True when any pair differs, so a Default or
    /// Reset button is enabled only when it would change something.
    /// </summary>
    public class AllVarNoEqual : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            for (int i = 0; i + 1 < values.Length; i += 2)
            {
                if (!Equals(values[i], values[i + 1]))
                    return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
