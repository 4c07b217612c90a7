/*
 * Reports whether the current search page of a group is fully selected. The first binding may be a
 * SearchGroupType or a SearchGroupTypeTotal. Each keeps its own page collection and a
 * SearchPageIndex, and the converter reads IsSelectAll from the page at that index. Any other
 * input yields false, as does an index of -1 or an empty page collection.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelriTix
{
    //전체선택 여부를 SelectedAll로 가지고 있는 그룹 목록을 이용해서 전체 선택 여부를 표시하자.
    public class CurrentSearchGroupPageConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean retValue = false;

            if (values[0] is SearchGroupType)
            {
                SearchGroupType groupType = values[0] as SearchGroupType;
                if (groupType != null)
                {
                    // -1 means no current page is set, so there is nothing to read and the result
                    // stays false.
                    if (!groupType.SearchPageIndex.Equals(-1))
                    {
                        if (groupType.colSearchPage.Count > 0)
                        {
                            retValue = groupType.colSearchPage[groupType.SearchPageIndex].IsSelectAll;
                        }
                    }
                }
            }
            else if (values[0] is SearchGroupTypeTotal)
            {
                SearchGroupTypeTotal groupTypeTotal = values[0] as SearchGroupTypeTotal;
                if (groupTypeTotal != null)
                {
                    if (!groupTypeTotal.SearchPageIndex.Equals(-1))
                    {
                        if (groupTypeTotal.colSearchPageTotal.Count > 0)
                        {
                            retValue = groupTypeTotal.colSearchPageTotal[groupTypeTotal.SearchPageIndex].IsSelectAll;
                        }
                    }
                }
            }
            return retValue;
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
