/*
 * Turns a ListViewItem container into its one-based row number as text. It finds the owning
 * ListView and asks that list's item container generator for the container's position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelriTix
{

    public class IndexConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be the ListViewItem container itself, not the data item, or
            // this cast throws.
            ListViewItem item = (ListViewItem)value;

            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;

            // IndexFromContainer is zero-based, so the first row shows "1". A container the
            // generator does not know returns -1, which shows as "0".
            int index = listView.ItemContainerGenerator.IndexFromContainer(item) + 1;

            return (index).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
