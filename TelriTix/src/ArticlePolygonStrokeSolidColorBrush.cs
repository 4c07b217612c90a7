/*
 * Picks the outline brush for an article polygon. If the article's strSerial matches any article
 * in the bound collection, the brush is red at alpha 200. Otherwise it is blue at alpha 200 when
 * the pointer flag is true, and faint black at alpha 80 when it is false. The collection match is
 * checked first, so it wins over the pointer state.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.Collections.ObjectModel;

namespace TelriTix
{
    public class ArticlePolygonStrokeSolidColorBrush : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be a boxed bool, because any other value makes this cast throw.
            bool IsPointer = (bool)values[0];
            ObservableCollection<Article> ArticleCollections = values[1] as ObservableCollection<Article>;
            Article referenceArticle = values[2] as Article;

            if(ArticleCollections != null && referenceArticle != null)
            {
                for (int i = 0; i < ArticleCollections.Count; i++)
                {
                    // Matching compares strSerial strings rather than references, so a separate
                    // Article object with the same serial still counts as selected.
                    if (ArticleCollections[i].strSerial == referenceArticle.strSerial)
                    {
                        return new SolidColorBrush() { Color = Color.FromArgb(200, 255, 0, 0) };
                    }
                }
            }

            if (IsPointer == true)
            {
                return new SolidColorBrush() { Color = Color.FromArgb(200, 0, 0, 255) };
            }
            else
            {
                return new SolidColorBrush() { Color = Color.FromArgb(80, 0, 0, 0) };
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
