using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// DragDropAndDragSelectionManager of the scrap list in list mode (lvScrapArticleList, shown
    /// when the scrap list is shared through the server). When a drop has moved articles within
    /// the list, the new order of the group is saved to the server through the list's grid, as
    /// after a column sort.
    /// </summary>
    /// <typeparam name="T"> 드래그 앤 드롭에 참여할 Model Type </typeparam>
    public class DragDropScrapArticleListViewManager<T> : DragDropAndDragSelectionManager<T> where T : class
    {
        private ScrapListTreeViewGrid parentGrid;

        public DragDropScrapArticleListViewManager(ListView listView, MainWindow _window, ScrapListTreeViewGrid _parentGrid)
            : base(listView, _window, true, true)
        {
            this.parentGrid = _parentGrid;

            // The base's drop handler marks a finished move as handled, so this one asks for
            // handled drops too; it runs after the base's.
            listView.AddHandler(UIElement.DropEvent, new DragEventHandler(listView_Drop), true);
        }

        private void listView_Drop(object sender, DragEventArgs e)
        {
            if (e.Handled && e.Effects == DragDropEffects.Move && e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
            {
                this.parentGrid.SyncToServerArticleOrder();
            }
        }
    }
}
