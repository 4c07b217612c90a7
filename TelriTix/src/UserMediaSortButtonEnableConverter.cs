using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The user media order applies to papers, so its sort button is enabled only on the paper tab
    /// and the combined tab. The tabs follow the search type order, so the selected index is looked
    /// up there.
    /// </summary>
    public class UserMediaSortButtonEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MainWindow window = Application.Current.MainWindow as MainWindow;
            if (!(value is int) || window == null || window.searchData == null)
                return false;

            int nIndex = (int)value;
            return nIndex == window.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Paper)
                || nIndex == window.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
