/*
 * Static helpers behind a page-based article layout editor. Every member reaches the first
 * MainWindow found in the application and works on its scrapData pages, their article collections
 * and the editor controls. Page operations insert, rotate, remove and reorder ScrapPage objects,
 * record work entries through ScrapWorkUtil, then raise OnPropertyChanged and refresh the page
 * list view so bound views follow. Article operations align, move, cut, group, re-order, fit and
 * place FennevelArticle instances on the page that CurrentEditPage resolves from whichever editor
 * is visible. The batch-add methods run a progress window on its own STA thread, drive it with
 * window messages through the shared send_param handle, and await between articles so the UI
 * thread keeps pumping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using static TelriTix.MainWindow;

namespace TelriTix
{
    /// <summary>
    /// Placement policy passed through the batch-add methods. With any mode other than
    /// OneArticleToThisPage, the public AddFennevelArticle first moves to a new page when the
    /// current page already holds articles. OneArticleToOnePage makes the per-article helpers open
    /// a fresh page whenever the current one is occupied. NArticleToOnePage keeps adding to one
    /// page, packs each article with AutoNArragne and realigns the whole block at the end.
    /// </summary>
    public enum AddArticleMode
    {
        OneArticleToOnePage,
        OneArticleToThisPage,
        NArticleToOnePage,        
    }

    /// <summary>
    /// Holds no state of its own apart from send_param. Everything else is read through the window
    /// property on each call, so behaviour always follows the main window's current scrapData,
    /// settings and editor visibility.
    /// </summary>
    public static class ScrapPageUtil
    {
        /// <summary>
        /// Application-defined message ids sent to the progress window through Util.SendMessage.
        /// 1024 is the Win32 WM_USER base, so all four ids sit in the private message range above
        /// it. The sequence used below is START from the progress thread, then SETMESSAGE, SETCOUNT
        /// after each article and CLOSE at the end.
        /// </summary>
        private const uint WM_PROGRESS_CLOSE = 1024;
        private const uint WM_PROGRESS_SETCOUNT = 1025;
        private const uint WM_PROGRESS_START = 1026;
        private const uint WM_PROGRESS_SETMESSAGE = 1028;

        /// <summary>
        /// 메인 윈도우 핸들러
        /// </summary>
        /// 
        public static MainWindow window
        {
            // Walks Application.Current.Windows on every access and returns the first MainWindow
            // it meets, or null when none is open. Nothing is cached, so a newly opened main
            // window is picked up at once. Callers dereference the result directly, so they fail
            // with a NullReferenceException when no MainWindow exists.
            get
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window is MainWindow)
                        return (MainWindow)window;
                }
                return null;
            }
        }

        /// <summary>
        /// True while any LoadingWindow is open, such as the one shown by the article cut. The
        /// CurrentEditPage setter reads it to decide between changing the selection at once and
        /// dispatching the change.
        /// </summary>
        public static bool IsLoadingWindow
        {
            get
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window is LoadingWindow)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 현재 선택된 지면 기사들 In 지면
        /// </summary>
        public static ObservableCollection<FennevelArticle> colSelectedFennevelArticles
        {
            get
            {
                // A new collection is built on each read. Toggling Selected on its items changes
                // the articles but not the collection, and reading the property again rebuilds it
                // from scratch. Page articles come first, page by page, then the selected articles
                // that sit on the canvas without a page.
                ObservableCollection<FennevelArticle> colSelectedArticle = new ObservableCollection<FennevelArticle>();

                try
                {
                    // When window or scrapData is missing, the exception is caught below and the
                    // articles gathered so far are still returned, so callers get an empty or
                    // partial collection instead of an error.
                    foreach(ScrapPage page in window.scrapData.colScrapPage)
                    {
                        foreach(FennevelArticle article in page.colScrapArticle)
                        {
                            if (article.Selected)
                                colSelectedArticle.Add(article);
                        }
                    }
                    // colOnScrapCanvasArticle holds articles with no parent page. Grouping and
                    // ungrouping below move articles into it when their ParentScrapPage is null.
                    foreach (FennevelArticle article in window.scrapData.colOnScrapCanvasArticle)
                    {
                        if (article.Selected)
                            colSelectedArticle.Add(article);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }

                return colSelectedArticle;
            }
        }

        // 선택된 기사 선택 해제
        public static void ClearSelectedFennevelArticle()
        {
            try
            {
                // Loops over the snapshot that colSelectedFennevelArticles returns. Clearing
                // Selected inside the loop therefore does not change the collection being
                // enumerated.
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    article.Selected = false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Inserts a new page right after the given one, or at the end when it is null or not
        /// found.
        /// </summary>
        public static ScrapPage InsertScrapPage(ScrapPage scrapPage)
        {
            if (scrapPage == null)
                return AddScrapPage();

            // IndexOf returns -1 for an unknown page, so +1 gives 0 and the page is inserted at
            // the front.
            return InsertScrapPage(window.scrapData.colScrapPage.IndexOf(scrapPage) + 1);
        }

        /// <summary>
        /// Accepts 0 to Count inclusive. Count appends, and the new page becomes CurrentEditPage.
        /// The setter only acts when an editor is visible, so the page is always inserted but is
        /// selected only in that case.
        /// </summary>
        public static ScrapPage InsertScrapPage(int index)
        {
            // An out-of-range index appends at the end instead of throwing.
            if (index < 0)
                return AddScrapPage();
            // Count itself is allowed and inserts at the end. Only indexes past it take the
            // AddScrapPage fallback, which calls back here with Count and so cannot loop.
            if (index > window.scrapData.colScrapPage.Count)
                return AddScrapPage();

            // Returned as is. It is null when the ScrapPage constructor throws, which callers such
            // as AddScrapPage pass straight on.
            ScrapPage page = null;

            try
            {
                // The four page margins come from the user settings and are passed into each new
                // page's constructor. Each page gets the values current at its creation.
                int nPageOffsetLeft = window.setting.nPageOffsetLeft;
                int nPageOffsetTop = window.setting.nPageOffsetTop;
                int nPageOffsetRight = window.setting.nPageOffsetRight;
                int nPageOffsetBottom = window.setting.nPageOffsetBottom;

                // With default rotation on, the width and height are swapped and nRotate is 1.
                if (!window.setting.bScrapPageDefaultRotate)
                {
                    // Default orientation: the stored default width and height are passed in
                    // order, and nRotate is not touched here.
                    page = new ScrapPage(window.scrapData.nDefaultPageSizeWidth, window.scrapData.nDefaultPageSizeHeight, window.scrapData, nPageOffsetLeft, nPageOffsetTop, nPageOffsetRight, nPageOffsetBottom); // 한번 기본값으로 설정하고
                }
                else
                {
                    // Rotated default: width and height are passed swapped, so a 1000 x 1400
                    // default produces a 1400 x 1000 page flagged with nRotate 1, matching the
                    // convention RotateScrapPage keeps.
                    page = new ScrapPage(window.scrapData.nDefaultPageSizeHeight, window.scrapData.nDefaultPageSizeWidth, window.scrapData, nPageOffsetLeft, nPageOffsetTop, nPageOffsetRight, nPageOffsetBottom);
                    page.nRotate = 1;
                }

                // No work entry is recorded for the very first page, so the initial page cannot be
                // undone away.
                if (window.scrapData.colScrapPage.Count > 0)
                    ScrapWorkUtil.AddScrapPageWork(page, true);

                // The page is inserted before the property notification so listeners of
                // colScrapPage already see it. ObservableCollection also raises its own collection
                // change for the insert.
                window.scrapData.colScrapPage.Insert(index, page);
                window.scrapData.OnPropertyChanged("colScrapPage");
                // Selecting the new page is what lets the add methods below keep working on it
                // through CurrentEditPage.
                CurrentEditPage = page;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return page;
        }

        /// <summary>
        /// Keeps at least one page and selects it. A sole existing page becomes current.
        /// </summary>
        public static void EmptyCheckScrapPage()
        {
            // With an empty document a page is created and selected, so editing code that reads
            // CurrentEditPage always has a page to work on.
            if (window.scrapData.colScrapPage.Count == 0)
            {
                CurrentEditPage = AddScrapPage();
            }
            else if (window.scrapData.colScrapPage.Count == 1)
            {
                CurrentEditPage = window.scrapData.colScrapPage[0];
            }
            // With two or more pages the current selection is left alone and only marked selected.
            // Nothing happens if no editor is visible, because CurrentEditPage is then null.
            if (CurrentEditPage != null)
                CurrentEditPage.isSelected = true;
        }

        public static ScrapPage AddScrapPage()
        {
            // Passing Count makes InsertScrapPage take its normal insert path at the end, not the
            // out-of-range fallback that calls AddScrapPage again.
            return InsertScrapPage(window.scrapData.colScrapPage.Count);
        }

        // 페이지 회전(기본)
        public static void RotateScrapPages(ICollection<ScrapPage> scrapPages)
        {
            // A null collection does nothing. An empty one runs no rotations but may still start
            // the grid refresh timer.
            if (scrapPages == null)
                return;

            // Each page is rotated and recorded on its own, so a batch produces one work entry per
            // page.
            foreach (ScrapPage item in scrapPages)
            {
                RotateScrapPage(item);
            }

            // Only the single editor gets a deferred paper grid refresh through the main window's
            // timer. The multi editor is not refreshed here.
            if (IsVisibleSingleEditor)
            {
                window.StartPaperGridRefreshTimer();
            }
        }
        /// <summary>
        /// Toggles between portrait and landscape using nRotate. The size is forced so that nRotate
        /// 0 ends with height ≥ width and 1 ends with width ≥ height, whatever the swap produced.
        /// </summary>
        public static void RotateScrapPage(ScrapPage scrapPage)
        {
            if (scrapPage == null)
                return;

            // Errors from the work entry or a size setter are logged, and the page may then keep
            // part of its changes.
            try
            {
                // The work entry is added before any size changes, so whatever it reads from the
                // page is the state before rotation.
                ScrapWorkUtil.AddScrapPageWork(scrapPage,
                    bRotatePage: true);                

                // swappedWidth and swappedHeight are the size after a plain 90° turn. The branches
                // below then force the orientation implied by the new nRotate, whatever the stored
                // size was.
                int swappedWidth = scrapPage.nPageSizeHeight;
                int swappedHeight = scrapPage.nPageSizeWidth;

                // From landscape to portrait. Example: a stored 1400 x 1000 page gives
                // swappedWidth 1000 and swappedHeight 1400. Since 1000 < 1400 it becomes 1000 x
                // 1400 and nRotate 0.
                if (scrapPage.nRotate == 1)
                {
                    if (swappedWidth < swappedHeight)
                    {
                        scrapPage.nPageSizeHeight = swappedHeight;
                        scrapPage.nPageSizeWidth = swappedWidth;
                    }
                    else
                    {
                        // Reached when the stored size was already portrait while flagged 1, or
                        // square. The assignment restores the stored size. Example: stored 1000 x
                        // 1400 gives swappedWidth 1400 ≥ 1000, so it stays 1000 x 1400 and only
                        // nRotate changes.
                        scrapPage.nPageSizeHeight = swappedWidth;
                        scrapPage.nPageSizeWidth = swappedHeight;
                    }
                    scrapPage.nRotate = 0;
                }
                else
                {
                    // From portrait to landscape. Example: stored 1000 x 1400 gives swappedWidth
                    // 1400 > swappedHeight 1000, so the page becomes 1400 x 1000 and nRotate 1.
                    if (swappedWidth > swappedHeight)
                    {
                        scrapPage.nPageSizeHeight = swappedHeight;
                        scrapPage.nPageSizeWidth = swappedWidth;
                    }
                    else
                    {
                        // Reached when the stored size was already landscape while flagged 0, or
                        // square. The stored size is restored, so only nRotate flips to 1.
                        scrapPage.nPageSizeHeight = swappedWidth;
                        scrapPage.nPageSizeWidth = swappedHeight;
                    }
                    scrapPage.nRotate = 1;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Removes pages together with every article placed on them. Each page except the last
        /// remaining one gets a removal work entry, and the document never ends up without a page.
        /// </summary>
        public static void RemoveScrapPages(ICollection<ScrapPage> scrapPages)
        {
            if (scrapPages == null)
                return;

            // IsScrapPageRemoving stays true during removal so change handlers can tell removal
            // apart from other edits. It is reset even after an error, but the inner loop can stop
            // early.
            window.scrapData.IsScrapPageRemoving = true;

            try
            {
                // Copies the input first, since it may be the live selection collection that the
                // removals below modify.
                List<ScrapPage> ColScrapPages = new List<ScrapPage>();
                foreach (ScrapPage item in scrapPages)
                    ColScrapPages.Add(item);

                // Works on the copied list, so removing pages from colScrapPage and from the
                // selection cannot disturb this loop.
                foreach (ScrapPage page in ColScrapPages)
                {
                    // Each placed article is detached through its parent Article's removal method,
                    // with the flags true and false. The Clear after the loop empties whatever is
                    // left in the page's own list.
                    foreach (FennevelArticle article in page.colScrapArticle)
                    {
                        article.ParentArticle.RemoveFennevelAritcleAndPage(article, true, false);
                    }

                    page.colScrapArticle.Clear();

                    // The last remaining page is not recorded as a work entry. If every page is
                    // removed, a fresh empty page is added below.
                    if (window.scrapData.colScrapPage.Count > 1)
                    {
                        ScrapWorkUtil.AddScrapPageWork(page,
                            bRemovePage: true);
                    }

                    try
                    {
                        // The page is removed and also dropped from the single editor's
                        // multi-selection, so CurrentEditPage_SelectedPages cannot hand out a
                        // deleted page afterwards.
                        window.scrapData.colScrapPage.Remove(page);
                        if (window.colSelectedPages.Contains(page))
                            window.colSelectedPages.Remove(page);
                    }
                    catch (Exception e)
                    {
                        // A failure on one page is logged and the loop goes on with the next page.
                        Trace.WriteLine(e.Message);
                    }
                }

                // One notification for the whole batch instead of one per page.
                window.scrapData.OnPropertyChanged("colScrapPage");

                // Removing every page leaves an empty document, so a fresh page is appended and
                // becomes current, if an editor is visible.
                if (window.scrapData.colScrapPage.Count == 0)
                    AddScrapPage();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            // Reset outside the try, so it is cleared whether removal finished or failed.
            window.scrapData.IsScrapPageRemoving = false;

            // The page and article list view is refreshed once, after the flag is cleared.
            window.OnPageArticleListViewRefresh();
        }

        // 페이지 이동
        public static void MoveScrapPages(ICollection<ScrapPage> scrapPages, ScrapPage TargetPage, bool bFront)
        {
            // Moves each page next to TargetPage: in front of it when bFront is true, otherwise
            // after it. No index adjustment is made for pages that sat before the target.
            int nCount = 0;
            int nIndex = 0;

            try
            {
                foreach (ScrapPage item in scrapPages)
                {
                    // The target's index is re-read on each pass because the earlier moves shift
                    // it. nCount keeps later pages after earlier ones when inserting behind the
                    // target.
                    nIndex = window.scrapData.colScrapPage.IndexOf(TargetPage);
                    // Example: pages A B C D, moving D with bFront true toward B. nIndex is 1,
                    // removing D gives A B C, and inserting at 1 gives A D B C.
                    nIndex += nCount;
                    // The work entry receives the destination index before the page is taken out
                    // of the collection.
                    ScrapWorkUtil.AddScrapPageWork(item,
                        nNewIndex: nIndex);

                    // The flag is set only around Remove, so that Remove is not treated as a
                    // deletion.
                    window.scrapData.IsScrapPageRemoving = true;
                    window.scrapData.colScrapPage.Remove(item);
                    window.scrapData.IsScrapPageRemoving = false;
                    // Inserted at the index computed before Remove. Pages moved earlier in the
                    // batch have already shifted the target, which the IndexOf on the next pass
                    // picks up.
                    window.scrapData.colScrapPage.Insert(nIndex, item);

                    if (bFront == false)
                        nCount++;
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop. Pages already moved stay moved, and the notification
                // and list refresh below still run.
                Trace.WriteLine(e.Message);
            }

            window.scrapData.OnPropertyChanged("colScrapPage");
            window.OnPageArticleListViewRefresh();
        }

        /// <summary>
        /// Swaps with the neighbour. At either end, ObservableCollection.Move throws and the error
        /// is only logged.
        /// </summary>
        public static void MoveScrapShift(int MovePageIndex, bool IsToFront)
        {
            // Swaps the page at MovePageIndex with its neighbour through
            // ObservableCollection.Move. That yields a single Move change instead of a remove and
            // an insert.
            try
            {
                int TargetIndex = MovePageIndex;

                if (IsToFront == true)
                {
                    // Example: MovePageIndex 3 with IsToFront true moves the page to index 2, and
                    // the page that was at 2 becomes 3.
                    TargetIndex -= 1;
                }
                else
                {
                    TargetIndex += 1;
                }

                window.scrapData.colScrapPage.Move(MovePageIndex, TargetIndex);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // Runs even after a failed Move, so bound views refresh either way.
            window.scrapData.OnPropertyChanged("colScrapPage");
            window.OnPageArticleListViewRefresh();

        }

        //Move전용입니다.
        public static void MoveScrapPages_Temp(ICollection<ScrapPage> scrapPages, ScrapPage TargetPage, bool bFront,bool bAdd, bool bSub)
        {
            // Variant of MoveScrapPages with an index fix-up for pages that precede the target. It
            // is used for drag moves, and bAdd and bSub adjust the front insert position.
            int nCount = 0;
            int nIndex = 0;

            try
            {
                foreach (ScrapPage item in scrapPages)
                {
                    nIndex = window.scrapData.colScrapPage.IndexOf(TargetPage);

                    // nCount adds one slot per page already placed behind the target, so several
                    // pages keep their input order.
                    nIndex += nCount;

                    // After the page is removed, a target that came before it shifts down by one.
                    // This is compensated here.
                    if (window.scrapData.colScrapPage.IndexOf(item) < nIndex)
                    {
                        nIndex -= 1;
                    }
                    
                    // With bFront false the page goes one past the target. Example: pages A B C D,
                    // moving A behind C. nIndex starts at 2, drops to 1 because A precedes C, and
                    // rises back to 2. Removing A gives B C D, and inserting at 2 gives B C A D.
                    if (bFront == false)
                    {
                        nIndex += 1;
                    }

                    // In front of the target, bSub moves the page one slot later. bAdd then takes
                    // that step back, so bSub and bAdd together leave nIndex unchanged. bAdd alone
                    // has no effect.
                    if(bFront == true)
                    {
                        if (bSub == true)
                        {
                            nIndex += 1;

                            if (bAdd == true)
                            {
                                nIndex -= 1; //타겟이 앞에서 빠진상태기 때문에 Add 한경우 본래의 위치로 돌아가져야한다.
                            }

                        }
                    }


                    // The work entry records the final corrected index, before the page is removed
                    // and inserted.
                    ScrapWorkUtil.AddScrapPageWork(item,
                        nNewIndex: nIndex);

                    // The removing flag is set around Remove only, so handlers watching it treat
                    // this as a move, not a deletion.
                    window.scrapData.IsScrapPageRemoving = true;
                    window.scrapData.colScrapPage.Remove(item);
                    window.scrapData.IsScrapPageRemoving = false;
                    window.scrapData.colScrapPage.Insert(nIndex, item);

                    if (bFront == false)
                        nCount++;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // Notification and refresh run once after the batch, even when a move failed.
            window.scrapData.OnPropertyChanged("colScrapPage");
            window.OnPageArticleListViewRefresh();
        }

        #region 선택된 지면 기사들 In 지면 정렬

        ///선택된 기사 In 지면    수평 - 왼쪽
        public static void FennevelArticles_HorAlignLeft(FennevelArticle article)
        {
            // Left-aligns one article inside its page's printable area by setting only its X. Y
            // stays as it is.
            try
            {
                // An article without a page is aligned against the current edit page. If that is
                // null too, the dereference below throws and the error is only logged.
                ScrapPage ParentPage = null;
                if (article.ParentScrapPage == null)
                    ParentPage = CurrentEditPage;
                else
                    ParentPage = article.ParentScrapPage;

                System.Windows.Point pt = article.pointOnPagePixel;
                // X is set to the left offset with no look at rotation or side extents, unlike the
                // center and right variants below.
                pt.X = ParentPage.OffsetLeftTop.Width;

                // Point is a struct, so the modified copy must be written back. That assignment is
                // what goes through the pointOnPagePixel setter.
                article.pointOnPagePixel = pt;                
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들  수평 - 왼쪽
        public static void SelectedFennevelArticles_HorAlignLeft()
        {
            // Applies the single-article helper to each selected article. Each helper catches its
            // own errors, so one failure does not stop the others.
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    FennevelArticles_HorAlignLeft(article);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사 In 지면  수평 - 가운데
        public static void FennevelArticles_HorAlignCenter(FennevelArticle article)
        {
            // Centres one article horizontally inside the printable width. The visible width or
            // height is chosen by rotation.
            try
            {
                ScrapPage ParentPage = null;
                if (article.ParentScrapPage == null)
                    ParentPage = CurrentEditPage;
                else
                    ParentPage = article.ParentScrapPage;

                // Printable width is the page width minus both horizontal offsets. Example: page
                // 1000 with 50 px offsets on each side gives 900.
                Double PageWidth = ParentPage.nPageSizeWidth - ParentPage.OffsetLeftTop.Width - ParentPage.OffsetRightBottom.Width;

                System.Windows.Point pt = article.pointOnPagePixel;
                // Rotation 0 and 2 use width values on X. Rotation 1 and 3 use the height values,
                // with the head and tail extents along X. Any other value leaves X unchanged.
                switch (article.nRotateArticle)
                {
                    case 0:
                    case 2:
                        // Centers horizontally within the printable width: (printable width − side
                        // extents − visible width) / 2, plus the left offset. For rotation 1 or 3
                        // the vertical extents run along X.
                        pt.X = (PageWidth - article.dLeftWidthPixel - article.dRightWidthPixel - article.ArticleWidthOnPage) / 2;
                        // Example: printable 900, no extents, visible width 300. (900 − 300) / 2 =
                        // 300, and adding a 50 px left offset gives X 350.
                        pt.X += ParentPage.OffsetLeftTop.Width;
                        break;
                    case 1:
                    case 3:
                        pt.X = (PageWidth - article.dHeadHeightPixel - article.dTailHeightPixel - article.ArticleHeightOnPage) / 2;
                        pt.X += ParentPage.OffsetLeftTop.Width;
                        break;

                }

                article.pointOnPagePixel = pt;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들  수평 - 가운데
        public static void SelectedFennevelArticles_HorAlignCenter()
        {
            // Runs the horizontal centre helper for each selected article. The selection is
            // rebuilt once for the loop.
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    FennevelArticles_HorAlignCenter(article);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사 In 지면    수평 - 오른쪽
        public static void FennevelArticles_HorAlignRight(FennevelArticle article)
        {
            // Right-aligns one article so its full footprint, with both side extents, ends at the
            // right offset.
            try
            {
                ScrapPage ParentPage = null;
                if (article.ParentScrapPage == null)
                    ParentPage = CurrentEditPage;
                else
                    ParentPage = article.ParentScrapPage;

                // Right edge of the printable area. The article's right edge is placed on it.
                Double PageWidth = ParentPage.nPageSizeWidth - ParentPage.OffsetRightBottom.Width;

                // Example: page 1000 with a 50 px right offset gives 950. An article 300 wide with
                // 10 px side extents on each side then lands at X 950 − 20 − 300 = 630.
                System.Windows.Point pt = article.pointOnPagePixel;
                // For rotation 1 and 3 the height with head and tail takes the place of the width.
                // Other rotation values leave X unchanged.
                switch (article.nRotateArticle)
                {
                    case 0:
                    case 2:
                        pt.X = PageWidth - article.dLeftWidthPixel - article.dRightWidthPixel - article.ArticleWidthOnPage;
                        break;
                    case 1:
                    case 3:
                        pt.X = PageWidth - article.dHeadHeightPixel - article.dTailHeightPixel - article.ArticleHeightOnPage;
                        break;
                }
                article.pointOnPagePixel = pt;
                
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들  수평 - 오른쪽
        public static void SelectedFennevelArticles_HorAlignRight()
        {
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    FennevelArticles_HorAlignRight(article);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사 In 지면    수직 - 위
        public static void SelectedFennevelArticles_VerAlignTop()
        {
            // Top alignment done inline, with the same fallback to the current page as the other
            // helpers. There is no separate per-article method for it.
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    ScrapPage ParentPage = null;
                    if (article.ParentScrapPage == null)
                        ParentPage = CurrentEditPage;
                    else
                        ParentPage = article.ParentScrapPage;

                    System.Windows.Point pt = article.pointOnPagePixel;
                    // Only the top offset is used. Rotation and head extents are not considered,
                    // mirroring the left alignment.
                    pt.Y = ParentPage.OffsetLeftTop.Height;

                    article.pointOnPagePixel = pt;                    
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사 In 지면    수직 - 가운데
        public static void FennevelArticles_VerAlignCenter(FennevelArticle article)
        {
            // Centres one article vertically in the printable height. For rotation 1 and 3 the
            // width values run along Y.
            try
            {
                ScrapPage ParentPage = null;
                if (article.ParentScrapPage == null)
                    ParentPage = CurrentEditPage;
                else
                    ParentPage = article.ParentScrapPage;

                // Printable height is the page height minus the top and bottom offsets. Example:
                // 1400 with 50 px each gives 1300.
                Double PageHeight = ParentPage.nPageSizeHeight - ParentPage.OffsetLeftTop.Height - ParentPage.OffsetRightBottom.Height;

                System.Windows.Point pt = article.pointOnPagePixel;
                switch (article.nRotateArticle)
                {
                    case 0:
                    case 2:
                        // Example: printable 1300, head 30, tail 20 and visible height 500. (1300
                        // − 550) / 2 = 375, and the top offset is added after.
                        pt.Y = (PageHeight - article.dHeadHeightPixel - article.dTailHeightPixel - article.ArticleHeightOnPage) / 2;
                        pt.Y += ParentPage.OffsetLeftTop.Height;
                        break;
                    case 1:
                    case 3:
                        pt.Y = (PageHeight - article.dLeftWidthPixel - article.dRightWidthPixel - article.ArticleWidthOnPage) / 2;
                        pt.Y += ParentPage.OffsetLeftTop.Height;
                        break;
                }

                article.pointOnPagePixel = pt;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들  수직 - 가운데
        public static void SelectedFennevelArticles_VerAlignCenter()
        {
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    FennevelArticles_VerAlignCenter(article);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사 In 지면    수직 - 아래
        public static void FennevelArticles_VerAlignBottom(FennevelArticle article)        
        {
            // Aligns one article so its full height, including head and tail, ends at the bottom
            // offset.
            try
            {
                ScrapPage ParentPage = null;
                if (article.ParentScrapPage == null)
                    ParentPage = CurrentEditPage;
                else
                    ParentPage = article.ParentScrapPage;

                // Bottom edge of the printable area. Example: page 1400 with a 50 px bottom offset
                // gives 1350.
                Double PageHeight = ParentPage.nPageSizeHeight - ParentPage.OffsetRightBottom.Height;

                System.Windows.Point pt = article.pointOnPagePixel;
                switch (article.nRotateArticle)
                {
                    case 0:
                    case 2:
                        // Example: bottom edge 1350, head 30, tail 20 and visible height 500 give
                        // Y 800.
                        pt.Y = PageHeight -article.dHeadHeightPixel - article.dTailHeightPixel - article.ArticleHeightOnPage;
                        break;
                    case 1:
                    case 3:
                        pt.Y = PageHeight -article.dLeftWidthPixel - article.dRightWidthPixel - article.ArticleWidthOnPage;
                        break;
                }
                article.pointOnPagePixel = pt;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들  수직 - 아래
        public static void SelectedFennevelArticles_VerAlignBottom()
        {
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    FennevelArticles_VerAlignBottom(article);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들 움직임
        public static void SelectedFennevelArticles_Move(int x, int y)
        {
            // Shifts every selected article through MovePoint with the same Point built from x and
            // y. How that point is applied is up to MovePoint.
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    article.MovePoint(new System.Windows.Point(x, y), false);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// 선택된 기사들 삭제
        public static bool SelectedFennevelArticles_Delete()
        {
            // Iterates the snapshot from colSelectedFennevelArticles, so the removals do not
            // disturb the loop. This loop has no try/catch, so a removal error reaches the caller.
            foreach (FennevelArticle article in colSelectedFennevelArticles)
            {
                {
                    article.ParentArticle.RemoveFennevelAritcleAndPage(article, true, true);
                }
            }
            try
            {
                // After a deletion, both editors' textbox font panels are collapsed. Any error
                // there is only logged.
                window.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                window.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            // Returns true whenever the removal loop did not throw.
            return true;
        }

        /// <summary>
        /// Same as SelectedFennevelArticles_Delete, but takes the articles from a list the caller
        /// supplies instead of the current selection.
        /// </summary>
        public static bool OnPageFennevelArticleList_Delete(List<FennevelArticle> listTemp)
        {
            foreach(FennevelArticle article in listTemp)
                article.ParentArticle.RemoveFennevelAritcleAndPage(article, true, true);

            try
            {
                window.FennevelSingleEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
                window.FennevelMultiEditor.TextboxArticleFontSetGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>
        /// ex) _show : Nullable 값으로 true / false / null(유지)
        /// _subshow[0] : ArticleInfoDate
        /// _subshow[1] : ArticleInfoPage
        /// _subshow[2] : ArticleInfoCategory
        /// _subshow[3] : ArticleInfoSize
        /// </summary>
        /// <param name="_show"></param>
        /// <param name="_subshow"></param>
        /// <returns></returns>
        public static bool SelectedFennevelArticles_ArticleInfoShowHide(Nullable<bool> _show, bool[] _subshow = null)
        {
            // Applies the visibility switch and the four info sub-flags to every selected article.
            // It returns true even after a logged error.
            try
            {
                foreach (FennevelArticle article in colSelectedFennevelArticles)
                {
                    // A null _show leaves the main visibility as is, so only the sub-flags are
                    // changed.
                    if (_show != null)
                    {
                        article.bShowFennevelArticleData = (bool)_show;
                    }

                    if (_subshow != null)
                    {
                        // Sub-flags apply only when exactly four are given, in the order date,
                        // page, category, size.
                        if (_subshow.Length.Equals(4) == true)
                        {
                            // Only ArticleInfoData entries among the article's data are changed,
                            // and other data types are skipped by the as cast.
                            foreach (ArticleData articleData in article.colArticleData)
                            {
                                ArticleInfoData temp = articleData as ArticleInfoData;

                                if (temp != null)
                                {

                                    // The bool flags are stored as 1 or 0 in the order date, page,
                                    // category and size.
                                    temp.nShowArticleInfoDate = _subshow[0] == true ? 1 : 0;
                                    temp.nShowArticleInfoPage = _subshow[1] == true ? 1 : 0;
                                    temp.nShowArticleInfoCategory = _subshow[2] == true ? 1 : 0;
                                    temp.nShowArticleInfoSize = _subshow[3] == true ? 1 : 0;

                                    // nSetHeaderMode is raised once for each info entry changed.
                                    article.OnPropertyChanged("nSetHeaderMode");

                                    // ArticleDataChanged is raised only when _show is null, that
                                    // is when no visibility value was written above.
                                    if (_show == null)
                                    {
                                        article.OnPropertyChanged("ArticleDataChanged");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 선택된 기사들을 정렬된 순서로 리턴  (페이지 안에 있는 기사에는 Page의 index * 2^20 + Zorder만큼 Sorted Dict의 Key에 더해줌)
        /// </summary>
        /// <returns></returns>
        public static SortedDictionary<int, FennevelArticle> GetSelectedFennevelArticles()
        {
            // Builds ordered keys for the selection. Page articles sort by page, then z-order, and
            // canvas articles go after whatever is already in the dictionary.
            SortedDictionary<int, FennevelArticle> sortedDict = new SortedDictionary<int, FennevelArticle>();
            try
            {
                int count = 0;
                foreach (FennevelArticle da in colSelectedFennevelArticles)
                {
                    // Page articles: C# binds subtraction tighter than shift, so the key is
                    // ((index − 1) << 20) + nZOrder. Example: index "3" and z-order 5 give 2097152
                    // + 5 = 2097157. Canvas articles get 1 when the dictionary is empty, otherwise
                    // the current largest key plus the running count. The indexer assigns rather
                    // than adds, so an equal key replaces the earlier article.
                    if(da.ParentScrapPage != null)
                        sortedDict[(Int32.Parse(da.index) - 1 << 20) + da.nZOrder] = da;
                    else
                        sortedDict[sortedDict.Keys.Count == 0 ? ++count : (sortedDict.Keys.Max() + ++count)] = da;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            return sortedDict;
        }

        /// <summary>
        /// 기사 위치 이동
        /// </summary>
        /// <param name="pageIndex">이동목표 페이지</param>
        /// <param name="fennevelArticle">이동할 기사</param>
        public static void MovePageArticle(Int32 pageIndex, FennevelArticle fennevelArticle)
        {
            // Negative or out-of-range page indexes are ignored without a message.
            if (pageIndex < 0 || window.scrapData.colScrapPage.Count <= pageIndex)
                return;

            MovePageArticle(window.scrapData.colScrapPage[pageIndex], fennevelArticle);
        }


        /// <summary>
        /// 기사 위치 이동
        /// </summary>
        /// <param name="page">이동목표 페이지</param>
        /// <param name="fennevelArticle">이동할 기사</param>
        public static void MovePageArticle(ScrapPage page, FennevelArticle fennevelArticle)
        {
            // Moving to the article's own page does nothing. An article not on any page is only
            // auto-arranged and not moved into the target page.
            if (page.Equals(fennevelArticle.ParentScrapPage))
                return;

            // The processing flag is set on the article and its thumbnail before any collection
            // changes and is not cleared in this method.
            fennevelArticle.IsPageMoveProcessing = true;
            if (fennevelArticle.ThumbnailArticle != null)
                fennevelArticle.ThumbnailArticle.IsPageMoveProcessing = true;

            if (fennevelArticle.ParentScrapPage != null)
            {
                // The article leaves the old page's lists before ParentScrapPage is reassigned.
                // That lets the two notifications below still reach the source page through it.
                fennevelArticle.ParentScrapPage.colScrapArticle.Remove(fennevelArticle);
                if (fennevelArticle.ThumbnailArticle != null)
                    fennevelArticle.ParentScrapPage.colScrapArticleThumb.Remove(fennevelArticle.ThumbnailArticle);

                // The article and its thumbnail are added to the target page in the same order
                // they left the source.
                page.colScrapArticle.Add(fennevelArticle);
                if (fennevelArticle.ThumbnailArticle != null)
                    page.colScrapArticleThumb.Add(fennevelArticle.ThumbnailArticle);

                fennevelArticle.ParentScrapPage.OnPropertyChanged("colScrapArticle");
                fennevelArticle.ParentScrapPage.OnPropertyChanged("colScrapArticleThumb");

                page.OnPropertyChanged("colScrapArticle");                
                page.OnPropertyChanged("colScrapArticleThumb");  

                // The parent is switched only after both pages were notified. The article is also
                // deselected, since the page it was selected on no longer holds it.
                fennevelArticle.ParentScrapPage = page;
                fennevelArticle.Selected = false;

                // The moved article goes on top of the target page's z-order.
                fennevelArticle.nZOrder = page.nMaxZorder;
                page.nMaxZorder++;
            }
            else
            {
                // A canvas article is centred and arranged in place with AutoArrange. The target
                // page is not used on this path.
                fennevelArticle.AutoArrange(false, FennevelArticleAutoAlign.Center, false);
            }
        }

        /// <summary>
        /// 수정한 기사 새 기사로 추가
        /// </summary>
        /// <param name="fennevelArticle"></param>
        public static void PasteFennevelArticleToPage(FennevelArticle fennevelArticle)
        {
            // Pastes a copy of the given placement on the current page. Textboxes get a whole new
            // Article, and other modes get another placement of the same parent Article.
            if (CurrentEditPage == null)
                return;

            try
            {
                // The source's parent Article supplies the content. The source placement itself is
                // only deselected.
                Article article = fennevelArticle.ParentArticle;
                fennevelArticle.Selected = false;

                //글상자일 때
                if (article.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    ScrapPage scrapPage = CurrentEditPage;
                    if (scrapPage == null)
                        return;

                    // A textbox copy needs its own Article, created with today's date and a fixed
                    // media name. The text, font, colours, size and border are copied from the
                    // source.
                    string mediadate = DateTime.Today.ToString("yyyyMMdd");
                    string medianame = "글상자";
                    string strContent = article.strTBText;
                    string fontName = article.ftTBFont.Name;
                    float fontsize = article.ftTBFont.Size;
                    bool fontBold = article.ftTBFont.Bold;
                    bool fontItalic = article.ftTBFont.Italic;
                    bool fontUnderLine = article.ftTBFont.Underline;

                    Article art = new Article(window.si, window, ArticleMode.TextBoxArticle, mediadate, medianame);
                    // The font is rebuilt from the source's name and size in pixel units, and each
                    // style the source has is added below.
                    System.Drawing.Font ftFont = new System.Drawing.Font(fontName, fontsize, GraphicsUnit.Pixel);
                    System.Windows.Media.Color fontcolor = article.colTBText;

                    if (fontBold == true)
                    {
                        // The new font starts with no style flags, so each XOR here turns the flag
                        // on. Example: bold and italic sources end with Bold | Italic.
                        ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Bold);
                    }
                    if (fontItalic == true)
                    {
                        ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Italic);
                    }
                    if (fontUnderLine == true)
                    {
                        ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Underline);
                    }

                    int nHorAlignMode = 1;        // 1->L , 2->C , 3->R
                    if (article.alignHorTBTextBox == HorizontalAlignment.Center)
                        nHorAlignMode = 2;
                    else if (article.alignHorTBTextBox == HorizontalAlignment.Right)
                        nHorAlignMode = 3;

                    int nVerAlignMode = 1;        // 1->T , 2-> C, 3-> B
                    if (article.alignVerTBTextBox == VerticalAlignment.Center)
                        nVerAlignMode = 2;
                    else if (article.alignVerTBTextBox == VerticalAlignment.Bottom)
                        nVerAlignMode = 3;

                    // The textbox starts at the page's top-left offset, truncated to whole pixels.
                    // Its real size and position are copied from the source just after.
                    art.SetTextBoxArticleData(strContent, ftFont, fontcolor, article.szTB, new System.Windows.Point((int)scrapPage.OffsetLeftTop.Width, (int)scrapPage.OffsetLeftTop.Height), fontsize, nHorAlignMode, nVerAlignMode, false, article.colTBBorder, article.dTBBorderLineThickness);

                    FennevelArticle da = art.AddFennevelAritcleAndPageEx(scrapPage);

                    // Work recording is off while size, visibility and position are copied, and is
                    // switched back on before returning.
                    da.bAddScrapPageWork = false;
                    da.sizeOnPagePixel = fennevelArticle.sizeOnPagePixel;
                    da.bShowFennevelArticleData = false;
                    da.pointOnPagePixel = fennevelArticle.pointOnPagePixel;
                    da.bAddScrapPageWork = true;
                    return;
                }

                FennevelArticle newArticle = null;
                // Paper and cropped paper articles use the plain add, and every other mode uses
                // the Ex variant.
                if (article.nArticleMode == ArticleMode.PaperArticle || article.nArticleMode == ArticleMode.CropPaperArticle)
                {
                    newArticle = article.AddFennevelAritcleAndPage(CurrentEditPage);
                }
                else
                {
                    newArticle = article.AddFennevelAritcleAndPageEx(CurrentEditPage);
                }

                if (newArticle == null)
                    return;


                // A source on a page passes its size and position to the copy. A canvas source has
                // none, so the copy is auto-arranged. Both copies end up selected.
                if (fennevelArticle.ParentScrapPage != null)
                {
                    fennevelArticle.CopySizeAndPositionData(newArticle);
                    newArticle.Selected = true;
                }
                else
                {
                    newArticle.AutoNArragne();
                    newArticle.Selected = true;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// True when a lies within b ± margin, inclusive at both ends.
        /// </summary>
        static private bool IsEqualUseMargin(double a, double b, double margin)
        {
            // Inclusive on both ends. Example: a 10.5, b 10 and margin 1 give true, while a 11.2
            // gives false.
            if (a >= (b - margin) && a <= (b + margin))
                return true;
            return false;
        }

        //기사 잘라내기
        public static void CutFennevelArticleToTwoFennevelArticle(FennevelArticle fennevelArticle, System.Windows.Rect rectArticleCut)
        {
            // Splits one placement along a rectangle the user drew, or punches a hole for it, and
            // creates the new pieces as additional placements of the same Article.
            if (CurrentEditPage == null)
                return;

            // rects collects the cut rectangles of the new pieces. rectAdd is a second piece when
            // a band cut leaves material both above and below, or left and right.
            List<System.Windows.Rect> rects = new List<System.Windows.Rect>();
            System.Windows.Rect? rectAdd = null;
            Article ParentArticle = fennevelArticle.ParentArticle;

            // Values within 1 px count as equal when comparing the drawn rect with the source's
            // cut.
            double gap = 1;
            // Becomes 1 when the source just received a new hole, so that hole is not copied to
            // the new pieces.
            int isCuttedRectLastNotInsert = 0;

            // Same left and right trims mean a horizontal band across the full visible width. In
            // cut rects, X and Y are left and top trims and Width and Height are right and bottom
            // trims.
            if (IsEqualUseMargin(fennevelArticle.rectArticleCut.X, rectArticleCut.X, gap) && IsEqualUseMargin(fennevelArticle.rectArticleCut.Width, rectArticleCut.Width, gap))
            {
                // Band cuts are only done in cut mode 1. Other modes return without changes.
                if (window.nCutFennevelArticleMode == 1)
                {
                    // The drawn band starts at the source's top edge, so the source keeps the
                    // upper part and one new piece takes the rest below.
                    if (IsEqualUseMargin(fennevelArticle.rectArticleCut.Y, rectArticleCut.Y, gap))
                    {
                        // Example: original height 1000, source untrimmed, drawn band bottom trim
                        // 600. The source becomes rows 0 to 400, and the new piece gets top trim
                        // 1000 − 400 = 600 and the old bottom trim 0.
                        double oldCutHeight = fennevelArticle.rectArticleCut.Height;

                        System.Windows.Rect rectTemp = fennevelArticle.rectArticleCut;

                        rectTemp.Height = rectArticleCut.Height;

                        // In cut rects, Width/Height hold the amount trimmed from the
                        // right/bottom. This converts the top remainder into a bottom trim for the
                        // new piece.
                        rectArticleCut.Y = ParentArticle.sizeOrgArticlePixel.Height - rectTemp.Height;
                        rectArticleCut.Height = oldCutHeight;

                        fennevelArticle.rectArticleCut = rectTemp;
                    }
                    else
                    {
                        // A band in the middle: when the bottom trims differ, rectAdd becomes the
                        // part below the band. Example: height 1000, drawn Y 300 and bottom trim
                        // 200. rectAdd covers rows 800 to 1000, the source keeps 0 to 300, and the
                        // drawn rect 300 to 800 is the middle piece.
                        if (!IsEqualUseMargin(fennevelArticle.rectArticleCut.Height, rectArticleCut.Height, gap))
                            rectAdd = new System.Windows.Rect(rectArticleCut.X, ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Height, rectArticleCut.Width, fennevelArticle.rectArticleCut.Height);

                        System.Windows.Rect rectTemp = fennevelArticle.rectArticleCut;

                        // The source's new bottom trim is the original height minus the band's
                        // top, so the source ends where the band starts.
                        rectTemp.Height = ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Y;
                        fennevelArticle.rectArticleCut = rectTemp;
                    }
                    Log4NetUtil.ActionLogWriteToFile("E-026-M-0027");
                }
                else
                    return;
            }
            else if (IsEqualUseMargin(fennevelArticle.rectArticleCut.Y, rectArticleCut.Y, gap) && IsEqualUseMargin(fennevelArticle.rectArticleCut.Height, rectArticleCut.Height, gap))
            {
                // The vertical band case mirrors the horizontal one on X and Width, again only in
                // cut mode 1.
                if (window.nCutFennevelArticleMode == 1)
                {
                    if (IsEqualUseMargin(fennevelArticle.rectArticleCut.X, rectArticleCut.X, gap) == true)
                    {
                        double oldCutWidth = fennevelArticle.rectArticleCut.Width;

                        System.Windows.Rect rectTemp = fennevelArticle.rectArticleCut;
                        rectTemp.Width = rectArticleCut.Width;

                        // The new piece starts where the source now ends. Example: width 800 with
                        // a drawn right trim of 500 gives the source columns 0 to 300 and the
                        // piece left trim 800 − 300 = 500.
                        rectArticleCut.X = ParentArticle.sizeOrgArticlePixel.Width - rectTemp.Width;
                        rectArticleCut.Width = oldCutWidth;

                        fennevelArticle.rectArticleCut = rectTemp;
                    }
                    else
                    {
                        // A band in the middle horizontally: rectAdd is the part right of the
                        // band, with the source's old right trim.
                        if (!IsEqualUseMargin(fennevelArticle.rectArticleCut.Width, rectArticleCut.Width, gap))
                            rectAdd = new System.Windows.Rect(ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.Width, rectArticleCut.Y, fennevelArticle.rectArticleCut.Width, rectArticleCut.Height);

                        System.Windows.Rect rectTemp = fennevelArticle.rectArticleCut;
                        // The source's right trim becomes the width minus the band's left edge, so
                        // it ends where the band starts.
                        rectTemp.Width = ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.X;
                        fennevelArticle.rectArticleCut = rectTemp;
                    }
                    Log4NetUtil.ActionLogWriteToFile("E-026-M-0027");
                }
                else
                    return;
            }
            else
            {
                // Any other rect in cut mode 1 becomes a hole in the source, and the drawn rect
                // becomes the new piece.
                if (window.nCutFennevelArticleMode == 1)
                {
                    isCuttedRectLastNotInsert = 1;
                    // Converts the trims into a real rectangle. Example: width 1000 with left trim
                    // 200 and right trim 300 gives a hole 500 wide starting at X 200.
                    fennevelArticle.AddColCuttedRect(new System.Drawing.Rectangle(
                        (int)rectArticleCut.X,
                        (int)rectArticleCut.Y,
                        (int)(ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.Width - rectArticleCut.X),
                        (int)(ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Height - rectArticleCut.Y)));
                    Log4NetUtil.ActionLogWriteToFile("E-026-M-0027");
                }
                else
                {
                    #region fit mode
                    // Fit mode grows the drawn rect outwards to the nearest background gutter in
                    // the article image, then cuts a hole as in mode 1.
                    System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(fennevelArticle.ParentArticle.strArticleImageLocalPath);

                    Rect rectTotal = new System.Windows.Rect(0, 0, bitmap.Width, bitmap.Height);

                    // The drawn rect's real edges in image pixels: left and top are the trims, and
                    // right and bottom are the size minus the trims.
                    int line_x_top = (int)(rectArticleCut.X);
                    int line_y_top = (int)(rectArticleCut.Y);

                    int line_x_bot = bitmap.Width - (int)rectArticleCut.Width;
                    int line_y_bot = bitmap.Height - (int)rectArticleCut.Height;
                    System.Windows.Rect rect = new System.Windows.Rect(0, 0, 0, 0);

                    // The snap search needs the drawn rect to lie strictly inside the image. It
                    // returns otherwise.
                    if (!(line_x_top > rectTotal.X && line_y_top > rectTotal.Y && line_x_bot < rectTotal.Right && line_y_bot < rectTotal.Bottom))
                    {
                        return;
                    }

                    // The reference colour starts as white and carries over between the four
                    // scans, so each scan starts from the colour where the previous one stopped.
                    System.Drawing.Color color_pivot = System.Drawing.Color.White;
                    int rec_win = 0;
                    int div_y = -1;

                    int win_x = line_x_top;
                    int range_x = -2;

                    // Left scan: moves left from the drawn left edge in 2 px steps. Each column is
                    // sampled every 5 px between the drawn top and bottom.
                    while (win_x > rectTotal.X)
                    {
                        bool is_in_range = false;

                        // One differing sample marks the whole column as content and ends its
                        // sampling.
                        for (int i = line_y_top; i < line_y_bot; i += 5)
                        {
                            System.Drawing.Color color = bitmap.GetPixel(win_x, i);

                            // A pixel counts as blank when its summed RGB distance from the
                            // reference colour is under 100. The reference becomes the last
                            // differing pixel, so the scan adapts to the background.
                            if (Math.Abs(color.R - color_pivot.R) + Math.Abs(color.G - color_pivot.G) + Math.Abs(color.B - color_pivot.B) < 100)
                            {
                                is_in_range = true;
                            }
                            else
                            {
                                color_pivot = color;
                                is_in_range = false;
                                break;
                            }
                        }

                        if (is_in_range == true)
                        {
                            ++rec_win;
                        }
                        else
                        {
                            rec_win = 0;
                        }

                        if (win_x - 2 <= (int)rectTotal.X)
                        {
                            if (rec_win > 0)
                            {
                                rect.X = (int)rectTotal.X + 1;
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }

                        // Seven consecutive blank columns or rows, stepping 2 px, stop the scan
                        // with a 2 px inset. Reaching the image edge with at least one blank line
                        // snaps to 1 px inside the edge. Reaching it without one aborts the cut.
                        if (rec_win >= 7)
                        {
                            // Example: blank columns at 190, 188 … 178 give seven in a row at
                            // win_x 178, so the left edge becomes 180.
                            rect.X = win_x + 2;
                            break;
                        }
                        win_x += range_x;
                    }
                    rec_win = 0;

                    // Right scan: moves right from the drawn right edge, counting blank columns
                    // the same way.
                    win_x = line_x_bot;
                    range_x = 2;

                    while (win_x < rectTotal.Right)
                    {

                        bool is_in_range = false;

                        for (int i = line_y_top; i < line_y_bot; i += 5)
                        {
                            System.Drawing.Color color = bitmap.GetPixel(win_x, i);

                            if (Math.Abs(color.R - color_pivot.R) + Math.Abs(color.G - color_pivot.G) + Math.Abs(color.B - color_pivot.B) < 100)
                            {
                                is_in_range = true;
                            }
                            else
                            {
                                color_pivot = color;
                                is_in_range = false;
                                break;
                            }
                        }

                        if (is_in_range == true)
                        {
                            ++rec_win;
                        }
                        else
                        {
                            rec_win = 0;
                        }

                        if (win_x + 2 >= (int)rectTotal.Right)
                        {
                            if (rec_win > 0)
                            {
                                // The image edge was reached with some blank columns, so the piece
                                // runs to 1 px inside the right edge, measured from the left edge
                                // found above.
                                rect.Width = (int)(rectTotal.Right - rect.X) - 1;
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }


                        if (rec_win >= 7)
                        {
                            // Width from the found left edge to 2 px short of the last blank
                            // column. Example: left 180 and win_x 612 give width 430.
                            rect.Width = win_x - rect.X - 2;
                            break;
                        }
                        win_x += range_x;
                    }


                    rec_win = 0;
                    div_y = -1;

                    // Top scan: moves up from the drawn top edge. Rows are sampled every 5 px
                    // across the horizontal span found so far, not the drawn one.
                    int win_y = line_y_top;
                    int range_y = -2;

                    while (win_y > rectTotal.Y)
                    {
                        bool is_in_range = false;

                        for (int i = (int)rect.X; i < (int)rect.Right; i += 5)
                        {
                            System.Drawing.Color color = bitmap.GetPixel(i, win_y);

                            if (Math.Abs(color.R - color_pivot.R) + Math.Abs(color.G - color_pivot.G) + Math.Abs(color.B - color_pivot.B) < 100)
                            {
                                is_in_range = true;
                            }
                            else
                            {
                                color_pivot = color;
                                is_in_range = false;
                                break;
                            }
                        }

                        if (is_in_range == true)
                        {
                            ++rec_win;

                            // div_y is the first blank row of the current run, the one closest to
                            // the drawn rect. A content row resets it.
                            if (div_y == -1)
                            {
                                div_y = win_y;
                            }
                        }
                        else
                        {
                            rec_win = 0;
                            div_y = -1;
                        }

                        if (win_y - 2 <= (int)rectTotal.Y)
                        {
                            if (rec_win > 0)
                            {
                                rect.Y = (int)rectTotal.Y + 1;
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }

                        if (rec_win >= 7)
                        {
                            // The vertical edges back off 5 px from the start of the blank run,
                            // clamped to 1 px and to image height − 1.
                            if (div_y - 5 < 1)
                            {
                                rect.Y = 1;
                                break;
                            }
                            else
                            {
                                // Example: rows 300 to 290 hold ink, 288 is the first blank row
                                // and 276 the seventh. div_y is 288, so the top edge becomes 283.
                                rect.Y = div_y - 5;
                                break;
                            }
                        }
                        win_y += range_y;
                    }

                    rec_win = 0;

                    win_y = line_y_bot;
                    range_y = 2;

                    // Bottom scan: moves down from the drawn bottom edge with the same blank-run
                    // rule.
                    while (win_y < rectTotal.Bottom)
                    {
                        bool is_in_range = false;

                        for (int i = (int)rect.X; i < (int)rect.Right; i += 5)
                        {
                            System.Drawing.Color color = bitmap.GetPixel(i, win_y);

                            if (Math.Abs(color.R - color_pivot.R) + Math.Abs(color.G - color_pivot.G) + Math.Abs(color.B - color_pivot.B) < 100)
                            {
                                is_in_range = true;
                            }
                            else
                            {
                                color_pivot = color;
                                is_in_range = false;
                                break;
                            }
                        }

                        if (is_in_range == true)
                        {
                            ++rec_win;
                            if (div_y == -1)
                            {
                                div_y = win_y;
                            }
                        }
                        else
                        {
                            rec_win = 0;
                            div_y = -1;
                        }

                        if (win_y + 2 >= (int)rectTotal.Bottom)
                        {
                            if (rec_win > 0)
                            {
                                rect.Height = (int)(rectTotal.Bottom - rect.Y) - 1;
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }

                        if (rec_win >= 7)
                        {
                            if (div_y + 5 >= (int)rectTotal.Bottom)
                            {
                                rect.Height = (int)rectTotal.Bottom - 1 - rect.Y;
                                break;
                            }
                            else
                            {
                                // Example: top edge 283 and a blank run starting at row 812 give
                                // height 812 + 5 − 283 = 534.
                                rect.Height = div_y + 5 - rect.Y;
                                break;
                            }
                        }

                        win_y += range_y;
                    }

                    // An empty result, such as when a scan reached an edge at once, cancels the
                    // cut.
                    if (rect.Width < 1 || rect.Height < 1)
                    {
                        return;
                    }

                    // Converts the snapped rect back to trim form. Example: image 1000 wide, X 180
                    // and width 430 give right trim 1000 − 180 − 430 = 390.
                    rectArticleCut.X = rect.X;
                    rectArticleCut.Y = rect.Y;
                    rectArticleCut.Width = bitmap.Width - rect.X - rect.Width;
                    rectArticleCut.Height = bitmap.Height - rect.Y - rect.Height;
                    isCuttedRectLastNotInsert = 1;
                    fennevelArticle.AddColCuttedRect(new System.Drawing.Rectangle(
                        (int)rectArticleCut.X,
                        (int)rectArticleCut.Y,
                        (int)(ParentArticle.sizeOrgArticlePixel.Width - rectArticleCut.Width - rectArticleCut.X),
                        (int)(ParentArticle.sizeOrgArticlePixel.Height - rectArticleCut.Height - rectArticleCut.Y)));
                    Log4NetUtil.ActionLogWriteToFile("E-026-M-0027");
                    #endregion
                }
            }

            // The drawn or snapped rect is always a piece. rectAdd is the optional third piece of
            // a middle band.
            rects.Add(rectArticleCut);
            if (rectAdd != null)
                rects.Add((System.Windows.Rect)rectAdd);

            // The new pieces are created inside the Loaded handler of a modal loading window, so
            // the dialog is up while they are built and closes itself when done.
            LoadingWindow loading = new LoadingWindow("", "");
            // The loading window is owned by the main window, so it stays above it while the
            // pieces are built.
            loading.Owner = window;
            loading.Loaded += (object e, RoutedEventArgs r) =>
            {
                foreach (System.Windows.Rect rect in rects)
                {
                    FennevelArticle newArticle = null;
                    // Here only plain paper articles use the plain add. Cropped paper and all
                    // other modes use the Ex variant.
                    if (ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                    {
                        newArticle = ParentArticle.AddFennevelAritcleAndPage(CurrentEditPage);
                    }
                    else
                    {
                        newArticle = ParentArticle.AddFennevelAritcleAndPageEx(CurrentEditPage);
                    }

                    // A piece that could not be created is skipped, and the rest still get built.
                    if (newArticle == null)
                        continue;

                    // Pieces start with their data header hidden and with the source's on-page
                    // size. The cut rect then decides which part shows.
                    newArticle.bShowFennevelArticleData = false;

                    newArticle.sizeOnPagePixel = fennevelArticle.sizeOnPagePixel;
                    // On-page scale of the original. Each new piece is offset by its cut shift
                    // times this scale. For example, 500 px on page from a 1000 px original with a
                    // 200 px shift moves it 100 px.
                    double realRateWidth = fennevelArticle.sizeOnPagePixel.Width / ParentArticle.sizeOrgArticlePixel.Width;
                    double realRateHeight = fennevelArticle.sizeOnPagePixel.Height / ParentArticle.sizeOrgArticlePixel.Height;
                    newArticle.rectArticleCut = rect;
                    // The source's own left and head extents are added on top of the shift.
                    // Example: a 30 px head puts the piece 30 px lower than the shift alone.
                    newArticle.pointOnPagePixel = new System.Windows.Point(fennevelArticle.pointOnPagePixel.X + (rect.X - fennevelArticle.rectArticleCut.X) * realRateWidth + fennevelArticle.dLeftWidthPixel, fennevelArticle.pointOnPagePixel.Y + (rect.Y - fennevelArticle.rectArticleCut.Y) * realRateHeight + fennevelArticle.dHeadHeightPixel);

                    // Copies earlier holes to the new pieces. The hole just added to the source is
                    // left out when isCuttedRectLastNotInsert is 1.
                    for (int i = 0; i < fennevelArticle.colCuttedRect.Count - isCuttedRectLastNotInsert; ++i)
                        newArticle.AddColCuttedRect(fennevelArticle.colCuttedRect[i].cutRect);
                }
                // Closing from inside Loaded ends the ShowDialog call below once every piece
                // exists.
                loading.Close();
            };

            // Blocks until the Loaded handler has created the pieces and closed the window.
            loading.ShowDialog();
        }

        public static void MoveSelectedItem_FennevelMultiEditor()
        {
            // Finds the virtualizing wrap panel inside the multi editor list and asks it to bring
            // the selected index into view. A measure and layout pass follows only when ShowChild
            // reports true.
            VirtualizingHorWrapPanel panel = FennevelTools.FindVisualChild<VirtualizingHorWrapPanel>(window.FennevelMultiEditor.MultiPageEditList, 0);
            if (panel != null && panel.ShowChild(window.FennevelMultiEditor.MultiPageEditList.SelectedIndex) == true)
            {
                window.FennevelMultiEditor.MultiPageEditList.InvalidateMeasure();
                window.FennevelMultiEditor.MultiPageEditList.UpdateLayout();
            }
        }

        public static bool IsVisibleSingleEditor
        {
            get
            {
                // Read straight from the editor control. These properties throw when the main
                // window is missing.
                return window.FennevelSingleEditor.IsVisible;
            }
        }

        public static bool IsVisibleMultiEditor
        {
            get
            {
                return window.FennevelMultiEditor.IsVisible;
            }
        }
        public static bool IsVisibleThumbnailEditor
        {
            get
            {
                return window.FennevelMultiEditorThumb.IsVisible;
            }
        }

        /// <summary>
        /// The page selected in whichever editor is visible, or null when neither is. The setter
        /// does nothing when neither editor is visible, and it throws on a null value.
        /// </summary>
        public static ScrapPage CurrentEditPage
        {
            get
            {
                // The single editor wins when both are visible. The selected tab item is cast to
                // ScrapPage.
                if (window.FennevelSingleEditor.IsVisible)
                {
                    return (ScrapPage)window.FennevelSingleEditor.SingleEidtTap.SelectedItem;
                }
                else if (window.FennevelMultiEditor.IsVisible)
                {
                    // The multi editor's list selection stands for the current page when the
                    // single editor is hidden.
                    return (ScrapPage)window.FennevelMultiEditor.MultiPageEditList.SelectedItem;
                }
                return null;
            }
            set
            {
                if (window.FennevelSingleEditor.IsVisible == false && window.FennevelMultiEditor.IsVisible == false)
                    return;

                // Setting the page that is already current does nothing, so no layout pass or
                // uninit runs for it.
                if (value.Equals(CurrentEditPage))
                    return;

                // The selection change is wrapped in an action so it can run at once or go through
                // the dispatcher.
                Action act = () =>
                {
                    if (window.FennevelSingleEditor.IsVisible)
                    {
                        object old = window.FennevelSingleEditor.SingleEidtTap.SelectedItem;
                        window.FennevelSingleEditor.SingleEidtTap.SelectedItem = value;
                        // InvalidateMeasure followed by UpdateLayout forces the layout pass to
                        // finish inside this call, before the old tab's articles are touched.
                        window.FennevelSingleEditor.SingleEidtTap.InvalidateMeasure();
                        window.FennevelSingleEditor.SingleEidtTap.UpdateLayout();

                        // Articles on the previously selected tab are uninitialized once the new
                        // tab is laid out.
                        if (old != null && old is ScrapPage)
                        {
                            foreach (FennevelArticle article in (old as ScrapPage).colScrapArticle)
                            {
                                // Each article on the tab that was left is uninitialized. The
                                // articles stay on the page.
                                article.UnInitFennevelArticle();
                            }
                        }
                    }
                    else if (window.FennevelMultiEditor.IsVisible)
                    {
                        // In the multi editor the list selection is set and then scrolled into
                        // view through the virtualizing panel.
                        window.FennevelMultiEditor.MultiPageEditList.SelectedItem = value;
                        MoveSelectedItem_FennevelMultiEditor();
                    }
                };
                // While a loading window is open, the selection change is queued at ContextIdle
                // priority so it runs after pending layout, rather than immediately.
                if (IsLoadingWindow)
                    window.Dispatcher.Invoke(act, DispatcherPriority.ContextIdle);
                else
                    act();
            }
        }
        /// <summary>
        /// In the single editor, an empty multi-select falls back to the open tab. In the multi
        /// editor, the list's own selection is used.
        /// </summary>
        public static ICollection<ScrapPage> CurrentEditPage_SelectedPages
        {
            get
            {
                // Returns a new list each time. It is empty when neither editor is visible.
                List<ScrapPage> list = new List<ScrapPage>();
                if (window.FennevelSingleEditor.IsVisible)
                {
                    if (window.colSelectedPages.Count > 0)
                    {
                        foreach (ScrapPage page in window.colSelectedPages)
                            list.Add(page);
                    }
                    else
                        list.Add(((ScrapPage)window.FennevelSingleEditor.SingleEidtTap.SelectedItem));
                }
                else if (window.FennevelMultiEditor.IsVisible)
                {                  

                    // In the multi editor every selected list item is taken, in the list's
                    // selection order.
                    foreach (ScrapPage page in window.FennevelMultiEditor.MultiPageEditList.SelectedItems)
                    {
                        list.Add(page);
                    }
                }
                return list;
            }
        }
        public static ICollection<ScrapPage> ThumbnailEditPage_SelectedPages
        {
            get
            {
                // Reads the thumbnail editor's selection whether or not that editor is visible. An
                // error gives an empty or partial list.
                List<ScrapPage> list = new List<ScrapPage>();
                try
                {
                    foreach (ScrapPage page in window.FennevelMultiEditorThumb.MultiPageEditList.SelectedItems)
                    {
                        list.Add(page);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                return list;
            }
        }

        // 기사 움직이기
        public static void MoveFennevelArticle(FennevelArticle article, ArticleVAlignMode VMode, ArticleHAlignMode HMode)
        {
            // Aligns one article on its page by first working out its on-page bounding box, then
            // handing the box to the overload that does the positioning.
            System.Windows.Point ptMin = new System.Windows.Point(article.pointOnPagePixel.X, article.pointOnPagePixel.Y);

            {
                // Visible size after the cut, scaled to the page. For rotation 1 or 3, width and
                // height swap and the head/tail and side extents swap axes.
                double ArticleWidth = article.sizeOnPagePixel.Width / article.ParentArticle.sizeOrgArticlePixel.Width * (article.ParentArticle.sizeOrgArticlePixel.Width - article.rectArticleCut.X - article.rectArticleCut.Width);
                double ArticleHeight = article.sizeOnPagePixel.Height / article.ParentArticle.sizeOrgArticlePixel.Height * (article.ParentArticle.sizeOrgArticlePixel.Height - article.rectArticleCut.Y - article.rectArticleCut.Height);
                // Example: position (100, 200), visible 400 x 300, side extents 10 + 10, head 30
                // and tail 20. ptMax is (520, 550).
                System.Windows.Point ptMax = new System.Windows.Point(article.pointOnPagePixel.X + ArticleWidth + article.dLeftWidthPixel + article.dRightWidthPixel,
                    article.pointOnPagePixel.Y + ArticleHeight + article.dHeadHeightPixel + article.dTailHeightPixel);
                if (article.nRotateArticle == 1 || article.nRotateArticle == 3)
                {
                    ptMin = new System.Windows.Point(article.pointOnPagePixel.X, article.pointOnPagePixel.Y);
                    ArticleHeight = article.sizeOnPagePixel.Width / article.ParentArticle.sizeOrgArticlePixel.Width * (article.ParentArticle.sizeOrgArticlePixel.Width - article.rectArticleCut.X - article.rectArticleCut.Width);
                    ArticleWidth = article.sizeOnPagePixel.Height / article.ParentArticle.sizeOrgArticlePixel.Height * (article.ParentArticle.sizeOrgArticlePixel.Height - article.rectArticleCut.Y - article.rectArticleCut.Height);
                    ptMax = new System.Windows.Point(article.pointOnPagePixel.X + ArticleWidth + article.dHeadHeightPixel + article.dTailHeightPixel,
                article.pointOnPagePixel.Y + ArticleHeight + article.dLeftWidthPixel + article.dRightWidthPixel);
                }

                ScrapPage page = article.ParentScrapPage;

                // A canvas article is aligned against the current edit page. With neither page
                // available nothing moves.
                if (page == null)
                    page = CurrentEditPage;
                if (page == null)
                    return;

                MoveFennevelArticle(page, article, VMode, HMode, ptMin, ptMax);
            }
        }

        /// <summary>
        /// Places the box minPT to maxPT by the given modes and moves the article by the same
        /// amount. With a single article the box is the article itself, and with several the shared
        /// box keeps their layout.
        /// </summary>
        public static void MoveFennevelArticle(ScrapPage page, FennevelArticle article, ArticleVAlignMode VMode, ArticleHAlignMode HMode, System.Windows.Point minPT, System.Windows.Point maxPT)
        {
            if (page == null || article == null)
                return;

            double resultX;
            if (HMode == ArticleHAlignMode.Left)
            {
                // Left: the box's left edge lands on the left offset. Example: offset 50, article
                // X 120 and box min 100 give X 70.
                resultX = page.OffsetLeftTop.Width + article.pointOnPagePixel.X - minPT.X;
            }
            else if (HMode == ArticleHAlignMode.HCenter)
            {
                // Centered within the page, then shifted by half the difference between the left
                // and right offsets, and never left of the left offset.
                resultX = (page.nPageSizeWidth - (maxPT.X - minPT.X)) / 2 + article.pointOnPagePixel.X - minPT.X;
                resultX -= (page.OffsetRightBottom.Width - page.OffsetLeftTop.Width) / 2;
                if (resultX < page.OffsetLeftTop.Width)
                    resultX = page.OffsetLeftTop.Width;
            }
            else
            {
                // Right: the box's right edge lands at the page width minus the right offset.
                // Example: page 1000, right offset 50, box max 900 and article X 120 give 170.
                resultX = page.nPageSizeWidth - page.OffsetRightBottom.Width - maxPT.X + article.pointOnPagePixel.X;
            }

            double resultY;
            if (VMode == ArticleVAlignMode.Top)
            {
                resultY = page.OffsetLeftTop.Height + article.pointOnPagePixel.Y - minPT.Y;
            }
            else if (VMode == ArticleVAlignMode.VCenter)
            {
                // Example: page 1400, box height 500 with the article at the box top, offsets 40
                // top and 60 bottom. (1400 − 500) / 2 = 450, and subtracting (60 − 40) / 2 = 10
                // gives Y 440.
                resultY = (page.nPageSizeHeight - (maxPT.Y - minPT.Y)) / 2 + article.pointOnPagePixel.Y - minPT.Y;
                resultY -= (page.OffsetRightBottom.Height - page.OffsetLeftTop.Height) / 2;
                if (resultY < page.OffsetLeftTop.Height)
                    resultY = page.OffsetLeftTop.Height;
            }
            else
            {
                // Bottom: the box's bottom edge lands at the page height minus the bottom offset,
                // as with Right on X.
                resultY = page.nPageSizeHeight - page.OffsetRightBottom.Height - maxPT.Y + article.pointOnPagePixel.Y;
            }
            
            article.pointOnPagePixel = new System.Windows.Point(resultX, resultY);
        }

        //용지에 있는 기사들 움직이기
        public static void MoveFennevelArticlesInSamePage(ScrapPage page, ArticleVAlignMode VMode, ArticleHAlignMode HMode)
        {
            // A null page or a page without articles is left untouched.
            if (page == null)
                return;
            if (page.colScrapArticle.Count == 0)
                return;

            // The bounding box starts inverted (min at page size, max at 0), so the first article
            // sets it. Every article then gets the same shift.
            System.Windows.Point ptMin = new System.Windows.Point(page.nPageSizeWidth, page.nPageSizeHeight);
            System.Windows.Point ptMax = new System.Windows.Point(0, 0);

            foreach (FennevelArticle article in page.colScrapArticle)
            {
                if (ptMin.X > article.pointOnPagePixel.X)
                    ptMin.X = article.pointOnPagePixel.X;
                if (ptMin.Y > article.pointOnPagePixel.Y)
                    ptMin.Y = article.pointOnPagePixel.Y;

                // Unlike the single-article overload, the box here uses each article's unrotated
                // visible width and height.
                double ArticleWidth = article.sizeOnPagePixel.Width / article.ParentArticle.sizeOrgArticlePixel.Width * (article.ParentArticle.sizeOrgArticlePixel.Width - article.rectArticleCut.X - article.rectArticleCut.Width);
                double ArticleHeight = article.sizeOnPagePixel.Height / article.ParentArticle.sizeOrgArticlePixel.Height * (article.ParentArticle.sizeOrgArticlePixel.Height - article.rectArticleCut.Y - article.rectArticleCut.Height);
                if (ptMax.X < article.pointOnPagePixel.X + ArticleWidth + article.dLeftWidthPixel + article.dRightWidthPixel)
                    ptMax.X = article.pointOnPagePixel.X + ArticleWidth + article.dLeftWidthPixel + article.dRightWidthPixel;
                if (ptMax.Y < article.pointOnPagePixel.Y + ArticleHeight + article.dHeadHeightPixel + article.dTailHeightPixel)
                    ptMax.Y = article.pointOnPagePixel.Y + ArticleHeight + article.dHeadHeightPixel + article.dTailHeightPixel;
            }

            foreach (FennevelArticle article in page.colScrapArticle)
            {
                MoveFennevelArticle(page, article, VMode, HMode, ptMin, ptMax);
            }
        }

        #region online article add
        /// <summary>
        /// Fire-and-forget async void: callers return before the articles are added, and an
        /// exception thrown after the first await is not caught by the caller. The progress window
        /// runs on its own STA thread with its own dispatcher, so it keeps repainting while this UI
        /// thread does the work.
        /// </summary>
        public static async void AddFennevelArticleToCanvas(ICollection<Article> colArticle)
        {
            // Places articles next to the current page rather than on it. Paper articles are
            // downloaded, and online articles are rendered and optionally split first.
            if (colArticle == null || colArticle.Count == 0)
                return;

            // With no current page the last page is selected. Last throws on an empty collection,
            // and the setter does nothing unless an editor is visible, in which case the check
            // below returns.
            if (CurrentEditPage == null)
            {
                CurrentEditPage = window.scrapData.colScrapPage.Last();
                if (CurrentEditPage == null)
                    return;
            }

            #region GUI

            // The main window's screen rectangle anchors the progress window.
            RECT rt_window = new RECT();
            //진행상황을 표시할 Progress Generic Window가 표시될 위치
            Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);
            string msg = "로딩 중...";
            send_param = IntPtr.Zero;
            // pt is the centre of the main window in its own coordinates. Added to the window
            // rect's screen origin, it centres the progress window over the main window.
            Point pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);

            // The lock object is the boxed window rect that is also stored in progress.Tag. The
            // progress window is expected to Pulse it once it is ready; otherwise the wait below
            // gives up after 2 seconds.
            object _lockobj = rt_window;
            Thread th = new Thread(new ThreadStart(() =>
            {
                // The progress window is created, positioned and shown entirely on the new thread,
                // so it belongs to that thread's dispatcher.
                ProgressWindow progress = new ProgressWindow(1, msg, "");
                progress.Left = rt_window.Left + (pt.X - progress.Width / 2);
                progress.Top = rt_window.Top + (pt.Y - progress.Height / 2);
                progress.WindowStartupLocation = WindowStartupLocation.Manual;
                progress.Tag = _lockobj;
                progress.Show();
                // send_param is a static field written from the progress thread. Every progress
                // message below goes to whatever handle it holds at that moment, including
                // IntPtr.Zero if the window has not been created yet.
                send_param = new WindowInteropHelper(progress).Handle;
                Util.SendMessage(send_param, WM_PROGRESS_START, IntPtr.Zero, IntPtr.Zero);
                // Dispatcher.Run keeps the progress thread pumping messages until its dispatcher
                // shuts down. That loop receives the window messages sent from this thread.
                Dispatcher.Run();
            }));
            // WPF windows need an STA thread, so the apartment is set before Start.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

            lock (_lockobj)
            {
                // Monitor.Wait releases the lock while it waits. On timeout a close message is
                // sent, and the add still proceeds with whatever handle send_param holds.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }

            // The string is allocated in unmanaged memory and its pointer is passed as wParam.
            // Nothing here frees it.
            Util.SendMessage(send_param, WM_PROGRESS_SETMESSAGE, Marshal.StringToHGlobalUni(msg), IntPtr.Zero);

            #endregion

            // Counts the articles that are already placed somewhere. When any exist, one three-way
            // prompt sets the duplicate policy for the whole batch.
            int dupcount = 0;

            foreach (Article art in colArticle)
            {
                if (art.colFennevelArticle.Count > 0)
                {
                    dupcount++;
                }
            }

            bool bAddDupForceEnable = false;
            bool bAddDupForceDisable = false;

            if (dupcount > 0)
            {

                MessageBoxResult result = CustomMessageBox.ShowYesNoCancel("이미 편집중인 기사들이 있습니다.", "중복 확인", "모두 추가", "기사별 선택", "모두 추가하지 않기", true);

                // Yes means add every duplicate, Cancel means skip every duplicate, and No leaves
                // both flags false so each duplicate asks on its own.
                if (result == MessageBoxResult.Yes)
                    bAddDupForceEnable = true;
                else if (result == MessageBoxResult.Cancel)
                    bAddDupForceDisable = true;
            }

            // Running stagger index shared by every article and split piece in this batch.
            int articlecount = 0;

            // ElementAt is used on an ICollection. It indexes directly when the collection is also
            // an IList and walks from the start otherwise.
            for (int i = 0; i < colArticle.Count; i++)
            {
                Article _art = colArticle.ElementAt(i);

                if (_art.nArticleMode == ArticleMode.PaperArticle)
                {
                    // The download is awaited on the UI thread's context, so placement below
                    // resumes on the UI thread.
                    await _art.DownloadArticleFile();

                    // articlecount is pre-incremented so the first article is staggered by 20 px.
                    // The callee caps it at 20.
                    AddFennevelArticleToCanvas(_art, ++articlecount, bAddDupForceEnable, bAddDupForceDisable);
                }
                else if (_art.nArticleMode == ArticleMode.OnlineArticle || _art.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    bool bSplitArticle = false;

                    // The image is regenerated from HTML only when either the cached image path or
                    // the HTML is empty.
                    if (_art.strArticleImageLocalPath == "" || _art.strOnlineArticleHTML == "")
                    {
                        Trace.WriteLine(_art.strTitle + " 올리는 중");
                        // The progress window's handle is passed on to the renderer along with the
                        // article and output format.
                        string resultfile = ImageTools.ArticleHtmlToImageFile(_art, "jpg", "", send_param);
                        // "NO_DATA" means there is nothing to render. The article is skipped, and
                        // the progress count for it is never sent.
                        if (resultfile == "NO_DATA")
                            continue;

                        if (resultfile != "")
                        {
                            // The rendered file becomes the article's cached image, so a later add
                            // skips rendering while the HTML stays non-empty.
                            _art.strArticleImageLocalPath = resultfile;
                        }
                        else
                        {
                            // When rendering returns an empty path, an offscreen window at Top =
                            // 5000 is used to produce the image instead. It is expected to set
                            // strArticleImageLocalPath.
                            ExtendedArticleImageMakeWindow w = new ExtendedArticleImageMakeWindow(window, _art, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 };
                            // ShowDialog blocks until the offscreen window closes. Its result is
                            // read back through the article's image path below.
                            w.ShowDialog();
                        }
                    }

                    if (_art.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        // Aspect ratio (height / width) of the printable area inside the page
                        // offsets. For example, 1000 x 1400 with 50 px offsets on every side gives
                        // 1300 / 900 ≈ 1.44.
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        // On a landscape page the ratio is inverted so the value passed to the
                        // splitter is always at least 1. For example, 900 / 1300 becomes 1300 /
                        // 900.
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        // One piece is added per returned rect. All pieces share splitGUID and
                        // carry their order in splitcount.
                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(_art.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            // articlecount keeps rising across pieces, so each piece is staggered
                            // a further 20 px like a separate article.
                            AddFennevelArticleToAndSplitCanvaEx(_art, ++articlecount, splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }
                    }
                    // When no split rectangles come back, or auto-split is off, the whole article
                    // is added unsplit.
                    if (bSplitArticle == false)
                    {
                        // An unsplit online article needs both an image path and HTML. Otherwise
                        // it is skipped with no progress update.
                        if (_art.strArticleImageLocalPath != "" && _art.strOnlineArticleHTML != "")
                        {
                            AddFennevelArticleToCanvaEx(_art, ++articlecount, bAddDupForceEnable, bAddDupForceDisable);
                        }
                        else
                            continue;
                    }
                }
                else if (_art.nArticleMode == ArticleMode.UserMakeArticle)
                {
                    // User-made articles are split or added from their existing image only. No
                    // rendering happens here, and one without an image path is skipped.
                    bool bSplitArticle = false;

                    if (_art.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(_art.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            AddFennevelArticleToAndSplitCanvaEx(_art, ++articlecount, splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }

                    }
                    if (bSplitArticle == false)
                    {
                        if (_art.strArticleImageLocalPath != "")
                        {
                            AddFennevelArticleToCanvaEx(_art, ++articlecount, bAddDupForceEnable, bAddDupForceDisable);
                        }
                        else
                            continue;
                    }
                }
                else if (_art.nArticleMode == ArticleMode.TextBoxArticle || _art.nArticleMode == ArticleMode.ImageArticle || _art.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    // Textbox, image and compatible articles are placed as they are, with no
                    // download, rendering or split.
                    AddFennevelArticleToCanvaEx(_art, ++articlecount, bAddDupForceEnable, bAddDupForceDisable);
                }

                // Yields to the dispatcher so the UI can process input and render between
                // articles.
                await Task.Delay(1);                

                // The count follows the loop index, so after a skipped article the next report
                // catches up.
                Util.SendMessage(send_param, WM_PROGRESS_SETCOUNT, new IntPtr(i + 1), new IntPtr(colArticle.Count));
            }

            // Sent to the handle stored at this moment, which is the latest progress window
            // started by any add method.
            Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Places a paper article off to the right of the current page, not on it. Each later
        /// article is offset a further 20 px right and down, up to 20 steps.
        /// </summary>
        static void AddFennevelArticleToCanvas(Article article, Int32 count, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            // Force-disable wins: an already placed article is dropped before the prompt check is
            // reached.
            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                // Without either flag, each already placed article asks on its own, and Cancel
                // skips only that article.
                if (bAddDupForceEnable == false)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // The plain add is called here with no page argument.
            FennevelArticle newArticle = article.AddFennevelAritcleAndPage();
            if (newArticle == null)
                return;

            // Work recording is off while the drop position and size are written.
            newArticle.bAddScrapPageWork = false;

            // Capping at 20 keeps the staggered drop position within 400 px of the page edge
            // however many articles are added.
            if (count > 20)
                count = 20;

            double rate = 1;
            // Originals larger than 600 px on either side are shown at half size. For example,
            // 1200 x 800 becomes 600 x 400.
            if (newArticle.ParentArticle.sizeOrgArticlePixel.Width > 600 ||
                newArticle.ParentArticle.sizeOrgArticlePixel.Height > 600)
            {
                rate = 0.5;
            }

            // Example: page width 1000 and count 3 give (1060, 60), just right of the page edge.
            newArticle.pointOnPagePixel = new System.Windows.Point(CurrentEditPage.nPageSizeWidth + 20 * count, 20 * count);
            newArticle.sizeOnPagePixel = new System.Windows.Size(newArticle.ParentArticle.sizeOrgArticlePixel.Width * rate, newArticle.ParentArticle.sizeOrgArticlePixel.Height * rate);
                
            newArticle.bAddScrapPageWork = true;

            // The article leaves the temp box once it has a placement.
            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }

        /// <summary>
        /// Same off-page staggered placement as above, for online, image and textbox articles. It
        /// builds the thumbnail first and returns if there is no local image.
        /// </summary>
        static void AddFennevelArticleToCanvaEx(Article article, Int32 count, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceEnable == false)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // An empty image path leaves the article unplaced, after the duplicate prompt may
            // already have been answered.
            string path = article.strArticleImageLocalPath;
            if (path == null || path == "")
                return;

            double thumbRate = 0.3;
            double cellRate = 0.6;

            // Thumbnail rates 0.3 and 0.6. Every add path in this file that builds a thumbnail
            // passes this same pair.
            article.MakeThumbnail(thumbRate, cellRate);

            // The Ex add is called here without a page argument, like the paper variant.
            FennevelArticle newArticle = article.AddFennevelAritcleAndPageEx();

            if (count > 20)
                count = 20;

            double rate = 1;
            if (newArticle.ParentArticle.sizeOrgArticlePixel.Width > 600 ||
                newArticle.ParentArticle.sizeOrgArticlePixel.Height > 600)
            {
                rate = 0.5;
            }

            // The same off-page staggered drop point as the paper variant, with sizes above 600 px
            // halved.
            newArticle.pointOnPagePixel = new System.Windows.Point(CurrentEditPage.nPageSizeWidth + 20 * count, 20 * count);
            newArticle.sizeOnPagePixel = new System.Windows.Size(newArticle.ParentArticle.sizeOrgArticlePixel.Width * rate, newArticle.ParentArticle.sizeOrgArticlePixel.Height * rate);
   
            newArticle.bAddScrapPageWork = true;

            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }

        /// <summary>
        /// Adds one split piece. Only the first piece (splitcount 0) prompts about duplicates and
        /// builds the thumbnail, so the later pieces of the same article follow that first
        /// decision.
        /// </summary>
        static void AddFennevelArticleToAndSplitCanvaEx(Article article, Int32 count, int splitcount, System.Windows.Rect rect, string guid, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true && splitcount == 0)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceEnable == false && splitcount == 0)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // The fit below uses the current page's size and offsets even though the piece is
            // dropped beside the page.
            ScrapPage page = CurrentEditPage;
            double width = 1;
            double height = 1;
            Size PageSize = new Size(page.nPageSizeWidth, page.nPageSizeHeight);

            string path = article.strArticleImageLocalPath;
            if (path == null || path == "")
                return;

            if (splitcount == 0)
            {
                double thumbRate = 0.3;
                double cellRate = 0.6;

                article.MakeThumbnail(thumbRate, cellRate);
            }

            FennevelArticle newArticle = article.AddFennevelAritcleAndPageEx();
            // Each piece is a placement of the same Article with its own cut rect. splitcount and
            // the shared GUID tie the pieces of one split together, and AutoCut marks them as made
            // by the splitter.
            newArticle.rectArticleCut = rect;
            newArticle.nSplitIndex = splitcount;
            newArticle.strSplitGUID = guid;
            newArticle.AutoCut = true;

            if (count > 20)
                count = 20;

            // Fit factors start at 1 and drop below 1 only when the printable size is smaller.
            // Example: printable width 900 and original width 1200 give 0.75.
            double orgwidth = article.sizeOrgArticlePixel.Width;
            if (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < orgwidth)
            {
                width = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width) / orgwidth;
            }
            // Visible height of this piece: the original height minus the rect's Top and its
            // Height. In the split rects, Height therefore stores the amount trimmed from the
            // bottom, not the piece's own height.
            double orgheight = article.sizeOrgArticlePixel.Height - rect.Top - rect.Height;
            // Example: a piece 1500 tall in a printable height of 1300 gives a factor of about
            // 0.867.
            if (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < orgheight)
            {
                height = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height) / orgheight;
            }

            double rate = 1.0;
            // Uses the smaller of the width and height fit factors so the piece fits the printable
            // area in both directions. Each factor is 1 when that side already fits.
            if (width > height)
                rate = height;
            else
                rate = width;
            orgwidth *= rate;
            orgheight *= rate;

            newArticle.bAddScrapPageWork = false;
            // The on-page size covers the full uncut original scaled by rate. The cut rect then
            // decides which part of it shows.
            newArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, article.sizeOrgArticlePixel.Height * rate);
            newArticle.bShowFennevelArticleData = false;

            // The fit changes only the size. The piece is still dropped right of the page,
            // staggered by count.
            newArticle.pointOnPagePixel = new System.Windows.Point(CurrentEditPage.nPageSizeWidth + 20 * count, 20 * count);
            newArticle.bAddScrapPageWork = true;

            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }
        #endregion

        #region scrapmeister & scrapmaster Add
        /// <summary>
        /// Async void entry point that places articles onto pages. For every mode except
        /// OneArticleToThisPage, a page that already holds articles is never reused: a new page is
        /// inserted after it first.
        /// </summary>
        public static async void AddFennevelArticle(ICollection<Article> colArticle, AddArticleMode _AddArticleMode, bool bReplace = false)
        {
            // Places articles onto pages under the given mode. Paper articles are downloaded, and
            // online and user-made articles get the time line swap, rendering and optional split.
            if (colArticle == null || colArticle.Count == 0)
                return;

            // Same fallback to the last page as the canvas add. It does nothing when no editor is
            // visible.
            if (CurrentEditPage == null)
            {
                CurrentEditPage = window.scrapData.colScrapPage.Last();
                if (CurrentEditPage == null)
                    return;
            }

            #region 중복 체크
            int dupcount = 0;

            foreach (Article art in colArticle)
            {
                if (art.colFennevelArticle.Count > 0)
                {
                    dupcount++;
                }
            }

            bool bAddDupForceEnable = false;
            bool bAddDupForceDisable = false;

            // With bReplace, or when there are no duplicates, the else branch sets force-disable.
            // Articles that are already placed are then silently skipped.
            if (dupcount > 0 && !bReplace)
            {
                MessageBoxResult result = CustomMessageBox.ShowYesNoCancel("이미 편집중인 기사들이 있습니다.", "중복 확인", "모두 추가", "기사별 선택", "모두 추가하지 않기", true);


                if (result == MessageBoxResult.Yes)
                    bAddDupForceEnable = true;
                else if (result == MessageBoxResult.Cancel)
                    bAddDupForceDisable = true;
            }
            else
            {
                bAddDupForceDisable = true;
            }
            #endregion

            // These busy markers are cleared only at the end of this method. An exception after
            // the first await leaves them set.
            window.AddArticleToPageProcessing = true;
            // The processing background and wait cursor are shown for the whole batch and removed
            // at the end.
            window.gridProcessingBG.Visibility = Visibility.Visible;
            Mouse.OverrideCursor = Cursors.Wait;

            #region GUI

            string msg = "로딩 중...";
            RECT rt_window = new RECT();
            //진행상황을 표시할 Progress Generic Window가 표시될 위치
            Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);
            send_param = IntPtr.Zero;
            // The progress window is centred on the main window, as in AddFennevelArticleToCanvas.
            Point pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);

            object _lockobj = rt_window;
            Thread th = new Thread(new ThreadStart(() =>
            {
                ProgressWindow progress = new ProgressWindow(1, msg, "");
                progress.Left = rt_window.Left + (pt.X - progress.Width / 2);
                progress.Top = rt_window.Top + (pt.Y - progress.Height / 2);
                progress.WindowStartupLocation = WindowStartupLocation.Manual;
                progress.Tag = _lockobj;
                progress.Show();
                send_param = new WindowInteropHelper(progress).Handle;
                Util.SendMessage(send_param, WM_PROGRESS_START, IntPtr.Zero, IntPtr.Zero);
                Dispatcher.Run();
            }));
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }

            Util.SendMessage(send_param, WM_PROGRESS_SETMESSAGE, Marshal.StringToHGlobalUni(msg), IntPtr.Zero);

            #endregion

            if(_AddArticleMode != AddArticleMode.OneArticleToThisPage)
            {
                // Checked once before the loop. The per-article helpers may insert further pages
                // as the batch goes on.
                if (CurrentEditPage.colScrapArticle.Count > 0)
                    CurrentEditPage = InsertScrapPage(CurrentEditPage);
            }

            for (int i = 0; i < colArticle.Count; i++)
            {
                Article article = colArticle.ElementAt(i);

                if (article.nArticleMode == ArticleMode.PaperArticle)
                {
                    // The download is awaited, and the private overload then applies the mode and
                    // the duplicate policy.
                    await article.DownloadArticleFile();

                    AddFennevelArticle(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                }
                else if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    bool bSplitArticle = false;
                    // Normalizes the article time to digits only, then rebuilds it as "yyyy-MM-dd
                    // HH:mm". For example, "2020-01-02 03:04" becomes "202001020304" and then
                    // "2020-01-02 03:04" again. 8 to 11 digits yields the date at "00:00". Fewer
                    // than 8 digits falls back to the media date.
                    var strTime = article.strOnlineArticleDateTime.Replace(":", "").Replace("-", "").Replace(" ", "");

                    // More than 11 digits: date and time come from the first 12 digits, and any
                    // seconds are dropped.
                    if (strTime.Length > 11)
                    {
                        strTime = strTime.Substring(0, 4) + "-" + strTime.Substring(4, 2) + "-" + strTime.Substring(6, 2) + " " + strTime.Substring(8, 2)
                            + ":" + strTime.Substring(10, 2);
                    }
                    else if (strTime.Length > 7)
                    {
                        strTime = strTime.Substring(0, 4) + "-" + strTime.Substring(4, 2) + "-" + strTime.Substring(6, 2) + " 00:00";
                    }
                    else
                    {
                        // Example: "2020-01" strips to the 6 digits "202001" and falls through to
                        // the media date.
                        strTime = article.strMediaDate + " 00:00";
                    }

                    // bPrintTime records which form the HTML holds now, so the swap between the
                    // date-only and the date-plus-time text runs at most once per change of
                    // setting. Clearing the image path forces the HTML to be re-rendered below.
                    if (window.setting.bArticleTimePrint)
                    {
                        if (article.bPrintTime == true)
                        {
                            // Substring(0, 10) expects strMediaDate to hold at least 10
                            // characters, such as "yyyy-MM-dd".
                            article.strOnlineArticleHTML = article.strOnlineArticleHTML.Replace(strTime, article.strMediaDate.Substring(0, 10));
                            // Clearing the path makes the render step below regenerate the image
                            // from the edited HTML.
                            article.strArticleImageLocalPath = "";
                        }
                        article.bPrintTime = false;
                    }
                    else
                    {
                        if (article.bPrintTime == false)
                        {
                            article.strOnlineArticleHTML = article.strOnlineArticleHTML.Replace(article.strMediaDate.Substring(0, 10), strTime);
                            article.strArticleImageLocalPath = "";
                        }
                        article.bPrintTime = true;
                    }

                    // Rendering runs when the swap above cleared the image path or the HTML is
                    // empty.
                    if (article.strArticleImageLocalPath == "" || article.strOnlineArticleHTML == "")
                    {
                        Trace.WriteLine(article.strTitle + " 올리는 중");
                        string resultfile = ImageTools.ArticleHtmlToImageFile(article, "jpg", "", send_param);
                        if (resultfile == "NO_DATA")
                            continue;

                        if (resultfile != "")
                        {
                            article.strArticleImageLocalPath = resultfile;
                        }
                        else
                        {
                            // Unlike the user-made path, a failure of the offscreen window is
                            // caught and logged here.
                            try
                            {
                                ExtendedArticleImageMakeWindow w = new ExtendedArticleImageMakeWindow(window, article, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 };
                                w.ShowDialog();
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(e.Message);
                            }
                        }
                    }

                    // Still no image after both attempts, so the article is skipped without a
                    // progress update.
                    if (article.strArticleImageLocalPath == "")
                        continue;

                    if (article.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            // Split pieces always use OneArticleToOnePage, so each piece goes on
                            // its own page whatever mode was requested.
                            AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage, splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }
                    }
                    if (bSplitArticle == false)
                    {
                        if (article.strArticleImageLocalPath != "" && article.strOnlineArticleHTML != "")
                        {
                            // The requested mode is honored for online articles only when
                            // auto-split is off and the paper-article alignment setting is on.
                            // Otherwise each one gets its own page.
                            if (window.setting.bEnableOnlineArticleAutoSplit == false && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode == true)
                            {
                                AddFennevelArticleEx(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                            }
                            else
                            {
                                // Online articles fall back to OneArticleToOnePage in every case
                                // except paper alignment mode without auto-split.
                                AddFennevelArticleEx(article, AddArticleMode.OneArticleToOnePage, bAddDupForceEnable, bAddDupForceDisable);
                            }
                        }
                        else
                            continue;
                    }
                }
                else if (article.nArticleMode == ArticleMode.UserMakeArticle)
                {
                    // User-made articles get the same time swap as online articles but render only
                    // when the image path is empty. They are always added with
                    // OneArticleToOnePage.
                    bool bSplitArticle = false;
                    var strTime = article.strOnlineArticleDateTime.Replace(":", "").Replace("-", "").Replace(" ", "");

                    if (strTime.Length > 11)
                    {
                        strTime = strTime.Substring(0, 4) + "-" + strTime.Substring(4, 2) + "-" + strTime.Substring(6, 2) + " " + strTime.Substring(8, 2)
                            + ":" + strTime.Substring(10, 2);
                    }
                    else if (strTime.Length > 7)
                    {
                        strTime = strTime.Substring(0, 4) + "-" + strTime.Substring(4, 2) + "-" + strTime.Substring(6, 2) + " 00:00";
                    }
                    else
                    {
                        strTime = article.strMediaDate + " 00:00";
                    }

                    if (window.setting.bArticleTimePrint)
                    {
                        if (article.bPrintTime == true)
                        {
                            article.strOnlineArticleHTML = article.strOnlineArticleHTML.Replace(strTime, article.strMediaDate.Substring(0, 10));
                            article.strArticleImageLocalPath = "";
                        }
                        article.bPrintTime = false;
                    }
                    else
                    {
                        if (article.bPrintTime == false)
                        {
                            article.strOnlineArticleHTML = article.strOnlineArticleHTML.Replace(article.strMediaDate.Substring(0, 10), strTime);
                            article.strArticleImageLocalPath = "";
                        }
                        article.bPrintTime = true;
                    }

                    if (article.strArticleImageLocalPath == "")
                    {
                        Trace.WriteLine(article.strTitle + " 올리는 중");
                        string resultfile = ImageTools.ArticleHtmlToImageFile(article, "jpg", "", send_param);
                        if (resultfile == "NO_DATA")
                            continue;

                        if (resultfile != "")
                        {
                            article.strArticleImageLocalPath = resultfile;
                        }
                        else
                        {
                            ExtendedArticleImageMakeWindow w = new ExtendedArticleImageMakeWindow(window, article, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 };
                            w.ShowDialog();
                        }
                    }

                    // Auto-split follows the same page-ratio rule as for online articles, and
                    // every piece goes on its own page.
                    if (article.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage ,splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }
                    }
                    if (bSplitArticle == false)
                    {
                        if (article.strArticleImageLocalPath != "")
                        {
                            AddFennevelArticleEx(article, AddArticleMode.OneArticleToOnePage, bAddDupForceEnable, bAddDupForceDisable);
                        }
                        else
                            continue;
                    }
                }
                else if (article.nArticleMode == ArticleMode.TextBoxArticle || article.nArticleMode == ArticleMode.ImageArticle || article.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    // Textbox, image and compatible articles use the requested mode directly.
                    AddFennevelArticleEx(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                }

                await Task.Delay(1);            

                Util.SendMessage(send_param, WM_PROGRESS_SETCOUNT, new IntPtr(i + 1), new IntPtr(colArticle.Count));
            }

            // In N-to-one-page mode, the combined block of articles is realigned on the last
            // current page using the default alignment. This is skipped when that page holds a
            // single online or user-made article, unless the paper-alignment setting applies.
            if (_AddArticleMode == AddArticleMode.NArticleToOnePage)
            {
                Boolean bNewPaperArrange = false;
                // A page holding exactly one online or user-made article counts as a new-paper
                // arrangement and is not realigned, unless paper alignment applies.
                if (CurrentEditPage.colScrapArticle.Count == 1)
                {
                    if (CurrentEditPage.colScrapArticle[0].ParentArticle.nArticleMode == ArticleMode.OnlineArticle ||
                        CurrentEditPage.colScrapArticle[0].ParentArticle.nArticleMode == ArticleMode.UserMakeArticle)
                    {
                        bNewPaperArrange = true;
                    }
                }

                if (bNewPaperArrange == false || (window.setting.bEnableOnlineArticleAutoSplit == false && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode == true))
                {
                    // Every article on the last current page moves by the same shift into the
                    // default alignment.
                    MoveFennevelArticlesInSamePage (CurrentEditPage, window.setting.DefaultArticleVAlignMode, window.setting.DefaultArticleHAlignMode);
                }
            }

            window.gridProcessingBG.Visibility = Visibility.Collapsed;
            window.AddArticleToPageProcessing = false;
            Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
            // Clearing the cursor override returns the cursor to normal. These lines run only when
            // the loop finished without an exception.
            Mouse.OverrideCursor = null;
        }

        //overload : WithSubtitle
        public static async void AddFennevelArticleWithSubtitle(List<Article> listArticle, List<Article> listArticleWithSubtitle, AddArticleMode _AddArticleMode, bool bReplace = false)
        {
            // Same placement loop as AddFennevelArticle, followed by attaching subtitles to the
            // articles just placed.
            if (listArticle == null || listArticle.Count == 0)
                return;

            if (CurrentEditPage == null)
            {
                CurrentEditPage = window.scrapData.colScrapPage.Last();
                if (CurrentEditPage == null)
                    return;
            }

            // In this variant the progress window is created before the duplicate prompt, and
            // gridProcessingBG and the wait cursor are not used.
            window.AddArticleToPageProcessing = true;

            #region GUI
            string msg = "로딩 중...";
            RECT rt_window = new RECT();
            //진행상황을 표시할 Progress Generic Window가 표시될 위치
            Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);
            send_param = IntPtr.Zero;
            Point pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);

            object _lockobj = rt_window;
            Thread th = new Thread(new ThreadStart(() =>
            {
                ProgressWindow progress = new ProgressWindow(1, msg, "");
                progress.Left = rt_window.Left + (pt.X - progress.Width / 2);
                progress.Top = rt_window.Top + (pt.Y - progress.Height / 2);
                progress.WindowStartupLocation = WindowStartupLocation.Manual;
                progress.Tag = _lockobj;
                progress.Show();
                send_param = new WindowInteropHelper(progress).Handle;
                Util.SendMessage(send_param, WM_PROGRESS_START, IntPtr.Zero, IntPtr.Zero);
                Dispatcher.Run();
            }));
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }

            Util.SendMessage(send_param, WM_PROGRESS_SETMESSAGE, Marshal.StringToHGlobalUni(msg), IntPtr.Zero);
            #endregion 

            #region 중복 체크
            int dupcount = 0;

            foreach (Article art in listArticle)
            {
                if (art.colFennevelArticle.Count > 0)
                {
                    dupcount++;
                }
            }

            bool bAddDupForceEnable = false;
            bool bAddDupForceDisable = false;

            // The same duplicate policy as AddFennevelArticle. Here it is asked after the progress
            // window is already up.
            if (dupcount > 0 && !bReplace)
            {
                MessageBoxResult result = CustomMessageBox.ShowYesNoCancel("이미 편집중인 기사들이 있습니다.", "중복 확인", "모두 추가", "기사별 선택", "모두 추가하지 않기", true);

                if (result == MessageBoxResult.Yes)
                    bAddDupForceEnable = true;
                else if (result == MessageBoxResult.Cancel)
                    bAddDupForceDisable = true;
            }
            else
            {
                bAddDupForceDisable = true;
            }
            #endregion

            if (_AddArticleMode != AddArticleMode.OneArticleToThisPage)
            {
                if (CurrentEditPage.colScrapArticle.Count > 0)
                    CurrentEditPage = InsertScrapPage(CurrentEditPage);
            }

            #region for

            // Online articles here skip the time-of-day swap the plain overload performs.
            // User-made articles still render when their path is empty.
            for (int i = 0; i < listArticle.Count; i++)
            {
                Article article = listArticle.ElementAt(i);

                if (article.nArticleMode == ArticleMode.PaperArticle)
                {
                    await article.DownloadArticleFile();
                    AddFennevelArticle(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                }
                else if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    bool bSplitArticle = false;

                    if (article.strArticleImageLocalPath == "" || article.strOnlineArticleHTML == "")
                    {
                        Trace.WriteLine(article.strTitle + " 올리는 중");
                        string resultfile = ImageTools.ArticleHtmlToImageFile(article, "jpg", "", send_param);
                        if (resultfile == "NO_DATA")
                            continue;

                        if (resultfile != "")
                        {
                            article.strArticleImageLocalPath = resultfile;
                        }
                        else
                        {
                            try
                            {
                                ExtendedArticleImageMakeWindow w = new ExtendedArticleImageMakeWindow(window, article, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 };
                                w.ShowDialog();
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine(e.Message);
                            }
                        }
                    }

                    if (article.strArticleImageLocalPath == "")
                        continue;

                    if (article.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage, splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }
                    }
                    if (bSplitArticle == false)
                    {
                        if (article.strArticleImageLocalPath != "" && article.strOnlineArticleHTML != "")
                        {
                            if (window.setting.bEnableOnlineArticleAutoSplit == false && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode == true)
                            {
                                AddFennevelArticleEx(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                            }
                            else
                            {
                                AddFennevelArticleEx(article, AddArticleMode.OneArticleToOnePage, bAddDupForceEnable, bAddDupForceDisable);
                            }
                        }
                        else
                            continue;
                    }
                }
                else if (article.nArticleMode == ArticleMode.UserMakeArticle)
                {
                    bool bSplitArticle = false;

                    if (article.strArticleImageLocalPath == "")
                    {
                        Trace.WriteLine(article.strTitle + " 올리는 중");
                        string resultfile = ImageTools.ArticleHtmlToImageFile(article, "jpg", "", send_param);
                        if (resultfile == "NO_DATA")
                            continue;

                        if (resultfile != "")
                        {
                            article.strArticleImageLocalPath = resultfile;
                        }
                        else
                        {
                            ExtendedArticleImageMakeWindow w = new ExtendedArticleImageMakeWindow(window, article, ".jpg") { WindowStartupLocation = WindowStartupLocation.Manual, Left = 0, Top = 5000 };
                            w.ShowDialog();
                        }
                    }

                    if (article.strArticleImageLocalPath != "" && window.setting.bEnableOnlineArticleAutoSplit)
                    {
                        double pagerate = (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                            (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);

                        double notcutWrate = 1.0;
                        double notcutHrate = pagerate;
                        if (notcutHrate < notcutWrate)
                        {
                            notcutHrate = (double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                            (double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                        }

                        List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                        int splitcount = 0;
                        string splitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (bSplitArticle == false)
                                bSplitArticle = true;
                            AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage, splitcount, rect, splitGUID, bAddDupForceEnable, bAddDupForceDisable);
                            splitcount++;
                        }
                    }
                    if (bSplitArticle == false)
                    {
                        if (article.strArticleImageLocalPath != "")
                        {
                            AddFennevelArticleEx(article, AddArticleMode.OneArticleToOnePage, bAddDupForceEnable, bAddDupForceDisable);
                        }
                        else
                            continue;
                    }
                }
                else if (article.nArticleMode == ArticleMode.TextBoxArticle || article.nArticleMode == ArticleMode.ImageArticle || article.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    AddFennevelArticleEx(article, _AddArticleMode, bAddDupForceEnable, bAddDupForceDisable);
                }

                await Task.Delay(1);

                Util.SendMessage(send_param, WM_PROGRESS_SETCOUNT, new IntPtr(i + 1), new IntPtr(listArticle.Count));
            }
            // In N-to-one-page mode the page is realigned without the single-online-article
            // exception of the plain overload.
            if (_AddArticleMode == AddArticleMode.NArticleToOnePage)
            {
                MoveFennevelArticlesInSamePage(CurrentEditPage, window.setting.DefaultArticleVAlignMode, window.setting.DefaultArticleHAlignMode);
            }
            // Cleared before the subtitle pass, so attaching subtitles is not marked as busy.
            window.AddArticleToPageProcessing = false;
            #endregion

            #region sub Title 추가
            //lastArticle의 순서가 중요하다.
            for (int i = listArticleWithSubtitle.Count - 1; i >= 0; --i)
            {
                Article tempArticle = listArticleWithSubtitle[i];
                // Only SubTitle entries attach anything. Every other entry is a possible target
                // for the subtitle before it.
                if (tempArticle.nArticleMode == ArticleMode.SubTitle)
                {
                    Article lastArticle = null;
                    FennevelArticle toAddSubtitleArticle = null;

                    // A subtitle attaches to the entry right after it. A following subtitle is
                    // matched by title among placed articles, and any other article by parent
                    // serial. The last entry has no follower.
                    if ((listArticleWithSubtitle.Count - 1) > i)
                    {
                        // Example: for [S1, A] with S1 a subtitle, S1 attaches to the first placed
                        // article whose parent has A's serial.
                        lastArticle = listArticleWithSubtitle[i + 1];
                        foreach (FennevelArticle findArticle in window.scrapData.colOnScrapPageArticle)//검색
                        {
                            if (lastArticle.nArticleMode == ArticleMode.SubTitle)
                            {
                                if (findArticle.title != lastArticle.strTitle)
                                    continue;

                                toAddSubtitleArticle = findArticle;
                                break;
                            }
                            else
                            {
                                if (findArticle.ParentArticle.strSerial == lastArticle.strSerial)
                                {
                                    toAddSubtitleArticle = findArticle;
                                    break;
                                }
                            }
                        }
                    }

                    // Nothing is attached when no placed article matches.
                    if (toAddSubtitleArticle != null)//찾는 아티클을 넣어줌
                    {
                        SubtitleExp_DIV subtitleEXP = new SubtitleExp_DIV();

                        subtitleEXP.str_Name = tempArticle.strTitle;

                        // Subtitle level is 1 for a group sub-article and 2 otherwise.
                        if (tempArticle.IsGroupSubArticle == true)
                            subtitleEXP.nSubLevel = 1;
                        else
                            subtitleEXP.nSubLevel = 2;

                        // The subtitle record is stored through scrapData against the matched
                        // placement.
                        window.scrapData.AddSubtitleEXP(toAddSubtitleArticle, subtitleEXP);

                    }
                }
            }
            #endregion

            // The progress window closes only after the subtitles are attached.
            Util.SendMessage(send_param, WM_PROGRESS_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// Adds one paper article. If it came from the temp box (strTempBoxGUID set), the existing
        /// on-canvas instance is reused instead of creating a new one, and the duplicate checks are
        /// skipped.
        /// </summary>
        static void AddFennevelArticle(Article article, AddArticleMode AddArticleMode, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            // strTempBoxGUID links the Article to an existing placement in the temp box list. An
            // empty GUID or no match falls through to the normal path below.
            if (article.strTempBoxGUID != "")
            {
                FennevelArticle or_article = null;
                foreach (FennevelArticle da in window.scrapData.colScrapTempBoxFennevelArticle)
                {
                    if (da.strGUID == article.strTempBoxGUID)
                    {
                        or_article = da;
                        break;
                    }
                }
                if (or_article != null)
                {
                    article.AddFennevelAritcleAndPage(CurrentEditPage, -1, or_article);

                    // bAddScrapPageWork is turned off around the position and size writes,
                    // presumably so they are not recorded as separate undo steps. It is turned
                    // back on right after.
                    or_article.bAddScrapPageWork = false;
                    
                    // The initial position uses the right/bottom offsets as its X/Y. AutoArrange
                    // or AutoNArragne below moves it to its final place.
                    or_article.pointOnPagePixel = new System.Windows.Point(CurrentEditPage.OffsetRightBottom.Width,CurrentEditPage.OffsetRightBottom.Height);
                    or_article.sizeOnPagePixel = new System.Windows.Size(or_article.ParentArticle.sizeOrgArticlePixel.Width, or_article.ParentArticle.sizeOrgArticlePixel.Height);

                    or_article.bAddScrapPageWork = true;
                    // Switches the main window to scrap edit mode after each placement.
                    window.OpenScrapMasterMode(ViewMode.ScrapEditMode);

                    RelatedArticleContentsSetting(article, or_article);

                    window.OnPageArticleListViewRefresh();

                    // N-to-one-page articles are packed with AutoNArragne. Other modes call
                    // AutoArrange with the auto-rotate setting and centre alignment.
                    if (AddArticleMode == TelriTix.AddArticleMode.NArticleToOnePage)
                        or_article.AutoNArragne();
                    else
                        or_article.AutoArrange(window.setting.bAutoRotatePage, FennevelArticleAutoAlign.Center);

                    window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
                    return;
                }
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceEnable == false)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // In one-per-page mode the article moves to a new page when the current one is
            // occupied. The other modes keep the page.
            if (AddArticleMode == TelriTix.AddArticleMode.OneArticleToOnePage && CurrentEditPage.colScrapArticle.Count > 0)
                CurrentEditPage = InsertScrapPage(CurrentEditPage);

            
            if (article.nArticleMode == ArticleMode.PaperArticle || article.nArticleMode == ArticleMode.CropPaperArticle)
            {
                // A zero original size would make the later scale ratios divide by zero. The size
                // is read from the image file, downloading it synchronously when missing. If the
                // image still cannot be found, the article is dropped.
                if (article.sizeOrgArticlePixel.Width == 0 || article.sizeOrgArticlePixel.Height == 0)
                {
                    if (File.Exists(article.strArticleImageLocalPath))
                    {
                        // BitmapImageFromUri supplies the pixel size. The local reference is
                        // dropped right after.
                        var bitmap = ImageTools.BitmapImageFromUri(new Uri(article.strArticleImageLocalPath));
                        article.sizeOrgArticlePixel = new System.Windows.Size(bitmap.PixelWidth, bitmap.PixelHeight);
                        bitmap = null;
                    }
                    else
                    {
                        article.DownloadArticleFileNoThread();
                        if (File.Exists(article.strArticleImageLocalPath))
                        {
                            var bitmap = ImageTools.BitmapImageFromUri(new Uri(article.strArticleImageLocalPath));
                            article.sizeOrgArticlePixel = new System.Windows.Size(bitmap.PixelWidth, bitmap.PixelHeight);
                            bitmap = null;
                        }
                        else
                        {
                            return;
                        }
                    }

                }
            }

            // A null result means no placement was made, and the article stays in the temp box.
            FennevelArticle newArticle = article.AddFennevelAritcleAndPage(CurrentEditPage);
            if (newArticle == null)
                return;

            newArticle.bAddScrapPageWork = false;

            newArticle.pointOnPagePixel = new System.Windows.Point(CurrentEditPage.OffsetRightBottom.Width, CurrentEditPage.OffsetRightBottom.Height);
            newArticle.sizeOnPagePixel = new System.Windows.Size(newArticle.ParentArticle.sizeOrgArticlePixel.Width, newArticle.ParentArticle.sizeOrgArticlePixel.Height);

            newArticle.bAddScrapPageWork = true;
            window.OpenScrapMasterMode(ViewMode.ScrapEditMode);

            // Placements of articles with a TopArticle are hidden from the table when that setting
            // is on.
            RelatedArticleContentsSetting(article, newArticle);

            window.OnPageArticleListViewRefresh();
            // AutoNArragne packs the article beside the ones already on the page. AutoArrange fits
            // and centres it, with auto-rotate if enabled.
            if (AddArticleMode == TelriTix.AddArticleMode.NArticleToOnePage)
                newArticle.AutoNArragne();
            else
                newArticle.AutoArrange(window.setting.bAutoRotatePage, FennevelArticleAutoAlign.Center);

            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }

        /// <summary>
        /// AddFennevelArticle의 Onlinearticle버전
        /// </summary>
        /// <param name="article"></param>
        /// <param name="AddArticleMode"></param>
        static void AddFennevelArticleEx(Article article, AddArticleMode AddArticleMode, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            // Places an online, user-made, image or textbox article directly on a page. It fits
            // the article to the printable area and positions it by mode and settings.
            if (CurrentEditPage == null)
                return;

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceEnable == false)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // Same new-page rule as the paper overload, applied before the page size is read.
            if (AddArticleMode == TelriTix.AddArticleMode.OneArticleToOnePage && CurrentEditPage.colScrapArticle.Count > 0)
                CurrentEditPage = InsertScrapPage(CurrentEditPage);

            ScrapPage page = CurrentEditPage;
            double width = 1;
            double height = 1;
            Size PageSize = new Size(page.nPageSizeWidth, page.nPageSizeHeight);

            string path = article.strArticleImageLocalPath;
            if (path == null || path == "")
                return;


            {
                double thumbMaxWidthRate = 0.3;
                double thumbMaxHeightRate = 0.6;

                article.MakeThumbnail(thumbMaxWidthRate, thumbMaxHeightRate);
            }

            // Created on the page directly, unlike the canvas variant.
            FennevelArticle newArticle = article.AddFennevelAritcleAndPageEx(page);
            double orgwidth = article.sizeOrgArticlePixel.Width;
            if (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < orgwidth)
            {
                width = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width) / orgwidth;
            }
            // Example: printable 900 x 1300 and a 1200 x 2000 image. Width factor 0.75 and height
            // factor 0.65 give rate 0.65 and a size of 780 x 1300.
            double orgheight = article.sizeOrgArticlePixel.Height;
            if (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < orgheight)
            {
                height = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height) / orgheight;
            }

            double rate = 1.0; 
            if(width > height)
                rate = height;
            else
                rate = width;

            // With the paper-alignment mode active, the scale is also capped at
            // nExtentedArticleMaxWidthSizeRatio percent. For example, 70 caps rate at 0.7.
            if (!window.setting.bEnableOnlineArticleAutoSplit && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode && window.setting.nExtentedArticleMaxWidthSizeRatio < 100)
            {
                double ratio = window.setting.nExtentedArticleMaxWidthSizeRatio * 0.01;
                if (rate > ratio)
                    rate = ratio;
            }

            orgwidth *= rate;
            orgheight *= rate;

            newArticle.bAddScrapPageWork = false;
            newArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
            newArticle.bShowFennevelArticleData = false;

            // x centres the scaled width in the printable area. Example: page 1000, offsets 50 and
            // 50, width 780 give (900 − 780) / 2 + 50 = 110.
            double x = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - orgwidth) / 2 + page.OffsetLeftTop.Width;
            double y = page.OffsetLeftTop.Height;

            // Image articles are centered vertically. Other articles start at the top offset
            // unless a setting below says otherwise.
            if (article.nArticleMode == ArticleMode.ImageArticle)
                y = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - orgheight) / 2 + page.OffsetLeftTop.Height;
            else
            {
                if (!window.setting.bEnableOnlineArticleAutoSplit && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode)
                {
                    // In paper alignment mode, online-type articles are centred vertically except
                    // in N-to-one mode, where AutoNArragne below places them.
                    if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        if(AddArticleMode != TelriTix.AddArticleMode.NArticleToOnePage)
                            y = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - orgheight) / 2 + page.OffsetLeftTop.Height;
                    }
                        
                }
                else if(window.setting.OnlineArticleVAlignEnable)
                {
                    // Only VCenter and Bottom change y. Top keeps the top offset.
                    if (window.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.VCenter || window.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.Bottom)
                    {
                        if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            // Split pieces keep the top position, and only unsplit articles get
                            // the vertical alignment.
                            if (!newArticle.IsSplitted)
                            {
                                if (window.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.VCenter)
                                    y = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - orgheight) / 2 + page.OffsetLeftTop.Height;
                                else if (window.setting.DefaultOnlineArticleVAlignMode == ArticleVAlignMode.Bottom)
                                    y = PageSize.Height - page.OffsetRightBottom.Height - orgheight;
                            }                            
                        }
                    }
                }
            }

            // Position is written while work recording is still off and is switched back on right
            // after.
            newArticle.pointOnPagePixel = new System.Windows.Point(x, y);
            newArticle.bAddScrapPageWork = true;

            RelatedArticleContentsSetting(article, newArticle);
            // In paper alignment mode with N-to-one, online-type articles open the editor view and
            // are packed with the width cap as a fraction. Example: 70 becomes 0.7.
            if (!window.setting.bEnableOnlineArticleAutoSplit && window.setting.bExtentedArticleAlignUsePaperArticleAlignMode)
            {
                if (article.nArticleMode == ArticleMode.OnlineArticle || article.nArticleMode == ArticleMode.UserMakeArticle || article.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    if (AddArticleMode == TelriTix.AddArticleMode.NArticleToOnePage)
                    {
                        window.OpenScrapMasterMode(ViewMode.ScrapEditMode);
                        window.OnPageArticleListViewRefresh();
                        
                        newArticle.AutoNArragne(window.setting.nExtentedArticleMaxWidthSizeRatio * 0.01);
                    }
                }
            }

            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }

        /// <summary>
        /// Puts one split piece on a page. Only the first piece prompts about duplicates and builds
        /// the thumbnail, and every piece then goes through the new-page check.
        /// </summary>
        public static void AddFennevelArticleAndSplitEx(Article article, AddArticleMode AddArticleMode, int splitcount, System.Windows.Rect rect, string guid, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceDisable == true && splitcount == 0)
                    return;
            }

            if (article.colFennevelArticle.Count > 0)
            {
                if (bAddDupForceEnable == false && splitcount == 0)
                {
                    if (CustomMessageBox.Show(article.strTitle + "\n" + "편집중인 기사입니다. 용지에 추가하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        return;
                }
            }

            // Every call, including each split piece, moves to a fresh page when the current one
            // is not empty. Each piece therefore lands on its own page.
            if (CurrentEditPage.colScrapArticle.Count > 0)
                CurrentEditPage = InsertScrapPage(CurrentEditPage);

            ScrapPage page = CurrentEditPage;
            double width = 1;
            double height = 1;
            Size PageSize = new Size(page.nPageSizeWidth, page.nPageSizeHeight);

            string path = article.strArticleImageLocalPath;
            if (path == null || path == "")
                return;

            if (splitcount == 0)
            {
                double thumbMaxWidthRate = 0.3;
                double thumbMaxHeightRate = 0.6;

                article.MakeThumbnail(thumbMaxWidthRate, thumbMaxHeightRate);
            }

            FennevelArticle newArticle = article.AddFennevelAritcleAndPageEx(page);
            newArticle.rectArticleCut = rect;
            newArticle.nSplitIndex = splitcount;
            newArticle.strSplitGUID = guid;
            newArticle.AutoCut = true;
            double orgwidth = article.sizeOrgArticlePixel.Width;
            if (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < orgwidth)
            {
                width = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width) / orgwidth;
            }
            double orgheight = article.sizeOrgArticlePixel.Height - rect.Top - rect.Height;
            if (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < orgheight)
            {
                height = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height) / orgheight;
            }

            double rate = 1.0;
            if (width > height)
                rate = height;
            else
                rate = width;
            orgwidth *= rate;
            orgheight *= rate;

            newArticle.bAddScrapPageWork = false;
            newArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, article.sizeOrgArticlePixel.Height * rate);
            newArticle.bShowFennevelArticleData = false;

            // Each piece is centred horizontally by its fitted width and sits at the top offset.
            double x = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - orgwidth) / 2 + page.OffsetLeftTop.Width;
            double y = page.OffsetLeftTop.Height;

            newArticle.pointOnPagePixel = new System.Windows.Point(x, y);
            newArticle.bAddScrapPageWork = true;
            RelatedArticleContentsSetting(article, newArticle);
            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }

        /// <summary>
        /// Same as AddFennevelArticleAndSplitEx without the duplicate checks. The caller has
        /// already written the piece files.
        /// </summary>
        public static void AddFennevelArticleAndSplitExCustom(Article article, AddArticleMode AddArticleMode, int splitcount, System.Windows.Rect rect, string guid, bool bAddDupForceEnable = false, bool bAddDupForceDisable = false)
        {
            if (CurrentEditPage == null)
                return;

            if (CurrentEditPage.colScrapArticle.Count > 0)
                CurrentEditPage = InsertScrapPage(CurrentEditPage);


            ScrapPage page = CurrentEditPage;
            double width = 1;
            double height = 1;
            Size PageSize = new Size(page.nPageSizeWidth, page.nPageSizeHeight);

            string path = article.strArticleImageLocalPath;
            if (path == null || path == "")
                return;

            if (splitcount == 0)
            {
                double thumbMaxWidthRate = 0.3;
                double thumbMaxHeightRate = 0.6;

                article.MakeThumbnail(thumbMaxWidthRate, thumbMaxHeightRate);
            }

            FennevelArticle newArticle = article.AddFennevelAritcleAndPageEx(page);
            newArticle.rectArticleCut = rect;
            newArticle.nSplitIndex = splitcount;
            newArticle.strSplitGUID = guid;
            newArticle.AutoCut = true;
            double orgwidth = article.sizeOrgArticlePixel.Width;
            if (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < orgwidth)
            {
                width = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width) / orgwidth;
            }
            double orgheight = article.sizeOrgArticlePixel.Height - rect.Top - rect.Height;
            if (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < orgheight)
            {
                height = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height) / orgheight;
            }

            double rate = 1.0;
            if (width > height)
                rate = height;
            else
                rate = width;
            orgwidth *= rate;
            orgheight *= rate;

            newArticle.bAddScrapPageWork = false;
            newArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, article.sizeOrgArticlePixel.Height * rate);
            newArticle.bShowFennevelArticleData = false;

            double x = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - orgwidth) / 2 + page.OffsetLeftTop.Width;
            double y = page.OffsetLeftTop.Height;

            newArticle.pointOnPagePixel = new System.Windows.Point(x, y);
            newArticle.bAddScrapPageWork = true;
            RelatedArticleContentsSetting(article, newArticle);
            window.gridScrapTempBox.RemoveArticleFromScrapTempBox(article);
        }
        #endregion

        #region 기사 그룹

        /// <summary>
        /// 기사 그룹 묶기
        /// </summary>
        /// <param name="colArticle"></param>
        public static FennevelArticle GroupingFennevelArticle(ICollection<FennevelArticle> colArticle, bool check = false)
        {
            // Needs at least one article, all with the same parent page or all on the canvas, and
            // none already a group. Otherwise null is returned and nothing changes.
            if (colArticle == null || colArticle.Count < 1)
                return null;

            ScrapPage page = colArticle.ElementAt(0).ParentScrapPage;

            for (int i = 1; i < colArticle.Count; i++)
            {
                if (page != colArticle.ElementAt(i).ParentScrapPage)
                    return null;
            }

            foreach (FennevelArticle article in colArticle)
            {
                if(article.colFennevelArticle.Count != 0)
                    return null;
            }

            List<FennevelArticle> colTempArticle = new List<FennevelArticle>();

            foreach (FennevelArticle article in colArticle)
            {
                if (article.colFennevelArticle.Count == 0)
                    colTempArticle.Add(article);
                else
                {
                    foreach(FennevelArticle ja in article.colFennevelArticle)
                        colTempArticle.Add(ja);
                    GroupingCancelFennevelArticle(article);
                }
            }

            // The container and its thumbnail container take the first child's parent Article.
            FennevelArticle newArticle = new FennevelArticle(window, colTempArticle[0].ParentArticle);
            FennevelArticle newThumbArticle = new FennevelArticle(window, colTempArticle[0].ParentArticle, true);
            // fixPoint and maxPoint form the bounding box of the visible parts, including the
            // head, tail and side extents. Children are stored relative to fixPoint.
            System.Windows.Point fixPoint = new System.Windows.Point(double.MaxValue, double.MaxValue);
            System.Windows.Point maxPoint = new System.Windows.Point(double.MinValue, double.MinValue);

            foreach (FennevelArticle article in colTempArticle)
            {
                // With check set, each child's data header is hidden and the containers get the
                // data grid. Without it, the containers hide both.
                if (check == true)
                    article.bShowFennevelArticleData = false;

                if (article.pointOnPagePixel.X < fixPoint.X)
                    fixPoint.X = article.pointOnPagePixel.X;
                if (article.pointOnPagePixel.Y < fixPoint.Y)
                    fixPoint.Y = article.pointOnPagePixel.Y;

                // Visible width = on-page width × (original width − cut left − cut right) /
                // original width. For example, 500 px on page from a 1000 px original with 100 +
                // 100 cut gives 400.
                double ArticleWidth = article.sizeOnPagePixel.Width / article.ParentArticle.sizeOrgArticlePixel.Width * (article.ParentArticle.sizeOrgArticlePixel.Width - article.rectArticleCut.X - article.rectArticleCut.Width);
                double ArticleHeight = article.sizeOnPagePixel.Height / article.ParentArticle.sizeOrgArticlePixel.Height * (article.ParentArticle.sizeOrgArticlePixel.Height - article.rectArticleCut.Y - article.rectArticleCut.Height);

                if (article.pointOnPagePixel.X + ArticleWidth + article.dLeftWidthPixel + article.dRightWidthPixel > maxPoint.X)
                    maxPoint.X = article.pointOnPagePixel.X + ArticleWidth + article.dLeftWidthPixel + article.dRightWidthPixel;
                if (article.pointOnPagePixel.Y + ArticleHeight + article.dHeadHeightPixel + article.dTailHeightPixel > maxPoint.Y)
                    maxPoint.Y = article.pointOnPagePixel.Y + ArticleHeight + article.dHeadHeightPixel + article.dTailHeightPixel;
            }

            if(check == false)
            {
                newArticle.bShowFennevelArticleData = false;
                newThumbArticle.bShowFennevelArticleData = false;

                newArticle.bSetArticleDataGrid = false;
                newThumbArticle.bSetArticleDataGrid = false;
            }
            else
            {
                newArticle.bSetArticleDataGrid = true;
                newThumbArticle.bSetArticleDataGrid = true;
            }

            foreach (FennevelArticle article in colTempArticle)
            {
                // Children are detached from the page, and their context menus removed, before
                // they are moved under the container. Only the container stays in the page
                // collections.
                article.UnInitFennevelArticle();
                // Children and their thumbnails are uninitialized before they leave the page or
                // canvas lists.
                if (article.ThumbnailArticle != null)
                    article.ThumbnailArticle.UnInitFennevelArticle();

                if (article.ParentScrapPage == null)
                    window.scrapData.colOnScrapCanvasArticle.Remove(article);
                else
                {
                    page.colScrapArticle.Remove(article);
                    if (article.ThumbnailArticle != null)
                        page.colScrapArticleThumb.Remove(article.ThumbnailArticle);
                }

                article.ContextMenu = null;
                article.ParentScrapPage = null;

                article.ParentFennevelArticle = newArticle;
                // Example: a child at (300, 420) with fixPoint (250, 400) is stored at (50, 20).
                article.pointOnPagePixel = new System.Windows.Point(article.pointOnPagePixel.X - fixPoint.X, article.pointOnPagePixel.Y - fixPoint.Y);
                article.Selected = false;
                newArticle.colFennevelArticle.Add(article);
                // IsGroupProcessing is set on each child and is not cleared in this method.
                article.IsGroupProcessing = true;
                if (article.ThumbnailArticle != null)
                {
                    article.ThumbnailArticle.ContextMenu = null;
                    article.ThumbnailArticle.ParentFennevelArticle = newThumbArticle;
                    newThumbArticle.colFennevelArticle.Add(article.ThumbnailArticle);
                }
            }

            newArticle.ParentScrapPage = page;
            newArticle.pointOnPagePixel = new System.Windows.Point(fixPoint.X, fixPoint.Y);
            // Example: fixPoint (250, 400) and maxPoint (900, 1100) give a container of 650 x 700.
            newArticle.sizeOnPagePixel = new System.Windows.Size(maxPoint.X - fixPoint.X, maxPoint.Y - fixPoint.Y);

            newThumbArticle.ParentScrapPage = page;
            newThumbArticle.pointOnPagePixel = new System.Windows.Point(fixPoint.X, fixPoint.Y);
            newThumbArticle.sizeOnPagePixel = new System.Windows.Size(maxPoint.X - fixPoint.X, maxPoint.Y - fixPoint.Y);

            // Records the grouping as one work entry, presumably for undo.
            ScrapWorkUtil.AddScrapFennevelArticleWork(newArticle, null, null, null, null, null, null, null, null, null, true);

            // A group of canvas articles goes back to the canvas list and gets no z-order.
            if (page == null)
            {
                window.scrapData.colOnScrapCanvasArticle.Add(newArticle);
                window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
            }
            else
            {
                // The container goes on top of the z-order. The thumbnail container shares the
                // same z value.
                newArticle.nZOrder = page.nMaxZorder;
                newThumbArticle.nZOrder = page.nMaxZorder;
                page.nMaxZorder++;

                page.colScrapArticle.Add(newArticle);
                page.colScrapArticleThumb.Add(newThumbArticle);

                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");
            }

            // The container and its thumbnail container are linked both ways.
            newArticle.ThumbnailArticle = newThumbArticle;
            newThumbArticle.ThumbnailParentArticle = newArticle;

            return newArticle;
        }

        /// <summary>
        /// 기사 그룹 묶기 취소
        /// </summary>
        public static ICollection<FennevelArticle> GroupingCancelFennevelArticle(FennevelArticle article)
        {
            // Only a container, meaning an article with children, can be ungrouped. Anything else
            // returns null.
            if (article == null || article.colFennevelArticle.Count == 0)
                return null;

            article.UnInitFennevelArticle();
            if (article.ThumbnailArticle != null)
                article.ThumbnailArticle.UnInitFennevelArticle();

            ScrapPage page = article.ParentScrapPage;

            // The container leaves the page or canvas it was on, and each child takes its place
            // there.
            if (page == null)
                window.scrapData.colOnScrapCanvasArticle.Remove(article);
            else
            {
                page.colScrapArticle.Remove(article);
                if (article.ThumbnailArticle != null)
                    page.colScrapArticleThumb.Remove(article.ThumbnailArticle);
            }

            foreach (FennevelArticle garticle in article.colFennevelArticle)
            {
                if (page == null)
                {
                    window.scrapData.colOnScrapCanvasArticle.Add(garticle);
                }
                else
                {
                    page.colScrapArticle.Add(garticle);
                    if (garticle.ThumbnailArticle != null)
                        page.colScrapArticleThumb.Add(garticle.ThumbnailArticle);
                }

                // Each child and its thumbnail get a fresh context menu, replacing the null set
                // while grouped.
                garticle.ContextMenu = new FennevelArticleContextMenu(window, garticle);
                garticle.ParentScrapPage = page;
                // Converts the child position back to page coordinates by adding the container's
                // origin, which undoes the offset applied when grouping.
                garticle.pointOnPagePixel = new System.Windows.Point(article.pointOnPagePixel.X + garticle.pointOnPagePixel.X, article.pointOnPagePixel.Y + garticle.pointOnPagePixel.Y);

                garticle.ParentFennevelArticle = null;

                if (garticle.ThumbnailArticle != null)
                {
                    garticle.ThumbnailArticle.ContextMenu = new FennevelArticleContextMenu(window, garticle.ThumbnailArticle);
                    garticle.ThumbnailArticle.ParentFennevelArticle = null;
                }

                // IsGroupProcessing is set on every released child as well, the same as when
                // grouping.
                garticle.IsGroupProcessing = true;
            }

            // The container is also removed from its parent Article's list of placements.
            article.ParentArticle.colFennevelArticle.Remove(article);

            List<FennevelArticle> colTempArticle = new List<FennevelArticle>();
            foreach (FennevelArticle garticle in article.colFennevelArticle)
                colTempArticle.Add(garticle);
            article.colFennevelArticle.Clear();
            // The work entry is recorded with the children list copied first, because the
            // container's own lists are cleared.
            if (article.ThumbnailArticle != null)
                article.ThumbnailArticle.colFennevelArticle.Clear();

            ScrapWorkUtil.AddScrapFennevelArticleWork(article, null, null, null, null, null, null, null, null, null, false, colTempArticle); // remove

            article.ParentArticle.OnPropertyChanged("colFennevelArticle");

            if (page == null)
            {
                window.scrapData.OnPropertyChanged("colOnScrapCanvasArticle");
            }
            else
            {
                page.OnPropertyChanged("colScrapArticle");
                page.OnPropertyChanged("colScrapArticleThumb");
            }

            article.ThumbnailArticle = null;
            // Clearing the parameter only affects this method. Callers keep their own reference to
            // the container.
            article = null;

            return colTempArticle;
        }

        #endregion
        
        /// <summary>
        /// 기사 사이즈, 회전조정, 위치 조정
        /// </summary>
        /// <param name="ArticleOrgSize"></param>
        /// <param name="vAlign"></param>
        /// <param name="hAlign"></param>
        /// <param name="PageRotate"></param>
        /// <returns></returns>
        public static Rect GetArticleAlignInPaper(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, ArticleVAlignMode vAlign, ArticleHAlignMode hAlign, ref bool PageRotate)
        {
            // Reads CurrentEditPage and throws when it is null. The cut trims are subtracted
            // first, so fitting uses the visible part only.
            ScrapPage page = CurrentEditPage;

            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPageTotal = new Rect(0, 0, page.nPageSizeWidth, page.nPageSizeHeight);
            // The print area subtracts the page offsets and the caller's four extents. Example:
            // page 1000 x 1400, offsets 50 each and extents 10, 30, 10, 20 give 880 x 1250.
            Rect rectPagePrintArea = new Rect(0, 0, rectPageTotal.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - dLeft - dRight, rectPageTotal.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - dTop - dBottom);
            Rect rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // Scales down to the width first, keeping the aspect ratio, then checks the height on
            // the result. Example: 1200 x 800 into 880 x 1250 gives 880 x 586.7.
            if (rectPagePrintArea.Width < rectResult.Width)
            {
                rectResult.Height = rectResult.Height * rectPagePrintArea.Width / rectResult.Width;
                rectResult.Width = rectPagePrintArea.Width;
            }

            if (rectPagePrintArea.Height < rectResult.Height)
            {
                rectResult.Width = rectResult.Width * rectPagePrintArea.Height / rectResult.Height;
                rectResult.Height = rectPagePrintArea.Height;
            }

            // Never enlarges: if both sides came out larger than the original, the original size
            // is used.
            if (rectResult.Width > ArticleOrgSize.Width && rectResult.Height > ArticleOrgSize.Height)
                rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);
            
            //수평
            if (hAlign == ArticleHAlignMode.HCenter)
            {
                // Centred in the print area. Left keeps X 0 before the offset is added below.
                rectResult.X = (rectPagePrintArea.Width - rectResult.Width) / 2;
            }
            else if (hAlign == ArticleHAlignMode.Right)
            {
                // Right and bottom alignment subtract twice the left/top offset, which is added
                // back once below.
                rectResult.X = rectPagePrintArea.Width - rectResult.Width - page.OffsetLeftTop.Width * 2;
            }

            //수직
            if (vAlign == ArticleVAlignMode.VCenter)
            {
                rectResult.Y = (rectPagePrintArea.Height - rectResult.Height) / 2;
            }
            else if (vAlign == ArticleVAlignMode.Bottom)
            {
                rectResult.Y = rectPagePrintArea.Height - rectResult.Height - page.OffsetLeftTop.Height * 2;
            }
            // Only the page's left and top offsets are added. The caller's extents are not.
            rectResult.X = rectResult.X + page.OffsetLeftTop.Width;
            rectResult.Y = rectResult.Y + page.OffsetLeftTop.Height;

            return rectResult;
        }

        /// <summary>
        /// Centers the fitted visible part on the current page. For rotate 1/3 it fits the swapped
        /// dimensions, then swaps the result back to unrotated size. When PageRotate is true it
        /// also tries the page turned 90° and keeps whichever fits wider, reporting the choice
        /// through PageRotate.
        /// </summary>
        public static Rect GetFitRectCenterVerHor(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, FennevelArticleAutoAlign align, ref bool PageRotate, int nArticleRotate)
        {
            ScrapPage page = CurrentEditPage;

            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPageTotal = new Rect(0, 0, CurrentEditPage.nPageSizeWidth, CurrentEditPage.nPageSizeHeight);
            Rect rectPagePrintArea = new Rect(0, 0, rectPageTotal.Width - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width - dLeft - dRight, rectPageTotal.Height - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height - dTop - dBottom);
            Rect rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // Rotation 0 and 2 fit the visible size as it is. Any value other than 0 to 3 skips
            // the fit and returns the unscaled size at (0, 0).
            if (nArticleRotate == 0 || nArticleRotate == 2)
            {
                // align decides which side may shrink the size: Hor only width, Ver only height,
                // All both.
                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Hor)
                {
                    if (rectPagePrintArea.Width < rectResult.Width)
                    {
                        rectResult.Height = rectResult.Height * rectPagePrintArea.Width / rectResult.Width;
                        rectResult.Width = rectPagePrintArea.Width;
                    }
                }

                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Ver)
                {
                if (rectPagePrintArea.Height < rectResult.Height)
                {
                    rectResult.Width = rectResult.Width * rectPagePrintArea.Height / rectResult.Height;
                    rectResult.Height = rectPagePrintArea.Height;
                }
                }

                if (rectResult.Width > ArticleOrgSize.Width && rectResult.Height > ArticleOrgSize.Height)
                    rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

                //수평
                rectResult.X = (rectPagePrintArea.Width - rectResult.Width) / 2;

                //수직
                rectResult.Y = (rectPagePrintArea.Height - rectResult.Height) / 2;
                rectResult.X = rectResult.X + page.OffsetLeftTop.Width;
                rectResult.Y = rectResult.Y + page.OffsetLeftTop.Height;
            }
            else if (nArticleRotate == 1 || nArticleRotate == 3)
            {
                // For rotation 1 and 3 the visible height becomes the width to fit, since the
                // article lies on its side.
                rectResult = new Rect(0, 0, ArticleOrgSize.Height, ArticleOrgSize.Width);

                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Hor)
                {
                    if (rectPagePrintArea.Width < rectResult.Width)
                    {
                        rectResult.Height = rectResult.Height * rectPagePrintArea.Width / rectResult.Width;
                        rectResult.Width = rectPagePrintArea.Width;
                    }
                }

                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Ver)
                {
                    if (rectPagePrintArea.Height < rectResult.Height)
                    {
                        rectResult.Width = rectResult.Width * rectPagePrintArea.Height / rectResult.Height;
                        rectResult.Height = rectPagePrintArea.Height;
                    }
                }

                if (rectResult.Width > ArticleOrgSize.Height && rectResult.Height > ArticleOrgSize.Width)
                    rectResult = new Rect(0, 0, ArticleOrgSize.Height, ArticleOrgSize.Width);

                //수평
                rectResult.X = (rectPagePrintArea.Width - rectResult.Width) / 2;

                //수직
                rectResult.Y = (rectPagePrintArea.Height - rectResult.Height) / 2;
                rectResult.X = rectResult.X + page.OffsetLeftTop.Width;
                rectResult.Y = rectResult.Y + page.OffsetLeftTop.Height;

                // Example: visible 400 x 1200 rotated fits as 1200 x 400 into a 900-wide area. It
                // scales to 900 x 300 and returns 300 x 900.
                double Temp = rectResult.Width;
                rectResult.Width = rectResult.Height;
                rectResult.Height = Temp;
            }

            // The rotated-page attempt always uses the unrotated article size, whatever
            // nArticleRotate is.
            if (PageRotate == true)
            {
                //비율 판단을 위한 용지 회전
                double orgSwap = rectPageTotal.Height;
                rectPageTotal.Height = rectPageTotal.Width;
                rectPageTotal.Width = orgSwap;
                
                orgSwap = rectPagePrintArea.Height;
                rectPagePrintArea.Height = rectPagePrintArea.Width;
                rectPagePrintArea.Width = orgSwap;                

                // The second fit repeats the align rules against the print area turned 90°.
                Rect rectRotateResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Hor)
                {
                    if (rectPagePrintArea.Width < rectRotateResult.Width)
                    {
                        rectRotateResult.Height = rectRotateResult.Height * rectPagePrintArea.Width / rectRotateResult.Width;
                        rectRotateResult.Width = rectPagePrintArea.Width;
                    }
                }
                if (align == FennevelArticleAutoAlign.All || align == FennevelArticleAutoAlign.Ver)
                {
                    if (rectPagePrintArea.Height < rectRotateResult.Height)
                    {
                        rectRotateResult.Width = rectRotateResult.Width * rectPagePrintArea.Height / rectRotateResult.Height;
                        rectRotateResult.Height = rectPagePrintArea.Height;
                    }
                }

                if (rectRotateResult.Width > ArticleOrgSize.Width && rectRotateResult.Height > ArticleOrgSize.Height)
                    rectRotateResult= new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

                //수평
                rectRotateResult.X = (rectPagePrintArea.Width - rectRotateResult.Width) / 2;

                //수직
                rectRotateResult.Y = (rectPagePrintArea.Height - rectRotateResult.Height) / 2;
                rectRotateResult.X = rectRotateResult.X + page.OffsetLeftTop.Width;
                rectRotateResult.Y = rectRotateResult.Y + page.OffsetLeftTop.Height;
                // 회전했을 때 더 크게 들어가면 회전 ON
                if (rectResult.Width < rectRotateResult.Width)
                {
                    PageRotate = true;
                    return rectRotateResult;
                }
                else
                {
                    PageRotate = false;
                    return rectResult;
                }
            }
            else
            {
                return rectResult;
            }
        }

        /// <summary>
        /// Returns the whole printable area as the article rect. With PageRotate set, it picks the
        /// orientation whose aspect ratio is closer to the article's.
        /// </summary>
        public static Rect GetFitRectPaper(Size ArticleOrgSize, Rect rectArticleCut, double dLeft, double dTop, double dRight, double dBottom, ref bool PageRotate, int nArticleRotate)
        {
            ScrapPage page = CurrentEditPage;

            ArticleOrgSize.Width = ArticleOrgSize.Width - rectArticleCut.X - rectArticleCut.Width;
            ArticleOrgSize.Height = ArticleOrgSize.Height - rectArticleCut.Y - rectArticleCut.Height;

            Rect rectPageTotal = new Rect(0, 0, page.nPageSizeWidth, page.nPageSizeHeight);
            Rect rectPagePrintArea = new Rect(0, 0, rectPageTotal.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - dLeft - dRight, rectPageTotal.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - dTop - dBottom);
            // The result is the full print area, not scaled to the article.
            Rect rectResult = new Rect(0, 0, rectPagePrintArea.Width, rectPagePrintArea.Height);

            rectResult.X = rectResult.X + page.OffsetLeftTop.Width;
            rectResult.Y = rectResult.Y + page.OffsetLeftTop.Height;

            // For rotation 1 and 3 the reported width and height are swapped.
            if (nArticleRotate == 1 || nArticleRotate == 3)
            {
                double Temp = rectResult.Width;
                rectResult.Width = rectResult.Height;
                rectResult.Height = Temp;
            }

            if (PageRotate == true)
            {
                //비율 판단을 위한 용지 회전
                double orgSwap = rectPageTotal.Height;
                rectPageTotal.Height = rectPageTotal.Width;
                rectPageTotal.Width = orgSwap;

                orgSwap = rectPagePrintArea.Height;
                rectPagePrintArea.Height = rectPagePrintArea.Width;
                rectPagePrintArea.Width = orgSwap;

                Rect rectRotateResult = new Rect(0, 0, rectPagePrintArea.Width, rectPagePrintArea.Height);

                rectRotateResult.X = rectRotateResult.X + page.OffsetLeftTop.Width;
                rectRotateResult.Y = rectRotateResult.Y + page.OffsetLeftTop.Height;


                // Compares |area ratio − article ratio| for both orientations. For example, an
                // article of ratio 1.5 on a 900 x 1300 area: unrotated 0.69 differs by 0.81,
                // rotated 1.44 by 0.06, so the page rotates.
                double orgRate = ArticleOrgSize.Width / ArticleOrgSize.Height;
                double nonRotateRate = rectResult.Width / rectResult.Height;
                double rotateRate = rectRotateResult.Width / rectRotateResult.Height;

                nonRotateRate = nonRotateRate - orgRate;
                if (nonRotateRate < 0)
                    nonRotateRate = -nonRotateRate;
                rotateRate = rotateRate - orgRate;
                if (rotateRate < 0)
                    rotateRate = -rotateRate;

                // A tie keeps the page unrotated and reports false.
                if (rotateRate < nonRotateRate)
                {
                    PageRotate = true;
                    return rectRotateResult;
                }
                else
                {
                    PageRotate = false;
                    return rectResult;
                }
            }
            else
            {
                return rectResult;
            }
        }

        /// <summary>
        /// Rect Fit
        /// </summary>
        /// <param name="ArticleOrgSize"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        /// <param name="dLeft"></param>
        /// <param name="dTop"></param>
        /// <param name="dRight"></param>
        /// <param name="dBottom"></param>
        /// <returns></returns>
        public static Rect? GetFitRectVerHor(Size ArticleOrgSize, double offsetX, double offsetY, double dLeft, double dTop, double dRight, double dBottom)
        {
            // Fits the article into the area left after the offsets, the caller's extents and an
            // extra origin shift.
            ScrapPage page = CurrentEditPage;

            Rect rectPageTotal = new Rect(0, 0, page.nPageSizeWidth, page.nPageSizeHeight);
            // offsetX and offsetY both move the area's origin and shrink it by the same amount.
            double fWidth = rectPageTotal.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width - dLeft - dRight - offsetX;
            double fHeight = rectPageTotal.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height - dTop - dBottom - offsetY;

            // Returns null when nothing of the area is left.
            if (fWidth <= 0 || fHeight <= 0)
                return null;

            Rect rectPagePrintArea = new Rect(page.OffsetLeftTop.Width + offsetX, page.OffsetLeftTop.Height + offsetY, fWidth, fHeight);
            Rect rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            if (rectPagePrintArea.Width < rectResult.Width)
            {
                rectResult.Height = rectResult.Height * rectPagePrintArea.Width / rectResult.Width;
                rectResult.Width = rectPagePrintArea.Width;
            }

            if (rectPagePrintArea.Height < rectResult.Height)
            {
                rectResult.Width = rectResult.Width * rectPagePrintArea.Height / rectResult.Height;
                rectResult.Height = rectPagePrintArea.Height;
            }

            if (rectResult.Width > ArticleOrgSize.Width && rectResult.Height > ArticleOrgSize.Height)
                rectResult = new Rect(0, 0, ArticleOrgSize.Width, ArticleOrgSize.Height);

            // The result is anchored at the area's top-left corner, not centred.
            rectResult.X = rectPagePrintArea.X;
            rectResult.Y = rectPagePrintArea.Y;

            return rectResult;
        }

        /// <summary>
        /// 용지에 있는 기사들 위치 자동조정
        /// </summary>
        /// <param name="_page">null일 경우 현재 편집 중인 용지</param>
        public static void NArrangeAllArticleOnPage(ScrapPage _page = null)
        {
            ScrapPage page = _page;
            if (page == null)
                page = CurrentEditPage;
            if (page == null)
                return;

            try
            {
                List<FennevelArticle> colArticle = new List<FennevelArticle>();
                // Every article is detached and reset to rotation 0, and the page list is then
                // cleared, so arranging starts from an empty page.
                foreach (FennevelArticle article in page.colScrapArticle)
                {
                    article.ParentScrapPage = null;
                    if (article.nRotateArticle != 0)
                    {
                        article.nRotateArticle = 0;
                    }
                    colArticle.Add(article);
                }

                page.colScrapArticle.Clear();

                bool bArrangeAll = true;
                foreach (FennevelArticle article in colArticle)
                {
                    // The articles are re-added to the page they were taken from.
                    page.colScrapArticle.Add(article);
                    article.ParentScrapPage = page;

                    if (bArrangeAll == true)
                    {
                        // Each article is arranged right after it is re-added. After the first
                        // failure, the rest are re-added without arranging.
                        if (article.AutoNArragneFixedPage() == false)
                            bArrangeAll = false;
                    }
                }

                // A single message box reports that not all articles could be arranged.
                if (bArrangeAll == false)
                    CustomMessageBox.Show("용지에 너무 많은 기사가 있어서 자동배치 기능을 정상적으로 완료할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary> 용지에 있는 기사 or 넘어온 기사중 페이지의 기사에 대해 좌우조정
        /// 
        /// </summary>
        /// <param name="_page"></param>
        /// <param name="colArticle"></param>
        /// <param name="HMode"></param>
        public static void GroupHAlignArticles(ScrapPage _page, ICollection<FennevelArticle> colArticle, ArticleHAlignMode HMode)
        {
            ScrapPage page = _page;
            if (page == null)
                page = CurrentEditPage;
            if (page == null && colArticle == null)
                return;

            // With no list, every article on the page is aligned.
            if (colArticle == null)
                colArticle = page.colScrapArticle;

            
            ScrapPage ParentPage = null;
            Boolean IsSingleParent = true;
            if (colArticle != null)
            {
                // Every article must be on a page, all the same one. The page argument is then
                // replaced by that page.
                foreach (FennevelArticle article in colArticle)
                {
                    if (article.ParentScrapPage == null)
                    {
                        IsSingleParent = false;
                        break;
                    }
                    else
                    {
                        if (ParentPage == null)
                            ParentPage = article.ParentScrapPage;
                        else
                        {
                            if (ParentPage != article.ParentScrapPage)
                            {
                                IsSingleParent = false;
                                break;
                            }
                        }
                    }
                }
            }
            if(IsSingleParent == false || ParentPage == null)
            {
                CustomMessageBox.Show("선택된 모든 기사가 같은 용지위에 있어야 합니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            else
            {
                if(page != ParentPage)
                {
                    page = ParentPage;
                }
            }
            try
            {
                // 2000 / -1 are starting sentinels. Articles placed beyond 2000 px never lower the
                // minimum.
                double minX = 2000;
                double minY = 2000;
                double maxX = -1;
                double maxY = -1;

                foreach (FennevelArticle article in colArticle)
                {
                    //기사의 Minimum 좌측 상단 지점을 찾습니다.
                    if (minX > article.pointOnPagePixel.X)
                        minX = article.pointOnPagePixel.X;
                    if (minY > article.pointOnPagePixel.Y)
                        minY = article.pointOnPagePixel.Y;


                    // For rotation 0 and 2, width is counted on X and height with head and tail on
                    // Y. For 1 and 3 they swap. Side extents are not added.
                    switch (article.nRotateArticle)
                    {
                        case 0:
                        case 2:
                            //기사의 Maximum 우측 하단 지점을 찾습니다.
                            if (maxX < article.sizeOnPagePixel.Width + article.pointOnPagePixel.X)
                                maxX = article.sizeOnPagePixel.Width + article.pointOnPagePixel.X;
                            if (maxY < article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.Y)
                                maxY = article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.Y;
                            break;
                        case 1:
                        case 3:
                            if (maxX < article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.X)
                                maxX = article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.X;
                            if (maxY < article.sizeOnPagePixel.Width + article.pointOnPagePixel.Y)
                                maxY = article.sizeOnPagePixel.Width + article.pointOnPagePixel.Y;
                            break;
                    }
                }

                //기사들의 영역입니다.
                double groupWidth = maxX - minX;
                double groupHeight = maxY - minY;

                //너무 작으면 무시
                if (groupWidth < 10 || groupHeight < 10)
                    return;
                // A group wider than the printable width is rejected with a message.
                if (page.nPageSizeWidth - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < groupWidth)
                {
                    CustomMessageBox.Show("기사들의 영역이 용지의 가로 크기보다 커서 그룹 정렬할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }
                
                double resultWidth = 0;
                switch (HMode)
                {
                    case ArticleHAlignMode.Left:
                        // Example: left offset 50 and minX 120 shift every article by −70.
                        resultWidth = page.OffsetLeftTop.Width - minX;
                        break;
                    case ArticleHAlignMode.HCenter:
                        // A group exactly as wide as the page is left unmoved.
                        if ((page.nPageSizeWidth - groupWidth) == 0)
                            return;
                        // Centers against the full page width, ignoring the offsets. For example,
                        // page 1000 and group 400 at minX 50 shifts by 300 − 50 = 250.
                        resultWidth = (page.nPageSizeWidth - groupWidth) / 2 - minX;                        
                        break;
                    case ArticleHAlignMode.Right:
                        // Example: page 1000, right offset 50 and maxX 900 give a shift of +50.
                        resultWidth = page.nPageSizeWidth - page.OffsetRightBottom.Width - maxX;
                        break;
                }

                foreach(FennevelArticle article in colArticle)
                {
                    // Every article moves by the same amount on X, so their layout relative to
                    // each other is kept.
                    article.pointOnPagePixel = new System.Windows.Point(article.pointOnPagePixel.X + resultWidth, article.pointOnPagePixel.Y);
                }                   
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary> 용지에 있는 기사 or 넘어온 기사중 페이지의 기사에 대해 상하조정
        /// 
        /// </summary>
        /// <param name="_page"></param>
        /// <param name="colArticle"></param>
        /// <param name="VMode"></param>
        public static void GroupVAlignArticles(ScrapPage _page, ICollection<FennevelArticle> colArticle, ArticleVAlignMode VMode)
        {
            ScrapPage page = _page;
            if (page == null)
                page = CurrentEditPage;

            if (page == null && colArticle == null)
                return;

            // With no list, every article on the page is aligned vertically.
            if (colArticle == null)
                colArticle = page.colScrapArticle;

            ScrapPage ParentPage = null;
            Boolean IsSingleParent = true;
            if (colArticle != null)
            {
                foreach (FennevelArticle article in colArticle)
                {
                    if (article.ParentScrapPage == null)
                    {
                        IsSingleParent = false;
                        break;
                    }
                    else
                    {
                        if (ParentPage == null)
                            ParentPage = article.ParentScrapPage;
                        else
                        {
                            if (ParentPage != article.ParentScrapPage)
                            {
                                IsSingleParent = false;
                                break;
                            }
                        }
                    }
                }
            }

            if (IsSingleParent == false || ParentPage == null)
            {
                CustomMessageBox.Show("선택된 모든 기사가 같은 용지위에 있어야 합니다.", Default.MESSAGEBOX_HEADER, true);
                return;
            }
            else
            {
                if (page != ParentPage)
                {
                    page = ParentPage;
                }
            }
            try
            {
                double minX = 2000;
                double minY = 2000;
                double maxX = -1;
                double maxY = -1;

                foreach (FennevelArticle article in colArticle)
                {
                    {
                        //기사의 Minimum 좌측 상단 지점을 찾습니다.
                        if (minX > article.pointOnPagePixel.X)
                            minX = article.pointOnPagePixel.X;
                        if (minY > article.pointOnPagePixel.Y)
                            minY = article.pointOnPagePixel.Y;
                    }


                    switch (article.nRotateArticle)
                    {
                        case 0:
                        case 2:
                            //기사의 Maximum 우측 하단 지점을 찾습니다.
                            if (maxX < article.sizeOnPagePixel.Width + article.pointOnPagePixel.X)
                                maxX = article.sizeOnPagePixel.Width + article.pointOnPagePixel.X;
                            if (maxY < article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.Y)
                                maxY = article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.Y;
                            break;
                        case 1:
                        case 3:
                            if (maxX < article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.X)
                                maxX = article.sizeOnPagePixel.Height + article.dHeadHeightPixel + article.dTailHeightPixel + article.pointOnPagePixel.X;
                            if (maxY < article.sizeOnPagePixel.Width + article.pointOnPagePixel.Y)
                                maxY = article.sizeOnPagePixel.Width + article.pointOnPagePixel.Y;
                            break;
                    }
                }

                //기사들의 영역입니다.
                double groupWidth = maxX - minX;
                double groupHeight = maxY - minY;

                //너무 작으면 무시
                if (groupWidth < 10 || groupHeight < 10)
                    return;
                // A group taller than the printable height is rejected with a message.
                if (page.nPageSizeHeight - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < groupHeight)
                {
                    CustomMessageBox.Show("기사들의 영역이 용지의 세로 크기보다 커서 그룹 정렬할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }

                double resultHeight = 0;
                switch (VMode)
                {
                    case ArticleVAlignMode.Top:
                        // Example: top offset 40 and minY 100 shift every article by −60.
                        resultHeight = page.OffsetLeftTop.Height - minY;
                        break;
                    case ArticleVAlignMode.VCenter:
                        if ((page.nPageSizeHeight - groupHeight) == 0)
                            return;
                        // Centres against the full page height, ignoring the offsets. Example:
                        // page 1400 and group 600 at minY 200 give a shift of 200.
                        resultHeight = (page.nPageSizeHeight - groupHeight) / 2 - minY;
                        break;
                    case ArticleVAlignMode.Bottom:
                        // Example: page 1400, bottom offset 50 and maxY 1200 give a shift of +150.
                        resultHeight = page.nPageSizeHeight - page.OffsetRightBottom.Height - maxY;
                        break;
                }

                foreach (FennevelArticle article in colArticle)
                {
                    article.pointOnPagePixel = new System.Windows.Point(article.pointOnPagePixel.X, article.pointOnPagePixel.Y + resultHeight);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Creates a textbox article on the current page. If user templates exist in the INI, the
        /// picker is shown first. A closed dialog still adds a default textbox unless the dialog
        /// reports IsCancel.
        /// </summary>
        public static void AddTextBoxOnCurrentPage(string contents = "내용을 입력해주세요.", string fontname = "", float fontsize = 0, bool Bold = false, bool Italic = false, bool Underline = false)
        {
            // Template settings are stored per user, since the INI is opened with window.ui.strID.
            INI ini = new INI("Setting", window.ui.strID);
            String userTemplateCount = ini.GetString("TextBox", "UserTemplateCount");
            bool bNoTemplateChosen = true;
            System.Windows.Media.Color fontcolor = System.Windows.Media.Colors.Black;
            int nHorAlignMode = 1;
            int nVerAlignMode = 1;
            // Without a template, the box is 300 x 50 with black text, a black zero-width border
            // and left/top alignment.
            System.Windows.Size szTextbox = new System.Windows.Size(300, 50);
            System.Windows.Media.Color colBorder = System.Windows.Media.Colors.Black;
            double dBorderThickness = 0;
            ScrapPage CurPage = null;

            CurPage = CurrentEditPage;
            if (CurPage == null)
                return;


            double DefaultPositionX = 0;
            double DefaultPositionY = 0;

            if (userTemplateCount != "")
            {
                // The stored count is treated as the last index, so +1 makes the loop include the
                // final UserTemplate entry.
                userTemplateCount = (Int32.Parse(userTemplateCount) + 1).ToString();

                Int32 nCount = Int32.Parse(userTemplateCount);

                ObservableCollection<TemplateTextboxInfo> colTemplateToUse = new ObservableCollection<TemplateTextboxInfo>();

                for (int i = 0; i < nCount; ++i)
                {
                    String getTemplateTemp = ini.GetString("TextBox", "UserTemplate." + i);
                    if (getTemplateTemp != "")
                    {
                        // Templates are "*"-separated. 11, 13 and 16 fields are accepted: 13 adds
                        // X/Y position, and 16 adds vertical alignment, border colour and
                        // thickness. Any other count is skipped, and a parse error in a field
                        // throws out of this method.
                        String[] tempSplit = getTemplateTemp.Split(new string[] { "*" }, StringSplitOptions.None);
                        if (tempSplit.Length.Equals(11))
                        {
                            TemplateTextboxInfo newTemplateTextboxInfo = new TemplateTextboxInfo();

                            newTemplateTextboxInfo.strText = tempSplit[0];
                            newTemplateTextboxInfo.strFont = tempSplit[1];
                            newTemplateTextboxInfo.dFontSize = double.Parse(tempSplit[2]);

                            newTemplateTextboxInfo.bBold = bool.Parse(tempSplit[3]);
                            newTemplateTextboxInfo.bItalic = bool.Parse(tempSplit[4]);
                            newTemplateTextboxInfo.bUnderline = bool.Parse(tempSplit[5]);

                            newTemplateTextboxInfo.fontColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(tempSplit[6]);

                            newTemplateTextboxInfo.dtCreate = System.DateTime.Parse(tempSplit[7]);
                            newTemplateTextboxInfo.uniqueKey = tempSplit[8];

                            newTemplateTextboxInfo.nHorAlignMode = Int32.Parse(tempSplit[9]);
                            // The 11-field form has no vertical alignment or border, so it gets
                            // top alignment and a black zero-width border.
                            newTemplateTextboxInfo.nVerAlignMode = 1;

                            newTemplateTextboxInfo.Bound = System.Windows.Size.Parse(tempSplit[10]);
                            newTemplateTextboxInfo.borderColor = System.Windows.Media.Colors.Black;
                            newTemplateTextboxInfo.dBorderThickness = 0;

                            colTemplateToUse.Add(newTemplateTextboxInfo);
                        }
                        else if(tempSplit.Length.Equals(13))
                        {
                            TemplateTextboxInfo newTemplateTextboxInfo = new TemplateTextboxInfo();

                            newTemplateTextboxInfo.strText = tempSplit[0];
                            newTemplateTextboxInfo.strFont = tempSplit[1];
                            newTemplateTextboxInfo.dFontSize = double.Parse(tempSplit[2]);

                            newTemplateTextboxInfo.bBold = bool.Parse(tempSplit[3]);
                            newTemplateTextboxInfo.bItalic = bool.Parse(tempSplit[4]);
                            newTemplateTextboxInfo.bUnderline = bool.Parse(tempSplit[5]);

                            newTemplateTextboxInfo.fontColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(tempSplit[6]);

                            newTemplateTextboxInfo.dtCreate = System.DateTime.Parse(tempSplit[7]);
                            newTemplateTextboxInfo.uniqueKey = tempSplit[8];

                            newTemplateTextboxInfo.nHorAlignMode = Int32.Parse(tempSplit[9]);
                            newTemplateTextboxInfo.Bound = System.Windows.Size.Parse(tempSplit[10]);
                            newTemplateTextboxInfo.dTextBoxPositionX = double.Parse(tempSplit[11]);
                            newTemplateTextboxInfo.dTextBoxPositionY = double.Parse(tempSplit[12]);

                            newTemplateTextboxInfo.nVerAlignMode = 1;
                            newTemplateTextboxInfo.borderColor = System.Windows.Media.Colors.Black;
                            newTemplateTextboxInfo.dBorderThickness = 0;
                            colTemplateToUse.Add(newTemplateTextboxInfo);
                        }
                        else if(tempSplit.Length.Equals(16))
                        {
                            TemplateTextboxInfo newTemplateTextboxInfo = new TemplateTextboxInfo();

                            newTemplateTextboxInfo.strText = tempSplit[0];
                            newTemplateTextboxInfo.strFont = tempSplit[1];
                            newTemplateTextboxInfo.dFontSize = double.Parse(tempSplit[2]);

                            newTemplateTextboxInfo.bBold = bool.Parse(tempSplit[3]);
                            newTemplateTextboxInfo.bItalic = bool.Parse(tempSplit[4]);
                            newTemplateTextboxInfo.bUnderline = bool.Parse(tempSplit[5]);

                            newTemplateTextboxInfo.fontColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(tempSplit[6]);

                            newTemplateTextboxInfo.dtCreate = System.DateTime.Parse(tempSplit[7]);
                            newTemplateTextboxInfo.uniqueKey = tempSplit[8];

                            newTemplateTextboxInfo.nHorAlignMode = Int32.Parse(tempSplit[9]);
                            // In the 16-field form, vertical alignment sits at index 10, so Bound
                            // and the positions sit one index later than in the 13-field form.
                            newTemplateTextboxInfo.nVerAlignMode = Int32.Parse(tempSplit[10]);
                            newTemplateTextboxInfo.Bound = System.Windows.Size.Parse(tempSplit[11]);
                            newTemplateTextboxInfo.dTextBoxPositionX = double.Parse(tempSplit[12]);
                            newTemplateTextboxInfo.dTextBoxPositionY = double.Parse(tempSplit[13]);
                            newTemplateTextboxInfo.borderColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(tempSplit[14]);
                            newTemplateTextboxInfo.dBorderThickness = double.Parse(tempSplit[15]);

                            colTemplateToUse.Add(newTemplateTextboxInfo);
                        }
                    }
                }
                if (colTemplateToUse.Count.Equals(0) == false)
                {
                    EditorTextblockTemplate tempTemplateText = new EditorTextblockTemplate(colTemplateToUse,window);
                    tempTemplateText.Owner = window;
                    tempTemplateText.ShowDialog();
                  
                    if(tempTemplateText.DialogResult == false)
                    {
                        if (tempTemplateText.IsCancel == true)
                        {
                            return;
                        }
                        bNoTemplateChosen = true;
                    }
                    else
                    {
                        bNoTemplateChosen = false;
                        // The chosen template comes back in Tag, and its values replace the method
                        // arguments.
                        TemplateTextboxInfo toUse = (TemplateTextboxInfo)tempTemplateText.Tag;
                        contents = toUse.strText;
                        fontname = toUse.strFont;
                        fontsize = (float)toUse.dFontSize;
                        Bold = toUse.bBold;
                        Italic = toUse.bItalic;
                        Underline = toUse.bUnderline;
                        fontcolor = toUse.fontColor;
                        szTextbox = toUse.Bound;
                        nHorAlignMode = toUse.nHorAlignMode;
                        nVerAlignMode = toUse.nVerAlignMode;
                        DefaultPositionX = toUse.dTextBoxPositionX;
                        DefaultPositionY = toUse.dTextBoxPositionY;
                        colBorder = toUse.borderColor;
                        dBorderThickness = toUse.dBorderThickness;
                    }
                }
            }


            // (0, 0) means no saved position, so the box goes to the top-left offset. A position
            // that would overflow the page is reset on that axis.
            if (DefaultPositionX == 0 && DefaultPositionY == 0)
            {
                DefaultPositionX = CurPage.OffsetLeftTop.Width;
                DefaultPositionY = CurPage.OffsetLeftTop.Height;
            }

            // Example: X 800 with a 300-wide box on a 1000 page overflows, so X resets to the left
            // offset.
            if (DefaultPositionX + szTextbox.Width > CurPage.nPageSizeWidth)
            {
                DefaultPositionX = CurPage.OffsetLeftTop.Width;
            }
            if (DefaultPositionY + szTextbox.Height > CurPage.nPageSizeHeight)
            {
                DefaultPositionY = CurPage.OffsetLeftTop.Height;
            }

            DateTime now = DateTime.Now;
            String mediadate = now.ToString("yyyyMMdd");
            // A format string made only of non-specifier characters is returned as it is, so
            // medianame is that fixed text.
            String medianame = now.ToString("글상자");

            // defaultcolor
            int red = 0;
            int green = 0;
            int blue = 0;
            // An empty font name or a zero size falls back to the default textbox settings.
            if (fontname == "")
                fontname = window.setting.strTextboxArticleDefaultFontName;
            if (fontsize == 0)
                fontsize = window.setting.nTextboxArticleDefaultFontSize;


            Article art = new Article(window.si, window, ArticleMode.TextBoxArticle, mediadate, medianame);
            System.Drawing.Font ftFont = new System.Drawing.Font(fontname, fontsize, GraphicsUnit.Pixel);

            // Style flags passed as false fall back to the user's default settings, so a caller
            // cannot switch off a style the defaults turn on.
            if (Bold == false)
                Bold = window.setting.bTexboxArticleDefaulFontBold;
            if (Italic == false)
                Italic = window.setting.bTexboxArticleDefaulFontltalic;
            if (Underline == false)
                Underline = window.setting.bTexboxArticleDefaulFontUnderline;

            // XOR on a fresh font toggles the flag on, since it starts unset.
            if (Bold == true)
            {
                ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Bold);
            }
            if (Italic == true)
            {
                ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Italic);
            }
            if (Underline == true)
            {
                ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Underline);
            }

            // Without a chosen template the text colour is always opaque black.
            System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb((byte)255, (byte)red, (byte)green, (byte)blue);
            if (bNoTemplateChosen == false)
                color = fontcolor;

            // Position is truncated to whole pixels.
            art.SetTextBoxArticleData(contents, ftFont, color, szTextbox, new System.Windows.Point((int)DefaultPositionX, (int)DefaultPositionY), fontsize, nHorAlignMode, nVerAlignMode,false,colBorder,dBorderThickness);
            FennevelArticle da = art.AddFennevelAritcleAndPageEx(CurPage);
            
            da.bAddScrapPageWork = false;
            da.sizeOnPagePixel = art.szTB;
            da.bShowFennevelArticleData = false;
            da.pointOnPagePixel = art.ptTBPosition;
            
            da.bAddScrapPageWork = true;

            // Deselects everything else so only the new textbox is selected.
            foreach (FennevelArticle article in colSelectedFennevelArticles)
            {
                article.Selected = false;
            }

            da.Selected = true;
            
        }

        //TextBoxArticleEditWindow
        public static void OpenTexBoxArticleEditWindow(FennevelArticle da)
        {
            // Only textbox articles open the editor. Other modes return.
            Article art = da.ParentArticle;
            if (art.nArticleMode != ArticleMode.TextBoxArticle)
                return;

            String strContent = art.strTBText;
            String fontName = art.ftTBFont.Name;
            double fontsize = art.ftTBFont.Size;
            System.Windows.Media.Color fontcolor = art.colTBText;
            
            bool fontBold = art.ftTBFont.Bold;
            bool fontItalic = art.ftTBFont.Italic;
            bool fontUnderLine = art.ftTBFont.Underline;
            int nCombobox_Horizon = 0;
            int nCombobox_Vertical = 0;

            System.Windows.Media.Color colBorder = art.colTBBorder;
            double dBorderThickness = art.dTBBorderLineThickness;

            // Maps WPF alignment to 1, 2 or 3 for the dialog. An unmatched value such as Stretch
            // stays 0.
            if (art.alignHorTBTextBox == HorizontalAlignment.Left)
                nCombobox_Horizon = 1;
            else if (art.alignHorTBTextBox == HorizontalAlignment.Center)
                nCombobox_Horizon = 2;
            else if (art.alignHorTBTextBox == HorizontalAlignment.Right)
                nCombobox_Horizon = 3;

            if (art.alignVerTBTextBox == VerticalAlignment.Top)
                nCombobox_Vertical = 1;
            else if (art.alignVerTBTextBox == VerticalAlignment.Center)
                nCombobox_Vertical = 2;
            else if (art.alignVerTBTextBox == VerticalAlignment.Bottom)
                nCombobox_Vertical = 3;

            
            bool isBackgroundTransparent = art.isTBBackgroundTransparent;

            TextBoxArticleEditWindow editWindow = new TextBoxArticleEditWindow(window, strContent, fontName, fontsize, fontcolor, fontBold, fontItalic, fontUnderLine, nCombobox_Horizon, nCombobox_Vertical, isBackgroundTransparent, colBorder, dBorderThickness);
            editWindow.Owner = window;
            editWindow.da = da;

            // Nothing changes unless the dialog returns true.
            if (editWindow.ShowDialog() == true)
            {
                strContent = editWindow.contentTextBox.Text;
                fontName = editWindow.fontname;
                fontsize = editWindow.fontsize;
                fontcolor = editWindow.fontcolor;                

                fontBold = editWindow.fontbold;
                fontItalic = editWindow.fontitalic;
                fontUnderLine = editWindow.fontUnderLine;
                nCombobox_Horizon = editWindow.nHorAlignMode;
                nCombobox_Vertical = editWindow.nVerAlignMode;
                isBackgroundTransparent = editWindow.bTransBG;

                // The font is rebuilt in pixel units from the edited name and size, and style
                // flags are added below.
                System.Drawing.Font ftFont = new System.Drawing.Font(fontName, (float)fontsize, GraphicsUnit.Pixel);

                art.colTBBorder = editWindow.colBorder;
                art.dTBBorderLineThickness = editWindow.dBorderThickness;
                
                if (fontBold == true)
                {
                    ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Bold);
                }
                if (fontItalic == true)
                {
                    ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Italic);
                }
                if (fontUnderLine == true)
                {
                    ftFont = new System.Drawing.Font(ftFont, ftFont.Style ^ System.Drawing.FontStyle.Underline);
                }

                art.strTBText = strContent;
                art.ftTBFont = ftFont;
                art.colTBText = fontcolor;
                art.isTBBackgroundTransparent = isBackgroundTransparent;

                TextBox tempText = null;
                TextBox tempThumbText = null;

                // The on-page TextBox is found by type and name in the main grid, and the last
                // match wins.
                foreach (object tempCon in da.MainGrid.Children)
                {
                    if (tempCon.GetType() == typeof(TextBox) && ((TextBox)tempCon).Name == "TextBoxArticle")
                    {
                        tempText = tempCon as TextBox;
                    }
                }
                if (da.ThumbnailArticle != null && da.ThumbnailArticle.MainGrid != null)
                {

                    foreach (object tempCon in da.ThumbnailArticle.MainGrid.Children)
                    {
                        if (tempCon.GetType() == typeof(TextBox) && ((TextBox)tempCon).Name == "TextBoxArticle")
                        {
                            tempThumbText = tempCon as TextBox;
                        }
                    }
                }

                // Assumes the main grid contains a TextBox named "TextBoxArticle". The thumbnail's
                // box is optional.
                tempText.Text = art.GetTextBoxArticleString("", da, false, false);
                if (tempThumbText != null)
                    tempThumbText.Text = art.GetTextBoxArticleString("", da, false, false);

                // Alignment 1, 2 or 3 is applied to the Article and to both text boxes. 0 leaves
                // them unchanged.
                if (nCombobox_Horizon == 1)
                {
                    art.alignHorTBTextBox = HorizontalAlignment.Left;
                    tempText.HorizontalContentAlignment = HorizontalAlignment.Left;
                    if (tempThumbText != null)
                        tempThumbText.HorizontalContentAlignment = HorizontalAlignment.Left;
                    
                }
                else if (nCombobox_Horizon == 2)
                {
                    art.alignHorTBTextBox = HorizontalAlignment.Center;
                    tempText.HorizontalContentAlignment = HorizontalAlignment.Center;
                    if (tempThumbText != null)
                        tempThumbText.HorizontalContentAlignment = HorizontalAlignment.Center;
                }
                else if (nCombobox_Horizon == 3)
                {
                    art.alignHorTBTextBox = HorizontalAlignment.Right;
                    tempText.HorizontalContentAlignment = HorizontalAlignment.Right;
                    if (tempThumbText != null)
                        tempThumbText.HorizontalContentAlignment = HorizontalAlignment.Right;
                }

                if (nCombobox_Vertical == 1)
                {
                    art.alignVerTBTextBox = VerticalAlignment.Top;
                    tempText.VerticalContentAlignment = VerticalAlignment.Top;
                    if (tempThumbText != null)
                        tempThumbText.VerticalContentAlignment = VerticalAlignment.Top;
                }
                else if (nCombobox_Vertical == 2)
                {
                    art.alignVerTBTextBox = VerticalAlignment.Center;
                    tempText.VerticalContentAlignment = VerticalAlignment.Center;
                    if (tempThumbText != null)
                        tempThumbText.VerticalContentAlignment = VerticalAlignment.Center;
                }
                else if (nCombobox_Vertical == 3)
                {
                    art.alignVerTBTextBox = VerticalAlignment.Bottom;
                    tempText.VerticalContentAlignment = VerticalAlignment.Bottom;
                    if (tempThumbText != null)
                        tempThumbText.VerticalContentAlignment = VerticalAlignment.Bottom;
                }

                tempText.Foreground = new SolidColorBrush(fontcolor);
                if (tempThumbText != null)
                    tempThumbText.Foreground = new SolidColorBrush(fontcolor);

                if (isBackgroundTransparent == true)
                {
                    // Transparent uses white with alpha 0. Otherwise the background is opaque
                    // white.
                    tempText.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)0, (byte)255, (byte)255, (byte)255));
                    if (tempThumbText != null)
                        tempThumbText.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)0, (byte)255, (byte)255, (byte)255));
                }                
                else
                {
                    tempText.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)255));
                    if (tempThumbText != null)
                        tempThumbText.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)255));
                }
                  

                tempText.FontFamily = new System.Windows.Media.FontFamily(fontName);
                tempText.FontSize = fontsize;
                if (tempThumbText != null)
                {
                    tempThumbText.FontFamily = new System.Windows.Media.FontFamily(fontName);
                    tempThumbText.FontSize = fontsize;
                }

                if (fontBold == true)
                {
                    tempText.FontWeight = FontWeights.Bold;
                    if (tempThumbText != null)
                        tempThumbText.FontWeight = FontWeights.Bold;
                }
                else
                {
                    tempText.FontWeight = FontWeights.Normal;
                    if (tempThumbText != null)
                        tempThumbText.FontWeight = FontWeights.Normal;
                }
                if (fontItalic == true)
                {
                    tempText.FontStyle = FontStyles.Italic;
                    if (tempThumbText != null)
                        tempThumbText.FontStyle = FontStyles.Italic;
                }
                else
                {
                    tempText.FontStyle = FontStyles.Normal;
                    if (tempThumbText != null)
                        tempThumbText.FontStyle = FontStyles.Normal;
                }
                if (fontUnderLine == true)
                {
                    tempText.TextDecorations = TextDecorations.Underline;
                    if (tempThumbText != null)
                        tempThumbText.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    tempText.TextDecorations = null;
                    if (tempThumbText != null)
                        tempThumbText.TextDecorations = null;
                }
                
                tempText.BorderBrush = new SolidColorBrush(art.colTBBorder);
                if (tempThumbText != null)
                    tempThumbText.BorderBrush = new SolidColorBrush(art.colTBBorder);
                tempText.BorderThickness = new Thickness(art.dTBBorderLineThickness);
                if (tempThumbText != null)
                    tempThumbText.BorderThickness = new Thickness(art.dTBBorderLineThickness);

                if (window.FennevelSingleEditor.IsVisible)
                {
                    if (window.FennevelSingleEditor.TextboxArticleFontSetGrid.IsVisible)
                        window.FennevelSingleEditor.TextboxArticleFontSetGrid.SetArticle(da);
                }
                else if (window.FennevelMultiEditor.IsVisible)
                {
                    if (window.FennevelMultiEditor.TextboxArticleFontSetGrid.IsVisible)
                        window.FennevelMultiEditor.TextboxArticleFontSetGrid.SetArticle(da);
                }

                // The edited font name and size become the new textbox defaults. The size is cast
                // to int, dropping any fraction.
                window.setting.strTextboxArticleDefaultFontName = fontName;
                window.setting.nTextboxArticleDefaultFontSize = (Int32)fontsize;
            }                
        }

        /// <summary>
        /// Adds image articles. A clipboard image is saved as a temp JPEG; otherwise one or more
        /// files are picked. One info dialog applies to every file, and each image goes on a fresh
        /// page whenever the current page has content.
        /// </summary>
        public static void AddImageArticleOnCurrentPage()
        {
            bool isFromClipboard = false;
            String filename = "";
            // The clipboard image is offered first. Answering No, or a failed save, falls through
            // to the file dialog.
            if (Clipboard.ContainsImage())
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("클립보드에 복사된 이미지를 추가하시겠습니까?\r\n\r\n파일을 직접 선택하시려면 '아니요'를 클릭해주세요.", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                {
                    try
                    {
                        // Saved as JPEG under a GUID name in the temp folder.
                        String tempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                        var image = Clipboard.GetImage();
                        using (var fileStream = new FileStream(tempPath, FileMode.Create))
                        {
                            BitmapEncoder encoder = new JpegBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(image));
                            encoder.Save(fileStream);
                        }
                        if (File.Exists(tempPath))
                        {
                            filename = tempPath;
                            isFromClipboard = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
            }

            List<String> listImg = new List<string>();
            
            if (filename == "")
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Multiselect = true;
                dlg.Filter = "이미지 파일 (*.png,*.jpg,*.bmp,*.gif)|*.png;*.jpg;*.bmp;*.gif|All Files|*.*";
                
                if (dlg.ShowDialog(window) != true)
                    return;
                foreach (String file in dlg.FileNames)
                {
                    listImg.Add(file);
                }
                
                // Only the first file is checked for existence. The metadata dialog uses its name
                // as the default title.
                filename = listImg[0];
            }
            else
            {
                listImg.Add(filename);
            }

            if(filename == "")
                return;

            if (!File.Exists(filename))
                return;

            ScrapPage CurPage = CurrentEditPage;

            if (CurPage == null)
                return;
            // The page check runs before the info dialog. Cancelling the dialog leaves a new empty
            // page in place.
            if (CurPage.colScrapArticle.Count > 0)
                CurPage = InsertScrapPage(CurrentEditPage);




            DateTime now = DateTime.Now;
            String title = System.IO.Path.GetFileName(filename);
            String date = now.ToString("yyyy-MM-dd");
            String medianame = window.setting.strDefaultImageArticleMediaName;
            String reporter = "";
            String category = "";
            String pagename = "";

            double width = 1;
            double height = 1;

            //info
            Log4NetUtil.ActionLogWriteToFile("E-019-B-0024");
            FennevelArticleInfoEditWindow infoWindow = new FennevelArticleInfoEditWindow(window, title, medianame, date, reporter, category, pagename);
            infoWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            infoWindow.Owner = window;
            infoWindow.Title = "기사 정보를 입력해 주세요.";
            if (infoWindow.ShowDialog() != true)
                return;

            title = infoWindow.title;
            date = infoWindow.date;
            medianame = infoWindow.medianame;
            reporter = infoWindow.reporter;
            category = infoWindow.category;
            pagename = infoWindow.pagename;

            foreach (var tempfilename in listImg)
            {
                width = 1;
                height = 1;
                // InsertScrapPage uses CurrentEditPage, which the previous insert has changed, so
                // each new page follows the previous one.
                if (CurPage.colScrapArticle.Count > 0)
                    CurPage = InsertScrapPage(CurrentEditPage);

                Article newArticle = new Article(window.si, window, ArticleMode.ImageArticle, date, medianame);
                newArticle.strTitle = title;
                newArticle.strReporter = reporter;
                newArticle.strCategory = category;
                newArticle.strPageName = pagename.ToUpper();

                // A failure on any file stops the loop, and the remaining files are not added.
                if (!newArticle.SetImageArticleData(tempfilename, !isFromClipboard))
                    return;
                Size PageSize = new Size(CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
                FennevelArticle newDaArticle = newArticle.AddFennevelAritcleAndPageEx(CurPage);


                double orgwidth = newArticle.sizeOrgArticlePixel.Width;
                if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                {
                    width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                }
                double orgheight = newArticle.sizeOrgArticlePixel.Height;
                if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                {
                    height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                }

                double rate = 1;
                if (width > height)
                    rate = height;
                else
                    rate = width;
                orgwidth *= rate;
                orgheight *= rate;

                newDaArticle.bAddScrapPageWork = false;
                newDaArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                newDaArticle.bShowFennevelArticleData = false;
                double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                // Image articles are centred on both axes in the printable area.
                double y = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - orgheight) / 2 + CurPage.OffsetLeftTop.Height;
                newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);
                newDaArticle.bAddScrapPageWork = true;
            }    
        }

        public static void AddStockImageOnCurrentPage()
        {
            // The GUID names the temp file and is also sent as a query value, so each request
            // differs.
            string guid = new Util().MakeGUID();
            var tempfilename = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + guid + ".png";
            var url = "http://newsletter.example/StocksImgCapture/htmlCapture?uid="+window.ui.strID+"&dummy="+guid;

            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Headers.Add("user-agent", "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1)");
                    // DownloadFile is synchronous and blocks the UI thread until the transfer
                    // ends.
                    client.DownloadFile(url, tempfilename);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return;
            }

            if (!File.Exists(tempfilename))
                return;

            // Downloads under 1000 bytes are treated as not being a valid image and are discarded.
            if (new FileInfo(tempfilename).Length < 1000)
                return;

            var CurPage = CurrentEditPage;

            if (CurPage == null)
                return;

            DateTime now = DateTime.Now;
            String title = window.setting.strStockImageArticleTitle;
            // The stock image is dated the previous day.
            String date = now.AddDays(-1).ToString("yyyy-MM-dd");
            String medianame = window.setting.strDefaultImageArticleMediaName;
            String reporter = "";
            String category = "";
            String pagename = "";
            Double width = 1;
            Double height = 1;
            try
            {
                Article newArticle = new Article(window.si, window, ArticleMode.ImageArticle, date, medianame);
                newArticle.strTitle = title;
                newArticle.strReporter = reporter;
                newArticle.strCategory = category;
                newArticle.strPageName = pagename.ToUpper();

                if (!newArticle.SetImageArticleData(tempfilename, false))
                    return;

                Size PageSize = new Size(CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
                FennevelArticle newDaArticle = newArticle.AddFennevelAritcleAndPageEx(CurPage);
                newDaArticle.IsHideInTable = false;
                // The stock image is fitted to the printable area in the same way as a picked
                // image.
                double orgwidth = newArticle.sizeOrgArticlePixel.Width;
                if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                {
                    width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                }
                double orgheight = newArticle.sizeOrgArticlePixel.Height;
                if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                {
                    height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                }

                double rate = 1;
                if (width > height)
                    rate = height;
                else
                    rate = width;
                orgwidth *= rate;
                orgheight *= rate;

                newDaArticle.bAddScrapPageWork = false;
                newDaArticle.sizeOnPagePixel = new Size(orgwidth, orgheight);
                newDaArticle.bShowFennevelArticleData = false;
                double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                double y = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - orgheight) / 2 + CurPage.OffsetLeftTop.Height;
                newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);
                newDaArticle.bAddScrapPageWork = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return;
            }
        }

        /// <summary>
        /// Adds a related-article image in the bottom-left corner, 40 px from the left and bottom
        /// edges, ignoring the page offsets. imgHeight is not used.
        /// </summary>
        public static void AddRelatedArticleImageOnCurrentPage(String file, String title, Double imgHeight)
        {
            ScrapPage page = CurrentEditPage;
            double width = 1;
            double height = 1;
            double defaultmargin = 40;
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            string medianame = "이미지";

            if (page == null)
                return;

            Article newArticle = new Article(window.si, window, ArticleMode.ImageArticle, date, medianame);
            newArticle.strTitle = "[관련기사] " + title;

            foreach(FennevelArticle da in page.colScrapArticle)
            {
                // The duplicate check matches titles by substring. Answering Yes stops checking
                // and adds the image anyway.
                if(da.title.Contains(newArticle.strTitle))
                {
                    MessageBoxResult result = CustomMessageBox.ShowYesNo("이미 추가한 관련 기사 입니다. 그래도 추가 하시겠습니까?", "중복 확인", "추가", "취소", true);
                    if (result == MessageBoxResult.Yes)
                        break;

                    if (result == MessageBoxResult.No)
                        return;
                }
            }

            if (!newArticle.SetImageArticleData(file, false))
                return;

            Size PageSize = new Size(page.nPageSizeWidth, page.nPageSizeHeight);
            FennevelArticle newDaArticle = newArticle.AddFennevelAritcleAndPageEx(page);
            double orgwidth = newArticle.sizeOrgArticlePixel.Width;
            if (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width < orgwidth)
            {
                width = (PageSize.Width - page.OffsetLeftTop.Width - page.OffsetRightBottom.Width) / orgwidth;
            }
            double orgheight = newArticle.sizeOrgArticlePixel.Height;
            if (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height < orgheight)
            {
                height = (PageSize.Height - page.OffsetLeftTop.Height - page.OffsetRightBottom.Height) / orgheight;
            }

            double rate = 1;
            if (width > height)
                rate = height;
            else
                rate = width;
            orgwidth *= rate;
            orgheight *= rate;

            newDaArticle.bAddScrapPageWork = false;
            newDaArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
            newDaArticle.bShowFennevelArticleData = false;
            double x = defaultmargin;
            // Example: page height 1400 and scaled height 300 give y 1060.
            double y = PageSize.Height - defaultmargin - orgheight;
            newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);
            newDaArticle.bAddScrapPageWork = true;
        }

        /// <summary>
        /// True when the space below the last article, minus a 20 px margin, is larger than
        /// imgHeight. It reads the last article's X extent instead when that article is rotated 1.
        /// </summary>
        private static bool SizeNewPage(Double imgHeight)
        {
            Double margin = 20;
            ScrapPage page = CurrentEditPage;

            // Expects at least one article on the page. Last throws otherwise.
            FennevelArticle lastArticle = page.colScrapArticle.Last();
            Double historyHeight = 0;
            if (lastArticle.nRotateArticle == 1)
            {
                historyHeight = lastArticle.pointOnPagePixel.X + lastArticle.ActualWidth;
            }
            else {
                historyHeight = lastArticle.pointOnPagePixel.Y + lastArticle.ActualHeight;
            }

            // Example: page 1400, last article ending at 1000 and a 20 px margin leave 380, so
            // imgHeight 300 gives true.
            if (page.nPageSizeHeight - historyHeight - margin > imgHeight)
                return true;

            return false;
        }

        private static void RelatedArticleContentsSetting(Article article, FennevelArticle old_da)
        {            
            // Placements of articles with a TopArticle are hidden from the table when
            // related-contents is enabled. Otherwise the flag is left as it is.
            if (window.setting.RelatedArticleContentsEnable && article.TopArticle != null)
            {
                old_da.IsHideInTable = true;
            }
        }

        #region 기사 편집 창 열기

        public static void OpenExtendedArticleEditWindow(FennevelArticle da = null)
        {
            if (CurrentEditPage == null)
                return;

            try
            {
                // With da null, only the editor opens, with no article passed.
                if (da != null)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.AefCompatibleArticle)
                    {
                        // Editing an AEF-compatible article converts it to HTML. Declining leaves
                        // it unchanged and opens nothing.
                        if (MessageBoxResult.Yes != CustomMessageBox.Show("3.5버전에서 생성된 가공기사를 편집하시면 5버전 가공기사로 변환됩니다.\r\n변환하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                            return;
                        da.ParentArticle.AefConvertToHtml();
                    }
                }


                ExtendedArticleEditWindow EAEW = new ExtendedArticleEditWindow(window, da);  
                EAEW.Owner = window;
                try
                {
                    EAEW.ShowDialog();
                    // The scrap list tree is refreshed only after editing an existing article.
                    if (da != null && window != null && window.ScrapListTreeViewGrid != null)
                    {
                        window.ScrapListTreeViewGrid.RefreshScrapList();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                try
                {
                    if (EAEW != null)
                    {
                        EAEW.Close();
                        EAEW = null;
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                EAEW = null;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        public static void openEditArticleImgWindow(FennevelArticle da)
        {
            if (CurrentEditPage == null)
                return;

            try
            {
                // Passes the article's local image path and the placement to the image editor.
                string strImagePath = da.ParentArticle.strArticleImageLocalPath;
                EditArticleImgWindow EAIW = new EditArticleImgWindow(window, strImagePath, da);  //객체생성
                EAIW.Owner = window;
                EAIW.ShowDialog();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Places an edited extended-article image on a fresh page when needed. If aefguid is set,
        /// every existing placement with that GUID is removed first. With autosplit, the image is
        /// split into page-sized pieces.
        /// </summary>
        public static void AddExtendedArticleImageOnScrapPage(String strImagePath, Article article, bool autosplit, String aefguid = "")
        {
            ScrapPage CurPage = CurrentEditPage;
            if (CurPage == null)
                return;
            if (CurPage.colScrapArticle.Count > 0)
            {
                CurrentEditPage = InsertScrapPage(CurrentEditPage);
                CurPage = CurrentEditPage;
            }

            Double width = 1;
            Double height = 1;
            Size PageSize = new Size(CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);

            // The path is stored before the size is read, so a failed read leaves the new path
            // with the old size.
            article.strArticleImageLocalPath = strImagePath;
            System.Drawing.Image tempImg = null;
            try
            {
                // Image.FromFile keeps the file open until dispose, and only the failure path
                // disposes it here. The size read here drives the fit below.
                tempImg = System.Drawing.Image.FromFile(strImagePath);
                if (tempImg != null)
                    article.sizeOrgArticlePixel = new Size(tempImg.Width, tempImg.Height);
            }
            catch (Exception e)
            {
                if (tempImg != null)
                {
                    tempImg.Dispose();
                    tempImg = null;
                }
                Trace.WriteLine(e.ToString());
            }
            Boolean SplitArticle = false;
            if (aefguid != "")
            {
                try
                {
                    // Backward indexing keeps the remaining indexes valid when a removal shrinks
                    // the list.
                    for (int i = window.scrapData.colOnScrapCanvasArticle.Count - 1; i >= 0; --i)
                    {
                        FennevelArticle daTemp = window.scrapData.colOnScrapCanvasArticle[i];
                        if (daTemp.ParentArticle.strAefCompatibleArticleGUID != "" && daTemp.ParentArticle.strAefCompatibleArticleGUID == aefguid)
                        {
                            daTemp.ParentArticle.RemoveFennevelAritcleAndPage(daTemp, true, true);
                        }
                    }
                    for (int i = window.scrapData.colOnScrapPageArticle.Count - 1; i >= 0; --i)
                    {
                        FennevelArticle daTemp = window.scrapData.colOnScrapPageArticle[i];
                        if (daTemp.ParentArticle.strAefCompatibleArticleGUID != "" && daTemp.ParentArticle.strAefCompatibleArticleGUID == aefguid)
                        {
                            daTemp.ParentArticle.RemoveFennevelAritcleAndPage(daTemp, true, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
            if (article.strArticleImageLocalPath != "")
            {
                if (autosplit)
                {
                    Double pagerate = (Double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                        (Double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);
                    Double notcutWrate = 1.0;
                    Double notcutHrate = pagerate;
                    if (notcutHrate < notcutWrate)
                    {
                        notcutHrate = (Double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                        (Double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                    }

                    List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                    int splitcount = 0;
                    string splitGUID = new Util().MakeGUID();
                    foreach (Rect rect in rects)
                    {
                        if (SplitArticle == false)
                            SplitArticle = true;

                        // Split pieces are added with force-enable, so the duplicate prompt never
                        // appears for them.
                        AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage, splitcount, rect, splitGUID, true, false);
                        splitcount++;
                    }
                }
            }
            if (SplitArticle == false)
            {
                FennevelArticle newDaArticle = article.AddFennevelAritcleAndPageEx(CurPage);
                double orgwidth = article.sizeOrgArticlePixel.Width;
                if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                {
                    width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                }
                double orgheight = article.sizeOrgArticlePixel.Height;
                if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                {
                    height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                }

                double rate = 1;
                if (width > height)
                    rate = height;
                else
                    rate = width;
                orgwidth *= rate;
                orgheight *= rate;

                newDaArticle.bAddScrapPageWork = false;
                newDaArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                newDaArticle.bShowFennevelArticleData = false;
                // Centred horizontally, clamped to the left offset when wider than the area, and
                // placed at the top offset.
                double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                if(x < CurPage.OffsetLeftTop.Width)
                    x = CurPage.OffsetLeftTop.Width;
                double y = CurPage.OffsetLeftTop.Height;
                newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);

                newDaArticle.bAddScrapPageWork = true;
            }
        }

        /// <summary>
        /// Replaces an article's image: removes every placement and its auto-cut piece files,
        /// deletes the old image if it is a different file, and re-adds the article split or whole.
        /// </summary>
        public static void EditExtendedArticleImageOnScrapPage(String strImagePath, FennevelArticle da, bool autosplit)
        {
            ScrapPage CurPage = CurrentEditPage;
            if (CurPage == null)
                return;

            Double width = 1;
            Double height = 1;
            Size PageSize = new Size(CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
            Article article = da.ParentArticle;
            String origin = article.strArticleImageLocalPath;
            
            article.strArticleImageLocalPath = strImagePath;
            System.Drawing.Image tempImg = null;
            try
            {
                tempImg = System.Drawing.Image.FromFile(strImagePath);
                if (tempImg != null)
                    article.sizeOrgArticlePixel = new Size(tempImg.Width, tempImg.Height);
            }
            catch (Exception e)
            {
                if (tempImg != null)
                {
                    tempImg.Dispose();
                    tempImg = null;
                }
                Trace.WriteLine(e.ToString());
            }
            Boolean SplitArticle = false;

            // A copy is iterated so removals do not change the collection being enumerated.
            List<FennevelArticle> colTemp = new List<FennevelArticle>();
            foreach (FennevelArticle temp in article.colFennevelArticle)
            {
                colTemp.Add(temp);
            }

            foreach (FennevelArticle temp in colTemp)
            {                
                // Only auto-cut pieces with a split index have piece files to delete.
                if (temp.nSplitIndex > -1 && temp.AutoCut == true)
                {
                    String sTemp = "";
                    String ex = System.IO.Path.GetExtension(origin);
                    // Piece files are named by inserting "_cr" plus the 4-digit split index before
                    // the extension. For example, "a.jpg" with index 3 gives "a_cr0003.jpg".
                    sTemp = origin.Replace(ex, "_cr" + String.Format("{0:D4}", temp.nSplitIndex) + ex);
                    if(File.Exists(sTemp) == true)
                    {
                        try
                        {
                            File.Delete(sTemp);
                        }
                        catch(Exception e)
                        {
                            Trace.WriteLine(e.Message);
                        }
                    }
                        
                }
                article.RemoveFennevelAritcleAndPage(temp, true, true);
            }

            colTemp.Clear();

            // da is cleared here, so the da != null branch below never runs and the unsplit case
            // always creates a new placement.
            da = null;


            try
            {
                // The old image is deleted only when the new path differs, so editing in place
                // keeps the file.
                if (origin != article.strArticleImageLocalPath)
                    File.Delete(origin);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }


            if (article.strArticleImageLocalPath != "")
            {
                if (autosplit)
                {
                    Double pagerate = (Double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height) /
                        (Double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width);
                    Double notcutWrate = 1.0;
                    Double notcutHrate = pagerate;
                    if (notcutHrate < notcutWrate)
                    {
                        notcutHrate = (Double)(CurrentEditPage.nPageSizeWidth - CurrentEditPage.OffsetLeftTop.Width - CurrentEditPage.OffsetRightBottom.Width) /
                        (Double)(CurrentEditPage.nPageSizeHeight - CurrentEditPage.OffsetLeftTop.Height - CurrentEditPage.OffsetRightBottom.Height);
                    }

                    List<Rect> rects = ImageTools.SplitOnlineArticleImage(article.strArticleImageLocalPath, notcutHrate);
                    int splitcount = 0;
                    string splitGUID = new Util().MakeGUID();
                    foreach (Rect rect in rects)
                    {
                        if (SplitArticle == false)
                            SplitArticle = true;
                        AddFennevelArticleAndSplitEx(article, AddArticleMode.OneArticleToOnePage, splitcount , rect, splitGUID, true, false);
                        splitcount++;
                    }
                }
            }
            if (SplitArticle == false)
            {
                if (da != null)
                {
                    da.nZOrder = CurPage.nMaxZorder;
                    CurPage.nMaxZorder++;
                    
                    double orgwidth = article.sizeOrgArticlePixel.Width;
                    if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                    {
                        width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                    }
                    double orgheight = article.sizeOrgArticlePixel.Height;
                    if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                    {
                        height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                    }

                    double rate = 1;
                    if (width > height)
                        rate = height;
                    else
                        rate = width;
                    orgwidth *= rate;
                    orgheight *= rate;

                    da.bAddScrapPageWork = false;
                    da.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                    da.bShowFennevelArticleData = false;
                    double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                    if (x < CurPage.OffsetLeftTop.Width)
                        x = CurPage.OffsetLeftTop.Width;
                    double y = CurPage.OffsetLeftTop.Height;

                    da.pointOnPagePixel = new System.Windows.Point(x, y);
                    da.bInitFennevelArticle = false;
                    da.ReloadImgFile();
                    da.bAddScrapPageWork = true;
                    return;
                }
                else
                {
                    // Centred horizontally at the top offset, using the same fit as
                    // AddExtendedArticleImageOnScrapPage.
                    FennevelArticle newDaArticle = article.AddFennevelAritcleAndPageEx(CurPage);
                    double orgwidth = article.sizeOrgArticlePixel.Width;
                    if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                    {
                        width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                    }
                    double orgheight = article.sizeOrgArticlePixel.Height;
                    if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                    {
                        height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                    }

                    double rate = 1;
                    if (width > height)
                        rate = height;
                    else
                        rate = width;
                    orgwidth *= rate;
                    orgheight *= rate;

                    newDaArticle.bAddScrapPageWork = false;
                    newDaArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                    newDaArticle.bShowFennevelArticleData = false;
                    double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                    if (x < CurPage.OffsetLeftTop.Width)
                        x = CurPage.OffsetLeftTop.Width;
                    double y = CurPage.OffsetLeftTop.Height;

                    newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);
                    newDaArticle.bAddScrapPageWork = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Like EditExtendedArticleImageOnScrapPage, but splits at the rows of mainGrid. It takes
        /// every second row as a piece and writes each piece as its own "_crNNNN.png" file.
        /// </summary>
        public static void EditExtendedArticleImgCustomOnScrapPage(String strImagePath, FennevelArticle da, bool autosplit,System.Windows.Controls.Grid mainGrid)
        {
            ScrapPage CurPage = CurrentEditPage;
            if (CurPage == null)
                return;

            Double width = 1;
            Double height = 1;
            Size PageSize = new Size(CurPage.nPageSizeWidth, CurPage.nPageSizeHeight);
            Article article = da.ParentArticle;
            String origin = article.strArticleImageLocalPath;

            article.strArticleImageLocalPath = strImagePath;
            System.Drawing.Image tempImg = null;
            try
            {
                tempImg = System.Drawing.Image.FromFile(strImagePath);
                if (tempImg != null)
                    article.sizeOrgArticlePixel = new Size(tempImg.Width, tempImg.Height);
            }
            catch (Exception e)
            {
                if (tempImg != null)
                {
                    tempImg.Dispose();
                    tempImg = null;
                }
                Trace.WriteLine(e.ToString());
            }
            Boolean SplitArticle = false;

            List<FennevelArticle> colTemp = new List<FennevelArticle>();
            foreach (FennevelArticle temp in article.colFennevelArticle)
            {
                colTemp.Add(temp);
            }

            // Unlike the non-custom version, piece files are deleted for every placement, whatever
            // its split index.
            foreach (FennevelArticle temp in colTemp)
            {
                String sTemp = "";
                String ex = System.IO.Path.GetExtension(origin);
                sTemp = origin.Replace(ex, "_cr" + String.Format("{0:D4}", temp.nSplitIndex) + ex);
                if (File.Exists(sTemp) == true)
                {
                    try
                    {
                        File.Delete(sTemp);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }

                article.RemoveFennevelAritcleAndPage(temp, true, true);
            }
            
            colTemp.Clear();

            da = null;


            try
            {
                if (origin != article.strArticleImageLocalPath)
                    File.Delete(origin);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            try
            {
                if (article.strArticleImageLocalPath != "")
                {
                    if (autosplit)
                    {
                        List<Rect> rects = new List<Rect>();
                        Double MinusHeight = 0;

                        System.Drawing.Bitmap tempB = new System.Drawing.Bitmap(strImagePath);
                        WeakReference wr = new WeakReference(tempB);
                        // The bitmap is also saved as PNG under the name with ".jpg" replaced.
                        String pngFilePath = strImagePath.Replace(".jpg", ".png");
                        tempB.Save(pngFilePath, System.Drawing.Imaging.ImageFormat.Png);

                        Int32 nAlignCounter = 0;
                        
                        ///픽셀로 밀 경우 소숫점 이하의 자리수도 표현되는데, 이것을 이미지로 추출할 경우, 소숫점 이하는 잘라버림
                        ///그에 반해 HTML를 돌려 이미지로 표현할 경우, 소숫점 이하 자리수는 버리지 않음
                        ///이와 같은 이유로 자르는 규격에 5px의 padding값을 주어서 해당 인근 땅으로 충분히 덮을 수 있도록 자름, 각 RowDefinitions 사이에는 5px의 Gap/Padding 값이 존재함
                        for (Int32 s = 0; s <= mainGrid.RowDefinitions.Count() - 1; s += 2)
                        {
                            // MinusHeight is the running top in grid units. Example: grid 1000
                            // tall, image 2000 px and a first row of 300 give a start of 0 and a
                            // bottom trim of 2000 − 307.5 × 2 = 1385.
                            MinusHeight += mainGrid.RowDefinitions[s].ActualHeight;
                            Rect posargsmallcutrect = new Rect();
                            //기사 사이 간격 = 15
                            if (s == (mainGrid.RowDefinitions.Count() - 1))
                                posargsmallcutrect = new Rect(0, (MinusHeight - mainGrid.RowDefinitions[s].ActualHeight - 5) * (Double)tempImg.Height / mainGrid.ActualHeight, 0, (Double)tempImg.Height - (MinusHeight - 0.00001) * (Double)tempImg.Height / mainGrid.ActualHeight);
                            else
                                posargsmallcutrect = new Rect(0, (MinusHeight - mainGrid.RowDefinitions[s].ActualHeight) * (Double)tempImg.Height / mainGrid.ActualHeight, 0, (Double)tempImg.Height - (MinusHeight + 7.5) * (Double)tempImg.Height / mainGrid.ActualHeight);
                            // 15 grid units are added per gap between content rows.
                            MinusHeight += 15;
                            rects.Add(posargsmallcutrect);

                            Bitmap tempbb;

                            // Each piece is cloned at full image width. The last row starts 5 px
                            // above its rect, and other rows run 5 grid units past their end.
                            if (s == (mainGrid.RowDefinitions.Count() - 1))
                                tempbb = ((Bitmap)wr.Target).Clone(new System.Drawing.Rectangle((Int32)posargsmallcutrect.X, (Int32)posargsmallcutrect.Y - 5, ((Bitmap)wr.Target).Width, (Int32)(mainGrid.RowDefinitions[s].ActualHeight * (Double)tempImg.Height / mainGrid.ActualHeight)), ((Bitmap)wr.Target).PixelFormat);
                            else
                                tempbb = ((Bitmap)wr.Target).Clone(new System.Drawing.Rectangle((Int32)posargsmallcutrect.X, (Int32)posargsmallcutrect.Y, ((Bitmap)wr.Target).Width, (Int32)((mainGrid.RowDefinitions[s].ActualHeight + 5) * (Double)tempImg.Height / mainGrid.ActualHeight)), ((Bitmap)wr.Target).PixelFormat);
                            // Pieces are saved at 96 DPI so that their pixel size matches WPF's
                            // device-independent units.
                            if (tempbb.VerticalResolution != (Single)96
                                || tempbb.HorizontalResolution != 96)
                            {
                                tempbb.SetResolution((Single)96, (Single)96);
                            }

                            // Piece files take a running 4-digit counter. For "a.png" the first is
                            // "a_cr0000.png".
                            String tempFilePath = pngFilePath.Replace(".png", "_cr" + String.Format("{0:D4}", nAlignCounter) + ".png");

                            nAlignCounter++;
                            if (File.Exists(tempFilePath) == true)
                            {
                                File.Delete(tempFilePath);
                            }
                            tempbb.Save(tempFilePath, System.Drawing.Imaging.ImageFormat.Png);
                            tempbb.Dispose();
                            tempbb = null;
                        }

                        Int32 nArticleAlignCounter = 0;
                        
                        String strSplitGUID = new Util().MakeGUID();
                        foreach (Rect rect in rects)
                        {
                            if (SplitArticle == false)
                                SplitArticle = true;

                            // Pieces go through the Custom add, which has no duplicate checks. Its
                            // counter matches the piece file numbering.
                            AddFennevelArticleAndSplitExCustom(article, AddArticleMode.OneArticleToOnePage, nArticleAlignCounter, rect, strSplitGUID, true, false);
                            nArticleAlignCounter++;
                        }
                    }
                }
                if (SplitArticle == false)
                {
                    if (da != null)
                    {
                        da.nZOrder = CurPage.nMaxZorder;
                        CurPage.nMaxZorder++;

                        double orgwidth = article.sizeOrgArticlePixel.Width;
                        if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                        {
                            width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                        }
                        double orgheight = article.sizeOrgArticlePixel.Height;
                        if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                        {
                            height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                        }

                        double rate = 1;
                        if (width > height)
                            rate = height;
                        else
                            rate = width;
                        orgwidth *= rate;
                        orgheight *= rate;

                        da.bAddScrapPageWork = false;
                        da.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                        da.bShowFennevelArticleData = false;
                        double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                        if (x < CurPage.OffsetLeftTop.Width)
                            x = CurPage.OffsetLeftTop.Width;
                        double y = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - orgheight) / 2 + CurPage.OffsetLeftTop.Height;
                        if (y < CurPage.OffsetLeftTop.Height)
                            y = CurPage.OffsetLeftTop.Height;

                        da.pointOnPagePixel = new System.Windows.Point(x, y);
                        da.bInitFennevelArticle = false;
                        da.ReloadImgFile();
                        da.bAddScrapPageWork = true;
                        return;
                    }
                    else
                    {
                        FennevelArticle newDaArticle = article.AddFennevelAritcleAndPageEx(CurPage);

                        double orgwidth = article.sizeOrgArticlePixel.Width;
                        if (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width < orgwidth)
                        {
                            width = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width) / orgwidth;
                        }
                        double orgheight = article.sizeOrgArticlePixel.Height;
                        if (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height < orgheight)
                        {
                            height = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height) / orgheight;
                        }

                        double rate = 1;
                        if (width > height)
                            rate = height;
                        else
                            rate = width;
                        orgwidth *= rate;
                        orgheight *= rate;

                        newDaArticle.bAddScrapPageWork = false;
                        newDaArticle.sizeOnPagePixel = new System.Windows.Size(orgwidth, orgheight);
                        newDaArticle.bShowFennevelArticleData = false;
                        double x = (PageSize.Width - CurPage.OffsetLeftTop.Width - CurPage.OffsetRightBottom.Width - orgwidth) / 2 + CurPage.OffsetLeftTop.Width;
                        if (x < CurPage.OffsetLeftTop.Width)
                            x = CurPage.OffsetLeftTop.Width;

                        double y = (PageSize.Height - CurPage.OffsetLeftTop.Height - CurPage.OffsetRightBottom.Height - orgheight) / 2 + CurPage.OffsetLeftTop.Height;
                        // A grid with one row is placed at the top offset instead of centred.
                        if (y < CurPage.OffsetLeftTop.Height || mainGrid.RowDefinitions.Count == 1)
                            y = CurPage.OffsetLeftTop.Height;

                        newDaArticle.pointOnPagePixel = new System.Windows.Point(x, y);
                        newDaArticle.bAddScrapPageWork = true;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // Logs the HRESULT as 8 hex digits, then the help link, source, stack trace and
                // target site.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());
            }
            
        }
        #endregion

        #region 전체 인쇄
        #region 선택된 용지만 인쇄 V2
        
        /// <summary>
        /// Prints the selected pages in index order on the chosen printer, one page per PrintPage
        /// event. The printable area and margins are taken from the document's default page
        /// settings.
        /// </summary>
        public static void SelectedPagePrint()
        {
            Boolean HighlightPrintEnable = window.setting.bHighlightPrintEnable;
            Boolean PageNumberPrintEnable = window.setting.bPageNumberPrintEnable;
            Int32 PageNumberPrintStartOffset = window.setting.nPageNumberPrintStartOffset; 
            Size szPntbleArea = new Size();
            Size szPntbleAreaMargin = new Size();
            Boolean bOutLineArticle = window.setting.bArticleOutlinePrintEnable;
            Int32 nPageIndexToPrint = 0;

            System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog();
            pd.Document = new PrintDocument();
            if(pd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                List<ScrapPage> SelectedScrapPage = new List<ScrapPage>();
                // The selected pages are copied and sorted by index, so they print in document
                // order.
                foreach (ScrapPage pg in CurrentEditPage_SelectedPages)
                {
                    SelectedScrapPage.Add(pg);
                }
                SelectedScrapPage.Sort(new ScrapPageIndexComparer());

                    nPageIndexToPrint = 0;
                    szPntbleArea = new Size(pd.Document.DefaultPageSettings.PrintableArea.Width, pd.Document.DefaultPageSettings.PrintableArea.Height);
                    // PrintableArea X and Y are passed to each page as its margin.
                    szPntbleAreaMargin = new Size(pd.Document.DefaultPageSettings.PrintableArea.X, pd.Document.DefaultPageSettings.PrintableArea.Y);

                    pd.Document.PrintPage += (object sender, System.Drawing.Printing.PrintPageEventArgs e) =>
                    {                        
                        SelectedScrapPage[nPageIndexToPrint].PrintScrapPage(e.Graphics, szPntbleArea, szPntbleAreaMargin, HighlightPrintEnable, PageNumberPrintEnable, PageNumberPrintStartOffset, bOutLineArticle,0,window.setting);                        
                        e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;

                        // nPageIndexToPrint advances once per printed page, and HasMorePages asks
                        // for another event until the list is done.
                        if (++nPageIndexToPrint < SelectedScrapPage.Count)
                        {
                            e.HasMorePages = true;
                        }
                        else
                        {
                            e.HasMorePages = false;
                        }
                    };

                    pd.Document.EndPrint += (object sender, System.Drawing.Printing.PrintEventArgs e) =>
                    {
                        SelectedScrapPage.Clear();
                    };

                    // Print raises PrintPage once per page, starting at index 0.
                    pd.Document.Print();
            }
        }

        #endregion
        #endregion


        #region 순서바꾸기

        /// <summary>
        /// Changes the z-order within the article's own page, cover page or template page. mode
        /// -100 sends it to the back, -1 swaps it with the next lower z, 1 swaps it with the next
        /// higher z, and 100 brings it to the front.
        /// </summary>
        public static void Ordering(FennevelArticle da, int mode)
        {
            if (da.ParentScrapPage == null && da.ParentCoverPage == null)
                return;

            // Plain page articles take this branch. Cover and template articles need their own
            // parents set.
            if (da.IsCoverArticle == false && da.IsPageTemplateArticle == false && da.ParentScrapPage != null)
            {
                switch (mode)
                {
                    case -100:
                        {
                            // Send to back: this article gets 0 and every other article shifts up
                            // by 1. The page maximum is then set one past the highest value.
                            int nMaxZorder = -1;
                            // Example: z-orders A 0, B 1 and C 2. Sending C back gives C 0, A 1, B
                            // 2, and nMaxZorder becomes 3.
                            foreach (FennevelArticle article in da.ParentScrapPage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = 0;
                                    if (nMaxZorder < 0)
                                        nMaxZorder = 0;

                                }
                                else
                                {
                                    article.nZOrder++;
                                    if (nMaxZorder < article.nZOrder)
                                        nMaxZorder = article.nZOrder;
                                }
                            }
                            da.ParentScrapPage.nMaxZorder = nMaxZorder + 1;
                            break;
                        }
                    case -1:
                        {
                            // Finds the closest lower z-order and swaps values with it. Returns
                            // without change when nothing is below.
                            int minchange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            // Example: z-orders 0, 3 and 5 with da at 5. maxchange becomes 3, so
                            // da takes 3 and the article at 3 takes 5.
                            foreach (FennevelArticle article in da.ParentScrapPage.colScrapArticle)
                            {
                                if(minchange > article.nZOrder)
                                {
                                    
                                    if(minchange == maxchange || maxchange < article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }                           
                            }

                            if(minchange == maxchange)
                            {
                                return;
                            }


                            foreach(FennevelArticle article in da.ParentScrapPage.colScrapArticle)
                            {
                                if(article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if(maxchange == article.nZOrder)
                                {
                                    article.nZOrder = minchange;
                                }
                            }
                            break;
                        }
                    case 1:
                        {
                            // Finds the closest higher z-order and swaps values with it. Returns
                            // without change when nothing is above.
                            int movechange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            // Example: z-orders 1, 4 and 6 with da at 1. The closest higher value
                            // is 4, so da takes 4 and that article takes 1.
                            foreach (FennevelArticle article in da.ParentScrapPage.colScrapArticle)
                            {
                                if (movechange < article.nZOrder)
                                {
                                    if (movechange == maxchange || maxchange > article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }
                            }

                            if (movechange == maxchange)
                            {
                                return;
                            }


                            foreach (FennevelArticle article in da.ParentScrapPage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if (maxchange == article.nZOrder)
                                {
                                    article.nZOrder = movechange;
                                }
                            }
                            break;
                        }


                    // Example: nMaxZorder 7 gives da 7 and raises the maximum to 8.
                    case 100:
                        {
                            // Bring to front takes the page's next free z value, so values are
                            // never reused in this direction.
                            da.nZOrder = da.ParentScrapPage.nMaxZorder;
                            da.ParentScrapPage.nMaxZorder++;
                            break;
                        }
                }
            }
            else if (da.IsCoverArticle == true && da.ParentCoverPage != null)
            {
                // The same four modes, applied to the cover page's articles.
                switch (mode)
                {
                    case -100:
                        {
                            int nMaxZorder = -1;
                            foreach (FennevelArticle article in da.ParentCoverPage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = 0;
                                    if (nMaxZorder < 0)
                                        nMaxZorder = 0;

                                }
                                else
                                {
                                    article.nZOrder++;
                                    if (nMaxZorder < article.nZOrder)
                                        nMaxZorder = article.nZOrder;
                                }
                            }
                            da.ParentCoverPage.nMaxZorder = nMaxZorder + 1;
                            break;
                        }
                    case -1:
                        {
                            int minchange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            foreach (FennevelArticle article in da.ParentCoverPage.colScrapArticle)
                            {
                                if (minchange > article.nZOrder)
                                {

                                    if (minchange == maxchange || maxchange < article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }
                            }

                            if (minchange == maxchange)
                            {
                                return;
                            }


                            foreach (FennevelArticle article in da.ParentCoverPage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if (maxchange == article.nZOrder)
                                {
                                    article.nZOrder = minchange;
                                }
                            }
                            break;
                        }
                    case 1:
                        {
                            int movechange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            foreach (FennevelArticle article in da.ParentCoverPage.colScrapArticle)
                            {
                                if (movechange < article.nZOrder)
                                {
                                    if (movechange == maxchange || maxchange > article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }
                            }

                            if (movechange == maxchange)
                            {
                                return;
                            }


                            foreach (FennevelArticle article in da.ParentCoverPage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if (maxchange == article.nZOrder)
                                {
                                    article.nZOrder = movechange;
                                }
                            }
                            break;
                        }

                    case 100:
                        {
                            da.nZOrder = da.ParentCoverPage.nMaxZorder;
                            da.ParentCoverPage.nMaxZorder++;
                            break;
                        }
                }
            }
            else if (da.IsPageTemplateArticle == true && da.ParentPageTemplatePage != null)
            {
                // The same four modes, applied to the template page's articles.
                switch (mode)
                {
                    case -100:
                        {
                            int nMaxZorder = -1;
                            foreach (FennevelArticle article in da.ParentPageTemplatePage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = 0;
                                    if (nMaxZorder < 0)
                                        nMaxZorder = 0;

                                }
                                else
                                {
                                    article.nZOrder++;
                                    if (nMaxZorder < article.nZOrder)
                                        nMaxZorder = article.nZOrder;
                                }
                            }
                            da.ParentPageTemplatePage.nMaxZorder = nMaxZorder + 1;
                            break;
                        }
                    case -1:
                        {
                            int minchange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            foreach (FennevelArticle article in da.ParentPageTemplatePage.colScrapArticle)
                            {
                                if (minchange > article.nZOrder)
                                {

                                    if (minchange == maxchange || maxchange < article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }
                            }

                            if (minchange == maxchange)
                            {
                                return;
                            }


                            foreach (FennevelArticle article in da.ParentPageTemplatePage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if (maxchange == article.nZOrder)
                                {
                                    article.nZOrder = minchange;
                                }
                            }
                            break;
                        }
                    case 1:
                        {
                            int movechange = da.nZOrder;
                            int maxchange = da.nZOrder;

                            foreach (FennevelArticle article in da.ParentPageTemplatePage.colScrapArticle)
                            {
                                if (movechange < article.nZOrder)
                                {
                                    if (movechange == maxchange || maxchange > article.nZOrder)
                                    {
                                        maxchange = article.nZOrder;
                                    }
                                }
                            }

                            if (movechange == maxchange)
                            {
                                return;
                            }


                            foreach (FennevelArticle article in da.ParentPageTemplatePage.colScrapArticle)
                            {
                                if (article == da)
                                {
                                    article.nZOrder = maxchange;
                                }
                                else if (maxchange == article.nZOrder)
                                {
                                    article.nZOrder = movechange;
                                }
                            }
                            break;
                        }

                    case 100:
                        {
                            da.nZOrder = da.ParentPageTemplatePage.nMaxZorder;
                            da.ParentPageTemplatePage.nMaxZorder++;
                            break;
                        }
                }
            }     
        }
        #endregion

        /// <summary>
        /// Handle of the current progress window, shared by every add operation. Overlapping runs
        /// overwrite it.
        /// </summary>
        public static IntPtr send_param = IntPtr.Zero;
    }
}
