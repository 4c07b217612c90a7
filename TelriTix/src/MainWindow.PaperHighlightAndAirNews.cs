/*
 * Builds the keyword highlight overlay for the paper page view, and loads and refreshes
 * broadcast-news media and articles for the AirNews view. Highlighting takes two steps.
 * MakeHighlightMakerOnPaperView gathers keywords, computes page-coordinate marker rectangles for
 * each article of CurrentViewPage on a BackgroundWorker, and stores them in listPaperViewMarker.
 * ShowHighlightMakerOnPaperView then turns that list into bound WPF rectangles on
 * PaperViewHighlightCanvas. The AirNews methods share one pattern: do network or database work in
 * a worker's DoWork, push UI changes back through Dispatcher.Invoke, and finish in
 * RunWorkerCompleted according to an integer result, where 1 is success, 0 is a download that
 * returned false, and -1 is an exception. busyMainLayerWait is switched on just before each
 * AirNews worker starts and off at the top of its completion handler.
 */
using DevExpress.XtraRichEdit.API.Native;
using Spire.Pdf.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Xceed.Wpf.Toolkit.Core;

/// <summary>
/// 메인 화면의 일부 컨트롤 및 기능의 보완을 담당하는 부분입니다.
/// </summary>
namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        //지면 관련

        private BackgroundWorker bgPaperViewMarkerWorker;

        /// <summary>
        /// 지면 화면 새로고침 후 하이라이트 표시하는 메서드입니다.
        /// </summary>
        public void MakeHighlightMakerOnPaperView()
        {
            // This try only covers the synchronous part of the method; an exception thrown inside
            // DoWork does not reach it, because BackgroundWorker hands such exceptions to
            // RunWorkerCompleted as ea.Error.
            try
            {
                // Both locals are captured by the DoWork lambda below, so the worker sees the
                // values read here, not later changes to setting.
                bool bAutoSearchSyncEnable = setting.PaperViewHighlightKeywordAutoSearchSyncEnable;
                string strKeywords = setting.PaperViewHighlightKeyword;

                //자동범위일경우 키워드를 구해서  keyword에 대입한다.
                if (bAutoSearchSyncEnable == true)
                {
                    // In auto-sync mode the configured keyword string is discarded and rebuilt
                    // from search groups. Only top-level folders whose name equals one of the two
                    // literals below are scanned, together with their direct subfolders; folders
                    // nested deeper are not visited.
                    strKeywords = "";
                    List<string> listAllKeywords = new List<string>();
                    foreach (SearchGroupFolder searchGroupFolder in searchData.colSearchGroupFolder)
                    {
                        // The folder names are compared exactly, so a folder whose name differs in
                        // spacing or spelling contributes no keywords.
                        if (searchGroupFolder.strFolderName == "관심 키워드" || searchGroupFolder.strFolderName == "관심 기자")
                        {
                            //검색그룹
                            foreach (SearchGroup searchGroup in searchGroupFolder.colSearchGroup)
                            {
                                // strKeywordInclude is split on single spaces with empty entries
                                // removed, so runs of spaces never produce empty keywords.
                                foreach (string keyword in searchGroup.strKeywordInclude.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    // The Contains check keeps each keyword once, in order of
                                    // first appearance, using exact case-sensitive comparison.
                                    if (!listAllKeywords.Contains(keyword))
                                    {
                                        listAllKeywords.Add(keyword);
                                    }
                                }
                            }

                            //검색폴더
                            foreach (SearchGroupFolder subFolder in searchGroupFolder.colSearchGroupFolder)
                            {
                                //검색그룹
                                foreach (SearchGroup searchGroup in subFolder.colSearchGroup)
                                {
                                    // Same splitting and de-duplication as for the top-level
                                    // groups, applied to the groups of each direct subfolder.
                                    foreach (string keyword in searchGroup.strKeywordInclude.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        if (!listAllKeywords.Contains(keyword))
                                        {
                                            listAllKeywords.Add(keyword);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Keywords are joined with a space after each one, so a non-empty result
                    // always ends with a trailing space; for example, groups "A B" and "B C" give
                    // "A B C ".
                    foreach (string keyword in listAllKeywords)
                    {
                        strKeywords = strKeywords + keyword + " ";
                    }
                }

                // Empty when auto-sync found no keywords, or when it is off and the configured
                // string is empty. The canvas is cleared so old highlights disappear, but
                // listPaperViewMarker is left as it is on this early return.
                if (strKeywords == "")
                {
                    try
                    {
                        PaperViewHighlightCanvas.Children.Clear();
                    }
                    catch (Exception ex)
                    {
                        // A failure while clearing is only traced; the method still returns.
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                    return;
                }

                // Without a displayed page there are no articles to mark, so only the canvas is
                // emptied, just as for missing keywords.
                if (CurrentViewPage == null)
                {
                    try
                    {
                        PaperViewHighlightCanvas.Children.Clear();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                    return;
                }

                // The shared marker list is cleared on the calling thread before the worker
                // starts. The worker fills a list of its own, and the completion handler copies it
                // into the shared list on the UI thread.
                listPaperViewMarker.Clear();
                // listNewMarker is captured by both lambdas. DoWork fills it, and
                // RunWorkerCompleted reads it, which BackgroundWorker runs only after DoWork has
                // returned.
                List<Marker> listNewMarker = new List<Marker>();

                //백그라운드에서 작업을 수행한다.
                BackgroundWorker bgMakeMarker = new BackgroundWorker();
                // Records this worker as the newest one. The completion handler compares against
                // this field, so when the method is called again before an earlier run finishes,
                // the earlier run's results are dropped.
                bgPaperViewMarkerWorker = bgMakeMarker;
                // DoWork runs on a thread-pool thread and reads CurrentViewPage, searchData and
                // dicCodeMargin when it runs, not when the method was called.
                bgMakeMarker.DoWork += (o, ea) =>
                {
                    //페이지 표시후 보여지고 있는 페이지의  모든 기사 그룹을 구한다
                    foreach (Article article in CurrentViewPage.colArticle)
                    {
                        // The article's bounds are used further down to move the article-relative
                        // marker rectangles into page coordinates.
                        System.Windows.Rect articleMarkerRect = article.GetBoundRect();
                        // The whole captured keyword string, trailing space included, is passed to
                        // the article to locate keyword markers.
                        ObservableCollection<Marker> markerList = article.GetMarkerListFromKeyword(strKeywords);
                        // article.colMarker is rebuilt each run from clones of the fresh markers.
                        // The instances in markerList are the ones repositioned in place further
                        // down and handed to the canvas.
                        article.colMarker.Clear();
                        foreach (Marker marker in markerList)
                        {
                            Marker markerClone = marker.Clone();
                            article.colMarker.Add(markerClone);
                        }
                        if (markerList.Count > 0)
                        {
                            // Any keyword marker in the article sets the flag directly; the
                            // search-result fallback is not consulted.
                            article.bIsPaperKeywordExist = true; //키워드가 하이라이트 처리됨
                        }
                        else
                        {
                            // The fallback only applies to articles with no text regions, and only
                            // in auto-sync mode. The flag becomes true when the article's
                            // strSerial equals that of any article in colAllSearchArticle of a
                            // group type named as tested below, inside the same two folders and
                            // their direct subfolders. In every other case it ends false.
                            bool bIsPaperEqualArticleExist = false;
                            if (article.colTextRegion.Count == 0)
                            {
                                //그림기사가 키워드가 없는데 정확도에 잡히는 경우는 검색목록에서 문구가 지면기사인것을 체크해보면서 잡아낸다.
                                if (bAutoSearchSyncEnable == true)
                                {
                                    foreach (SearchGroupFolder searchGroupFolder in searchData.colSearchGroupFolder)
                                    {
                                        if (searchGroupFolder.strFolderName == "관심 키워드" || searchGroupFolder.strFolderName == "관심 기자")
                                        {
                                            //검색그룹
                                            foreach (SearchGroup searchGroup in searchGroupFolder.colSearchGroup)
                                            {
                                                foreach (SearchGroupType searchGroupType in searchGroup.colSearchGroupType)
                                                {
                                                    if (searchGroupType.TypeName == "지면기사")
                                                    {
                                                        foreach (Article searchArticle in searchGroupType.colAllSearchArticle)
                                                        {
                                                            if (searchArticle.strSerial == article.strSerial)
                                                            {
                                                                bIsPaperEqualArticleExist = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // Each break leaves only its innermost loop, so the
                                                    // flag is tested again at every level to unwind out
                                                    // to the folder loop once a match is found.
                                                    if (bIsPaperEqualArticleExist == true)   break;
                                                }
                                            }

                                            // A match among the top-level groups skips the
                                            // subfolder scan of that folder entirely.
                                            if (bIsPaperEqualArticleExist == true)  break;

                                            //검색폴더
                                            foreach (SearchGroupFolder subFolder in searchGroupFolder.colSearchGroupFolder)
                                            {
                                                //검색그룹
                                                foreach (SearchGroup searchGroup in subFolder.colSearchGroup)
                                                {
                                                    foreach (SearchGroupType searchGroupType in searchGroup.colSearchGroupType)
                                                    {
                                                        if (searchGroupType.TypeName == "지면기사")
                                                        {
                                                            foreach (Article searchArticle in searchGroupType.colAllSearchArticle)
                                                            {
                                                                if (searchArticle.strSerial == article.strSerial)
                                                                {
                                                                    bIsPaperEqualArticleExist = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (bIsPaperEqualArticleExist == true) break;
                                                    }
                                                }
                                                if (bIsPaperEqualArticleExist == true) break;
                                            }
                                        }
                                        // Leaves the folder loop, so later folders are not
                                        // searched after a match.
                                        if (bIsPaperEqualArticleExist == true) break;
                                    }
                                }
                            }

                            article.bIsPaperKeywordExist = bIsPaperEqualArticleExist;
                        }

                        // The display margins stay 0 unless the page's strLocalOgnPath equals
                        // strLocalCutPathTemp.
                        Page page = article.Parent_Page;
                        int nDisplayMarginLeft = 0;
                        int nDisplayMarginTop = 0;
                        if (page.strLocalOgnPath == page.strLocalCutPathTemp)
                        {
                            double dViewRatio = 1; // 1 또는 1.42857142857
                            // The ratio stays 1 unless the path contains the literal "p70"
                            // anywhere.
                            if (page.strLocalOgnPath.IndexOf("p70") != -1)
                            {
                                dViewRatio = 1.4285714285714286; // 1.42857142857
                            }
                            // Characters 8 to 11 of the page serial form the key into
                            // dicCodeMargin. A serial shorter than 12 characters makes Substring
                            // throw ArgumentOutOfRangeException inside DoWork.
                            string strCropCode = page.strSerial.Substring(8, 4);
                            int[] nMarginArr;
                            if (dicCodeMargin.TryGetValue(strCropCode, out nMarginArr) == true)
                            {
                                // Only an array of exactly four entries supplies margins, and only
                                // its elements 0 and 1 (left and top) are used.
                                if (nMarginArr.Length == 4)
                                {
                                    nDisplayMarginLeft = Convert.ToInt32(nMarginArr[0] * dViewRatio);
                                    nDisplayMarginTop = Convert.ToInt32(nMarginArr[1] * dViewRatio);
                                }

                                // This scaling runs whenever the key was found, even if the array
                                // length was not 4, in which case the margins are still 0 and stay
                                // 0. For example, a left margin of 35 on a path containing both
                                // "p70" and "org" gives 35 × 1.4285714285714286 = 50, then 50 ×
                                // 1.4285714285714286 ≈ 71.43, which Convert.ToInt32 rounds to 71.
                                if (page.strLocalOgnPath.IndexOf("org") != -1) // draw cropped area only
                                {
                                    double dZoomRatio = 1.4285714285714286;
                                    nDisplayMarginLeft = Convert.ToInt32(nDisplayMarginLeft * dZoomRatio);
                                    nDisplayMarginTop = Convert.ToInt32(nDisplayMarginTop * dZoomRatio);
                                }
                            }
                        }

                        foreach (Marker marker in markerList)
                        {
                            // Moves the marker by the article's left and top, truncated by the int
                            // cast, minus the display margins, and keeps width and height. For
                            // example, a marker at (10, 5) in an article starting at Left 200.7
                            // and Top 300.2, with margins 50 and 20, ends at (160, 285).
                            marker.markerRect = new System.Drawing.Rectangle(marker.markerRect.Left + (int)articleMarkerRect.Left - nDisplayMarginLeft, marker.markerRect.Top + (int)articleMarkerRect.Top - nDisplayMarginTop, marker.markerRect.Width, marker.markerRect.Height);
                            listNewMarker.Add(marker);
                        }
                    }
                };

                // BackgroundWorker raises this on the synchronization context captured at
                // RunWorkerAsync, so when started from the UI thread it runs there and may touch
                // the list and canvas.
                bgMakeMarker.RunWorkerCompleted += (o, ea) =>
                {
                    // Results from a worker that has since been replaced by a newer call are
                    // ignored silently.
                    if (bgMakeMarker != bgPaperViewMarkerWorker) return;
                    // The shared list is rebuilt from scratch, so it holds only this run's markers
                    // in article order.
                    listPaperViewMarker.Clear();
                    foreach (Marker marker in listNewMarker) listPaperViewMarker.Add(marker);
                    // The canvas is redrawn from the list just filled.
                    ShowHighlightMakerOnPaperView(); //마커를 전환한다.
                };

                bgMakeMarker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 생성된 하이라이트 표시 사각형 집합으로부터 실제 도형을 새로 생성하여 표시합니다.
        /// </summary>
        public void ShowHighlightMakerOnPaperView()
        {
            // Every call discards all existing shapes and recreates one shape per marker, so
            // calling it twice does not duplicate highlights.
            PaperViewHighlightCanvas.Children.Clear();

            // With no markers the loop adds nothing, and this forces an immediate layout pass so
            // the emptied canvas is shown at once.
            if (listPaperViewMarker.Count == 0)
            {
                PaperViewHighlightCanvas.UpdateLayout();
            }

            try
            {
                // Each marker becomes one Rectangle filled with its own brush, and the marker is
                // also set as the DataContext.
                foreach (Marker marker in listPaperViewMarker)
                {
                    System.Windows.Shapes.Rectangle innerRect = new System.Windows.Shapes.Rectangle();
                    innerRect.DataContext = marker;
                    innerRect.Fill = marker.MarkerFillBrush;

                    // The converter receives the values in the order they are added: the marker's
                    // Width, the window's dPaperViewRatio, then the page's strLocalOgnPath.
                    // Reordering these bindings changes what the converter sees. The size is
                    // recomputed whenever any of the three sources raises a change notification.
                    MultiBinding multiBindingWidth = new MultiBinding();
                    multiBindingWidth.Converter = new PaperViewMarkerSizeConverter();
                    Binding bindingWidth = new Binding("Width");
                    bindingWidth.Source = marker;
                    multiBindingWidth.Bindings.Add(bindingWidth);
                    bindingWidth = new Binding("dPaperViewRatio");
                    bindingWidth.Source = this;
                    multiBindingWidth.Bindings.Add(bindingWidth);
                    bindingWidth = new Binding("strLocalOgnPath");
                    // The page bound here is the CurrentViewPage at the moment of this call; if
                    // the page changes later, these shapes stay bound to the old one until the
                    // method runs again.
                    bindingWidth.Source = CurrentViewPage;
                    multiBindingWidth.Bindings.Add(bindingWidth);
                    innerRect.SetBinding(FrameworkElement.WidthProperty, multiBindingWidth);

                    // Height uses the same converter and value order as Width, with the marker's
                    // Height first.
                    MultiBinding multiBindingHeight = new MultiBinding();
                    multiBindingHeight.Converter = new PaperViewMarkerSizeConverter();
                    Binding bindingHeight = new Binding("Height");
                    bindingHeight.Source = marker;
                    multiBindingHeight.Bindings.Add(bindingHeight);
                    bindingHeight = new Binding("dPaperViewRatio");
                    bindingHeight.Source = this;
                    multiBindingHeight.Bindings.Add(bindingHeight);
                    bindingHeight = new Binding("strLocalOgnPath");
                    bindingHeight.Source = CurrentViewPage;
                    multiBindingHeight.Bindings.Add(bindingHeight);
                    innerRect.SetBinding(FrameworkElement.HeightProperty, multiBindingHeight);

                    // The margin converter receives four values in this order: Left, Top,
                    // dPaperViewRatio, strLocalOgnPath.
                    MultiBinding multiBindingMargin = new MultiBinding();
                    multiBindingMargin.Converter = new PaperViewMarkerMarginConverter();
                    Binding bindingMargin = new Binding("Left");
                    bindingMargin.Source = marker;
                    multiBindingMargin.Bindings.Add(bindingMargin);
                    bindingMargin = new Binding("Top");
                    bindingMargin.Source = marker;
                    multiBindingMargin.Bindings.Add(bindingMargin);
                    bindingMargin = new Binding("dPaperViewRatio");
                    bindingMargin.Source = this;
                    multiBindingMargin.Bindings.Add(bindingMargin);
                    bindingMargin = new Binding("strLocalOgnPath");
                    bindingMargin.Source = CurrentViewPage;
                    multiBindingMargin.Bindings.Add(bindingMargin);
                    innerRect.SetBinding(FrameworkElement.MarginProperty, multiBindingMargin);

                    // Shapes are placed through their Margin rather than Canvas.Left and
                    // Canvas.Top.
                    PaperViewHighlightCanvas.Children.Add(innerRect);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }


        //AirNews

        public AirNewsMedium CurAirNewsMedium
        {
            get
            {
                return _CurAirNewsMedium;
            }
            // The setter raises CurAirNewsMedium on every assignment, even of the same value.
            // OpenAirNews and AirNewsMediumRefresh assign it inside DoWork, so the notification is
            // raised on a worker thread there.
            set
            {
                _CurAirNewsMedium = value;
                OnPropertyChanged("CurAirNewsMedium");
            }
        }

        /// <summary>
        /// 현재 년월을 반환합니다.
        /// </summary>
        public string CurYearMonthString
        {
            // Computed from DateTime.Today on each read, as a four-digit year and two-digit month
            // each followed by a Korean unit; it does not depend on the loaded medium's
            // publication date.
            get
            {
                return DateTime.Today.ToString("yyyy년 MM월");
            }
        }

        /// <summary>
        /// 해당 음성매체 NEWS 목록을 표시합니다.
        /// </summary>
        /// <param name="_code">음성매체 코드</param>
        /// <param name="_date">날짜(yyyyMMdd형식)</param>
        public void OpenAirNews(string _code, string _date)
        {
            // Remembers whether the date panel was visible, so the failure path of the completion
            // handler can restore it.
            bool bIsDateVisible = false;
            if (gridPaperViewDateSet.Visibility == Visibility.Visible) bIsDateVisible = true;

            // Switches the main area to the AirNews view before any data is loaded.
            AirNewsViewParentGrid.Visibility = Visibility.Visible;
            PaperViewParentGrid.Visibility = Visibility.Collapsed;
            OnlineViewParentGrid.Visibility = Visibility.Collapsed;

            // The handler is detached while the tree is emptied, so clearing ItemsSource does not
            // run treeArticleList_SelectedItemChanged, and is reattached afterwards.
            treeArticleList.SelectedItemChanged -= treeArticleList_SelectedItemChanged;
            treeArticleList.ItemsSource = null;
            treeArticleList.ContextMenu = null;
            treeArticleList.SelectedItemChanged += treeArticleList_SelectedItemChanged;
            // Greys the article list heading while the AirNews view is shown.
            tbArticleListTopLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 100, 100));

            AirNewsArticleListViewGrid.Visibility = Visibility.Visible;
            AirNewsArticleViewGrid.Visibility = Visibility.Collapsed;
            AirNewsArticleDownListViewGrid.Visibility = Visibility.Collapsed;

            AirNewsViewMenuBarPanel.Visibility = Visibility.Visible;
            AirNewsArticleViewMenuBarPanel.Visibility = Visibility.Collapsed;
            AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Collapsed;

            AirNewsArticleListInfoPanel.Visibility = Visibility.Visible;

            // The filter box is cleared with its TextChanged handler detached, so the reset does
            // not run a filter pass over the list.
            tbAirNewsArticleListFilter.TextChanged -= tbAirNewsArticleListFilter_TextChanged;
            tbAirNewsArticleListFilter.Text = "";
            tbAirNewsArticleListFilter.TextChanged += new TextChangedEventHandler(tbAirNewsArticleListFilter_TextChanged);
            AirNewsArticleListFilterCountPanel.Visibility = Visibility.Collapsed;

            this.OpenAirNewsDownloadListViewButton.Visibility = Visibility.Collapsed;
            AirNewsMediumDownloadStatusPanel.Visibility = Visibility.Collapsed;

            // The program combo is emptied the same way, without firing
            // cbAirNewsProgram_SelectionChanged.
            cbAirNewsProgram.SelectionChanged -= cbAirNewsProgram_SelectionChanged;
            cbAirNewsProgram.ItemsSource = null;
            cbAirNewsProgram.Text = "";
            cbAirNewsProgram.SelectionChanged += cbAirNewsProgram_SelectionChanged;

            // The view state is reset before loading. The count shows 0 and CurAirNewsMedium is
            // null until the worker succeeds.
            CurAirNewsViewMode = 0;
            CurAirNewsMedium = null;
            tbAirNewsArticleListCount.Text = "0";
            try
            {
                // Scrolls the list that is still bound to the previous medium back to its first
                // item, before ItemsSource is replaced; failures are only traced.
                if (lvAirNewsArticle.Items.Count > 0) lvAirNewsArticle.ScrollIntoView(lvAirNewsArticle.Items[0]);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            // Captured by both lambdas: 1 on success, 0 when no data could be downloaded, -1 when
            // an exception was caught in DoWork.
            int nDoWorkResult = 0;
            //네트워크 또는 db 작업은  백그라운드에서 작업을 수행한다.
            try
            {
                // Any running medium download threads are stopped before the new load starts.
                StopAllMediumDownloadThread();

                BackgroundWorker bgLoadMediumData = new BackgroundWorker();
                // Runs on a worker thread. Every UI change inside goes through Dispatcher.Invoke,
                // which blocks until the UI thread has run the delegate.
                bgLoadMediumData.DoWork += (o, ea) =>
                {
                    // If articleViewGrid is set, articleExit is called on it first; a failure
                    // there is traced and the load continues.
                    try
                    {
                        //Click 이벤트에서 백그라운드로 작업중 다른 이벤트가 해당 이벤트와 동일하지 않을 경우 진행했던 작업을 종료하기 위해 사용.
                        if (articleViewGrid != null)        articleViewGrid.articleExit();
                    }
                    catch (Exception ex1)
                    {
                        System.Diagnostics.Trace.WriteLine(ex1.Message);
                    }
                    try
                    {
                        //리스트에서 존재하는가
                        AirNewsMedium attemptedAirNewsMedium = mediaData.GetAirNewsMediumByCode(_code, _date);
                        // A medium already held by mediaData for this code and date is reused as
                        // is. Only when none is found is a new one created and downloaded
                        // synchronously on this worker thread.
                        if (attemptedAirNewsMedium == null)
                        {
                            attemptedAirNewsMedium = new AirNewsMedium(this);
                            attemptedAirNewsMedium.si = si;
                            //DB에서 확인 및 받기
                            if (attemptedAirNewsMedium.DownLoadMediumDataNoThread(_code, _date) == false)
                            {
                                // On a failed download the list is still bound to the new medium's
                                // colArticle, while CurAirNewsMedium stays null.
                                this.Dispatcher.Invoke(new Action(() => { lvAirNewsArticle.ItemsSource = attemptedAirNewsMedium.colArticle; }));
                                nDoWorkResult = 0; //could not find data at db or free pass db
                                return;
                            }
                        }

                        // Set before the list is bound, so the dispatcher delegates below read the
                        // new medium.
                        CurAirNewsMedium = attemptedAirNewsMedium;

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lvAirNewsArticle.ItemsSource = attemptedAirNewsMedium.colArticle;
                        }));

                        // The logo is only replaced when a path is present. new Uri throws on a
                        // relative or malformed path, which lands in the catch below and yields
                        // -1.
                        if (CurAirNewsMedium.strAirNewsMediumLogoPath != "")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                this.AirNewsMediumLogoImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsMedium.strAirNewsMediumLogoPath));
                            }));
                        }

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // Shows today's year and month, not the medium's date.
                            this.tbAirNewsCurYearMonth.Text = CurYearMonthString;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbAirNewsCurYearMonthDownCount.Text = CurAirNewsMedium.strDownloadedCount;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbAirNewsCurYearMonthLicenseCount.Text = CurAirNewsMedium.strDownloadLicenseCount;
                        }));
                    }
                    catch (Exception exx)
                    {
                        System.Diagnostics.Trace.WriteLine(exx.Message);
                        // The HResult is written as eight hexadecimal digits, followed by the help
                        // link, source, stack trace and target site on separate log lines.
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, exx.Message + " (Error Code : 0x" + exx.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + exx.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + exx.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + exx.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + exx.TargetSite);
                        nDoWorkResult = -1; //processing failed
                        return;
                    }
                    // Reached only when no exception occurred and any needed download returned
                    // true.
                    nDoWorkResult = 1; //processing succeeded
                    return;
                };
                bgLoadMediumData.RunWorkerCompleted += (o, ea) =>
                {
                    // The busy layer is turned off first, whatever the result.
                    this.busyMainLayerWait.IsBusy = false;
                    // On failure, the left panel returns to the medium list: the date panel
                    // regains its earlier visibility, and the article tree row is collapsed.
                    if (nDoWorkResult == 0 || nDoWorkResult == -1)
                    {
                        if (bIsDateVisible == true)
                        {
                            gridPaperViewDateSet.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            gridPaperViewDateSet.Visibility = Visibility.Collapsed;
                        }

                        // Rows are matched by their Name. MediumTreeRow takes the remaining space
                        // (one star) and ArticleTreeRow gets zero pixels.
                        foreach (RowDefinition rowDefinition in PaperViewSetPanel.RowDefinitions)
                        {
                            if (rowDefinition.Name == "MediumTreeRow")
                            {
                                rowDefinition.Height = new GridLength(1, GridUnitType.Star);
                            }
                            else if (rowDefinition.Name == "ArticleTreeRow")
                            {
                                rowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                        }

                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Collapsed;

                        // Clearing CurrentViewPage means a later highlight run finds no page and
                        // only empties the canvas.
                        CurrentViewPage = null;

                        // Only when no data was found, as opposed to an exception, are the current
                        // codes switched to this AirNews code and the media name shown; after an
                        // exception the previous codes remain.
                        if (nDoWorkResult == 0)
                        {
                            try
                            {
                                CurPaperCode = "";
                                CurAirNewsCode = _code;
                                CurOnlineCode = "";
                                btnSetMedia.Content = mediaData.GetAirNewsMediaNameByCode(_code);
                                // Detached so setting Text does not trigger
                                // cbMenuBarAirNewsMedia_SelectedIndexChanged, which could start
                                // another load.
                                cbMenuBarAirNewsMedia.SelectedIndexChanged -= cbMenuBarAirNewsMedia_SelectedIndexChanged;
                                cbMenuBarAirNewsMedia.Text = mediaData.GetAirNewsMediaNameByCode(_code);
                                cbMenuBarAirNewsMedia.SelectedIndexChanged += cbMenuBarAirNewsMedia_SelectedIndexChanged;
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                            }
                        }
                    }
                    else if (nDoWorkResult == 1)
                    {
                        // The success path switches the scrap master mode to PaperViewMode before
                        // the controls are updated.
                        OpenScrapMasterMode(ViewMode.PaperViewMode, false);
                        try
                        {
                            CurPaperCode = "";
                            CurAirNewsCode = _code;
                            CurOnlineCode = "";
                            // Uses the dictionary indexer, so a code missing from
                            // dicAirNewsCodeMediaName throws KeyNotFoundException. That is caught
                            // by the outer catch below, which skips the program combo, the count
                            // and the download button.
                            btnSetMedia.Content = mediaData.dicAirNewsCodeMediaName[_code];
                            cbMenuBarAirNewsMedia.SelectedIndexChanged -= cbMenuBarAirNewsMedia_SelectedIndexChanged;
                            cbMenuBarAirNewsMedia.Text = mediaData.dicAirNewsCodeMediaName[_code];
                            cbMenuBarAirNewsMedia.SelectedIndexChanged += cbMenuBarAirNewsMedia_SelectedIndexChanged;

                            try
                            {
                                cbAirNewsProgram.SelectionChanged -= cbAirNewsProgram_SelectionChanged;
                                cbAirNewsProgram.ItemsSource = CurAirNewsMedium.colAirNewsProgram;
                                // The first program is preselected. An empty program collection
                                // makes the index throw, which is only traced by the inner catch.
                                cbAirNewsProgram.Text = CurAirNewsMedium.colAirNewsProgram[0];
                                cbAirNewsProgram.SelectionChanged += cbAirNewsProgram_SelectionChanged;
                                tbAirNewsArticleListCount.Text = CurAirNewsMedium.colArticle.Count.ToString();
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex.Message);
                            }

                            this.OpenAirNewsDownloadListViewButton.Visibility = Visibility.Visible;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex.Message);
                        }

                        foreach (RowDefinition rowDefinition in PaperViewSetPanel.RowDefinitions)
                        {
                            if (rowDefinition.Name == "MediumTreeRow")
                            {
                                rowDefinition.Height = new GridLength(1, GridUnitType.Star);
                            }
                            else if (rowDefinition.Name == "ArticleTreeRow")
                            {
                                rowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                            }
                        }

                        // On success the date panel is always hidden, whatever its earlier state.
                        gridPaperViewDateSet.Visibility = Visibility.Collapsed;
                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Collapsed;

                        // Forces layout of the three panels immediately, so their new visibility
                        // takes effect before any message box appears.
                        gridPaperViewDateSet.UpdateLayout();
                        gridPaperViewMediumList.UpdateLayout();
                        gridPageViewArticleList.UpdateLayout();

                        // An empty article list shows a message and returns before the download
                        // status panel is considered.
                        if (CurAirNewsMedium.colArticle.Count == 0)
                        {
                            CustomMessageBox.Show("해당 날짜에 발행된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, true);
                            return;
                        }

                        // The download status panel appears only when the license count is
                        // positive.
                        if (CurAirNewsMedium.nDownloadLicenseCount > 0)
                        {
                            AirNewsMediumDownloadStatusPanel.Visibility = Visibility.Visible;
                        }
                    }
                };

                // Set before the worker starts; the completion handler turns it off.
                this.busyMainLayerWait.IsBusy = true;
                bgLoadMediumData.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
        }

        /// <summary>
        /// 뉴스매체 및 매체화면 정보를 재갱신한다.
        /// </summary>
        private void AirNewsMediumRefresh()
        {
            // A refresh needs a loaded medium, because its code and publication date identify what
            // to download again.
            if (CurAirNewsMedium == null)
                return;
            // Code and date are captured on the calling thread. The date is formatted as yyyyMMdd,
            // the same format that OpenAirNews takes.
            string strAirNewsCode = CurAirNewsCode;
            string strPubDate = CurAirNewsMedium.dttmPubDate.ToString("yyyyMMdd");
            int nDownloadResult = 0;
            //네트워크 또는 db 작업은  백그라운드에서 작업을 수행한다.
            try
            {
                // Medium downloads are stopped before the refresh, as in OpenAirNews.
                StopAllMediumDownloadThread();

                BackgroundWorker bgRefreshMediumData = new BackgroundWorker();
                bgRefreshMediumData.DoWork += (o, ea) =>
                {
                    try
                    {
                        //리스트에서 존재하는가
                        AirNewsMedium attemptedAirNewsMedium = new AirNewsMedium(this);
                        // Unlike OpenAirNews, the mediaData lookup is skipped and a fresh medium
                        // is always downloaded.
                        attemptedAirNewsMedium.si = si;
                        //DB에서 확인 및 받기
                        if (attemptedAirNewsMedium.DownLoadMediumDataNoThread(strAirNewsCode, strPubDate) == false)
                        {
                            // On failure CurAirNewsMedium and the bound list are left unchanged,
                            // and the completion handler shows nothing beyond removing the busy
                            // layer.
                            nDownloadResult = 0; //could not find data at db or free pass db
                            return;
                        }
                        // Assigning null first raises an extra CurAirNewsMedium notification
                        // carrying null before the new medium is set.
                        CurAirNewsMedium = null;
                        CurAirNewsMedium = attemptedAirNewsMedium;

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The list is rebound to the new medium's articles, so any previous
                            // ItemsSource is replaced.
                            lvAirNewsArticle.ItemsSource = CurAirNewsMedium.colArticle;
                        }));

                        if (CurAirNewsMedium.strAirNewsMediumLogoPath != "")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                this.AirNewsMediumLogoImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsMedium.strAirNewsMediumLogoPath));
                            }));
                        }

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbAirNewsCurYearMonth.Text = CurYearMonthString;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbAirNewsCurYearMonthDownCount.Text = CurAirNewsMedium.strDownloadedCount;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.tbAirNewsCurYearMonthLicenseCount.Text = CurAirNewsMedium.strDownloadLicenseCount;
                        }));
                    }
                    catch (Exception ex2)
                    {
                        System.Diagnostics.Trace.WriteLine(ex2.Message);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, ex2.Message + " (Error Code : 0x" + ex2.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex2.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex2.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex2.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex2.TargetSite);

                        nDownloadResult = -1; //processing failed
                        return;
                    }
                    nDownloadResult = 1; //processing succeeded
                    return;
                };

                bgRefreshMediumData.RunWorkerCompleted += (o, ea) =>
                {
                    // Turned off for every result. Only success updates the controls and shows a
                    // message; -1 has already been logged in DoWork.
                    this.busyMainLayerWait.IsBusy = false;

                    if (nDownloadResult == 1)
                    {
                        try
                        {
                            cbAirNewsProgram.SelectionChanged -= cbAirNewsProgram_SelectionChanged;
                            cbAirNewsProgram.ItemsSource = CurAirNewsMedium.colAirNewsProgram;
                            // The first program of the refreshed medium is selected again with the
                            // selection handler detached; an empty collection throws and is only
                            // traced.
                            cbAirNewsProgram.Text = CurAirNewsMedium.colAirNewsProgram[0];
                            cbAirNewsProgram.SelectionChanged += cbAirNewsProgram_SelectionChanged;
                            // The filter text is cleared with its TextChanged handler still
                            // attached, so tbAirNewsArticleListFilter_TextChanged runs for the
                            // refreshed list.
                            tbAirNewsArticleListFilter.Text = "";
                        }
                        catch (Exception ex3)
                        {
                            System.Diagnostics.Trace.WriteLine(ex3.Message);
                        }

                        CustomMessageBox.Show("해당 매체의 기사목록이 갱신되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, true);
                    }
                };

                this.busyMainLayerWait.IsBusy = true;
                bgRefreshMediumData.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
        }

        /// <summary>
        /// 기사 내용을 갱신한다.
        /// </summary>
        private void AirNewsArticleRefresh()
        {
            // Nothing happens without a current article.
            if (CurAirNewsArticle == null)
                return;
            int nDownloadResult = 0;
            //네트워크 또는 db 작업은  백그라운드에서 작업을 수행한다.
            try
            {
                // Unlike the two medium loaders, this does not stop medium download threads before
                // starting.
                BackgroundWorker bgRefreshArticleData = new BackgroundWorker();
                bgRefreshArticleData.DoWork += (o, ea) =>
                {
                    // The download is done in place on the object CurAirNewsArticle refers to when
                    // the worker runs; a false return leaves the result at 0.
                    try
                    {
                        //재 다운로드
                        if (CurAirNewsArticle.DownloadAirNewsArticleData() == false)
                        {
                            nDownloadResult = 0; //could not find data at db or free pass db
                            return;
                        }
                    }
                    catch (Exception ex4)
                    {
                        System.Diagnostics.Trace.WriteLine(ex4.Message);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, ex4.Message + " (Error Code : 0x" + ex4.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex4.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex4.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex4.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex4.TargetSite);

                        nDownloadResult = -1; //processing failed
                        return;
                    }
                    nDownloadResult = 1; //processing succeeded
                    return;
                };

                bgRefreshArticleData.RunWorkerCompleted += (o, ea) =>
                {
                    this.busyMainLayerWait.IsBusy = false;

                    if (nDownloadResult == 1)
                    {
                        try
                        {
                            // The article is reopened so the view shows the downloaded content. A
                            // failure here is only traced, and the confirmation message is still
                            // shown.
                            OpenAirNewsArticle(CurAirNewsArticle);
                        }
                        catch (Exception ex5)
                        {
                            System.Diagnostics.Trace.WriteLine(ex5.Message);
                        }
                        CustomMessageBox.Show("해당 기사 내용이 갱신되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, true);
                    }
                };

                this.busyMainLayerWait.IsBusy = true;
                bgRefreshArticleData.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
            }
        }
    }
}
