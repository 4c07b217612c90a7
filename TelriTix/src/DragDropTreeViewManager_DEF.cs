/*
 * Adds mouse-driven drag-and-drop reordering to a WPF TreeView whose items are of type T. A press
 * over an item records that item and the press point. Once the pointer moves at least 10 units
 * away, DragAndDrop packs the selection into a SortedDictionary, shows a translucent snapshot
 * adorner with a count badge, and runs DoDragDrop, which does not return until the drag ends. Drop
 * removes each dragged item from its current parent list and inserts it next to or under the
 * target, handing every rebuilt list to treeviewStruct.PropertyChanged_oc_tvSource. The handlers
 * share isDragInProgress, the adorner and the activity hook, and a drop that passes the early
 * checks ends by arming a 100 ms timer that calls ScrapBackUpUtil.AddBackup once.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace TelriTix
{
  /// <summary>
  /// The class constraint lets the code use `as T` casts and null checks on items.
  /// </summary>
  public class DragDropTreeViewManager_DEF<T> where T : class
  {
    /// <summary>
    /// Cleared when a press or move lands on a scrollbar, thumb, check box, button or text box;
    /// CanStartDragOperation reads it.
    /// </summary>
    private bool canInitiateDrag;
    System.Windows.Controls.TreeView TreeView;
    private DragAdorner dragAdorner;
    /// <summary>
    /// Holds the item passed to DragAndDrop only while DoDragDrop runs, and is reset to null
    /// afterwards.
    /// </summary>
    private object itemToSelect;
    private object _ItemUnderDragCursor;
    /// <summary>
    /// Optional supplier of the multi-selection; when it is null, SelectedItems is empty and only
    /// the TreeView's SelectedItem is dragged.
    /// </summary>
    System.Func<ICollection<T>> GetSelectedItems;
    private bool isMouseLeftButtonDown;
    /// <summary>
    /// Recorded in scroll-content coordinates on press; InitializeAdornerLayer re-expresses it
    /// relative to the dragged container, so it becomes the grab point inside the item.
    /// </summary>
    private Point ptMouseLeftButtonDown;
    /// <summary>
    /// The data item (DataContext) under the pointer at press time, or null when the press missed
    /// every item.
    /// </summary>
    private object itemMouseLeftButtonDown;

    //Drag & Scroll Bar 조작
    UserActivityHook activity;

    // BackupWorker 강제 실행
    DispatcherTimer BackupTimer;

    /// <summary>
    /// Receives every rebuilt child list; the bool passed is true for the insertion after a drop
    /// and false for each removal.
    /// </summary>
    public ITreeViewEXP<T> treeviewStruct;

    /// <summary>
    /// The Content of the first ScrollViewer in the tree serves as the coordinate space for mouse
    /// positions and as the element the drag adorner is attached to; this is null if there is no
    /// ScrollViewer or its content is not a UIElement.
    /// </summary>
    private UIElement GetScrollContent
    {
      get
      {
        ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(TreeView);
        if (sv != null)
        {
          if (sv.Content is UIElement)
          {
            return sv.Content as UIElement;
          }
          else
          {
            return null;
          }
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// True only while DoDragDrop is running inside DragAndDrop; Drop returns early when it is
    /// false, so drops this instance did not start are ignored.
    /// </summary>
    public bool isDragInProgress { get; private set; }
    /// <summary>
    /// Setting a new value moves the IsUnderDragCursor highlight from the old item's container to
    /// the new one, and only while a drag is in progress.
    /// </summary>
    private object ItemUnderDragCursor
    {
      get { return _ItemUnderDragCursor; }
      set
      {
        if (_ItemUnderDragCursor != value)
        {
          // Pass 0 still sees the old item and clears its flag (i == 1 is false); pass 1 stores
          // the new item and sets its flag to true.
          for (int i = 0; i < 2; i++)
          {
            if (i == 1)
            {
              _ItemUnderDragCursor = value;
            }

            if (_ItemUnderDragCursor != null)
            {
              try
              {
                ItemsControl container = GetTreeViewItem(_ItemUnderDragCursor);

                if (container != null && isDragInProgress)
                {
                  TreeViewItemDragState.SetIsUnderDragCursor(container, (i == 1));
                }
              }
              catch (Exception e)
              {
                Trace.WriteLine(e.Message);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// The data item of the deepest expanded TreeViewItem under the mouse, or null when the pointer
    /// is over no item.
    /// </summary>
    private object IndexUnderDragCursor
    {
      get
      {
        TreeViewItem currentItem = this.GetCurrentItem();
        if (currentItem == null)
        {
          return null;
        }

        return currentItem.DataContext;
      }
    }
    /// <summary>
    /// True only while the left button is held and no press or move has cleared canInitiateDrag.
    /// </summary>
    private bool CanStartDragOperation
    {
      get
      {
        if (Mouse.LeftButton != MouseButtonState.Pressed)
        {
          return false;
        }

        if (!canInitiateDrag)
        {
          return false;
        }

        return true;
      }
    }

    /// <summary>
    /// Hit-tests at the mouse and climbs visual parents (logical parents for non-visual nodes)
    /// until it meets a ScrollBar, Thumb, CheckBox, Button or TextBox, so presses on such controls
    /// inside an item do not start a drag.
    /// </summary>
    public bool IsMouseOverScrollbarOrCheckBox
    {
      get
      {
        Point mouseOver = MouseUtilities.GetMousePosition(TreeView);

        System.Windows.Media.HitTestResult hitResult = System.Windows.Media.VisualTreeHelper.HitTest(TreeView, mouseOver);

        if (hitResult == null)
        {
          return false;
        }

        DependencyObject visualHit = hitResult.VisualHit;

        while (visualHit != null)
        {
          if (visualHit is System.Windows.Controls.Primitives.ScrollBar)
          {
            return true;
          }

          if (visualHit is System.Windows.Controls.Primitives.Thumb)
          {
            return true;
          }

          if (visualHit is CheckBox)
          {
            return true;
          }

          if (visualHit is Button)
          {
            return true;
          }

          if (visualHit is System.Windows.Controls.TextBox)
          {
            return true;
          }

          if (visualHit is Visual || visualHit is System.Windows.Media.Media3D.Visual3D)
          {
            visualHit = System.Windows.Media.VisualTreeHelper.GetParent(visualHit);
          }
          else
          {
            visualHit = System.Windows.LogicalTreeHelper.GetParent(visualHit);
          }
        }

        return false;
      }
    }

    /// <summary>
    /// The first open MainWindow among the application's windows, or null when there is none.
    /// </summary>
    private static MainWindow window
    {
      get
      {
        foreach (Window w in Application.Current.Windows)
        {
          if (w is MainWindow)
          {
            return w as MainWindow;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// A fresh empty collection when no supplier was given, so callers never receive null from that
    /// path.
    /// </summary>
    private ICollection<T> SelectedItems
    {
      get
      {
        if (GetSelectedItems == null)
        {
          return new ObservableCollection<T>();
        }
        else
        {
          return GetSelectedItems.Invoke();
        }
      }
    }

    // Define our own delegate type.
    delegate Point GetPositionDelegate(IInputElement element);

    /// <summary>
    /// Hooks the preview mouse events for drag detection and the drag events for drop handling; the
    /// hook created here is started and stopped around each drag.
    /// </summary>
    public DragDropTreeViewManager_DEF(TreeView treeView, ITreeViewEXP<T> _treeViewStruct, System.Func<ICollection<T>> GetSelectedItems = null)
    {
      this.activity = new UserActivityHook();

      this.treeviewStruct = _treeViewStruct;
      this.GetSelectedItems = GetSelectedItems;

      this.TreeView = treeView;
      this.TreeView.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TreeView_PreviewMouseLeftButtonDown);
      this.TreeView.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TreeView_PreviewMouseLeftButtonUp);
      this.TreeView.PreviewMouseMove += new MouseEventHandler(TreeView_PreviewMouseMove);

      this.TreeView.Drop += new DragEventHandler(TreeView_Drop);
      this.TreeView.DragOver += new DragEventHandler(TreeView_DragOver);
      this.TreeView.DragLeave += new DragEventHandler(TreeView_DragLeave);
      this.TreeView.DragEnter += new DragEventHandler(TreeView_DragEnter);
    }

    void TreeView_Drop(object sender, DragEventArgs e)
    {
      try
      {
        // The drag ends here, so wheel forwarding through the hook stops first.
        activity.Stop();
      }
      catch (Exception e2)
      {
        Trace.WriteLine(e2.Message);
      }

      // Clears the highlight before the isDragInProgress check; the setter touches containers only
      // while that flag is still true.
      if (ItemUnderDragCursor != null)
      {
        ItemUnderDragCursor = null;
      }

      if (!isDragInProgress)
      {
        return;
      }

      TreeViewItem dropTarget = this.GetCurrentItem();

      if (dropTarget == null)
      {
        return;
      }

      // Only the payload type built by DragAndDrop is accepted.
      if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
      {
        return;
      }

      SortedDictionary<int, T> data = e.Data.GetData(typeof(SortedDictionary<int, T>)) as SortedDictionary<int, T>;

      // Dropping a single item onto itself changes nothing.
      if (data.Values.Count == 1 && dropTarget.DataContext == data.Values.ElementAt(0))
      {
        return;
      }

      try
      {
        // Remembered so the code can choose before or after the target and re-select it once the
        // lists are replaced.
        object beforeSelectedItem = this.TreeView.SelectedItem;
        T targetData = dropTarget.DataContext as T;

        // A target with no ItemsSource is a leaf, so the dragged items become its siblings in the
        // parent's list.
        if (dropTarget.ItemsSource == null)
        {
          System.Windows.Controls.ItemsControl parent = GetParentTreeViewItem(dropTarget.DataContext);

          if (parent != null)
          {
            ObservableCollection<T> SourceCol = parent.ItemsSource as ObservableCollection<T>;
            // When ItemsSource is not an ObservableCollection<T>, the list is copied through
            // IList<object>.
            if (SourceCol == null)
            {
              SourceCol = new ObservableCollection<T>((parent.ItemsSource as IList<Object>).Cast<T>());
            }

            // The flag is true when the target sits above the previously selected item in the same
            // list; the items then go before the target, otherwise after it.
            bool isAfterChanged = false;
            int index = SourceCol.IndexOf(targetData);
            if (beforeSelectedItem != null && beforeSelectedItem is T)
            {
              int beforeIndex = SourceCol.IndexOf(beforeSelectedItem as T);
              if (beforeIndex != -1)
              {
                if (index < beforeIndex)
                {
                  isAfterChanged = true;
                }
              }
            }

            // Holds only the items that were found and removed from their current parent; the rest
            // are not inserted.
            ObservableCollection<T> dataCollection = new ObservableCollection<T>();
            foreach (T item in data.Values)
            {
              if (RemoveTreeViewItem(item))
              {
                dataCollection.Add(item);
              }
            }

            // The parent's list is rebuilt after removal (from lt_subtitle for subtitle parents),
            // since removal can shift the target's index.
            if (parent.DataContext is SubtitleExp)
            {
              SourceCol = new ObservableCollection<T>((parent.DataContext as SubtitleExp).lt_subtitle.Cast<T>());
              index = SourceCol.IndexOf(targetData);

              if (!isAfterChanged)
              {
                // For example, with [A,B,C,D] and A selected, dragging A onto C leaves [B,C,D]; C
                // is at 1, so the insert is at 2, giving [B,C,A,D].
                index++;
              }

              foreach (T item in dataCollection)
              {
                // Inserting at consecutive indexes keeps the dragged items in their dictionary key
                // order.
                SourceCol.Insert((index++), item);
              }

              treeviewStruct.PropertyChanged_oc_tvSource(parent, SourceCol, true);
            }
            else
            {
              SourceCol = new ObservableCollection<T>(parent.ItemsSource.Cast<T>());
              index = SourceCol.IndexOf(targetData);

              if (!isAfterChanged)
              {
                index++;
              }

              foreach (T item in dataCollection)
              {
                SourceCol.Insert((index++), item);
              }

              treeviewStruct.PropertyChanged_oc_tvSource(parent, SourceCol, true);
            }
          }
          else
          {
            return;
          }
        }
        else
        {
          // A target that has children: the list starts as a copy of the root items.
          ObservableCollection<T> SourceCol = new ObservableCollection<T>(TreeView.ItemsSource.Cast<T>());

          ObservableCollection<T> dataCollection = new ObservableCollection<T>();

          bool isAfterChanged = false;
          int index = SourceCol.IndexOf(targetData);
          if (beforeSelectedItem != null && beforeSelectedItem is T)
          {
            int beforeIndex = SourceCol.IndexOf(beforeSelectedItem as T);
            if (beforeIndex != -1)
            {
              if (index < beforeIndex)
              {
                isAfterChanged = true;
              }
            }
          }

          foreach (T item in data.Values)
          {
            // Items that are already direct children of the target are neither removed nor
            // reinserted.
            if (dropTarget.Items.Contains(item) == false && RemoveTreeViewItem(item))
            {
              dataCollection.Add(item);
            }
          }

          // In this branch, insertion happens only when the target is a SubtitleExp.
          if (targetData is SubtitleExp)
          {
            SubtitleExp se_target = targetData as SubtitleExp;

            // If any moved item has a greater nDepth than the target, the list becomes the
            // target's own lt_subtitle; otherwise it is the root list.
            if (!dataCollection.Cast<SubtitleExp>().Count(x => x.nDepth > se_target.nDepth).Equals(0))
            {
              SourceCol = new ObservableCollection<T>(se_target.lt_subtitle.Cast<T>());
            }
            else
            {
              SourceCol = new ObservableCollection<T>(TreeView.ItemsSource.Cast<T>());
            }

            index = SourceCol.IndexOf(targetData);
            // The target is not normally in its own lt_subtitle, so the index is -1 and the items
            // are appended at the end. For example, a depth-1 target receiving depth-2 items gets
            // them as its last children.
            if (!isAfterChanged && !index.Equals(-1))
            {
              index++;
            }

            foreach (T item in dataCollection)
            {
              if (!index.Equals(-1))
              {
                SourceCol.Insert((index++), item);
              }
              else
              {
                SourceCol.Add(item);
              }
            }

            // The rebuilt list is handed over with dropTarget as the owning control.
            treeviewStruct.PropertyChanged_oc_tvSource(dropTarget, SourceCol, true);
          }
        }

        e.Effects = System.Windows.DragDropEffects.Move;
        e.Handled = true;

        // Each VirtualVerStackPanelForTreeView found through FindVisualChild's continuation
        // overload is invalidated so it remeasures against the replaced lists.
        VirtualVerStackPanelForTreeView virtualVerStackPanelForTreeView = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(TreeView);

        while (virtualVerStackPanelForTreeView != null)
        {
          virtualVerStackPanelForTreeView.InvalidateMeasure();
          virtualVerStackPanelForTreeView = FennevelTools.FindVisualChild<VirtualVerStackPanelForTreeView>(TreeView, virtualVerStackPanelForTreeView);
        }

        // Invoke waits until the dispatcher reaches ContextIdle, so the layout pass has run before
        // containers are looked up below.
        TreeView.Dispatcher.Invoke(new Action(() =>
        {
          TreeView.UpdateLayout();
        }), DispatcherPriority.ContextIdle);

        // If the previously selected item has no container, its parent's container is selected
        // instead.
        ItemsControl selectedItem = this.GetTreeViewItem(beforeSelectedItem);
        if (selectedItem == null)
        {
          selectedItem = this.GetParentTreeViewItem(beforeSelectedItem);
        }

        if (selectedItem != null && selectedItem is TreeViewItem)
        {
          (selectedItem as TreeViewItem).IsSelected = true;
        }
      }
      catch (Exception e2)
      {
        Trace.WriteLine(e2.Message);
      }

      // Restarting the timer coalesces quick successive drops into one backup.
      StartBackupTimer();
    }

    void TreeView_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      // A drag starts only after a press that landed on an item, while the button is still held.
      if (
        isMouseLeftButtonDown &&
        Mouse.LeftButton == MouseButtonState.Pressed &&
        itemMouseLeftButtonDown != null
      )
      {
        // Moving onto a scrollbar or another control clears canInitiateDrag and leaves the event
        // unhandled, so thumb dragging keeps working.
        if (IsMouseOverScrollbarOrCheckBox == true)
        {
          this.canInitiateDrag = false;
          e.Handled = false;
          return;
        }

        Point curPos = MouseUtilities.GetMousePosition(GetScrollContent);

        // The distance is Manhattan distance: a press at (100,50) and a pointer at (104,55) give
        // 9, so no drag; a pointer at (106,55) gives 11, which starts one.
        if (Math.Abs(curPos.X - ptMouseLeftButtonDown.X) + Math.Abs(curPos.Y - ptMouseLeftButtonDown.Y) < 10)
        {
          return;
        }

        // If the mouse moves a significant distance when the button is down over an item,
        // that is our cue to initiate a drag-drop operation.

        DragAndDrop(itemMouseLeftButtonDown);

        // DragAndDrop returns only after the drag ends, so clearing the flag here means one press
        // starts at most one drag.
        isMouseLeftButtonDown = false;
        e.Handled = true;
      }
    }

    void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // The position is recorded before the control check, so later moves measure from the latest
      // press.
      ptMouseLeftButtonDown = MouseUtilities.GetMousePosition(GetScrollContent);

      if (IsMouseOverScrollbarOrCheckBox == true)
      {
        this.isMouseLeftButtonDown = false;
        this.canInitiateDrag = false;
        e.Handled = false;
        return;
      }

      // e.Handled stays false so the TreeView still performs its own selection on the press.
      this.itemMouseLeftButtonDown = this.IndexUnderDragCursor;
      if (this.itemMouseLeftButtonDown != null)
      {
        this.isMouseLeftButtonDown = true;
        e.Handled = false;
      }
    }

    void TreeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Clear flag.
      isMouseLeftButtonDown = false;
    }

    /// <summary>
    /// Returns false without dragging when the argument is null, the TreeView's SelectedItem is not
    /// a T, or no container is found; otherwise it returns true after DoDragDrop finishes.
    /// </summary>
    bool DragAndDrop(object SelectedItem)
    {
      try
      {
        if (SelectedItem == null)
        {
          return false;
        }

        System.Windows.DragDropEffects supportedEffects = System.Windows.DragDropEffects.Move |
                                                          System.Windows.DragDropEffects.Scroll;

        // The payload comes from the TreeView's SelectedItem, while the adorner snapshot comes
        // from the container of the pressed item.
        if (this.TreeView.SelectedItem == null || !(this.TreeView.SelectedItem is T))
        {
          return false;
        }

        // Create a representation of the selected items that can be passed to a drop target.
        SortedDictionary<int, T> data = new SortedDictionary<int, T>();
        T selected = this.TreeView.SelectedItem as T;
        ICollection<T> selection = this.SelectedItems;
        // If the selected item is part of the multi-selection, the whole selection is sent keyed
        // 0..n-1 in enumeration order; otherwise only that item is sent, at key 0.
        if (selection.Contains(selected))
        {
          for (int i = 0; i < selection.Count; i++)
          {
            data.Add(i, selection.ElementAt(i));
          }
        }
        else
        {
          data.Add(0, selected);
        }

        ItemsControl selectedItem = this.GetTreeViewItem(SelectedItem);

        if (selectedItem == null)
        {
          return false;
        }

        try
        {
          activity.Start();
          // The handler is removed before it is added, so repeated drags never attach it twice.
          activity.OnMouseActivity -= new System.Windows.Forms.MouseEventHandler(Activity_OnMouseActivity);
          activity.OnMouseActivity += new System.Windows.Forms.MouseEventHandler(Activity_OnMouseActivity);
        }
        catch (Exception e2)
        {
          Trace.WriteLine(e2.Message);
        }

        AdornerLayer adornerLayer = InitializeAdornerLayer(selectedItem, data.Values);
        isDragInProgress = true;

        itemToSelect = SelectedItem;
        TreeViewItemDragState.SetIsBeingDragged(selectedItem, true);
        // DoDragDrop does not return until the drop or cancel, so Drop runs while isDragInProgress
        // is still true and the cleanup below runs afterwards.
        System.Windows.DragDrop.DoDragDrop(this.TreeView, data, supportedEffects);
        TreeViewItemDragState.SetIsBeingDragged(selectedItem, false);
        isDragInProgress = false;
        itemToSelect = null;

        try
        {
          activity.Stop();
        }
        catch (Exception e2)
        {
          Trace.WriteLine(e2.Message);
        }

        if (ItemUnderDragCursor != null)
        {
          ItemUnderDragCursor = null;
        }

        // The adorner is removed only if it is still registered on the scroll content's layer.
        if (adornerLayer != null)
        {
          Adorner[] adorners = adornerLayer.GetAdorners(GetScrollContent);

          if (adorners != null)
          {
            if (adorners.Contains(dragAdorner))
            {
              adornerLayer.Remove(dragAdorner);
            }
          }

          dragAdorner = null;
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Wheel events reported by the hook during a drag scroll the tree. A negative Delta scrolls
    /// down and is clamped to ScrollableHeight: with offset 100, ScrollableHeight 150 and Delta
    /// -120, the result is 150. A positive Delta scrolls up by Delta.
    /// </summary>
    private void Activity_OnMouseActivity(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Delta != 0)
      {
        try
        {
          ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(this.TreeView);

          if (e.Delta < 0 && sv.VerticalOffset < sv.ScrollableHeight)
          {
            if (sv.VerticalOffset - e.Delta > sv.ScrollableHeight)
            {
              sv.ScrollToVerticalOffset(sv.ScrollableHeight);
            }
            else
            {
              sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
            }
          }
          else if (e.Delta > 0 && sv.VerticalOffset > 0)
          {
            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
          }
        }
        catch (Exception e2)
        {
          Trace.WriteLine(e2.Message);
        }
      }
    }

    /// <summary>
    /// For a ScrapGroup context, re-links each article to the group and its name, then raises
    /// change notifications for the list, its count and the main window's total.
    /// </summary>
    private void PropertyChanged_colScrapArticle(ItemsControl treeViewItem)
    {
      if (treeViewItem.DataContext is ScrapGroup)
      {
        ScrapGroup sg = treeViewItem.DataContext as ScrapGroup;

        foreach (Article item in sg.colScrapArticle)
        {
          item.Parent_ScrapGroup = sg;
          item.strGroupName = sg.strName;
        }

        sg.OnPropertyChanged("colScrapArticle");
        sg.OnPropertyChanged("strArticleCount");

        if (DragDropTreeViewManager_DEF<T>.window != null)
        {
          DragDropTreeViewManager_DEF<T>.window.OnPropertyChanged("strAllScrapGroupCount");
        }
      }
    }

    bool RemoveTreeViewItem(object item)
    {
      return RemoveTreeViewItem(item, this.TreeView);
    }

    /// <summary>
    /// Works depth-first. If the item is a direct child, it is removed from ItemsSource and a copy
    /// is published with the false flag; otherwise the search recurses into generated child
    /// containers and stops at the first match.
    /// </summary>
    bool RemoveTreeViewItem(object item, System.Windows.Controls.ItemsControl treeViewItem)
    {
      if (treeViewItem == null)
      {
        return false;
      }

      // An empty control, or a child whose container was never generated (null), ends that branch
      // with false.
      if (treeViewItem.Items.Count == 0)
      {
        return false;
      }

      if (treeViewItem.Items.Contains(item))
      {
        ObservableCollection<T> SourceCol = treeViewItem.ItemsSource as ObservableCollection<T>;
        if (SourceCol == null)
        {
          SourceCol = new ObservableCollection<T>((treeViewItem.ItemsSource as IList<Object>).Cast<T>());
        }

        if (SourceCol != null)
        {
          SourceCol.Remove(item as T);

          treeviewStruct.PropertyChanged_oc_tvSource(treeViewItem, new ObservableCollection<T>(SourceCol.Cast<T>()), false);

          return true;
        }
        else
        {
          return false;
        }
      }

      for (int i = 0; i < treeViewItem.Items.Count; i++)
      {
        TreeViewItem current = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;

        if (RemoveTreeViewItem(item, current))
        {
          return true;
        }
      }

      return false;
    }

    ItemsControl GetParentTreeViewItem(object item)
    {
      return GetParentTreeViewItem(item, this.TreeView);
    }

    /// <summary>
    /// Returns the control whose direct items contain the item; this is the TreeView itself for
    /// root items. Invisible controls, such as collapsed subtrees, are skipped.
    /// </summary>
    ItemsControl GetParentTreeViewItem(object item, System.Windows.Controls.ItemsControl treeViewItem)
    {
      if (treeViewItem == null)
      {
        return null;
      }

      if (!treeViewItem.IsVisible)
      {
        return null;
      }

      if (treeViewItem.Items.Count == 0)
      {
        return null;
      }

      if (treeViewItem.ItemContainerGenerator.Items.Contains(item))
      {
        return treeViewItem as ItemsControl;
      }

      for (int i = 0; i < treeViewItem.Items.Count; i++)
      {
        ItemsControl current = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;

        current = GetParentTreeViewItem(item, current);

        if (current != null)
        {
          return current;
        }
      }

      return null;
    }

    public ItemsControl GetTreeViewItem(object item)
    {
      return GetTreeViewItem(item, this.TreeView);
    }

    /// <summary>
    /// Checks this control's own container map first, then recurses depth-first through generated
    /// child containers. It yields null for invisible controls, controls whose containers are not
    /// yet generated, and empty controls.
    /// </summary>
    ItemsControl GetTreeViewItem(object item, System.Windows.Controls.ItemsControl treeViewItem)
    {
      if (treeViewItem == null)
      {
        return null;
      }

      if (!treeViewItem.IsVisible)
      {
        return null;
      }

      if (treeViewItem.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
      {
        return null;
      }

      if (treeViewItem.Items.Count == 0)
      {
        return null;
      }

      ItemsControl tvItem = (treeViewItem.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl);

      if (tvItem == null)
      {
        for (int i = 0; i < treeViewItem.Items.Count; i++)
        {
          tvItem = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;

          tvItem = GetTreeViewItem(item, tvItem);

          if (tvItem != null)
          {
            return tvItem;
          }
        }
      }
      else
      {
        return tvItem;
      }

      return tvItem;
    }

    /// <summary>
    /// Returns the deepest item under the mouse, searching each root item in order.
    /// </summary>
    private TreeViewItem GetCurrentItem()
    {
      for (int i = 0; i < this.TreeView.Items.Count; i++)
      {
        TreeViewItem container = GetTreeViewItem(this.TreeView.Items[i]) as TreeViewItem;
        TreeViewItem currentItem = GetCurrentItem(container);

        if (currentItem != null)
        {
          return currentItem;
        }
      }

      return null;
    }

    /// <summary>
    /// An item's render bounds include its expanded children, so the search descends into expanded
    /// children first and returns the item itself only when no child is under the mouse.
    /// </summary>
    private TreeViewItem GetCurrentItem(TreeViewItem item)
    {
      if (IsMouseOver(item))
      {
        if (item.Items.Count != 0 && item.ItemsSource != null && item.IsExpanded == true)
        {
          for (int i = 0; i < item.Items.Count; i++)
          {
            TreeViewItem childItem = GetCurrentItem(GetTreeViewItem(item.Items[i], item) as TreeViewItem);
            if (childItem != null)
            {
              return childItem;
            }
          }
        }

        return item;
      }

      return null;
    }

    /// <summary>
    /// Draws a snapshot of the container with a black badge at its left showing the dragged count,
    /// and wraps the drawing in a 0.6-opacity adorner on the scroll content.
    /// </summary>
    private AdornerLayer InitializeAdornerLayer(System.Windows.Controls.ItemsControl itemToDrag, ICollection<T> dragItems)
    {
      DrawingVisual dv = new DrawingVisual();

      using (DrawingContext dc = dv.RenderOpen())
      {
        VisualBrush vb = new VisualBrush(itemToDrag);

        int dragCount = dragItems.Count;
        // The badge is one square (height minus 4) per digit of the count: a row height of 20 with
        // 123 items gives 16 × 3 = 48.
        double badgeWidth = itemToDrag.RenderSize.Height - 4;
        if (dragCount >= 10000000)
        {
          badgeWidth *= 8;
        }
        else if (dragCount >= 1000000)
        {
          badgeWidth *= 7;
        }
        else if (dragCount >= 100000)
        {
          badgeWidth *= 6;
        }
        else if (dragCount >= 10000)
        {
          badgeWidth *= 5;
        }
        else if (dragCount >= 1000)
        {
          badgeWidth *= 4;
        }
        else if (dragCount >= 100)
        {
          badgeWidth *= 3;
        }
        else if (dragCount >= 10)
        {
          badgeWidth *= 2;
        }

        System.Windows.Media.Color textColor;
        textColor = new System.Windows.Media.Color();
        textColor.A = 255;
        textColor.R = 255;
        textColor.G = 255;
        textColor.B = 255;

        Typeface tf = new Typeface(new FontFamily("굴림체"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal);
        var text = new FormattedText(
         dragCount.ToString(),
         System.Globalization.CultureInfo.InvariantCulture,
         FlowDirection.LeftToRight,
         tf,
         itemToDrag.RenderSize.Height - 4,
         new SolidColorBrush(textColor)
        );

        dc.DrawRectangle(vb, new System.Windows.Media.Pen(Brushes.Transparent, 0), new Rect(0, 0, itemToDrag.RenderSize.Width, itemToDrag.RenderSize.Height));
        dc.DrawRectangle(Brushes.Black, new System.Windows.Media.Pen(Brushes.Transparent, 0), new Rect(0, 0, badgeWidth, itemToDrag.RenderSize.Height));
        // The count is drawn in white, with a font size equal to row height minus 4, starting at
        // (2,2).
        dc.DrawText(text, new System.Windows.Point(2, 2));

        dc.Close();
      }

      VisualBrush b = new VisualBrush(dv);

      System.Windows.Vector v = System.Windows.Media.VisualTreeHelper.GetOffset(itemToDrag);

      // The adorner starts at the container's horizontal offset and at y 0; SetOffsets then moves
      // it with the pointer.
      dragAdorner = new DragAdorner(GetScrollContent, itemToDrag.RenderSize, new System.Windows.Point(v.X, 0), b);
      dragAdorner.MouseWheel += new MouseWheelEventHandler(DragAdorner_MouseWheel);
      dragAdorner.Opacity = 0.6;

      AdornerLayer layer = AdornerLayer.GetAdornerLayer(GetScrollContent);
      layer.Add(dragAdorner);

      // After this conversion, the offsets in UpdateDragAdornerLocation are the pointer position
      // minus the grab point: a grab at (30,8) with the pointer at (200,108) gives offsets
      // (170,100).
      ptMouseLeftButtonDown = GetScrollContent.TranslatePoint(ptMouseLeftButtonDown, itemToDrag);

      return layer;
    }

    private void DragAdorner_MouseWheel(object sender, MouseWheelEventArgs e)
    {
    }

    private void UpdateDragAdornerLocation()
    {
      if (dragAdorner != null)
      {
        Point currentPosition = MouseUtilities.GetMousePosition(GetScrollContent);

        // calculate the offset of the mouse position relative to the point on the
        // thumb that was clicked
        double xOffset = currentPosition.X - ptMouseLeftButtonDown.X;
        double yOffset = currentPosition.Y - ptMouseLeftButtonDown.Y;
        // update the position of the adorner
        dragAdorner.SetOffsets(xOffset, yOffset);
      }
    }

    /// <summary>
    /// Reports Scroll, refreshes the highlight, and scrolls 10 units per event while the pointer is
    /// within 10 of the top or bottom edge.
    /// </summary>
    private void TreeView_DragOver(object sender, DragEventArgs e)
    {
      e.Effects = System.Windows.DragDropEffects.Scroll;
      FocusManager.SetIsFocusScope(TreeView, true);

      ItemUnderDragCursor = IndexUnderDragCursor;

      ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(TreeView);
      if (sv != null)
      {
        System.Windows.Point currentPosition = MouseUtilities.GetMousePosition(sv);

        if (currentPosition.Y <= 10)
        {
          sv.ScrollToVerticalOffset(sv.VerticalOffset - 10);
        }
        if (currentPosition.Y + 10 >= TreeView.ActualHeight)
        {
          sv.ScrollToVerticalOffset(sv.VerticalOffset + 10);
        }
      }

      UpdateDragAdornerLocation();
    }

    private void TreeView_DragEnter(object sender, DragEventArgs e)
    {
      // Drags carrying other payloads leave the adorner and the hook untouched.
      if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
      {
        return;
      }

      // These actions need to be performed since the 'drag over item' highlight is lost.
      if (dragAdorner != null)
      {
        if (dragAdorner.Visibility != Visibility.Visible)
        {
          UpdateDragAdornerLocation();
          dragAdorner.Visibility = Visibility.Visible;
        }
      }

      // Restarts the hook that DragLeave stopped when the pointer went outside the tree.
      activity.Start();
    }

    private void TreeView_DragLeave(object sender, DragEventArgs e)
    {
      // DragLeave also fires when the pointer crosses between child elements, so cleanup runs only
      // once the pointer is outside the tree's bounds.
      if (IsMouseOver(TreeView) == false)
      {
        if (ItemUnderDragCursor != null)
        {
          ItemUnderDragCursor = null;
        }


        if (dragAdorner != null)
        {
          dragAdorner.Visibility = Visibility.Hidden;
        }

        activity.Stop();
      }
    }

    /// <summary>
    /// UIElements are measured against their own RenderSize in local coordinates; other visuals use
    /// their descendant bounds.
    /// </summary>
    private bool IsMouseOver(Visual target)
    {
      if (target == null)
      {
        return false;
      }

      Rect bounds;

      if (target is UIElement)
      {
        bounds = new Rect(new Point(0, 0), (target as UIElement).RenderSize);
      }
      else
      {
        bounds = VisualTreeHelper.GetDescendantBounds(target);
      }

      Point mousePos = MouseUtilities.GetMousePosition(target);
      return bounds.Contains(mousePos);
    }

    private void StartBackupTimer()
    {
      // The timer is created on first use and reused afterwards, so it has only one Tick handler.
      if (BackupTimer == null)
      {
        BackupTimer = new DispatcherTimer();
        BackupTimer.Interval = TimeSpan.FromMilliseconds(100);
        BackupTimer.Tick += new EventHandler(BackupTimer_Tick);
      }

      if (BackupTimer.IsEnabled)
      {
        BackupTimer.Stop();
      }

      BackupTimer.Start();
    }

    private void BackupTimer_Tick(object sender, EventArgs e)
    {
      // Stopping first makes each start produce exactly one backup.
      BackupTimer.Stop();

      ScrapBackUpUtil.AddBackup();
    }
  }
}
