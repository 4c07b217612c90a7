using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// A view's top or left splitter works only while the article view is docked on that side of
    /// that view: values are the article view, its docking mode for the view, the splitter's side,
    /// the view's grid and ParentChanged (a trigger only). A popup window or another parent
    /// disables it.
    /// </summary>
    public class EnableGridSliterbyArticleViewGridValues : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ArticleViewGrid grid = values[0] as ArticleViewGrid;
            if (grid == null || !(values[1] is DockingMode) || !(values[2] is DockingMode))
                return false;

            if (grid.gridWindow != null || grid.Parent == null || !grid.Parent.Equals(values[3]))
                return false;

            return (DockingMode)values[1] == (DockingMode)values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
