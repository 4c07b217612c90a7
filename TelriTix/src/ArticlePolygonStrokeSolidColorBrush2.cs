/*
 * Two-state outline brush for an article polygon. It returns red at alpha 230 when the article's
 * strSerial appears in the bound collection, and blue at alpha 230 in every other case. That
 * includes a null collection or a null article. There is no pointer input, unlike the three-input
 * stroke converter.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.Collections.ObjectModel;

namespace TelriTix
{
    public class ArticlePolygonStrokeSolidColorBrush2 : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ObservableCollection<Article> ArticleCollections = values[0] as ObservableCollection<Article>;
            Article referenceArticle = values[1] as Article;

            if (ArticleCollections != null && referenceArticle != null)
            {
                for (int i = 0; i < ArticleCollections.Count; i++)
                {
                    // The comparison is by strSerial string, so it finds a copy of the article as
                    // well as the same instance.
                    if (ArticleCollections[i].strSerial == referenceArticle.strSerial)
                    {
                        return new SolidColorBrush() { Color = Color.FromArgb(230, 255, 0, 0) };
                    }
                }
            }

            
             return new SolidColorBrush() { Color = Color.FromArgb(230, 0, 0, 255) };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
