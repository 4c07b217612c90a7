/*
 * Drives the right-click menu for articles in the scrap list. The constructor finds the main
 * window and binds four menu items' visibility to its nMode. ContextMenu_Opened then shows, hides
 * or enables items each time the menu opens, based on the clicked article, the window's settings
 * and the checked articles. Most click handlers build their target list from GetCheckedArticleList
 * and fall back to the clicked article when nothing is checked. They then pass that list to the
 * main window, its child grids or ScrapPageUtil. Articles can be grouped through
 * TopArticle/SubArticle links, and the delete, untie and main-change handlers rewrite those links
 * on both sides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Interop;
using System.Management;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Security.Authentication;
using static TelriTix.MainWindow;

namespace TelriTix
{
    /// <summary>
    /// ScrapArticleContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ScrapArticleContextMenu : ContextMenu
    {
        /// <summary>
        /// Set once in the constructor to the first MainWindow among the application's open
        /// windows. Every handler dereferences it, so it stays null if no MainWindow is open when
        /// the menu is constructed.
        /// </summary>
        MainWindow window;

        public ScrapArticleContextMenu()
        {
            // Must run before the bindings below, because it creates the named menu items they
            // attach to.
            InitializeComponent();

            // Stops at the first MainWindow found; any further MainWindow instances are ignored.
            foreach (var win in Application.Current.Windows)
            {
                if (win is MainWindow)
                {
                    this.window = win as MainWindow;
                    break;
                }
            }


            // The source is set explicitly to the main window rather than left to the menu's
            // DataContext (the clicked article), so the path nMode resolves on the window. This
            // item uses NoParameterToVisibilityConverter, while the three items below use
            // ParameterToVisibilityConverter; all four pass ScrapEditMode as the parameter.
            var binding = new Binding("nMode");
            binding.Source = window;
            binding.Converter = new NoParameterToVisibilityConverter();
            binding.ConverterParameter = ViewMode.ScrapEditMode;
            this.btnScrapList_GotoScrapEdit.SetBinding(MenuItem.VisibilityProperty, binding);

            // A new Binding instance is created for each item, and each SetBinding gets its own
            // object.
            binding = new Binding("nMode");
            binding.Source = window;
            binding.Converter = new ParameterToVisibilityConverter();
            binding.ConverterParameter = ViewMode.ScrapEditMode;
            this.btnScrapList_MoveToTempScrapArticleBox.SetBinding(MenuItem.VisibilityProperty, binding);

            binding = new Binding("nMode");
            binding.Source = window;
            binding.Converter = new ParameterToVisibilityConverter();
            binding.ConverterParameter = ViewMode.ScrapEditMode;
            this.btnScrapList_NArticleToOnePage.SetBinding(MenuItem.VisibilityProperty, binding);

            binding = new Binding("nMode");
            binding.Source = window;
            binding.Converter = new ParameterToVisibilityConverter();
            binding.ConverterParameter = ViewMode.ScrapEditMode;
            this.btnScrapList_OneArticleToOnePage.SetBinding(MenuItem.VisibilityProperty, binding);
        }

        private void btnScrapList_GotoScrapEdit_Click(object sender, RoutedEventArgs e)
        {
            // Switches the main window into scrap master mode with ScrapEditMode, passing false as
            // the second argument.
            window.OpenScrapMasterMode(ViewMode.ScrapEditMode, false);
        }

        private void btnScrapList_MoveToTempScrapArticleBox_Click(object sender, RoutedEventArgs e)
        {
            // The article is read from the MenuItem's DataContext; it is only used when no article
            // is checked.
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            // Checked articles take priority over the clicked one. With three checked rows, all
            // three are moved, even if the row that was right-clicked is not among them.
            var articles = GetCheckedArticleList();
            // The action log is written before the fallback, so it is recorded whether or not
            // anything is checked.
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0011");

            if (articles.Count == 0)
            {
                articles.Add(clickedArticle);
            }

            // Hands the whole list to the scrap temp box in one call, with both flags false.
            window.gridScrapTempBox.AddArticlesToScrapTempBox(articles, false, false);
        }

        private void btnScrapList_NArticleToOnePage_Click(object sender, RoutedEventArgs e)
        {
            // Same target selection as the temp-box move: checked articles first, otherwise only
            // the clicked article.
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            var articles = GetCheckedArticleList();
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0012");

            if (articles.Count == 0)
            {
                articles.Add(clickedArticle);
            }
            
            //연관기사의 조판처리
            if (window.setting.RelatedArticlePlacementEnable)
            {
                // Each article is followed directly by its SubArticle entries, so grouped articles
                // are placed together. Example: A with subs [B, C] and an ungrouped D gives [A, B,
                // C, D]. Without the setting, only [A, D] would be passed.
                var articlesWithSubArticles = new List<Article>();
                foreach (var article in articles)
                {
                    articlesWithSubArticles.Add(article);
                    if(article.SubArticle != null)
                    {
                        articlesWithSubArticles.AddRange(article.SubArticle);
                    }
                }
                // NArticleToOnePage is the mode that separates this handler from the
                // one-article-per-page handler below.
                ScrapPageUtil.AddFennevelArticle(articlesWithSubArticles, AddArticleMode.NArticleToOnePage, false);
            }
            else
            {
                // With related-article placement off, only the selected articles themselves are
                // passed; sub-articles are left out.
                ScrapPageUtil.AddFennevelArticle(articles, AddArticleMode.NArticleToOnePage, false);
            }
        }

        private void btnScrapList_OneArticleToOnePage_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the N-articles handler; only the AddArticleMode passed to ScrapPageUtil
            // differs.
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            var articles = GetCheckedArticleList();
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0013");

            if (articles.Count == 0)
            {
                articles.Add(clickedArticle);
            }
            
            //연관기사의 조판처리
            if (window.setting.RelatedArticlePlacementEnable)
            {
                // Expands each group in place, the same way as in the N-articles handler. Example:
                // [A(B, C), D] becomes [A, B, C, D].
                var articlesWithSubArticles = new List<Article>();
                foreach (var article in articles)
                {
                    articlesWithSubArticles.Add(article);
                    if (article.SubArticle != null)
                    {
                        articlesWithSubArticles.AddRange(article.SubArticle);
                    }
                }
                ScrapPageUtil.AddFennevelArticle(articlesWithSubArticles, AddArticleMode.OneArticleToOnePage, false);
            }
            else
            {
                ScrapPageUtil.AddFennevelArticle(articles, AddArticleMode.OneArticleToOnePage, false);
            }
        }

        private void btnScrapList_Delete_Click(object sender, RoutedEventArgs e)
        {
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            // Declared as a List so the single clicked article can be added when nothing is
            // checked.
            List<Article> articles = GetCheckedArticleList();

            if (articles.Count == 0)
            {
                articles.Add(clickedArticle);
            }

            // The count in the prompt is the size of the final target list. Nothing changes and no
            // action is logged unless the user answers Yes.
            if (CustomMessageBox.Show("선택(체크)한 " + articles.Count + "개의 기사를 스크랩목록에서 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
            {
                Log4NetUtil.ActionLogWriteToFile("E-040-C-0014");

                // Both branches relink the groups identically. With cloud sync, the list then goes
                // to DelArticlesToScrapGroupSync. Without it, each promoted top article is
                // re-sorted and the article's own bIsScrapped flag is cleared instead.
                if (window.setting.ScrapListCloudSyncEnable)
                {
                    foreach (var article in articles)
                    {
                        //묶침기사 삭제시
                        if (article.TopArticle != null)
                        {
                            // A sub-article is detached from its top's list. When that list
                            // becomes empty it is set to null, because the rest of this menu
                            // treats a non-null SubArticle as meaning the article is grouped.
                            article.TopArticle.SubArticle.Remove(article);
                            if (article.TopArticle.SubArticle.Count == 0)
                            {
                                article.TopArticle.SubArticle = null;
                            }
                        }
                        //대표기사 삭제시
                        else if (article.SubArticle != null)
                        {
                            // The first sub-article is promoted and inherits the rest of the list.
                            // Example: deleting A with subs [B, C, D] makes B the top with [C, D],
                            // points C and D at B, and nulls A's list. If A had only [B], B's
                            // inherited list is empty and gets nulled below.
                            Article newTopArticle = article.SubArticle[0];
                            article.SubArticle.Remove(newTopArticle);
                            newTopArticle.SubArticle = article.SubArticle;
                            newTopArticle.TopArticle = null;
                            article.SubArticle = null;

                            // Promoted subs are repointed only when some remain; an empty
                            // inherited list is replaced by null so B does not look grouped.
                            if (newTopArticle.SubArticle.Count != 0)
                            {
                                foreach (var item in newTopArticle.SubArticle)
                                {
                                    item.TopArticle = newTopArticle;
                                }
                            }
                            else
                            {
                                newTopArticle.SubArticle = null;
                            }
                        }
                        // The check is cleared for every deleted article, grouped or not.
                        article.bIsScrapListSelected = false;
                    }
                    // In sync mode the list goes to the main window in one call after all links
                    // are rewritten; bIsScrapped is left untouched here.
                    window.DelArticlesToScrapGroupSync(articles);
                }
                else
                {
                    // Without cloud sync, no window method removes the articles. Deletion here
                    // consists of the relinking below plus clearing bIsScrapped on each article.
                    foreach (var article in articles)
                    {
                        //묶침기사 삭제시
                        if (article.TopArticle != null)
                        {
                            article.TopArticle.SubArticle.Remove(article);
                            if (article.TopArticle.SubArticle.Count == 0)
                            {
                                article.TopArticle.SubArticle = null;
                            }
                        }
                        //대표기사 삭제시
                        else if (article.SubArticle != null)
                        {
                            // The promotion works the same as in the sync branch: the first sub
                            // becomes top and takes over the remaining subs.
                            Article newTopArticle = article.SubArticle[0];
                            article.SubArticle.Remove(newTopArticle);
                            newTopArticle.SubArticle = article.SubArticle;
                            newTopArticle.TopArticle = null;
                            article.SubArticle = null;

                            if (newTopArticle.SubArticle.Count != 0)
                            {
                                foreach (var item in newTopArticle.SubArticle)
                                {
                                    item.TopArticle = newTopArticle;
                                }
                            }
                            else
                            {
                                newTopArticle.SubArticle = null;
                            }

                            //대표기업 정렬정보 변경 - 2019.10.11.
                            //대표기사를 잡고있는 tyeArticle 의 스크랩 정보를 맨아래로 이동
                            window.ScrapListTreeViewGrid.TyeScrapArticleSort(newTopArticle);
                        }

                        article.bIsScrapListSelected = false;
                        // Clearing this flag is how an article leaves the scrap list in the
                        // non-sync branch.
                        article.bIsScrapped = false;
                    }
                }
            }            
        }

        /// <summary>
        /// Walks window.scrapData.colScrapArticle and keeps the articles with bIsScrapListSelected
        /// set. With cloud sync enabled, it also requires Parent_ScrapGroup to equal the tree
        /// view's CurScrapGroup, so checks in other groups are ignored. A new list is returned on
        /// every call, so callers may add to it. The list is empty when nothing qualifies.
        /// </summary>
        List<Article> GetCheckedArticleList()
        {
            List<Article> checkedArticle = new List<Article>();

            foreach (Article article in window.scrapData.colScrapArticle)
            {
                if (article.bIsScrapListSelected)
                {
                    // Without cloud sync, group membership is not checked at all.
                    if (window.setting.ScrapListCloudSyncEnable == false)
                    {
                        checkedArticle.Add(article);
                    }
                    else if (article.Parent_ScrapGroup == window.ScrapListTreeViewGrid.CurScrapGroup)
                    {
                        checkedArticle.Add(article);
                    }
                }
            }

            return checkedArticle;
        }

        private void btnScrapList_Show_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0016");
            // Opens only the clicked article, never the checked set, in the current nMode with a
            // null third argument and false.
            window.articleViewGrid.OpenArticle((sender as MenuItem).DataContext as Article, window.nMode, null, false);
        }

        /// <summary>
        /// Recomputes the menu items' state on every opening. Any exception in the body is written
        /// to Trace and ends the update, so items after the failing step keep their state from the
        /// previous opening.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Here the sender is the ContextMenu itself, whose DataContext is taken as the
                // clicked article.
                var clickedArticle = (sender as ContextMenu).DataContext as Article;

                // Moving to the article's paper is only enabled for articles where IsPaperArticle
                // is true.
                if (clickedArticle.IsPaperArticle)
                {
                    btnScrapList_MoveArticle.IsEnabled = true;
                }
                else
                {
                    btnScrapList_MoveArticle.IsEnabled = false;
                }

                // The item is collapsed first on every opening and shown again only when both the
                // setting and the PaperArticle mode match.
                CopyArticleText.Visibility = Visibility.Collapsed;
                if(window.setting.EnablePaperArticleCopyText && clickedArticle.nArticleMode == ArticleMode.PaperArticle)
                {
                    CopyArticleText.Visibility = Visibility.Visible;
                }


                // The re-crawl item and its separator appear only for an OnlineArticle, and only
                // while bOnlineSearchArticleReCrawlEnable is on.
                if (clickedArticle.nArticleMode != ArticleMode.OnlineArticle ||
                    window.setting.bOnlineSearchArticleReCrawlEnable == false)
                {
                    Separator1.Visibility = Visibility.Collapsed;
                    btnReCrawlOnlineSearchArticle.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Separator1.Visibility = Visibility.Visible;
                    btnReCrawlOnlineSearchArticle.Visibility = Visibility.Visible;
                }

                // The clipboard item is changed only when cloud sync is enabled; with sync off
                // this block leaves its visibility as it was.
                if (window.setting.ScrapListCloudSyncEnable == true)
                {
                    if(GetCheckedArticleList().Count > 1)
                    {
                        btnclipboard.Visibility = Visibility.Collapsed;			//온라인 그룹의 기사 복수선택시 클립보드 원본 복사기능 비활성화 - 2019.09.10.
                    }
                    else
                    {
                        btnclipboard.Visibility = Visibility.Visible;
                    }
                }

                //스크랩리더연결, 기사 2개 이상 선택시, 온라인기사 편집중일때, 오리지널 돌리기 컨텍스트 메뉴 숨김 - 2019.09.11.
                if (window.setting.ScrapListCloudSyncEnable || GetCheckedArticleList().Count > 1 ||
                    clickedArticle.nArticleMode != ArticleMode.OnlineArticle)
                {
                    Separator4.Visibility = Visibility.Collapsed;
                    btnReturnToOrgData.Visibility = Visibility.Collapsed;
                }
                //온라인 기사 일 경우 원본 돌리기 컨텍스트 메뉴 표시 - 2019.09.10.
                else if (clickedArticle.nArticleMode == ArticleMode.OnlineArticle && clickedArticle.UserEditedOnlineArticle == true)
                {
                    // This is reached only with cloud sync off, at most one checked article and an
                    // OnlineArticle. The restore item then appears only if UserEditedOnlineArticle
                    // is true.
                    Separator4.Visibility = Visibility.Visible;
                    btnReturnToOrgData.Visibility = Visibility.Visible;
                }
                else
                {
                    Separator4.Visibility = Visibility.Collapsed;
                    btnReturnToOrgData.Visibility = Visibility.Collapsed;
                }

                // This branch changes only Separator3. The three tie-related items are set only in
                // the else branch.
                if (window.ScrapListTreeViewGrid.buttonScrapListSyncToServer.Visibility ==
                    Visibility.Visible)
                {
                    Separator3.Visibility = Visibility.Collapsed;
                }
                else
                {
                    List<Article> checkedArticle = GetCheckedArticleList();

                    if (checkedArticle.Count == 0)
                    {
                        // The tie state is computed from the same targets the tie handlers will
                        // use: the checked list, or the clicked article alone.
                        checkedArticle.Add(clickedArticle);
                    }

                    // tieMenuState ends as 0 (no grouping items), 1 (one grouped article: untie and
                    // change main), 2 (only ungrouped articles: tie) or 3 (any other mix: untie
                    // only). A grouped article is one with a TopArticle or a SubArticle list.
                    int tieMenuState = 0;
                    //묶침기사 혹은 대표기사 여부 체크 : 현재 우클릭한 기사가 묶침기사 or 대표기사 인지 체크 : 
                    //    0 == 선택한 기사가 모두 대표기사 아님, 1 - 연관기사(메인기사 있음), 2 - 혼합, 3 - 연관기사(연관기사1 << = 메인기사) 

                    foreach (var article in checkedArticle)
                    {
                        // Traces: [grouped, ungrouped] goes 1, then 3 and stops; [ungrouped,
                        // grouped] goes 2, then 3; [grouped, grouped] goes 1, then 3; [ungrouped,
                        // ungrouped] stays 2.
                        if (article.TopArticle != null || article.SubArticle != null)
                        {
                            if (tieMenuState == 0)
                            {
                                tieMenuState = 1;
                            }
                            else
                            {
                                tieMenuState = 3;
                                break;
                            }
                        }
                        else
                        {
                            if (tieMenuState == 1)
                            {
                                tieMenuState = 3;
                                break;
                            }
                            else
                            {
                                tieMenuState = 2;
                            }
                        }
                    }
                    // A single ungrouped article offers no tie options, because tying needs at
                    // least two articles (the tie handler also refuses fewer than two).
                    if (checkedArticle.Count == 1 && tieMenuState == 2)
                    {
                        tieMenuState = 0;
                    }
                    // Only the values 0 to 3 are ever assigned, so the default case never acts.
                    switch (tieMenuState)
                    {
                        case 0:
                            Separator3.Visibility = Visibility.Collapsed; 
                            btnScrapList_ArticleTye.Visibility = Visibility.Collapsed;
                            btnScrapList_ArticleUnTye.Visibility = Visibility.Collapsed;
                            btnScrapList_ArticleMainChange.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            Separator3.Visibility = Visibility.Visible;
                            btnScrapList_ArticleTye.Visibility = Visibility.Collapsed;
                            btnScrapList_ArticleUnTye.Visibility = Visibility.Visible;
                            btnScrapList_ArticleMainChange.Visibility = Visibility.Visible;
                            break;
                        case 2:
                            Separator3.Visibility = Visibility.Visible;
                            btnScrapList_ArticleTye.Visibility = Visibility.Visible;
                            btnScrapList_ArticleUnTye.Visibility = Visibility.Collapsed;
                            btnScrapList_ArticleMainChange.Visibility = Visibility.Collapsed;
                            break;
                        case 3:
                            Separator3.Visibility = Visibility.Visible;
                            btnScrapList_ArticleTye.Visibility = Visibility.Collapsed;
                            btnScrapList_ArticleUnTye.Visibility = Visibility.Visible;
                            btnScrapList_ArticleMainChange.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception err)
            {
                // Only the exception message is traced; the menu still opens with whatever state
                // was reached.
                System.Diagnostics.Trace.WriteLine(err.Message);
            }
        }

        private void btnReCrawlOnlineSearchArticle_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the add handlers, this one returns quietly when the DataContext is not an
            // Article.
            Article clickedArticle = (sender as MenuItem).DataContext as Article;

            if (clickedArticle == null) return;

            List<Article> articles = new List<Article>();

            // The checked set is used only when the clicked article is itself checked; otherwise
            // only the clicked article is re-crawled, even if others are checked.
            if (clickedArticle.bIsScrapListSelected == true)
            {
                foreach (Article article in window.scrapData.colScrapArticle)
                {
                    if (article.bIsScrapListSelected == true)
                    {
                        // Non-online checked articles are skipped. The same current-group filter
                        // as in GetCheckedArticleList applies under cloud sync.
                        if (article.nArticleMode == ArticleMode.OnlineArticle)
                        {
                            if (window.setting.ScrapListCloudSyncEnable == false)
                            {
                                articles.Add(article);
                            }
                            else if (article.Parent_ScrapGroup == window.ScrapListTreeViewGrid.CurScrapGroup)
                            {
                                articles.Add(article);
                            }
                        }
                        // Every checked article visited has its check cleared, whether or not it
                        // was added to the list.
                        article.bIsScrapListSelected = false;
                    }
                }
            }
            else
            {
                articles.Add(clickedArticle);
            }

            // The prompt shows how many articles were collected. Anything but Yes returns without
            // logging or re-crawling.
            if (CustomMessageBox.Show("[ " + articles.Count.ToString() + " ] 건의 온라인 기사를 재수집 및 갱신하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) != MessageBoxResult.Yes)
                return;
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0018");
            ReCrawlOnlineSearchArticles(articles);
        }

        private void ReCrawlOnlineSearchArticles(List<Article> listArticle)
        {
            // A thin wrapper; the re-crawl itself runs in the main window.
            window.ReCrawlOnlineSearchArticles(listArticle);
        }

        private void btnScrapList_ShowArticleInfo_Click(object sender, RoutedEventArgs e)
        {
            Article article = (sender as MenuItem).DataContext as Article;

            // A missing article skips both the log entry and the info window.
            if (article == null) return;

            Log4NetUtil.ActionLogWriteToFile("E-040-C-0017");
            article.ShowArticleInfoWindow();
        }

        private void btnSaveToFile_Click(object sender, RoutedEventArgs e)
        {
            Article clickedArticle = (sender as MenuItem).DataContext as Article;

            List<Article> articles = new List<Article>();

            // As with re-crawl, the checked set is used only when the clicked article is checked.
            // Here it is gathered by walking each ScrapGroup's colScrapArticle, not
            // scrapData.colScrapArticle.
            if (clickedArticle.bIsScrapListSelected == true)
            {
                foreach (ScrapGroup scrapGroup in window.scrapData.colScrapGroup)
                {
                    foreach (Article article in scrapGroup.colScrapArticle)
                    {
                        if (article.bIsScrapListSelected == true)
                        {
                            // The same current-group filter as in GetCheckedArticleList applies
                            // when cloud sync is on.
                            if (window.setting.ScrapListCloudSyncEnable == false)
                            {
                                articles.Add(article);
                            }
                            else if (article.Parent_ScrapGroup == window.ScrapListTreeViewGrid.CurScrapGroup)
                            {
                                articles.Add(article);
                            }
                        }
                    }
                }
            }
            else
            {
                articles.Add(clickedArticle);
            }

            Log4NetUtil.ActionLogWriteToFile("E-040-C-0020");

            try
            {
                // PlacementTarget is the element the menu was opened on. The search climbs from it
                // to the enclosing TreeView, and if that TreeView's DataContext is a MainWindow,
                // its AllSelectButtonPushed is reset. A missing TreeView or a DataContext that is
                // not a MainWindow skips the reset.
                var targetElement = PlacementTarget as FrameworkElement;
                var treeView = FennevelTools.FindAncestor<TreeView>(targetElement);

                MainWindow parentWindow = null;

                if (treeView != null)
                {
                    parentWindow = treeView.DataContext as MainWindow;
                }

                if (parentWindow != null)
                {
                    parentWindow.AllSelectButtonPushed = false;
                }

                // Checks are cleared only after the save returns. If the save throws, the catch
                // below leaves every article still checked.
                window.scrapData.ArticlesSaveToImageFile(articles);

                foreach (Article article in articles)
                {
                    article.bIsScrapListSelected = false;
                }

            }
            catch (Exception err)
            {
                System.Diagnostics.Trace.WriteLine(err.Message);
            }
        }

        private void btnclipboard_Click(object sender, RoutedEventArgs e)
        {
            Article clickedArticle = (sender as MenuItem).DataContext as Article;

            Log4NetUtil.ActionLogWriteToFile("E-040-C-0019");

            // Paper articles copy through CopyImageToClipboard. Online and user-made articles use
            // the online copy path, and any other mode copies nothing.
            if (clickedArticle.nArticleMode == ArticleMode.PaperArticle)
            {
                clickedArticle.CopyImageToClipboard(true, false);
            }
            else if (clickedArticle.nArticleMode == ArticleMode.OnlineArticle || clickedArticle.nArticleMode == ArticleMode.UserMakeArticle)
            {
                string imagePath = "";

                // A local image is used only when the path is non-empty and the file exists;
                // otherwise imagePath stays empty.
                if (clickedArticle.strArticleImageLocalPath != "" && File.Exists(clickedArticle.strArticleImageLocalPath))
                {
                    imagePath = clickedArticle.strArticleImageLocalPath;
                }

                if (imagePath == "")
                {
                    clickedArticle.CopyOnlineImageToClipboard(false, "");
                }

                // File.Exists returns false for an empty string, so exactly one of the two copy
                // calls runs.
                if (File.Exists(imagePath))
                {
                    clickedArticle.CopyOnlineImageToClipboard(true, imagePath);
                }
            }
        }

        private void btnScrapList_MoveArticle_Click(object sender, RoutedEventArgs e)
        {
            Article clickedArticle = (sender as MenuItem).DataContext as Article;

            // This handler works through the article's own window reference, not the menu's window
            // field.
            Log4NetUtil.ActionLogWriteToFile("E-040-C-0015");
            // strSerial is cut at fixed offsets: characters 8 to 11, then 0 to 7, then 12 to 14.
            // Example: "AAAAAAAABBBBCCC" gives "BBBB", "AAAAAAAA", "CCC". A serial shorter than 15
            // characters makes Substring throw.
            clickedArticle.window.OpenPaper(clickedArticle.strSerial.Substring(8, 4), clickedArticle.strSerial.Substring(0, 8), clickedArticle.strSerial.Substring(12, 3), null);
            // The focus call comes after OpenPaper, so the paper is opened before the article is
            // focused in it.
            clickedArticle.window.PaperViewArticleFocus(clickedArticle);
        }

        private void btnScrapList_ArticleTye_Click(object sender, RoutedEventArgs e)
        {
            var checkedArticle = GetCheckedArticleList();
            // At least two checked articles are needed; the clicked article is not used as a
            // fallback here.
            if (checkedArticle.Count > 1)
            {
                // A null article list is passed; the main-change handler below passes an explicit
                // group instead.
                RepresentativeArticleSettingWindow win = new RepresentativeArticleSettingWindow(window, null);

                if (win.ShowDialog() == true)
                {
                    // After the dialog confirms, the chosen top and each of its subs are unchecked
                    // before the group is re-sorted.
                    win.TopArticle.bIsScrapListSelected = false;
                    foreach (var article in win.TopArticle.SubArticle)
                    {
                        article.bIsScrapListSelected = false;
                    }
                    window.ScrapListTreeViewGrid.TyeScrapArticleSort(win.TopArticle);
                } 
            }
            else
            {
                CustomMessageBox.ShowOK("관련 기사 묶기는 기사 2개 이상을 선택 해야합니다.", Default.MESSAGEBOX_HEADER, "확인", true);
            }
        }

        /// <summary>
        /// Dissolves the whole group of each target, whether the target is the top or one of its
        /// subs. Example: with B and C checked as subs of A, processing B unlinks A's group. C then
        /// has no TopArticle or SubArticle, so both branches skip it.
        /// </summary>
        private void btnScrapList_ArticleUnTye_Click(object sender, RoutedEventArgs e)
        {
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            List<Article> checkedArticle = GetCheckedArticleList();

            if (checkedArticle.Count == 0)
            {
                checkedArticle.Add(clickedArticle);
            }

            foreach (var article in checkedArticle)
            {
                if (article.SubArticle != null)
                {
                    foreach (var subArticle in article.SubArticle)
                    {
                        // Each sub's links, check and strPrimaryArticleSerial are cleared before
                        // the owner's list is nulled.
                        if (subArticle.TopArticle != null || subArticle.SubArticle != null)
                        {
                            subArticle.TopArticle = null;
                            subArticle.SubArticle = null;
                            subArticle.bIsScrapListSelected = false;
                            subArticle.strPrimaryArticleSerial = string.Empty;
                        }
                    }
                    article.SubArticle = null;
                }
                else if (article.TopArticle != null)
                {
                    // For a sub-article, the group is reached through its TopArticle and dissolved
                    // from there.
                    var topArticle = article.TopArticle;
                    foreach (var subArticle in topArticle.SubArticle)
                    {
                        if (subArticle.TopArticle != null || subArticle.SubArticle != null)
                        {
                            subArticle.TopArticle = null;
                            subArticle.SubArticle = null;
                            subArticle.bIsScrapListSelected = false;
                            subArticle.strPrimaryArticleSerial = string.Empty;
                        }
                    }
                    topArticle.SubArticle = null;
                }
                article.bIsScrapListSelected = false;
            }

            // The re-sort runs once after the loop and is based on the clicked article, not on
            // each target.
            window.ScrapListTreeViewGrid.TyeScrapArticleSort(clickedArticle);
        }

        private void btnScrapList_ArticleMainChange_Click(object sender, RoutedEventArgs e)
        {
            var clickedArticle = (sender as MenuItem).DataContext as Article;

            ObservableCollection<Article> articles = null;

            List<Article> checkedArticle = GetCheckedArticleList();

            // Falls back to the clicked article when nothing is checked, as the other group
            // handlers do.
            if (checkedArticle.Count == 0)
            {
                checkedArticle.Add(clickedArticle);
            }

            // Opens one dialog per target article, so two checked members of the same group open
            // it twice. The first ungrouped target returns at once, skipping any remaining
            // targets.
            foreach (var article in checkedArticle)
            {
                if (article.TopArticle != null)
                {
                    // The group is rebuilt with the current top first, then its subs, whichever
                    // member was selected.
                    var list = new List<Article> { article.TopArticle };
                    list.AddRange(article.TopArticle.SubArticle);
                    articles = new ObservableCollection<Article>(list);
                }
                else if (article.SubArticle != null)
                {
                    var list = new List<Article> { article };
                    list.AddRange(article.SubArticle);
                    articles = new ObservableCollection<Article>(list);
                }
                else
                {
                    return;
                }
                RepresentativeArticleSettingWindow win = new RepresentativeArticleSettingWindow(window, articles);

                if (win.ShowDialog() == true)
                {
                    // Only the subs of the chosen top are unchecked here; the tie handler above
                    // also unchecks the top.
                    foreach (var subArticle in win.TopArticle.SubArticle)
                    {
                        subArticle.bIsScrapListSelected = false;
                    }
                    window.ScrapListTreeViewGrid.TyeScrapArticleSort(win.TopArticle);
                }
            }
            
            
        }

        private void CopyArticleText_Click(object sender, RoutedEventArgs e)
        {
            var clickedArticle = (sender as MenuItem).DataContext as Article;
            // Returns without changing the clipboard when the DataContext is not an Article.
            if(clickedArticle == null)
            {
                return;
            }

            var str = new StringBuilder();

            str.AppendLine(clickedArticle.strTitle);
            str.AppendLine("");
            // The subtitle and its blank line are added only when strSubTitle is not the empty
            // string.
            if(clickedArticle.strSubTitle != "")
            {
                str.AppendLine(clickedArticle.strSubTitle);
                str.AppendLine("");
            }
            // The server fetch runs only when strContents is empty, because && short-circuits. If
            // the fetch returns false, a warning is shown and the clipboard is left untouched. The
            // append below reads strContents after that call.
            if(clickedArticle.strContents == "" && clickedArticle.GetPaperArticlesDataFromServerNoThread_V2(0) == false)
            {
                CustomMessageBox.Show("기사 제목 및 내용 복사 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                return;
            }

            str.AppendLine(clickedArticle.strContents);



            // The text is title, blank line, optional subtitle with blank line, then contents.
            System.Windows.Clipboard.SetText(str.ToString());
            str.Clear();

            // The confirmation closes by itself and is passed 2000 as its timeout argument.
            AutoClosingMessageBox.Show("기사 제목 및 내용이 복사되었습니다.", Default.MESSAGEBOX_HEADER + " - 알림", 2000);
        }
        private void btnReturnToOrgData_Click(object sender, RoutedEventArgs e)
        {
            // This item is visible only under the conditions set in ContextMenu_Opened: no cloud
            // sync, at most one checked article, and a user-edited online article.
            Article clickedArticle = (sender as MenuItem).DataContext as Article;

            if (clickedArticle == null)
            {
                return;
            }

            // The restore is delegated to the article; this handler only guards against a missing
            // DataContext.
            clickedArticle.ReturnToOriginalOnlineArticleData();
        }
    }
}
