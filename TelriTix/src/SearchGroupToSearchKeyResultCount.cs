using System;
using System.Globalization;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// The result counts of the selected search group ("paper / online" or "paper / online / air
    /// news"). The folder list is bound only so that the text is redone when it changes. A folder or
    /// no selection gives "".
    /// </summary>
    public class SearchGroupToSearchKeyResultCount : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SearchGroup searchGroup = values[0] as SearchGroup;
            return searchGroup == null ? "" : searchGroup.strSearchResultAllArtiCount;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
