using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Chooses between the article outlines on the paper page and the custom cut layer. While a
    /// custom cut (line, side or layer) is on, the outlines are collapsed; with the parameter 1 the
    /// cut layer is shown instead, only while such a cut is on.
    /// </summary>
    public class ShowPaperViewPagePolygon : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bCustomCut = false;
            if (value is CustomCut)
            {
                CustomCut mode = (CustomCut)value;
                bCustomCut = mode == CustomCut.Line || mode == CustomCut.Side || mode == CustomCut.Layer;
            }

            bool bCutLayer = parameter != null && parameter.ToString() == "1";
            if (bCutLayer)
                return bCustomCut ? Visibility.Visible : Visibility.Collapsed;

            return bCustomCut ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
