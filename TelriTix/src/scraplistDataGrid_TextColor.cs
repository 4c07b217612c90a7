/*
 * Chooses the text brush for a scrap list row. While any FennevelArticle is selected, every row is
 * opaque blue (0,0,255). Otherwise a row whose mode and serial both match an entry in the selected
 * article collection is (178,0,255), and anything else is black. A new brush is created for each
 * call.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TelriTix
{
    public class scraplistDataGrid_TextColor : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush scb = new SolidColorBrush();

            Article article = values[0] as Article;
            ObservableCollection<FennevelArticle> SelectedFennevelArticle = values[1] as ObservableCollection<FennevelArticle>;
            ObservableCollection<Article> SelectedArticleCollection = values[2] as ObservableCollection<Article>;

            if (SelectedFennevelArticle != null && SelectedFennevelArticle.Count > 0)
            {
                scb.Color = Color.FromArgb((byte)255, (byte)0, (byte)0, (byte)255);
                return scb;
            }

            if (SelectedArticleCollection != null)
            {
                foreach (Article selectedItem in SelectedArticleCollection)
                {
                    // Both mode and serial must match; equal serials under different modes do not
                    // count as selected.
                    if (selectedItem.nArticleMode == article.nArticleMode &&
                        selectedItem.strSerial == article.strSerial)
                    {
                        scb.Color = Color.FromArgb((byte)255, (byte)178, (byte)0, (byte)255);
                        return scb;
                    }
                }
            }

            scb.Color = Color.FromArgb((byte)255, (byte)0, (byte)0, (byte)0);
            return scb;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
