using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Like Visibility_ScrapedArticle_Converter, with the cut mode as a third value: while a custom
    /// cut (line, side or layer) is on, the cut layer covers the image and this element is
    /// collapsed.
    /// </summary>
    public class Visibility_ScrapedArticle_Converter2 : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length > 2 && values[2] is CustomCut)
            {
                CustomCut mode = (CustomCut)values[2];
                if (mode == CustomCut.Line || mode == CustomCut.Side || mode == CustomCut.Layer)
                    return Visibility.Collapsed;
            }

            return new Visibility_ScrapedArticle_Converter().Convert(values, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
