/*
 * Lets the user reorder items in a WPF TreeView by dragging them with the mouse. A left press
 * records the row and point under the cursor, and a move of 10 or more units then starts a
 * blocking DragDrop.DoDragDrop, carrying a SortedDictionary of the items to move and showing a
 * translucent adorner of the pressed row with a count badge. While the drag runs, DragOver
 * highlights the row under the cursor, auto-scrolls near the edges and moves the adorner, and the
 * user-activity hook turns wheel events into scrolling. Drop takes the dragged items out of the
 * tree, then either places them beside a leaf target or appends them to a container target. It
 * then refreshes group properties, re-measures the panels, restores the selection and restarts a
 * short backup timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WindowsPoint = System.Windows.Point;

namespace TelriTix {
    /// <summary>
    /// T must be a reference type because items are cast with as T and found by reference in bound
    /// collections; each tree row's DataContext is one T.
    /// </summary>
    public class DragDropTreeViewManager<T> where T : class {

        #region Fields

        delegate Point GetPositionDelegate(IInputElement element);

        /// <summary>
        /// Cleared whenever a press or move lands on a scrollbar or input control, and read by
        /// CanStartDragOperation.
        /// </summary>
        private bool canInitiateDrag;
        private TreeView TreeView;
        /// <summary>
        /// Created by InitializeAdornerLayer for each drag, hidden by DragLeave, shown again by
        /// DragEnter, and removed and nulled once DoDragDrop returns.
        /// </summary>
        private DragAdorner dragAdorner;
        /// <summary>
        /// Holds the pressed item only while DoDragDrop runs, and is reset to null afterwards.
        /// </summary>
        private object itemToSelect;
        private object _ItemUnderDragCursor;

        /// <summary>
        /// Optional callback that supplies the multi-selection; when it is null, SelectedItems
        /// yields an empty collection, so only the tree's selected item is dragged.
        /// </summary>
        Func<ICollection<T>> GetSelectedItems;

        public ScrapListTreeViewGrid ParentGrid;
        #endregion // Fields

        #region Properties
        /// <summary>
        /// Set by a press over a row and cleared by a release or after a drag finishes, so a move
        /// starts at most one drag per press.
        /// </summary>
        private bool isMouseLeftButtonDown;
        /// <summary>
        /// Holds the press point in scroll-content coordinates. InitializeAdornerLayer then
        /// rewrites it relative to the pressed row, and UpdateDragAdornerLocation uses it as the
        /// grab offset.
        /// </summary>
        private WindowsPoint ptMouseLeftButtonDown;
        private object itemMouseLeftButtonDown;
        /// <summary>
        /// True only while DoDragDrop runs inside DragAndDrop; Drop and the highlight setter do
        /// nothing when it is false.
        /// </summary>
        public bool isDragInProgress { get; private set; }
        UserActivityHook activity;
        /// <summary>
        /// Gets the content of the first ScrollViewer found under the tree, or null. The press
        /// point, the adorner and its layer are all measured against this element, so they share
        /// one coordinate frame.
        /// </summary>
        private UIElement GetScrollContent {
            get {
                ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(TreeView, 0);
                if(sv != null && sv.Content is UIElement) {
                    return sv.Content as UIElement;
                }
                return null;
            }
        }

        /// <summary>
        /// The value is the hovered item, and its row container carries the IsUnderDragCursor
        /// highlight.
        /// </summary>
        private object ItemUnderDragCursor {
            get {
                return _ItemUnderDragCursor;
            }
            set {
                // Returns early on the same item, so repeated DragOver events over one row cause
                // no work.
                if(_ItemUnderDragCursor == value)
                    return;
                // The loop runs two passes. Pass 0 clears the highlight on the old item, and pass
                // 1 stores the new value and highlights it. For example, moving from row A to row
                // B sets A to false, then B to true; setting null only clears A, because pass 1
                // then sees a null field.
                for(int i = 0; i < 2; ++i) {
                    if(i == 1) _ItemUnderDragCursor = value;
                    if(_ItemUnderDragCursor != null) {
                        try {
                            ItemsControl itemsControl = GetTreeViewItem(_ItemUnderDragCursor);
                            if(itemsControl != null && isDragInProgress) {
                                if(itemsControl.DataContext is Article) {
                                    Article article = (itemsControl.DataContext as Article);
                                    if(article != null) {
                                        // Rows of articles flagged bIsScrapListSelected are
                                        // neither highlighted nor cleared here.
                                        if(!article.bIsScrapListSelected) {
                                            TreeViewItemDragState.SetIsUnderDragCursor(itemsControl, i == 1 ? true : false);
                                        }
                                    } else {
                                        TreeViewItemDragState.SetIsUnderDragCursor(itemsControl, i == 1 ? true : false);
                                    }
                                } else {
                                    TreeViewItemDragState.SetIsUnderDragCursor(itemsControl, i == 1 ? true : false);
                                }
                            }

                        } catch(Exception ex) {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the DataContext of the innermost row under the mouse (an item, not a number), or
        /// null when the pointer is over no row.
        /// </summary>
        private object IndexUnderDragCursor {
            get {
                TreeViewItem item = GetCurrentItem();
                if(item == null) return null;
                return item.DataContext;
            }
        }

        /// <summary>
        /// True only when the left button is physically down and canInitiateDrag is set.
        /// </summary>
        private bool CanStartDragOperation {
            get {
                if(Mouse.LeftButton != MouseButtonState.Pressed) return false;
                if(!canInitiateDrag) return false;

                return true;
            }
        }

        /// <summary>
        /// Hit-tests the tree at the mouse position and walks up the ancestors, taking the visual
        /// parent for visuals and the logical parent otherwise. It returns true at the first
        /// ScrollBar, Thumb, CheckBox, Button or TextBox, so presses on those controls never start
        /// a drag.
        /// </summary>
        public bool IsMouseOverScrollbarOrCheckBox {
            get {
                WindowsPoint point = MouseUtilities.GetMousePosition(TreeView);

                HitTestResult heitTestResult = VisualTreeHelper.HitTest(TreeView, point);
                if(heitTestResult == null) return false;
                DependencyObject dependencyObject = heitTestResult.VisualHit;

                while(dependencyObject != null) {
                    if(dependencyObject is ScrollBar) return true;
                    if(dependencyObject is Thumb) return true;
                    if(dependencyObject is CheckBox) return true;
                    if(dependencyObject is Button) return true;
                    if(dependencyObject is TextBox) return true;
                    if(dependencyObject is Visual || dependencyObject is System.Windows.Media.Media3D.Visual3D) {
                        dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                    } else {
                        dependencyObject = LogicalTreeHelper.GetParent(dependencyObject);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Scans the application's windows on each access and returns the first MainWindow, or null
        /// if none is open.
        /// </summary>
        private static MainWindow window {
            get {
                foreach(Window window in Application.Current.Windows) {
                    if(window is MainWindow) {
                        return (MainWindow)window;
                    }

                }
                return null;
            }
        }
        private ICollection<T> SelectedItems {
            get {
                if(GetSelectedItems == null) return new ObservableCollection<T>();
                return GetSelectedItems();
            }
        }
        #endregion // Properties

        #region Constructor

        /// <summary>
        /// The handlers use preview (tunnelling) mouse events, so they see presses before the
        /// tree's own handling. The activity hook is only created here; DragAndDrop and DragEnter
        /// start it.
        /// </summary>
        public DragDropTreeViewManager(TreeView treeView, ScrapListTreeViewGrid ParentGrid, Func<ICollection<T>> GetSelectedItems = null) {
            activity = new UserActivityHook();
            this.ParentGrid = ParentGrid;
            this.GetSelectedItems = GetSelectedItems;
            TreeView = treeView;
            TreeView.PreviewMouseLeftButtonDown += TreeView_PreviewMouseLeftButtonDown;
            TreeView.PreviewMouseLeftButtonUp += TreeView_PreviewMouseLeftButtonUp;
            TreeView.PreviewMouseMove += TreeView_PreviewMouseMove;
            TreeView.Drop += TreeView_Drop;
            TreeView.DragOver += TreeView_DragOver;
            TreeView.DragLeave += TreeView_DragLeave;
            TreeView.DragEnter += TreeView_DragEnter;
        }
        #endregion // Constructor

        #region Event handling
        /// <summary>
        /// Accepts only drags that this manager started, and moves the dragged items onto or beside
        /// the innermost row under the pointer.
        /// </summary>
        private void TreeView_Drop(object sender, DragEventArgs e) {
            try {
                // Stops the wheel hook first, since the drag ends here; a failure is only traced.
                activity.Stop();
            } catch(Exception ex) {
                Trace.WriteLine(ex.Message);
            }
            // Clears the highlight before any early return below.
            if(ItemUnderDragCursor != null)
                ItemUnderDragCursor = null;
            // isDragInProgress is true only inside this manager's own DoDragDrop, so drops from
            // elsewhere stop here.
            if(!isDragInProgress)
                return;
            TreeViewItem item = GetCurrentItem();
            if(item == null)
                return;
            if(!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
                return;

            SortedDictionary<int, T> items = e.Data.GetData(typeof(SortedDictionary<int, T>)) as SortedDictionary<int, T>;
            // Dropping a single item onto its own row does nothing.
            if(items.Values.Count == 1 && item.DataContext == items.Values.ElementAt(0))
                return;

            try {
                #region Movement of selected item
                object selectedItem = TreeView.SelectedItem;
                T tempItem = item.DataContext as T;
                // A leaf target or an Article target receives the items as siblings in its parent
                // collection; any other target receives them as children.
                if(item.ItemsSource == null || tempItem is Article) {
                    // Targets flagged bIsScrapListSelected refuse the drop.
                    if((tempItem as Article).bIsScrapListSelected) return;

                    ItemsControl parentItem = GetParentTreeViewItem(item.DataContext);
                    if(parentItem != null) {
                        ObservableCollection<T> parentCollection = parentItem.ItemsSource as ObservableCollection<T>;
                        // Items go before the target when the target sits above the tree's
                        // selected item in the same parent, and after it otherwise. For example,
                        // in [A,B,C,D] with D selected, a drop on B (1 < 3) inserts before B.
                        bool isInsertFirst = false;
                        int insertIndex = parentCollection.IndexOf(item.DataContext as T);
                        int itemIndex = parentCollection.IndexOf(item.DataContext as T);

                        if(selectedItem != null && selectedItem is T) {
                            int selectedItemIndex = parentCollection.IndexOf(selectedItem as T);
                            if(selectedItemIndex != -1) {
                                if(insertIndex < selectedItemIndex) isInsertFirst = true;
                            }
                        }
                        // Removal searches the whole tree. Only items that were actually removed
                        // from an ObservableCollection<T> source are put back, so items that
                        // cannot be found are left where they are.
                        ObservableCollection<T> removedItems = new ObservableCollection<T>();
                        foreach(T childItem in items.Values) {
                            if(RemoveTreeViewItem(childItem)) {
                                removedItems.Add(childItem);
                            }
                        }
                        // The target index is looked up again because the removals may have
                        // shifted it. For example, in [A,B,C,D] with A selected, dragging A onto
                        // C: C is at 2, which is not below 0, so insertion goes after C. Removing
                        // A moves C to 1, so the index becomes 2, giving [B,C,A,D].
                        insertIndex = parentCollection.IndexOf(item.DataContext as T);
                        if(!isInsertFirst) insertIndex++;

                        foreach(T childItem in removedItems) {
                            // Consecutive inserts keep the dragged items in the payload's key
                            // order.
                            parentCollection.Insert(insertIndex++, childItem);

                            if(childItem is Article) {
                                Article article = childItem as Article;
                                if(article != null) {
                                    article.bIsScrapListSelected = false;
                                }
                            }
                        }

                        // Refreshes the parent group's article links and counts after the
                        // collection changed.
                        PropertyChanged_colScrapArticle(parentItem);
                    } else {
                        return;
                    }
                } else {
                    // Container target: items that are not already direct children are removed
                    // from wherever they are and appended at the end.
                    ObservableCollection<T> collection = item.ItemsSource as ObservableCollection<T>;

                    foreach(T childItem in items.Values) {
                        if(!item.Items.Contains(childItem)) {
                            if(RemoveTreeViewItem(childItem)) {
                                collection.Add(childItem);

                                if(childItem is Article) {
                                    Article article = childItem as Article;
                                    if(article != null) {
                                        article.bIsScrapListSelected = false;
                                    }
                                }
                            }
                        }
                    }

                    PropertyChanged_colScrapArticle(item);
                }
                #endregion

                e.Effects = DragDropEffects.Move;
                e.Handled = true;

                #region Scroll
                // Invalidates the measure of every VirtualVerStackPanelForTreeView under the tree,
                // passing the previous panel to FindVisualChild until it returns null.
                VirtualVerStackPanelForTreeView virtualStackPanel = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(TreeView, 0);
                while(virtualStackPanel != null) {
                    virtualStackPanel.InvalidateMeasure();
                    virtualStackPanel = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(TreeView, virtualStackPanel);
                }

                // Invoke is synchronous at ContextIdle priority, so pending layout and render work
                // runs before UpdateLayout. This makes the moved rows' containers exist before the
                // selected item's container is looked up.
                TreeView.Dispatcher.Invoke(new Action(() => {
                    TreeView.UpdateLayout();
                }), System.Windows.Threading.DispatcherPriority.ContextIdle);

                // Reselects the previously selected item's row, or its parent's row when the
                // item's own container is not realized.
                ItemsControl selectedTreeViewItem = GetTreeViewItem(selectedItem);
                if(selectedTreeViewItem == null)
                    selectedTreeViewItem = GetParentTreeViewItem(selectedItem);
                if(selectedTreeViewItem != null && selectedTreeViewItem is TreeViewItem)
                    (selectedTreeViewItem as TreeViewItem).IsSelected = true;
                #endregion

            } catch(Exception ex) {
                Trace.WriteLine(ex.Message);
            }

            // Reached after a move and after a caught failure, but not after the early returns
            // above.
            StartBackipTimer();
        }

        /// <summary>
        /// A drag starts only when a row was pressed, the button is still down, the pointer is not
        /// over a scrollbar or input control, and the Manhattan distance from the press is at least
        /// 10. For example, a press at (100,50) and a move to (106,53) gives 9, so there is no
        /// drag; a move to (106,55) gives 11, so the drag starts.
        /// </summary>
        private void TreeView_PreviewMouseMove(object sender, MouseEventArgs e) {
            if(isMouseLeftButtonDown == false)
                return;
            if(Mouse.LeftButton != MouseButtonState.Pressed || itemMouseLeftButtonDown == null)
                return;
            if(IsMouseOverScrollbarOrCheckBox) {
                canInitiateDrag = false;
                e.Handled = false;
                return;
            }
            WindowsPoint point = MouseUtilities.GetMousePosition(GetScrollContent);
            if(Math.Abs(point.X - ptMouseLeftButtonDown.X) + Math.Abs(point.Y - ptMouseLeftButtonDown.Y) < 10) return;

            // DoDragDrop blocks inside this call, so the flag below is cleared only after the
            // whole drag has ended.
            DragAndDrop(itemMouseLeftButtonDown);
            isMouseLeftButtonDown = false;
            e.Handled = true;
        }

        /// <summary>
        /// Records the press point before the control check, and arms a drag only when a row lies
        /// under the pointer. Handled stays false, so the tree still selects the row normally.
        /// </summary>
        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            ptMouseLeftButtonDown = MouseUtilities.GetMousePosition(GetScrollContent);

            if(IsMouseOverScrollbarOrCheckBox) {
                isMouseLeftButtonDown = false;
                canInitiateDrag = false;
                e.Handled = false;
                return;
            }
            itemMouseLeftButtonDown = IndexUnderDragCursor;
            if(itemMouseLeftButtonDown != null) {
                isMouseLeftButtonDown = true;
                e.Handled = false;
            }
        }

        private void TreeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            isMouseLeftButtonDown = false;
        }
        #endregion // Event handling
        #region Behavior
        /// <summary>
        /// Builds the payload from the tree's selected item rather than from the pressed item. If
        /// that item belongs to the multi-selection, every selected item is added under keys 0..n-1
        /// in enumeration order, for example {0:X,1:Y,2:Z}; otherwise only the selected item is
        /// added under key 0. A pressed Article that has a TopArticle cannot be dragged.
        /// </summary>
        private bool DragAndDrop(object SelectedItem) {
            try {
                if(SelectedItem == null)
                    return false;
                DragDropEffects allowedEffects = DragDropEffects.Move | DragDropEffects.Scroll;
                if(TreeView.SelectedItem == null)
                    return false;
                if(!(TreeView.SelectedItem is T))
                    return false;
                if(SelectedItem is Article && (SelectedItem as Article).TopArticle != null)
                    return false;

                SortedDictionary<int, T> itemToDrag = new SortedDictionary<int, T>();
                T selectedTreeItem = TreeView.SelectedItem as T;
                ICollection<T> items = SelectedItems;
                if(items.Contains(selectedTreeItem)) {
                    for(int i = 0; i < items.Count; ++i) {
                        itemToDrag.Add(i, items.ElementAt(i));
                    }
                } else {
                    itemToDrag.Add(0, selectedTreeItem);
                }

                // The pressed row's container is needed for the adorner snapshot and the
                // IsBeingDragged state; without a realized container there is no drag.
                ItemsControl pressedContainer = GetTreeViewItem(SelectedItem);
                if(pressedContainer == null)
                    return false;
                try {
                    // Starts the global mouse hook, so wheel scrolling keeps working while
                    // DoDragDrop holds the mouse. The handler is attached at most once.
                    activity.Start();
                    activity.OnMouseActivity -= Activity_OnMouseActivity;
                    activity.OnMouseActivity += Activity_OnMouseActivity;
                } catch(Exception ex) {
                    Trace.WriteLine(ex.Message);
                }
                AdornerLayer adornerLayer = InitializeAdornerLayer(pressedContainer, itemToDrag.Values);

                isDragInProgress = true;
                itemToSelect = SelectedItem;
                TreeViewItemDragState.SetIsBeingDragged(pressedContainer, true);

                // Blocks while the drag runs and raises DragEnter, DragOver, DragLeave and Drop on
                // this tree. The lines after it act as cleanup for both completed and cancelled
                // drags.
                DragDrop.DoDragDrop(TreeView, itemToDrag, allowedEffects);

                TreeViewItemDragState.SetIsBeingDragged(pressedContainer, false);
                isDragInProgress = false;
                itemToSelect = null;

                if(ItemUnderDragCursor != null)
                    ItemUnderDragCursor = null;

                // Removes the adorner only if it is still on the layer, then asks the main
                // window's ScrapListTreeViewGrid to sort around the pressed item cast to Article.
                if(adornerLayer != null) {
                    Adorner[] adorners = adornerLayer.GetAdorners(GetScrollContent);
                    if(adorners != null && adorners.Contains(dragAdorner)) {
                        adornerLayer.Remove(dragAdorner);
                    }
                    dragAdorner = null;

                    window.ScrapListTreeViewGrid.TyeScrapArticleSort((Article)SelectedItem);
                }
            } catch(Exception ex) {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns wheel events from the hook into vertical scrolling while DoDragDrop holds the
        /// mouse. The raw Delta is used as the pixel step: a negative delta scrolls down, clamped
        /// to ScrollableHeight, and a positive delta scrolls up unless the view is already at the
        /// top. For example, with offset 200, ScrollableHeight 250 and Delta -120, 320 is over the
        /// limit, so the view scrolls to 250.
        /// </summary>
        private void Activity_OnMouseActivity(object sender, System.Windows.Forms.MouseEventArgs e) {
            if(e.Delta != 0) {
                try {
                    ScrollViewer scroll = FennevelTools.FindVisualChild<ScrollViewer>(TreeView, 0);
                    if(e.Delta < 0) {
                        if(scroll.VerticalOffset < scroll.ScrollableHeight) {
                            if(scroll.VerticalOffset - e.Delta > scroll.ScrollableHeight) {
                                scroll.ScrollToVerticalOffset(scroll.ScrollableHeight);
                            } else {
                                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
                            }
                        }
                    } else {
                        if(scroll.VerticalOffset > 0)
                            scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
                    }
                } catch(Exception ex) {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Acts only when the row's DataContext is a ScrapGroup. It points every article back at
        /// the group, copies the group name, and raises change notifications for the collection,
        /// its count and the window's total.
        /// </summary>
        private void PropertyChanged_colScrapArticle(ItemsControl treeViewItem) {
            if(treeViewItem.DataContext is ScrapGroup) {
                ScrapGroup scrapGroup = (treeViewItem.DataContext as ScrapGroup);

                foreach(Article article in scrapGroup.colScrapArticle) {
                    article.Parent_ScrapGroup = scrapGroup;
                    article.strGroupName = scrapGroup.strName;
                }

                scrapGroup.OnPropertyChanged("colScrapArticle");
                scrapGroup.OnPropertyChanged("strArticleCount");
                if(window != null)
                    window.OnPropertyChanged("strAllScrapGroupCount");
            }
        }

        /// <summary>
        /// Depth-first search from the tree root that removes the first occurrence found. Only
        /// realized containers are visited, so items under collapsed or virtualized rows are not
        /// found. A control whose ItemsSource is not an ObservableCollection&lt;T&gt; reports false
        /// for that branch.
        /// </summary>
        private bool RemoveTreeViewItem(object item) {
            return RemoveTreeViewItem(item, TreeView);
        }
        private bool RemoveTreeViewItem(object item, ItemsControl treeViewItem) {
            if(treeViewItem == null)
                return false;
            if(treeViewItem.Items.Count == 0)
                return false;
            if(treeViewItem.Items.Contains(item)) {
                ObservableCollection<T> collection = treeViewItem.ItemsSource as ObservableCollection<T>;
                if(collection != null) {
                    collection.Remove(item as T);
                    PropertyChanged_colScrapArticle(treeViewItem);
                    return true;
                } else {
                    return false;
                }
            }

            for(int i = 0; i < treeViewItem.Items.Count; ++i) {
                TreeViewItem childItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                if(RemoveTreeViewItem(item, childItem)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the ItemsControl (the tree or a row) whose Items contain the item directly;
        /// invisible controls and their branches are skipped.
        /// </summary>
        private ItemsControl GetParentTreeViewItem(object item) {
            return GetParentTreeViewItem(item, TreeView);
        }
        private ItemsControl GetParentTreeViewItem(object item, ItemsControl treeViewItem) {
            if(treeViewItem == null)
                return null;
            if(!treeViewItem.IsVisible)
                return null;
            if(treeViewItem.Items.Count == 0)
                return null;
            if(treeViewItem.ItemContainerGenerator.Items.Contains(item))
                return treeViewItem;

            for(int i = 0; i < treeViewItem.Items.Count; ++i) {
                ItemsControl childItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;
                childItem = GetParentTreeViewItem(item, childItem);
                if(childItem != null) {
                    return childItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the row container for an item: first a direct ContainerFromItem at each level,
        /// then a recursion into each realized child. It returns null for hidden branches or
        /// containers that are not yet generated.
        /// </summary>
        public ItemsControl GetTreeViewItem(object item) {
            return GetTreeViewItem(item, TreeView);
        }
        private ItemsControl GetTreeViewItem(object item, ItemsControl treeViewItem) {
            if(treeViewItem == null)
                return null;
            if(!treeViewItem.IsVisible)
                return null;
            if(treeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                return null;
            if(treeViewItem.Items.Count == 0)
                return null;

            ItemsControl find = treeViewItem.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
            if(find == null) {
                for(int i = 0; i < treeViewItem.Items.Count; ++i) {
                    find = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;
                    find = GetTreeViewItem(item, find);
                    if(find != null) {
                        return find;
                    }
                }
            }
            return find;
        }
        /// <summary>
        /// Falls back to GetTreeViewItemTest(ItemsControl) when no container exists for the item.
        /// </summary>
        public ItemsControl GetTreeViewItemTest(object item) {
            ItemsControl pItem = GetTreeViewItem(item, TreeView);
            if(pItem == null) {
                ItemsControl find = GetTreeViewItemTest(TreeView);

                return find;
            }

            return pItem;

        }
        /// <summary>
        /// Walks the children in order and returns at once when a deeper call finds a row, so the
        /// first realized branch with article rows wins. Within one level the result is the last
        /// Article-header row seen before the first unrealized container, or before the end.
        /// </summary>
        private ItemsControl GetTreeViewItemTest(ItemsControl treeViewItem) {
            if(treeViewItem == null)
                return null;
            if(!treeViewItem.IsVisible)
                return null;
            if(treeViewItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                return null;
            if(treeViewItem.Items.Count == 0)
                return null;

            ItemsControl find = null;
            ItemsControl lastArticleRow = null;
            for(int i = 0; i < treeViewItem.Items.Count; ++i) {
                find = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;

                if(find == null) {
                    if(lastArticleRow != null) {
                        return lastArticleRow;
                    }
                } else {
                    if(((find as TreeViewItem).Header) is Article) {
                        lastArticleRow = find;
                    }
                    find = GetTreeViewItemTest(find);

                    if(find != null) {
                        return find;
                    }
                }

            }

            if(lastArticleRow != null) {
                return lastArticleRow;
            }

            return find;
        }
        /// <summary>
        /// Tries each top-level item in order and returns the innermost row under the mouse, or
        /// null.
        /// </summary>
        private TreeViewItem GetCurrentItem() {
            for(int i = 0; i < TreeView.Items.Count; ++i) {
                TreeViewItem treeViewItem = GetTreeViewItem(TreeView.Items[i]) as TreeViewItem;
                TreeViewItem current = GetCurrentItem(treeViewItem);
                if(current != null) return current;
            }
            return null;
        }
        /// <summary>
        /// A row's bounds include its expanded children, so a parent matches too. The search
        /// therefore descends into expanded children and prefers the innermost match, returning the
        /// row itself when no child is under the pointer.
        /// </summary>
        private TreeViewItem GetCurrentItem(TreeViewItem item) {
            if(IsMouseOver(item)) {
                if(item.Items.Count != 0 && item.ItemsSource != null && item.IsExpanded) {
                    for(int i = 0; i < item.Items.Count; ++i) {
                        TreeViewItem childItem = GetCurrentItem(GetTreeViewItem(item.Items[i], item) as TreeViewItem);
                        if(childItem != null) {
                            return childItem;
                        }
                    }
                }
                return item;
            }
            return null;
        }
        #endregion // Behavior
        #region Adorners
        /// <summary>
        /// Draws the drag image: the pressed row painted through a VisualBrush at its size, a black
        /// badge at the left edge, and the white item count drawn at (2,2) with font size equal to
        /// row height minus 4.
        /// </summary>
        private AdornerLayer InitializeAdornerLayer(ItemsControl itemToDrag, ICollection<T> dragItems) {

            System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
            System.Windows.Media.DrawingContext dc = drawingVisual.RenderOpen();
            System.Windows.Media.VisualBrush visualBrush = new System.Windows.Media.VisualBrush(itemToDrag);

            int dragCount = dragItems.Count;

            double badgeWidth = itemToDrag.RenderSize.Height - 4; // 직사각형의 너비 = 항목 세로길이 - 4
            // The badge grows by one unit per extra digit. For example, with row height 20 the
            // unit is 16, so counts 1–9 give 16, counts 10–99 give 32, and 150 gives 48.
            if(dragCount >= 10000000) badgeWidth = badgeWidth * 8;
            else if(dragCount >= 1000000) badgeWidth = badgeWidth * 7;
            else if(dragCount >= 100000) badgeWidth = badgeWidth * 6;
            else if(dragCount >= 10000) badgeWidth = badgeWidth * 5;
            else if(dragCount >= 1000) badgeWidth = badgeWidth * 4;
            else if(dragCount >= 100) badgeWidth = badgeWidth * 3;
            else if(dragCount >= 10) badgeWidth = badgeWidth * 2;


            System.Windows.Media.Color rColor = new System.Windows.Media.Color();
            rColor.A = 255;
            rColor.R = 255; rColor.G = 255; rColor.B = 255;

            Typeface typeface = new Typeface(new System.Windows.Media.FontFamily("굴림체"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Regular, System.Windows.FontStretches.Normal);
            FormattedText formattedText = new FormattedText(dragCount + "", CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, typeface, (itemToDrag.RenderSize.Height - 4), new System.Windows.Media.SolidColorBrush(rColor));

            dc.DrawRectangle(visualBrush, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 0), (new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Size(itemToDrag.RenderSize.Width, itemToDrag.RenderSize.Height))));
            dc.DrawRectangle(System.Windows.Media.Brushes.Black, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 0), (new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Size(badgeWidth, itemToDrag.RenderSize.Height))));
            dc.DrawText(formattedText, new System.Windows.Point(2, 2));

            dc.Close();
            // Wraps the finished drawing in a second brush so the adorner shows this snapshot
            // rather than the live row.
            System.Windows.Media.VisualBrush visualBrush2 = new System.Windows.Media.VisualBrush(drawingVisual);

            // Only the row's horizontal offset from its parent is used; the vertical position
            // comes later from SetOffsets.
            Vector offset = System.Windows.Media.VisualTreeHelper.GetOffset(itemToDrag);
            dragAdorner = new DragAdorner(GetScrollContent, itemToDrag.RenderSize, new WindowsPoint(offset.X, 0), visualBrush2);
            dragAdorner.MouseWheel += DragAdorner_MouseWheel;
            dragAdorner.Opacity = 0.6;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(GetScrollContent);

            layer.Add(dragAdorner);

            // Re-expresses the press point relative to the pressed row, so the point grabbed stays
            // under the cursor. For example, with the row top at y=120 and a press at y=130, the
            // stored y is 10; with the mouse at y=200, top becomes 190.
            ptMouseLeftButtonDown = GetScrollContent.TranslatePoint(ptMouseLeftButtonDown, itemToDrag);

            return layer;
        }

        private void DragAdorner_MouseWheel(object sender, MouseWheelEventArgs e) {
        }
        /// <summary>
        /// Moves the adorner by the current mouse position minus the row-relative grab point.
        /// </summary>
        private void UpdateDragAdornerLocation() {
            if(dragAdorner != null) {
                WindowsPoint ptCurrent = MouseUtilities.GetMousePosition(GetScrollContent);

                double left = ptCurrent.X - ptMouseLeftButtonDown.X;
                double top = ptCurrent.Y - ptMouseLeftButtonDown.Y;

                dragAdorner.SetOffsets(left, top);
            }
        }
        #endregion

        #region TreeView 밖에서 작동하는 Event 처리
        /// <summary>
        /// On each DragOver event the row under the cursor is highlighted and the view scrolls 10
        /// units when the pointer is within 10 units of the ScrollViewer's top or the tree's
        /// bottom. For example, with a tree height of 400 and the pointer at y=395, 405 ≥ 400, so
        /// the view scrolls down.
        /// </summary>
        private void TreeView_DragOver(object sender, DragEventArgs e) {
            e.Effects = DragDropEffects.Scroll;
            FocusManager.SetIsFocusScope(TreeView, true);
            ItemUnderDragCursor = IndexUnderDragCursor;

            ScrollViewer scroll = FennevelTools.FindVisualChild<ScrollViewer>(TreeView, 0);
            if(scroll != null) {
                WindowsPoint currentPoint = MouseUtilities.GetMousePosition(scroll);
                if(currentPoint.Y <= 10) {
                    scroll.ScrollToVerticalOffset(scroll.VerticalOffset - 10);
                }
                if(currentPoint.Y + 10 >= TreeView.ActualHeight) {
                    scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 10);
                }
            }
            UpdateDragAdornerLocation();

        }

        /// <summary>
        /// Ignores data that is not this manager's payload. It repositions and shows again an
        /// adorner that DragLeave hid, and restarts the wheel hook.
        /// </summary>
        private void TreeView_DragEnter(object sender, DragEventArgs e) {
            if(!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
                return;
            if(dragAdorner != null) {
                if(dragAdorner.Visibility != Visibility.Visible) {
                    UpdateDragAdornerLocation();
                    dragAdorner.Visibility = Visibility.Visible;
                }
            }
            activity.Start();
        }

        /// <summary>
        /// DragLeave also fires when the pointer crosses between child elements, so cleanup runs
        /// only when the pointer is really outside the tree's bounds.
        /// </summary>
        private void TreeView_DragLeave(object sender, DragEventArgs e) {
            if(!IsMouseOver(TreeView)) {
                if(ItemUnderDragCursor != null)
                    ItemUnderDragCursor = null;

                if(dragAdorner != null)
                    dragAdorner.Visibility = Visibility.Collapsed;
                activity.Stop();
            }
        }

        /// <summary>
        /// Uses the RenderSize rectangle for a UIElement and the descendant bounds for other
        /// visuals, compared with the mouse position in the target's own coordinates.
        /// </summary>
        private bool IsMouseOver(Visual target) {
            if(target == null) return false;
            Rect bounds;
            if(target is UIElement)
                bounds = new Rect(new Point(0, 0), ((UIElement)target).RenderSize);
            else
                bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = MouseUtilities.GetMousePosition(target);
            return bounds.Contains(mousePos);
        }
        #endregion
        #region 불러온 목록 Save 주기 설정
        /// <summary>
        /// Restarting on every drop turns bursts into one backup: drops at 0 ms and 60 ms give a
        /// single AddBackup at about 160 ms, and the tick stops the timer before calling it.
        /// </summary>
        private DispatcherTimer BackupTimer;
        private void StartBackipTimer() {
            if(BackupTimer == null) {
                BackupTimer = new DispatcherTimer();
                BackupTimer.Interval = TimeSpan.FromMilliseconds(100);
                BackupTimer.Tick += BackupTimer_Tick;
            }
            if(BackupTimer.IsEnabled) {
                BackupTimer.Stop();
            }
            BackupTimer.Start();
        }
        private void BackupTimer_Tick(object sender, EventArgs e) {
            BackupTimer.Stop();
            ScrapBackUpUtil.AddBackup();
        }
        #endregion
    }
}
