using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// 스크랩 이미지나 다하미기사 이미지 드래그 앤 드롭과 멀티셀렉터 Manager
    /// </summary>
    /// <typeparam name="T"> 드래그 앤 드롭에 참여할 Model Type </typeparam>
    public class DragDropAndDragSelectionManager<T> where T : class
    {
        SelectionAdorner selectionAdorner = null;
        bool selectionAdorner_Active = false;

        // 드래그 앤 드롭을 할 수 있느냐 마니냐...
        bool canInitiateDrag = false;

        // 드래그 앤 드롭을 관리할 이 매니져의 주인...
        ListView listView;

        ///<summary>Adorner that visually represents the dragged item.</summary>
        DragAdorner dragAdorner;

        private T itemUnderDragCursor;
        public bool isDragInProgress;
        private int indexToSelect;

        ///<summary>Used to render dragAdorner.</summary>
        Image dragAdornerImage = null;

        MainWindow window = null;

        ///<summary>Dragged item under the dragging cursor. Used in highlighting.</summary>
        private T ItemUnderDragCursor
        {
            get { return itemUnderDragCursor; }

            set
            {
                if (itemUnderDragCursor == value) return;

                // Two passes: pass 0 clears the under-cursor flag on the old item, then pass 1
                // stores the new value and sets the flag on it. Setting null only clears, and an
                // equal value returns early, so the flag is never toggled twice.
                for (int i = 0; i < 2; ++i)
                {
                    if (i == 1) itemUnderDragCursor = value;

                    if (itemUnderDragCursor != null)
                    {
                        var listViewItem = GetListViewItem(itemUnderDragCursor);
                        if (listViewItem != null)
                        {
                            Trace.WriteLine("변화 :: " + listViewItem.DataContext.ToString() + " :: " + i.ToString());
                            ListViewItemDragState.SetIsUnderDragCursor(listViewItem, i == 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 현재 난제 마우스 커서 밑에 리스트아이템의 인덱스
        /// </summary>
        private int IndexUnderDragCursor
        {
            get
            {
                int index = -1;

                // Returns the first index whose container the mouse is over, or -1. Items without
                // a generated container are skipped, so an item that is not realized never
                // matches.
                for (int i = 0; i < this.listView.Items.Count; ++i)
                {
                    var item = GetListViewItem(i);
                    if (item != null && this.IsMouseOver(item))
                    {
                        index = i;
                        break;
                    }
                }

                return index;
            }

        }

        private bool CanStartDragOperation
        {
            get
            {
                if (Mouse.LeftButton != MouseButtonState.Pressed) return false;
                if (!canInitiateDrag) return false;

                return true;
            }
        }

        private bool IsMouseOverScrollbarOrCheckBox
        {
            get
            {
                System.Windows.Point pt = MouseUtilities.GetMousePosition(this.listView);
                HitTestResult hit = VisualTreeHelper.HitTest(this.listView, pt);
                if (hit == null)
                {
                    return false;
                }

                System.Windows.DependencyObject dep = hit.VisualHit;
                // Walks up from the hit element to the list itself. Non-visual elements such as
                // text content have no visual parent, so the logical parent is used for them to
                // keep the walk from stopping early.
                while (dep != null)
                {
                    if (dep is ScrollBar
                        || dep is Thumb
                        || dep is CheckBox
                        || dep is Button
                        || dep is TextBox)
                    {
                        return true;
                    }
                    else if (dep is Visual || dep is System.Windows.Media.Media3D.Visual3D)
                    {
                        dep = VisualTreeHelper.GetParent(dep);
                    }
                    else
                    {
                        dep = LogicalTreeHelper.GetParent(dep);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Hooks the preview mouse events on every list. The drag events are hooked only when
        /// isDragDrop is true. The name check turns on the multi-edit rules used in the press and
        /// drop handlers.
        /// </summary>
        public DragDropAndDragSelectionManager(ListView listView, MainWindow _window, bool isSelectItem = true, bool isDragDrop = true)
        {
            /// Drag 와 Drop 그리고 Ctrl 등의 메인 키네관리 코드.. 
            activity = new UserActivityHook();
            window = _window;

            this.listView = listView;

            listView.PreviewMouseLeftButtonDown += listView_PreviewMouseLeftButtonDown;
            listView.PreviewMouseLeftButtonUp += listView_PreviewMouseLeftButtonUp;
            this.listView.PreviewMouseMove += listView_PreviewMouseMove;

            IsDragDrop = isDragDrop;
            IsSelectItem = isSelectItem;

            // side effect of setting AllowDrop
            // DragEnter, DragOver, and Drop events
            // will not be raised by the control if AllowDrop was not set to true
            if (isDragDrop)
            {
                // drop 이벤트는 여기서 처리합니다...
                listView.Drop += new DragEventHandler(listView_Drop);
                this.listView.DragOver += new DragEventHandler(this.listView_DragOver);// 연속적으로 발생 this.dragDropManager_DragOver;
                this.listView.DragLeave += new DragEventHandler(this.listView_DragLeave);
                this.listView.DragEnter += new DragEventHandler(this.listView_DragEnter);// 한번만 발생..
            }
            
            /// ScrapPage 개체를 바인딩하는 다하미기사 교정창의 다수 선택 기능... 
            if (listView.Name == "MultiPageEditList")
            {
                IsMultiEditMode = true;
            }
        } // DragDropAndDragSelectionManager 만들어 보셔요... listview 에서 바로 

        /// <summary>
        /// Drop Data 처리 하기 
        /// </summary>
        private void listView_Drop(object sender, DragEventArgs e)
        {
            // UserActivityHook에서 잘못되는 현상 방지용 try/catch
            try
            {
                // The global mouse hook only serves wheel scrolling while dragging, so it is
                // stopped as soon as a drop lands. A failure here must not block the reorder
                // below.
                activity.Stop();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
            // 대상 위치 찾아내기 
            try
            {   // 드롭 대상 listView에는 SortedDictionary로 보냈었다.. OldIndex, Value
                // 드롭에서 처리할 대상은 ..
                // 다하미기사 이미지 선택 또는 스크랩 이미지 선택

                // 현재 드래그 아이템 마우스 커서 밑에 있는 아이템들은 이제 드롭이 되었으니 클리어시키기
                if (ItemUnderDragCursor != null) ItemUnderDragCursor = null;
            
                // 만약 현재 마우스 커서 밑의 리스트뷰 아이템이 있다면 (없다면 리턴되어 덤그림)..
                int indexOfCurrentlyDragging = this.GetCurrentIndex(new GetPositionDelegate(e.GetPosition));

                // Don't let the user drag / drop stuff back into the unbinded outside the range of list
                if (indexOfCurrentlyDragging < 0) return;

                // 용량을 줄이기 위해서 Value 객체만 전송했으므로 Value로 가져옵니다.
                if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>))) return;

                // 드래그&드롭 시작할 때 담아놨던 SortedDictionaray를 가져옵니다.
                SortedDictionary<int, T> indexedItems = e.Data.GetData(typeof(SortedDictionary<int, T>))
                    as SortedDictionary<int, T>;

                // 현재 source < 대상..
                var listViewItemSource = listView.ItemsSource as ObservableCollection<T>;

                // nIndex shift
                T itemTarget = listViewItemSource[indexOfCurrentlyDragging];

                // Dropping onto one of the dragged items leaves the order unchanged.
                if (indexedItems.ContainsValue(itemTarget))
                    return;

                // 다하미기사 이미지 선택 또는 스크랩 이미지 선택 
                // 여기서 걸려 집니다.
                try
                {
                    // A target whose parent article is in SubTitle mode refuses the drop. If
                    // reading the parent fails, the drop goes ahead.
                    if (itemTarget is FennevelArticle && (itemTarget as FennevelArticle).ParentArticle.nArticleMode == ArticleMode.SubTitle)
                    {
                        return;
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                if (listView.Name == "MultiPageEditList")
                {
                    // The last argument is true when the target lies before the index where the
                    // drag started.
                    ScrapPageUtil.MoveScrapPages(
                             indexedItems.Values as ICollection<ScrapPage>,
                             itemTarget as ScrapPage,
                             indexOfCurrentlyDragging < indexToSelect);
                }
                else
                {
                    // Moves the dragged items, in ascending original index, so they sit together
                    // starting at the target. shift is the offset past the target for the next
                    // insert. When an item came from above the target, the target itself slides up
                    // by one and shift gains an extra step. The next item then corrects that step
                    // if it also came from above. Example: [A,B,C,D,E], drag B and C onto D (index
                    // 3). B moves from 1 to 3, giving [A,C,D,B,E], target 2, shift 2. For C,
                    // source 1 is below 4, so shift becomes 1. C moves from 1 to 3, giving
                    // [A,D,B,C,E].
                    int shift = 0;
                    bool isTargetIncreaseIndex = false;
                    foreach (T item in indexedItems.Values)
                    {
                        int nIndexSource = -1;
                        for (int i = 0; i < listViewItemSource.Count; i++)
                        {
                            if (listViewItemSource[i] == item) { nIndexSource = i; break; }
                        }

                        if (isTargetIncreaseIndex && nIndexSource < indexOfCurrentlyDragging + shift)
                            shift--;
                        isTargetIncreaseIndex = false;

                        // An item already at its slot, or no longer in the source (-1), is skipped
                        // and does not advance shift.
                        if (nIndexSource != indexOfCurrentlyDragging + shift && nIndexSource != -1)
                        {
                            listViewItemSource.RemoveAt(nIndexSource);
                            listViewItemSource.Insert(indexOfCurrentlyDragging + shift, item);
                            shift++;
                            if (nIndexSource < indexOfCurrentlyDragging)
                            {
                                shift++;
                                indexOfCurrentlyDragging--;
                                isTargetIncreaseIndex = true;
                            }
                        }

                    }

                    //스크랩 페이지의 경우 index 프로퍼티값 바뀜, 순서 바뀌어서 다른 스크랩페이지들의 index 프로퍼티 업데이트 해줌 
                    if (itemTarget is ScrapPage)
                        foreach (ScrapPage sp in window.scrapData.colScrapPage)
                            sp.OnPropertyChanged("index");
                }

                // Keeps the moved items selected at their new positions, so a second drag can
                // follow right away.
                if (listView.SelectionMode == SelectionMode.Single)
                {
                    listView.SelectedItem = indexedItems.Values.First();
                }
                else
                {
                    listView.SelectedItems.Clear();
                    foreach (T item in indexedItems.Values)
                        listView.SelectedItems.Add(item);
                }

                e.Effects = DragDropEffects.Move;
                e.Handled = true;

                if (dragAdornerImage != null)
                {
                    dragAdornerImage.Source = null;// 없애니까 CPU 사용량 변함이 없다... 그래서 그냥 남겨 둔다...
                    dragAdornerImage = null;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            
        }

        private bool IsDragDrop = true;
        private bool IsSelectItem = true;

        /// <summary>
        /// 멀티 스크랩페이지 선택 모드 
        /// </summary>
        private bool IsMultiEditMode = false;

        // 여러 곳에서 호출하는 PreviewMousemove (매번 눌릴 때 마다대응되게 개조)
        private void listView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var listView = this.listView;

            // 드래깅 셀렉션이 활성화 된 경우..
            if (this.selectionAdorner_Active)
            {
                // Rubber-band selection only works when the items panel is a
                // VirtualizingTilePanel. Any other panel returns here, before the adorner is
                // created.
                var itemsPresenter = listView.FindVisualChild<ItemsPresenter>(0); //Find the select of the listbox
                var scrollContentPresenter = itemsPresenter.FindAncestor<ScrollContentPresenter>();
                var virtualPanel = itemsPresenter.FindVisualChild<VirtualizingTilePanel>(0);
                if (virtualPanel == null) return;

                if (this.selectionAdorner == null)
                    this.selectionAdorner = new SelectionAdorner(virtualPanel, SelectionAdorner.SelectionAdornerType.Select);

                if (!this.selectionAdorner.IsSelecting)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(virtualPanel);
                    Adorner[] adorners = layer.GetAdorners(virtualPanel);
                    // The adorner is added only once. Repeated moves would otherwise stack copies
                    // in the layer.
                    if (adorners == null || !adorners.Contains(this.selectionAdorner))
                        layer.Add(this.selectionAdorner);

                    var point = MouseUtilities.GetMousePosition(virtualPanel);
                    this.selectionAdorner.IsSelecting = true;
                    this.selectionAdorner.StartPosition = point;
                    // Capturing the mouse keeps move and up events coming when the box is dragged
                    // outside the list.
                    this.listView.CaptureMouse();
                }

                if (this.selectionAdorner.IsSelecting)
                {
                    var point = MouseUtilities.GetMousePosition(virtualPanel);
                    this.selectionAdorner.EndPosition = point;

                    var listViewScroll = listView.FindVisualChild<ScrollViewer>(0);
                    // 현재 위치를 검사해서 ListViewOffset위 밑으로 가 있으면 자동 스크롤 해 준다..
                    if (listViewScroll.VerticalOffset > point.Y)
                    {
                        virtualPanel.SetVerticalOffset(point.Y);
                        virtualPanel.UpdateLayout();
                    }
                    else if (listViewScroll.VerticalOffset + virtualPanel.ViewportHeight < point.Y)
                    {
                        virtualPanel.SetVerticalOffset(point.Y - virtualPanel.ViewportHeight);
                        virtualPanel.UpdateLayout();
                    }

                    var rect = new Rect(this.selectionAdorner.StartPosition, this.selectionAdorner.EndPosition);
                    IChildInfo childPanel = scrollContentPresenter.FindVisualChild<Panel>(0) as IChildInfo;
                    // Recomputes the whole selection on every move. Items whose rectangle touches
                    // the box are added, and all others are removed, so shrinking the box
                    // deselects.
                    for (int i = 0; i < listView.Items.Count; i++)
                    {
                        if (childPanel.GetChildRect(i).IntersectsWith(rect))
                        {
                            if (listView.SelectedItems.IndexOf(listView.Items[i]) == -1)
                                listView.SelectedItems.Add(listView.Items[i]);
                        }
                        else
                        {
                            if (listView.SelectedItems.IndexOf(listView.Items[i]) != -1)
                                listView.SelectedItems.Remove(listView.Items[i]);
                        }
                    }

                    this.selectionAdorner.UpdateLocation();
                }
                e.Handled = true;
                return;
            }

            // 드래그 앤 드롭 처리...
            if (!this.isMouseLeftButtonDown) return;
            if (Mouse.LeftButton != MouseButtonState.Pressed) return;

            // 스크롤바, 스크롤 Thumb, ScrapTextRender CheckBox 위에서도 마우스 눌림이 들어와서 Drag&Drop이 시작되는 것을 방지
            if (this.IsMouseOverScrollbarOrCheckBox)
            {
                canInitiateDrag = false;
                e.Handled = false;
                return;
            }

            if (this.indexMouseLeftButtonDown < 0) return;

            System.Windows.Point ptPresentPoint = Mouse.GetPosition(this.listView);
            // A drag starts only after the mouse has moved 10 or more pixels, counting X and Y
            // distance added together. For example, 4 across plus 5 down is 9, which is still
            // treated as a click.
            if (Math.Abs(ptPresentPoint.X - this.ptMouseLeftButtonDown.X) + Math.Abs(ptPresentPoint.Y - this.ptMouseLeftButtonDown.Y) < 10)
            {
                return;
            }

            // The drag starts from the item pressed, not the item under the current position,
            // because the mouse may already have moved off it.
            DragAndDrop(this.indexMouseLeftButtonDown);

            this.isMouseLeftButtonDown = false;
            e.Handled = true;
        }

        private bool isMouseLeftButtonDown = false;
        private System.Windows.Point ptMouseLeftButtonDown;
        private int indexMouseLeftButtonDown;
        System.Windows.Point ptBeginDragPosition = new System.Windows.Point(0, 0);
        UserActivityHook activity;

        /// <summary>
        /// 주로 스크랩이나 다하미기사 이미지를 선택하는 부분...
        /// Drag & Drop 을 처리하는 핸들러입니다..
        /// </summary>
        private void listView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var listView = this.listView;

            // 눌러진 지점이 리스트 뷰 패널에 위치하고 있슴을 확인..
            ptMouseLeftButtonDown = Mouse.GetPosition(listView);

            // 스크롤바 및 스크롤 Thumb를 체크, 스크랩 텍스트 CheckBox 체크
            if (this.IsMouseOverScrollbarOrCheckBox)
            {
                isMouseLeftButtonDown = false;
                canInitiateDrag = false;
                e.Handled = false;
                return;
            }

            // 다하미기사 다수 선택시 움직은 방지 조건 추가
            if (ScrapPageUtil.colSelectedFennevelArticles.Count > 0 && IsMultiEditMode)
            {
                isMouseLeftButtonDown = false;
                canInitiateDrag = false;
                e.Handled = false;
                return;
            }

            // 현재 마우스 위치를 리스트뷰 인덱스로 변환
            int index = this.GetCurrentIndex(new GetPositionDelegate(e.GetPosition));
            // A press on empty space clears the selection and starts rubber-band selection. The
            // next moves draw the box.
            if (index < 0 && IsSelectItem) // !선택되지 않은 빈 공간에서 마우스 눌림, 드래그 셀렉션 시작 여기서는 유니크 체크를 뺍니다...
            {
                listView.UnselectAll();
                this.selectionAdorner_Active = true;
                e.Handled = true;
                if (listView.Name == "MultiPageEditList")
                {
                    ScrapPageUtil.ClearSelectedFennevelArticle();
                }
                return;
            }

            // With several items already selected, a press on one of them starts a multi-item drag
            // at once, so the press does not collapse the selection to one item.
            if (listView.SelectedItems.Count > 1)
            {
                // Drag & Drop 시작할 놈이 미리 선택해 놓은 놈이니?
                var itemClicked = this.GetCurrentItem(new GetPositionDelegate(e.GetPosition));
                if (itemClicked != null &&
                    listView.SelectedItems.Contains(itemClicked.DataContext))
                {
                    index = this.GetCurrentIndex(new GetPositionDelegate(e.GetPosition));

                    // 두느 조건은 마우스 망가짐 방지가 주 용도
                    // 게다가 Drag & Drop 시작하기 전에 한번 생크를 거니까 안전...
                    canInitiateDrag = this.IndexUnderDragCursor > -1;

                    if (this.CanStartDragOperation)
                        this.DragAndDrop(index, true);
                }
            }

            // Remembers the pressed item's index for the threshold check in the move handler. -1
            // means the press hit no item, so no drag is armed.
            this.indexMouseLeftButtonDown = this.IndexUnderDragCursor;
            if (this.indexMouseLeftButtonDown > -1)
            {
                this.isMouseLeftButtonDown = true;
                e.Handled = false;
            }
        }

        private void listView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragAdornerImage != null)
            {
                dragAdornerImage.Source = null;// 없애니까 CPU 사용량 변함이 없다... 그래서 그냥 남겨 둔다...
                dragAdornerImage = null;
            }

            this.isMouseLeftButtonDown = false;

            // Ends rubber-band mode on every release, even when no box was drawn.
            this.selectionAdorner_Active = false;
            if (this.selectionAdorner != null && this.selectionAdorner.IsSelecting)
            {
                var itemsPresenter = listView.FindVisualChild<ItemsPresenter>(0); //Find the select of the listbox
                var scrollContentPresenter = itemsPresenter.FindAncestor<ScrollContentPresenter>();
                var virtualPanel = itemsPresenter.FindVisualChild<VirtualizingTilePanel>(0);
                if (virtualPanel != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(virtualPanel);
                    Adorner[] adorners = layer.GetAdorners(virtualPanel);
                    if (adorners != null && adorners.Contains(this.selectionAdorner))
                        layer.Remove(this.selectionAdorner);
                }

                this.selectionAdorner.IsSelecting = false;
                this.selectionAdorner.StartPosition = new System.Windows.Point(0, 0);
                this.selectionAdorner.EndPosition = new System.Windows.Point(0, 0);
                listView.ReleaseMouseCapture();
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// 여기서부터가 Drag & Drop 각론 처리 단계
        /// </summary>
        /// <param name="nSelectedIndex"></param>
        /// <param name="UseSelectedItems"></param>
        /// <returns></returns>
        private bool DragAndDrop(int nSelectedIndex, bool UseSelectedItems = false)
        {
            if (!IsDragDrop)
                return false;
            // A press with no item under it never starts a drag.
            if (nSelectedIndex == -1) return false;

            // 이동이나 스크롤 가능한 옵션 선택
            DragDropEffects dragDropEffects =
                DragDropEffects.Move | DragDropEffects.Scroll;

            // Drag & Drop을 시작했는데 이동시킬 개체 없음.. 리턴
            if (listView.SelectedItems.Count == 0) return false;

            // 스크랩 관련 사진들이 저장될... 준비..
            SortedDictionary<int, T> indexedItems = new SortedDictionary<int, T>(); ;

            if (UseSelectedItems)
            {
                // Represents items that are selected in the listView
                foreach (T item in listView.SelectedItems)
                {
                    // 인덱스를 키값으로 객체를 저장합니다.
                    indexedItems[listView.Items.IndexOf(item)] = item;
                }
                
                // Drag & Drop 시작한 아이템이 선택되어 있는지 여부를 체크 (이미 어떤 놈들로 셀렉션(?)이 걸려 있는애 인지 확인)
                T item0 = listView.Items[nSelectedIndex] as T;
                // A multi-drag must start on one of the selected items.
                if (!indexedItems.ContainsValue(item0))
                    return false;
            }
            else
            {
                // Represents item that are selected in the listView
                // 인덱스를 키값으로 객체를 저장합니다.
                indexedItems[nSelectedIndex] = (listView.Items[nSelectedIndex]) as T;
            }

            // 마우스가 이동 경로상에 있는 아이템을 체크해서 Drag & Drop 에 포핚 또는 배제하는지를 결정하기 위해서 찾기...
            var listViewItem = this.GetListViewItem(nSelectedIndex);
            if (listViewItem == null) return false;

            try
            {
                // The hook feeds wheel events while DoDragDrop holds the mouse. The handler is
                // attached on every drag, replacing any earlier subscription.
                activity.Start();
                activity.OnMouseActivity -= Activity_OnMouseActivity;
                activity.OnMouseActivity += Activity_OnMouseActivity;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Drag & Drop 어레이의 초기화 (마우스를 따라 다니도록 함.)
            AdornerLayer adornerLayer = this.InitializeAdornerLayer(listViewItem);

            // The item's top-left in list coordinates. It keeps the preview at the item's row
            // while it follows the cursor.
            ptBeginDragPosition = listViewItem.TranslatePoint(new System.Windows.Point(0, 0), listView);

            this.isDragInProgress = true; //Dragdrop 진행중 상태 마크
            this.indexToSelect = nSelectedIndex;
            // Drag & Drop 드래깅 셀렉션 기능이 시작됨을 알림..
            ListViewItemDragState.SetIsBeingDragged(listViewItem, true);
            // Drag & Drop 을 시작합니다.. 여기서 멈춤 -> 아래에서 런 타임이 계속 됨..
            DragDrop.DoDragDrop(listView, indexedItems, dragDropEffects);
            // 드래그 앤 드롭이 끝나면 여기서 멈춰 있다가 코드가 실행됨..
            ListViewItemDragState.SetIsBeingDragged(listViewItem, false);

            this.isDragInProgress = false; //Dragdrop 진행중 상태 마크

            // -1 marks that no drag is running.
            this.indexToSelect = -1;

            // 드래그 앤 드롭 대신에 마우스 커서 밑에 이미지 위에다놓고 대체할 Dragged Icon 제거핚다.
            if (ItemUnderDragCursor != null) ItemUnderDragCursor = null;
            if (adornerLayer != null)
            {
                Adorner[] adorners = adornerLayer.GetAdorners(listView);
                if (adorners != null && adorners.Contains(this.dragAdorner))
                    adornerLayer.Remove(this.dragAdorner);

                this.dragAdorner = null;
            }

            return true;
        }

        private void Activity_OnMouseActivity(object sender, System.Windows.Forms.MouseEventArgs arg)
        {
            // Only wheel events are used. Plain mouse moves from the hook are ignored.
            if (arg.Delta != 0)
            {
                try
                {
                    // 윗 부분에서 벌써 통과(물리적으로 활성화+드래그<->드롭 조건 맞출 때+
                    // listView_Drop 부분에서 activity.Stop(); 시킴)
                    ScrollViewer scrollViewer = this.listView.FindVisualChild<ScrollViewer>(0); //Find the select of the listbox

                    // The viewport plus the scrollable height equals the item count when offsets
                    // are counted in items. In that case one wheel notch moves 3 items. Otherwise
                    // the offset moves by the wheel delta in pixels.
                    var height = (int)scrollViewer.ViewportHeight + (int)scrollViewer.ScrollableHeight; //저장된 값을 변수에 담기
                    
                    // 스크롤바가 안생기는 상황이었나?
                    if (listView.Items.Count == height)
                    {
                        // A negative delta, which is wheel down, raises the offset and is clamped
                        // to ScrollableHeight.
                        if (arg.Delta < 0)
                        {
                            if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight)
                            {
                                if (scrollViewer.VerticalOffset + 3 > scrollViewer.ScrollableHeight)
                                {
                                    scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
                                }
                                else
                                {
                                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 3);
                                }
                            }
                        }
                        else
                        {
                            if (scrollViewer.VerticalOffset > 0)
                            {
                                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 3); //높이로 스크롤 한칸 움직이기
                            }
                        }
                    }
                    else
                    {
                        if (arg.Delta < 0)
                        {
                            if (scrollViewer.VerticalOffset < scrollViewer.ScrollableHeight)
                            {
                                // With Delta -120 at offset 50 and ScrollableHeight 100, 50+120 is
                                // more than 100, so the offset stops at 100.
                                if (scrollViewer.VerticalOffset - arg.Delta > scrollViewer.ScrollableHeight)
                                {
                                    scrollViewer.ScrollToVerticalOffset(scrollViewer.ScrollableHeight);
                                }
                                else
                                {
                                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - arg.Delta);
                                }
                            }
                        }
                        else
                        {
                            if (scrollViewer.VerticalOffset > 0)
                            {
                                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - arg.Delta); //높이로 스크롤 한칸 움직이기
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        // listView의 ContainerGenerator 에서 인덱스를 찾아서 ListView ITEM으로 반환(ContainerGenerator는 자동으로 리스트내의 아이템을 생성해 주는 .net4.. 이상의 내부 객체)
        private System.Windows.Controls.ListViewItem GetListViewItem(int index)
        {
            // Returns null while containers are still being generated. Callers treat null as no
            // item.
            if (this.listView.ItemContainerGenerator.Status !=
                GeneratorStatus.ContainersGenerated)
                return null;

            return this.listView.ItemContainerGenerator.ContainerFromIndex(index)
                    as System.Windows.Controls.ListViewItem;
        }

        private System.Windows.Controls.ListViewItem GetListViewItem(T dataItem)
        {
            if (this.listView.ItemContainerGenerator.Status !=
                GeneratorStatus.ContainersGenerated)
                return null;

            return this.listView.ItemContainerGenerator.ContainerFromItem(dataItem)
                    as System.Windows.Controls.ListViewItem;
        }

        private delegate System.Windows.Point GetPositionDelegate(IInputElement element);

        /// <summary>
        /// 주어진 element의 좌표 위치 상에 해당하는 ListViewItem 인덱스를 찾는 함수
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int index = -1;

            for (int i = 0; i < this.listView.Items.Count; ++i)
            {
                var item = GetListViewItem(i);
                if (this.IsMouseOverTarget(item, getPosition, i))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Get the ListViewItem under the dragging cursor.
        /// </summary>
        /// <param name="getPosition"></param>
        /// <returns></returns>
        private System.Windows.Controls.ListViewItem GetCurrentItem(GetPositionDelegate getPosition)
        {
            for (int i = 0; i < this.listView.Items.Count; ++i)
            {
                var item = GetListViewItem(i);
                if (this.IsMouseOverTarget(item, getPosition, i))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// 현재 커서 밑에 있는 listView의 Element가 target과 일치하는가를 체크
        /// </summary>
        /// <param name="target"></param>
        /// <param name="getPosition"></param>
        /// <returns></returns>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition, int i)
        {
            if (target == null) return false;

            ItemsPresenter itemsPresenter = listView.FindVisualChild<ItemsPresenter>(0);
            var scrollContentPresenter = itemsPresenter.FindAncestor<ScrollContentPresenter>();
            var pannel = itemsPresenter.FindVisualChild<VirtualizingPanel>(0);

            // A tile panel uses the panel's own child rectangles and the mouse position in panel
            // coordinates. Other panels use the container's bounds, sized to the wrap panel's item
            // size when there is one.
            if (pannel is VirtualizingTilePanel)
            {
                System.Windows.Point pt = MouseUtilities.GetMousePosition(pannel);

                // 가상 pannel예 속해 있으면 가상 pannel의 Bound 사용
                var childPanel = scrollContentPresenter.FindVisualChild<Panel>(0) as IChildInfo;
                if (childPanel != null)
                {
                    if (childPanel.GetChildRect(i).Contains(pt))
                        return true;
                }
            }
            else
            {
                // listView 물리 Bound 정보
                Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
                var wrapPanel = pannel as VirtualizingWrapPanel;
                if (wrapPanel != null)
                {
                    bounds.Width = wrapPanel.ItemWidth;
                    bounds.Height = wrapPanel.ItemHeight;
                }

                // 마우스 위치 좌표
                System.Windows.Point ptMouse = MouseUtilities.GetMousePosition(target);

                if (bounds.Contains(ptMouse))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Drag & Drop 에 의해서 움직이는 이미지들을 관리하는 Layer 로서 생성해서 리턴..
        /// </summary>
        private AdornerLayer InitializeAdornerLayer(System.Windows.Controls.ListViewItem itemToDrag)
        { // DrawingVisual DrawingContext.RenderTargetBitmap
            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                // itemToDrag(선택 Item 전체를 복제해서 가짐 )
                VisualBrush visualBrush = new VisualBrush(itemToDrag);

                // 리스트 아이템을 그립니다. 이것은 마우스 커서를 위해서 그림자처럼 따라 다닙니다.
                // 선택한 Drag & Drop 아이템에서 Drag & Drop 이하의 이미지를 잘 보이기 위해서 
                // 반투명 처리를 하는데 색상을 이용한 처리 ..
                // 이건 삭감할지 말지는 창조적인 설계사에게 맡기도록함...
                if (itemToDrag.RenderSize.Height >= 40)
                {
                    // The black badge behind the count is 18 pixels wide per digit. For example,
                    // 250 selected items gives 3 digits and a width of 54.
                    double renderWidthOffset = 18;

                    int itemCount = this.listView.SelectedItems.Count;
                    if (itemCount >= 10000000)
                    {
                        renderWidthOffset *= 8;
                    }
                    else if (itemCount >= 1000000)
                    {
                        renderWidthOffset *= 7;
                    }
                    else if (itemCount >= 100000)
                    {
                        renderWidthOffset *= 6;
                    }
                    else if (itemCount >= 10000)
                    {
                        renderWidthOffset *= 5;
                    }
                    else if (itemCount >= 1000)
                    {
                        renderWidthOffset *= 4;
                    }
                    else if (itemCount >= 100)
                    {
                        renderWidthOffset *= 3;
                    }
                    else if (itemCount >= 10)
                    {
                        renderWidthOffset *= 2;
                    }

                    Color clr = new Color();
                    clr.A = 255;
                    clr.R = 255;
                    clr.G = 255;
                    clr.B = 255;

                    Typeface typeface = new Typeface(new FontFamily("굴림체"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal);
                    FormattedText text = new FormattedText(itemCount.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight,
                         typeface, 32, new SolidColorBrush(clr));

                    drawingContext.DrawRectangle(visualBrush,
                        new Pen(Brushes.Transparent, 0),
                        new Rect(0, 0, itemToDrag.RenderSize.Width, itemToDrag.RenderSize.Height));
                    drawingContext.DrawRectangle(Brushes.Black,
                        new Pen(Brushes.Transparent, 0),
                        new Rect(0, 0, renderWidthOffset, 40));
                    drawingContext.DrawText(text, new System.Windows.Point(2, 2));
                }
                else
                {
                    drawingContext.DrawRectangle(visualBrush,
                        new Pen(Brushes.Transparent, 0),
                        new Rect(0, 0, itemToDrag.RenderSize.Width, itemToDrag.RenderSize.Height));
                }
            }

            // Drag & Drop 이미지들을 Bitmap으로 그려서 
            RenderTargetBitmap bitmap = new RenderTargetBitmap(
                        (int)itemToDrag.RenderSize.Width, (int)itemToDrag.RenderSize.Height,
                        96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            // 복제한 아이템들을 트랜스페어런트를 이용해서 보여줍니다.
            // 마우스 커서 밑에서 움직이는 이미지처럼 보이게 많들기 위해서 
            // 일단 Image 하나 복제하고
            if (this.dragAdornerImage != null)
            {
                dragAdornerImage.Source = null;// 없애니까 CPU 사용량 변함이 없다... 그래서 그냥 남겨 둔다...
                dragAdornerImage = null;
            }
            dragAdornerImage = new Image();
            dragAdornerImage.Width = itemToDrag.RenderSize.Width;
            dragAdornerImage.Height = itemToDrag.RenderSize.Height;
            dragAdornerImage.Source = bitmap;

            // 이미지 Brush 하나 그려주고 
            VisualBrush visualDragAdornerBrush = new VisualBrush(this.dragAdornerImage);
            var itemToDragPosition = VisualTreeHelper.GetOffset(itemToDrag);

            /// 여기서 Drag & Drop에서 움직이는 이미지 대체용 Dragged Settings
            /// DragAdorner를 설정함..
            /// 미리 필요한 정보는 다 저장해 놓고.. 플로팅한 이미지를 마우스 커서 밑에다가 그려줌.. (DragAdorner에다가 그려 줌)
            this.dragAdorner = new DragAdorner(this.listView, itemToDrag.RenderSize, new System.Windows.Point(itemToDragPosition.X, 0), visualDragAdornerBrush);
            this.dragAdorner.MouseWheel += DragAdorner_MouseWheel;
            dragAdorner.Opacity = 0.6;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.listView);
            adornerLayer.Add(this.dragAdorner);

            return adornerLayer;
        }

        private void DragAdorner_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Drag & Drop 이미지의 위치를 설정하는 함수
        /// </summary>
        private void UpdateDragAdornerLocation()
        {
            if (this.dragAdorner != null)
            {
                System.Windows.Point ptCursor = MouseUtilities.GetMousePosition(this.listView);

                // Horizontal offset is the cursor's travel since the press. Vertical offset adds
                // that travel to the item's starting top, so the preview keeps the pressed point
                // under the cursor.
                double left = ptCursor.X - this.ptMouseLeftButtonDown.X;
                double top = this.ptBeginDragPosition.Y + ptCursor.Y - this.ptMouseLeftButtonDown.Y;

                this.dragAdorner.SetOffsets(left, top);
            }
        }

        /// <summary>
        /// Drag & Drop의 인덱받는 쪽에서 처리하는 부분..
        /// </summary>
        private void listView_DragOver(object sender, DragEventArgs e)
        {

            // The multi-edit page lists react only to dragged ScrapPage sets. Other drags over
            // them get no scrolling or highlight.
            if ((this.listView == this.window.FennevelMultiEditor.MultiPageEditList || this.listView == this.window.FennevelMultiEditorThumb.MultiPageEditList))
                if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, ScrapPage>))) return;
                            
            e.Effects = DragDropEffects.Scroll;
            FocusManager.SetIsFocusScope(listView, true);

            // 현재 Drag & Drop 아이템 마우스 커서 밑의 아이템 찾기
            this.UpdateDragAdornerLocation();
            // 현재 드래그 아이템 마우스 커서 밑에 있는 ListViewItem의 인덱스를 저장
            int numNowDragging = this.IndexUnderDragCursor;

            // 마우스 커서 밑에 아이템이 있으면 인덱스 저장
            this.ItemUnderDragCursor = (numNowDragging < 0) ?
                null : this.listView.Items[numNowDragging] as T;

            var scrollViewer = listView.FindVisualChild<ScrollViewer>(0); //Find the select of the listbox
            if (scrollViewer != null)
            {
                System.Windows.Point ptCursor = MouseUtilities.GetMousePosition(listView);
                // Within 10 pixels of the top or bottom edge, each DragOver scrolls 10 in that
                // direction. DragOver keeps firing while the cursor stays still, so scrolling
                // continues.
                if (ptCursor.Y <= 10)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 10); //높이로 스크롤 한칸 움직이기
                }
                if (ptCursor.Y + 10 >= listView.ActualHeight)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 10); //높이로 스크롤 한칸 움직이기                
                }
            }
        }

        private void listView_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags carrying this list's item type show the preview again.
            if (!e.Data.GetDataPresent(typeof(SortedDictionary<int, T>)))
                return;
            if (this.dragAdorner != null && this.dragAdorner.Visibility != Visibility.Visible)
            {
                this.UpdateDragAdornerLocation();
                this.dragAdorner.Visibility = Visibility.Visible;
            }

            // 마우스커서가 드래그 앤 드롭 중에 어플을 벗어나 버리면 drag leave 이벤트가 잘 안일어나서 그 상황을 처리
            activity.Start();
        }

        private void listView_DragLeave(object sender, DragEventArgs e)
        {
            // DragLeave also fires when moving between child elements, so it only acts once the
            // mouse is really outside the list.
            if (!this.IsMouseOver(this.listView))
            {
                this.ItemUnderDragCursor = null;
                if (this.dragAdorner != null)
                    this.dragAdorner.Visibility = Visibility.Collapsed;

                // 드래그 앤 드롭 에러 발생 상황 처리
                activity.Stop();
            }
        }

        private bool IsMouseOver(Visual target)
        {
            Rect bounds;

            if (target is UIElement)
            {
                // UIElements are measured as their desired size from their own origin. Other
                // visuals use their rendered descendant bounds.
                bounds = new Rect(new System.Windows.Point(0d, 0d), ((UIElement)target).DesiredSize);
            }
            else
            {
                // listView 물리 Bound 정보
                bounds = VisualTreeHelper.GetDescendantBounds(target);
            }

            // 마우스 위치 좌표
            System.Windows.Point ptMouse = MouseUtilities.GetMousePosition(target);

            return bounds.Contains(ptMouse);
        }
    }
}
