/*
 * Turns left-button gestures on a WPF DataGrid into either a drag-and-drop of rows or a
 * rubber-band selection drawn by a SelectionAdorner. The constructor hooks tunneling mouse events
 * and drag events. Mouse down records the press point and the row under the cursor. Mouse move
 * then either extends the rubber band or, once the pointer has moved far enough, calls
 * DragAndDrop, and mouse up tears the rubber band down. DragAndDrop packs the dragged items into a
 * SortedDictionary keyed by grid index and shows a DragAdorner snapshot of the pressed row. It
 * then blocks in DragDrop.DoDragDrop while DragOver moves the snapshot, marks the row under the
 * cursor and scrolls near the edges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TelriTix
{
    /// <summary>
    /// T is the row item type; the class constraint allows the "as T" casts from DataGrid.Items and
    /// null checks on items.
    /// </summary>
    public class DragDropAndDragSelectionManagerForDataGrid_Codex<T> where T : class
    {

        /// <summary>
        /// When true, mouse moves go to the rubber-band branch instead of the drag branch; every
        /// left button release clears it.
        /// </summary>
        private bool selectionAdorner_Active;
        /// <summary>
        /// Created lazily on the first rubber-band move and reused for later gestures; its
        /// IsSelecting flag marks a gesture in progress.
        /// </summary>
        private SelectionAdorner selectionAdorner            = null;

        private DataGrid dataGrid                            = null;
        /// <summary>
        /// Built fresh for each drag by InitializeAdornerLayer and set back to null when
        /// DragAndDrop finishes.
        /// </summary>
        private DragAdorner dragAdorner                      = null;

        /// <summary>
        /// True only while DragDrop.DoDragDrop is running; DragOver rejects any drag that arrives
        /// while it is false.
        /// </summary>
        public  bool     isDragInProgress                    = false;
        /// <summary>
        /// Index of the pressed row during a drag, used to place the snapshot vertically; reset to
        /// -1 after the drop.
        /// </summary>
        private int      indexToSelect;

        /// <summary>
        /// Set from the mouse-down hit test and cleared when the press lands on a scrollbar or
        /// similar control; CanStartDragOperation reads it.
        /// </summary>
        private bool     canInitiateDrag                     = false;
        private T        itemUnderDragCursor                 = default(T);
        private MainWindow window;

        private bool     isMouseLeftButtonDown;
        /// <summary>
        /// Press position in DataGrid coordinates; it is the origin for both the drag threshold and
        /// the snapshot offsets.
        /// </summary>
        private Point    ptMouseLeftButtonDown;
        /// <summary>
        /// Row index under the cursor at press time, or -1 when the press was not over a realized
        /// visible row.
        /// </summary>
        private int      indexMouseLeftButtonDown;

        private T ItemUnderDragCursor
        {
            get { return this.itemUnderDragCursor; }
            // Moves the attached IsUnderDragCursor flag from the previous item's row to the new
            // item's row, so one row at a time carries it. Assigning the current value does
            // nothing, and a row without a generated container is skipped.
            set
            {
                if (this.itemUnderDragCursor != value)
                {
                    if (this.itemUnderDragCursor != null)
                    {
                        var row = this.GetDataGridRow(this.itemUnderDragCursor);
                        if (row != null)
                        {
                            Trace.WriteLine("변화 :: " + row.DataContext.ToString() + " :: " + 0.ToString());
                            DataGridRowDragState.SetIsUnderDragCursor(row, false);
                        }
                    }

                    this.itemUnderDragCursor = value;

                    if (this.itemUnderDragCursor != null)
                    {
                        var row = this.GetDataGridRow(this.itemUnderDragCursor);
                        if (row != null)
                        {
                            Trace.WriteLine("변화 :: " + row.DataContext.ToString() + " :: " + 1.ToString());
                            DataGridRowDragState.SetIsUnderDragCursor(row, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans items from the top and returns the first realized, visible row whose descendant
        /// bounds contain the mouse, or -1. While the container generator is still working,
        /// GetDataGridRow returns null for every index, so the result is -1.
        /// </summary>
        private int IndexUnderDragCursor
        {
            get
            {
                var nIndex = -1;
                for (var i = 0; i < dataGrid.Items.Count; ++i)
                {
                    var row = GetDataGridRow(i);
                    if (row != null && row.IsVisible && IsMouseOver(row))
                    {
                        nIndex = i;
                        break;
                    }
                }

                return nIndex;
            }
        }

        //DataGrid 의 편리성을 위해서 아래와 같이 Drag 가 가능한 상태를 변수로 두었다.  
        private bool CanStartDragOperation
        {
            // A drag may start only if the physical left button is still down and the mouse-down
            // hit test allowed it.
            get
            {
                if (Mouse.LeftButton != MouseButtonState.Pressed) return false;

                if (canInitiateDrag == false) return false;

                return true;
            }
        }

        private bool IsMouseOverScrollbarOrCheckBox
        {
            // Hit-tests at the mouse position and walks up from the hit element toward the root.
            // It returns true as soon as any ancestor is a ScrollBar, Thumb, CheckBox, Button or
            // TextBox, so clicks on those keep their normal behaviour.
            get
            {
                var ptScreen   = MouseUtilities.GetMousePosition(this.dataGrid);
                var hitResult  = VisualTreeHelper.HitTest(this.dataGrid, ptScreen);
                
                // Nothing hit, for example over an empty transparent area, counts as not over a
                // control.
                if (hitResult == null) return false;

                System.Windows.DependencyObject visual = hitResult.VisualHit;
                while (visual != null)
                {
                    //스크롤 바, 체크 버튼 등등 원하는 것들을 넣을 수 있다. 
                    if (visual is ScrollBar) return true;
                    if (visual is System.Windows.Controls.Primitives.Thumb) return true;
                    if (visual is System.Windows.Controls.CheckBox) return true;
                    if (visual is System.Windows.Controls.Button) return true;
                    if (visual is System.Windows.Controls.TextBox) return true; // pdf 보기 중 2번쨰 column 에 textbox 가 들어가 있는 상황에서 마우스 조작이 불가능했습니다. 

                    if (visual is Visual || visual is System.Windows.Media.Media3D.Visual3D)
                        //DataGrid 의 Header 영역에 마우스 오버 때는 아래의 코드가 제대로 동작하지만, 비쥬얼 요소가 아닐 때는 Exception 이 발생할수 있습니다. 따라서 이런 처리가 필요하다. 
                        visual = VisualTreeHelper.GetParent(visual);
                    else
                        visual = LogicalTreeHelper.GetParent(visual);
                }

                return false;
            }
        }

        /// <summary>
        /// Tunneling Preview events let the manager see presses and moves before the DataGrid's own
        /// selection handling does.
        /// </summary>
        public DragDropAndDragSelectionManagerForDataGrid_Codex(DataGrid dataGrid, MainWindow _window)
        {
            this.window   = _window;
            this.dataGrid = dataGrid;
            dataGrid.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.dataGrid_PreviewMouseLeftButtonDown);
            dataGrid.PreviewMouseLeftButtonUp   += new MouseButtonEventHandler(this.dataGrid_PreviewMouseLeftButtonUp);
            this.dataGrid.PreviewMouseMove      += new MouseEventHandler(this.dataGrid_PreviewMouseMove);
            this.dataGrid.DragOver              += new DragEventHandler(this.dataGrid_DragOver);
            this.dataGrid.DragLeave             += new DragEventHandler(this.dataGrid_DragLeave);
            this.dataGrid.DragEnter             += new DragEventHandler(this.dataGrid_DragEnter);
        }

       //Mouse Move 에 따른 상태를 판단하여 3 가지 경우로 나누어 이벤트가 진행됩니다. 
        //1. selectionAdorner 가 활성화 된 상태 
        //2. dataGrid 에서 마우스 왼쪽 버튼이 눌린 상태 (드래그) 
        //3. 그외의 상태 
        private void dataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Rubber-band branch. Positions are taken relative to the VirtualizingTilePanel found
            // inside the grid's ItemsPresenter, so the rectangle lives in panel coordinates that
            // include the scroll offset.
            if (selectionAdorner_Active) // 1번 상황 
            {
                ItemsPresenter ip = FennevelTools.FindVisualChild<ItemsPresenter>(dataGrid, 0);
                ScrollContentPresenter scp = FennevelTools.FindAncestor<ScrollContentPresenter>(ip);

                VirtualizingTilePanel vtp = FennevelTools.FindVisualChild<VirtualizingTilePanel>(ip, 0);
                if (selectionAdorner == null) // 1번 상황 
                {
                    selectionAdorner = new SelectionAdorner(vtp, SelectionAdorner.SelectionAdornerType.Select);
                }

                // First move of a gesture: add the adorner to the panel's layer if it is not there
                // yet, record the start point and capture the mouse so moves outside the grid
                // still arrive.
                if (selectionAdorner.IsSelecting == false)
                {
                    AdornerLayer aly = AdornerLayer.GetAdornerLayer(vtp);
                    Adorner[] adorners = aly.GetAdorners(vtp);

                    if (adorners == null || adorners.Contains(selectionAdorner) == false)
                    {
                        aly.Add(selectionAdorner);
                    }

                    Point ptMouse = MouseUtilities.GetMousePosition(vtp);

                    selectionAdorner.IsSelecting = true;
                    selectionAdorner.StartPosition = ptMouse;

                    dataGrid.CaptureMouse();
                }

                if (selectionAdorner.IsSelecting)
                {
                    Point ptMouse = MouseUtilities.GetMousePosition(vtp);

                    selectionAdorner.EndPosition = ptMouse;

                    ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(dataGrid, 0);
                    // Auto-scrolls while the band is dragged past the viewport. For example, with
                    // offset 200, viewport 300 and mouse Y 560, 560 is greater than 500, so the
                    // offset becomes 260 and the mouse sits at the bottom edge.
                    if (sv.VerticalOffset > ptMouse.Y)
                    {
                        vtp.SetVerticalOffset(ptMouse.Y);
                        vtp.UpdateLayout();
                    }
                    else if (sv.VerticalOffset + vtp.ViewportHeight < ptMouse.Y)
                    {
                        vtp.SetVerticalOffset(ptMouse.Y - vtp.ViewportHeight);
                        vtp.UpdateLayout();
                    }


                    // The Rect constructor from two points normalizes them, so dragging up or left
                    // still gives a positive-size rectangle.
                    Rect rect = new Rect(selectionAdorner.StartPosition, selectionAdorner.EndPosition);

                    // The panel found under the ScrollContentPresenter is treated as IChildInfo,
                    // which supplies each item's layout rectangle by index.
                    IChildInfo ici = FennevelTools.FindVisualChild<Panel>(scp, 0) as IChildInfo;


                    // Makes SelectedItems mirror the rectangle: each intersecting item is added
                    // once, and every other item is removed, including items selected before the
                    // gesture began.
                    for (int i = 0; i < dataGrid.Items.Count; i++)
                    {
                        Rect rectItem = ici.GetChildRect(i);

                        if (rectItem.IntersectsWith(rect))
                        {
                            if (dataGrid.SelectedItems.IndexOf(dataGrid.Items[i]) == -1)
                            {
                                dataGrid.SelectedItems.Add(dataGrid.Items[i]);
                            }
                        }
                        else
                        {
                            if (dataGrid.SelectedItems.IndexOf(dataGrid.Items[i]) != -1)
                            {
                                dataGrid.SelectedItems.Remove(dataGrid.Items[i]);
                            }
                        }
                    }

                    selectionAdorner.UpdateLocation();
                }

                // Marking the move handled keeps the DataGrid from running its own drag-select
                // over the band.
                e.Handled = true;
            } // if (selectionAdorner_Active) // 1번 상황 
            else if (isMouseLeftButtonDown && Mouse.LeftButton == MouseButtonState.Pressed) // 2번 상황
            {
                // Pressing on a scrollbar, checkbox and similar controls cancels any drag and
                // leaves the event unhandled so that control still works.
                if (IsMouseOverScrollbarOrCheckBox)
                {
                    // Disable FrameworkElement DragDrop when MouseOver ScrollBar/CheckBox
                    canInitiateDrag = false;
                    e.Handled = false;

                    return;
                }

                // The press was not on a row, so there is nothing to drag.
                if (indexMouseLeftButtonDown < 0) return;

                Point ptCurrentPos = Mouse.GetPosition(dataGrid);

                // The threshold uses Manhattan distance: moving 4 right and 5 down gives 9 and is
                // swallowed, while 6 and 5 gives 11 and starts the drag.
                if (Math.Abs(ptCurrentPos.X - ptMouseLeftButtonDown.X) +
                    Math.Abs(ptCurrentPos.Y - ptMouseLeftButtonDown.Y) < 10)  // 마우스가 약간 이동할 때 판단해서 Drag And Drop 진행. 
                {
                    e.Handled = true;
                    return;
                }

                // DragAndDrop blocks inside DoDragDrop until the drop completes or is cancelled.
                DragAndDrop(indexMouseLeftButtonDown);
            }

            return;
        }

        private void dataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded before the control check so the threshold and the snapshot offsets always
            // measure from this press.
            ptMouseLeftButtonDown = Mouse.GetPosition(this.dataGrid);

            //Mouse 가 ScrollBar 나 checkbox 에 있을 때는 실행이 안됨. 
            if (IsMouseOverScrollbarOrCheckBox)
            {
                isMouseLeftButtonDown = false;
                canInitiateDrag = false;
                e.Handled = false;

                return;
            }

            //Mouse.GetPosition()를 GetCurrentItem Method 에 두번 사용합니다. 이를 통해서  MultiSelect 상태에서 마우스 Down 상태가 가능하며 Drag And Drop  동작이 가능해집니다. 
            if (dataGrid.SelectedItems.Count > 1)
            {
                var row = GetCurrentItem(e.GetPosition);
                if (row != null && dataGrid.SelectedItems.Contains(row.DataContext))
                {
                    // nSelectedIndex uses the event's position, while IndexUnderDragCursor uses
                    // MouseUtilities; both must find a row for the drag to go ahead.
                    var nSelectedIndex = GetCurrentIndex(e.GetPosition);
                    var index = IndexUnderDragCursor;

                    //선택된 Cell 이 데이터가 있는 Cell 일 때만 drag 가 가능하도록 하였다. 
                    canInitiateDrag = index > -1;

                    if (this.CanStartDragOperation)
                    {
                        DragAndDrop(nSelectedIndex);
                    }
                }
            }

            // Stored for the move handler; with -1 the flag below is not set, so moves do not
            // start a drag.
            this.indexMouseLeftButtonDown = this.IndexUnderDragCursor;
            if (indexMouseLeftButtonDown > -1)
            {
                isMouseLeftButtonDown = true;
            }
        }

        // Mouse Up 시에 selectionAdorner 가 비활성화 됩니다.
        private void dataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any release ends both gestures, whether or not a rubber band was active.
            selectionAdorner_Active = false;
            isMouseLeftButtonDown = false;

            // Only a running rubber band needs teardown: remove the adorner from the panel's layer
            // if present, zero its points, release the capture taken on the first move and handle
            // the event.
            if (selectionAdorner != null && selectionAdorner.IsSelecting)
            {
                ItemsPresenter ip = FennevelTools.FindVisualChild<ItemsPresenter>(dataGrid, 0);
                ScrollContentPresenter scp = FennevelTools.FindAncestor<ScrollContentPresenter>(ip);
                VirtualizingTilePanel vtp = FennevelTools.FindVisualChild<VirtualizingTilePanel>(ip, 0);
                if (vtp != null)
                {
                    AdornerLayer aly = AdornerLayer.GetAdornerLayer(vtp);
                    Adorner[] adorners = aly.GetAdorners(vtp);

                    if (adorners != null && adorners.Contains(selectionAdorner))
                    {
                        aly.Remove(selectionAdorner);
                    }
                }
                selectionAdorner.IsSelecting = false;
                selectionAdorner.StartPosition = new Point(0, 0);
                selectionAdorner.EndPosition = new Point(0, 0);
                dataGrid.ReleaseMouseCapture();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns false without dragging when the index is -1, there is no grid or no selection,
        /// the pressed item is not in the payload, or its row is not realized. It returns true
        /// after DoDragDrop returns, whatever the drop outcome.
        /// </summary>
        private bool DragAndDrop(int nSelectedIndex)
        {
            if (nSelectedIndex == -1) return false;

            var effects = DragDropEffects.Move | DragDropEffects.Scroll;

            if (dataGrid == null) return false;

            if (dataGrid.SelectedItems.Count == 0) return false;

            // Keys are grid indices, so the payload enumerates in grid order regardless of the
            // order in which rows were selected.
            var draggedItems = new SortedDictionary<int, T>();  //작업중인 상태 (selection adorner) 일 때는  draggedItems.Count ==1 

            // When the selected item is an Article flagged bIsScrapListSelected, the payload
            // becomes every flagged Article in the grid instead of the current selection.
            if((dataGrid.SelectedItem as Article) != null && (dataGrid.SelectedItem as Article).bIsScrapListSelected == true)
            {
                for (int i = 0; i < dataGrid.Items.Count; ++i)
                {
                    if ((dataGrid.Items[i] as Article) != null && (dataGrid.Items[i] as Article).bIsScrapListSelected == true)
                    {
                        draggedItems[i] = dataGrid.Items[i] as T;
                    }
                }
            }

            // Otherwise the payload is the selection, each item keyed by its index in Items.
            if (draggedItems.Count == 0)
            {
                foreach (T item in dataGrid.SelectedItems)
                {
                    draggedItems[dataGrid.Items.IndexOf(item)] = item;
                }
            }

            // The pressed row must be part of the payload; pressing on an unselected row while
            // others are selected starts no drag.
            var candidateItem = dataGrid.Items[nSelectedIndex] as T;
            if (draggedItems.ContainsValue(candidateItem) == false)
            {
                return false;
            }

            var itemToDrag = this.GetDataGridRow(nSelectedIndex);
            if (itemToDrag == null) return false;

            // The snapshot adorner is created before the drag flags are set, so the first DragOver
            // already finds it.
            AdornerLayer layer = InitializeAdornerLayer(itemToDrag, draggedItems);
            this.isDragInProgress = true;
            this.indexToSelect = nSelectedIndex;

            DataGridRowDragState.SetIsBeingDragged(itemToDrag, true);
            try
            {
                // DoDragDrop runs a nested message loop, and DragEnter, DragOver and DragLeave
                // fire on this grid during the call.
                DragDrop.DoDragDrop(dataGrid, draggedItems, effects);
            }
            catch (NullReferenceException ex)
            {

                string strTemp;

                strTemp = ex.Message;
            }
            // Cleanup clears the being-dragged flag, the drag state, the under-cursor highlight
            // and the snapshot adorner.
            DataGridRowDragState.SetIsBeingDragged(itemToDrag, false);
            this.isDragInProgress = false;
            this.indexToSelect = -1;

            if (this.ItemUnderDragCursor != null)
            {
                this.ItemUnderDragCursor = null;
            }

            if (layer != null)
            {
                Adorner[] adorners = layer.GetAdorners(dataGrid);
                if (adorners != null && adorners.Contains(dragAdorner))
                    layer.Remove(dragAdorner);

                this.dragAdorner = null;
            }
            return true;
        }

        private DataGridRow GetDataGridRow(int index)
        {
            // Returns null until the generator has finished, and also for rows with no container,
            // such as virtualized rows off screen.
            if (dataGrid.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) return null;

            return dataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
        }

        private DataGridRow GetDataGridRow(T dataItem)
        {
            if (dataGrid.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated) return null;
            return dataGrid.ItemContainerGenerator.ContainerFromItem(dataItem) as DataGridRow;
        }

        /// <summary>
        /// Same top-down scan as IndexUnderDragCursor, but it takes positions from the supplied
        /// function, such as the event's GetPosition, and does not check IsVisible.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            var index = -1;
            for (int i = 0; i < dataGrid.Items.Count; ++i)
            {
                var row = this.GetDataGridRow(i);
                if (this.IsMouseOverTarget(row, getPosition))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private DataGridRow GetCurrentItem(GetPositionDelegate getPosition)
        {
            for (int i = 0; i < dataGrid.Items.Count; ++i)
            {
                var row = this.GetDataGridRow(i);
                if (this.IsMouseOverTarget(row, getPosition))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the position relative to the target with the target's own descendant bounds;
        /// the target must implement IInputElement for the cast, which a DataGridRow does.
        /// </summary>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            if (target == null) return false;

            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        /// <summary>
        /// Renders a snapshot of the pressed row into a DrawingVisual. When more than one item is
        /// dragged, a black box on its left shows the count in white text.
        /// </summary>
        private AdornerLayer InitializeAdornerLayer(DataGridRow itemToDrag, SortedDictionary<int, T> draggedItems)
        {
            VisualBrush dragBrush;
            Vector offset;

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(itemToDrag);
                ctx.DrawRectangle(vb, new Pen(Brushes.Transparent, 0),
                    new Rect(0, 0, itemToDrag.RenderSize.Width, itemToDrag.RenderSize.Height));

                int nItemCnt = draggedItems.Count;
                if (nItemCnt > 1)
                {
                    // The box grows by 18 per digit of the count: 2 to 9 items give 18, and 250
                    // items give three digits, so 54.
                    double dDragWidth = 18;
                    if (nItemCnt >= 10000000) dDragWidth *= 8;
                    else if (nItemCnt >= 1000000) dDragWidth *= 7;
                    else if (nItemCnt >= 100000) dDragWidth *= 6;
                    else if (nItemCnt >= 10000) dDragWidth *= 5;
                    else if (nItemCnt >= 1000) dDragWidth *= 4;
                    else if (nItemCnt >= 100) dDragWidth *= 3;
                    else if (nItemCnt >= 10) dDragWidth *= 2;

                    System.Windows.Media.Color White = new System.Windows.Media.Color();
                    White.A = 255;
                    White.R = 255;
                    White.G = 255;
                    White.B = 255;

                    var typeface = new Typeface(new FontFamily("굴림체"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal);
                    var formattedText = new FormattedText(
                       nItemCnt.ToString(),
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       typeface,
                       16,
                       new System.Windows.Media.SolidColorBrush(White));

                    ctx.DrawRectangle(Brushes.Black, new Pen(Brushes.Transparent, 0),
                    new Rect(0, 0, dDragWidth, itemToDrag.RenderSize.Height));

                    ctx.DrawText(formattedText, new Point(2, 2));
                }
 
                ctx.Close();
            }

            dragBrush = new VisualBrush(dv);
            offset = VisualTreeHelper.GetOffset(itemToDrag);
            // The adorner starts at the row's horizontal offset with Y 0;
            // UpdateDragAdornerLocation then positions it on each drag event.
            this.dragAdorner = new DragAdorner(this.dataGrid, itemToDrag.RenderSize, new Point(offset.X, 0), dragBrush);
            this.dragAdorner.MouseWheel += this.DragAdorner_MouseWheel;
            this.dragAdorner.Opacity = 0.6;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.dataGrid);
            layer.Add(dragAdorner);

            return layer;
        }

        private void DragAdorner_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        //아래의 코드를 통해 Drag 현상이 일어날 때 마우스에 따라 저울질 하는 종이가 움직이는 것처럼 보일 수 있게 해줍니다. 
        private void UpdateDragAdornerLocation()
        {
            // Left is the horizontal mouse movement since the press, and top is the pressed row's
            // current Y in the grid plus the vertical movement. For example, a press at (40,100),
            // a row top at 90 and the mouse now at (60,130) give left 20 and top 120.
            if (this.dragAdorner != null)
            {
                var mousePos = MouseUtilities.GetMousePosition(this.dataGrid);

                var left = mousePos.X - ptMouseLeftButtonDown.X;
                var dragRow = GetDataGridRow(indexToSelect);
                // If the pressed row has lost its container, the adorner keeps its last position.
                if (dragRow == null) return;
                var rowPos = dragRow.TranslatePoint(new Point(0, 0), dataGrid);
                var top = rowPos.Y + mousePos.Y - ptMouseLeftButtonDown.Y;

                dragAdorner.SetOffsets(left, top);
            }
        }

        private void dataGrid_DragOver(object sender, DragEventArgs e)
        {
            // Refuses drags this manager did not start, so no drop effect is offered for outside
            // data.
            if (isDragInProgress == false)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            e.Effects = DragDropEffects.Scroll;
            FocusManager.SetIsFocusScope(dataGrid, true);
            UpdateDragAdornerLocation();

            // Highlights the row now under the cursor, or clears the highlight when the cursor is
            // not over any row.
            int nIndex = IndexUnderDragCursor;
            this.ItemUnderDragCursor = nIndex < 0 ? default(T) : dataGrid.Items[nIndex] as T;

            ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(this.dataGrid, 0);
            if (sv != null)
            {
                // Auto-scroll: within 5 units of the top or bottom edge, each DragOver event
                // scrolls by 5. With a grid height of 400 and mouse Y 397, 402 is at least 400, so
                // the grid scrolls down.
                const double scrollMargin = 5.0;

                Point ptCurrentPos = MouseUtilities.GetMousePosition(dataGrid);
                if (ptCurrentPos.Y <= scrollMargin)
                {
                    sv.ScrollToVerticalOffset(sv.VerticalOffset - scrollMargin);
                }

                if (ptCurrentPos.Y + scrollMargin >= dataGrid.ActualHeight)
                {
                    sv.ScrollToVerticalOffset(sv.VerticalOffset + scrollMargin);
                }
            }

            return;
        }

        private void dataGrid_DragEnter(object sender, DragEventArgs e)
        {
            // Reacts only to payloads of the dictionary type this manager creates.
            if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>))) return;
            if (this.dragAdorner != null && this.dragAdorner.Visibility != Visibility.Visible)
            {
                this.UpdateDragAdornerLocation();
                this.dragAdorner.Visibility = Visibility.Visible;
            }
        }

        private void dataGrid_DragLeave(object sender, DragEventArgs e)
        {
            // DragLeave also fires when the pointer crosses between child elements, so the
            // highlight and snapshot are hidden only when the mouse is really outside the grid.
            if (!this.IsMouseOver(dataGrid))
            {
                if (this.ItemUnderDragCursor != null)
                {
                    this.ItemUnderDragCursor = null;
                }
                if (this.dragAdorner != null)
                {
                    this.dragAdorner.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Same bounds test as IsMouseOverTarget, but it uses MouseUtilities for the position
        /// instead of an event.
        /// </summary>
        private bool IsMouseOver(Visual target)
        {
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = MouseUtilities.GetMousePosition(target);
            return bounds.Contains(mousePos);
        }

        /// <summary>
        /// Matches the signature of the mouse event args' GetPosition, so an event's own position
        /// lookup can be passed to the row scans.
        /// </summary>
        private delegate Point GetPositionDelegate(IInputElement element);
    }
}
