using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// The article title turns grey once the article is in the scrap list (matched by serial, as
    /// Article.bIsScrapped does), the same grey the search list uses for scrapped entries, and is
    /// black otherwise. Values: the article and the scrap list.
    /// </summary>
    public class ScrapedArticleListFontColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Article article = values[0] as Article;
            IEnumerable<Article> colScrapArticle = values[1] as IEnumerable<Article>;

            if (article != null && colScrapArticle != null && colScrapArticle.Any(x => x.strSerial == article.strSerial))
                return new SolidColorBrush(Color.FromArgb(255, 140, 140, 140));

            return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
