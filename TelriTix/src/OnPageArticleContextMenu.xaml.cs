/*
 * Runs the right-click menu for articles placed on a scrap page. It finds the app's MainWindow
 * once, at construction, and every later handler reads that window's lvOnPageArticleListView
 * selection, settings and scrap data through it. When the DataContext changes, the menu picks a
 * layout based on whether the parent article is a subtitle, and it sets toggle headers from the
 * clicked item. When the menu opens, it reworks enabled states and headers for multi-row
 * selections. Several click handlers decide what to do by reading back header text set earlier, so
 * those strings must stay identical across methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// OnPageArticleContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class OnPageArticleContextMenu : ContextMenu
    {
        /// <summary>
        /// The first MainWindow found in Application.Current.Windows. It stays null if none is
        /// open, and every handler dereferences it.
        /// </summary>
        MainWindow window;
        public FennevelArticle fennevelArticle;
        public OnPageArticleContextMenu()
        {
            InitializeComponent();
            // Takes the first matching window only, then stops searching.
            foreach (Window w in Application.Current.Windows)
            {
                if (w is MainWindow)
                {
                    window = w as MainWindow;
                    break;
                }
            }
            // The layout is recomputed on every DataContext change rather than once, so re-binding
            // the menu to another item updates it.
            this.DataContextChanged += OnPageArticleContextMenu_DataContextChanged;

        }

        /// <summary>
        /// Chooses between two layouts. Subtitle items lose the view, table, edit, scrap and
        /// premium entries and all four separators, and the delete entry is relabelled for a
        /// subtitle. Other items get the full set, and the premium entry is shown or hidden by the
        /// premium ID check.
        /// </summary>
        private void OnPageArticleContextMenu_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ParentArticle is dereferenced without a null check, so the DataContext must be a
            // FennevelArticle that has a parent article.
            if ((DataContext as FennevelArticle).ParentArticle.nArticleMode == ArticleMode.SubTitle)
            {
                Separator0.Visibility = Visibility.Collapsed;
                Separator1.Visibility = Visibility.Collapsed;
                Separator2.Visibility = Visibility.Collapsed;
                Separator3.Visibility = Visibility.Collapsed;
                ViewArticle.Visibility = Visibility.Collapsed;
                HideOnTable.Visibility = Visibility.Collapsed;
                HighlightOnTable.Visibility = Visibility.Collapsed;
                AddSubtitle.Visibility = Visibility.Visible;
                EditFennevelArticleData.Visibility = Visibility.Collapsed;
                FennevelArticleDelete.Header = "소제목 삭제";
                AddToScrapList.Visibility = Visibility.Collapsed;
                HideOnPremium.Visibility = Visibility.Collapsed;
            }
            else
            {
                Separator0.Visibility = Visibility.Visible;
                Separator1.Visibility = Visibility.Visible;
                Separator2.Visibility = Visibility.Visible;
                Separator3.Visibility = Visibility.Visible;
                ViewArticle.Visibility = Visibility.Visible;
                HideOnTable.Visibility = Visibility.Visible;
                HighlightOnTable.Visibility = Visibility.Visible;
                AddSubtitle.Visibility = Visibility.Visible;
                EditFennevelArticleData.Visibility = Visibility.Visible;
                FennevelArticleDelete.Header = "기사 삭제";
                AddToScrapList.Visibility = Visibility.Visible;

                // With one selected row, each toggle header names the action that flips the
                // clicked item's current flag. HideOnTable_Click and HighlightOnTable_Click later
                // read these headers back to choose the new value.
                if(window.lvOnPageArticleListView.SelectedItems.Count == 1)
                {
                    if((DataContext as FennevelArticle).IsHideInTable)
                        HideOnTable.Header = "목차에서 표시하기";
                    else
                        HideOnTable.Header = "목차에서 숨기기";
                    if((DataContext as FennevelArticle).IsHighlightInTable)
                        HighlightOnTable.Header = "목차에서 강조 취소하기";
                    else
                        HighlightOnTable.Header = "목차에서 강조하기";
                }

                // The premium-viewer entry appears only when the UI holds a non-empty premium ID.
                if (window.ui.strPremiumID != "")
                {
                    HideOnPremium.Visibility = Visibility.Visible;
                }
                else
                {
                    HideOnPremium.Visibility = Visibility.Collapsed;
                }

                if (window.lvOnPageArticleListView.SelectedItems.Count == 1)
                {
                    if ((DataContext as FennevelArticle).IsHideInPremiumViewer)
                        HideOnPremium.Header = "뷰어등록시 기사 감추기 취소";
                    else
                        HideOnPremium.Header = "뷰어등록시 기사 감추기";
                }
                else
                {
                    // With several rows, the header offers to undo hiding only if every selected
                    // item is already hidden. For example, rows with flags true, true, false break
                    // out at the third row, so bIsAllHide is false and the header offers to hide.
                    bool bIsAllHide = true;
                    foreach(FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                    {
                        if(!da.IsHideInPremiumViewer)
                        {
                            bIsAllHide = false;
                            break;
                        }
                    }
                    if (bIsAllHide)
                        HideOnPremium.Header = "뷰어등록시 기사 감추기 취소";
                    else
                        HideOnPremium.Header = "뷰어등록시 기사 감추기";
                }
            }
        }

        /// <summary>
        /// Subtitle entries have no article to open, so the click returns early. Otherwise it opens
        /// the parent article in the window's article view, passing the window's current mode and
        /// the clicked item.
        /// </summary>
        private void ViewArticle_Click(object sender, RoutedEventArgs e)
        {
            if (((sender as MenuItem).DataContext as FennevelArticle).ParentArticle.nArticleMode == ArticleMode.SubTitle)
                return;

            Log4NetUtil.ActionLogWriteToFile("E-035-C-0001");

            window.articleViewGrid.OpenArticle(((sender as MenuItem).DataContext as FennevelArticle).ParentArticle, window.nMode, (sender as MenuItem).DataContext as FennevelArticle, false);
        }

        private void ViewFennevelArticle_Click(object sender, RoutedEventArgs e)
        {
            if (((sender as MenuItem).DataContext as FennevelArticle).ParentArticle.nArticleMode == ArticleMode.SubTitle)
                return;

            // Makes the clicked item's scrap page the one ScrapPageUtil treats as being edited.
            ScrapPageUtil.CurrentEditPage = ((sender as MenuItem).DataContext as FennevelArticle).ParentScrapPage;
        }

        private void FennevelArticleDelete_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-035-C-0003");
            // A single row is unlinked from its subs first, then removed through its parent
            // article.
            if(window.lvOnPageArticleListView.SelectedItems.Count == 1)
            {
                FennevelArticle da = (sender as MenuItem).DataContext as FennevelArticle;
                da.LinkingSubs(null, false, window.scrapData.colOnScrapPageArticleWOSubtitle, null);
                da.ParentArticle.RemoveFennevelAritcleAndPage(da, true, true);        
            }
            else
            {
                // For several rows, every selected item, subtitles included, is unlinked first.
                // The selection is copied into a list so the deletion works from a snapshot rather
                // than the live SelectedItems.
                List<FennevelArticle> TempFennevelArticleList = new List<FennevelArticle>();
                foreach(FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    TempFennevelArticleList.Add(da);
                    da.LinkingSubs(null, false, window.scrapData.colOnScrapPageArticleWOSubtitle, null);
                }

                // Subtitle rows are dropped only after unlinking, so they are unlinked but never
                // passed to the bulk delete.
                TempFennevelArticleList = TempFennevelArticleList.Where(x => x.bIsSubtitle == false).ToList();

                ScrapPageUtil.OnPageFennevelArticleList_Delete(TempFennevelArticleList);
            }
        }

        private void AddSubtitle_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-035-C-0006");
            window.AddSubtitle();
        }

        private void HideOnTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool bIsHideInTable = false;

                // The new flag comes from the header text: only the exact hide header sets hiding,
                // and any other header, including the show text, clears it. The string must match
                // the one written in DataContextChanged and ContextMenu_Opened.
                if ((sender as MenuItem).Header as string == "목차에서 숨기기")
                    bIsHideInTable = true;

                Log4NetUtil.ActionLogWriteToFile("E-035-C-0002");

                // Copies SelectedItems into a list first, so the flags are set while walking a
                // snapshot rather than the live selection.
                List<FennevelArticle> TempFennevelArticleList = new List<FennevelArticle>();
                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    TempFennevelArticleList.Add(da);
                }

                foreach (FennevelArticle da in TempFennevelArticleList)
                {
                    da.IsHideInTable = bIsHideInTable;
                }

                TempFennevelArticleList.Clear();

            }
            catch (Exception ex)
            {
                // Failures are only written to the trace output, and the user sees nothing.
                Trace.WriteLine(ex.Message);
            }
        }

        private void HighlightOnTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool bIsHighlight = true;

                // The reverse of HideOnTable: highlighting is the default, and only the exact
                // cancel-highlight header turns it off.
                if ((sender as MenuItem).Header as string == "목차에서 강조 취소하기")
                    bIsHighlight = false;

                List<FennevelArticle> TempFennevelArticleList = new List<FennevelArticle>();
                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    TempFennevelArticleList.Add(da);
                }

                foreach (FennevelArticle da in TempFennevelArticleList)
                {
                    da.IsHighlightInTable = bIsHighlight;
                }

                TempFennevelArticleList.Clear();

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void EditFennevelArticleData_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-035-C-0005");
            ((sender as MenuItem).DataContext as FennevelArticle).EditFennevelArticleData();
        }

        private void HideOnPremium_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-035-C-0007");
            // With one row, the clicked item's flag is simply inverted, and the header is ignored.
            // With several rows, the header chosen in DataContextChanged decides one value for all
            // of them, so a mixed selection becomes entirely hidden.
            if(window.lvOnPageArticleListView.SelectedItems.Count == 1)
            {
                if (DataContext is FennevelArticle)
                {
                    FennevelArticle dtemp = DataContext as FennevelArticle;
                    if (dtemp.IsHideInPremiumViewer == true)
                        dtemp.IsHideInPremiumViewer = false;
                    else
                        dtemp.IsHideInPremiumViewer = true;
                }
            }
            else
            {
                bool bIsHide = true;
                if ((string)(HideOnPremium.Header) == "뷰어등록시 기사 감추기 취소")
                    bIsHide = false;

                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    da.IsHideInPremiumViewer = bIsHide;
                }
            }

        }

        /// <summary>
        /// Runs when the menu is shown and adjusts entries to the selection size. With several
        /// rows, it disables view, edit and add-subtitle, resets headers to their default actions,
        /// and switches a header to its undo form only when every row already has that flag. With
        /// no rows selected, neither branch runs and enabled states stay as they were.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Relabels the add entry for combined title and subtitle insertion when the extended
            // subtitle mode setting is on.
            if(window.setting.bEnableExSubTitleMode == true)
            {
                AddSubtitle.Header = "대제목/소제목 추가";
            }
            if (window.lvOnPageArticleListView.SelectedItems.Count > 1)
            {
                // These defaults override the headers DataContextChanged set from the single
                // clicked item.
                FennevelArticleDelete.Header = "기사 삭제";
                HideOnTable.Header = "목차에서 숨기기";
                HighlightOnTable.Header = "목차에서 강조하기";
                ViewArticle.IsEnabled = false;
                FennevelArticleDelete.IsEnabled = true;
                EditFennevelArticleData.IsEnabled = false;
                AddSubtitle.IsEnabled = false;

                bool bIsSubTitle = false;
                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    if (da.bIsSubtitle == true)
                    {
                        bIsSubTitle = true;
                        break;
                    }
                }

                bool bIsAllHideOnTable = true;
                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    if (!da.IsHideInTable)
                    {
                        bIsAllHideOnTable = false;
                        break;
                    }
                }

                bool bIsAllHighlight = true;
                foreach (FennevelArticle da in window.lvOnPageArticleListView.SelectedItems)
                {
                    if (!da.IsHighlightInTable)
                    {
                        bIsAllHighlight = false;
                        break;
                    }
                }


                // A single subtitle anywhere in the selection disables the premium, hide and
                // highlight entries for the whole selection.
                if (bIsSubTitle == true)
                {
                    HideOnPremium.IsEnabled = false;
                    HideOnTable.IsEnabled = false;
                    HighlightOnTable.IsEnabled = false;
                }
                else
                {
                    HideOnPremium.IsEnabled = true;
                    HideOnTable.IsEnabled = true;
                    HighlightOnTable.IsEnabled = true;
                    if (bIsAllHideOnTable == true)
                        HideOnTable.Header = "목차에서 표시하기";

                    if (bIsAllHighlight == true)
                        HighlightOnTable.Header = "목차에서 강조 취소하기";
                }
            }
            else if (window.lvOnPageArticleListView.SelectedItems.Count == 1)
            {
                // With exactly one row, this re-enables every entry that a previous multi-row
                // opening could have disabled.
                ViewArticle.IsEnabled = true;
                HideOnTable.IsEnabled = true;
                HighlightOnTable.IsEnabled = true;
                FennevelArticleDelete.IsEnabled = true;
                EditFennevelArticleData.IsEnabled = true;
                AddSubtitle.IsEnabled = true;
                HideOnPremium.IsEnabled = true;

                // Copy text is hidden by default and shown only for a single paper article when
                // the setting allows it. An exception while checking, such as a missing parent, is
                // traced and leaves the entry hidden.
                CopyArticleText.Visibility = Visibility.Collapsed;
                try
                {
                    if (window.setting.EnablePaperArticleCopyText && (window.lvOnPageArticleListView.SelectedItems[0] as FennevelArticle).ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                        CopyArticleText.Visibility = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            // Scrapping is enabled when at least one selected row has a parent in one of the five
            // listed modes that is not yet scrapped. The loop stops at the first such row, and
            // AddToScrapList_Click applies the same test to each row.
            bool bIsAbleToScrap = false;
            foreach (FennevelArticle fennevelArticle in window.lvOnPageArticleListView.SelectedItems)
            {
                if (fennevelArticle.ParentArticle != null)
                {
                    if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.OnlineArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                    {
                        if (!fennevelArticle.ParentArticle.bIsScrapped)
                        {
                            bIsAbleToScrap = true;
                            break;
                        }
                    }
                }
            }
            if (bIsAbleToScrap)
                AddToScrapList.IsEnabled = true;

        }

        private void AddToScrapList_Click(object sender, RoutedEventArgs e)
        {
            // Collects the parent articles that pass the same mode and not-yet-scrapped test used
            // in ContextMenu_Opened.
            List<Article> TempArticleList = new List<Article>();
            Log4NetUtil.ActionLogWriteToFile("E-035-C-0004");

            foreach (FennevelArticle fennevelArticle in window.lvOnPageArticleListView.SelectedItems)
            {
                if (fennevelArticle.ParentArticle != null)
                {
                    if (fennevelArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.OnlineArticle ||
                        fennevelArticle.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                    {
                        if (!fennevelArticle.ParentArticle.bIsScrapped)
                        {
                            TempArticleList.Add(fennevelArticle.ParentArticle);
                        }
                    }
                }
            }


            // IsScrapSyncProcessing is set only around the bIsScrapped updates, and it is cleared
            // before the cloud sync call.
            window.scrapData.IsScrapSyncProcessing = true;
            foreach (Article item in TempArticleList)
            {
                item.bIsScrapped = true;
            }
            window.scrapData.IsScrapSyncProcessing = false;

            // The same list is sent for cloud sync only when that setting is on.
            if(window.setting.ScrapListCloudSyncEnable)
                window.AddArticlesToScrapGroupSync(TempArticleList);

        }

        private void CopyArticleText_Click(object sender, RoutedEventArgs e)
        {
            // Builds the clipboard text in this order: the title and a blank line, then the
            // subtitle and a blank line if the subtitle is non-empty, then the parent's contents.
            FennevelArticle da = (sender as MenuItem).DataContext as FennevelArticle;

            if (da == null)
                return;

            System.Text.StringBuilder sbArticleText = new System.Text.StringBuilder();

            sbArticleText.AppendLine(da.title);
            sbArticleText.AppendLine("");

            if (da.subtitle != "")
            {
                sbArticleText.AppendLine(da.subtitle);
                sbArticleText.AppendLine("");
            }

            // Empty contents are first fetched synchronously from the server. If that returns
            // false, an error box is shown and the clipboard is left untouched.
            if (da.ParentArticle.strContents == "")
            {
                if (!da.ParentArticle.GetPaperArticlesDataFromServerNoThread_V2(0))
                {
                    CustomMessageBox.Show("기사 제목 및 내용 복사 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                    return;
                }
            }

            sbArticleText.AppendLine(da.ParentArticle.strContents);

            Clipboard.SetText(sbArticleText.ToString());

            sbArticleText.Clear();

            // Success is confirmed in a box that closes by itself, with 2000 passed as its
            // timeout.
            AutoClosingMessageBox.Show("기사 제목 및 내용이 복사되었습니다.", Default.MESSAGEBOX_HEADER + " - 알림", 2000);


        }
    }
}
