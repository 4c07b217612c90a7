/*
 * Returns Visible every time; the work is done through side effects on the row's Article. For a
 * folded article with children, the expander Path turns black, takes the article's geometry, and
 * the rows after it are hidden. Otherwise the geometry is applied when it is not empty, and those
 * rows are shown. The values are read as the Path at index 0, the ListView at index 2 and the row
 * presenter at index 3.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TelriTix
{
    public class PathConfigureToListViewItemVisibility : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            GridViewRowPresenter gridRowThumb = values[3] as GridViewRowPresenter;
            object column = values[4];

            if (gridRowThumb != null)
            {
                // The row's DataContext must be an Article; other rows are left untouched.
                Article article = gridRowThumb.DataContext as Article;

                if (article != null)
                {
                    Path p = values[0] as System.Windows.Shapes.Path;

                    bool bvisualtransform = true;
                    if (article.bIsFolded)
                    {
                        if (!article.ChildCount.Equals(0))
                        {
                            p.Fill = new SolidColorBrush(Colors.Black);
                            p.Data = System.Windows.Media.Geometry.Parse(article.GeometryData);
                            // Setting this false both skips the later geometry step and hides the
                            // child rows below.
                            bvisualtransform = false;
                        }
                    }

                    if (bvisualtransform && !article.GeometryData.CompareTo("").Equals(0))
                    {
                        p.Data = System.Windows.Media.Geometry.Parse(article.GeometryData);
                    }

                    // The child rows are the items whose uniqKey lies from key+1 to
                    // key+ChildCount. Example: key 10 with ChildCount 3 selects keys 11, 12 and
                    // 13. ToList takes a snapshot before the loop changes IsVisible.
                    foreach (Article child in (values[2] as System.Windows.Controls.ListView).Items.Cast<Article>().Where(x => x.uniqKey > article.uniqKey && !(x.uniqKey > article.uniqKey + article.ChildCount)).ToList())
                    {
                        child.IsVisible = bvisualtransform;
                    }
                }
            }
            return System.Windows.Visibility.Visible;
        }

        object[] IMultiValueConverter.ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
