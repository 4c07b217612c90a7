using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The period and media of the selected search group. A folder or no selection gives "".
    /// </summary>
    public class SearchGroupToSearchKeyInfo2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SearchGroup searchGroup = value as SearchGroup;
            return searchGroup == null ? "" : searchGroup.strKeywordInfo2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
