/*
 * Switches the main window between the AI news detail view, the AI news monthly download list and
 * the online article list, and loads the data each one shows. Opening an AI news article fills the
 * detail fields and picks a video player or a still image from the article's URLs. Closing the
 * detail view returns to the plain list or to the download list according to CurAirNewsViewMode,
 * which the download view sets to 1 and its own close method resets to 0. The download and online
 * loaders share one pattern: set visibility on the UI thread, raise the busy overlay, fetch in a
 * BackgroundWorker that pushes results through Dispatcher.Invoke, and record an outcome code (0,
 * -1 or 1) that the completion handler reads to decide what to show. OnlineMediumRefresh
 * re-fetches the medium held in CurOnlineMedium, so it returns at once until a fetch has stored
 * one there.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

namespace TelriTix
{
    #region ========== Main Window ========== 

    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        #region ========== AI 뉴스기사 보기 ==========
        /// <summary>
        /// Shows the detail page for one AI news article and fills it from the article's fields. A
        /// null article still switches to the detail page, but leaves it blank: empty texts, no
        /// media and buttons with no DataContext. Media loading failures are traced and only hide
        /// the affected area, so the text part of the page always appears.
        /// </summary>
        public void OpenAirNewsArticle( Article _ar )
        {
            // 1. AI 뉴스기사 보기 페이지 오픈

            CurAirNewsArticle = _ar;

            // Only the AI news parent container is left visible. The paper and online containers
            // are collapsed so that the three top-level views never overlap.
            AirNewsViewParentGrid.Visibility = Visibility.Visible; // [AI뉴스 뷰] : 상위 뷰 컨테이너
            PaperViewParentGrid.Visibility = Visibility.Collapsed; // [지면 뷰] : 상위 뷰 컨테이너
            OnlineViewParentGrid.Visibility = Visibility.Collapsed; // [온라인 뷰] : 상위 뷰 컨테이너

            AirNewsArticleViewGrid.Visibility = Visibility.Visible; // [AI뉴스 상세보기] : AI뉴스 기사 상세보기 및 추가작업 영역        
            AirNewsArticleListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 목록] : AI뉴스 기사 목록 표시 영역
            AirNewsArticleDownListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 다운] : AI뉴스 기사 목록 다운로드 목록 영역           

            AirNewsViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 목록 상위메뉴
            AirNewsArticleViewMenuBarPanel.Visibility = Visibility.Visible; // AI뉴스기사 상세보기 상위메뉴
            AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 다운로드 상위메뉴

            AirNewsArticleListInfoPanel.Visibility = Visibility.Collapsed; // AI뉴스 - 좌측 metro 다이얼 컨트롤
            
            // Scrolls back to the top-left corner so a newly opened article does not inherit the
            // scroll position of the previous one.
            svAirNewsArticleContents.ScrollToTop();
            svAirNewsArticleContents.ScrollToHome();

            // Fields are cleared first so that nothing from the previous article stays on screen
            // if the new one is null or lacks a value.
            tbAirNewsArticleTitle.Text = "";
            tbAirNewsArticlePubDateTime.Text = "";
            tbAirNewsArticleReporterName.Text = "";
            tbAirNewsArticleContents.Text = "";

            // Dropping the player source and image sources releases the previous article's media
            // before the new one is assigned.
            meAirNewsPlayer.Source = null;
            AirNewsPlayerOnImage.Source = null;
            AirNewsArticleImage.Source = null;

            // 버튼 DataContext 초기화
            AirNewArticleScrapButton.DataContext = null;
            AirNewArticleDownButton.DataContext = null;

            // Everything below runs only for a non-null article. The scrap and download buttons
            // get the article as DataContext so their handlers can tell which article they act on.
            if (CurAirNewsArticle != null)
            {
                // 버튼 DataContext 설정
                AirNewArticleScrapButton.DataContext = CurAirNewsArticle;
                AirNewArticleDownButton.DataContext = CurAirNewsArticle;

                tbAirNewsArticleTitle.Text = CurAirNewsArticle.strTitle;
                tbAirNewsArticlePubDateTime.Text = CurAirNewsArticle.strMediaDate;
                tbAirNewsArticleProgram.Text = CurAirNewsArticle.strAirNewsProgram;
                tbAirNewsArticleReporterName.Text = CurAirNewsArticle.strReporter;
                tbAirNewsArticleContents.Text = CurAirNewsArticle.strOnlineArticleContents;

                // [동영상] UI 설정

                // AI뉴스 플레이어 이미지 설정
                try
                {
                    // new Uri throws on an empty or relative string. The catch only traces the
                    // error, so a missing cut image leaves the player image empty instead of
                    // aborting the rest of the setup.
                    AirNewsPlayerOnImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsArticle.strAirNewsCutImageURL));
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                // The player's still image is made visible whether or not its source loaded.
                AirNewsPlayerOnImage.Visibility = Visibility.Visible;

                // AI뉴스 플레이어 재생 이미지 설정
                try
                {
                    AirNewsPlayerPlayImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsArticle.strAirNewsCutImageOnPlay));
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                // The play overlay starts shown and the pause overlay starts hidden (opacity 0),
                // which matches a player that is not yet playing.
                AirNewsPlayerPlayImage.Opacity = 50;

                // AI뉴스 플레이어 일시정지 이미지 설정
                try
                {
                    AirNewsPlayerPauseImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsArticle.strAirNewsCutImageOnPause));
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
                AirNewsPlayerPauseImage.Opacity = 0;

                // [플레이어 설정] 
                if (CurAirNewsArticle.strAirNewsMP4Url == "")
                {
                    // An empty MP4 URL selects the still-image layout, so the video area is
                    // collapsed. The image area is shown only if at least one of the two image
                    // URLs is non-empty.
                    AirNewsArticleVideoGrid.Visibility = Visibility.Collapsed;
                    // For example, an article with no MP4 URL, no main image URL and a cut image
                    // URL still gets the image area, which then shows the cut image.
                    if (CurAirNewsArticle.strAirNewsImageUrl != "" || CurAirNewsArticle.strAirNewsCutImageURL != "")
                    {
                        AirNewsArticleImageGrid.Visibility = Visibility.Visible;
                        try
                        {
                            // The main image URL takes precedence. The cut image is used only when
                            // the main image URL is empty.
                            if (CurAirNewsArticle.strAirNewsImageUrl != "")
                            {
                                AirNewsArticleImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsArticle.strAirNewsImageUrl));
                            }
                            else
                            {
                                AirNewsArticleImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurAirNewsArticle.strAirNewsCutImageURL));
                            }
                        }
                        catch (System.Exception e)
                        {
                            // If the chosen URL cannot be parsed or loaded, the image area is
                            // collapsed again so no empty frame is left on the page.
                            AirNewsArticleImageGrid.Visibility = Visibility.Collapsed;
                            Trace.WriteLine(e.Message);
                        }
                    }
                    else
                    {
                        AirNewsArticleImageGrid.Visibility = Visibility.Collapsed;
                        // With no video and no image URL both media areas stay collapsed. The
                        // method ends here, after the text fields have already been filled.
                        return;
                    }

                }
                else
                {
                    // A non-empty MP4 URL selects the video layout, so the still-image area is
                    // hidden.
                    AirNewsArticleImageGrid.Visibility = Visibility.Collapsed;
                    AirNewsArticleVideoGrid.Visibility = Visibility.Visible;
                    try
                    {
                        meAirNewsPlayer.Source = new Uri(CurAirNewsArticle.strAirNewsMP4Url);
                        // Stop is called right after the source is assigned, so the new clip waits
                        // at its start for the play controls instead of running on its own.
                        meAirNewsPlayer.Stop();
                    }
                    catch (System.Exception e)
                    {
                        // If the URL cannot be turned into a Uri, the video area is collapsed. The
                        // image area is also collapsed at this point, so the article shows text
                        // only.
                        AirNewsArticleVideoGrid.Visibility = Visibility.Collapsed;
                        Trace.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the monthly download list for one medium code. _date is a year and month in yyyyMM
        /// form. The list is fetched on a background worker while the busy overlay is shown.
        /// </summary>
        public void OpenAirNewsArticleDownload( string _code, string _date )
        {
            // Only the AI news parent view stays visible, and inside it only the download list and
            // its menu bar are shown.
            AirNewsViewParentGrid.Visibility = Visibility.Visible; // [AI뉴스 뷰] : 상위 뷰 컨테이너
            PaperViewParentGrid.Visibility = Visibility.Collapsed; // [지면 뷰] : 상위 뷰 컨테이너
            OnlineViewParentGrid.Visibility = Visibility.Collapsed; // [온라인 뷰] : 상위 뷰 컨테이너

            AirNewsArticleViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 상세보기] : AI뉴스 기사 상세보기 및 추가작업 영역        
            AirNewsArticleListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 목록] : AI뉴스 기사 목록 표시 영역
            AirNewsArticleDownListViewGrid.Visibility = Visibility.Visible; // [AI뉴스 다운] : AI뉴스 기사 목록 다운로드 표시 영역            

            AirNewsViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 목록 상위메뉴
            AirNewsArticleViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 상세보기 상위메뉴
            AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Visible; // AI뉴스기사 다운로드 상위메뉴

            AirNewsArticleListInfoPanel.Visibility = Visibility.Collapsed;  // AI뉴스 - 좌측 metro 다이얼 컨트롤

            svAirNewsArticleContents.ScrollToTop();
            svAirNewsArticleContents.ScrollToHome();

            // Mode 1 tells CloseAirNewsArticleView to return to this download list when an article
            // opened from it is closed.
            CurAirNewsViewMode = 1;

            // 날짜 설정, 월간 검색 => 날짜를 1로 계산하여 날짜 입력해줘야 달력에 표시됨.
            string strDate = _date + "01";
            // The month picker needs a full date, so day 01 is appended: "202403" becomes
            // "20240301", March 1. This parse is outside the try block, so a _date that is not
            // exactly six digits throws FormatException to the caller before any download starts.
            deAirNewsDownloadYearMonth.DateTime = DateTime.ParseExact(strDate, "yyyyMMdd", null);
            // Keeps the yyyyMM form of the selected month for later use by other members of the
            // window.
            CurAirNewsArticleDownloadYearMonth = _date;

            try
            {
                // The previous download object is dropped before the new one replaces it, so only
                // the latest month's data is held.
                if (CurAirNewsDownData != null)
                {
                    // 메모리 해제
                    CurAirNewsDownData = null;
                }

                // One download object holds the results for this code and month. Its colArticle
                // collection becomes the list's ItemsSource once the fetch succeeds.
                AirNewsMonthlyDown downdata = new AirNewsMonthlyDown(this, _code, _date);
                CurAirNewsDownData = downdata;

                if (downdata == null)
                    return;

                // nResult is captured by both handlers. The completion handler runs only after
                // DoWork has returned, so it always reads the final value.
                int nResult = 0; 
                // 0: 다운로드 시도 전 오류, -1: 정상처리 오류, 1: 정상처리 => 스레드 결과 메시지 출력 방식

                BackgroundWorker bw = new BackgroundWorker();
                // DoWork runs on a thread-pool thread, so every control here is touched only
                // through Dispatcher.Invoke.
                bw.DoWork += (o, ea) =>
                {
                    try
                    {
                        // 검색뷰 중지
                        if (articleViewGrid != null)
                        {
                            // Stops the search view before the download starts. A failure there is
                            // only traced and does not stop the download.
                            articleViewGrid.articleExit();
                        }
                    }
                    catch (System.Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }

                    // 다운로드한 뉴스기사 목록 검색
                    try
                    {
                        // The fetch runs synchronously on the worker thread. A false return means
                        // it did not complete, recorded as 0, and the list is left unchanged.
                        if (downdata.DownLoadMediumDataNoThread() == false)
                        {
                            nResult = 0;
                            return;
                        }

                        // Invoke blocks the worker until the UI thread has bound the collection,
                        // so the list is set before DoWork reports success.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lvAirNewsArticleDown.ItemsSource = downdata.colArticle;
                        }));
                    }
                    catch (System.Exception e)
                    {
                        Trace.WriteLine(e.Message);

                        // HResult is printed as eight hex digits in two's complement, for example
                        // -1 becomes FFFFFFFF.
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());

                        // -1 marks an exception during the fetch. Like 0, it ends without any
                        // message to the user.
                        nResult = -1;
                        return;
                    }

                    nResult = 1;
                    return;
                };
                // BackgroundWorker raises this on the thread that started it, here the UI thread,
                // so controls can be used directly. The busy overlay is cleared first, for every
                // outcome.
                bw.RunWorkerCompleted += (o, ea) =>
                {
                    busyMainLayerWait.IsBusy = false;
                    // Outcomes 0 and -1 only return. Their errors appear in the trace and the log,
                    // not on screen.
                    if (nResult == 0 || nResult == -1)
                    {
                        return;
                    }
                    else if (nResult == 1)
                    {
                        // On success the list is laid out first. An empty month then gets an
                        // information box instead of a silent empty list.
                        lvAirNewsArticleDown.UpdateLayout();
                        if (downdata.colArticle.Count == 0)
                        {
                            CustomMessageBox.Show(
                               "선택 월에 다운로드 기록이 없습니다.",
                               Default.MESSAGEBOX_HEADER,
                               MessageBoxButton.OK,
                               MessageBoxImage.Information,
                               true
                            );
                        }
                    }
                    return;
                };

                // The overlay is raised before the worker starts and is lowered only by the
                // completion handler.
                busyMainLayerWait.IsBusy = true;
                bw.RunWorkerAsync();

            }
            catch (System.Exception e)
            {
                // This catch covers only the setup above. Exceptions inside DoWork happen later
                // and are handled there.
                Trace.WriteLine(e.Message);
            }
        }

        // AI 뉴스기사 창 닫기
        private void CloseAirNewsArticleView()
        {
            // The list to return to depends on CurAirNewsViewMode. 0 restores the article list
            // with its side dial panel, 1 restores the download list. Any other value only hides
            // the detail page below.
            if (CurAirNewsViewMode == 0)
            {
                AirNewsArticleListViewGrid.Visibility = Visibility.Visible; // [AI뉴스 목록] : AI뉴스 기사 목록 표시 영역
                AirNewsArticleDownListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 다운] : AI뉴스 기사 목록 다운로드 표시 영역

                AirNewsViewMenuBarPanel.Visibility = Visibility.Visible; // AI뉴스기사 목록 상위메뉴
                AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 다운로드 상위메뉴

                AirNewsArticleListInfoPanel.Visibility = Visibility.Visible; // AI뉴스 - 좌측 metro 다이얼 컨트롤
            }
            else if (CurAirNewsViewMode == 1)
            {
                AirNewsArticleListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 목록] : AI뉴스 기사 목록 표시 영역
                AirNewsArticleDownListViewGrid.Visibility = Visibility.Visible; // [AI뉴스 다운] : AI뉴스 기사 목록 다운로드 표시 영역

                AirNewsViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 목록 상위메뉴
                AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Visible; // AI뉴스기사 다운로드 상위메뉴

                AirNewsArticleListInfoPanel.Visibility = Visibility.Collapsed; // AI뉴스 - 좌측 metro 다이얼 컨트롤
            }
            // The detail page and its menu bar are hidden in every mode.
            AirNewsArticleViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 상세보기] : AI뉴스 기사 상세보기 및 추가작업 영역                    
            AirNewsArticleViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 상세보기 상위메뉴

            try
            {
                // Stop is called only when a clip was loaded. The image-only layout leaves the
                // source null.
                if (meAirNewsPlayer.Source != null)
                {
                    meAirNewsPlayer.Stop();
                }
                     
                // Clearing the sources releases the closed article's video and images so they are
                // not shown again when the next article opens.
                meAirNewsPlayer.Source = null;
                AirNewsPlayerOnImage.Source = null;
                AirNewsArticleImage.Source = null;

                // 플레이어 로딩 안보이게 처리
                AirNewsPlayerLoading.Opacity = 0;
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Leaves the download list for the plain article list. It resets the mode to 0, so a
        /// detail page opened afterwards closes back to the list.
        /// </summary>
        private void CloseAirNewsArticleDownloadView()
        {
            AirNewsArticleListViewGrid.Visibility = Visibility.Visible; // [AI뉴스 목록] : AI뉴스 기사 목록 표시 영역

            AirNewsArticleViewGrid.Visibility = Visibility.Collapsed;  // [AI뉴스 상세보기] : AI뉴스 기사 상세보기 및 추가작업 영역                    
            AirNewsArticleDownListViewGrid.Visibility = Visibility.Collapsed; // [AI뉴스 다운] : AI뉴스 기사 목록 다운로드 목록 영역      

            AirNewsViewMenuBarPanel.Visibility = Visibility.Visible; // AI뉴스기사 목록 상위메뉴
            AirNewsArticleViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 상세보기 상위메뉴
            AirNewsDownloadViewMenuBarPanel.Visibility = Visibility.Collapsed; // AI뉴스기사 다운로드 상위메뉴    

            AirNewsArticleListInfoPanel.Visibility = Visibility.Visible; // AI뉴스 - 좌측 metro 다이얼 컨트롤

            CurAirNewsViewMode = 0;
        }
        #endregion ========== AI 뉴스기사 보기 ==========

        #region ========== 온라인 관련 ========== 
        /// <summary>
        /// The setter raises PropertyChanged for every assignment, including null. OpenOnline and
        /// OnlineMediumRefresh assign it inside DoWork, so in those calls the notification is
        /// raised on the worker thread.
        /// </summary>
        public OnlineMedium CurOnlineMedium { get { return _CurOnlineMedium; } set { _CurOnlineMedium = value; OnPropertyChanged("CurOnlineMedium"); } }
        /// <summary>
        /// Opens the online article list for one medium code and date. It clears the current list
        /// and state at once, then fetches on a background worker. When the worker finishes, the
        /// side panel either switches to the online layout or falls back to the medium list.
        /// </summary>
        public void OpenOnline( string _code, string _date )
        {
            // Whether the paper date panel was showing is recorded before anything changes, so a
            // failed load can put it back as it was.
            bool bDateVisible = false;
            if (gridPaperViewDateSet.Visibility == Visibility.Visible)
            {
                bDateVisible = true;
            }

            OnlineViewParentGrid.Visibility = Visibility.Visible; // [온라인 뷰] : 온라인 상위 뷰 컨테이너
            PaperViewParentGrid.Visibility = Visibility.Collapsed; // [지면 뷰] : 지면 상위 뷰 컨테이너
            AirNewsViewParentGrid.Visibility = Visibility.Collapsed; // [AI뉴스 뷰] : AI뉴스 상위 뷰 컨테이너

            // 처리중에 기사 선택
            treeArticleList.SelectedItemChanged -= treeArticleList_SelectedItemChanged;
            // The selection handler is detached above while the tree is emptied, so clearing it
            // does not run treeArticleList_SelectedItemChanged. It is reattached right after.
            treeArticleList.ItemsSource = null;
            // 처리중에 기사 우측마우스버튼
            treeArticleList.ContextMenu = null;

            treeArticleList.SelectedItemChanged += treeArticleList_SelectedItemChanged;

            // The list header is set to a mid-grey (RGB 100, 100, 100).
            tbArticleListTopLabel.Foreground = new SolidColorBrush(Color.FromRgb(100, 100, 100));

            OnlineArticleListViewGrid.Visibility = Visibility.Visible; // [온라인 목록] : 온라인 기사 목록 표시 영역
            OnlineArticleViewGrid.Visibility = Visibility.Collapsed; // [온라인 상세보기] : 온라인 기사 상세보기 및 추가작업 영역                    

            OnlineViewMenuBarPanel.Visibility = Visibility.Visible; // 온라인기사 목록 상위메뉴
            OnlineArticleViewMenuBarPanel.Visibility = Visibility.Collapsed; // 온라인기사 상세보기 상위메뉴

            OnlineArticleListInfoPanel.Visibility = Visibility.Visible; // 온라인 - 좌측 metro 다이얼 컨트롤

            // The count shows 0 until a successful load writes the real count in the completion
            // handler.
            tbOnlineArticleListCount.Text = "0";

            // The filter handler is detached while the text is reset, so clearing the filter does
            // not run a filter pass over the old list.
            tbOnlineArticleListFilter.TextChanged -= tbOnlineArticleListFilter_TextChanged;
            tbOnlineArticleListFilter.Text = "";
            tbOnlineArticleListFilter.TextChanged += tbOnlineArticleListFilter_TextChanged;

            OnlineArticleListFilterCountPanel.Visibility = Visibility.Collapsed;

            // CurOnlineMedium stays null unless the worker stores a medium. A failed download
            // leaves it null.
            CurOnlineMedium = null;

            OnlineMediumLogoImage.Source = null;

            try
            {
                // At this point the list still holds the previous medium's items. Scrolling to the
                // first one resets the position before the new source is bound.
                if (lvOnlineArticle.Items.Count > 0)
                {
                    lvOnlineArticle.ScrollIntoView(lvOnlineArticle.Items[0]);
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            // 0 means the download reported failure, -1 means an exception, 1 means success. The
            // completion handler chooses its layout from this value.
            int nResult = 0; // 0: 다운로드 시도 전 오류, -1: 에러 처리, 1: 정상처리 => 스레드 결과 메시지 출력 방식

            // 온라인 기사 처리
            // AI 뉴스등 다른 페이지 정리 끝난 후 처리
            // 다운로드 중 종료
            try
            {

                // 다운로드 과정 중지
                StopAllMediumDownloadThread();

                // All running medium downloads are stopped first, so no earlier fetch is still
                // running beside this one.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (o, ea) =>
                {
                    try
                    {
                        // 검색뷰 중지
                        if (articleViewGrid != null)
                        {
                            articleViewGrid.articleExit();
                        }
                    }
                    catch (System.Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }

                    // 온라인 기사 검색
                    try
                    {
                        // A medium already held for this code and date is reused without
                        // downloading. Only when the lookup returns null is a new medium created
                        // and fetched.
                        OnlineMedium medium = mediaData.GetOnlineMediumByCode(_code, _date);
                        if (medium == null)
                        {
                            // The new medium gets the window's si before its download runs.
                            medium = new OnlineMedium(this);
                            medium.si = si;
                            // When the download reports failure, whatever the medium holds is
                            // still shown with its name and logo. CurOnlineMedium is not set on
                            // this path, so it stays null.
                            if (medium.DownLoadMediumDataNoThread(_code, _date) == false)
                            {
                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    lvOnlineArticle.ItemsSource = medium.colArticle;
                                }));

                                this.Dispatcher.Invoke(new Action(() =>
                                {
                                    OnlineMediumLogoTextBlock.Text = medium.strMediumName;
                                }));

                                // A non-empty logo path shows the logo image and hides the name
                                // text. An empty path does the reverse, so exactly one of the two
                                // is visible.
                                if (medium.strOnlineMediumLogoPath != "")
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        OnlineMediumLogoImage.Source = ImageTools.BitmapImageFromUri(new Uri(medium.strOnlineMediumLogoPath));
                                    }));

                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        OnlineMediumLogoImage.Visibility = Visibility.Visible;
                                    }));

                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        OnlineMediumLogoTextBlock.Visibility = Visibility.Collapsed;
                                    }));
                                }
                                else
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        OnlineMediumLogoTextBlock.Visibility = Visibility.Visible;
                                    }));

                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        OnlineMediumLogoImage.Visibility = Visibility.Collapsed;
                                    }));
                                }

                                // Outcome 0 sends the completion handler into its fallback branch,
                                // which also records this code as the current online code.
                                nResult = 0;
                                return;
                            }
                        }

                        // Reached for a reused medium or a successful download. From here on, the
                        // completion handler and OnlineMediumRefresh read this medium.
                        CurOnlineMedium = medium;

                        // Each control update is a separate Invoke, and each blocks the worker
                        // until the UI thread has run it. The updates therefore apply in this
                        // order.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lvOnlineArticle.ItemsSource = medium.colArticle;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            OnlineMediumLogoTextBlock.Text = medium.strMediumName;
                        }));

                        // Same logo-or-name choice as in the failure branch, here read through
                        // CurOnlineMedium.
                        if (CurOnlineMedium.strOnlineMediumLogoPath != "")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurOnlineMedium.strOnlineMediumLogoPath));
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Visibility = Visibility.Visible;
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoTextBlock.Visibility = Visibility.Collapsed;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoTextBlock.Visibility = Visibility.Visible;
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Visibility = Visibility.Collapsed;
                            }));
                        }
                    }
                    catch (System.Exception e)
                    {
                        Trace.WriteLine(e.Message);

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());

                        // An exception leaves CurOnlineCode and the media labels unchanged,
                        // because only outcome 0 rewrites them below.
                        nResult = -1;
                        return;
                    }

                    nResult = 1;
                    return;
                };
                // Runs on the UI thread after DoWork returns and clears the busy overlay for every
                // outcome.
                bw.RunWorkerCompleted += (o, ea) =>
                {
                    busyMainLayerWait.IsBusy = false;

                    // For 0 and -1 the paper date panel gets back the visibility recorded at the
                    // start, and the side panel falls back to the medium list.
                    if (nResult == 0 || nResult == -1)
                    {
                        // 지면보기의 경우 다른 배너 표시 처리
                        // 이전 기사목록으로 Open
                        if (bDateVisible == true)
                        {
                            gridPaperViewDateSet.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            gridPaperViewDateSet.Visibility = Visibility.Collapsed;
                        }

                        // Rows are matched by Name. MediumTreeRow takes all remaining height and
                        // ArticleTreeRow shrinks to 0 pixels, so only the medium tree shows. Other
                        // rows are left as they are.
                        foreach (System.Windows.Controls.RowDefinition rowDef in PaperViewSetPanel.RowDefinitions)
                        {
                            if (rowDef.Name == "MediumTreeRow")
                            {
                                rowDef.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                            }
                            else if (rowDef.Name == "ArticleTreeRow")
                            {
                                rowDef.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                            }
                        }

                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Collapsed;

                        // Clearing CurrentViewPage leaves no paper page selected while the online
                        // view is showing.
                        CurrentViewPage = null;

                        // Only outcome 0 records this code as the current online code and updates
                        // the media button and combo. After -1 the previous selection stays.
                        if (nResult == 0)
                        {
                            try
                            {
                                CurPaperCode = "";
                                CurOnlineCode = _code;
                                CurAirNewsCode = "";
                                // GetOnlineMediaNameByCode supplies the name here, while the
                                // success branch reads dicOnlineCodeMediaName directly.
                                btnSetMedia.Content = mediaData.GetOnlineMediaNameByCode(_code);

                                // The combo's handler is detached while its text is set, so
                                // showing the name does not run
                                // cbMenuBarOnlineMedia_SelectedIndexChanged and start another
                                // load.
                                cbMenuBarOnlineMedia.SelectedIndexChanged -= cbMenuBarOnlineMedia_SelectedIndexChanged;
                                cbMenuBarOnlineMedia.Text = mediaData.GetOnlineMediaNameByCode(_code);
                                cbMenuBarOnlineMedia.SelectedIndexChanged += cbMenuBarOnlineMedia_SelectedIndexChanged;
                            }
                            catch (System.Exception e)
                            {
                                Trace.WriteLine(e.Message);

                                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());
                            }
                        }
                    }
                    else if (nResult == 1)
                    {
                        // 온라인 보기 - 메뉴 변경
                        OpenScrapMasterMode(ViewMode.PaperViewMode, false);

                        // 왼쪽 화면 미디어 선택
                        try
                        {
                            // The scrap master menu is switched to paper view mode above. The
                            // dictionary indexer throws KeyNotFoundException for an unknown code.
                            // The catch then skips the remaining lines, so the combo keeps its
                            // text and the count stays at 0.
                            CurPaperCode = "";
                            CurOnlineCode = _code;
                            CurAirNewsCode = "";
                            btnSetMedia.Content = mediaData.dicOnlineCodeMediaName[_code];

                            cbMenuBarOnlineMedia.SelectedIndexChanged -= cbMenuBarOnlineMedia_SelectedIndexChanged;
                            cbMenuBarOnlineMedia.Text = mediaData.dicOnlineCodeMediaName[_code];
                            cbMenuBarOnlineMedia.SelectedIndexChanged += cbMenuBarOnlineMedia_SelectedIndexChanged;

                            // The count comes from CurOnlineMedium, which is non-null on this path
                            // because DoWork set it before reporting 1.
                            tbOnlineArticleListCount.Text = CurOnlineMedium.colArticle.Count.ToString();
                        }
                        catch (System.Exception e)
                        {
                            Trace.WriteLine(e.Message);
                        }

                        // 온라인보기 - 제어판 보이기 처리 
                        foreach (System.Windows.Controls.RowDefinition rowDef in PaperViewSetPanel.RowDefinitions)
                        {
                            if (rowDef.Name == "MediumTreeRow")
                            {
                                rowDef.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                            }
                            else if (rowDef.Name == "ArticleTreeRow")
                            {
                                rowDef.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                            }
                        }

                        // Unlike the failure branch, success always hides the date panel, whatever
                        // its earlier state.
                        gridPaperViewDateSet.Visibility = Visibility.Collapsed; 
                        gridPaperViewMediumList.Visibility = Visibility.Visible;
                        gridPageViewArticleList.Visibility = Visibility.Collapsed;

                        // The three panels are laid out now so their new sizes are in place before
                        // the message box below.
                        gridPaperViewDateSet.UpdateLayout();
                        gridPaperViewMediumList.UpdateLayout();
                        gridPageViewArticleList.UpdateLayout();

                        // A medium with no articles for the date gets a notice instead of an empty
                        // list.
                        if (CurOnlineMedium.colArticle.Count == 0)
                        {
                            CustomMessageBox.Show(
                               "해당 날짜에 발행된 기사가 없습니다.",
                               Default.MESSAGEBOX_HEADER,
                               MessageBoxButton.OK,
                               true
                            );
                        }
                    }
                    return;
                };

                // The overlay stays up until the completion handler lowers it.
                busyMainLayerWait.IsBusy = true;
                bw.RunWorkerAsync();
            }
            catch (System.Exception e)
            {
                // Only setup errors reach this catch. Worker exceptions are logged inside DoWork.
                Trace.WriteLine(e.Message);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());
            }
        }

        /// <summary>
        /// Downloads the current online medium again and replaces the list with the new data. If
        /// the new download fails, the existing CurOnlineMedium and its list are kept.
        /// </summary>
        private void OnlineMediumRefresh()
        {
            // 미디어 기사 목록 캡쳐 시작
            // 기사를 새로 갱신

            if (CurOnlineMedium == null)
            {
                return;
            }

            // The date is rebuilt from the medium's publication date, for example 2024-03-05
            // becomes "20240305". The code is copied into a local before the worker starts, so
            // later changes to CurOnlineCode do not affect this fetch.
            string code = CurOnlineCode;
            string date = CurOnlineMedium.dttmPubDate.ToString("yyyyMMdd");

            int nResult = 0;
            // 0: 다운로드 시도 전 오류, -1: 에러 처리, 1: 정상처리 => 스레드 결과 메시지 출력 방식

            try
            {
                // 다운로드 과정 중지
                StopAllMediumDownloadThread();

                // Other medium downloads are stopped before this worker starts.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += (o, ea) =>
                {
                    try
                    {
                        // 온라인 기사 검색
                        OnlineMedium medium = new OnlineMedium(this);
                        // A new medium is always created here, skipping the reuse lookup in
                        // OpenOnline, so the data is fetched fresh.
                        medium.si = si;

                        // If the fetch reports failure, CurOnlineMedium is not touched, so the
                        // list keeps showing the data it had.
                        if (medium.DownLoadMediumDataNoThread(code, date) == false)
                        {
                            nResult = 0;
                            return;
                        }

                        // 현재 기사를 새로 검색한 기사로 대체 (네트워크 오류시 처리를 위함)
                        CurOnlineMedium = null;
                        // The property is set to null first and then to the new medium, so
                        // PropertyChanged is raised twice.
                        CurOnlineMedium = medium;

                        // The list is rebound to the new medium's collection, followed by its name
                        // and logo, each through its own blocking Invoke.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            lvOnlineArticle.ItemsSource = CurOnlineMedium.colArticle;
                        }));

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            OnlineMediumLogoTextBlock.Text = CurOnlineMedium.strMediumName;
                        }));

                        // Same rule as in OpenOnline: the logo image when a path exists, otherwise
                        // the name text.
                        if (CurOnlineMedium.strOnlineMediumLogoPath != "")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Source = ImageTools.BitmapImageFromUri(new Uri(CurOnlineMedium.strOnlineMediumLogoPath));
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Visibility = Visibility.Visible;
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoTextBlock.Visibility = Visibility.Collapsed;
                            }));
                        }
                        else
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoTextBlock.Visibility = Visibility.Visible;
                            }));

                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                OnlineMediumLogoImage.Visibility = Visibility.Collapsed;
                            }));
                        }


                    }
                    catch (System.Exception e)
                    {
                        Trace.WriteLine(e.Message);

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());

                        // -1 makes the completion handler stay silent. The error is only in the
                        // trace and the log.
                        nResult = -1;
                        return;
                    }

                    nResult = 1;
                    return;
                };
                bw.RunWorkerCompleted += (o, ea) =>
                {
                    // Outcomes 0 and -1 only lower the overlay, with no message to the user.
                    busyMainLayerWait.IsBusy = false;

                    if (nResult == 0 || nResult == -1)
                    {

                    }
                    else if (nResult == 1)
                    {
                        // The filter is cleared with its TextChanged handler attached. Unlike
                        // OpenOnline, tbOnlineArticleListFilter_TextChanged therefore runs over
                        // the refreshed list when a filter was set.
                        tbOnlineArticleListFilter.Text = "";
                        CustomMessageBox.Show(
                           "해당 매체의 기사목록이 갱신되었습니다.",
                           Default.MESSAGEBOX_HEADER,
                           MessageBoxButton.OK,
                           true
                        );
                    }

                    return;
                };

                // The overlay is lowered only in the completion handler.
                busyMainLayerWait.IsBusy = true;
                bw.RunWorkerAsync();
            }
            catch (System.Exception e)
            {
                // Catches setup errors only. Worker exceptions are logged inside DoWork.
                Trace.WriteLine(e.Message);

                Log4NetUtil.LogMessageToFile(LogLevel.Error, e.Message + " (Error Code : 0x" + e.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.TargetSite?.ToString());
            }
        }
        #endregion ========== 온라인 관련 ==========

    }
    #endregion ========== Main Window ========== 
}
