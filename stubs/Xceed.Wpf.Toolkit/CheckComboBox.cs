// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit; no package registry serves it), built on WPF controls.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A combo box whose drop-down shows each item with a check box, so that several items can be
    /// chosen. SelectedItems holds the checked items; the box shows them joined by ", ".
    /// </summary>
    public class CheckComboBox : ComboBox
    {
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();

        public CheckComboBox()
        {
            IsEditable = true;
            IsReadOnly = true;
            IsTextSearchEnabled = false;
            selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        public IList SelectedItems
        {
            get { return selectedItems; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CheckBox();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CheckBox;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            CheckBox box = (CheckBox)element;
            box.IsChecked = selectedItems.Contains(item);
            box.Click += CheckBox_Click;
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            ((CheckBox)element).Click -= CheckBox_Click;
            base.ClearContainerForItemOverride(element, item);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            object item = ItemContainerGenerator.ItemFromContainer(box);
            if (box.IsChecked == true && !selectedItems.Contains(item))
                selectedItems.Add(item);
            else if (box.IsChecked != true)
                selectedItems.Remove(item);
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (object item in Items)
            {
                CheckBox box = ItemContainerGenerator.ContainerFromItem(item) as CheckBox;
                if (box != null)
                    box.IsChecked = selectedItems.Contains(item);
            }
            // The toolkit's CheckComboBox joins the checked items with its Delimiter property, ","
            // by default; this stub always joins with ", " and has no Delimiter.
            Text = string.Join(", ", selectedItems.Select(i => i.ToString()));
        }
    }
}
