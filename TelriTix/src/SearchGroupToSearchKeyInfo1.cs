using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The keywords of the selected search group with its excluded words. A folder or no selection
    /// gives "".
    /// </summary>
    public class SearchGroupToSearchKeyInfo1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SearchGroup searchGroup = value as SearchGroup;
            return searchGroup == null ? "" : searchGroup.strKeywordInfo1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
