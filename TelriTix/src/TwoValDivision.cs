using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// values[0] / values[1], for example an on-page width 600 over an original width 3000 gives
    /// the overlay scale 0.2. A zero or missing divisor gives 0.
    /// </summary>
    public class TwoValDivision : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double dDivisor = System.Convert.ToDouble(values[1]);
                if (dDivisor != 0)
                    return System.Convert.ToDouble(values[0]) / dDivisor;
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
