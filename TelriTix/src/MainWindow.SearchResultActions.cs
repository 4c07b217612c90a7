using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using TelriTix.WpfCustomFileDialog;

using System.Management;
using System.Net.Http;
using System.Collections.Concurrent;
using System.Windows.Media.Effects;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region 뉴스검색 리스트
        // 선택한 Ar Scrap
        private void SearchArticleScrapedIcon_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The whole handler sits in one try block. Any exception is only written to the trace,
            // and then neither e.Handled nor ScrapStarButtonClicked is set.
            try
            {
                // The action-log entry is written first, so the click is logged even when the work
                // below fails.
                Log4NetUtil.ActionLogWriteToFile("S-012-B-0003");
                // The clicked icon is bound to the article row, so the article comes from the
                // Image's DataContext.
                Article article = ((Image)sender).DataContext as Article;
                // The group walk below indexes this ListView's Items directly by position,
                // starting at the parent's uniqKey. It therefore relies on a group's members
                // sitting in consecutive rows from that row on.
                ListView lvTabPage = FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage");
                // Set only when the group path runs; it keeps the single-article toggle below from
                // also running for the same click.
                bool similarScrapped = false;
                // 유사 기사 스크랩 기능
                if (setting.SimilarRelateArticleScrapEnable)
                {
                    // A non-zero ChildCount marks the parent of a related group, and a ParentIdx
                    // other than -1 marks one of its children. A standalone article meets neither
                    // test and falls through to the plain toggle.
                    if (article.ChildCount != 0 || article.ParentIdx != -1)
                    {
                        // Group scrapping only adds. Clicking a group member that is already
                        // scrapped leaves similarScrapped false, so the single-article branch
                        // below unscraps it instead.
                        if (!article.bIsScrapped)
                        {
                            int startIdx = 0;
                            Article topArticle = null;
                            Article tmp = article;
                            // For a parent, its uniqKey is the row of the group's first member;
                            // for a child, ParentIdx names that row and tmp becomes the parent,
                            // whose ChildCount sets how many rows follow. Example: a parent at row
                            // 5 with ChildCount 2 gives rows 5, 6 and 7, whichever of the three
                            // was clicked.
                            if (article.ChildCount != 0) //부모 기사 스크랩
                            {
                                startIdx = article.uniqKey;
                            }
                            else//서브 기사 스크랩
                            {
                                startIdx = article.ParentIdx;
                                tmp = (Article)lvTabPage.Items[startIdx];
                            }
                            bool isTyepArticleCase = false;
                            // Covers the parent plus its ChildCount children, hence ChildCount + 1
                            // passes.
                            for (int i = 0; i < tmp.ChildCount + 1; i++)
                            {
                                Article a2;
                                Article a = (Article)lvTabPage.Items[startIdx + i];
                                // If the row's article already has a counterpart in the scrap
                                // list, that counterpart (a2) is the one whose old links are
                                // undone. Otherwise the row's own article plays both roles.
                                Article sa = ScrapListTreeViewGrid.GetScrapGroupArticle(a.strSerial);
                                if (sa == null)
                                    a2 = a;
                                else
                                    a2 = sa;
                                if (i == 0) // 부모 기사
                                {
                                    // The first member becomes the new top. If it was a
                                    // sub-article in another scrap group, it is taken out of that
                                    // group's SubArticle list. That list is set to null when it
                                    // empties, the same rule used throughout: an empty sub list is
                                    // stored as null.
                                    if (a2.TopArticle != null)
                                    {
                                        Article a3 = a2.TopArticle;
                                        a3.SubArticle.Remove(a2);
                                        if (a3.SubArticle.Count == 0)
                                            a3.SubArticle = null;
                                        a2.strPrimaryArticleSerial = "";
                                        a2.bIsScrapped = false;
                                    }
                                    else if (a2.SubArticle != null)
                                    {
                                        // The member was itself the top of an existing scrap
                                        // group. Its first sub-article is promoted to top, takes
                                        // over the remaining sub list and becomes TopArticle and
                                        // primary serial of every remaining member, so the old
                                        // group survives without it. The flag asks for a re-sort
                                        // of the scrap list after the loop.
                                        isTyepArticleCase = true;
                                        Article a3 = a2.SubArticle[0];
                                        a2.SubArticle.RemoveAt(0);
                                        a3.TopArticle = null;
                                        a3.SubArticle = a2.SubArticle;
                                        a3.strPrimaryArticleSerial = "";
                                        foreach (Article a4 in a3.SubArticle)
                                        {
                                            a4.TopArticle = a3;
                                            a4.strPrimaryArticleSerial = a3.strSerial;
                                        }
                                        if (a3.SubArticle.Count == 0)
                                            a3.SubArticle = null;
                                        a2.bIsScrapped = false;
                                    }
                                    // The row's article is set up as the new top with a fresh,
                                    // empty sub list, so adding members in the later passes starts
                                    // from nothing and can't repeat an old entry.
                                    a.SubArticle = new ObservableCollection<Article>();
                                    a.TopArticle = null;
                                    topArticle = a;
                                }
                                else
                                {
                                    // topArticle was set in the first pass. A later member is
                                    // detached only when it hangs under a top with a different
                                    // serial; one already under the same top is simply re-added
                                    // below.
                                    if (a2.TopArticle != null && a2.TopArticle.strSerial != topArticle.strSerial)
                                    {
                                        Article a3 = a2.TopArticle;
                                        // The old top's sub list can be null here, because emptied
                                        // lists are set to null, so it is checked before Remove.
                                        if (a3.SubArticle != null)
                                        {
                                            a3.SubArticle.Remove(a2);
                                            if (a3.SubArticle.Count == 0)
                                                a3.SubArticle = null;
                                        }
                                        a2.bIsScrapped = false;
                                    }
                                    else if (a2.SubArticle != null)
                                    {
                                        isTyepArticleCase = true;
                                        Article a3 = a2.SubArticle[0];
                                        a2.SubArticle.RemoveAt(0);
                                        a3.TopArticle = null;
                                        a3.SubArticle = a2.SubArticle;
                                        a3.strPrimaryArticleSerial = "";
                                        foreach (Article a4 in a3.SubArticle)
                                        {
                                            a4.TopArticle = a3;
                                            a4.strPrimaryArticleSerial = a3.strSerial;
                                        }
                                        if (a3.SubArticle.Count == 0)
                                            a3.SubArticle = null;
                                        a2.bIsScrapped = false;
                                    }
                                    // Links the row's article under the new top from both sides.
                                    // TopArticle and strPrimaryArticleSerial point up, the top's
                                    // SubArticle list points down, and the member's own sub list
                                    // is cleared.
                                    a.TopArticle = topArticle;
                                    topArticle.SubArticle.Add(a);
                                    a.strPrimaryArticleSerial = topArticle.strSerial;
                                    a.SubArticle = null;
                                }
                                // The flag is written after the links are in place, and written
                                // false before true. For every member, including one already
                                // marked scrapped, the last write therefore moves it from false to
                                // true.
                                a.bIsScrapped = false;
                                a.bIsScrapped = true;
                            }
                            // The re-sort runs once after the loop, and only when an existing
                            // scrap group lost its top and had a member promoted.
                            if (isTyepArticleCase)
                                ScrapListTreeViewGrid.TyeScrapArticleSort(article);
                            similarScrapped = true;
                        }
                    }
                }

                if (!similarScrapped)
                {
                    // Without group scrapping, a click toggles: an unscrapped article is simply
                    // marked scrapped.
                    if (!article.bIsScrapped) // 스크랩
                    {
                        article.bIsScrapped = true;
                    }
                    else
                    {
                        // 중복 기사 스크랩 기능
                        if (setting.ArticleDuplicateScrapEnable == false)
                        {
                            // Unscrapping works on the scrap list's article found by serial. It is
                            // skipped entirely when duplicate scrapping is enabled, so in that
                            // case a click on a scrapped article changes nothing here.
                            Article ar = ScrapListTreeViewGrid.GetScrapGroupArticle(article.strSerial);
                            // A sub-article is unlinked from its top and loses its primary serial;
                            // the top keeps its other members.
                            if (ar.TopArticle != null)
                            {
                                Article a = ar.TopArticle;
                                a.SubArticle.Remove(ar);
                                if (a.SubArticle.Count == 0)
                                    a.SubArticle = null;
                                ar.TopArticle = null;
                                ar.strPrimaryArticleSerial = "";
                            }
                            else if (ar.SubArticle != null)
                            {
                                // A top with sub-articles hands its group over: the first
                                // sub-article becomes top, inherits the remaining list and becomes
                                // every remaining member's TopArticle and primary serial. Example:
                                // top T over S1, S2 and S3 leaves S1 as top over S2 and S3, and T
                                // with no sub list.
                                Article a = ar.SubArticle[0];
                                ar.SubArticle.RemoveAt(0);
                                a.TopArticle = null;
                                a.SubArticle = ar.SubArticle;
                                a.strPrimaryArticleSerial = "";
                                foreach (Article a2 in a.SubArticle)
                                {
                                    a2.TopArticle = a;
                                    a2.strPrimaryArticleSerial = a.strSerial;
                                }
                                if (a.SubArticle.Count == 0)
                                    a.SubArticle = null;
                                ar.SubArticle = null;
                                // Only this promotion path asks for a re-sort, passing the new
                                // top.
                                ScrapListTreeViewGrid.TyeScrapArticleSort(a);
                            }
                            // The flag is cleared on the looked-up article ar, which need not be
                            // the same object as the clicked row's article.
                            ar.bIsScrapped = false;
                        }
                    }
                }

                // When an article view exists, it shows the clicked article in press release mode
                // after every click that gets this far, whichever branch ran.
                if (articleViewGrid != null)
                    articleViewGrid.OpenArticleInPressReleaseMode(article);

                // Marking the preview event handled keeps the mouse-down from reaching the row's
                // ordinary handlers, so clicking the icon does not also count as a click on the
                // row.
                e.Handled = true;
                ScrapStarButtonClicked = true;
            }
            catch (Exception e2)
            {
                Trace.WriteLine(e2.Message); 
            }
        }

        private void SearchArticleSentimentIcon_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // The tooltip is filled at the moment it opens, so it shows the article's current
            // positive, neutral and negative rates. Any other sender, data context or tooltip type
            // is ignored.
            if (sender is System.Windows.Controls.Image)
            {
                Image i = (Image)sender;
                if (i.DataContext is Article)
                {
                    Article a = i.DataContext as Article;
                    if (i.ToolTip is ArticleSentimentRateGrid)
                    {
                        ((ArticleSentimentRateGrid)i.ToolTip).SetData(a.SentimentRatePos, a.SentimentRateNeu, a.SentimentRateNeg);
                    }
                }
            }
        }

        private bool CompareScrapedArticle(Article atScraping, bool bAdd = true, bool bSearchMode = true)
        {
            return false;
        }
