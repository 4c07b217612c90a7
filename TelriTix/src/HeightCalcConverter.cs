using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The far end of a line crossing the article block on screen, at the block's zoomed
    /// height: the height plus the head, or for a quarter turn (1 or 3) the width. Values: zoom ratio, on-page width, on-page height, head height, rotation code.
    /// </summary>
    public class HeightCalcConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double dRatio = System.Convert.ToDouble(values[0]);
                double dWidth = System.Convert.ToDouble(values[1]);
                double dHeight = System.Convert.ToDouble(values[2]);
                double dHead = System.Convert.ToDouble(values[3]);
                int nRotate = System.Convert.ToInt32(values[4]);
                bool bTurned = nRotate == 1 || nRotate == 3;

                return bTurned ? dWidth * dRatio : (dHeight + dHead) * dRatio;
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
