/*
 * Handles the scrap list's selection toolbar and its surrounding UI: it gathers the checked
 * articles, reorders them among scrap groups, hands them to the temp box, the page layout or an
 * Excel export, and clears the whole list through a server request. Most actions start from the
 * ScrapListSelected getter, which builds a fresh collection on every read, and the move handlers
 * keep a copy of it before they remove anything so the articles can be put back afterwards. Each
 * move ends by raising change notifications on every group. The rest of the file toggles the
 * thumbnail row, detaches the grid into a separate dragged window, syncs a group's header
 * checkbox, adjusts drag-and-drop cursors, scrolls the tree by wheel, sorts by a stored media
 * order and switches between icon and text button panels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Web;

namespace TelriTix
{
    /// <summary>
    /// ScrapListTreeViewGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapListTreeViewGrid : Grid, INotifyPropertyChanged
    {
        #region "스크랩 기사 순서 변경"
        /// <summary>
        /// Removes the selected articles from the scrap list after confirmation and repairs the
        /// parent and child links between articles before they go, so no remaining article points
        /// at a removed one.
        /// </summary>
        private void btnScrapListSelectedDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ScrapListSelected falls back to the current tree item in tree mode, so this
                // message only appears when nothing is checked and nothing is focused, or when
                // nothing is checked in list mode.
                if (ScrapListSelected.Count == 0)
                {
                    CustomMessageBox.Show("선택된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK);
                    return;
                }

                if (CustomMessageBox.Show("선택된 기사를 스크랩에서 제거하시겠습니까?" + "\r\n" + "현재 편집중인 기사는 그대로 유지됩니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return;

                Log4NetUtil.ActionLogWriteToFile("E-040-B-0025");

                foreach (Article article in ScrapListSelected)
                {
                    // The article is a child: it is taken out of its parent's child list, and an
                    // emptied list is set to null so the parent goes back to having no children at
                    // all.
                    if (article.TopArticle != null)
                    {
                        article.TopArticle.SubArticle.Remove(article);
                        if (article.TopArticle.SubArticle.Count == 0)
                        {
                            article.TopArticle.SubArticle = null;
                        }
                    }
                    else if(article.SubArticle != null)
                    {
                        // The article is a parent: its first child is promoted. For example, P
                        // with children S1 and S2 becomes S1 with child S2, S2's TopArticle now
                        // points at S1, and P keeps no children.
                        Article subArticle = article.SubArticle[0];
                        article.SubArticle.Remove(subArticle);

                        // The promoted article takes over the same list object the old parent
                        // held, which by now lacks the promoted article itself.
                        subArticle.SubArticle = article.SubArticle;
                        subArticle.TopArticle = null;
                        article.SubArticle = null;

                        if (subArticle.SubArticle.Count > 0)
                        {
                            foreach (Article sa in subArticle.SubArticle)
                            {
                                sa.TopArticle = subArticle;
                            }
                        }
                        else
                        {
                            subArticle.SubArticle = null;
                        }

                        // TyeScrapArticleSort is called with the promoted article once its links
                        // have been rebuilt.
                        window.ScrapListTreeViewGrid.TyeScrapArticleSort(subArticle);
                    }
                }

                // With cloud sync on, removal goes through the window's sync call with a plain
                // List copy of the selection. Otherwise only the local selection and scrap flags
                // are cleared here.
                if (window.setting.ScrapListCloudSyncEnable)
                {
                    List<Article> listDelArticle = new List<Article>();
                    // ScrapListSelected is read again here and builds a new collection. It still
                    // finds the same articles because their bIsScrapListSelected flags have not
                    // been cleared yet.
                    foreach (Article article in ScrapListSelected)
                    {
                        listDelArticle.Add(article);
                    }

                    window.DelArticlesToScrapGroupSync(listDelArticle);
                }
                else
                {
                    foreach (Article article in ScrapListSelected)
                    {
                        article.bIsScrapListSelected = false;
                        article.bIsScrapped = false;
                    }
                }    
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected articles to the very top of the first group that has any articles,
        /// keeping their display order. Example: group A B C D with C and D selected becomes C D A
        /// B.
        /// </summary>
        private void btnScrapListSelectedTop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ScrapListSelected.Count == 0)
                    return;

                // Also stops when the window's scrapData.colScrapArticle collection is empty.
                if (window.scrapData.colScrapArticle.Count == 0)
                    return;

                // This is a snapshot: the getter rebuilds its result from the groups on each read,
                // so after the removal below a fresh read would no longer find the removed
                // articles. The reinsertion therefore has to use this copy.
                ObservableCollection<Article> ScrapListSelectedNew = ScrapListSelected;

                Article firstArticle = null;
                int ScrapGroupCount = window.scrapData.colScrapGroup.Count;
                // With one group its first article is taken directly. With several, the first
                // non-empty group supplies the anchor. If every group is empty, firstArticle stays
                // null and the next line throws into the catch.
                if (ScrapGroupCount == 1)
                {
                    firstArticle = window.scrapData.colScrapGroup[0].colScrapArticle[0];
                }
                else if (ScrapGroupCount > 1)
                {
                    for (int i = 0; i < ScrapGroupCount; i++)
                    {
                        if (window.scrapData.colScrapGroup[i].colScrapArticle.Count > 0)
                        {
                            firstArticle = window.scrapData.colScrapGroup[i].colScrapArticle[0];
                            break;
                        }
                    }
                }

                // Read before the removal, because the anchor itself may be one of the selected
                // articles and its group must still be known.
                ScrapGroup sgTop = firstArticle.Parent_ScrapGroup;

                int insertIndex = 0;
                foreach (Article article in ScrapListSelected)
                {
                    ScrapGroup sg = article.Parent_ScrapGroup;
                    // Each article is removed from whichever group currently owns it, so a
                    // selection spread over several groups is gathered into one.
                    sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                }

                foreach (Article article in ScrapListSelectedNew)
                {
                    // Inserting at 0, 1, 2 and so on keeps the selected articles in the same
                    // relative order at the head of the group.
                    sgTop.colScrapArticle.Insert(insertIndex, article);
                    article.Parent_ScrapGroup = sgTop;
                    insertIndex++;
                }

                // Every group is notified, not only the ones that changed, so bound article lists
                // and count labels refresh in both the source and target groups.
                foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                {
                    sg.OnPropertyChanged("colScrapArticle");
                    sg.OnPropertyChanged("strArticleCount");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected block up by one position next to an anchor article chosen from the
        /// first selected article's position. The block can cross into an earlier group.
        /// </summary>
        private void btnScrapListSelectedUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ScrapListSelected.Count == 0)
                    return;

                ObservableCollection<Article> ScrapListSelectedNew = ScrapListSelected;

                int ScrapGroupCount = window.scrapData.colScrapGroup.Count;
                // The first entry in selection order is the earliest in display order, because the
                // getter walks groups and articles from the top.
                ScrapGroup sgTop = ScrapListSelectedNew[0].Parent_ScrapGroup;
                int i = sgTop.colScrapArticle.IndexOf(ScrapListSelectedNew[0]);

                ScrapGroup topSg = null;
                Article topArticle = null;
                // The moveCase value records where the anchor came from. A value of 1 means the first
                // selected article is already at the top and stays where it is while the others
                // follow it. Values 2 and 4 mean the block goes in front of the preceding article
                // in the same group, and 3 means it follows on from the last article of an earlier
                // group.
                int moveCase = -1;
                int CurScrapGroupIndex = window.scrapData.colScrapGroup.IndexOf(sgTop);
                if (CurScrapGroupIndex == 0)
                {
                    if (i == 0)
                    {
                        topArticle = ScrapListSelectedNew[0];
                        moveCase = 1;
                    }
                    else
                    {
                        // The article just above the first selected one cannot itself be selected,
                        // since the selection is ordered. It becomes the anchor that the block is
                        // placed in front of.
                        topArticle = sgTop.colScrapArticle[i - 1];
                        moveCase = 2;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        moveCase = 3;
                        // Walks upward through earlier groups and stops at the first one that has
                        // articles. Its last article becomes the anchor.
                        for (int k2 = CurScrapGroupIndex - 1; k2 >= 0; k2--)
                        {
                            if (window.scrapData.colScrapGroup[k2].colScrapArticle.Count > 0)
                            {
                                topArticle = window.scrapData.colScrapGroup[k2].colScrapArticle.Last<Article>();
                                break;
                            }
                            else
                            {
                                // An empty group above means there is nothing to move past yet, so
                                // the first selected article anchors itself. A later non-empty
                                // group overwrites this with its last article and leaves moveCase at
                                // 1, while the next branch only replaces topArticle.
                                topArticle = ScrapListSelectedNew[0];
                                moveCase = 1;
                            }
                        }
                    }
                    else
                    {
                        topArticle = sgTop.colScrapArticle[i - 1];
                        moveCase = 4;
                    }
                }

                // The target group is the anchor's group, which can differ from the group the
                // selected articles came from.
                topSg = topArticle.Parent_ScrapGroup;

                foreach (Article article in ScrapListSelected)
                {
                    ScrapGroup sg = article.Parent_ScrapGroup;
                    if (moveCase == 1)
                    {
                        // When the anchor is itself selected it stays in place, and only the other
                        // selected articles are lifted out.
                        if (article != topArticle)
                        {
                            sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                        }
                    }
                    else
                    {
                        sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                    }
                }

                // The anchor's index is read after the removals, because removing articles above
                // it shifts it.
                int IndexScrapList = topSg.colScrapArticle.IndexOf(topArticle);
                foreach (Article article in ScrapListSelectedNew)
                {
                    if (moveCase == 1)
                    {
                        if (article != topArticle)
                        {
                            // Mode 1 inserts after the anchor and moves forward each time.
                            // Example: A B C D with A and C selected: C is removed giving A B D,
                            // the anchor A is at 0, and C goes to 1, giving A C B D.
                            topSg.colScrapArticle.Insert(IndexScrapList + 1, article);
                            article.Parent_ScrapGroup = topSg;
                            IndexScrapList++;
                        }
                    }
                    else
                    {
                        // The other modes insert at the anchor's own index, so the block lands in
                        // front of it. Example: A B C D with C selected: the anchor B is at 1
                        // after the removal, C is inserted at 1, giving A C B D. Across groups,
                        // with groups A B and C D and C selected, the result is A C B and D.
                        topSg.colScrapArticle.Insert(IndexScrapList, article);
                        article.Parent_ScrapGroup = topSg;
                        IndexScrapList++;
                    }
                }

                foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                {
                    sg.OnPropertyChanged("colScrapArticle");
                    sg.OnPropertyChanged("strArticleCount");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected block down by one position, anchored on the article after the last
        /// selected one. The block can cross into a later group.
        /// </summary>
        private void btnScrapListSelectedDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ScrapListSelected.Count == 0)
                    return;

                ObservableCollection<Article> ScrapListSelectedNew = ScrapListSelected;

                // The last selected article decides the move, mirroring how the Up handler uses
                // the first.
                ScrapGroup sgBottom = ScrapListSelectedNew.Last<Article>().Parent_ScrapGroup;
                int i = sgBottom.colScrapArticle.IndexOf(ScrapListSelectedNew.Last<Article>());

                // The moveCase values mirror the Up handler. A value of 1 means the last selected
                // article is already at the very bottom. Values 2 and 4 mean the block goes after
                // the following article in the same group, and 3 means it goes to the head of the
                // next non-empty group.
                int moveCase = -1;
                int CurScrapGroupIndex = window.scrapData.colScrapGroup.IndexOf(sgBottom);
                int ScrapGroupCount = window.scrapData.colScrapGroup.Count;
                Article bottomArticle = null;
                ScrapGroup bottomSg = null;
                if (ScrapGroupCount == 1)
                {
                    // Last<Article>() on the group throws if the group is empty. In that case the
                    // catch swallows the error and nothing moves.
                    if (sgBottom.colScrapArticle.Last<Article>() == ScrapListSelectedNew.Last<Article>())
                    {
                        bottomArticle = ScrapListSelectedNew.Last<Article>();
                        moveCase = 1;
                    }
                    else
                    {
                        bottomArticle = sgBottom.colScrapArticle[i + 1];
                        moveCase = 2;
                    }
                }
                else
                {
                    if (sgBottom.colScrapArticle.Last<Article>() == ScrapListSelectedNew.Last<Article>())
                    {
                        // The last selected article ends the last group, so there is nowhere lower
                        // to go and it anchors itself.
                        if ((window.scrapData.colScrapGroup.Count - 1) == window.scrapData.colScrapGroup.IndexOf(sgBottom)) //스크랩그룹의 마지막이면
                        {
                            bottomArticle = ScrapListSelectedNew.Last<Article>();
                            moveCase = 1;
                        }
                        else
                        {
                            // Searches the later groups for the first non-empty one. Empty groups
                            // met on the way set mode 1 with a self anchor, which a non-empty
                            // group then replaces with mode 3. If every later group is empty, mode
                            // 1 remains.
                            for (int k2 = CurScrapGroupIndex + 1; k2 < ScrapGroupCount; k2++)
                            {
                                if (window.scrapData.colScrapGroup[k2].colScrapArticle.Count > 0)
                                {
                                    bottomArticle = window.scrapData.colScrapGroup[k2].colScrapArticle[0];
                                    moveCase = 3;
                                    break;
                                }
                                else
                                {
                                    bottomArticle = ScrapListSelectedNew.Last<Article>();
                                    moveCase = 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        bottomArticle = sgBottom.colScrapArticle[i + 1];
                        moveCase = 4;
                    }
                }

                // The target group comes from the anchor, so in mode 3 the block moves into the
                // next group.
                bottomSg = bottomArticle.Parent_ScrapGroup;

                foreach (Article article in ScrapListSelected)
                {
                    ScrapGroup sg = article.Parent_ScrapGroup;
                    if(moveCase == 1)
                    {
                        if (article != bottomArticle)
                        {
                            sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                        }
                    }
                    else
                    {
                        sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                    }
                }

                // In every mode except 1 the block is inserted right after the anchor, in its
                // original order. For example, with A B C D and B selected, the anchor is C at
                // index 1 after the removal, so insertIndex is 2 and the result is A C B D.
                int insertIndex = bottomSg.colScrapArticle.IndexOf(bottomArticle) + 1;
                foreach (Article article in ScrapListSelectedNew)
                {
                    if (moveCase == 1)
                    {
                        if (article != bottomArticle)
                        {
                            // In mode 1 each article goes directly in front of the anchor's
                            // current index, and the anchor shifts down each time. Example: A B C
                            // D with B and D selected: B is removed giving A C D, D is at 2, B is
                            // inserted there, giving A C B D.
                            insertIndex = bottomSg.colScrapArticle.IndexOf(bottomArticle);
                            bottomSg.colScrapArticle.Insert(insertIndex, article);
                            article.Parent_ScrapGroup = bottomSg;
                        }
                    }
                    else
                    {
                        bottomSg.colScrapArticle.Insert(insertIndex, article);
                        article.Parent_ScrapGroup = bottomSg;
                        insertIndex++;
                    }
                }

                foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                {
                    sg.OnPropertyChanged("colScrapArticle");
                    sg.OnPropertyChanged("strArticleCount");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Appends the selected articles, in display order, to the end of the last group that has
        /// any articles. Example: A B C with A selected becomes B C A.
        /// </summary>
        private void btnScrapListSelectedBottom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ScrapListSelected.Count == 0)
                    return;

                ObservableCollection<Article> ScrapListSelectedNew = ScrapListSelected;

                int ScrapGroupCount = window.scrapData.colScrapGroup.Count;
                ScrapGroup bottomScrapGroup = null;
                // Searches from the last group backwards. Empty trailing groups are skipped, and
                // the handler does nothing when every group is empty.
                for (int i = ScrapGroupCount - 1; i >= 0; i--)
                {
                    if (window.scrapData.colScrapGroup[i].colScrapArticle.Count > 0)
                    {
                        bottomScrapGroup = window.scrapData.colScrapGroup[i];
                        break;
                    }
                }
                if (bottomScrapGroup == null)
                    return;

                foreach (Article article in ScrapListSelected)
                {
                    ScrapGroup sg = article.Parent_ScrapGroup;
                    sg.colScrapArticle.RemoveAt(sg.colScrapArticle.IndexOf(article));
                }

                // Uses the snapshot, because the removed articles are no longer in any group for
                // the getter to find.
                foreach (Article article in ScrapListSelectedNew)
                {
                    bottomScrapGroup.colScrapArticle.Add(article);
                    article.Parent_ScrapGroup = bottomScrapGroup;
                }

                foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                {
                    sg.OnPropertyChanged("colScrapArticle");
                    sg.OnPropertyChanged("strArticleCount");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds a new collection on every read, so callers that change groups must copy it first.
        /// Tree mode scans every group in order and, when nothing is checked, falls back to
        /// TreeCurArticle if one is set. List mode scans only CurScrapGroup and has no fallback.
        /// </summary>
        public ObservableCollection<Article> ScrapListSelected
        {
            get
            {
                ObservableCollection<Article> colArticle = new ObservableCollection<Article>();
                if (IsListViewMode == false)
                {
                    foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                    {
                        foreach (Article article in sg.colScrapArticle)
                        {
                            if (article.bIsScrapListSelected)
                            {
                                colArticle.Add(article);
                            }
                        }
                    }

                    if (colArticle.Count == 0)
                    {
                        if (TreeCurArticle != null) colArticle.Add(TreeCurArticle);
                    }
                }
                else
                {
                    foreach (Article article in CurScrapGroup.colScrapArticle)
                    {
                        if (article.bIsScrapListSelected)
                        {
                            colArticle.Add(article);
                        }
                    }
                }

                return colArticle;
            }
        }

        /// <summary>
        /// Clears the checked flag over the same scope the getter reads, whole tree or current
        /// group only. AllSelectButtonPushed is reset after the try, so it is cleared even if the
        /// loop throws.
        /// </summary>
        private void DeSelect_ScrapListSelected()
        {
            try
            {
                if (IsListViewMode == false)
                {
                    foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                    {
                        foreach (Article article in sg.colScrapArticle)
                        {
                            article.bIsScrapListSelected = false;
                        }
                    }
                }
                else
                {
                    foreach (Article article in CurScrapGroup.colScrapArticle)
                    {
                        article.bIsScrapListSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            window.AllSelectButtonPushed = false;
        }
        /// <summary>
        /// Sends the current selection to the temp box grid and then unchecks everything.
        /// </summary>
        private void btnScrapListSelectedTempBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0026");

                window.gridScrapTempBox.AddArticlesToScrapTempBox(ScrapListSelected, false);

                DeSelect_ScrapListSelected();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Lays out the selected articles through ScrapPageUtil in N-articles-to-one-page mode,
        /// then unchecks them.
        /// </summary>
        private void btnScrapList_NArticleToOnePage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0027");

                // With related-article placement on, each selected article is followed by its
                // children. Example: P (children S1 and S2) and Q give P S1 S2 Q.
                if(window.setting.RelatedArticlePlacementEnable)
                {
                    List<Article> listScrapArticle = new List<Article>();

                    foreach (Article article in this.ScrapListSelected)
                    {
                        listScrapArticle.Add(article);

                        if (article.SubArticle != null)
                        {
                            listScrapArticle.AddRange(article.SubArticle);
                        }
                    }

                    ScrapPageUtil.AddFennevelArticle(listScrapArticle, AddArticleMode.NArticleToOnePage, false);
                }
                else
                {
                    ScrapPageUtil.AddFennevelArticle(ScrapListSelected, AddArticleMode.NArticleToOnePage, false);
                }

                DeSelect_ScrapListSelected();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same as the N-to-one handler, but passes OneArticleToOnePage, so each article gets its
        /// own page.
        /// </summary>
        private void btnScrapList_OneArticleToOnePage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0028");

                if (window.setting.RelatedArticlePlacementEnable)
                {
                    List<Article> listScrapArticle = new List<Article>();

                    foreach (Article article in this.ScrapListSelected)
                    {
                        listScrapArticle.Add(article);

                        if (article.SubArticle != null)
                        {
                            listScrapArticle.AddRange(article.SubArticle);
                        }
                    }

                    ScrapPageUtil.AddFennevelArticle(listScrapArticle, AddArticleMode.OneArticleToOnePage, false);
                }
                else
                {
                    ScrapPageUtil.AddFennevelArticle(ScrapListSelected, AddArticleMode.OneArticleToOnePage, false);
                }

                DeSelect_ScrapListSelected();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Exports the selected articles to an Excel or CSV file chosen in a save dialog. Nothing
        /// happens when the selection is empty.
        /// </summary>
        private void btnScrapList_SaveToExcelFile_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-B-0029");

            INI ini = new INI("Setting", window.ui.strID);
            // Read before the try so the catch block can still decide whether to show the failure
            // message.
            int nExcelSaveType = window.setting.nExcelSaveType;

            try
            {
                List<Article> listSelectedArticle = new List<Article>();
                foreach (Article article in ScrapListSelected)
                {
                    listSelectedArticle.Add(article);
                }

                // The dialog opens in the last saved folder when that folder still exists, and
                // otherwise on the desktop.
                string lastPath = TelriTix.Properties.Settings.Default.LastFileSavePath;
                if (lastPath == "")
                {
                    lastPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
                else if (Directory.Exists(lastPath) == false)
                {
                    lastPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                if (listSelectedArticle.Count > 0)
                {
                    scrapGroupToExcel = true;

                    DateTime timeNow = DateTime.Now;
                    WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ExcelSaveOptionControl> fileDlg = new WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ExcelSaveOptionControl>(false);

                    fileDlg.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv";
                    // The default file name uses today's date in yyyy-MM-dd format, for example a
                    // prefix followed by 2024-03-05 style text.
                    fileDlg.FileName = "스크랩기사_" + timeNow.ToString("yyyy-MM-dd");
                    fileDlg.DefaultExt = ".xlsx";
                    fileDlg.Title = "다른 이름으로 파일 저장";
                    fileDlg.CheckPathExists = true;

                    fileDlg.FileDlgStartLocation = WpfCustomFileDialog.AddonWindowLocation.Bottom;
                    fileDlg.FileDlgDefaultViewMode = WpfCustomFileDialog.NativeMethods.FolderViewMode.Tiles;
                    fileDlg.FileDlgOkCaption = "저장";

                    fileDlg.InitialDirectory = lastPath;
                    fileDlg.FixedSize = false;

                    // The dialog is owned by the main window. Only an explicit true result starts
                    // the export, and false or null do nothing.
                    bool? result = fileDlg.ShowDialog(window);
                    if (result == true)
                    {
                        ExcelExportUtil ee = new ExcelExportUtil(window);
                        // The export is handed off with the chosen path and the window's flags for
                        // URL-in-title and statistics.
                        ee.ArticleListToExcelFileOnBackground(listSelectedArticle, fileDlg.FileName, window.setting.bOnlieArticleSaveExcelUrlInTitle, window.setting.bExcelIncludeStatistic, null, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                // The window is reactivated, and a failure message is shown only when
                // nExcelSaveType equals 2. Other values fail silently with just a trace line.
                window.Activate();
                if (nExcelSaveType.Equals(2))
                {
                    CustomMessageBox.Show("선택기사 엑셀 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }


        /// <summary>
        /// Asks for Yes or No confirmation before clearing every article from the scrap list on the
        /// server.
        /// </summary>
        private void btnScrapList_Reset_Click(object sender, RoutedEventArgs e)
        {
            string msg = "스크랩 목록의 모든 기사를 초기화 하시겠습니까?" + "\r\n" + "(삭제된 기사는 복구할 수 없습니다.)";
            if (MessageBoxResult.Yes == CustomMessageBox.Show(msg, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0036");

                // Reset to false before starting, so only a confirmed success in the worker can
                // turn it true.
                bResetResult = false;
                ResetScrapListThread();
            }
        }

        /// <summary>
        /// Creates the worker and wires its handlers only once. Repeated calls reuse it, so the
        /// handlers never get attached twice.
        /// </summary>
        public void ResetScrapListThread()
        {
            if (syncResetWorker == null)
            {
                syncResetWorker = new BackgroundWorker();
                syncResetWorker.WorkerReportsProgress = true;
                syncResetWorker.DoWork += SyncResetWorker_DoWork;
                syncResetWorker.RunWorkerCompleted += SyncResetWorker_RunWorkerCompleted;
            }

            // A reset requested while one is still running is ignored without any message.
            if (!(syncResetWorker.IsBusy))
            {
                this.busyScrapListGrid.IsBusy = true;
                this.ScrapGroupWait = true;
                syncResetWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs after the worker finishes and restores the cursor and busy state. The list is
        /// refreshed only on success, and the user is told otherwise.
        /// </summary>
        private void SyncResetWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ScrapGroupWait = false;
            Mouse.OverrideCursor = null;
            this.busyScrapListGrid.IsBusy = false;

            if (bResetResult)
            {
                RefreshListViewThread();
            }
            else
            {
                CustomMessageBox.Show("스크랩 목록 초기화 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs off the UI thread, so cursor and busy-indicator changes are marshalled back through
        /// the Dispatcher.
        /// </summary>
        private void SyncResetWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                }));

                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.busyScrapListGrid.IsBusy = true;
                }));

                string url = "https://api.listshare.example/sm5/articleDelAll.listShare";

                // MakeGUID supplies a new value for each call, so the parameter string differs on
                // every request.
                string dummy = new Util().MakeGUID();
                string param = "smId=" + mainWnd.ui.strID + "&groupId=" + mainWnd.ui.strGroupID + "&dummy=" + dummy;

                string result = mainWnd.si.GetHttpData(url, param);

                result = result.Trim();
                // Success is recognised by the success element holding true, either wrapped in
                // CDATA or plain. Any other reply, or an exception, leaves bResetResult false.
                if ((result.IndexOf("<success><![CDATA[true]]></success>") > -1) || (result.IndexOf("<success>true</success>") > -1))
                {
                    bResetResult = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The setter also resizes the grid's fifth row, which holds the thumbnails, to 0 or 200
        /// pixels and flips the toggle button's arrow and tooltip. Setting the property is
        /// therefore enough to show or hide the panel.
        /// </summary>
        public bool bIsShowScrapArticleThm
        {
            get
            {
                return _bIsShowScrapArticleThm;
            }

            set
            {
                _bIsShowScrapArticleThm = value;
                OnPropertyChanged("bIsShowScrapArticleThm");

                if (this.scraplistGrid.RowDefinitions[4] != null)
                {
                    if (bIsShowScrapArticleThm == false)
                    {
                        this.scraplistGrid.RowDefinitions[4].Height = new GridLength(0);
                        btnShowHideThm.Content = "▲";
                        btnShowHideThm.ToolTip = "썸네일 보기";
                    }
                    else
                    {
                        this.scraplistGrid.RowDefinitions[4].Height = new GridLength(200);
                        btnShowHideThm.Content = "▼";
                        btnShowHideThm.ToolTip = "썸네일 닫기";
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the thumbnail panel and logs a different action code for closing than for
        /// opening.
        /// </summary>
        private void btnShowHideThm_Click(object sender, RoutedEventArgs e)
        {
            if (bIsShowScrapArticleThm == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0035");

                bIsShowScrapArticleThm = false;
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-B-0030");

                bIsShowScrapArticleThm = true;
            }
        }

        /// <summary>
        /// Marking the request handled stops the tree from scrolling on its own whenever an item
        /// asks to be brought into view, for example on selection.
        /// </summary>
        private void treeScrapArticleList_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Selects the article row under a right-click so that its context menu acts on that
        /// article. Items whose DataContext is not an Article, such as group headers, are left
        /// alone.
        /// </summary>
        private void treeScrapArticleList_Article_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender is TreeViewItem)
                {
                    if ((sender as TreeViewItem).DataContext is Article)
                    {
                        (sender as TreeViewItem).IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #region "스크랩 목록 확장"
        /// <summary>
        /// The detached window that hosts this grid. It is created lazily on the first double-click
        /// or drag of the top bar.
        /// </summary>
        public GridWindow gridWindow { get; set; }

        /// <summary>
        /// Arms a drag and records the press point in screen coordinates. A double-click instead
        /// opens the detached window if needed, toggles it between maximised and normal, and
        /// disarms the drag.
        /// </summary>
        private void TopGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.bReadyDrag_TopGrid = true;
                point_TopGrid = Mouse.GetPosition(TopGrid);
                point_TopGrid = TopGrid.PointToScreen(point_TopGrid);

                if (e.ClickCount > 1)
                {
                    if (this.gridWindow == null)
                    {
                        this.gridWindow = GridWindow.OpenOnGridWindow(this, "ScrapListGridSize", true, window);
                    }
                    this.gridWindow.OnMaximizeOrNormalOfGridWindow();
                    this.bReadyDrag_TopGrid = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ends any drag state. Mouse capture is released only when the manual move mode was
        /// active.
        /// </summary>
        private void TopGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.bReadyDrag_TopGrid = false;
                if (this.bDragMove == true)
                    this.TopGrid.ReleaseMouseCapture();

                this.bDragMove = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The first move after a press detaches the grid if it is not already detached, shows the
        /// dock button and hands the move to Window.DragMove. The return skips the manual-offset
        /// branch for that event.
        /// </summary>
        private void TopGrid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.bReadyDrag_TopGrid == true)
                {
                    if (this.gridWindow == null)
                    {
                        this.gridWindow = GridWindow.OpenOnGridWindow(this, "ScrapListGridSize", true, window);
                        this.buttonDocking.Visibility = Visibility.Visible;
                        this.buttonUnDocking.Visibility = Visibility.Collapsed;
                    }

                    this.bReadyDrag_TopGrid = false;
                    this.gridWindow.OnWindowStateNormal(true);

                    // DragMove throws when the left button is no longer down. The empty catch
                    // absorbs that along with the null case named in the existing comment.
                    try { this.gridWindow.DragMove(); } catch { } // 그리드윈도우가 Null 인 경우가 종종 발생하여 추가

                    return;
                }

                if (this.bDragMove == true)
                {
                    Point mouse = Mouse.GetPosition(TopGrid);
                    mouse = TopGrid.PointToScreen(mouse);

                    // Manual mode moves the window by the screen delta since the last event.
                    // Example: last point (100,100) and current point (110,95) shift the window 10
                    // right and 5 up.
                    mouse.X -= this.point_TopGrid.X;
                    mouse.Y -= this.point_TopGrid.Y;

                    this.gridWindow.Left += mouse.X;
                    this.gridWindow.Top += mouse.Y;

                    // The reference point is re-read after each shift so deltas do not pile up
                    // between events.
                    this.point_TopGrid = Mouse.GetPosition(TopGrid);
                    this.point_TopGrid = TopGrid.PointToScreen(this.point_TopGrid);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Sets a group's header checkbox from its articles' checked flags. The group is found by
        /// name, and the first match wins.
        /// </summary>
        public void GroupSelectCheck(string groupName)
        {
            try
            {
                int childrenCount = 0;
                int selectedCount = 0;
                ScrapGroup group = null;
                foreach (ScrapGroup sg in window.scrapData.colScrapGroup)
                {
                    if (sg.strName == groupName)
                    {
                        group = sg;
                        break;
                    }
                }

                if (group == null)
                    return;

                if (DragDropTreeViewManager == null)
                    return;

                CheckBox headerCheckBox = TelriTix.FennevelTools.FindVisualChild<CheckBox>(this.DragDropTreeViewManager.GetTreeViewItem(group), 0);

                // The DataContext check makes sure the checkbox found really belongs to this group
                // before it is changed.
                if (headerCheckBox == null || headerCheckBox.DataContext != group)
                    return;

                // Only top-level articles, those without a TopArticle, are counted, so children do
                // not affect the header state.
                foreach (Article article in group.colScrapArticle)
                {
                    if (article.TopArticle == null)
                    {
                        if (article.bIsScrapListSelected == true)
                        {
                            selectedCount++;
                        }
                        childrenCount++;
                    }
                }

                // The header is checked only when every top-level article is selected. Partial
                // selection also shows unchecked. Example: 2 of 3 selected gives false, and a
                // group with no top-level articles gives false.
                if (selectedCount == 0)
                {
                    headerCheckBox.IsChecked = false;
                }
                else if (selectedCount == childrenCount)
                {
                    headerCheckBox.IsChecked = true;
                }
                else
                {
                    headerCheckBox.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// While moving articles out of the tree toward a visible multi-editor, default cursors are
        /// turned off so the cursor set elsewhere, such as the hand set in PreviewDragEnter, stays
        /// in place.
        /// </summary>
        private void treeScrapArticleList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            try
            {
                if (e.Effects == DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor == true && this.treeScrapArticleList.IsMouseOver == false)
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
                Trace.WriteLine(ex.Message);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A drag that the tree's own drag manager did not start turns the tree's AllowDrop off.
        /// Internal drags are forced to Move with a hand cursor while the multi-editor is shown.
        /// </summary>
        private void treeScrapArticleList_PreviewDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (this.DragDropTreeViewManager.isDragInProgress == false)
                {
                    this.treeScrapArticleList.AllowDrop = false;
                }
                else
                {
                    if (e.Effects != DragDropEffects.Move && ScrapPageUtil.IsVisibleMultiEditor == true)
                    {
                        e.Effects = System.Windows.DragDropEffects.Move;
                        Mouse.OverrideCursor = Cursors.Hand;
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
        /// Scrolls the tree's inner ScrollViewer by the wheel delta and marks the event handled so
        /// the default wheel scrolling does not also run.
        /// </summary>
        private void treeScrapArticleList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer sv = FennevelTools.FindVisualChild<ScrollViewer>(this.treeScrapArticleList, 0);

                // A negative delta scrolls down, clamped to ScrollableHeight. Example: offset 50,
                // scrollable 100 and delta -120 give 170, so the offset is set to 100.
                if (e.Delta < 0)
                {
                    if (sv.VerticalOffset < sv.ScrollableHeight)
                    {
                        if (sv.VerticalOffset - e.Delta > sv.ScrollableHeight)
                            sv.ScrollToVerticalOffset(sv.ScrollableHeight);
                        else
                            sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
                    }
                }
                else
                {
                    // Scrolling up subtracts the positive delta, and only when the view is not
                    // already at the top.
                    if(sv.VerticalOffset > 0)
                        sv.ScrollToVerticalOffset(sv.VerticalOffset - e.Delta);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Reorders every group's articles by the user's saved media order. It does nothing when
        /// the feature is off or no order is stored.
        /// </summary>
        private void buttonSortByUserMediaOrder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (window.setting.bUserMediaOrderEnable == false)
                    return;

                INI ini = new INI("Setting", window.ui.strID);
                string mediaOrder = ini.GetString("Media", "Order");

                if (mediaOrder != "")
                {
                    // Empty entries are dropped, so stray or doubled separators do not produce
                    // blank codes.
                    string[] mediaOrderCodes = mediaOrder.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    ObservableCollection<String> mediaList = new ObservableCollection<string>();
                    foreach (string code in mediaOrderCodes)
                    {
                        mediaList.Add(code);
                    }

                    foreach (ScrapGroup scrapGroup in window.scrapData.colScrapGroup)
                    {
                        // Example: with the order K then M and a group holding x (M), y (no match)
                        // and z (K), the new order is z, x, y.
                        ObservableCollection<Article> colArticleSort = new ObservableCollection<Article>();

                        // The order file holds media codes separated by "|". For each group,
                        // articles that match are pulled in the order of that file, and normal or
                        // cropped paper articles are matched through their media code. Articles
                        // that match none keep their previous relative order and are appended at
                        // the end.
                        foreach (string mediaCode in mediaList)
                        {
                            foreach (Article article in scrapGroup.colScrapArticle)
                            {
                                if (article.nArticleMode == ArticleMode.PaperArticle || article.nArticleMode == ArticleMode.CropPaperArticle)
                                {
                                    if (window.MediaData.GetMediaCodeByMediaName(article.strMediaData) == mediaCode)
                                    {
                                        colArticleSort.Add(article);
                                    }
                                }
                                else
                                {
                                    // For non-paper articles the code is turned into a media name,
                                    // and codes missing from the dictionary match nothing.
                                    if (window.MediaData.dicCodeMediaName.ContainsKey(mediaCode) == true)
                                    {
                                        string mediaName = window.MediaData.dicCodeMediaName[mediaCode];
                                        if (article.strMediaData == mediaName)
                                        {
                                            colArticleSort.Add(article);
                                        }
                                    }
                                }
                            }
                        }

                        // Unmatched articles are appended in their existing order, so no article
                        // is dropped from the group.
                        foreach (Article article in scrapGroup.colScrapArticle)
                        {
                            if (colArticleSort.IndexOf(article) == -1)
                            {
                                colArticleSort.Add(article);
                            }
                        }

                        // The old collection is emptied before the new one replaces it, so
                        // anything still holding the old reference sees an empty list.
                        scrapGroup.colScrapArticle.Clear();
                        scrapGroup.colScrapArticle = colArticleSort;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Switches to text buttons and saves the choice. Only the icon panel is hidden here, and
        /// IconButtonPanel_IsVisibleChanged updates the text panel and the menu items.
        /// </summary>
        private void menuTextButtonVew_Click(object sender, RoutedEventArgs e)
        {
            this.IconButtonPanel.Visibility = Visibility.Collapsed;
            window.setting.bScrapListIconButtonEnable = false;
        }

        /// <summary>
        /// Switches to icon buttons and saves the choice, relying on the same visibility-change
        /// handler to update the rest.
        /// </summary>
        private void menuIconButtonVew_Click(object sender, RoutedEventArgs e)
        {
            this.IconButtonPanel.Visibility = Visibility.Visible;
            window.setting.bScrapListIconButtonEnable = true;
        }

        /// <summary>
        /// Keeps the two button panels mutually exclusive and enables only the menu item for the
        /// mode that is not currently shown.
        /// </summary>
        private void IconButtonPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IconButtonPanel.Visibility == Visibility.Visible)
            {
                this.TextButtonPanel.Visibility = Visibility.Collapsed;
                this.menuTextButtonVew.IsEnabled = true;
                this.menuIconButtonVew.IsEnabled = false;
            }
            else
            {
                this.TextButtonPanel.Visibility = Visibility.Visible;
                this.menuTextButtonVew.IsEnabled = false;
                this.menuIconButtonVew.IsEnabled = true;
            }
        }

    }
}
