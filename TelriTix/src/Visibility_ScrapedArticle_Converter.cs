using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// Of the two clip buttons, parameter "0" is shown while the article is not in the scrap list
    /// and "1" while it is (matched by serial). Values: the article and the scrap list.
    /// </summary>
    public class Visibility_ScrapedArticle_Converter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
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
