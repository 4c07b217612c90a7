using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// Owner of a tree that DragDropTreeViewManager_DEF edits: it is told when items are added
    /// to (bAdd true) or removed from the items of a tree node.
    /// </summary>
    public interface ITreeViewEXP<T>
    {
        void PropertyChanged_oc_tvSource(ItemsControl treeViewItem, ObservableCollection<T> ItemsSource, bool bAdd);
    }
}
