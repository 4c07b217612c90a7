using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// Turns an edit ratio into a uniform scale, for example 0.5 draws the content at half size. A
    /// value that is not a number gives scale 1.
    /// </summary>
    public class RenderTransform_ScaleTransformbyDouble : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double ratio = 1;
            try
            {
                if (value != null)
                    ratio = System.Convert.ToDouble(value);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return new ScaleTransform(ratio, ratio);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
