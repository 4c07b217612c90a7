/*
 * Event handlers behind the search-result article lists: they export checked articles to an XML
 * file for a word cloud, open the clicked or selected article in the article view, and move the
 * selection through grouped parent and child rows. They also handle the Ctrl shortcuts and
 * context-menu actions, save result-option choices into the settings, and refresh scrap state. The
 * isUpDown field ties several handlers together. PreviewKeyDown sets it for arrow keys, and
 * SelectionChanged ignores changes while it is set. PreviewKeyUp then clears it and opens the
 * article itself, and LostKeyboardFocus clears it if focus leaves the list. The lvTabPage handlers
 * have matching lvTabPageTotal versions that find their list the same way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 원문 워드 클라우드 보기
        /// <summary>
        /// 검색결과의 기사리스트에서 워드클라우드 클릭시
        /// 선택한 기사들을 xml로 저장하여 경로 반환
        /// </summary>
        private void buttonlvTabPageArticleList_MakeWordCloud_Click(object sender, RoutedEventArgs e)
        {            
            // Collects checked articles from every type and page of the clicked group, not only
            // the visible page. The same article can appear under several types or pages, so
            // entries are kept unique by strSerial. For example, an article with one serial
            // checked under two types is added once.
            List<Article> arr = new List<Article>();
            // The button's DataContext is a SearchGroupType. If it is not one, subType is null and
            // arr stays empty, so the user gets the "select at least one article" message instead
            // of an exception.
            SearchGroupType subType = (sender as Button).DataContext as SearchGroupType;
            if (subType != null)
            {
                foreach (SearchGroupType type in subType.SearchGroup.colSearchGroupType)
                {
                    foreach (SearchGroupPage page in type.colSearchPage)
                    {
                        foreach (Article ar in page.colSearchArticle)
                        {
                            if (ar.bIsSelected)
                            {
                                // 중복 기사 방지
                                if (arr.Exists(x => x.strSerial == ar.strSerial) == false)
                                    arr.Add(ar);
                            }
                        }
                    }                 
                }
            }
            
            if (arr != null)
            {
                // A 14-digit local-time stamp. It is used both as the queryTime value inside the
                // XML and as the file-name prefix, so the file and its content carry the same
                // stamp.
                string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (arr.Count > 0)
                {
                    // The outer catch covers XML building and MakeWordCloudPage. File-writing
                    // errors are handled by the inner try, which returns before the page is built.
                    try
                    {
                        XmlUtil xmlUtil = new XmlUtil();

                        XmlDocument doc_wordCloud = new XmlDocument();
                        // The declaration is added as a processing instruction rather than an
                        // XmlDeclaration. It still becomes the first text of InnerXml, so the
                        // written file starts with it.
                        XmlProcessingInstruction xmlDecl = doc_wordCloud.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                        doc_wordCloud.AppendChild(xmlDecl);

                        // The resulting shape is a wordCloud root containing smID, queryTime, and
                        // one article element. That element holds an articleSerial child for each
                        // qualifying article.
                        XmlNode rootNode = doc_wordCloud.AppendChild(doc_wordCloud.CreateElement("wordCloud"));
                        rootNode.AppendChild(doc_wordCloud.CreateNode(XmlNodeType.Element, "smID", null)).InnerText = ui.strID;
                        rootNode.AppendChild(doc_wordCloud.CreateNode(XmlNodeType.Element, "queryTime", null)).InnerText = timeStamp;
                        XmlNode articleNode = rootNode.AppendChild(doc_wordCloud.CreateElement("article"));

                        foreach (Article ar in arr)  // arr는 중복이 없어서 중복에 대한 처리 필요 없음
                        {
                            // Only paper, online, and broadcast video articles contribute a
                            // serial; any other mode is skipped without notice. If every checked
                            // article has another mode, the file is still written with an empty
                            // article element.
                            switch (ar.nArticleMode)
                            {
                                case ArticleMode.PaperArticle:  // 신문 기사
                                case ArticleMode.OnlineArticle: // 온라인 기사
                                case ArticleMode.AirNewsArticle:  // 방송 동영상 기사
                                    articleNode.AppendChild(doc_wordCloud.CreateNode(XmlNodeType.Element, "articleSerial", null)).InnerText = ar.strSerial;
                                    break;
                            }                            
                        }

                        // The file name is the time stamp plus an underscore and a fresh GUID from
                        // Util. This keeps two exports in the same second from sharing a name
                        // inside the temp directory.
                        string sPath = li.strTempPath + Path.DirectorySeparatorChar + timeStamp + "_" + new Util().MakeGUID() + ".xml";
                        // File.WriteAllText writes UTF-8 without a byte-order mark by default,
                        // which matches the encoding named in the declaration.
                        try
                        {
                            File.WriteAllText(sPath, doc_wordCloud.InnerXml);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                            CustomMessageBox.Show("워드 클라우드를 생성하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }

                        // Runs only after the XML file has been written, and receives the full
                        // path of that file.
                        MakeWordCloudPage(sPath);
                        
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                        CustomMessageBox.Show("워드 클라우드를 생성하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Reached when nothing is checked, or when the clicked button's DataContext is
                    // not a SearchGroupType.
                    CustomMessageBox.Show("1개 이상의 기사를 선택 해야합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                
            }
        }

        /// <summary>
        /// 워드클라우드 버튼 활성 여부
        /// </summary>
        private void buttonlvTabPageArticleList_MakeWordCloud_Loaded(object sender, RoutedEventArgs e)
        {
            // Visibility is decided once, when the button loads. Changing
            // EnableArticleListToWordCloud afterwards has no effect until the button is loaded
            // again.
            if (setting.EnableArticleListToWordCloud == true)
                (sender as Button).Visibility = Visibility.Visible;
            else
                (sender as Button).Visibility = Visibility.Collapsed;
        }
        #endregion 원문 워드 클라우드 보기
        
        /// <summary>
        /// 검색 결과 기사 리스트의 선택한 기사 변경
        /// 기사 뷰에서 기사 열기
        /// </summary>
        private void lvTabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While an arrow key is held, or isUpDown is set by PreviewKeyDown, selection changes
            // are ignored. This stops every row passed during keyboard scrolling from being
            // opened. PreviewKeyUp opens the final row instead.
            if (isUpDown || Keyboard.GetKeyStates(Key.Up) == KeyStates.Down || Keyboard.GetKeyStates(Key.Down) == KeyStates.Down)
                return;

            // SelectedItem is null when the selection is cleared, for example after the selected
            // article is removed. In that case nothing is opened.
            Article article = (Article)(sender as ListView).SelectedItem;

            if (article != null)
            {
                // 선택한 기사 기사 뷰 열기
                articleViewGrid.OpenArticle(article, nMode, null, setting.bArticleViewPaperShowEnable);
                // LastSearchListArticle is updated only in search mode, so other view modes leave
                // the remembered search article unchanged.
                if (nMode == ViewMode.SearchMode)
                    LastSearchListArticle = article;

                // 기사뷰에서 이미 백그라운드 다운로드를 실시하고 있으므로 제외함
                if (setting.bArticleViewPaperShowEnable == false)
                {
                    // This background download starts only when the article view's paper display
                    // is off. bLoop and bDownSate are set right before
                    // DownloadArticleFileInBackground is called.
                    article.bLoop = true;
                    article.bDownSate = false;
                    article.DownloadArticleFileInBackground();
                }
            }
        }

        /// <summary>
        /// WPF raises no SelectionChanged when an already-selected row is clicked. This handler
        /// covers that case by reopening the row's article when the view currently shows a
        /// different article.
        /// </summary>
        private void lvTabPage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewItem lvi = sender as ListViewItem;
            if (lvi != null)
            {
                if (lvi.IsSelected == true)
                {
                    Article article = lvi.DataContext as Article;
                    if (article != null)
                    {
                        // If the article view already shows this exact article instance, nothing
                        // is reopened or downloaded again.
                        if (articleViewGrid.article == article)
                            return;
                        articleViewGrid.OpenArticle(article, nMode, null, setting.bArticleViewPaperShowEnable);
                        if (nMode == ViewMode.SearchMode)
                            LastSearchListArticle = article;

                        // 기사뷰에서 이미 백그라운드 다운로드를 실시하고 있으므로 제외함
                        if (setting.bArticleViewPaperShowEnable == false)
                        {
                            article.bLoop = true;
                            article.bDownSate = false;
                            article.DownloadArticleFileInBackground();
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// 검색 결과 기사 리스트 활성화
        /// 선택한 기사가 있으면 선택한 기사에 포커스를 줌
        /// </summary>
        private void lvTabPage_MouseEnter(object sender, MouseEventArgs e)
        {
            // While a dialog is open, the list does not take focus when the mouse enters, so focus
            // stays with the dialog.
            if (bIsDialogOpened == true)
                return;

            try
            {
                ListView lv = (sender as ListView);

                if (lv.SelectedItem != null)
                {
                    // Focuses the selected row's container so the Ctrl shortcuts in KeyUp reach
                    // the list. ContainerFromItem returns null when the row's container has not
                    // been generated, for example when it is scrolled out of a virtualized view.
                    var visualItem = (lv.ItemContainerGenerator.ContainerFromItem(lv.SelectedItem)) as ListViewItem;
                    if (visualItem != null)
                    {
                        visualItem.Focus();
                        Keyboard.Focus(visualItem);
                        return;
                    }
                }

                // Fallback when nothing is selected or the row has no container: the ListView
                // itself takes focus.
                lv.Focus();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void lvTabPage_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles the check flag (bIsSelected) of the selected article, which is
            // separate from list selection. With no selected item, the exception is caught and
            // only traced, so no action log is written.
            if (e.Key == Key.Space)
            {
                try
                {
                    Article article = (sender as ListView).SelectedItem as Article;

                    if (article.bIsSelected == true)
                        article.bIsSelected = false;
                    else
                        article.bIsSelected = true;

                    Log4NetUtil.ActionLogWriteToFile("S-012-K-0016"); // 키보드 스페이스바 눌러 기사 선택
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
            // Marks arrow navigation as in progress so that SelectionChanged stays quiet until
            // PreviewKeyUp or LostKeyboardFocus clears the flag.
            if (e.Key == Key.Up || e.Key == Key.Down)
                isUpDown = true;
        }

        private void lvTabPage_KeyUp(object sender, KeyEventArgs e)
        {
            // Any exception in the shortcut handling is swallowed by the empty catch below.
            try
            {
                // Ctrl키가 같이 눌렸는지 체크
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    #region 일괄선택 단축키 (ctrl + A)

                    // Keyboard.Modifiers must equal exactly Control, so Ctrl+Shift+A or Ctrl+Alt+A
                    // do nothing here.
                    if (e.Key == Key.A)
                    {
                        Log4NetUtil.ActionLogWriteToFile("S-012-K-0013"); // 일괄선택 단축키 눌러 기사 일괄선택

                        // 일괄선택 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));

                        // The list is found by name under the result tab control. It acts only
                        // when the mouse is over it, which keeps shortcuts from changing a list
                        // the user is not pointing at.
                        if (lv != null && lv.IsMouseOver == true)
                        {
                            // Iterates the default collection view of the bound collection, whose
                            // Count and GetItemAt follow the view's current filter and sort. Rows
                            // filtered out of that view are left unchanged.
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                if (article.bIsSelected == false)
                                    article.bIsSelected = true;
                            }
                        }
                    }

                    #endregion

                    #region 일괄해제 단축키 (ctrl + D)

                    else if (e.Key == Key.D)
                    {
                        // Ctrl+D clears the check flag on every row of the view, the inverse of
                        // Ctrl+A above.
                        Log4NetUtil.ActionLogWriteToFile("S-012-K-0014"); // 일괄해제 단축키 눌러 기사 일괄선택 취소

                        // 일괄해제 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));

                        if (lv != null && lv.IsMouseOver == true)
                        {
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                if (article.bIsSelected == true)
                                    article.bIsSelected = false;
                            }
                        }
                    }

                    #endregion
                    #region 선택한 기사 스크랩에 담기 단축키 (ctrl + S)

                    else if (e.Key == Key.S)
                    {
                        Log4NetUtil.ActionLogWriteToFile("S-012-K-0015"); // 선택한 기사 스크랩에 담기 단축키


                        // 스크랩 담기 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));

                        // Same lookup and mouse-over guard as Ctrl+A.
                        if (lv != null && lv.IsMouseOver == true)
                        {
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                // Ctrl+S scraps only the checked viewable articles in the list.
                                if (article.bIsSelected == true && article.ShowPaperSearchArticleContextViewEnable == true
                                        && article.bIsScrapped == false)
                                    article.bIsScrapped = true;
                            }
                        }
                    }

                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// On arrow key release, this handler adjusts the selection for folded groups, then opens
        /// the resulting article and starts its download. Marking the event handled also keeps the
        /// key from being processed further.
        /// </summary>
        private void lvTabPage_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // Clears the suppression flag first, so later selection changes are handled
                // normally again even if the code below throws.
                isUpDown = false;

                Article selectArticle = (Article)(sender as ListView).SelectedItem;

                ListView listView = sender as ListView;
                try {
                    var items = listView.ItemsSource as ObservableCollection<Article>;
                    // Position of the selected article in the underlying collection, not in any
                    // sorted or filtered view.
                    int index = items.IndexOf(selectArticle);

                    switch (e.Key)
                    {
                        //계층화 구조에서 상단 상위기사선택
                        case Key.Up:
                            // A ParentIdx of -1 marks a top-level row, which has no parent to jump
                            // to. It still falls through to open the selected row below.
                            if (selectArticle.ParentIdx.Equals(-1))
                                break;
                            // The parent is the row whose uniqKey equals ParentIdx. The jump
                            // happens only when exactly one such row exists and it is folded, so
                            // Up from a hidden child lands on its collapsed parent.
                            List<Article> tmlist = items.Where(x => x.uniqKey.Equals(selectArticle.ParentIdx)).ToList();
                            if (tmlist.Count.Equals(1)) {
                                if (tmlist.First().bIsFolded == true) {
                                    selectArticle = tmlist.First();
                                    ListViewItem visualItem1 = (listView.ItemContainerGenerator.ContainerFromItem(selectArticle)) as ListViewItem;
                                    if (visualItem1 != null)
                                    {
                                        visualItem1.Focus();
                                        Keyboard.Focus(visualItem1);
                                        listView.SelectedItem = selectArticle;
                                    }
                                }                              
                            }
                            Log4NetUtil.ActionLogWriteToFile("S-012-K-0017"); 
                            break;
                        //계층화 구조에서 하단 하위기사선택
                        case Key.Down:
                            // Down looks at the row just above the new selection. If that row
                            // heads a folded group, the selection skips past the group's
                            // ChildCount hidden children.
                            Article upArticle = items.ElementAt(index - 1);
                            if (!upArticle.ChildCount.Equals(0) && upArticle.bIsFolded == true) {
                                // Example: a folded parent at index 3 with ChildCount 2, and Down
                                // lands on index 4. Then 4 + 2 = 6 is selected. If the list has
                                // only 6 rows, 6 >= 6 and the selection returns to the parent at
                                // index 3.
                                if (index + upArticle.ChildCount >= items.Count)
                                {
                                    selectArticle = items.ElementAt(index - 1);
                                }
                                else
                                {
                                    selectArticle = items.ElementAt(index + upArticle.ChildCount);
                                }
                                ListViewItem visualItem1 = (listView.ItemContainerGenerator.ContainerFromItem(selectArticle)) as ListViewItem;
                                if (visualItem1 != null)
                                {
                                    visualItem1.Focus();
                                    Keyboard.Focus(visualItem1);
                                    listView.SelectedItem = selectArticle;
                                }
                                Log4NetUtil.ActionLogWriteToFile("S-012-K-0018");
                            }
                            break;
                    }
                }catch(Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                }

                // Unlike SelectionChanged, this path always starts the background download,
                // whatever bArticleViewPaperShowEnable is set to.
                if (selectArticle != null)
                {
                    articleViewGrid.OpenArticle(selectArticle, nMode, null, setting.bArticleViewPaperShowEnable);
                    selectArticle.bLoop = true;
                    selectArticle.bDownSate = false;
                    selectArticle.DownloadArticleFileInBackground();
                }

                // 이벤트 핸들링 완료 처리. 이거 안하면 키가 제대로 눌리지 않은 경우가 발생됨
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears isUpDown when keyboard focus leaves the list for nothing or for a non-row
        /// element, so SelectionChanged is not left suppressed when the arrow key-up never reaches
        /// the list.
        /// </summary>
        private void lvTabPage_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == null)
            {
                isUpDown = false;
                return;
            }
            // Compares the exact runtime type name, so a focused element of a class derived from
            // ListViewItem also clears the flag.
            if (e.NewFocus.GetType().ToString() != "System.Windows.Controls.ListViewItem")
            {
                isUpDown = false;
            }
        }
        /// <summary>
        /// Same Ctrl+A, Ctrl+D and Ctrl+S handling as lvTabPage_KeyUp, applied to the total-results
        /// list and tab, and without action-log entries.
        /// </summary>
        private void lvTabPageTotal_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl키가 같이 눌렸는지 체크
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    #region 일괄선택 단축키 (ctrl + A)

                    if (e.Key == Key.A)
                    {
                        // 일괄선택 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));

                        if (lv != null && lv.IsMouseOver == true)
                        {
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                if (article.bIsSelected == false)
                                    article.bIsSelected = true;
                            }
                        }
                    }

                    #endregion

                    #region 일괄해제 단축키 (ctrl + D)

                    else if (e.Key == Key.D)
                    {
                        // 일괄해제 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));

                        if (lv != null && lv.IsMouseOver == true)
                        {
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                if (article.bIsSelected == true)
                                    article.bIsSelected = false;
                            }
                        }
                    }

                    #endregion
                    #region 선택한 기사 스크랩에 담기 단축키 (ctrl + S)

                    else if (e.Key == Key.S)
                    {
                        // 스크랩 담기 단축키 누르면 여기서 처리
                        ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));

                        if (lv != null && lv.IsMouseOver == true)
                        {
                            ListCollectionView collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(lv.ItemsSource as ObservableCollection<Article>) as ListCollectionView;

                            for (int i = 0; i < collectionView.Count; i++)
                            {
                                var article = collectionView.GetItemAt(i) as Article;
                                
                                if (article.bIsSelected == true && article.ShowPaperSearchArticleContextViewEnable == true
                                        && article.bIsScrapped == false)
                                    article.bIsScrapped = true;
                            }
                        }
                    }

                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 선택한 기사 스크랩에 담기 클릭
        /// </summary>
        private void lvTabPage_MenuItem_Click_Scrap(object sender, RoutedEventArgs e)
        {
            // Throws if the list cannot be found or nothing is selected, since this handler has no
            // try block.
            ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));

            Article article = lv.SelectedItem as Article;
            //init으로 셋팅된경우 뷰에 여부에 대한 조건 확인
            if (!article.ShowPaperSearchArticleContextViewEnable)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("S-012-M-0008");
            // With grouped scrapping turned off, only the selected article is marked, and only if
            // it is not marked already.
            if (!setting.SimilarRelateArticleScrapEnable)
            {
                if (!article.bIsScrapped)
                {
                    article.bIsScrapped = true;
                }
            }
            else if (!article.ChildCount.Equals(0) || !article.ParentIdx.Equals(-1))
            {
                // Grouped scrapping applies when the article heads a group (ChildCount > 0) or
                // belongs to one (ParentIdx != -1). The code treats uniqKey and ParentIdx as
                // positions in lv.Items, so a group's head and its children are expected to sit
                // next to each other starting at startIndex.
                int startIndex = 0;
                Article mainArticle = null;
                Article checkArticle = article;
                // For a head, the group starts at its own uniqKey. For a child, it starts at
                // ParentIdx, and checkArticle becomes the head so its ChildCount sets the loop
                // length.
                if (!article.ChildCount.Equals(0))
                {
                    startIndex = article.uniqKey;
                }
                else
                {
                    startIndex = article.ParentIdx;
                    checkArticle = lv.Items[startIndex] as Article;
                }

                // Visits the head plus its children. For example, a head at index 5 with
                // ChildCount 2 reads Items[5], Items[6] and Items[7].
                for (int i = 0; i < checkArticle.ChildCount + 1; i++)
                {
                    Article scrapArticle;
                    Article tempArticle = lv.Items[startIndex + i] as Article;
                    // If the scrap tree already holds an article with this serial, its links are
                    // the ones untangled below. Otherwise the list row itself is used.
                    Article findArticle = ScrapListTreeViewGrid.GetScrapGroupArticle(tempArticle.strSerial);
                    if (findArticle == null)
                    {
                        scrapArticle = (tempArticle);
                    }
                    else
                    {
                        scrapArticle = (findArticle);
                    }
                    if (i.Equals(0))
                    {
                        // For the group head, any existing scrap link is dissolved first. If it
                        // hangs under another top article, it is removed from that top's
                        // SubArticle, and an emptied list becomes null.
                        if (scrapArticle.TopArticle != null)
                        {
                            Article tempTopArticle = scrapArticle.TopArticle;
                            tempTopArticle.SubArticle.Remove(scrapArticle);
                            if (tempTopArticle.SubArticle.Count == 0)
                            {
                                tempTopArticle.SubArticle = null;
                            }
                            scrapArticle.strPrimaryArticleSerial = "";
                            scrapArticle.bIsScrapped = false;
                        }
                        else if (scrapArticle.SubArticle != null)
                        {
                            // If the head already leads its own scrap group, the first sub-article
                            // is promoted to top. The remaining subs are re-pointed at it, through
                            // TopArticle and strPrimaryArticleSerial, before the old head is
                            // detached.
                            Article newTopArticle = scrapArticle.SubArticle[0];
                            scrapArticle.SubArticle.RemoveAt(0);
                            newTopArticle.TopArticle = null;
                            newTopArticle.SubArticle = scrapArticle.SubArticle;
                            newTopArticle.strPrimaryArticleSerial = "";
                            foreach (Article temp in newTopArticle.SubArticle)
                            {
                                temp.TopArticle = newTopArticle;
                                temp.strPrimaryArticleSerial = newTopArticle.strSerial;
                            }
                            if (newTopArticle.SubArticle.Count == 0)
                            {
                                newTopArticle.SubArticle = null;
                            }
                            scrapArticle.bIsScrapped = false;
                        }
                        // The list row becomes the new main article with an empty child
                        // collection. Later iterations append the group's children to it.
                        tempArticle.SubArticle = new ObservableCollection<Article>();
                        tempArticle.TopArticle = null;
                        mainArticle = tempArticle;
                    }
                    else
                    {
                        // A child already under an article with the main article's serial is left
                        // attached there. Under any other top, it is detached as for the head.
                        if (scrapArticle.TopArticle != null && scrapArticle.TopArticle.strSerial != mainArticle.strSerial)
                        {
                            Article tempTopArticle = scrapArticle.TopArticle;
                            if (tempTopArticle.SubArticle != null)
                            {
                                tempTopArticle.SubArticle.Remove(scrapArticle);
                                if (tempTopArticle.SubArticle.Count == 0)
                                {
                                    tempTopArticle.SubArticle = null;
                                }
                            }
                            scrapArticle.bIsScrapped = false;
                        }
                        else if (scrapArticle.SubArticle != null)
                        {
                            Article newTopArticle = scrapArticle.SubArticle[0];
                            scrapArticle.SubArticle.RemoveAt(0);
                            newTopArticle.TopArticle = null;
                            newTopArticle.SubArticle = scrapArticle.SubArticle;
                            newTopArticle.strPrimaryArticleSerial = "";
                            foreach (Article temp in newTopArticle.SubArticle)
                            {
                                temp.TopArticle = newTopArticle;
                                temp.strPrimaryArticleSerial = newTopArticle.strSerial;
                            }
                            if (newTopArticle.SubArticle.Count == 0)
                            {
                                newTopArticle.SubArticle = null;
                            }
                            scrapArticle.bIsScrapped = false;
                        }
                        // Links the child to the main article in both directions and records the
                        // main serial as its primary serial. The child gets no sub-articles of its
                        // own.
                        tempArticle.TopArticle = mainArticle;
                        mainArticle.SubArticle.Add(tempArticle);
                        tempArticle.strPrimaryArticleSerial = mainArticle.strSerial;
                        tempArticle.SubArticle = null;
                    }
                    // Setting false and then true makes bIsScrapped pass through a false-to-true
                    // change even when it already held true.
                    tempArticle.bIsScrapped = false;
                    tempArticle.bIsScrapped = true;
                }
                // After the whole group has been relinked, the scrap tree is sorted around the
                // selected article, and that article is opened in the article view.
                ScrapListTreeViewGrid.TyeScrapArticleSort(article);
                if (articleViewGrid != null) {
                    articleViewGrid.OpenArticleInPressReleaseMode(article);
                }
            }
            else
            {
                // Scrapping is enabled for groups, but the article is neither a head nor a child,
                // so it is simply marked.
                article.bIsScrapped = true;
            }
        }

        /// <summary>
        /// 선택한 기사 "삭제" 메뉴 클릭 기사 삭제 클릭
        /// </summary>
        private void lvTabPage_MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            // The action is logged before the list and selection are resolved. There is no try
            // block here, so a missing selection or page throws.
            Log4NetUtil.ActionLogWriteToFile("S-012-M-0009");

            ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));

            Article article = lv.SelectedItem as Article;
            SearchGroupPage page = (sender as MenuItem).DataContext as SearchGroupPage;

            // The check flag is cleared before the article is removed from the page shown in the
            // menu's DataContext.
            article.bIsSelected = false;
            page.colSearchArticle.Remove(article);
        }
        #region 신문기사 본문 화면출력 연동
        /// <summary>
        /// 원문보기 클릭
        /// </summary>
        private void lvTabPage_MenuItem_Click_ViewPage(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));
                Article article = lv.SelectedItem as Article;

                // Only paper articles open the original page view. Other modes fall through the
                // switch and nothing happens.
                switch (article.nArticleMode)
                {
                    case ArticleMode.PaperArticle:  // 신문 기사
                        Log4NetUtil.ActionLogWriteToFile("S-012-M-0010"); // 원문보기 클릭

                        //init으로 셋팅된경우 뷰에 여부에 대한 조건 확인
                        if (!article.ShowPaperSearchArticleContextViewEnable)
                        {
                            return;
                        }
                        //신문기사만 적용
                        //아티클뷰에  미디어트리 숨김 처리,아티클 트리 MaxSize, OpenPaper(article):원문신문조회
                        //아티클 원문보기
                        foreach (RowDefinition r in PaperViewSetPanel.RowDefinitions)
                        {
                            if (r.Name == "MediumTreeRow")
                            {
                                // Collapses the medium tree row to zero pixels and gives the
                                // article tree row the remaining space at one star.
                                r.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                            if (r.Name == "ArticleTreeRow")
                            {
                                r.Height = new GridLength(1, GridUnitType.Star);
                            }
                        }
                        gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                        gridPageViewArticleList.Visibility = Visibility.Visible;
                        // The serial is cut into three fixed slices: characters 8–11, characters
                        // 0–7, and characters 12–14, passed to OpenPaper in that order. A serial
                        // shorter than 15 characters throws, and the catch only traces it.
                        OpenPaper(article.strSerial.Substring(8, 4), article.strSerial.Substring(0, 8), article.strSerial.Substring(12, 3), article);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        #endregion 신문기사 본문 화면출력 연동
        /// <summary>
        /// URL 복사하기 클릭
        /// </summary>
        private void lvTabPage_MenuItem_Click_URLCopy(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage"));
                Article article = lv.SelectedItem as Article;

                // URL copy applies only to online articles. Clipboard.SetText throws for a null
                // URL, and that exception is caught and traced here.
                switch (article.nArticleMode)
                {
                    case ArticleMode.OnlineArticle: // 온라인 기사
                        Log4NetUtil.ActionLogWriteToFile("S-012-M-0011"); // URL 복사하기 클릭
                        Clipboard.SetText(article.strOnlineArticleURL);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 기사 선택 모두 해제
        /// </summary>
        private void lvTabPage_MenuItem_Click_SelectionReset(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the check flag on every article in every type and page of the group bound
                // to the result tab. It does this regardless of which list the menu was opened
                // from.
                SearchGroup searchGroup = this.tcSearchResultTab.DataContext as SearchGroup;
                if (searchGroup != null)
                {
                    foreach (SearchGroupType type in searchGroup.colSearchGroupType)
                    {
                        foreach (SearchGroupPage page in type.colSearchPage)
                        {
                            foreach (Article ar in page.colSearchArticle)
                            {
                                if (ar.bIsSelected == true)
                                {
                                    ar.bIsSelected = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void lvTabPageTotal_MenuItem_Click_Scrap(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));

                Article article = lv.SelectedItem as Article;

                //init으로 셋팅된경우 뷰에 여부에 대한 조건 확인
                if (!article.ShowPaperSearchArticleContextViewEnable)
                {
                    return;
                }
                //스크랩으로 표시하지 않은 기사만 스크랩 표시
                if (!article.bIsScrapped)
                {
                    // The total list scraps just the selected article, with no group handling and
                    // no action log.
                    article.bIsScrapped = true;
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void lvTabPageTotal_MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));

                Article article = lv.SelectedItem as Article;
                // The page comes from the menu item's DataContext and must be a
                // SearchGroupPageTotal. Otherwise page is null and the caught exception is traced
                // after the flag has already been cleared.
                SearchGroupPageTotal page = (sender as MenuItem).DataContext as SearchGroupPageTotal;

                article.bIsSelected = false;
                page.colSearchArticle.Remove(article);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        #region 신문기사 본문 화면출력 연동
        /// <summary>
        /// Same paper-only original view as the lvTabPage version, including the 15-character
        /// serial slicing, but without an action-log entry.
        /// </summary>
        private void lvTabPageTotal_MenuItem_Click_ViewPage(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));
                Article article = lv.SelectedItem as Article;

                switch (article.nArticleMode)
                {
                    case ArticleMode.PaperArticle:  // 신문 기사
                        //init으로 셋팅된경우 뷰에 여부에 대한 조건 확인
                        if (!article.ShowPaperSearchArticleContextViewEnable)
                        {
                            return;
                        }

                        //신문기사만 적용
                        //아티클뷰에  미디어트리 숨김 처리,아티클 트리 MaxSize, OpenPaper(article):원문신문조회
                        //아티클 원문보기
                        foreach (RowDefinition r in PaperViewSetPanel.RowDefinitions)
                        {
                            if (r.Name == "MediumTreeRow")
                            {
                                r.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                            if (r.Name == "ArticleTreeRow")
                            {
                                r.Height = new GridLength(1, GridUnitType.Star);
                            }
                        }
                        gridPaperViewMediumList.Visibility = Visibility.Collapsed;
                        gridPageViewArticleList.Visibility = Visibility.Visible;
                        OpenPaper(article.strSerial.Substring(8, 4), article.strSerial.Substring(0, 8), article.strSerial.Substring(12, 3), article);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
        #endregion 신문기사 본문 화면출력 연동

        /// <summary>
        /// Copies the online article URL like the lvTabPage version, without logging.
        /// </summary>
        private void lvTabPageTotal_MenuItem_Click_URLCopy(object sender, RoutedEventArgs e)
        {
            try
            {
                ListView lv = (FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal"));
                Article article = lv.SelectedItem as Article;

                switch (article.nArticleMode)
                {
                    case ArticleMode.OnlineArticle: // 온라인 기사
                        Clipboard.SetText(article.strOnlineArticleURL);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void comboSearchResultCount_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // The index is saved when the drop-down closes, so arrow-key changes made with the
            // list closed are not saved here. SelectedIndex is -1 when nothing is selected.
            if (comboBox != null)
                setting.SearchResultCountIndex = comboBox.SelectedIndex;
        }

        private void comboSearchResultName_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox != null)
                setting.SearchResultNameIndex1 = comboBox.SelectedIndex;
        }

        private void comboSearchResultSort_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox != null)
                setting.SearchResultSortIndex1 = comboBox.SelectedIndex;
        }

        private void cbSearchResultGroupingEnable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = sender as CheckBox;

                // IsChecked.Value throws when the check box is indeterminate. That case is caught
                // and the setting keeps its previous value.
                setting.SearchResultGroupingEnable = checkBox.IsChecked.Value;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        private void cbSearchResultGroupingEnable_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = sender as CheckBox;

                // 고객 커스터마이징 데이터에 따라 기사 그룹화 사용여부 보이기/숨기기
                if (ui.strCutomizationInfo.IndexOf("SearchArticleGroup") > -1)
                {
                    // This handler only ever makes the check box visible. Without the
                    // customization marker, it keeps whatever visibility the markup gave it.
                    checkBox.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 현재 등록된 기사들 체크
        /// 스크랩 정보를 반영하기 위함
        /// </summary>
        /// <param name="serial">serial of article</param>
        public void RefreshArticleScrappedCheck(string serial)
        {
            // Any exception during the scan sets this to false, which triggers the retry at the
            // end.
            bool bIsSucceeded = true;

            try
            {
                // Walks each top-level folder's groups, then one level of subfolders. Groups in
                // deeper subfolders are not visited.
                foreach (SearchGroupFolder folder in searchData.colSearchGroupFolder)
                {
                    foreach (SearchGroup group in folder.colSearchGroup)
                    {
                        foreach (SearchGroupType type in group.colSearchGroupType)
                        {
                            // Within a group, the scan stops at the first type that contains the
                            // serial. Other groups are still visited, so the same serial in
                            // several groups is refreshed once per group.
                            bool bIsParentStop = false;
                            foreach (Article ar in type.colAllSearchArticle)
                            {
                                if (ar.strSerial == serial)
                                {
                                    // Raises PropertyChanged for bIsScrapped without changing any
                                    // value, so bound views read the scrap state again.
                                    ar.OnPropertyChanged("bIsScrapped");
                                    bIsParentStop = true;
                                    break;
                                }
                            }
                            if (bIsParentStop)
                                break;
                        }
                    }
                    foreach (SearchGroupFolder folder1 in folder.colSearchGroupFolder)
                    {
                        foreach (SearchGroup group in folder1.colSearchGroup)
                        {
                            foreach (SearchGroupType type in group.colSearchGroupType)
                            {
                                bool bIsParentStop = false;
                                foreach (Article ar in type.colAllSearchArticle)
                                {
                                    if (ar.strSerial == serial)
                                    {
                                        ar.OnPropertyChanged("bIsScrapped");
                                        bIsParentStop = true;
                                        break;
                                    }
                                }
                                if (bIsParentStop)
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                bIsSucceeded = false;
            }

            if (bIsSucceeded == false)
            {
                // On failure, the calling thread sleeps 100 ms and the whole scan runs again. This
                // repeats until one pass completes without an exception.
                System.Threading.Thread.Sleep(100);
                this.RefreshArticleScrappedCheck(serial);
            }
        }

        private void labelSortByUserMediaOrder_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Label label = sender as Label;
                // Visibility follows setting.bUserMediaOrderEnable through a bool-to-visibility
                // converter. The binding is made in code when the label loads, so it tracks later
                // setting changes.
                Binding b = new Binding("bUserMediaOrderEnable");
                b.Source = setting;
                b.Converter = new BoolToVisibilityConverter();
                label.SetBinding(VisibilityProperty, b);

                // IsEnabled follows the result tab's SelectedIndex through
                // UserMediaSortButtonEnableConverter, which reuses the same Binding variable for
                // the second binding.
                b = new Binding("SelectedIndex");
                b.Source = this.tcSearchResultTab;
                b.Converter = new UserMediaSortButtonEnableConverter();
                label.SetBinding(IsEnabledProperty, b);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }
    }
}
