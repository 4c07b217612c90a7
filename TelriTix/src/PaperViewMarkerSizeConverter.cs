using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// 신문 확대 축소 모드에서 확대 축소에 따른 마커 크기 설정. Marker size equals raw size × zoom ratio ×
    /// page factor, as PaperViewMarkerMarginConverter does for the position: 0.7 on a "p70" page.
    /// </summary>
    public class PaperViewMarkerSizeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double size = 0;
            try
            {
                int nSize = (int)values[0];
                double ratio = (double)values[1];
                string strPaperRatio = (string)values[2];
                double PaperR = 1;
                if (strPaperRatio.IndexOf("p70") > -1)
                    PaperR = 0.7;

                size = nSize * ratio * PaperR;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return size;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