#endregion
        #region 뉴스검색 리스트 '항목 전체선택' 버튼
        private void lvTabPage_AllSelect(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0010");
            // The button's DataContext picks the source: a SearchGroupType page or, on the total
            // tab, a SearchGroupTypeTotal page. In both cases only the page at SearchPageIndex is
            // touched.
            if (((Button)sender).DataContext is SearchGroupType)
            {
                SearchGroupType sgt = ((Button)sender).DataContext as SearchGroupType;
                if (sgt != null)
                {
                    // While the current page is marked waiting, the button does nothing.
                    if (sgt.colSearchPage[sgt.SearchPageIndex].isWaiting)
                        return;
                    foreach (Article a in sgt.colSearchPage[sgt.SearchPageIndex].colSearchArticle)
                    {
                        if (a.bIsSelected == false)
                        {
                            a.bIsSelected = true;
                        }
                    }
                }
            }
            else if (((Button)sender).DataContext is SearchGroupTypeTotal)
            {
                SearchGroupTypeTotal sgtt = ((Button)sender).DataContext as SearchGroupTypeTotal;
                if (sgtt != null)
                {
                    // The total tab has no waiting check and selects straight away.
                    foreach (Article a in sgtt.colSearchPageTotal[sgtt.SearchPageIndex].colSearchArticle)
                    {
                        if (a.bIsSelected == false)
                        {
                            a.bIsSelected = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region 뉴스검색 리스트 '항목 전체해제' 버튼
        private void lvTabPage_UnSelect(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0011");
            // Clearing works like selecting, but neither branch has a waiting check.
            if (((Button)sender).DataContext is SearchGroupType)
            {
                SearchGroupType sgt = ((Button)sender).DataContext as SearchGroupType;
                if (sgt != null)
                {
                    foreach (Article a in sgt.colSearchPage[sgt.SearchPageIndex].colSearchArticle)
                    {
                        if (a.bIsSelected)
                        {
                            a.bIsSelected = false;
                        }
                    }
                }
            }
            else if (((Button)sender).DataContext is SearchGroupTypeTotal)
            {
                SearchGroupTypeTotal sgtt = ((Button)sender).DataContext as SearchGroupTypeTotal;
                if (sgtt != null)
                {
                    foreach (Article a in sgtt.colSearchPageTotal[sgtt.SearchPageIndex].colSearchArticle)
                    {
                        if (a.bIsSelected)
                        {
                            a.bIsSelected = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region 뉴스검색 리스트 '선택항목 스크랩' 버튼
        private void lvTabPage_ScrapSelect(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0013");
            #region ### Scrap Add
            // On a search group page, the selected articles are read from the list's default
            // collection view, so they come in the order and filter that the view currently
            // applies.
            if (((Button)sender).DataContext is SearchGroupType)
            {
                ListView lvTabPage = FindVisualChildByNameT<ListView>(tcSearchResultTab, "lvTabPage");
                SearchGroupType sgt = ((Button)sender).DataContext as SearchGroupType;
                if (lvTabPage != null && sgt != null)
                {
                    // The cast to ListCollectionView gives index access to the items in view
                    // order.
                    ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(lvTabPage.ItemsSource as ObservableCollection<Article>);
                    // IsScrapSyncProcessing is raised for the whole batch and lowered only after
                    // the sync step at the end.
                    scrapData.IsScrapSyncProcessing = true;
                    List<Article> similarArticles = new List<Article>();
                    for (int i = 0; i < lcv.Count; i++)
                    {
                        Article a = lcv.GetItemAt(i) as Article;
                        // Articles with ShowPaperSearchArticleContextViewEnable false are neither
                        // scrapped nor deselected.
                        if (a.ShowPaperSearchArticleContextViewEnable)
                        {
                            // A selected, unscrapped article is a candidate. With group scrapping
                            // off it is scrapped at once; otherwise the decision waits for the
                            // group pass below.
                            if (a.bIsSelected && !a.bIsScrapped)
                            {
                                if (!setting.SimilarRelateArticleScrapEnable)
                                    a.bIsScrapped = true;
                                
                                similarArticles.Add(a);
                            }
                            // Every selected article in scope is deselected, whether it was just
                            // scrapped or was scrapped already.
                            if (a.bIsSelected)
                            {
                                a.bIsSelected = false;
                            }
                        }
                    }

                    if (setting.SimilarRelateArticleScrapEnable)
                    {
                        // 유사 기사 스크랩 기능
                        List<int> procIndex = new List<int>();
                        // Each candidate's group is handled at most once. Members of a group share
                        // Index, so after one selected member has scrapped its group, the other
                        // selected members of that group are skipped.
                        foreach (Article a in similarArticles)
                        {
                            if (procIndex.Contains(a.Index)) continue;

                            if (a.ChildCount != 0 || a.ParentIdx != -1)
                            {
                                procIndex.Add(a.Index);
                                int startIdx = 0;
                                Article topArticle = null;
                                Article tmp = a;
                                // The group walk matches the icon click handler: the first row
                                // comes from uniqKey or ParentIdx, and ChildCount + 1 rows from
                                // there are linked under it. The parent is read through the
                                // collection view, while members are read from ListView.Items at
                                // the same positions.
                                if (a.ChildCount != 0) //부모 기사 스크랩
                                {
                                    startIdx = a.uniqKey;
                                }
                                else//서브 기사 스크랩
                                {
                                    startIdx = a.ParentIdx;
                                    tmp = (Article)lcv.GetItemAt(startIdx);
                                }
                                bool isTyepArticleCase = false;
                                for (int i = 0; i < tmp.ChildCount + 1; i++)
                                {
                                    Article a2;
                                    Article a1 = (Article)lvTabPage.Items[startIdx + i];
                                    Article sa = ScrapListTreeViewGrid.GetScrapGroupArticle(a1.strSerial);
                                    if (sa == null)
                                        a2 = a1;
                                    else
                                        a2 = sa;
                                    if (i == 0) // 부모 기사
                                    {
                                        if (a2.TopArticle != null)
                                        {
                                            Article a3 = a2.TopArticle;
                                            a3.SubArticle.Remove(a2);
                                            if (a3.SubArticle.Count == 0)
                                                a3.SubArticle = null;
                                            a2.strPrimaryArticleSerial = "";
                                            a2.bIsScrapped = false;
                                        }
                                        else if (a2.SubArticle != null)
                                        {
                                            isTyepArticleCase = true;
                                            Article a3 = a2.SubArticle[0];
                                            a2.SubArticle.RemoveAt(0);
                                            a3.TopArticle = null;
                                            a3.SubArticle = a2.SubArticle;
                                            a3.strPrimaryArticleSerial = "";
                                            foreach (Article a4 in a3.SubArticle)
                                            {
                                                a4.TopArticle = a3;
                                                a4.strPrimaryArticleSerial = a3.strSerial;
                                            }
                                            if (a3.SubArticle.Count == 0)
                                                a3.SubArticle = null;
                                            a2.bIsScrapped = false;
                                        }
                                        a1.SubArticle = new ObservableCollection<Article>();
                                        a1.TopArticle = null;
                                        topArticle = a1;
                                    }
                                    else
                                    {
                                        // As in the click handler, a member is detached only when
                                        // it belongs to a group other than the new top's.
                                        if (a2.TopArticle != null && a2.TopArticle.strSerial != topArticle.strSerial)
                                        {
                                            Article a3 = a2.TopArticle;
                                            if (a3.SubArticle != null)
                                            {
                                                a3.SubArticle.Remove(a2);
                                                if (a3.SubArticle.Count == 0)
                                                    a3.SubArticle = null;
                                            }
                                            a2.bIsScrapped = false;
                                        }
                                        else if (a2.SubArticle != null)
                                        {
                                            isTyepArticleCase = true;
                                            Article a3 = a2.SubArticle[0];
                                            a2.SubArticle.RemoveAt(0);
                                            a3.TopArticle = null;
                                            a3.SubArticle = a2.SubArticle;
                                            a3.strPrimaryArticleSerial = "";
                                            foreach (Article a4 in a3.SubArticle)
                                            {
                                                a4.TopArticle = a3;
                                                a4.strPrimaryArticleSerial = a3.strSerial;
                                            }
                                            if (a3.SubArticle.Count == 0)
                                                a3.SubArticle = null;
                                            a2.bIsScrapped = false;
                                        }
                                        a1.TopArticle = topArticle;
                                        topArticle.SubArticle.Add(a1);
                                        a1.strPrimaryArticleSerial = topArticle.strSerial;
                                        a1.SubArticle = null;
                                    }
                                    // Every row of the group ends up scrapped, including members
                                    // that were not selected.
                                    a1.bIsScrapped = false;
                                    a1.bIsScrapped = true;
                                }
                                // Sorts once per group, after its loop, and only if an existing
                                // scrap group had a member promoted.
                                if (isTyepArticleCase)
                                    ScrapListTreeViewGrid.TyeScrapArticleSort(a);

                                // Called once for each processed group, in candidate order, with
                                // the candidate that triggered the group.
                                if (articleViewGrid != null)
                                    articleViewGrid.OpenArticleInPressReleaseMode(a);
                            }
                            else
                                a.bIsScrapped = true;
                        }
                    }

                    // 개별 스크랩 동기화
                    if (setting.ScrapListCloudSyncEnable)
                    {
                        // Sync receives only the selected candidates, not the unselected group
                        // members that were scrapped along with them.
                        AddArticlesToScrapGroupSync(similarArticles);
                    }

                    scrapData.IsScrapSyncProcessing = false;
                }
            }
            else if (((Button)sender).DataContext is SearchGroupTypeTotal)
            {
                // The total tab uses its own ListView and scraps the selected articles one by one,
                // with no group handling even when similar scrapping is on. The processing flag is
                // raised before the null check, so a missing ListView or context still runs sync
                // with an empty list.
                ListView lvTabPage = FindVisualChildByNameT<ListView>(tcSearchResultTotalTab, "lvTabPageTotal");
                scrapData.IsScrapSyncProcessing = true;
                List<Article> synArticles = new List<Article>();
                SearchGroupTypeTotal sgt = ((Button)sender).DataContext as SearchGroupTypeTotal;
                if (lvTabPage != null && sgt != null)
                {
                    ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(lvTabPage.ItemsSource as ObservableCollection<Article>);
                    for (int i = 0; i < lcv.Count; i++)
                    {
                        Article a = lcv.GetItemAt(i) as Article;
                        if (a.ShowPaperSearchArticleContextViewEnable)
                        {
                            if (a.bIsSelected && !a.bIsScrapped)
                            {
                                a.bIsScrapped = true;
                                synArticles.Add(a);
                            }
                            if (a.bIsSelected)
                            {
                                a.bIsSelected = false;
                            }
                        }
                    }
                }

                // 개별 스크랩 동기화
                if (setting.ScrapListCloudSyncEnable)
                {
                    AddArticlesToScrapGroupSync(synArticles);
                }

                scrapData.IsScrapSyncProcessing = false;
            }
            #endregion
        }
        #endregion

        #region 뉴스검색 리스트 '선택항목 삭제' 버튼
        private void lvTabPage_DelSelect(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0012");

            #region ### Scrap Delete 

            // Deletion only acts on a SearchGroupType context; with any other context the button
            // does nothing.
            Button del = sender as Button;
            if ((del.DataContext is SearchGroupType) == true)
            {
                SearchGroupType sgt = del.DataContext as SearchGroupType;
                if (sgt != null)
                {
                    // First pass: every type and page of the search group is scanned, not just the
                    // current page, so selected articles on other pages are deleted too.
                    foreach (SearchGroupType sgt2 in sgt.SearchGroup.colSearchGroupType)
                    {
                        try
                        {
                            foreach (SearchGroupPage page in sgt2.colSearchPage)
                            {
                                try
                                {
                                    // i is the article's position in the page, counting selected
                                    // and unselected articles. parcount, selectedFirstIdx and
                                    // parGroupIndex hold the regrouping state of the group
                                    // currently being trimmed.
                                    int i = 0;
                                    int parcount = 1;
                                    int selectedFirstIdx = 0;
                                    int? parGroupIndex = null;
                                    foreach (Article a in page.colSearchArticle)
                                    {
                                        // Each nesting level catches and logs on its own: message
                                        // with HResult, help link, source, stack trace and target
                                        // site. A failure on one article, page or type is
                                        // recorded, and the loop moves on to the next one.
                                        try
                                        {
                                            if (a.bIsSelected)
                                            {
                                                // The article is recorded with its page position and
                                                // page type. Dictionary.Add throws on a key that is
                                                // already present; the catch below then logs it, and
                                                // that article's regrouping is skipped.
                                                sgt.SearchGroup.dic_delete_ar.Add(a, new KeyValuePair<int, SearchGroupPageType>(i, sgt2.Type));
                                                // The article's group is every article in this page
                                                // with the same Index. The list still holds members
                                                // recorded earlier, because nothing is removed until
                                                // the second pass; that is why parcount counts them.
                                                List<Article> ar = page.colSearchArticle.Where(x => x.Index.Equals(a.Index)).ToList();
                                                if (ar.Count > 1)
                                                {
                                                    // A selected article from a different group resets
                                                    // the counters. parGroupIndex starts as null, so the
                                                    // first grouped article always resets.
                                                    if (parGroupIndex != a.Index)
                                                    {
                                                        parcount = 1;
                                                        selectedFirstIdx = 0;
                                                        parGroupIndex = a.Index;
                                                    }
                                                    // When the group's top is deleted, the member at
                                                    // position parcount in ar takes over. Example:
                                                    // deleting the top of a four-member group gives
                                                    // selectedFirstIdx 1, so ar[1] becomes the top.
                                                    if (a.ParentIdx.Equals(-1))
                                                    {
                                                        selectedFirstIdx = parcount;
                                                    }
                                                    // The chosen member gets ParentIdx -1, marking it as
                                                    // the group's top. When a child was deleted,
                                                    // selectedFirstIdx still points at the current top,
                                                    // so this only rewrites it.
                                                    ar[selectedFirstIdx].ParentIdx = -1;
                                                    if (a.ParentIdx.Equals(-1))
                                                    {
                                                        // Later members are pointed at the new top through
                                                        // its uniqKey.
                                                        for (int j = selectedFirstIdx + 1; j < ar.Count; j++)
                                                        {
                                                            ar[j].ParentIdx = ar[selectedFirstIdx].uniqKey;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Removing a child closes the gap in uniqKey
                                                        // numbering. Each later member moves down by one,
                                                        // so the keys stay consecutive.
                                                        int resetStartCount = 1;
                                                        foreach (Article aa in ar)
                                                        {
                                                            if (aa.uniqKey > a.uniqKey)
                                                            {
                                                                aa.uniqKey -= resetStartCount;
                                                            }
                                                        }
                                                    }
                                                    // A group of two leaves a single survivor, which
                                                    // becomes a plain article with no children.
                                                    if (ar.Count == 2)
                                                    {
                                                        ar[selectedFirstIdx].ChildCount = 0;
                                                        ar[selectedFirstIdx].IsGroupSubArticle = false;
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the remaining top takes the group's fold
                                                        // state from the first member and is given the fixed
                                                        // GeometryData path.
                                                        ar[selectedFirstIdx].bIsFolded = ar[0].bIsFolded;
                                                        ar[selectedFirstIdx].GeometryData = "M2.5,0 L0,2.5 L2.5,2.5Z";
                                                        // The new child count leaves out the new top and the
                                                        // members already removed. For example, with four
                                                        // members and parcount 1 the count is 4 - 2 = 2, and
                                                        // parcount then becomes 2 for the next selected
                                                        // member of this group.
                                                        ar[selectedFirstIdx].ChildCount = ar.Count - (1 + parcount++);
                                                        ar[selectedFirstIdx].IsGroupSubArticle = true;
                                                    }
                                                }
                                            }
                                        } catch (Exception e2)
                                        {
                                            Trace.WriteLine(e2.Message);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, e2.Message + " (Error Code : 0x" + e2.HResult.ToString("X8") + ")");
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e2.HelpLink);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e2.Source);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e2.StackTrace);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e2.TargetSite?.ToString());
                                        }
                                        // i advances outside the try, so positions stay correct
                                        // even when an article's handling throws.
                                        i++;
                                    }

                                }
                                catch (Exception e3)
                                {
                                    Trace.WriteLine(e3.Message);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, e3.Message + " (Error Code : 0x" + e3.HResult.ToString("X8") + ")");
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e3.HelpLink);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e3.Source);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e3.StackTrace);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e3.TargetSite?.ToString());
                                }
                            }
                        }
                        catch (Exception e4)
                        {
                            Trace.WriteLine(e4.Message);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, e4.Message + " (Error Code : 0x" + e4.HResult.ToString("X8") + ")");
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e4.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e4.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e4.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e4.TargetSite?.ToString());
                        }
                    }

                    {
                        // Bindings on HasDeletedItems are notified before the articles leave the
                        // pages.
                        sgt.SearchGroup.OnPropertyChanged("HasDeletedItems");
                        // Second pass. Removal waits until here because removing from
                        // colSearchArticle while the first pass enumerates it would break that
                        // enumeration. Every recorded article is tried against every page, and
                        // Remove on a page that lacks the article just returns false.
                        foreach (SearchGroupType sgt2 in sgt.SearchGroup.colSearchGroupType)
                        {
                            try 
                            { 
                                foreach (SearchGroupPage page in sgt2.colSearchPage)
                                {
                                    try
                                    {
                                        // The dictionary is read through sgt2.SearchGroup here and
                                        // is not cleared, so the recorded positions and types
                                        // remain after the articles leave the pages.
                                        foreach (var v in sgt2.SearchGroup.dic_delete_ar)
                                        {
                                            try
                                            {
                                                // Each removed article is deselected first, so none
                                                // leaves the page still marked selected.
                                                v.Key.bIsSelected = false;
                                                page.colSearchArticle.Remove(v.Key);
                                            }
                                            catch (Exception e6)
                                            {
                                                Trace.WriteLine(e6.Message);
                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, e6.Message + " (Error Code : 0x" + e6.HResult.ToString("X8") + ")");
                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e6.HelpLink);
                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e6.Source);
                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e6.StackTrace);
                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e6.TargetSite?.ToString());
                                            }
                                        }
                                    }
                                    catch (Exception e7)
                                    {
                                        Trace.WriteLine(e7.Message);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, e7.Message + " (Error Code : 0x" + e7.HResult.ToString("X8") + ")");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e7.HelpLink);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e7.Source);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e7.StackTrace);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e7.TargetSite?.ToString());
                                    }
                                }
                            }
                            catch (Exception e5)
                            {
                                Trace.WriteLine(e5.Message);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, e5.Message + " (Error Code : 0x" + e5.HResult.ToString("X8") + ")");
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e5.HelpLink);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e5.Source);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e5.StackTrace);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e5.TargetSite?.ToString());
                            }
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region 뉴스검색 리스트 '선택항목 엑셀로 저장' 버튼
        private void lvTabPage_SaveToExcelFile(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0014");
            List<Article> ExportArticleList = new List<Article>();
            // Only a SearchGroupType context is handled. Any other context leaves the list empty,
            // and the method ends without a dialog or message.
            SearchGroupType sgt = ((Button)sender).DataContext as SearchGroupType;
            if (sgt != null)
            {
                // 선택 항목 (Page 무관)
                foreach (SearchGroupType sgt2 in sgt.SearchGroup.colSearchGroupType)
                {
                    foreach (SearchGroupPage page in sgt2.colSearchPage)
                    {
                        foreach (Article a in page.colSearchArticle)
                        {
                            // Selected articles are gathered from every type and page. Duplicates
                            // are matched by serial, so the same article in two pages or types is
                            // exported once, from its first occurrence.
                            if (a.bIsSelected && !ExportArticleList.Exists(x => x.strSerial == a.strSerial))
                            {
                                ExportArticleList.Add(a);
                            }
                        }
                    }
                }
            }
            INI tmpini = new INI("Setting", ui.strID);
            // The save type is read up front because the failure message below is shown only when
            // it equals 2.
            int nSaveType = setting.nExcelSaveType;
            if (ExportArticleList.Count > 0)
            {
                try
                {
                    DateTime dTime = DateTime.Now;
                    // The dialog opens in the last save folder, falling back to the desktop when
                    // none is stored or the stored folder no longer exists.
                    string path = Properties.Settings.Default.LastFileSavePath;
                    if (path == "")
                        path = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    else
                    {
                        if (System.IO.Directory.Exists(path) == false)
                        {
                            path = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        }
                    }

                    // The custom dialog carries an ExcelSaveOptionControl. The file name defaults
                    // to a fixed prefix plus today's date in yyyy-MM-dd form, with .xlsx as the
                    // default extension.
                    SaveFileDialog<ExcelSaveOptionControl> sfd5 = new SaveFileDialog<ExcelSaveOptionControl>(false, 2);
                    sfd5.Filter = "Excel File (.xlsx)|*.xlsx|Excel CSV File (.csv)|*.csv";
                    sfd5.FileName = "검색기사_" + dTime.ToString("yyyy-MM-dd");
                    sfd5.DefaultExt = ".xlsx";
                    sfd5.Title = "다른 이름으로 파일 저장";
                    sfd5.CheckPathExists = true;
                    sfd5.FileDlgStartLocation = AddonWindowLocation.Bottom;
#pragma warning disable CS0618
                    sfd5.FileDlgDefaultViewMode = WpfCustomFileDialog.NativeMethods.FolderViewMode.Tiles;
#pragma warning restore CS0618
                    sfd5.FileDlgOkCaption = "저장";
                    sfd5.InitialDirectory = path;
                    sfd5.FixedSize = false;
                    if (sfd5.ShowDialog(this) == true)
                    {
                        List<string> strHeaders = new List<string>();
                        // Column headers come from the lvSearchLayerArticleListColumn setting,
                        // split on underscores with empty pieces dropped.
                        foreach (string s in Properties.Settings.Default["lvSearchLayerArticleListColumn"].ToString().Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
                            strHeaders.Add(s);

                        ExcelExportUtil eeu = new ExcelExportUtil(this);
                        // Passes the chosen file name and the export flags from settings; the last
                        // save folder setting is not updated here.
                        eeu.ArticleListToExcelFileOnBackground(ExportArticleList, sfd5.FileName,
                            setting.bOnlieArticleSaveExcelUrlInTitle, setting.bExcelIncludeStatistic, strHeaders, true);
                    }
                }
                catch (Exception e2)
                {
                    // On failure the window is activated again, the message appears only for save
                    // type 2, and the gathered list is cleared.
                    Activate();
                    if (nSaveType.Equals(2))
                        CustomMessageBox.Show("선택기사 엑셀 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    ExportArticleList.Clear();
                    Trace.WriteLine(e2.Message);
                }
            }
        }
        #endregion

        #region 뉴스검색 리스트 '선택항목 PDF파일로 저장' 버튼
        private void buttonlvTabPageSaveToPDFFile_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("S-007-B-0015");
            try
            {
                List<Article> ExportArticleList = new List<Article>();
                // PDF export takes only selected paper articles from every type and page.
                // Duplicates are matched by reference rather than by serial as in the Excel
                // export, so two distinct objects with the same serial are both included.
                SearchGroupType sgt = ((Button)sender).DataContext as SearchGroupType;
                if (sgt != null)
                {
                    // 선택 항목 (Page 무관)
                    foreach (SearchGroupType sgt2 in sgt.SearchGroup.colSearchGroupType)
                    {
                        foreach (SearchGroupPage page in sgt2.colSearchPage)
                        {
                            foreach (Article a in page.colSearchArticle)
                            {
                                if (a.bIsSelected && a.nArticleMode == ArticleMode.PaperArticle && !ExportArticleList.Contains(a))
                                {
                                    ExportArticleList.Add(a);
                                }
                            }
                        }
                    }
                }

                // A WinForms folder picker chooses the target folder; when no paper article is
                // selected, the user gets a message instead.
                if (ExportArticleList.Count > 0)
                {
                    var dlg = new System.Windows.Forms.FolderBrowserDialog();
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        ArticleSaveToPdfUtil astpUtil = new ArticleSaveToPdfUtil(this);
                        astpUtil.ArticleSaveToPdf(ExportArticleList, dlg.SelectedPath);
                    }
                }
                else
                {
                    CustomMessageBox.Show("선택한 지면기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
                }
            }
            catch (Exception e2)
            {
                Trace.WriteLine(e2.Message);
            }
        }

        private void buttonlvTabPageSaveToPDFFile_Loaded(object sender, RoutedEventArgs e)
        {
            // Visibility is decided when the button loads, from SearchPDFSaveEnable; a later
            // change to the setting takes effect only after the button loads again.
            if (setting.SearchPDFSaveEnable)
            {
                ((Button)sender).Visibility = Visibility.Visible;
            }
            else
            {
                ((Button)sender).Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
