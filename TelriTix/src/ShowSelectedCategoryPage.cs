/*
 * Filters a collection of Page objects down to those whose strCategory equals the selected
 * category string, returning a new collection.
 */
namespace TelriTix
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Data;

    public class ShowSelectedCategoryPage : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                ObservableCollection<Page> objSource = values[0] as ObservableCollection<Page>;
                string strCate = values[1] as string;
                // A null category or this fixed literal returns the source collection itself,
                // unfiltered, which is null if values[0] was not a page collection.
                if (strCate == null || strCate.Equals("전체"))
                {
                    return objSource;
                }
                ObservableCollection<Page> colRet = new ObservableCollection<Page>();
                // A null source, or a page with a null strCategory, throws here; the exception is
                // traced and an empty collection is returned.
                foreach (Page page in objSource)
                {
                    if (page.strCategory.Equals(strCate))
                    {
                        colRet.Add(page);
                    }
                }
                return colRet;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            return new ObservableCollection<Page>();
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
