/*
 * Runs the search-result area of the main window: switching group pages and page tabs,
 * multi-selecting articles, sorting article lists by column, scrolling the page-tab strip, setting
 * each row's fold glyph, enabling context-menu entries and scrapping articles by double click.
 * Selecting a page tab restores the unsorted order of the page being left, drops its sort marker
 * and awaits the new page's SearchExAsync; when the list loads, lvTabPage_Loaded restores its
 * columns, hooks the container generator and re-applies the page's stored sort. Each page keeps
 * its sort in its SortAdorner (column key, direction, property name), and sort_column holds the
 * header last sorted so its marker can be removed later. The sort rebuild places each child row
 * (ParentIdx pointing at a head's uniqKey) right after its head, and the scrap handler reads group
 * members by row position from the head onward.
 */
using DevExpress.Xpf.RichEdit;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shell;
using System.Xml.Linq;

namespace TelriTix
{
    public partial class MainWindow : INotifyPropertyChanged
    {
        #region 검색결과 탭
        /// <summary>
        /// Handles selection changes that reach the page TabControl: both a switch of page tab and
        /// a row change in the article list inside it, since SelectionChanged is a bubbling routed
        /// event. ts.SelectedItem is still the current page after a row change, so a row click also
        /// runs the page branch below and awaits SearchExAsync for that page again.
        /// </summary>
        private async void TabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ts = sender as TabControl;
            if (ts == null) return;
            try
            {
                if (e.AddedItems.Count != 0)
                {
                    if (e.AddedItems[0] is Article) // 선택한건 Page의 Article
                    {
                        // With Ctrl held, the newly selected article's own bIsSelected flag is
                        // toggled, separate from the ListView's selection, so repeated Ctrl-clicks
                        // on one row switch it on and off.
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            var iArticle = e.AddedItems[0] as Article;
                            if (iArticle != null)
                                iArticle.bIsSelected = !iArticle.bIsSelected;
                        }
                        else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            // Shift selection needs the article deselected in this same event as
                            // the range anchor, so it does nothing when the previous selection was
                            // empty or not an article.
                            if (e.RemovedItems.Count != 0 && e.RemovedItems[0] is Article) // 선택한건 Page의 Article
                            {
                                var iOldSelectedArticle = e.RemovedItems[0] as Article;
                                var iNewSelectedArticle = e.AddedItems[0] as Article;

                                if (iOldSelectedArticle != null && iNewSelectedArticle != null)
                                {
                                    var iSelectedPage = ts.SelectedItem as SearchGroupPage;
                                    // Both ends are positions in the page's colSearchArticle
                                    // collection, not in any sorted view. Example: old article at
                                    // 7 and new at 3 become start 3, end 7 after the swap, and
                                    // GetRange(3, 5) marks rows 3 through 7.
                                    var start = iSelectedPage.colSearchArticle.IndexOf(iOldSelectedArticle);
                                    var end = iSelectedPage.colSearchArticle.IndexOf(iNewSelectedArticle);
                                    if (start > end)
                                    {
                                        var tmp = start;
                                        start = end;
                                        end = tmp;
                                    }
                                    // The copy into a List gives GetRange, which
                                    // ObservableCollection lacks. If either article is not in the
                                    // page, IndexOf gives -1, GetRange throws, and the outer catch
                                    // only traces it.
                                    var pageArticlesCopy = new System.Collections.Generic.List<Article>(iSelectedPage.colSearchArticle);
                                    foreach (var article in pageArticlesCopy.GetRange(start, end - start + 1))
                                    {
                                        article.bIsSelected = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Page branch: runs for a tab switch and, as noted above, for a row change inside
                // a SearchGroupPage.
                if(ts.SelectedItem is SearchGroupPage)
                {
                    SearchGroupPage iOldSelectedPage = null;
                    // RemovedItems holds a SearchGroupPage only when the page tab itself changed;
                    // for a row change it holds an article or nothing, so no old page is restored.
                    if (e.RemovedItems.Count > 0)
                    {
                        if (e.RemovedItems[0] is SearchGroupPage) // 선택한건 SearchGroup
                        {
                            iOldSelectedPage = (SearchGroupPage)e.RemovedItems[0];
                        }
                    }
                    var iSelectedPage = ts.SelectedItem as SearchGroupPage;
                    if (iSelectedPage != null)
                    {
                        // The list is looked up by name under the result tab control, so it is
                        // whichever lvTabPage the template has produced for the page on show; if
                        // none exists yet the handler stops before loading.
                        ListView iLvTabPage = FindVisualChildByNameT<ListView>(this.tcSearchResultTab, "lvTabPage");
                        if (iLvTabPage == null) return;
                        // A page still loading is not hooked here. The remove-then-add keeps this
                        // path from stacking subscriptions, and the handler itself unhooks after
                        // its first GeneratingContainers pass, so each hook runs once.
                        if (!iSelectedPage.IsLoading)
                        {
                            iLvTabPage.ItemContainerGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged; // 추후 loading 이벤트 돌리는 도중에 Page가 바뀌는 경우 StatusChanged 이벤트가 또 들어가서 겹쳐짐 => 이벤트 중복 제거
                            iLvTabPage.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
                        }
                        // Leaving a sorted page: the marker is taken off the header last sorted
                        // and the page's article order is put back from the snapshot taken at its
                        // first sort.
                        if (iOldSelectedPage != null && iOldSelectedPage.SortAdorner != null)
                        {
                            if (sort_column != null)
                            {
                                AdornerLayer.GetAdornerLayer(sort_column).Remove(iOldSelectedPage.SortAdorner);
                            }
                            iOldSelectedPage.SortAdorner = null;

                            // Clearing colSearchArticleOrg after the copy back is what lets
                            // lvTapPageSorting take a fresh snapshot the next time this page is
                            // sorted.
                            if (iOldSelectedPage.colSearchArticleOrg.Count > 0)
                            {
                                iOldSelectedPage.colSearchArticle.Clear();
                                foreach (var item in iOldSelectedPage.colSearchArticleOrg)
                                {
                                    iOldSelectedPage.colSearchArticle.Add(item);
                                }
                                iOldSelectedPage.colSearchArticleOrg.Clear();
                            }
                        }
                        // The return skips the total-page branch; a group page loads into the
                        // found ListView, while a total page below loads with no list passed and
                        // no sort restore.
                        await iSelectedPage.SearchExAsync(iLvTabPage);
                        return;
                    }
                }
                else if (ts.SelectedItem is SearchGroupPageTotal)
                {
                    var iSelectedPage = ts.SelectedItem as SearchGroupPageTotal;
                    if (iSelectedPage != null)
                        await iSelectedPage.SearchExAsync();
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so this catch is what keeps a failure in
                // SearchExAsync from escaping to the dispatcher; it is only traced.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Records which result type the user clicked, so a later change of tree selection opens
        /// the same type. Clicks on a grid not bound to a SearchGroupType only log one of two
        /// action codes, chosen by the enclosing tab's header text, and return.
        /// </summary>
        private void ItemGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) // S-001-E-0015 (검색 결과 리스트에서 기사 클릭하여 기사 열기 이벤트)
        {
            var itemGrid = (sender as Grid);
            // Reads as (DataContext is SearchGroupType) == false, because the type test binds
            // tighter than the equality.
            if (itemGrid.DataContext is SearchGroupType == false)
            {
                TabItem item = FennevelTools.FindAncestor<TabItem>(itemGrid);
                if (item != null)
                {
                    if (item.Header.Equals("단면 편집"))
                        Log4NetUtil.ActionLogWriteToFile("E-010-B-0003");
                    else
                        Log4NetUtil.ActionLogWriteToFile("E-010-B-0004");
                }
                return;
            }
            SearchGroupType iGroupType = itemGrid.DataContext as SearchGroupType;
            // Position of the clicked type in the group's own type order, -1 if that type is
            // absent; treeSearchResultGroups_SelectedItemChanged copies this value into the next
            // group or folder selected.
            LastSearchResultTabIndex = iGroupType.SearchGroup.searchData.listSearchTypeOrder.IndexOf(iGroupType.Type);
        }

        // 우측 리스트 그룹에 선택에 따라 하단 리스트 결과
        private void treeSearchResultGroups_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A SearchGroup shows the per-group tab control and a SearchGroupFolder shows the
            // total tab control; any other selection leaves both as they are.
            if (treeSearchResultGroups.SelectedItem is SearchGroup)
            {
                this.tcSearchResultTab.Visibility = Visibility.Visible;
                this.tcSearchResultTotalTab.Visibility = Visibility.Collapsed;

                SearchGroup group = treeSearchResultGroups.SelectedItem as SearchGroup;
                // Carries the last clicked result type over, so switching groups keeps the same
                // type tab in front.
                if (group.SearchGroupTypeIndex != LastSearchResultTabIndex)
                {
                    group.SearchGroupTypeIndex = LastSearchResultTabIndex;
                }
                treeSearchResultGroups_Index = group.Index;

                // Logged only while the pointer is over the tree, so a selection made by code
                // writes no action code.
                if (treeSearchResultGroups.IsMouseOver)
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0020");
            }
            else if (treeSearchResultGroups.SelectedItem is SearchGroupFolder)
            {
                this.tcSearchResultTab.Visibility = Visibility.Collapsed;
                this.tcSearchResultTotalTab.Visibility = Visibility.Visible;

                SearchGroupFolder folder = treeSearchResultGroups.SelectedItem as SearchGroupFolder;
                
                if (folder.SearchGroupTypeIndex != LastSearchResultTabIndex)
                {
                    folder.SearchGroupTypeIndex = LastSearchResultTabIndex;
                }

                // The folder name picks one of three action codes; names other than the ones
                // compared here get the last code.
                if (folder.strFolderName == "관심 키워드" || folder.strFolderName == "관심 기자")
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0014");
                else if (folder.strFolderName == "수동 검색")
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0016");
                else
                    Log4NetUtil.ActionLogWriteToFile("S-001-M-0018");
            }
        }

        private void tvKeywordCheckBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) // S-001-E-0021 (트리뷰 아이템 체크 이벤트)
        {
            // Only writes an action-log code; the check-state change itself comes from the
            // checkbox.
            Log4NetUtil.ActionLogWriteToFile("S-001-M-0021");
        }

        private void gridSearchPageTabItem_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Turns vertical wheel movement into horizontal scrolling of the page-tab strip.
                // Example: offset 300 and a downward notch with Delta -120 move the strip to 420.
                // A missing ScrollViewer throws and is traced.
                ScrollViewer sv = FindVisualChildByNameT<ScrollViewer>((sender as Grid), "svSearchPageTabItemlScroll");
                sv.ScrollToHorizontalOffset(sv.HorizontalOffset - e.Delta);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void gridSearchPageTabItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                ScrollViewer sv = FindVisualChildByNameT<ScrollViewer>(grid, "svSearchPageTabItemlScroll");
                // ScrollableWidth 0 means all page tabs fit, so the side columns holding the arrow
                // buttons shrink to 0; otherwise each gets 20 pixels.
                if (sv.ScrollableWidth == 0)
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(0);
                    grid.ColumnDefinitions[2].Width = new GridLength(0);
                }
                else
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(20);
                    grid.ColumnDefinitions[2].Width = new GridLength(20);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }
        private void btnSearchPageTabItemFront_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The nearest Grid above the button must be the one that holds the scroll viewer;
                // the front arrow steps 200 pixels left.
                Grid grid = FennevelTools.FindAncestor<Grid>(sender as Button);
                ScrollViewer sv = FindVisualChildByNameT<ScrollViewer>(grid, "svSearchPageTabItemlScroll");
                sv.ScrollToHorizontalOffset(sv.HorizontalOffset - 200);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void btnSearchPageTabItemBack_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Grid grid = FennevelTools.FindAncestor<Grid>(sender as Button);
                ScrollViewer sv = FindVisualChildByNameT<ScrollViewer>(grid, "svSearchPageTabItemlScroll");

                // Same lookup as the front arrow, stepping 200 pixels right.
                sv.ScrollToHorizontalOffset(sv.HorizontalOffset + 200);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        private void svSearchPageTabItemlScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                ScrollViewer sv = sender as ScrollViewer;
                Grid grid = FennevelTools.FindAncestor<Grid>(sv);
                // Repeats the arrow-column rule of the SizeChanged handler, because ScrollChanged
                // also fires when the extent or viewport width changes, such as when tabs are
                // added or removed.
                if (sv.ScrollableWidth == 0)
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(0);
                    grid.ColumnDefinitions[2].Width = new GridLength(0);
                }
                else
                {
                    grid.ColumnDefinitions[0].Width = new GridLength(20);
                    grid.ColumnDefinitions[2].Width = new GridLength(20);
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        // Loaded는 Listview에 ItemSource가 넘어가기 이전에 실행됨 => 넘어가고 다시 한번 새로고침함
        private void lvTabPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is taken from the named TabControl inside the result tab control;
                // without a selected SearchGroupPage nothing is set up.
                TabControl tc = FindVisualChildByNameT<TabControl>(this.tcSearchResultTab, "TabPage");
                if(tc != null)
                {
                    var tp = tc.SelectedItem as SearchGroupPage; // 추후 xaml에서 binding하여 다시 UI Thread로 돌아올때 page가 바뀌어 있을수 있을수 있으니 미리 들고있음
                    if (tp != null)
                    {
                        var lv = sender as ListView;
                        if (lv != null && lv.IsLoaded)
                        {
                            // Restores column order and widths from the two named settings before
                            // sorting, so the header looked up by Tag in the sort step exists.
                            ListViewColumnUtil.ColumnInit(lv.View as GridView, "lvSearchLayerArticleListColumn", "lvSearchLayerArticleListColumnWidth");

                            // Hooks the generator so the first container pass sets each row's fold
                            // glyph; the handler unhooks itself after that pass.
                            lv.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;

                            // Called with no column key, so the page's stored sort is re-applied
                            // in its stored direction; a page never sorted returns at once.
                            lvTapPageSorting(tc, tp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sets each article's glyph and fold state when the list starts generating row containers,
        /// then unhooks itself. Rows without children are drawn by role; rows with children are
        /// folded or open by the hide flag of the SearchGroup selected in the tree. Any item that
        /// is not an Article makes the cast throw.
        /// </summary>
        public void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            var itemGenerator = sender as ItemContainerGenerator;
            if (itemGenerator.Status.Equals(GeneratorStatus.GeneratingContainers))
            {
                // ToArray takes a snapshot, so changes made to the articles here do not disturb
                // the loop over the generator's items.
                foreach (Article item in itemGenerator.Items.Cast<Article>().ToArray())
                {
                    // A row with no children is either a head standing alone (ParentIdx -1) or a
                    // child of another row.
                    if(item.ChildCount.Equals(0))
                    {
                        if(item.ParentIdx.Equals(-1))
                        {
                            item.GeometryData = ""; //snippet 아이콘
                        }
                        else
                        {
                            item.GeometryData = "M0,0 V5 H5"; // 각지게 나타내기
                        }
                    }
                    else if((treeSearchResultGroups.SelectedItem as SearchGroup).SearchResultGroupArticleHide) // 유사 도배기사 숨기기
                    {
                        item.bIsFolded = true;
                        item.GeometryData = "M0,0 L2.5,2 L0,4Z"; // 꺾쇠 >
                    }
                    else
                    {
                        item.bIsFolded = false;
                        item.GeometryData = "M2.5,0 L0,2.5 L2.5,2.5Z"; // 꺾쇠 V
                    }
                }
                itemGenerator.StatusChanged -= ItemContainerGenerator_StatusChanged; // StatusChanged 이벤트를 추가해주고 바로 이벤트를 제거함 / 추후 이벤트를 활성화 할 수 있도록 이벤트를 제거하지 않으면 이벤트가 실행 안됨
            }
        }

        // Loaded는 Listview에 ItemSource가 넘어가기 이전에 실행됨 => 넘어가고 다시 한번 새로고침함
        private void lvTabPageTotal_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same setup as lvTabPage_Loaded for the total list, except that no generator hook
                // is added, so total rows get no glyph pass from here.
                TabControl tc = FindVisualChildByNameT<TabControl>(this.tcSearchResultTotalTab, "TabPageTotal");
                if(tc != null)
                {
                    SearchGroupPageTotal tp = tc.SelectedItem as SearchGroupPageTotal; // 추후 xaml에서 binding하여 다시 UI Thread로 돌아올때 page가 바뀌어 있을수 있을수 있으니 미리 들고있음
                    if (tp != null)
                    {
                        var lv = sender as ListView;
                        if (lv != null && lv.IsLoaded)
                        {
                            ListViewColumnUtil.ColumnInit(lv.View as GridView, "lvSearchLayerArticleListColumn", "lvSearchLayerArticleListColumnWidth");
                            // Re-applies the total page's stored sort in its stored direction, or
                            // returns at once if it has none.
                            lvTapPageTotalSorting(tp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Enables context-menu entries by selection and article kind, for menus of exactly four or
        /// three entries; other sizes are left as they are. A selected item that is not an Article
        /// makes the IsPaperArticle read throw, which is traced.
        /// </summary>
        private void lvTabPage_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var lv = (sender as ListView);
            try
            {
                if (lv != null)
                {
                    if (lv.SelectedItem != null)
                    {
                        var item = lv.SelectedItem as Article;
                        // For a non-paper article, the third of four entries (or the second of
                        // three) is disabled and the rest enabled.
                        if (item.IsPaperArticle == false)
                        {
                            if (lv.ContextMenu != null)
                            {
                                if(lv.ContextMenu.Items.Count == 4)
                                {
                                    (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
                                    (lv.ContextMenu.Items[3] as MenuItem).IsEnabled = true;
                                }
                                else if (lv.ContextMenu.Items.Count == 3)
                                {
                                    (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = false;
                                    (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = true;
                                }
                            }
                        }
                        else
                        {
                            // For a paper article, the last entry is the one disabled: the fourth
                            // of four or the third of three.
                            if (lv.ContextMenu != null)
                            {
                                if (lv.ContextMenu.Items.Count == 4)
                                {
                                    (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[3] as MenuItem).IsEnabled = false;
                                }
                                else if (lv.ContextMenu.Items.Count == 3)
                                {
                                    (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = true;
                                    (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no selection every entry of a four- or three-entry menu is
                        // disabled.
                        if (lv.ContextMenu != null)
                        {
                            if (lv.ContextMenu.Items.Count == 4)
                            {
                                (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = false;
                                (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = false;
                                (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
                                (lv.ContextMenu.Items[3] as MenuItem).IsEnabled = false;
                            }
                            else if (lv.ContextMenu.Items.Count == 3)
                            {
                                (lv.ContextMenu.Items[0] as MenuItem).IsEnabled = false;
                                (lv.ContextMenu.Items[1] as MenuItem).IsEnabled = false;
                                (lv.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public int uniqKey { get; set; }
        public int ParentIdx { get; set; }

        /// <summary>
        /// Applies or toggles a column sort for a group page. With sortBy empty, it re-applies the
        /// page's stored sort without flipping it (bSorting), which is used after the list reloads.
        /// It does nothing if there is no stored sort. A click on the same column (same stored sort
        /// key) flips the direction, and a click on a new column starts ascending.
        /// </summary>
        private void lvTapPageSorting(TabControl parent_tc, SearchGroupPage page, string sortBy = "")
        {
            // Returns only when the page has no stored column key and none was passed in; a key
            // passed in is sorted even on a page never sorted before.
            if (page.SortAdorner == null || page.SortAdorner.sortBy == string.Empty)
            {
                if (sortBy == string.Empty)
                {
                    return;
                }
            }

            // bSorting true means re-apply: the stored key is used and the direction is kept
            // instead of flipped.
            bool bSorting = false;
            if (sortBy == string.Empty)
            {
                sortBy = page.SortAdorner.sortBy;
                bSorting = true;
            }
            ListView iLvTabPage = FindVisualChildByNameT<ListView>(this.tcSearchResultTab, "lvTabPage");
            if (iLvTabPage == null) return;

            // The header is found by its Tag matching the column key, the same value the header
            // click passes in.
            GridViewColumnHeader iSort_Column = this.FindVisualChildByDependencyProperty<GridViewColumnHeader>(iLvTabPage,
                sortBy, GridViewColumnHeader.TagProperty);
            // Kept so TabTabPage selection changes can take this page's marker off the header when
            // the user leaves the page.
            sort_column = iSort_Column;
            // Sort descriptions are cleared before one is added below, so only the chosen column
            // orders the view.
            iLvTabPage.Items.SortDescriptions.Clear();

            // Flip case: a click on the column already stored. Example: stored key on Ascending,
            // clicked again, becomes a new Descending marker; clicked a third time it returns to
            // Ascending.
            if (!bSorting && page.SortAdorner != null && page.SortAdorner.sortBy == sortBy)
            {
                if (page.SortAdorner.Direction == ListSortDirection.Ascending)
                {
                    if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                    {
                        (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    }
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Descending);
                }
                else
                {
                    if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                    {
                        (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    }
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                }
            }
            else
            {
                // New column or re-apply. The stored direction survives only when re-applying and
                // the old marker is still attached to a layer; a detached marker, or any new
                // column, starts Ascending.
                if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                {
                    (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    if (bSorting)
                    {
                        page.SortAdorner = new SortAdorner(iSort_Column, page.SortAdorner.Direction);
                    }
                    else
                    {
                        page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                    }
                }
                else
                {
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                }
            }

            // This call sits outside the try, so a header not found for the key throws to the
            // caller, whose catch traces it.
            AdornerLayer.GetAdornerLayer(iSort_Column).Add(page.SortAdorner);
            // The key is written onto the new marker after it is built, which is what the flip
            // test and later re-applies compare against.
            page.SortAdorner.sortBy = sortBy;

            // An empty strSortName leaves the marker shown but the list unsorted and the page's
            // collection untouched.
            if (page.SortAdorner.strSortName == "")
                return;

            try
            {

                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(iLvTabPage.ItemsSource as ObservableCollection<Article>);
                // The sort goes on the default view of the list's items, using the marker's
                // property name and direction.
                view.SortDescriptions.Add(new SortDescription(page.SortAdorner.strSortName, page.SortAdorner.Direction));

                // Rebuilds grouping over the sorted order: heads (ParentIdx -1) keep their sorted
                // order and each child is inserted right after its head. Example: sorted H1, c1,
                // H2, c2 with both children under H1 gives [H1, H2], then [H1, c1, H2], then [H1,
                // c2, c1, H2], so a later child lands nearer the head. A child whose head is
                // missing makes First throw, which is traced.
                ObservableCollection<Article> viewCollection = new ObservableCollection<Article>(view.Cast<Article>());
                var groupedArticles = viewCollection.Where(x => x.ParentIdx.Equals(-1)).ToList();
                foreach (var child in viewCollection.Where(x => !x.ParentIdx.Equals(-1)).ToList())
                {
                    groupedArticles.Insert(
                        groupedArticles.LastIndexOf(groupedArticles.First(x => x.uniqKey.Equals(child.ParentIdx))) + 1, child);
                }

                if (page.colSearchArticleOrg == null)
                {
                    page.colSearchArticleOrg = new ObservableCollection<Article>();
                }

                // Saves the unsorted order into colSearchArticleOrg so it can be restored when the
                // user leaves this page. Only the first sort on the page saves it.
                if (page.colSearchArticleOrg.Count == 0)
                {
                    foreach (var item in page.colSearchArticle)
                    {
                        page.colSearchArticleOrg.Add(item);
                    }
                }

                // The page's article list is replaced by the grouped order; the unsorted order
                // lives only in colSearchArticleOrg until the page is left.
                page.colSearchArticle = new ObservableCollection<Article>(groupedArticles);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same marker logic as lvTapPageSorting for the total list, but it does not update
        /// sort_column, save an unsorted copy or regroup children; the order comes from the view's
        /// sort description alone.
        /// </summary>
        private void lvTapPageTotalSorting(SearchGroupPageTotal page, string sortBy = "")
        {
            if (page.SortAdorner == null || page.SortAdorner.sortBy == string.Empty)
            {
                if (sortBy == string.Empty)
                {
                    return;
                }
            }

            bool bSorting = false;
            if (sortBy == string.Empty)
            {
                sortBy = page.SortAdorner.sortBy;
                bSorting = true;
            }

            ListView iLvTabPageTotal = FindVisualChildByNameT<ListView>(this.tcSearchResultTotalTab, "lvTabPageTotal");
            if (iLvTabPageTotal == null)
                return;

            // Header found by Tag matching the column key; if none matches, adding the marker
            // below throws to the caller.
            GridViewColumnHeader iSort_Column = this.FindVisualChildByDependencyProperty<GridViewColumnHeader>(iLvTabPageTotal,
                sortBy, GridViewColumnHeader.TagProperty);

            iLvTabPageTotal.Items.SortDescriptions.Clear();
            // Same flip rule as the group-page sort: the stored column clicked again switches
            // direction, otherwise Ascending or the kept direction on re-apply.
            if (!bSorting && page.SortAdorner != null && page.SortAdorner.sortBy == sortBy)
            {
                if (page.SortAdorner.Direction == ListSortDirection.Ascending)
                {
                    if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                    {
                        (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    }
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Descending);
                }
                else
                {
                    if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                    {
                        (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    }
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                }
            }
            else
            {
                if (page.SortAdorner != null && page.SortAdorner.Parent != null)
                {
                    (page.SortAdorner.Parent as AdornerLayer).Remove(page.SortAdorner);
                    if (bSorting)
                    {
                        page.SortAdorner = new SortAdorner(iSort_Column, page.SortAdorner.Direction);
                    }
                    else
                    {
                        page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                    }
                }
                else
                {
                    page.SortAdorner = new SortAdorner(iSort_Column, ListSortDirection.Ascending);
                }
            }

            // Marker added and key stored on it, so the next click on this column flips it.
            AdornerLayer.GetAdornerLayer(iSort_Column).Add(page.SortAdorner);
            page.SortAdorner.sortBy = sortBy;

            // An empty strSortName shows the marker without sorting.
            if (page.SortAdorner.strSortName == "")
                return;

            try
            {
                CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(iLvTabPageTotal.ItemsSource as ObservableCollection<Article>);
                view.SortDescriptions.Add(new SortDescription(page.SortAdorner.strSortName, page.SortAdorner.Direction));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sends a header click to the sort for the kind of page the header is bound to; the
        /// header's Tag is the column key, and a null Tag throws and is traced. Headers bound to
        /// anything else only log.
        /// </summary>
        private void lvTabPage_GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("S-012-M-0001");
                var tabOwner = FennevelTools.FindAncestor<TabControl>(sender as FrameworkElement);

                GridViewColumnHeader column = (sender as GridViewColumnHeader);
                if(column.DataContext is SearchGroupPage)
                {
                    var tp = column.DataContext as SearchGroupPage;
                    string sortBy = column.Tag.ToString();
                    lvTapPageSorting(tabOwner, tp, sortBy);
                }
                else if (column.DataContext is SearchGroupPageTotal)
                {
                    var tp = column.DataContext as SearchGroupPageTotal;
                    string sortBy = column.Tag.ToString();
                    lvTapPageTotalSorting(tp, sortBy);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Double-click on a result row scraps or unscraps the article, then opens it in the
        /// viewer. With grouped scrapping on, clicking any row of a similar-article group scraps
        /// the whole group as one scrap group led by its head. Clicking an already scrapped article
        /// unscraps only that article, and only when duplicate scrapping is off.
        /// </summary>
        private void lvTabPage_MouseDoubleClick_Scrap(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicks on shapes or borders, such as the fold glyph, are left to those elements
                // and do not scrap.
                if (e.OriginalSource is System.Windows.Shapes.Path || e.OriginalSource is Border)
                {
                    return;
                }

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // The row's data must be an Article; a sender that is not a ListViewItem
                    // throws and is traced.
                    Article sender_article = (sender as ListViewItem).DataContext as Article;
                    if (setting.SimilarRelateArticleScrapEnable) // 도배기사 묶어서 스크랩
                    {
                        // A row takes part in group scrapping only if it has children or a parent;
                        // a lone head falls to the single-article path below.
                        if (!(sender_article.ChildCount == 0 && sender_article.ParentIdx == -1)) 
                        {
                            if (!sender_article.bIsScrapped) // 도배되지 않은 새로운 스크랩
                            {
                                var lvTabPage = FindVisualChildByNameT<ListView>(this.tcSearchResultTab, "lvTabPage");
                                int group_article_index = 0;
                                Article top_article = null;
                                Article group_article = sender_article;
                                // A group head uses its own row position as the start index. A
                                // child finds its head by matching ParentIdx to uniqKey, and the
                                // head's row position is used. Both assume the head's children
                                // follow it directly in lvTabPage.Items.
                                if (sender_article.ChildCount != 0)
                                {
                                    group_article_index = lvTabPage.Items.IndexOf(sender_article);
                                }
                                else
                                {
                                    // 종속(유사도배기사)가 들어왔을 때는 상속을 찾아서 스크랩 리스트에 넣기 위해 인덱스, article 값을 바꿔줌.
                                    group_article = lvTabPage.Items.Cast<Article>().First(x => x.uniqKey == sender_article.ParentIdx);
                                    group_article_index = lvTabPage.Items.IndexOf(group_article);
                                }

                                // Set when any scrapped article had to hand its group to a new
                                // top, which means the scrap list must be re-sorted afterwards.
                                bool TypeArticleSort_bool = false;

                                // Walks the head plus its ChildCount rows by position. Example:
                                // head at row 10 with ChildCount 3 visits rows 10 to 13. A shorter
                                // list makes the index throw, which is traced.
                                for (int i = 0; i < group_article.ChildCount + 1; i++) // 유사 그룹 기사 스크랩
                                {
                                    Article source;
                                    Article row_article = (lvTabPage.Items[group_article_index + i] as Article);
                                    // If the article is already in the scrap list, that scrap
                                    // entry is the one whose old links get undone; otherwise the
                                    // row itself is.
                                    Article row_article_scrap = ScrapListTreeViewGrid.GetScrapGroupArticle(row_article.strSerial);

                                    if (row_article_scrap == null)
                                    {
                                        source = row_article;
                                    }
                                    else
                                    {
                                        source = row_article_scrap;
                                    }
                                    // The head first leaves any scrap group it was in, then
                                    // becomes the top of a new group with an empty SubArticle
                                    // list.
                                    if (i == 0) // 대표 기사는 원래 속한 그룹에서 분리됨
                                    {
                                        // The article was a child elsewhere: it is removed from
                                        // its old top, and an old top left with no children gets
                                        // SubArticle null.
                                        if (source.TopArticle != null)
                                        {
                                            Article TopArticle = source.TopArticle;
                                            TopArticle.SubArticle.Remove(source);
                                            if (TopArticle.SubArticle.Count == 0)
                                            {
                                                TopArticle.SubArticle = null; // nullptr 처리
                                            }

                                            source.strPrimaryArticleSerial = "";
                                            source.bIsScrapped = false;
                                        }
                                        else if (source.SubArticle != null)
                                        {
                                            TypeArticleSort_bool = true;
                                            Article NewTopArticle = source.SubArticle[0];
                                            source.SubArticle.RemoveAt(0);

                                            // 새로운 Top이 될 기사의 속성을 변경 (서브 기사라는 정보만 날라갔을 경우가 없게끔)
                                            NewTopArticle.TopArticle = null;
                                            NewTopArticle.SubArticle = source.SubArticle;
                                            NewTopArticle.strPrimaryArticleSerial = "";

                                            // SubArticle에 이동한 자기 자신으로 대표되는 기사들을 새 기사로 넘김
                                            foreach (Article sub_article in NewTopArticle.SubArticle)
                                            {
                                                sub_article.TopArticle = NewTopArticle;
                                                sub_article.strPrimaryArticleSerial = NewTopArticle.strSerial;
                                            }

                                            if (NewTopArticle.SubArticle.Count == 0)
                                            {
                                                NewTopArticle.SubArticle = null;
                                            }
                                            source.bIsScrapped = false;
                                        }

                                        row_article.SubArticle = new ObservableCollection<Article>();
                                        row_article.TopArticle = null; // 새로운 Group으로 이동
                                        top_article = row_article;

                                    }
                                    else
                                    {
                                        // Another row leaves its old scrap group only when that
                                        // group's top is not this new top; a row already under the
                                        // new top is not removed first.
                                        if (source.TopArticle != null && source.TopArticle.strSerial != top_article.strSerial)
                                        {
                                            Article TopArticle = source.TopArticle;
                                            if (TopArticle.SubArticle != null)
                                            {
                                                TopArticle.SubArticle.Remove(source);

                                                if (TopArticle.SubArticle.Count == 0)
                                                {
                                                    TopArticle.SubArticle = null; // nullptr 처리
                                                }
                                            }
                                            source.bIsScrapped = false;
                                        }
                                        else if (source.SubArticle != null) // 자기 그룹의 하위 자식들 이동
                                        {
                                            TypeArticleSort_bool = true;
                                            Article NewTopArticle = source.SubArticle[0];
                                            source.SubArticle.RemoveAt(0);
                                            NewTopArticle.TopArticle = null;
                                            NewTopArticle.SubArticle = source.SubArticle;
                                            NewTopArticle.strPrimaryArticleSerial = "";

                                            // 새로운 Top기사를 가리키는 하위 가리키는 기사들의 TopArticle도 변경해줌
                                            foreach (Article sub_article in NewTopArticle.SubArticle)
                                            {
                                                sub_article.TopArticle = NewTopArticle;
                                                sub_article.strPrimaryArticleSerial = NewTopArticle.strSerial;
                                            }

                                            // subarticle이 0이면 nullptr로 초기화
                                            if (NewTopArticle.SubArticle.Count == 0)
                                            {
                                                NewTopArticle.SubArticle = null;
                                            }
                                            source.bIsScrapped = false;
                                        }

                                        // Links the row under the new top, by object and by
                                        // serial, and clears its own child list.
                                        row_article.TopArticle = top_article;
                                        top_article.SubArticle.Add(row_article);
                                        row_article.strPrimaryArticleSerial = top_article.strSerial;
                                        row_article.SubArticle = null;
                                    }
                                    row_article.bIsScrapped = false;
                                    row_article.bIsScrapped = true;
                                }
                                // Re-sorts the scrap list from the clicked article only when some
                                // old group changed its top.
                                if (TypeArticleSort_bool)
                                {
                                    ScrapListTreeViewGrid.TyeScrapArticleSort(sender_article);
                                }
                            }
                            else
                            {
                                // Already scrapped with duplicate scrapping off: the clicked
                                // article alone is taken out of its scrap group. With duplicate
                                // scrapping on nothing changes here and the article is still
                                // opened. A missing scrap entry throws and is traced.
                                if (setting.ArticleDuplicateScrapEnable == false) // 중복 팝업 OFF일 경우 행동
                                {
                                    Article source = ScrapListTreeViewGrid.GetScrapGroupArticle(sender_article.strSerial);
                                    if (source.TopArticle != null)
                                    {
                                        Article TopArticle = source.TopArticle;
                                        TopArticle.SubArticle.Remove(source);

                                        if (TopArticle.SubArticle.Count == 0)
                                        {
                                            TopArticle.SubArticle = null; // nullptr 처리
                                        }
                                        source.TopArticle = null;
                                        source.strPrimaryArticleSerial = "";
                                    }
                                    else if (source.SubArticle != null)
                                    {
                                        Article NewTopArticle = source.SubArticle[0];
                                        source.SubArticle.RemoveAt(0);

                                        NewTopArticle.TopArticle = null;
                                        NewTopArticle.SubArticle = source.SubArticle;
                                        NewTopArticle.strPrimaryArticleSerial = "";

                                        // 새로운 Top기사 및 하위 기사들의 TopArticle도 변경해줌
                                        foreach (Article sub_article in NewTopArticle.SubArticle)
                                        {
                                            sub_article.TopArticle = NewTopArticle;
                                            sub_article.strPrimaryArticleSerial = NewTopArticle.strSerial;
                                        }

                                        // subarticle이 0이면 nullptr로 초기화
                                        if (NewTopArticle.SubArticle.Count == 0)
                                        {
                                            NewTopArticle.SubArticle = null;
                                        }

                                        source.SubArticle = null;
                                        ScrapListTreeViewGrid.TyeScrapArticleSort(NewTopArticle);
                                    }
                                    source.bIsScrapped = false;
                                }
                            }
                        }
                        else // 도배 단일건 스크랩 진행
                        {
                            // A row outside any group while grouping is on is scrapped alone, with
                            // the same unscrap rule as a single article.
                            if (!sender_article.bIsScrapped) // 도배되지 않은 새로운 스크랩
                            {
                                sender_article.bIsScrapped = true;
                            }
                            else
                            {
                                if (setting.ArticleDuplicateScrapEnable == false) // 중복 팝업 OFF일 경우 행동
                                {
                                    // Same detach as above: a child leaves its top; a top hands
                                    // its remaining children to its first child, and the list is
                                    // re-sorted from there.
                                    Article source = ScrapListTreeViewGrid.GetScrapGroupArticle(sender_article.strSerial);
                                    Article TopArticle;
                                    if (source.TopArticle != null)
                                    {
                                        TopArticle = source.TopArticle;
                                        TopArticle.SubArticle.Remove(source);

                                        if (TopArticle.SubArticle.Count == 0)
                                        {
                                            TopArticle.SubArticle = null; // nullptr 처리
                                        }
                                        source.TopArticle = null;
                                        source.strPrimaryArticleSerial = "";
                                    }
                                    else if (source.SubArticle != null)
                                    {
                                        Article NewTopArticle = source.SubArticle[0];
                                        source.SubArticle.RemoveAt(0);

                                        NewTopArticle.TopArticle = null;
                                        NewTopArticle.SubArticle = source.SubArticle;
                                        NewTopArticle.strPrimaryArticleSerial = "";

                                        // 새로운 Top기사 및 하위 기사들의 TopArticle도 변경해줌
                                        foreach (Article sub_article in NewTopArticle.SubArticle)
                                        {
                                            sub_article.TopArticle = NewTopArticle;
                                            sub_article.strPrimaryArticleSerial = NewTopArticle.strSerial;
                                        }

                                        // subarticle이 0이면 nullptr로 초기화
                                        if (NewTopArticle.SubArticle.Count == 0)
                                        {
                                            NewTopArticle.SubArticle = null;
                                        }

                                        source.SubArticle = null;
                                        ScrapListTreeViewGrid.TyeScrapArticleSort(NewTopArticle);
                                    }
                                    source.bIsScrapped = false;
                                }
                            }
                        }
                    }
                    else // 단일 기사 스크랩
                    {
                        // Grouping off: the article is scrapped alone; clicking a scrapped article
                        // with duplicate scrapping off removes it from its scrap group.
                        if (!sender_article.bIsScrapped)
                        {
                            sender_article.bIsScrapped = true;
                        }
                        else
                        {
                            if(setting.ArticleDuplicateScrapEnable == false)
                            {
                                // Same detach-and-promote steps as the grouped unscrap, applied to
                                // the scrap entry with the clicked article's serial.
                                Article source = ScrapListTreeViewGrid.GetScrapGroupArticle(sender_article.strSerial);
                                if (source.TopArticle != null)
                                {
                                    Article TopArticle = source.TopArticle;
                                    TopArticle.SubArticle.Remove(source);

                                    if (TopArticle.SubArticle.Count == 0)
                                    {
                                        TopArticle.SubArticle = null; // nullptr 처리
                                    }
                                    source.TopArticle = null;
                                    source.strPrimaryArticleSerial = "";
                                }
                                else if (source.SubArticle != null)
                                {
                                    Article NewTopArticle = source.SubArticle[0];
                                    source.SubArticle.RemoveAt(0);

                                    NewTopArticle.TopArticle = null;
                                    NewTopArticle.SubArticle = source.SubArticle;
                                    NewTopArticle.strPrimaryArticleSerial = "";

                                    // 새로운 Top기사 및 하위 기사들의 TopArticle도 변경해줌
                                    foreach (Article sub_article in NewTopArticle.SubArticle)
                                    {
                                        sub_article.TopArticle = NewTopArticle;
                                        sub_article.strPrimaryArticleSerial = NewTopArticle.strSerial;
                                    }

                                    // subarticle이 0이면 nullptr로 초기화
                                    if (NewTopArticle.SubArticle.Count == 0)
                                    {
                                        NewTopArticle.SubArticle = null;
                                    }

                                    source.SubArticle = null;
                                    ScrapListTreeViewGrid.TyeScrapArticleSort(NewTopArticle);
                                }
                                source.bIsScrapped = false;
                            }
                        }
                    }
                    // The article opens whether it was scrapped, unscrapped or left unchanged.
                    if (articleViewGrid != null)
                    {
                        articleViewGrid.OpenArticleInPressReleaseMode(sender_article);
                    }
                }
                // Logged for any double click that got past the shape check, including ones
                // without the left button held.
                Log4NetUtil.ActionLogWriteToFile("S-012-M-0007");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
    }
}
