using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// DragDropAndDragSelectionManager of the scrap list in list mode (lvScrapArticleList, shown
    /// when the scrap list is shared through the server).
    /// </summary>
    /// <typeparam name="T"> 드래그 앤 드롭에 참여할 Model Type </typeparam>
    public class DragDropScrapArticleListViewManager<T> : DragDropAndDragSelectionManager<T> where T : class
    {
        public DragDropScrapArticleListViewManager(ListView listView, MainWindow _window, ScrapListTreeViewGrid _parentGrid)
            : base(listView, _window, true, true)
        {
        }
    }
}
