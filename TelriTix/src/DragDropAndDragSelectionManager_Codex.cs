using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TelriTix
{
    /// <summary>
    /// DragDropAndDragSelectionManager of the scrap board's on-page article list
    /// (lvOnPageArticleListView), whose own drop handlers place the dropped articles above or
    /// below the row they land on. While an article of this list is dragged over it, the manager
    /// tells which half of the row under the mouse it is over (bIsDown) and draws the insert line
    /// there in the window's guide canvas (cv_guide), which the list's drop and leave handlers
    /// clear.
    /// </summary>
    /// <typeparam name="T"> 드래그 앤 드롭에 참여할 Model Type </typeparam>
    public class DragDropAndDragSelectionManager_Codex<T> : DragDropAndDragSelectionManager<T> where T : class
    {
        private ListView listView;
        private MainWindow window;

        /// <summary>
        /// True while the mouse is over the lower half of the row under it (a drop goes below
        /// that row), false over the upper half (above it).
        /// </summary>
        public bool bIsDown;

        public DragDropAndDragSelectionManager_Codex(ListView listView, MainWindow _window, bool isSelectItem = true, bool isDragDrop = true)
            : base(listView, _window, isSelectItem, isDragDrop)
        {
            this.listView = listView;
            this.window = _window;

            if (isDragDrop)
            {
                this.listView.DragOver += listView_DragOver;
            }
        }

        private void listView_DragOver(object sender, DragEventArgs e)
        {
            if (!this.isDragInProgress)
                return;

            window.cv_guide.Children.Clear();

            ListViewItem item = ItemsControl.ContainerFromElement(this.listView, e.OriginalSource as DependencyObject) as ListViewItem;
            if (item == null)
                return;

            this.bIsDown = e.GetPosition(item).Y > item.ActualHeight / 2;

            // The line lies on the row's top or bottom edge, in the guide canvas's coordinates.
            Point ptLine = item.TranslatePoint(new Point(0, this.bIsDown ? item.ActualHeight : 0), window.cv_guide);
            Rectangle line = new Rectangle();
            line.Width = item.ActualWidth;
            line.Height = 2;
            line.Fill = new SolidColorBrush(Color.FromRgb(0x42, 0x9D, 0xF8));
            line.IsHitTestVisible = false;
            Canvas.SetLeft(line, ptLine.X);
            Canvas.SetTop(line, ptLine.Y - 1);
            window.cv_guide.Children.Add(line);
        }
    }
}
