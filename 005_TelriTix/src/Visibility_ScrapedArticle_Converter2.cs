using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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

            Article article = values[0] as Article;
            IEnumerable<Article> colScrapArticle = values[1] as IEnumerable<Article>;
            if (article == null)
                return Visibility.Collapsed;

            bool bScrapped = colScrapArticle != null && colScrapArticle.Any(x => x.strSerial == article.strSerial);
            bool bShowScrapped = parameter != null && parameter.ToString() == "1";
            return bScrapped == bShowScrapped ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
