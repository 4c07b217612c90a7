using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The visible length of a cut article on the page. rectArticleCut holds how much is cut from
    /// each side in original pixels (X left, Width right; Y top, Height bottom), so the visible
    /// part is (original - start cut - end cut) scaled by on-page / original. For example on-page
    /// 600, original 3000, cuts 500 and 1000 give 300.
    /// </summary>
    public class GridOnPageSizebySizes : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double dOnPage = System.Convert.ToDouble(values[0]);
                double dOrg = System.Convert.ToDouble(values[1]);
                double dCutStart = System.Convert.ToDouble(values[2]);
                double dCutEnd = System.Convert.ToDouble(values[3]);
                if (dOrg != 0)
                    return Math.Max(0, dOnPage / dOrg * (dOrg - dCutStart - dCutEnd));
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
