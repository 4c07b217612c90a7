using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The auto-search group name of the selected search group, as "[name] ". A folder or no
    /// selection gives "".
    /// </summary>
    public class SearchGroupToSearchKeyGroup : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SearchGroup searchGroup = value as SearchGroup;
            return searchGroup == null ? "" : searchGroup.strAutoSearchGroupNameString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
