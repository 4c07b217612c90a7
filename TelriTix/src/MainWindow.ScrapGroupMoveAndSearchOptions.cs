/*
 * Manages the scrap-group list in search mode and the left-hand search option panel of the main
 * window. Groups are reordered by drag-and-drop or by context menu commands, and both paths go
 * through Move. Move asks the server to reorder with SyncToServerGroupMove and changes
 * scrapData.colScrapGroup only when the server reports success, then saves the list with
 * RefreshScrapGroupListToINI. Dropping a set of selected articles on another group sends one
 * batched order-change string, then moves the articles between the groups' collections locally.
 * Renames are checked against existing names and, with cloud sync on, applied only after
 * SyncToServerGroupModifyName succeeds. The search handlers switch the period mode, keep the start
 * date no later than the end date, and load saved manual keyword slots from an INI file into the
 * keyword, exclusion and search-field controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Web.UI.WebControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Spire.Pdf;
using Spire.Pdf.Graphics;



using DevExpress.XtraRichEdit;




using System.Windows.Threading;
using System.Net.Http;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using System.Windows.Interop;

using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Dynamic;
using System.Drawing.Printing;
using System.Net.NetworkInformation;
using System.Printing;
using System.Media;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox;
using WpfScreenHelper;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Web.WebView2.Wpf;
using Microsoft.Web.WebView2.Core;
using System.Net.Http.Headers;
using System.Web;
using System.Windows.Automation;
using Xceed.Wpf.Toolkit;
using static System.Net.Mime.MediaTypeNames;
using TextBox = System.Windows.Controls.TextBox;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using CheckBox = System.Windows.Controls.CheckBox;
using Rectangle = System.Windows.Shapes.Rectangle;
using FormsIntegration = System.Windows.Forms.Integration;
using ListBox = System.Windows.Controls.ListBox;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region [SearchMode] 스크랩 그룹 //////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Handles a drop on a scrap group item, which can carry one of two payloads: a ScrapGroup
        /// being reordered, or a SortedDictionary of articles being moved into this group.
        /// </summary>
        private void lbScrapGroup_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                ListBoxItem listBoxItem = sender as ListBoxItem;

                // Clears the highlight that lbiScrapGroup_DragEnter put on the item's first Grid,
                // so the colour goes away whatever the payload was.
                Grid borderGrid = FindVisualChild<Grid>(listBoxItem);
                if (borderGrid != null)
                {
                    borderGrid.Background = null;
                }

                //스크랩 그룹 순서가 바뀌었을 때
                if (e.Data.GetDataPresent(typeof(ScrapGroup)))
                {
                    ScrapGroup source = e.Data.GetData(typeof(ScrapGroup)) as ScrapGroup;
                    
                    ScrapGroup target = listBoxItem.DataContext as ScrapGroup;
                    // Dropping a group on itself changes nothing.
                    if (source != target)
                    {
                        // Both indices come from the list box's items, but Move applies them to
                        // scrapData.colScrapGroup, so the two must be in the same order.
                        int sourceIndex = lbScrapGroup.Items.IndexOf(source);
                        int targetIndex = lbScrapGroup.Items.IndexOf(target);

                        Move(source, sourceIndex, targetIndex);
                    }
                }
                else if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
                {
                    ScrapGroup target = listBoxItem.DataContext as ScrapGroup;
                    // A drop on an item whose DataContext is not a ScrapGroup is still marked as a
                    // handled move, but nothing changes.
                    if (target == null)
                    {
                        e.Effects = DragDropEffects.Move;
                        e.Handled = true;
                        return;
                    }

                    //선택한 기사 아이템이 바뀌었을 때
                    if ((listBoxItem.DataContext as ScrapGroup) != scrapData.CurScrapGroup)
                    {
                        // Only reached when the target is not the current group. Articles dropped
                        // back on the group they are shown from are ignored.
                        SortedDictionary<int, Article> source = e.Data.GetData(typeof(SortedDictionary<int, Article>)) as SortedDictionary<int, Article>;

                        if (source == null || target == null)
                        {
                            e.Effects = DragDropEffects.Move;
                            e.Handled = true;
                            return;
                        }

                        // Builds one record per article in the form
                        // serial@fromFolder@toFolder@order/. For example, moving two articles with
                        // serials A and B from folder 10 into folder 20, which already holds 3
                        // articles, gives "A@10@20@4/B@10@20@5/".
                        string modify = "";
                        // Order numbers are one-based and continue after the target's existing
                        // articles, so moved articles are appended at the end.
                        int order = target.colScrapArticle.Count + 1;
                        foreach (Article _article in source.Values)
                        {
                            if (_article != null)
                            {
                                modify += _article.strSerial + "@" + _article.Parent_ScrapGroup.FolderServerSeq + "@" + target.FolderServerSeq + "@" + order + "/";
                                order++;

                                // The moved articles lose their scrap-list selection flag.
                                _article.bIsScrapListSelected = false;
                            }
                        }

                        // The batched change is sent before the local collections are touched. No
                        // result is read from this call, so the local move below always follows
                        // it.
                        ScrapListTreeViewGrid.ScrapGroupArticleOrderChange(modify);

                        // A SortedDictionary enumerates its values in ascending key order, so the
                        // articles reach the target in the same order that the order numbers above
                        // were assigned. Each article leaves its old parent's collection, points
                        // at the new parent, and is appended to the target.
                        foreach (Article article in source.Values)
                        {
                            article.Parent_ScrapGroup.colScrapArticle.Remove(article);
                            article.Parent_ScrapGroup = target;

                            target.colScrapArticle.Add(article);
                        }

                        // 동기화 이전에 복원/스크랩 그룹 이동을 통해 통계에 필요한 카운트 업데이트 한다.
                        if (setting.ScrapListCloudSyncEnable && !target.IsSyncToServerFinish)
                        {
                            // While the target group has not finished syncing to the server, its
                            // sync count grows by the number of moved articles.
                            target.nArticleServerSyncCount += source.Values.Count;
                        }

                        // Every group is notified, not just the target, because the articles may
                        // have come from several source groups. The window's total count is
                        // refreshed as well.
                        foreach (ScrapGroup scrapGroup in scrapData.colScrapGroup)
                        {
                            scrapGroup.OnPropertyChanged("strArticleCount");
                        }
                        OnPropertyChanged("strAllScrapGroupCount");
                    }
                }

                // Every drop on a ListBoxItem ends as a handled move, including group reorders and
                // ignored drops.
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Gives drag-over feedback. A valid target item gets a LightSkyBlue background on its
        /// first Grid, and DragLeave or Drop clears it. Payloads other than a group or an article
        /// set get DragDropEffects.None.
        /// </summary>
        private void lbiScrapGroup_DragEnter(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                ListBoxItem listBoxItem = sender as ListBoxItem;

                if (e.Data.GetDataPresent(typeof(ScrapGroup)))
                {
                    if (listBoxItem.DataContext as ScrapGroup != e.Data as ScrapGroup)
                    {
                        Grid borderGrid = FindVisualChild<Grid>(listBoxItem);
                        if (borderGrid != null)
                        {
                            borderGrid.Background = new SolidColorBrush(Colors.LightSkyBlue);
                        }
                    }
                    else
                    {
                        e.Effects = DragDropEffects.Move;
                        return;
                    }
                }
                else if (e.Data.GetDataPresent(typeof(SortedDictionary<int, Article>)))
                {
                    // Article drags highlight only groups other than the current one, which
                    // matches Drop ignoring articles dropped on the current group. The current
                    // group gets None.
                    if ((listBoxItem.DataContext as ScrapGroup) != scrapData.CurScrapGroup)
                    {
                        Grid borderGrid = FindVisualChild<Grid>(listBoxItem);
                        if (borderGrid != null)
                        {
                            borderGrid.Background = new SolidColorBrush(Colors.LightSkyBlue);
                        }

                        e.Effects = DragDropEffects.Move;
                        return;
                    }

                    e.Effects = DragDropEffects.None;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Removes the drag highlight when the pointer leaves the item without dropping.
        /// </summary>
        private void lbiScrapGroup_DragLeave(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                ListBoxItem listBoxItem = sender as ListBoxItem;
                
                Grid borderGrid = FindVisualChild<Grid>(listBoxItem);
                if (borderGrid != null)
                {
                    borderGrid.Background = null;
                }
            }
        }

        /// <summary>
        /// Opens the rename dialog for the selected group near the mouse pointer, then applies the
        /// new name if it passes the duplicate check and, with sync on, the server call.
        /// </summary>
        private void ctmModifyScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lbScrapGroup.SelectedItem != null)
                {
                    ModifyScrapGroupTitleWindow _window;
                    ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;

                    if (scrapGroup != null)
                    {
                        _window = new ModifyScrapGroupTitleWindow(this, scrapGroup);
                        _window.Topmost = true;
                        _window.Owner = this;
                        _window.WindowStartupLocation = WindowStartupLocation.Manual;

                        // MousePosition is in device pixels. TransformFromDevice converts it to
                        // WPF device-independent units so it can be used for Left and Top. At 150%
                        // scaling, pixel (300, 600) becomes (200, 400).
                        System.Drawing.Point mousePos = System.Windows.Forms.Control.MousePosition;
                        Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                        System.Windows.Point mousePosition = m.Transform(new System.Windows.Point(mousePos.X, mousePos.Y));
                        
                        // Shifts the dialog 30 units up and left so it opens slightly above and
                        // left of the pointer.
                        mousePosition.X = (mousePosition.X - 30);
                        mousePosition.Y = (mousePosition.Y - 30);

                        // Caps the position against the main window's right and bottom edges. With
                        // Left 0 and Width 1000, maxLeft is 770, so a pointer X of 900 is pulled
                        // back to 770. There is no lower bound.
                        double maxLeft = Left + Width - 230f;
                        double maxTop = Top + Height - 520.0f;

                        if (mousePosition.X > maxLeft)
                        {
                            mousePosition.X = maxLeft;
                        }

                        if (mousePosition.Y > maxTop)
                        {
                            mousePosition.Y = maxTop;
                        }

                        _window.Left = mousePosition.X;
                        _window.Top = mousePosition.Y;

                        // The dialog is modal. Only a true result continues; cancel or close
                        // leaves the name unchanged.
                        bool? result = _window.ShowDialog();
                        if (result == true)
                        {
                            string strNewGroupName = _window.NewGroupName;

                            // The duplicate check covers every group, including the one being
                            // renamed. Submitting the group's current name therefore shows the
                            // message and returns.
                            bool bItemExist = false;
                            foreach (ScrapGroup item in scrapData.colScrapGroup)
                            {
                                if (item.strName == strNewGroupName)
                                {
                                    bItemExist = true;
                                    break;
                                }
                            }

                            if (bItemExist)
                            {
                                CustomMessageBox.Show("같은 이름이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                                return;
                            }

                            if (scrapGroup.strName != strNewGroupName)
                             {
                                // if can not change group name then not accept it.
                                if (setting.ScrapListCloudSyncEnable)
                                {
                                    // With sync on, the local name changes only when the server
                                    // confirms. On failure the old name stays and no message is
                                    // shown.
                                    if (this.SyncToServerGroupModifyName(scrapGroup, strNewGroupName))
                                    {
                                        scrapGroup.strName = strNewGroupName;
                                    }
                                }
                                else // if not login, can not sync so accept changed group name
                                { 
                                    scrapGroup.strName = strNewGroupName;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the dialog flow is only written to the trace output.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Renames the selected group to the given name. With sync on, it finds the group whose
        /// FolderServerSeq matches the selection, renames it only if the server accepts, and
        /// returns without a duplicate check or INI save. Without sync, it rejects names already in
        /// use and then saves the list to the INI file.
        /// </summary>
        public void ScrapGroupModify(string strModifyScrapGroup)
        {
            try
            {
                if (setting.ScrapListCloudSyncEnable)
                {
                    foreach (ScrapGroup item in scrapData.colScrapGroup)
                    {
                        // If nothing is selected, the cast gives null and reading FolderServerSeq
                        // throws. The catch below then only traces the exception.
                        if (((ScrapGroup)(this.lbScrapGroup.SelectedItem)).FolderServerSeq == item.FolderServerSeq)
                        {
                            if (this.SyncToServerGroupModifyName(item, strModifyScrapGroup) == true)
                            {
                                item.strName = strModifyScrapGroup;
                            }
                            break;
                        }
                    }

                    return;
                }

                if ((lbScrapGroup.SelectedItem as string) == strModifyScrapGroup)
                {
                    return;
                }

                bool bItemExist = false;
                ScrapGroup scrapGroup = null;

                // One pass does two things: it checks every group's name for a clash and finds the
                // group object that is selected.
                foreach (ScrapGroup item in scrapData.colScrapGroup)
                {
                    if (item.strName == strModifyScrapGroup)
                    {
                        bItemExist = true;
                    }

                    if (((lbScrapGroup.SelectedItem) as ScrapGroup) == item)
                    {
                        scrapGroup = item;
                    }
                }

                // The method returns without any change if no group matches the selection or if
                // the name is already taken.
                if (scrapGroup == null)
                {
                    return;
                }

                if (bItemExist)
                {
                    return;
                }

                scrapGroup.strName = strModifyScrapGroup;

                RefreshScrapGroupListToINI();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sends the rename to the server with action "upd". It returns true only when the trimmed
        /// response contains a success element holding true, either wrapped in CDATA or plain. A
        /// null response, any other text, or an exception gives false.
        /// </summary>
        private bool SyncToServerGroupModifyName(ScrapGroup _group, string _groupname)
        {
            bool bRet = false;

            string url = "https://api.newsclip.example/sm5/folderManip.listShare";

            // Only the new folder name is escaped with Uri.EscapeDataString. The IDs and the
            // folder sequence are inserted as they are, and each call adds a dummy field from a
            // new Util().MakeGUID() call.
            string data = "smId=" + ui.strID + "&groupId=" + ui.strGroupID +
                "&folderSeq=" + _group.FolderServerSeq +
                "&folderName=" + Uri.EscapeDataString(_groupname) +
                "&action=upd" +
                "&dummy=" + new Util().MakeGUID();

            try
            {
                string strReceive = si.GetHttpData(url, data, 0, false, 0);

                if (strReceive != null)
                {
                    strReceive = strReceive.Trim();

                    // The check is a substring match on the raw text, not an XML parse.
                    if (strReceive.IndexOf("<success><![CDATA[true]]></success>") > -1
                        || strReceive.IndexOf("<success>true</success>") > -1)
                    {
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Deletes the selected group. If it is the only group, the delete is refused. If the group
        /// holds articles, the user must confirm, because those articles are removed with it. An
        /// empty group is deleted without asking.
        /// </summary>
        private void ctmDelScrapGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                if (scrapGroup != null)
                {
                    // 그룹은 1개 이상이어야 한다.
                    if (scrapData.colScrapGroup.Count == 1)
                    {
                        CustomMessageBox.Show("스크랩 그룹은 1개 이상 존재해야 합니다.", true);
                        return;
                    }

                    if (scrapGroup.colScrapArticle.Count > 0)
                    {
                        if (MessageBoxResult.OK != CustomMessageBox.Show("스크랩 그룹 삭제시 삭제한 선택된 스크랩 그룹에 스크랩된 기사도 삭제됩니다.\r\n삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
                        {
                            return;
                        }
                    }

                    RemoveScrapGroup(scrapGroup, true);

                    RefreshScrapGroupListToINI();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected group to the top. If it is already first, Move still calls the
        /// server, then inserts and removes the same item at index 0, which leaves the order as it
        /// was.
        /// </summary>
        private void ctmUpTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                if (scrapGroup != null)
                {
                    Move(scrapGroup, lbScrapGroup.SelectedIndex, 0);

                    RefreshScrapGroupListToINI();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void ctmUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                if (scrapGroup != null)
                {
                    // Moves up one place only when the group is not already first.
                    if (lbScrapGroup.SelectedIndex > 0)
                    {
                        Move(scrapGroup, lbScrapGroup.SelectedIndex, lbScrapGroup.SelectedIndex - 1);

                        RefreshScrapGroupListToINI();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void ctmDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                if (scrapGroup != null)
                {
                    // Moves down one place only when the group is not already last.
                    if (lbScrapGroup.SelectedIndex < lbScrapGroup.Items.Count - 1)
                    {
                        Move(scrapGroup, lbScrapGroup.SelectedIndex, lbScrapGroup.SelectedIndex + 1);

                        RefreshScrapGroupListToINI();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void ctmDownTo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScrapGroup scrapGroup = lbScrapGroup.SelectedItem as ScrapGroup;
                if (scrapGroup != null)
                {
                    if (lbScrapGroup.SelectedIndex < lbScrapGroup.Items.Count - 1)
                    {
                        // Sends the group to the last index, and only when it is not already
                        // there.
                        Move(scrapGroup, lbScrapGroup.SelectedIndex, lbScrapGroup.Items.Count - 1);

                        RefreshScrapGroupListToINI();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Reorders the selected group. The item moved is found by matching the selected item's
        /// FolderServerSeq; the source argument itself is not used to pick it. The list changes
        /// only when SyncToServerGroupMove succeeds.
        /// </summary>
        private void Move(ScrapGroup source, int sourceIndex, int targetIndex)
        {
            // Move Down
            if (sourceIndex < targetIndex)
            {
                foreach (ScrapGroup item in scrapData.colScrapGroup)
                {
                    if (((ScrapGroup)(this.lbScrapGroup.SelectedItem)).FolderServerSeq == item.FolderServerSeq)
                    {
                        // Moving down: inserting after the target, then removing the original
                        // copy. [A,B,C,D] with B going from index 1 to 3 becomes [A,B,C,D,B] after
                        // the insert and [A,C,D,B] after the removal.
                        if (this.SyncToServerGroupMove(item, targetIndex) == true)
                        {
                            scrapData.colScrapGroup.Insert(targetIndex + 1, item);
                            scrapData.colScrapGroup.RemoveAt(sourceIndex);
                        }

                        break;
                    }
                }

                // The selection moves to the target index even when the server refused and the
                // list did not change.
                lbScrapGroup.SelectedIndex = targetIndex;
            }
            // Move Up
            else
            {
                // Moving up, the insert comes before the original copy and shifts it one place
                // right, so the copy is removed at sourceIndex + 1. [A,B,C,D] with D going from 3
                // to 1 becomes [A,D,B,C,D], and removing index 4 gives [A,D,B,C].
                int removeIndex = sourceIndex + 1;
                // Count + 1 > sourceIndex + 1 reduces to sourceIndex < Count.
                if (scrapData.colScrapGroup.Count + 1 > removeIndex)
                {
                    foreach (ScrapGroup item in scrapData.colScrapGroup)
                    {
                        if (((ScrapGroup)(this.lbScrapGroup.SelectedItem)).FolderServerSeq == item.FolderServerSeq)
                        {
                            if (this.SyncToServerGroupMove(item, targetIndex) == true)
                            {
                                scrapData.colScrapGroup.Insert(targetIndex, item);
                                scrapData.colScrapGroup.RemoveAt(removeIndex);
                            }

                            break;
                        }
                    }
                }
            }

            RefreshScrapGroupListToINI();
        }

        /// <summary>
        /// Sends the new position with action "ord". The order sent is one-based, so a target index
        /// of 0 goes out as order=1. Success is detected with the same substring test as the rename
        /// call, and any failure or exception gives false.
        /// </summary>
        private bool SyncToServerGroupMove(ScrapGroup _group, int _targetIndex)
        {
            bool bRet = false;

            string url = "https://api.newsclip.example/sm5/folderManip.listShare";

            string data = "smId=" + ui.strID + "&groupId=" + ui.strGroupID +
                "&folderSeq=" + _group.FolderServerSeq +
                "&order=" + (_targetIndex + 1).ToString() +
                "&action=ord" +
                "&dummy=" + new Util().MakeGUID();

            try
            {
                string strReceive = si.GetHttpData(url, data, 0, false, 0);

                if (strReceive != null)
                {
                    strReceive = strReceive.Trim();

                    if (strReceive.IndexOf("<success><![CDATA[true]]></success>") > -1
                        || strReceive.IndexOf("<success>true</success>") > -1)
                    {
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            return bRet;
        }
        
        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T. Each
        /// child is checked before its own descendants, and the search stops at the first hit.
        /// Returns default(T), which is null here, when none is found.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        #endregion

        #region [LeftControler] 서치옵션/관리자 ***************/
        /// <summary>
        /// Opens the auto-search settings dialog modally. If the dialog asks for a search with
        /// manual dates, that search runs whatever the dialog returned. Otherwise a search with
        /// empty dates runs only when the dialog returned true.
        /// </summary>
        private void LayerSearch_btnAutoSeaechConfig_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0001");
            AutoSearchConfigExWindow _window = new AutoSearchConfigExWindow(this, MediaData);
            _window.Topmost = true;
            _window.Owner = this;

            var result = _window.ShowDialog(); // show modal window
            //자동검색 설정 윈도우에서 변경된 자동검색 키워드에 대한 실시간 검색 후 동기화
            if (_window.bAutoSearchRightNowWithManualDate == true)
            {
                AutoSearchRightNow(_window.strStartDate, _window.strEndDate);
            }
            else if (result == true)
            {
                AutoSearchRightNow("", "");
            }
            // The wait cursor covers UploadSearchInfoFile, which runs on every close of the
            // dialog, including cancel.
            Mouse.OverrideCursor = Cursors.Wait;
            UploadSearchInfoFile();
            Mouse.OverrideCursor = null;
        }

        private void LayerSearch_SearchResultUpdate(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0002");
            AutoSearchRightNow("", "");
        }

        /// <summary>
        /// Ignores the change until both pickers have values. Then it resets the time search, and
        /// if the new start is later than the end, the end is pulled up to it. A start of the 10th
        /// with an end of the 5th gives both the 10th.
        /// </summary>
        private void deStart_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (deStart.EditValue == null || deEnd.EditValue == null)
                return;

            resetTimeSearch();
            //자동검색시 사용된 지난목록의 시작날짜가 종료날짜보다 뒷날짜로 지정되지 않도록 한다.
            if ((DateTime)deStart.EditValue > (DateTime)deEnd.EditValue)
            {
                deEnd.EditValue = (DateTime)deStart.EditValue;
                Log4NetUtil.ActionLogWriteToFile("S-001-B-0007");
            }
        }

        private void deEnd_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (deStart.EditValue == null || deEnd.EditValue == null)
                return;

            // Mirror of the start handler. An end earlier than the start pulls the start back to
            // it, so the two dates never cross.
            resetTimeSearch();
            //자동검색시 사용된 지난목록의 시작날짜가 종료날짜보다 뒷날짜로 지정되지 않도록 한다.
            if ((DateTime)deStart.EditValue > (DateTime)deEnd.EditValue)
            {
                deStart.EditValue = (DateTime)deEnd.EditValue;
                Log4NetUtil.ActionLogWriteToFile("S-001-B-0008");
            }
        }

        /// <summary>
        /// The period buttons set nSearchPeriodMode from 0 to 4. The clicked button is disabled to
        /// mark it as current, and the other four are enabled. Only mode 4 enables the date
        /// pickers; every other mode disables them and collapses the time panel.
        /// </summary>
        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = 0;
            btnToday.IsEnabled = false;
            btn3Day.IsEnabled = true;
            btn7Day.IsEnabled = true;
            btnGapan.IsEnabled = true;
            btnUserPeriod.IsEnabled = true;

            deStart.IsEnabled = false;
            deEnd.IsEnabled = false;
            timeStack.Visibility = Visibility.Collapsed;
            
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0003");
        }
        private void btn3Day_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = 1;
            btnToday.IsEnabled = true;
            btn3Day.IsEnabled = false;
            btn7Day.IsEnabled = true;
            btnGapan.IsEnabled = true;
            btnUserPeriod.IsEnabled = true;

            deStart.IsEnabled = false;
            deEnd.IsEnabled = false;
            timeStack.Visibility = Visibility.Collapsed;

            Log4NetUtil.ActionLogWriteToFile("S-001-B-0004");
        }
        private void btn7Day_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = 2;
            btnToday.IsEnabled = true;
            btn3Day.IsEnabled = true;
            btn7Day.IsEnabled = false;
            btnGapan.IsEnabled = true;
            btnUserPeriod.IsEnabled = true;

            deStart.IsEnabled = false;
            deEnd.IsEnabled = false;
            timeStack.Visibility = Visibility.Collapsed;
            
            Log4NetUtil.ActionLogWriteToFile("S-001-B-0005");
        }
        /// <summary>
        /// Mode 3 works like the other fixed periods but writes no action log.
        /// </summary>
        private void btnGapan_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = 3;
            btnToday.IsEnabled = true;
            btn3Day.IsEnabled = true;
            btn7Day.IsEnabled = true;
            btnGapan.IsEnabled = false;
            btnUserPeriod.IsEnabled = true;

            deStart.IsEnabled = false;
            deEnd.IsEnabled = false;
            timeStack.Visibility = Visibility.Collapsed;
        }

        private void btnUserPeriod_Click(object sender, RoutedEventArgs e)
        {
            nSearchPeriodMode = 4;
            btnToday.IsEnabled = true;
            btn3Day.IsEnabled = true;
            btn7Day.IsEnabled = true;
            btnGapan.IsEnabled = true;
            btnUserPeriod.IsEnabled = false;

            deStart.IsEnabled = true;
            deEnd.IsEnabled = true;

            // In user-defined mode the time panel appears only when setting.EnableTimeSearch is
            // on.
            if (setting.EnableTimeSearch)
            {
                timeStack.Visibility = Visibility.Visible;
            }

            Log4NetUtil.ActionLogWriteToFile("S-001-B-0006");
        }

        /// <summary>
        /// Rebuilds the drop-down from the user's SearchInfoManual INI. Each slot 0 to nLimit-1 is
        /// read under a two-digit key: slot 7 reads Keyword07 and is listed as "[07] text". The
        /// stored value's first character is the AND/OR flag and is dropped from the list. Empty
        /// slots are skipped, so a list index need not equal its slot number.
        /// </summary>
        private void cbSearchKeywords_PopupOpened(object sender, RoutedEventArgs e)
        {
            cbSearchKeywords.Items.Clear();
            INI ini = new INI("SearchInfoManual", ui.strID);

            for (int i = 0; i < nLimit; i++)
            {
                string text = ini.GetString("Search", "Keyword" + (i / 10).ToString() + (i % 10).ToString());

                if (text != "")
                {
                    cbSearchKeywords.Items.Add("[" + (i / 10).ToString() + (i % 10).ToString() + "] " + text.Substring(1));
                }
            }
        }

        private void ChangeSelectedSearchKeyword()
        {
            INI ini = new INI("SearchInfoManual", ui.strID);

            textboxSearchExKeywords.Text = "";
            // The slot at preSelectedIndex (the one the keyword window picked) is read first, then
            // each slot in turn. The first whose text equals what the combo box shows is applied.
            int slot = preSelectedIndex;

            // The -1 pass reads the slot at preSelectedIndex. Each later pass reads slot i.
            // ToString("00") produces the same two-digit keys as the popup's list.
            for (int i = -1; i < nLimit; i++)
            {
                if (i >= 0) slot = i;
                string text = ini.GetString("Search", "Keyword" + slot.ToString("00"));

                if (!string.IsNullOrEmpty(text))
                {
                    // The first character must be a digit, or Int32.Parse throws: 0 means AND, any
                    // other digit means OR. The rest must equal the combo box text, which
                    // SelectedIndexChanged has already stripped of its "[nn] " prefix.
                    int andOr = Int32.Parse(text.Substring(0, 1));
                    text = text.Substring(1);
                    if (text == cbSearchKeywords.Text)
                    {
                        if (andOr == 0)
                        {
                            radioSearchOptionAND.IsChecked = true;
                        }
                        else
                        {
                            radioSearchOptionOR.IsChecked = true;
                        }

                        //RM (제외검색) 설정 매뉴얼 선택시 반영
                        string textRM = ini.GetString("Search", "RmKeyword" + slot.ToString("00"));
                        // An exclusion value whose first character is 0 or 1 sets that radio
                        // button and drops the flag. Any other first character leaves the radios
                        // as they are and shows the whole value. An empty value selects AND, and
                        // the exclusion text box stays empty as cleared above.
                        if (textRM != "")
                        {
                            if (textRM.Substring(0, 1) == "0")
                            {
                                radioSearchOptionAND_RM.IsChecked = true;
                                textRM = textRM.Substring(1);
                            }
                            else if(textRM.Substring(0, 1) == "1")
                            {
                                radioSearchOptionOR_RM.IsChecked = true;
                                textRM = textRM.Substring(1);
                            }
                            textboxSearchExKeywords.Text = textRM;
                        }
                        else
                        {
                            radioSearchOptionAND_RM.IsChecked = true;
                        }

                        //검색필드
                        {

                            string searchfield = ini.GetString("Search", "SearchField" + slot.ToString("00"));
                            // An empty field setting defaults to title and contents checked and
                            // reporter unchecked. Otherwise each box follows whether the digit is
                            // present: 1 for title, 2 for contents, 4 for reporter. A stored "12"
                            // checks title and contents.
                            if (searchfield == "")
                            {
                                cbSearchFieldTitleCheck.IsChecked = true;
                                cbSearchFieldContentsCheck.IsChecked = true;
                                cbSearchFieldReporterCheck.IsChecked = false;

                            }
                            else
                            {
                                searchfield = searchfield.Trim();
                                if (searchfield.IndexOf("1") > -1)
                                {
                                    cbSearchFieldTitleCheck.IsChecked = true;
                                }
                                else
                                {
                                    cbSearchFieldTitleCheck.IsChecked = false;
                                }

                                if (searchfield.IndexOf("2") > -1)
                                {
                                    cbSearchFieldContentsCheck.IsChecked = true;
                                }
                                else
                                {
                                    cbSearchFieldContentsCheck.IsChecked = false;
                                }

                                if (searchfield.IndexOf("4") > -1)
                                {
                                    cbSearchFieldReporterCheck.IsChecked = true;
                                }
                                else
                                {
                                    cbSearchFieldReporterCheck.IsChecked = false;
                                }
                            }
                        }

                        // The first slot whose text matches is applied, and the scan stops. If no
                        // slot matches, only the exclusion text has changed.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the saved options of whatever keyword is showing when the list closes.
        /// </summary>
        private void cbSearchKeywords_PopupClosed(object sender, DevExpress.Xpf.Editors.ClosePopupEventArgs e)
        {
            ChangeSelectedSearchKeyword();
        }

        private void cbSearchKeywords_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Stores the list position for ChangeSelectedSearchKeyword's first lookup. If that
            // position is not a slot number, the full scan still finds the slot by its text.
            preSelectedIndex = cbSearchKeywords.SelectedIndex;
            string selText = cbSearchKeywords.Text;
            // Strips the "[nn] " prefix added when the list was built, so "[07] economy" becomes
            // "economy" and can be matched against the INI text.
            if (selText != null && selText.Length >= 5 && selText[0] == '[' && selText.Substring(3, 2) == "] ")
            {
                cbSearchKeywords.Text = selText.Substring(5);
            }
            //마우스로 키워드 셀렉션 변경시에는 바로 검색을 하지 않고 enter 키를 입력하여야 검색이 시작된다. 사유는 사용자 정의 키워드의 경우 변경된 필터 정보가 있기 때문에 일괄 적용 차원...
        }

        private void LayerSearch_cbSearchKeywords_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void cbSearchKeywords_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            
        }

        //텍스트 박스 포커스 이벤트 후 텍스트 전체 선택
        private void cbSearchKeywords_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbSearchKeywords.Text != null)
                {
                    // The select-all is queued at ContextIdle so it runs after the pending focus
                    // and input work, which could otherwise clear the selection. Any exception is
                    // swallowed.
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                           new Action(() => cbSearchKeywords.SelectAll()));
                }
            }
            catch (Exception)
            {

            }
        }

        private void cbSearchKeywords_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0005");
        }

        //엔터키 검색
        private void LayerSearch_tbSearchKeywords_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a search with the current N-gram setting. The key is marked handled so
            // it goes no further.
            if (e.Key == Key.Return)
            {
                SearchStart(setting.bSearchNGramUseEnable);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the manual keyword editor. A chosen keyword comes back in Tag as a KeyValuePair of
        /// slot and text, and the unboxing needs exactly that type. Setting preSelectedIndex first
        /// makes the slot lookup try that slot before scanning the others.
        /// </summary>
        private void LayerSearch_OpenManualEditWindow_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-B-0004");
            ManualKeywordEditWindow _window = new ManualKeywordEditWindow(this);
            _window.Owner = this;
            _window.ShowDialog();

            if (_window.Tag != null)
            {
                KeyValuePair<int, string> keyValue = (KeyValuePair<int, string>)_window.Tag;

                preSelectedIndex = keyValue.Key;
                cbSearchKeywords.Text = keyValue.Value;
                ChangeSelectedSearchKeyword();
            }
        }

        /// <summary>
        /// Like the other option click and focus handlers below, this only writes an action log
        /// code. It does not read the control's state.
        /// </summary>
        private void cbSearchFieldTitleCheck_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0001");
        }

        private void cbSearchFieldContentsCheck_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0002");
        }

        private void cbSearchFieldReporterCheck_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0003");
        }

        private void cbCheckFieldExceptTitleAd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void cbCheckFieldExceptPageAd_Click(object sender, RoutedEventArgs e)
        {
        }


        private void LayerSearch_radioSearchOptionAND_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0006");
        }

        private void radioSearchOptionOR_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0007");
        }

        private void textboxSearchExKeywords_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0008");
        }

        private void LayerSearch_radioSearchOptionAND_RM_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0009");
        }

        private void radioSearchOptionOR_RM_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-004-M-0010");
        }

        /// <summary>
        /// The exclusion AND/OR choice is enabled only while there is exclusion text to apply it
        /// to.
        /// </summary>
        private void textboxSearchExKeywords_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(textboxSearchExKeywords.Text))
            {
                SearchOptionRadioGroupRM.IsEnabled = false;
            }
            else
            {
                SearchOptionRadioGroupRM.IsEnabled = true;
            }
        }

        private void comboSearchKeywords_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Unlike the text box handler, this leaves Handled false, so Enter keeps routing
                // after the search starts.
                SearchStart(setting.bSearchNGramUseEnable);//시리얼 검색 기능
                e.Handled = false;
            }
        }

        private void cbSearchNGramUseEnable_Click(object sender, RoutedEventArgs e)
        {
            // Both Enter handlers read this setting when they call SearchStart.
            setting.bSearchNGramUseEnable = (bool)cbSearchNGramUseEnable.IsChecked;
            Log4NetUtil.ActionLogWriteToFile("S-001-M-0022");
        }

        private void btnSearchNGramUseEnableHelp_Click(object sender, RoutedEventArgs e)
        {
            // The help image is positioned only on the first click, at the help button's right
            // edge in window coordinates. A button at (40, 100) that is 20 wide gives a margin of
            // (60, 100).
            if(!IsInitSmartsearchImagePosition)
            {
                var point = btnSearchNGramUseEnableHelp.TranslatePoint(new System.Windows.Point(0.0, 0.0), this);
                im_smartsearch.Margin = new Thickness(btnSearchNGramUseEnableHelp.ActualWidth + point.X, point.Y, 0.0, 0.0);
                IsInitSmartsearchImagePosition = true;
            }

            // Each click toggles between two states: image shown with the "_on" button variant, or
            // image hidden with the plain button.
            if (im_smartsearch.Visibility == Visibility.Collapsed)
            {
                btnSearchNGramUseEnableHelp.Visibility = Visibility.Collapsed;
                btnSearchNGramUseEnableHelp_on.Visibility = Visibility.Visible;
                im_smartsearch.Visibility = Visibility.Visible;
            }
            else
            {
                btnSearchNGramUseEnableHelp.Visibility = Visibility.Visible;
                btnSearchNGramUseEnableHelp_on.Visibility = Visibility.Collapsed;
                im_smartsearch.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
