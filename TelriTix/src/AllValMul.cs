using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Multiplies all bound values, for example a zoom ratio 0.5 and a page width 2480 give 1240.
    /// A value that is not a number (still unset) gives 0.
    /// </summary>
    public class AllValMul : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double dResult = 1;
            try
            {
                foreach (object value in values)
                {
                    dResult *= System.Convert.ToDouble(value);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                dResult = 0;
            }
            return dResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
