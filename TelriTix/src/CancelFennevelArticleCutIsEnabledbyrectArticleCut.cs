using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Cancelling the cut is possible while the article has any cut: rectArticleCut other than the
    /// all-zero "no cut" value, or a cut rectangle in colCuttedRect.
    /// </summary>
    public class CancelFennevelArticleCutIsEnabledbyrectArticleCut : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is Rect && (Rect)values[0] != new Rect(0, 0, 0, 0))
                return true;

            ICollection colCuttedRect = values[1] as ICollection;
            return colCuttedRect != null && colCuttedRect.Count > 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
