/*
 * Manages the scrap list's article ListView: it picks the article that selection or the Enter key
 * points to, previews it, opens it, handles drag cursor feedback and applies a user-chosen
 * three-level sort. A selection change only stores the article in ListFocusedArticle and restarts
 * a 300 ms DispatcherTimer. The preview and article-view refresh happen later, in the timer's
 * Tick, so a burst of selection moves produces one refresh. The Enter key skips the timer and
 * opens the focused article at once. DragDropListViewManager.isDragInProgress is shared state: it
 * suppresses selection handling while a drag is running and drives the drag-enter behaviour.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Threading;

using System.Management;
using System.Diagnostics;
using System.Security.Cryptography;
using System.IO;
using System.Xml.XPath;
using System.Timers;
using System.Printing;
using System.Xml.Linq;
using Microsoft.Win32;
using WpfScreenHelper;
using System.Windows.Resources;

namespace TelriTix
{
    /// <summary>
    /// ScrapListTreeViewGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapListTreeViewGrid : Grid
    {
        /// <summary>
        /// Works out which single article a selection change refers to and schedules its preview
        /// instead of refreshing right away.
        /// </summary>
        private void lvScrapArticleList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While an internal drag is in progress, selection changes leave ListFocusedArticle
            // and the timer untouched.
            if (DragDropListViewManager.isDragInProgress)
                return;
            try
            {
                Article CurrentFocusArticle = null;
                // With exactly one added item that item is used; otherwise the scan below looks
                // for the keyboard-focused row.
                if (e.AddedItems.Count == 1)
                {
                    CurrentFocusArticle = e.AddedItems[0] as Article;
                }
                else
                {
                    //다중 선택시 포커스가 잡힌 기사를 찾는다.
                    //SHIFT 키를 누르고 상하로 이동하면 첫번째 기사항목이 포커스가 잡히므로 버그로 인정한다.
                    //만일 포커스가 잡힌 항목을 못찾는 올리는상황이 생기면 마지막 항목을 선택한다.
                    for (int i = 0; i < this.lvScrapArticleList.Items.Count; i++)
                    {
                        try
                        {
                            var lvItem = this.lvScrapArticleList.Items[i];
                            // ContainerFromItem gives null for items whose ListViewItem has not
                            // been generated (for example rows scrolled out of a virtualized
                            // list), so those rows are skipped.
                            var lvlist = (ListViewItem)this.lvScrapArticleList.ItemContainerGenerator.ContainerFromItem(lvItem);
                            if (lvlist == null)
                                continue;

                            if (lvlist.IsFocused == true)
                            {
                                CurrentFocusArticle = lvlist.DataContext as Article;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while probing containers ends the scan and falls through
                            // to the last-added-item fallback.
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                            CurrentFocusArticle = null;
                            break;
                        }
                    }
                    // If AddedItems is empty and no focused row was found, indexing at -1 throws
                    // and the outer catch leaves ListFocusedArticle unchanged.
                    if (CurrentFocusArticle == null)
                        CurrentFocusArticle = e.AddedItems[e.AddedItems.Count - 1] as Article;
                }

                // The `as` cast yields null for non-Article items, in which case nothing is stored
                // or scheduled.
                if (CurrentFocusArticle != null)
                {
                    ListFocusedArticle = CurrentFocusArticle;
                    FocusedArticleChangeTimerStart();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Debounces focus changes. The timer is created lazily and the Tick handler is attached
        /// only on creation, so repeated calls never add handlers. Stopping and restarting resets
        /// the countdown: calls at 0, 100 and 250 ms give a single Tick at about 550 ms.
        /// </summary>
        public void FocusedArticleChangeTimerStart()
        {
            if (FocusedArticleChangeTimer == null)
            {
                FocusedArticleChangeTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(300)
                };
                FocusedArticleChangeTimer.Tick += FocusedArticleChangeTimer_Tick;
            }
            if (FocusedArticleChangeTimer.IsEnabled == true)
                FocusedArticleChangeTimer.Stop();

            FocusedArticleChangeTimer.Start();
        }

        /// <summary>
        /// Stopping first makes each Start produce exactly one Tick.
        /// </summary>
        private void FocusedArticleChangeTimer_Tick(object sender, EventArgs e)
        {
            FocusedArticleChangeTimer.Stop();
            try
            {
                Article articleSelected = ListFocusedArticle;
                // The thumbnail/text preview is refreshed only when article thumbnails are
                // switched on for the list view.
                if (bIsShowScrapArticleThm == true)
                {
                    //LIST뷰에서 기사썸네일 보기가 켜졌을 경우
                    bool exists = false;
                    // An empty path skips the file check; a null path also ends with exists false,
                    // because File.Exists returns false for null.
                    if (!string.Equals(articleSelected.strArticleImageLocalPath, ""))
                    {
                        exists = File.Exists(articleSelected.strArticleImageLocalPath);
                    }
                    // An existing local image wins over text. When there is neither an image nor
                    // online contents, the preview keeps whatever it showed before.
                    if (exists)
                    {
                        BitmapImage imgArticleTHM = ImageTools.BitmapImageFromUri(new Uri(articleSelected.strArticleImageLocalPath));
                        imgArticleThmView.Source = null;
                        imgArticleThmView.Source = imgArticleTHM;
                        imgArticleThmView.Visibility = Visibility.Visible;
                        tbgArticleTextView.Visibility = Visibility.Collapsed;
                        imgArticleThmView.UpdateLayout();
                    }
                    else if (!exists && !string.Equals(articleSelected.strOnlineArticleContents, ""))
                    {
                        // The text preview is the title, a blank line, then the online contents.
                        tbgArticleTextView.Text = articleSelected.strTitle + "\n\n" + articleSelected.strOnlineArticleContents;
                        imgArticleThmView.Visibility = Visibility.Collapsed;
                        tbgArticleTextView.Visibility = Visibility.Visible;
                    }
                }

                // The article view is updated only while it is visible, using the window's current
                // nMode.
                if (window.articleViewGrid.IsVisible == true && articleSelected == ListFocusedArticle)
                    window.articleViewGrid.OpenArticle(articleSelected, window.nMode, null, false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Enter opens the keyboard-focused row immediately, without the debounce timer.
        /// </summary>
        private void lvScrapArticleList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {                
                if (e.Key == Key.Return)
                {
                    Article CurrentFocusArticle = null;
                    // Same focused-container scan as the selection handler, but with no fallback:
                    // if no realized row has focus, Enter does nothing.
                    for (int i = 0; i < this.lvScrapArticleList.Items.Count; i++)
                    {
                        var lvItem = this.lvScrapArticleList.Items[i];
                        var lvlist = (ListViewItem)this.lvScrapArticleList.ItemContainerGenerator.ContainerFromItem(lvItem);
                        if (lvlist == null)
                            continue;

                        if (lvlist.IsFocused == true)
                        {
                            CurrentFocusArticle = lvlist.DataContext as Article;
                            break;
                        }
                    }

                    if (CurrentFocusArticle != null)
                    {
                        // Unlike the timer path, this preview update runs even when thumbnail
                        // display is off.
                        bool exists = false;
                        if (!string.Equals(CurrentFocusArticle.strArticleImageLocalPath, ""))
                        {
                            exists = File.Exists(CurrentFocusArticle.strArticleImageLocalPath);
                        }
                        if (exists)
                        {
                            BitmapImage imgArticleTHM = ImageTools.BitmapImageFromUri(new Uri(CurrentFocusArticle.strArticleImageLocalPath));
                            imgArticleThmView.Source = null;
                            imgArticleThmView.Source = imgArticleTHM;
                            imgArticleThmView.Visibility = Visibility.Visible;
                            tbgArticleTextView.Visibility = Visibility.Collapsed;
                            imgArticleThmView.UpdateLayout();
                        }
                        else if (!exists && !string.Equals(CurrentFocusArticle.strOnlineArticleContents, ""))
                        {
                            tbgArticleTextView.Text = CurrentFocusArticle.strTitle + "\n\n" + CurrentFocusArticle.strOnlineArticleContents;
                            imgArticleThmView.Visibility = Visibility.Collapsed;
                            tbgArticleTextView.Visibility = Visibility.Visible;
                        }

                        // Unlike the timer path, the article is opened whether or not the article
                        // view is visible.
                        window.articleViewGrid.OpenArticle(CurrentFocusArticle, window.nMode, null, false);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
                
        /// <summary>
        /// On drag enter, a drag that is not the list's own internal drag switches AllowDrop off
        /// for the list.
        /// </summary>
        private void lvScrapArticleList_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (DragDropListViewManager.isDragInProgress == false)
                {
                    lvScrapArticleList.AllowDrop = false;
                }
                else
                {
                    // For an internal drag while the multi-editor is visible, the effect is forced
                    // to Move and the hand cursor is set as an application-wide override.
                    if (e.Effects != DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor == true)
                    {
                        e.Effects = DragDropEffects.Move;
                        Mouse.OverrideCursor = Cursors.Hand;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Keeps the override cursor during a Move drag toward the visible multi-editor once the
        /// mouse leaves the list; in every other case the system drag cursors are used.
        /// </summary>
        private void lvScrapArticleList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            try
            {
                if (e.Effects == DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor == true && !lvScrapArticleList.IsMouseOver)
                {
                    e.UseDefaultCursors = false;
                }
                else
                {
                    e.UseDefaultCursors = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            // Marked handled even if the block above threw, so the event is never passed on after
            // this handler runs.
            e.Handled = true;
        }

        /// <summary>
        /// Asks for confirmation, hides the custom reorder panel, then sorts by up to three (field,
        /// direction) pairs read from the combo boxes.
        /// </summary>
        private void btnApplyOrder_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mbox_rest = CustomMessageBox.Show("선택하신 기준으로 기사를 재정렬 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true);
            if (mbox_rest != MessageBoxResult.Yes)
                return;

            this.borderCustomReOrder.Visibility = Visibility.Collapsed;

            //SortOrder에 따른 OrderBy
            string strUserDefinedOrderType1 = cbOrderType1.SelectedValue as string;
            // An unselected field becomes an empty string rather than null before it is passed to
            // the sort.
            if (strUserDefinedOrderType1 == null)
                strUserDefinedOrderType1 = "";
            string strUserDefinedOrderTypeMode1 = cbOrderTypeMode1.SelectedValue as string;
            int nUserDefinedOrderTypeMode1 = -1;
            // Direction code: null or empty gives -1 (unset), the descending label gives 1, and
            // any other label gives 0. For example, a blank third combo passes ("", -1).
            if (strUserDefinedOrderTypeMode1 == null || strUserDefinedOrderTypeMode1 == "")
                nUserDefinedOrderTypeMode1 = -1;
            else if (strUserDefinedOrderTypeMode1 == "내림차순")
                nUserDefinedOrderTypeMode1 = 1;
            else
                nUserDefinedOrderTypeMode1 = 0;

            //SortOrder에 따른 OrderBy
            string strUserDefinedOrderType2 = cbOrderType2.SelectedValue as string;
            if (strUserDefinedOrderType2 == null)
                strUserDefinedOrderType2 = "";
            string strUserDefinedOrderTypeMode2 = cbOrderTypeMode2.SelectedValue as string;
            int nUserDefinedOrderTypeMode2 = -1;
            if (strUserDefinedOrderTypeMode2 == null || strUserDefinedOrderTypeMode2 == "")
                nUserDefinedOrderTypeMode2 = -1;
            else if (strUserDefinedOrderTypeMode2 == "내림차순")
                nUserDefinedOrderTypeMode2 = 1;
            else
                nUserDefinedOrderTypeMode2 = 0;

            //SortOrder에 따른 OrderBy
            string strUserDefinedOrderType3 = cbOrderType3.SelectedValue as string;
            if (strUserDefinedOrderType3 == null)
                strUserDefinedOrderType3 = "";
            string strUserDefinedOrderTypeMode3 = cbOrderTypeMode3.SelectedValue as string;
            int nUserDefinedOrderTypeMode3 = -1;
            if (strUserDefinedOrderTypeMode3 == null || strUserDefinedOrderTypeMode3 == "")
                nUserDefinedOrderTypeMode3 = -1;
            else if (strUserDefinedOrderTypeMode3 == "내림차순")
                nUserDefinedOrderTypeMode3 = 1;
            else
                nUserDefinedOrderTypeMode3 = 0;

            try
            {
                // Removes any existing column sort adorner from its adorner layer before the
                // custom sort is applied. If the removal fails, the error is only logged and
                // sorting still goes ahead.
                if (sortAdorner != null)
                {
                    (sortAdorner.Parent as AdornerLayer).Remove(sortAdorner);
                    sortAdorner = null;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // The sort runs first; the CurScrapGroup change notification and the server order sync
            // follow it, in that order.
            ArticleListSortByOrderType(strUserDefinedOrderType1, nUserDefinedOrderTypeMode1, strUserDefinedOrderType2, nUserDefinedOrderTypeMode2, strUserDefinedOrderType3, nUserDefinedOrderTypeMode3);

            OnPropertyChanged("CurScrapGroup");
            SyncToServerArticleOrder();
        }
    }    
}
