using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The article list of the chosen scrap group. The group's own collection is read from the
    /// group in values[0], since the bound collection in values[1] stays the one of the group that
    /// was chosen when the binding was made.
    /// </summary>
    public class ScrapGroupToScrapArticleList : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScrapGroup scrapGroup = values[0] as ScrapGroup;
            return scrapGroup == null ? null : scrapGroup.colScrapArticle;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
