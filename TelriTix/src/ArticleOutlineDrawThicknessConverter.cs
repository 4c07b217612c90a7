using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The article outline's stroke: the outline thickness of the settings at the current zoom
    /// while outlines on the page are on, 0 otherwise. Values: zoom ratio, enabled, thickness.
    /// </summary>
    public class ArticleOutlineDrawThicknessConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[1] is bool && (bool)values[1])
                    return System.Convert.ToDouble(values[0]) * System.Convert.ToDouble(values[2]);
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
