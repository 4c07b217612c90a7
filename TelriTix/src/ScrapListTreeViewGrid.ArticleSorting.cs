/*
 * Lets the user reorder, group and export the articles of the scrap groups shown in this grid.
 * Clicking a list-view header sorts the current group's articles by that column and toggles the
 * direction on repeat clicks. The sorted list then replaces the group's collection and the new
 * serial order is posted to the server. Three cascading combo boxes, fed from listOrder, let the
 * user build up to three sort keys in order. A BackgroundWorker loads the article lists of the
 * other groups that have not synced yet. Tie and untie rebuild every group's list so sub-articles
 * follow their top article, and the word-cloud button writes the selected serials to a temp XML
 * file for the main window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// Interaction logic for ScrapListTreeViewGrid.xaml
    /// </summary>
    public partial class ScrapListTreeViewGrid : Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Posts the current group's article order to the server and returns true when the response
        /// holds a success element, in either plain or CDATA form. A group with fewer than two
        /// articles counts as success without any request. A missing current group, a network
        /// exception or any other response returns false.
        /// </summary>
        private bool SyncToServerArticleOrder()
        {
            if (CurScrapGroup == null)
            {
                return false;
            }

            // 그룹의 기사수가 1개 이하이면 작업 중단
            if (CurScrapGroup.colScrapArticle.Count < 2)
            {
                // One article or none has no order to save, so this is reported as success and no
                // request is sent.
                return true;
            }

            // 기사의 고유번호 목록 작성
            string strSerialPair = "";
            foreach (var selectedArticle in CurScrapGroup.colScrapArticle)
            {
                // Serials are joined in collection order, each followed by a slash; for articles
                // A1 and B2 the value is "A1/B2/".
                strSerialPair += selectedArticle.strSerial + "/";
            }

            bool bResult = false;

            string strUrl = "https://api.clipping-service.example/sm5/articleSort.listShare";
            string strPostData = "smId=" + mainWnd.ui.strID
                + "&groupId=" + mainWnd.ui.strGroupID
                + "&folderSeq=" + CurScrapGroup.FolderServerSeq
                + "&serialPair=" + strSerialPair.ToString()
                + "&dummy=" + new Util().MakeGUID();

            try
            {
                string strHtml = string.Empty;
                // The response is trimmed and then searched as plain text, so the success element
                // may appear anywhere in the body.
                strHtml = mainWnd.si.GetHttpData(strUrl, strPostData, 1);
                strHtml = strHtml.Trim();

                if (strHtml.IndexOf("<success><![CDATA[true]]></success>") != -1
                    || strHtml.IndexOf("<success>true</success>") != -1)
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged and bResult stays false, so callers just see a
                // failed sync.
                Trace.WriteLine(ex.Message);
            }
            return bResult;
        }

        #region 버턴 이벤트 ===================================
        /// <summary>
        /// Hides the custom reorder panel and applies nothing.
        /// </summary>
        private void btnCancelOrder_Click(object sender, RoutedEventArgs e)
        {
            // 그룹기사 순서 변경 콘트롤
            borderCustomReOrder.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Puts the three-key sort panel back to its start state. Each direction box gets ascending
        /// and descending, and listOrder is rebuilt with seven keys. The first key box is filled
        /// from listOrder, leaving out the user-media-order entry unless bUserMediaOrderEnable is
        /// set. All choices are cleared, and every box except cbOrderType1 is disabled, so keys
        /// must be picked in order 1, 2, 3.
        /// </summary>
        private void ResetOrderType()
        {
            cbOrderTypeMode1.Items.Clear();
            cbOrderTypeMode2.Items.Clear();
            cbOrderTypeMode3.Items.Clear();

            cbOrderTypeMode1.Items.Add("오름차순");
            cbOrderTypeMode1.Items.Add("내림차순");
            cbOrderTypeMode2.Items.Add("오름차순");
            cbOrderTypeMode2.Items.Add("내림차순");
            cbOrderTypeMode3.Items.Add("오름차순");
            cbOrderTypeMode3.Items.Add("내림차순");

            // listOrder is the master list that all three SelectionChanged handlers filter from,
            // and its order here is the order shown in each box.
            listOrder.Clear();
            listOrder.Add("사용자 매체 순서");
            listOrder.Add("제목");
            listOrder.Add("발행일시");
            listOrder.Add("매체명");
            listOrder.Add("지면정보");
            listOrder.Add("카테고리");
            listOrder.Add("기자명");

            cbOrderType1.Items.Clear();
            foreach (string strType in listOrder)
            {
                if (strType == "사용자 매체 순서")
                {
                    if (window.setting.bUserMediaOrderEnable == true)
                    {
                        cbOrderType1.Items.Add(strType);
                    }
                }
                else
                {
                    cbOrderType1.Items.Add(strType);
                }
            }

            cbOrderType1.SelectedValue = "";
            cbOrderTypeMode1.SelectedValue = "";
            cbOrderType2.SelectedValue = "";
            cbOrderTypeMode2.SelectedValue = "";
            cbOrderType3.SelectedValue = "";
            cbOrderTypeMode3.SelectedValue = "";

            // Only the first key box stays enabled; each later box is enabled by the handler of
            // the box before it.
            cbOrderTypeMode1.IsEnabled = false;
            cbOrderType2.IsEnabled = false;
            cbOrderTypeMode2.IsEnabled = false;
            cbOrderType3.IsEnabled = false;
            cbOrderTypeMode3.IsEnabled = false;
        }

        /// <summary>
        /// Reacts to the first key choice. It sets up that key's direction box, then refills the
        /// second key box from listOrder minus the chosen key. It clears the second and third keys,
        /// because their lists depend on this choice. For example, picking the media name leaves
        /// title, publish time, page info, category and reporter for key 2.
        /// </summary>
        private void cbOrderType1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strValue = cbOrderType1.SelectedValue as string;

            // An empty value means the choice was cleared, so the boxes below are left as they
            // are.
            if (strValue == "")
            {
                return;
            }
            // The user-media-order key carries no ascending/descending choice, so its direction
            // box is disabled and cleared; any other key defaults to index 0, ascending.
            if (strValue != "사용자 매체 순서")
            {
                cbOrderTypeMode1.IsEnabled = true;
                cbOrderTypeMode1.SelectedIndex = 0;
            }
            else
            {
                cbOrderTypeMode1.IsEnabled = false;
                cbOrderTypeMode1.SelectedValue = "";
            }

            cbOrderType2.Items.Clear();
            foreach (string strType in listOrder)
            {
                if (strValue == strType)
                {
                    continue;
                }
                // Media name and user media order exclude each other: choosing either one removes
                // both from the next box.
                if ((strValue == "매체명" || strValue == "사용자 매체 순서") && (strType == "사용자 매체 순서" || strType == "매체명"))
                {
                    continue;
                }
                // User media order is offered only while the setting enables it, the same rule
                // ResetOrderType uses.
                if (strType == "사용자 매체 순서")
                {
                    if (window.setting.bUserMediaOrderEnable == true)
                    {
                        cbOrderType2.Items.Add(strType);
                    }
                }
                else
                {
                    cbOrderType2.Items.Add(strType);
                }
            }
            cbOrderType2.SelectedValue = "";
            cbOrderTypeMode2.SelectedValue = "";
            // Key 2 becomes editable, while key 3 is cleared and disabled until a key 2 is chosen.
            cbOrderType2.IsEnabled = true;
            cbOrderTypeMode2.IsEnabled = true;

            cbOrderType3.SelectedValue = "";
            cbOrderTypeMode3.SelectedValue = "";
            cbOrderType3.IsEnabled = false;
            cbOrderTypeMode3.IsEnabled = false;
        }

        /// <summary>
        /// Reacts to the second key choice. It sets that key's direction box and refills the third
        /// key box, leaving out both earlier keys. If either earlier key is the media name or user
        /// media order, both of those entries are left out too. For example, title followed by user
        /// media order leaves publish time, page info, category and reporter for key 3.
        /// </summary>
        private void cbOrderType2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strValue1 = cbOrderType1.SelectedValue as string;
            string strValue2 = cbOrderType2.SelectedValue as string;

            if (strValue2 == "")
            {
                return;
            }
            if (strValue2 != "사용자 매체 순서")
            {
                cbOrderTypeMode2.IsEnabled = true;
                cbOrderTypeMode2.SelectedIndex = 0;
            }
            else
            {
                cbOrderTypeMode2.IsEnabled = false;
                cbOrderTypeMode2.SelectedValue = "";
            }

            cbOrderType3.Items.Clear();
            foreach (string strType in listOrder)
            {
                // strValue1 is read fresh from cbOrderType1, so the filter always reflects the
                // current first key.
                if (strValue1 == strType || strValue2 == strType)
                {
                    continue;
                }
                if ((strValue1 == "매체명" || strValue1 == "사용자 매체 순서" || strValue2 == "매체명" || strValue2 == "사용자 매체 순서")
                   && (strType == "사용자 매체 순서" || strType == "매체명"))
                {
                    continue;
                }
                if (strType == "사용자 매체 순서")
                {
                    if (window.setting.bUserMediaOrderEnable == true)
                    {
                        cbOrderType3.Items.Add(strType);
                    }
                }
                else
                {
                    cbOrderType3.Items.Add(strType);
                }
            }
            // The third key starts cleared but enabled, along with its direction box.
            cbOrderType3.SelectedValue = "";
            cbOrderTypeMode3.SelectedValue = "";
            cbOrderType3.IsEnabled = true;
            cbOrderTypeMode3.IsEnabled = true;
        }

        /// <summary>
        /// The last key only sets its own direction box, since no box follows it.
        /// </summary>
        private void cbOrderType3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strValue1 = cbOrderType1.SelectedValue as string;
            string strValue2 = cbOrderType2.SelectedValue as string;
            string strValue3 = cbOrderType3.SelectedValue as string;

            if (strValue3 == "")
            {
                return;
            }

            if (strValue3 != "사용자 매체 순서")
            {
                cbOrderTypeMode3.IsEnabled = true;
                cbOrderTypeMode3.SelectedIndex = 0;
            }
            else
            {
                cbOrderTypeMode3.IsEnabled = false;
                cbOrderTypeMode3.SelectedValue = "";
            }
        }

        #endregion

        #region LISTVIEW 헤더 관련
        /// <summary>
        /// Once the list view has loaded, hands its GridView to ListViewColumnUtil.ColumnInit along
        /// with the two column setting key names.
        /// </summary>
        private void lvScrapArticleList_Loaded(object sender, RoutedEventArgs e)
        {
            ListView ListViewControl = sender as ListView;
            if (ListViewControl != null)
            {
                GridView GridViewControl = ListViewControl.View as GridView;
                if (GridViewControl != null)
                {
                    ListViewColumnUtil.ColumnInit(GridViewControl,
                        "lvScrapArticleListColumn", "lvScrapArticleListColumnWidth");
                }
            }
        }
        #endregion
        // ============ 쓰래드준비 =====================
        // 스크랩그룹별 기사의 실시간 서버동기화를 수행한다.

        public void RefreshArticleListThreadInBackground()
        {
            // The worker is created and its handlers are subscribed on the first call only; later
            // calls reuse the same instance.
            if (syncWorkerBack == null)
            {
                syncWorkerBack = new BackgroundWorker();
                syncWorkerBack.WorkerReportsProgress = true;
                syncWorkerBack.DoWork += SyncWorkerBack_DoWork;
                syncWorkerBack.RunWorkerCompleted += SyncWorkerBack_RunWorkerCompleted;
            }

            if (CurScrapGroup == null)
            {
                return;
            }
            // Other groups are loaded only after the current group reports its own sync finished;
            // an earlier call does nothing and a later call must start the work.
            if (CurScrapGroup.IsSyncToServerFinish == false)
            {
                return;
            }

            // A call made while the worker is busy is dropped, not queued; groups still marked
            // unfinished are picked up by a later run.
            if (syncWorkerBack.IsBusy == false)
            {
                syncWorkerBack.RunWorkerAsync();
            }
        }

        private void SyncWorkerBack_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on a worker thread and visits every group except the current one that is neither
        /// synced nor being synced. Each such group is loaded with
        /// GetScrapGroupArticleListNoThread, with up to three attempts 100 ms apart. Change
        /// notifications are raised on the UI thread, and the group is then marked finished. An
        /// exception ends the loop for all remaining groups and is only logged.
        /// </summary>
        private void SyncWorkerBack_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (CurScrapGroup != null)
                {
                    foreach (var sg in mainWnd.scrapData.colScrapGroup)
                    {
                        if (sg != CurScrapGroup)
                        {
                            if (sg.IsSyncToServerFinish == false && sg.IsSyncToServerProcessing == false)
                            {
                                // The processing flag is set before loading, so another pass that
                                // reads the flags skips this group.
                                sg.IsSyncToServerProcessing = true;
                                bool bResult = GetScrapGroupArticleListNoThread(sg);
                                if (bResult == false)
                                {
                                    Thread.Sleep(100);
                                    bResult = GetScrapGroupArticleListNoThread(sg);
                                }
                                if (bResult == false)
                                {
                                    Thread.Sleep(100);
                                    bResult = GetScrapGroupArticleListNoThread(sg);
                                }
                                // PropertyChanged is raised through Dispatcher.Invoke so bound
                                // controls update on the UI thread; Invoke blocks the worker until
                                // each call has run.
                                this.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    sg.OnPropertyChanged("colScrapArticle");
                                }));

                                this.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    sg.OnPropertyChanged("strArticleCount");
                                }));

                                this.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    sg.nArticleServerSyncCount = -1;
                                }));

                                // The group is marked finished even when all three attempts
                                // failed, so this worker will not try it again.
                                sg.IsSyncToServerFinish = true;
                                sg.IsSyncToServerProcessing = false;
                                // A short pause separates one group's load from the next.
                                Thread.Sleep(100);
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

        private void lvScrapArticleList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Turns on dropping for the list view as soon as a mouse button goes down on it.
                lvScrapArticleList.AllowDrop = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader column = sender as GridViewColumnHeader;
                // The clicked header is passed on; any exception from sorting is logged here.
                lvScrapArticleSort(column);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sorts the current group's articles by the clicked column and saves the result. A repeat
        /// click on the same column flips the direction. A click on another column removes the old
        /// arrow and starts ascending. For example, clicking the date header gives ascending,
        /// clicking it again gives descending, and then clicking the media header gives ascending
        /// by media. The sorted copy replaces colScrapArticle and the order is sent to the server.
        /// </summary>
        private void lvScrapArticleSort(GridViewColumnHeader column)
        {
            if (lvScrapArticleList == null)
            {
                return;
            }

            // The header's Tag text is both the adorner's sort key and the switch case below; a
            // Tag matching no case leaves the order unchanged but still rebuilds and syncs the
            // list.
            string sortBy = column.Tag.ToString();
            if (sortAdorner == null)
            {
                sortAdorner = new SortAdorner(column, ListSortDirection.Ascending);
            }
            else
            {
                // Same column as last time: the old adorner is taken off its layer and replaced
                // with one of the opposite direction.
                if (sortAdorner.sortBy == sortBy)
                {
                    if (sortAdorner.Direction == ListSortDirection.Ascending)
                    {
                        // 현재 소팅된 상태에서 다시 클릭한 경우 현재 Decending 상태로 만든다
                        if (sortAdorner != null && sortAdorner.Parent != null)
                        {
                            (sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
                        }
                        sortAdorner = new SortAdorner(column, ListSortDirection.Descending);
                    }
                    else
                    {
                        // 현재 소팅된 상태에서 다시 클릭한 경우 현재 Ascending 상태로 만든다
                        if (sortAdorner != null && sortAdorner.Parent != null)
                        {
                            (sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
                        }
                        sortAdorner = new SortAdorner(column, ListSortDirection.Ascending);
                    }
                }
                else
                {
                    // 소팅된 상태에서 다른 헤더를 클릭하면 현재 소팅을 모두 지우고 다시 새로 만든다.
                    (sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
                    sortAdorner = new SortAdorner(column, ListSortDirection.Ascending);
                }
            }
            // The new adorner is attached to the adorner layer of the clicked column, so the arrow
            // shows on that header.
            AdornerLayer.GetAdornerLayer(column).Add(sortAdorner);

            // The key is stored on the adorner so the next click can tell whether the same column
            // was clicked again.
            sortAdorner.sortBy = sortBy;
            List<Article> listSort = new List<Article>();

            try
            {

                // Articles are copied into a List because ObservableCollection has no Sort method.
                foreach (Article article in CurScrapGroup.colScrapArticle)
                {
                    listSort.Add(article);
                }

                switch (sortBy)
                {
                    // Every case compares raw strings with CompareTo, and descending negates the
                    // result. Dates and page info therefore sort as text, not as dates or numbers.
                    case "기사 제목":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strTitle.CompareTo(y.strTitle));
                        else
                            listSort.Sort((x, y) => -1 * x.strTitle.CompareTo(y.strTitle));
                        break;
                    case "매체명":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strMediaData.CompareTo(y.strMediaData));
                        else
                            listSort.Sort((x, y) => -1 * x.strMediaData.CompareTo(y.strMediaData));
                        break;
                    case "날짜":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strMediaDate.CompareTo(y.strMediaDate));
                        else
                            listSort.Sort((x, y) => -1 * x.strMediaDate.CompareTo(y.strMediaDate));
                        break;
                    case "지면정보":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strPageName.CompareTo(y.strPageName));
                        else
                            listSort.Sort((x, y) => -1 * x.strPageName.CompareTo(y.strPageName));
                        break;
                    case "기자명":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strReporter.CompareTo(y.strReporter));
                        else
                            listSort.Sort((x, y) => -1 * x.strReporter.CompareTo(y.strReporter));
                        break;
                    case "카테고리":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strCategory.CompareTo(y.strCategory));
                        else
                            listSort.Sort((x, y) => -1 * x.strCategory.CompareTo(y.strCategory));
                        break;
                    case "키워드":
                        if (sortAdorner.Direction == ListSortDirection.Ascending)
                            listSort.Sort((x, y) => x.strSearchResultKeywords.CompareTo(y.strSearchResultKeywords));
                        else
                            listSort.Sort((x, y) => -1 * x.strSearchResultKeywords.CompareTo(y.strSearchResultKeywords));
                        break;
                }
                // A new collection is built and assigned rather than reordering in place; raising
                // CurScrapGroup lets bindings through that property pick up the new list.
                ObservableCollection<Article> ListObservable = new ObservableCollection<Article>();
                foreach (Article article in listSort)
                {
                    ListObservable.Add(article);
                }
                CurScrapGroup.colScrapArticle = ListObservable;
                OnPropertyChanged("CurScrapGroup");
                // The sync result is ignored, so the local order stays even if the server rejects
                // it.
                SyncToServerArticleOrder();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the list of every group so that each top-level article (no TopArticle) is
        /// followed directly by the entries of its SubArticle list. Articles that have a TopArticle
        /// are not kept at their own position; they appear only through their top article's list.
        /// For example, A with SubArticle [B], then B, then C becomes A, B, C. It then restores the
        /// tab, refreshes the highlight and selects the given article's tree item.
        /// </summary>
        public void TyeScrapArticleSort(Article article = null)
        {
            try
            {
                // The selected tab index is saved before the collections are replaced and put back
                // afterwards.
                int nIndex = window.ScrapGroupTab.SelectedIndex;

                foreach (var scrapGroup in window.scrapData.colScrapGroup)
                {
                    List<Article> ListObservable = new List<Article>();
                    foreach (var scrap in scrapGroup.colScrapArticle)
                    {
                        if (scrap.TopArticle == null)
                        {
                            if (scrap.SubArticle != null)
                            {
                                ListObservable.Add(scrap);
                                ListObservable.AddRange(scrap.SubArticle);
                            }
                            else
                            {
                                ListObservable.Add(scrap);
                            }
                        }
                    }
                    scrapGroup.colScrapArticle = new ObservableCollection<Article>(ListObservable);
                }

                window.ScrapGroupTab.SelectedIndex = nIndex;
                ChangedScrapGroupIndex(window.ScrapGroupTab.SelectedIndex);
                // UpdateLayout makes the tree generate its item containers, so the lookup below
                // can find the article's TreeViewItem.
                treeScrapArticleList.UpdateLayout();

                if (article == null)
                {
                    // With no article given, the first article of the first group is selected; an
                    // empty group list or empty first group throws, and the exception is logged.
                    article = window.scrapData.colScrapGroup[0].colScrapArticle[0];
                }

                TreeViewItem treeItem = DragDropTreeViewManager.GetTreeViewItemTest(article) as TreeViewItem;

                if (treeItem != null)
                {
                    if (treeItem is TreeViewItem)
                    {
                        treeItem.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Makes the folder at index_ current and paints its tree item; the previously highlighted
        /// folder in listHighlightedGroup is repainted grey.
        /// </summary>
        public void ChangedScrapGroupIndex(int index_)
        {
            try
            {
                CurScrapGroup = window.scrapData.colScrapGroup[index_];

                // The container lookup throws if the index is out of range or the item has no
                // generated container yet; the outer catch logs it.
                TreeViewItem treeItem = (TreeViewItem)treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(index_);
                treeItem.Background = new SolidColorBrush(Color.FromArgb(255, 6, 133, 244));

                // The new current group is painted first; if it is already the highlighted group,
                // nothing else changes.
                if (listHighlightedGroup.Contains(CurScrapGroup))
                {
                    return;
                }

                // Every group that was highlighted before is repainted grey, each in its own try,
                // so one failed container does not stop the rest.
                foreach (var item in listHighlightedGroup)
                {
                    int nIndex = treeScrapArticleList.Items.IndexOf(item);
                    try
                    {
                        TreeViewItem treeItem_back = (TreeViewItem)treeScrapArticleList.ItemContainerGenerator.ContainerFromIndex(nIndex);
                        treeItem_back.Background = new SolidColorBrush(Color.FromArgb(255, 164, 164, 164));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                // After this, listHighlightedGroup holds only the new current group.
                listHighlightedGroup.Clear();
                listHighlightedGroup.Add(CurScrapGroup);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void chkExpand_Click(object sender, RoutedEventArgs e)
        {
            // Writes one action-log code when the expand toggle turns on and another when it turns
            // off.
            bool bChecked = (sender as ToggleButton).IsChecked.Value;
            if (bChecked)
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0010");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0033");
            }
        }

        /// <summary>
        /// After a checkbox click, logs the action, refreshes the tie/untie buttons and notifies
        /// bindings that ScrapListSelected changed.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-B-0022");
            ListChangedVisible();
            OnPropertyChanged("ScrapListSelected");
        }

        /// <summary>
        /// Both tie buttons are hidden first, then GroupSelectCheck is called with the name of each
        /// group.
        /// </summary>
        private void ListChangedVisible()
        {
            btnScrapListSelectedTie_T.Visibility = Visibility.Collapsed;
            btnScrapListSelectedUnTie_T.Visibility = Visibility.Collapsed;

            foreach (var item in window.scrapData.colScrapGroup)
            {
                GroupSelectCheck(item.strName);
            }
        }

        /// <summary>
        /// Ties the selected articles together. At least two must be selected; otherwise a message
        /// is shown. A dialog picks the representative article, and on OK the top article and all
        /// its sub-articles are deselected. Every list is then rebuilt with the top article
        /// selected.
        /// </summary>
        private void btnScrapListSelectedTie_T_Click(object sender, RoutedEventArgs e)
        {
            List<Article> listScrapSelect = ScrapListSelected.ToList();
            if (listScrapSelect != null)
            {
                if (listScrapSelect.Count > 1)
                {
                    RepresentativeArticleSettingWindow representativeArticleSettingWindow =
                        new RepresentativeArticleSettingWindow(window);

                    bool? bResult = representativeArticleSettingWindow.ShowDialog();

                    if (bResult == true)
                    {
                        // Selection flags are cleared before the rebuild, so the tied articles no
                        // longer count as selected.
                        representativeArticleSettingWindow.TopArticle.bIsScrapListSelected = false;
                        foreach (var sub_articlecooperat in representativeArticleSettingWindow.TopArticle.SubArticle)
                        {
                            sub_articlecooperat.bIsScrapListSelected = false;
                        }
                        TyeScrapArticleSort(representativeArticleSettingWindow.TopArticle);
                    }
                }
                else
                {
                    CustomMessageBox.ShowOK("관련 기사 묶기는 기사 2개 이상을 선택 해야합니다.", Default.MESSAGEBOX_HEADER, "확인", true);
                    return;
                }
            }
        }

        /// <summary>
        /// Unties the selected articles. A selected top article releases its own sub-articles. A
        /// selected sub-article releases every sibling under its top article. The released articles
        /// lose their links and their selection. The top article keeps its own TopArticle and only
        /// loses its SubArticle list.
        /// </summary>
        private void btnScrapListSelectedUnTie_T_Click(object sender, RoutedEventArgs e)
        {
            List<Article> listScrapSelect = ScrapListSelected.ToList();
            if (listScrapSelect != null)
            {
                foreach (var select_item in listScrapSelect)
                {
                    if (select_item.SubArticle != null)
                    {
                        foreach (Article articleUnTie in select_item.SubArticle)
                        {
                            // Links are cleared only on sub-articles that still have one, so an
                            // article already released by an earlier selected item is skipped.
                            if (articleUnTie.TopArticle != null || articleUnTie.SubArticle != null)
                            {
                                articleUnTie.TopArticle = null;
                                articleUnTie.SubArticle = null;
                                articleUnTie.bIsScrapListSelected = false;
                            }
                        }
                        select_item.SubArticle = null;
                    }
                    else if (select_item.TopArticle != null)
                    {
                        var TopArticle = select_item.TopArticle;
                        foreach (Article articleUnTie in TopArticle.SubArticle)
                        {
                            if (articleUnTie.TopArticle != null || articleUnTie.SubArticle != null)
                            {
                                articleUnTie.TopArticle = null;
                                articleUnTie.SubArticle = null;
                                articleUnTie.bIsScrapListSelected = false;
                            }
                        }
                        TopArticle.SubArticle = null;
                    }
                }
                // Lists are rebuilt around the first selected article, then every selection is
                // cleared.
                TyeScrapArticleSort(listScrapSelect[0]);
                DeSelect_ScrapListSelected();
            }
        }

        /// <summary>
        /// Searches groups in order, and articles in order within each group, returning the first
        /// article whose serial matches, or null if none does.
        /// </summary>
        public Article GetScrapGroupArticle(string strSerial)
        {
            foreach (var group in window.scrapData.colScrapGroup)
            {
                foreach (var item in group.colScrapArticle)
                {
                    if (item.strSerial == strSerial)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes a word cloud from the selected articles. A wordCloud XML document is built with
        /// the user ID, the query time and one articleSerial for each paper, online or air-news
        /// article. It is written to the temp folder, and that path is handed to MakeWordCloudPage.
        /// If every selected article is skipped, an empty article element is still written and
        /// opened.
        /// </summary>
        private void btnScrapList_MakeWordCloud_Click(object sender, RoutedEventArgs e)
        {
            List<Article> listScrapSelect = ScrapListSelected.ToList();
            if (listScrapSelect != null)
            {
                // One timestamp serves as both the queryTime value and the file name prefix.
                string strDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (listScrapSelect.Count > 0)
                {
                    try
                    {
                        XmlUtil xUtil = new XmlUtil();
                        XmlDocument xDoc = new XmlDocument();

                        XmlProcessingInstruction declaration = xDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                        xDoc.AppendChild(declaration);

                        XmlNode rootNode = xDoc.AppendChild(xDoc.CreateElement("wordCloud"));
                        rootNode.AppendChild(xDoc.CreateNode(XmlNodeType.Element, "smID", "")).InnerText = window.ui.strID;
                        rootNode.AppendChild(xDoc.CreateNode(XmlNodeType.Element, "queryTime", "")).InnerText = strDateTime;

                        //  <article>   : 그룹의 기사 데이타
                        XmlNode subNode = rootNode.AppendChild(xDoc.CreateElement("article"));
                        foreach (Article scrap in listScrapSelect)
                        {
                            bool skip = false;
                            switch (scrap.nArticleMode)
                            {
                                case ArticleMode.PaperArticle:
                                case ArticleMode.OnlineArticle:
                                case ArticleMode.AirNewsArticle:
                                    break;
                                default:    // 소셜은 GetWordCloud API를 지원하지 않음.
                                    skip = true;
                                    break;
                            }
                            if (skip == false)
                            {
                                subNode.AppendChild(xDoc.CreateNode(XmlNodeType.Element, "articleSerial", "")).InnerText = scrap.strSerial;
                            }
                        }

                        // The file name is the timestamp, an underscore, the MakeGUID value and
                        // .xml, inside the temp path.
                        string strResultPath = window.li.strTempPath + Path.DirectorySeparatorChar
                                + strDateTime + "_" + new Util().MakeGUID() + ".xml";

                        try
                        {
                            // InnerXml includes the declaration, because it was appended as a
                            // node; a write failure shows an error and stops before the page is
                            // opened.
                            File.WriteAllText(strResultPath, xDoc.InnerXml);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            CustomMessageBox.Show("워드 클라우드를 생성하지 못했습니다.",
                                Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        window.MakeWordCloudPage(strResultPath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        CustomMessageBox.Show("워드 클라우드를 생성하지 못했습니다.",
                            Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    CustomMessageBox.Show("1개 이상의 기사를 선택 해야합니다.",
                        Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Refreshes whichever view is showing: the tree when IsListViewMode is false, the list
        /// view otherwise.
        /// </summary>
        public void RefreshScrapList()
        {
            if (IsListViewMode == false)
            {
                treeScrapArticleList.Items.Refresh();
            }
            else
            {
                lvScrapArticleList.Items.Refresh();
            }
        }
    }
}
