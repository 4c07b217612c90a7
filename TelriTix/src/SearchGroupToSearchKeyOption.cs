using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The searched fields of the selected search group (title, contents, ...). A folder or no
    /// selection gives "".
    /// </summary>
    public class SearchGroupToSearchKeyOption : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SearchGroup searchGroup = value as SearchGroup;
            return searchGroup == null ? "" : searchGroup.strKeywordOption;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
