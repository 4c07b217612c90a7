/*
 * Returns the value to mark as chosen for one page type of the group selected in the main window's
 * search result tree. The first binding is the MainWindow, which is used to find the tree by name.
 * The second binding is an int index into the selected group's colSearchGroupType. Paper, online
 * and air page types take the matching media string from the group's search filter, and Union
 * takes the first listCategorySec entry. "선택안함" replaces an empty string or an empty list, and no
 * selected group gives null.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelriTix
{
    public class SelectItemOnSearchGroupConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MainWindow mainWindow = values[0] as MainWindow;
            TreeView treeViewSearchResult = mainWindow.FindName("treeSearchResultGroups") as TreeView;
            SearchGroup searchResultGroup = treeViewSearchResult.SelectedItem as SearchGroup;

            //선택된 그룹 없음
            if(searchResultGroup == null)
                return null;

            // The second binding must hold a boxed int, because the unboxing cast fails for any
            // other numeric type.
            int typeIndex = (int)values[1];

            Object retTagObject = null;
            if (searchResultGroup.colSearchGroupType[typeIndex].Type == SearchGroupPageType.Paper)
            {
                retTagObject = searchResultGroup.searchfilter.papermedia;
                // Only an empty media string is replaced by the placeholder; any other string is
                // returned as it is.
                if (retTagObject.Equals(""))
                    retTagObject = "선택안함";
            }
            else if (searchResultGroup.colSearchGroupType[typeIndex].Type == SearchGroupPageType.Online)
            {
                retTagObject = searchResultGroup.searchfilter.onlinemedia;
                if (retTagObject.Equals(""))
                    retTagObject = "선택안함";
            }
            else if (searchResultGroup.colSearchGroupType[typeIndex].Type == SearchGroupPageType.AirNews)
            {
                retTagObject = searchResultGroup.searchfilter.airmedia;
                if (retTagObject.Equals(""))
                    retTagObject = "선택안함";
            }
            else if (searchResultGroup.colSearchGroupType[typeIndex].Type == SearchGroupPageType.Union)
            {
                // The placeholder is set first and replaced only when the category list has at
                // least one entry. Any page type not matched above leaves the result null.
                retTagObject = "선택안함";
                if (searchResultGroup.searchfilter.listCategorySec.Count > 0)
                    retTagObject = searchResultGroup.searchfilter.listCategorySec.First();
 
            }
            return retTagObject;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
