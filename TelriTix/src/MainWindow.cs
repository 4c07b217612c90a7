using System;

namespace TelriTix {
    /// <summary>
    ///  MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        int nTempStartupMode = 0;
        IntPtr handle;
        /// <summary>
        /// Win32 clipboard-viewer notification (0x308). A window in the clipboard viewer chain
        /// receives it whenever the clipboard contents change.
        /// </summary>
        const int WM_DRAWCLIPBOARD = 0x308;
        /// <summary>
        /// Win32 WM_LBUTTONUP, 0x202 in hex, sent when the left mouse button is released.
        /// </summary>
        const int WM_LBUTTONUP = 514;
        /// <summary>
        /// Private message number in the WM_USER range: 1092 is 0x400 (1024) + 68. It is public so
        /// other classes can post it to this window's handle to retry a PDF load that failed.
        /// </summary>
        public const int WM_USER_PDF_RETRY = 1092;        //정상적으로 불러오지 못했을 때 다시 불러오는 인터페이스
        /// <summary>
        /// 1093 is 0x400 + 69, one past WM_USER_PDF_RETRY, so the two retry messages stay distinct.
        /// Keep both values unique among the window's private messages.
        /// </summary>
        public const int WM_USER_PDF_RETRY_SAVE = 1093;   // PDF를 저장한 시점에 로딩하면 실패하는 문제를 예외처리
        /// <summary>
        /// Tracks the PDF's current state; read it under pdfLock when another thread may be
        /// touching the PDF.
        /// </summary>
        public CurrentPDFState pdfState;  //PDF State 확인
        /// <summary>
        /// Shared monitor object for PDF access. Any code that touches the PDF from another thread
        /// must lock this same instance, or the lock gives no exclusion.
        /// </summary>
        public object pdfLock = new object();   //다른 곳에서 PDF 접근 확인
        /// <summary>
        /// Worker thread that fills the search results; null when no search thread has been
        /// started.
        /// </summary>
        public System.Threading.Thread threadSearchResult = null;
        /// <summary>
        /// Defaults to 100.
        /// </summary>
        public int nLimit = 100;

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        public int nAllSelectMedia = 1;
        /// <summary>
        /// Selected media codes for newspaper search, kept separately from the online and broadcast
        /// selections below.
        /// </summary>
        public string strSelectedSearchMediaCodes;
        public string strSelectedOnlineSearchMediaCodes;
        public string strSelectedAirNewsSearchMediaCodes;
        public bool bPaperMediaSearchDisable;
        public bool bOnlineMediaSearchDisable;
        public bool bAirNewsMediaSearchDisable;

        /// <summary>
        /// Flag for a combo box value change in progress, so handlers can tell a change made in
        /// code from one made by the user.
        /// </summary>
        public bool bComboValChange;

        /// <summary>
        /// Remembered width of the newspaper view side panel, so the panel can be restored after it
        /// is folded.
        /// </summary>
        public System.Windows.GridLength glPaperViewPanelWidth;

        public LoginWindow loginDialog = null;  // 로그인 다이얼로그
        /// <summary>
        /// Created at construction so these info objects are never null, even before login fills
        /// them in.
        /// </summary>
        public ServerInfo si = new ServerInfo();          // 서버정보
        public UserInfo ui = new UserInfo();             // 사용자정보

        public LocalInfo li = new LocalInfo();                // 로컬정보
        public PremiumUserInfo pi = new PremiumUserInfo(); // Premium 사용자정보
        public ExLogoInfo exlogoinfo = new ExLogoInfo();        // 각 인기기사,외국기관 로고 생성을 위한 baseuri정보

        /// <summary>
        /// Created at construction so settings can be read before they are loaded; the defaults
        /// apply until then.
        /// </summary>
        public SettingData setting = new SettingData();   // 환경설정

        public Topic top = new Topic();

        // 기사보기 그리드 정보
        public ArticleViewGrid articleViewGrid;
        public Mail mailData;  // 안내메일 보내기

        private ViewMode _nMode;


        /// <summary>
        /// 기사보기 모드
        /// </summary>
        public enum ViewMode {
            /// <summary>
            /// 기사 여러개
            /// </summary>
            Multiple,
            /// <summary>
            /// 단일 기사
            /// </summary>
            Single,
            // 화면 모드 (nMode, OpenScrapMasterMode); 신문보기는 네 이름으로도 불린다
            PaperViewMode,
            HomeMode = PaperViewMode,
            MainMode = PaperViewMode,
            NewspaperMode = PaperViewMode,
            NewspaperView = PaperViewMode,
            SearchMode,
            ScrapEditMode,
            PressReleaseMode,
            AssementMode,
            PremiumMode,
            AIAnalysisMode
        };

        /// <summary>
        /// False until the assessment web view has been set up once; later visits can then skip the
        /// setup.
        /// </summary>
        public bool bAssessmentWebViewInit;
        /// <summary>
        /// Raw XML text received from the server, kept as strings so it can be parsed again later.
        /// </summary>
        public string strLoginXMLData;
        public string strServicePaperXMLData;
        public string strPaperXMLData;
        public string strBlockPaperXMLData;

        public string strAssessmentURL;
        public string strStatisticsURL;
        public string strAssessmentSearchURL;
        public string strAssessmenSet1tURL;
        public string strAssessmenPreviewURL;
        public string strAssessmenEmailURL;
        public string strAssessmenSocialURL;

        public string strNewPremiumURL;
        public string strDNAiURL;
        public bool AllSelectButtonPushed;
        public TempBoxMode tempBoxMode;

        /// <summary>
        /// Default cut mode is CustomCut.myway until the user picks another mode.
        /// </summary>
        private CustomCut _nCustomCut = CustomCut.myway;
        private int _nPageSharpen = 0;
        public bool MakeScrapArticleImageProcessing = false;

        /// <summary>
        /// 원문보기 페이지 편집 뷰 모드 (전체, 확대, 좌우, 상하)
        /// </summary>
        public int ScrapPageEditViewMode = 0;
        /// <summary>
        /// Maps an int key to a zoom ratio for the scrap edit view. SortedDictionary keeps the keys
        /// in ascending order, so stepping through them zooms in steps.
        /// </summary>
        public System.Collections.Generic.SortedDictionary<int, double> colDoubleScrapEditViewRatio;
        /// <summary>
        /// Adjustments applied when deriving a ratio key from the view's width (40) and height
        /// (60). Changing them shifts which entry of colDoubleScrapEditViewRatio the fit-to-width
        /// and fit-to-height modes pick.
        /// </summary>
        public int nWidthAdjust_colDoubleScrapEditViewRatioKey = 40;
        public int nHeightAdjust_colDoubleScrapEditViewRatioKey = 60;
        /// <summary>
        /// 0.0 means no ratio has been computed yet.
        /// </summary>
        private double _ScrapEditViewRatio = 0.0;

        private double _ThumbnailViewRatio = 0.0;

        /// <summary>
        /// Paired with PaperGridRefreshTimer below, which is created elsewhere; null until then.
        /// </summary>
        private bool _PaperGridRefreshTimerEnable = false;
        private System.Windows.Threading.DispatcherTimer PaperGridRefreshTimer;
        private string _strScrapEditViewRatio;
        public SelectionAdorner CutFennevelArticleAdorner = null;

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        private int _nCutFennevelArticleMode = 0;
        /// <summary>
        /// Current Shift and Ctrl key state, kept as fields because mouse handlers need the
        /// modifier state while the keys are held.
        /// </summary>
        private bool _bKeyDownShift = false;
        private bool _bKeyDownCtrl = false;

        private Media mediaData; // 현재 신문보기에서 선택중인 신문

        // ///////////////////////////////////////////////////////////////
        //
        //  신문보기용 전역변수
        //
        // ///////////////////////////////////////////////////////////////
        private Page _CurrentViewPage;       // 현재 신문보기에서 선택중인 페이지

        /// <summary>
        /// Count of media in the search list, stored as display text.
        /// </summary>
        private string _strSearchedMediaCount;//search medialist count

        /// <summary>
        /// 스크랩 에디트 상단에 보여지는 스크랩한 기사 리스트 (페이지 번호, 유형, 기사 제목, 언론사 등등) 
        /// </summary>
        public System.ComponentModel.ICollectionView _GroupedScrapArticles;

        /// <summary>
        /// 신문보기에서 보는 형태의 모드 (전체, 확대, 좌우, 상하)
        /// </summary>
        private int nPaperViewMode = 2; // 첫 지면은 지면기준(세로 맞춤)으로 연다: 비율 0으로는 확대/축소와 기사 메뉴 위치가 맞지 않는다
        /// <summary>
        /// 신문보기에서 보는 형태의 비율에 대한 배율을 조정해 주는 변수
        /// double Ratio 
        /// </summary>
        private double _dPaperViewRatio = 0.0;
        /// <summary>
        /// 현재 선택된 기사보기 기사의 크기를 에디터창 크기에 맞게 변경해 주는 변수
        /// double
        /// </summary>
        private double _dTempBoxItemSize = 0.0;
        /// <summary>
        /// Starts Hidden, so the grid is not shown until code sets it.
        /// </summary>
        private System.Windows.Visibility _gridVisibility = System.Windows.Visibility.Hidden;
        /// <summary>
        /// Zoom ratio table for the newspaper view, keyed like colDoubleScrapEditViewRatio but with
        /// its own adjustments (50 and 85).
        /// </summary>
        private System.Collections.Generic.SortedDictionary<int, double> colDoublePaperViewRatio = new System.Collections.Generic.SortedDictionary<int, double>();
        private int nWidthAdjust_colDoublePaperViewRatioKey = 50;
        private int nHeightAdjust_colDoublePaperViewRatioKey = 85;
        /// <summary>
        /// Handles dragging and drag-selection of FennevelArticle items in lvOnPageArticleListView.
        /// </summary>
        private DragDropAndDragSelectionManager_Codex<FennevelArticle> dragMgr_lvOnPageArticleListView;
        public bool TabSelectionMode;

        /// <summary>
        /// The pages selected in the single editor; empty means the open tab.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ScrapPage> colSelectedPages = new System.Collections.ObjectModel.ObservableCollection<ScrapPage>();

        private bool bReadyDrag_TopMainGrid;

        //신문보기 Legacy or 신규Color UI 선택을 위한 boolean 변수
        public bool bPaperCenterView = false;

        /// <summary>
        /// Empty until the version is known; shown in the status bar text.
        /// </summary>
        public string ApplicationVersionInfo = "";
        /// <summary>
        /// Command-line parameters; null when none were passed.
        /// </summary>
        public System.Collections.Generic.List<string> listCmdParams = null;
        /// <summary>
        /// The WebView2 controls are created in code rather than declared with the other controls.
        /// They stay null until created, so check for null before use.
        /// </summary>
        private Microsoft.Web.WebView2.Wpf.WebView2 DNAiWB;
        private Microsoft.Web.WebView2.Wpf.WebView2 premiumWB;
        
        public string str5mzParam = "";

        /// <summary>
        /// Records whether the WebView2 runtime check has passed.
        /// </summary>
        public bool CheckWebView = false;

        private bool bOpeningPassedFile;

        /// <summary>
        /// When true, the search uses the time-of-day range below as well as the dates.
        /// </summary>
        private bool isTimeSearch = false;

        /// <summary>
        /// The default time range is 00:00 to 23:59, covering the whole day. The values are kept as
        /// two-digit strings to match the hour and minute combo box items.
        /// </summary>
        public string beginHourStr = "00";

        public string beginMinStr = "00";

        public string endHourStr = "23";

        public string endMinStr = "59";

        public AutoSearchGroup ASGroup = new AutoSearchGroup();

        public AutoSearchGroup ASGroup_Reporter = new AutoSearchGroup();

        /// <summary>
        /// Long-running work is done on this worker. Set _backgroundWorker_kill to ask the loop to
        /// stop; the flag is only a request, and the worker must check it.
        /// </summary>
        public System.ComponentModel.BackgroundWorker _backgroundWorker;
        public bool _backgroundWorker_kill = false;

        /// <summary>
        /// Set when the close button starts the close, so closing code can tell a button close from
        /// other closes.
        /// </summary>
        private bool bCloseButtonClicked = false;

        /// <summary>
        /// WindowState is not used for maximize here: _restoreLocation keeps the bounds to return
        /// to when the window is restored.
        /// </summary>
        private bool IsMaximized = false;

        private System.Windows.Rect _restoreLocation;

        private string _bindingTitle = "";

        /// <summary>
        /// Last published date and media seen. The refresh timer compares against them and
        /// refreshes only on a change. Both are empty until the first check.
        /// </summary>
        private string LastPublishedDate = "";
        private string LastPublishedMedia = "";
        private System.Windows.Threading.DispatcherTimer PublishedDateRefreshTimer;
        private System.DateTime CurDate;
        /// <summary>
        /// Filter timers delay filtering until typing pauses, instead of filtering on every key
        /// press.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer MediaListFilterTimer;
        private System.Windows.Threading.DispatcherTimer AirNewsArticleListFilterTimer;
        private System.Windows.Threading.DispatcherTimer OnlineArticleListFilterTimer;

        /// <summary>
        /// Current codes for paper, broadcast and online media. They are kept separately so
        /// switching between views does not lose the other views' selection.
        /// </summary>
        private string CurPaperCode = "";
        private string CurAirNewsCode = "";
        private string CurOnlineCode = "";

        private bool bUp;
        private bool bDown;

        public System.Collections.Generic.List<Marker> listPaperViewMarker = new System.Collections.Generic.List<Marker>();

        // ///////////////////////////////////////////////////////////////
        //
        //  방송뉴스 보기 전용 전역 변수
        //
        // ///////////////////////////////////////////////////////////////
        private AirNewsMedium _CurAirNewsMedium = null;
        /// <summary>
        /// View mode of the broadcast news panel.
        /// </summary>
        private int CurAirNewsViewMode;
        /// <summary>
        /// Year and month of the broadcast download data being shown.
        /// </summary>
        private string CurAirNewsArticleDownloadYearMonth;
        public AirNewsMonthlyDown CurAirNewsDownData = null;

        // ///////////////////////////////////////////////////////////////

        // ///////////////////////////////////////////////////////////////
        //
        //  온라인 뉴스 보기 전용 전역 변수
        //
        // ///////////////////////////////////////////////////////////////
        private OnlineMedium _CurOnlineMedium = null;
        // ///////////////////////////////////////////////////////////////
        private bool bRefreshPage;
        //신문사 호별 스크랩 기능
        private System.ComponentModel.BackgroundWorker allPageSaveWorker;
        private string AllPageSavePath;
        private string AllPageSaveExt;
        private int AllPageCount;
        private System.Windows.Threading.DispatcherTimer AllSelectPolyFillRefreshTimer;

        /// <summary>
        /// When true the page uses the default gamma; the two timers below apply a gamma change
        /// after the slider settles.
        /// </summary>
        private bool IsDefaultGamma;

        private System.Windows.Threading.DispatcherTimer PageGammaRefreshTimer;
        private System.Windows.Threading.DispatcherTimer PageDefaultGammaRefreshTimer;

        private Article CurAirNewsArticle;
        private Article CurOnlineArticle;

        // 기사추가중인지 체크
        private bool _AddArticleToPageProcessing = false;

        private bool bInitScrapPageEditTab = false;
        /// <summary>
        /// -1 means no edit mode and no left tab has been chosen yet, so the first real choice
        /// always counts as a change.
        /// </summary>
        private int nCurScrapPageEditMode = -1;
        private int lastScrapEditLeftBarTabSelected = -1;    // 스크랩 원문보기 좌측 선택 탭

        /// <summary>
        /// Tab widths are measured once and cached; IsInitWidth records whether that has happened.
        /// </summary>
        private double Tab1Width = 0.0;    // 탭 width를 미리 정의해둠
        private double Tab2Width = 0.0;    // 탭 width를 미리 정의해둠
        private bool IsInitWidth = false;

        //시작모드 정의 0으로는 계속해서 새로운 스크랩 편집기 열지 못하는 이슈 대응
        private int ScrapEditLeftBarTabMode = 5; // 스크랩편집기쪽 좌측탭 모드 (link mode: 0 / edit mode: 1 / new mode: 2 / ocr udpate mode: 3)

        /// <summary>
        /// 복사된 다수의 다하미기사 담은 컬렉션
        /// </summary>
        private System.Collections.Generic.List<FennevelArticle> listCopiedFennevelArticle = new System.Collections.Generic.List<FennevelArticle>();
        /// <summary>
        /// 잘라낸 다수의 다하미기사 담은 컬렉션
        /// </summary>
        private System.Collections.Generic.List<FennevelArticle> listCroppedFennevelArticle = new System.Collections.Generic.List<FennevelArticle>();

        //서버통신 단계 구분
        public bool NewScrapProcessing = false;

        private bool IsLoading3mf;
        /// <summary>
        /// Print preview page count; starts at 1.
        /// </summary>
        public int nPreviewPageCnt = 1;

        /// <summary>
        /// Print layout state: current page index, cover and table-of-contents page counts, and the
        /// range of table pages to print. The *_temp fields below keep copies so a preview can be
        /// cancelled without losing these values.
        /// </summary>
        private int nPageIndexToPrint;
        private int nCoverPageCountToPrint;
        private int nTablePageCountToPrint;
        private int nTablePagePrintFrom;
        private int nTablePagePrintTo;

        public System.Windows.Size szPntbleArea;
        /// <summary>
        /// Extra margin for the printable area; zero by default.
        /// </summary>
        public System.Windows.Size szPntbleAreaMargin = new System.Windows.Size(0, 0);

        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;

        /// <summary>
        /// Set when the printed page is rotated.
        /// </summary>
        private bool bPrintRotate = false;

        // 프리미엄 연동작업을 위한 Current Clipping Date값
        private System.DateTime dtCurPremiumDate;
        // Premium보기 Default 스크랩북
        private string strCurPremiumScrapBook;           //프리미엄 연동 스크랩북 이름
        private System.Collections.Generic.Dictionary<string, string> dicPremiumData;

        private string strPremiumDownloadDate;//premium download 폴더
        private int nCoverPageCountToPrint_temp;
        private int nTablePageCountToPrint_temp;
        private int nTablePagePrintFrom_temp;
        private int nTablePagePrintTo_temp;
        private int nPreviewPageCnt_temp;
        public System.Windows.Shapes.Rectangle offsetRect = null;
        /// <summary>
        /// True when printing on the back of used paper.
        /// </summary>
        private bool IsBackPage;                       //이면지 여부
        /// <summary>
        /// 스크랩 편집기에서 각종 로딩작업 처리중일 때 true
        /// </summary>
        public bool LoadingProcessing = false;
        /// <summary>
        /// Unmanaged pointers passed with window messages. They start as IntPtr.Zero; code that
        /// allocates them must free them and reset them to Zero.
        /// </summary>
        public System.IntPtr send_param = System.IntPtr.Zero;
        public System.IntPtr send_param_pdf = System.IntPtr.Zero;

        /// <summary>
        /// 스크랩 요청했던 기사를 여부를 체크하기 위해 기사의 고유값을 담는 컬렉션
        /// </summary>
        private System.Collections.Generic.List<string> listScrapedArticle = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Paper page keys already viewed.
        /// </summary>
        private System.Collections.Generic.List<string> listViewedPaperPage = new System.Collections.Generic.List<string>();

        //스크랩그룹 리스트의 항목 글씨 줄 바뀜 USE,F
        public bool IsScrapGruopListExpandMode = false;
        public double ScrapGroupColumnMinWidth = 0.0;
        private bool IsScrapGroupListInit = false;
        /// <summary>
        /// Mouse-down point, used to check whether the pointer has moved far enough to start a
        /// drag.
        /// </summary>
        private System.Windows.Point _dragStartPoint;
        //드래그로 선택이 어떤 스크랩그룹 이름 값이 선택되었는지 String으로 전역변수 선언
        public string strSelectedScrapGroup = "";
        //Apply된 기사 조건을 전역변수로 선언한다.    // 선언 이유 : 검색기사 스크랩북 누를 때 단어 안붙도록 한다.
        private int nSearchPeriodMode;
        /// <summary>
        /// -1 means no previous selection.
        /// </summary>
        private int preSelectedIndex = -1;

        private bool IsInitSmartsearchImagePosition = false;
        /// <summary>
        /// Starts Collapsed so help is hidden until search is enabled.
        /// </summary>
        private System.Windows.Visibility _helpVisibility = System.Windows.Visibility.Collapsed;       //검색 기능 활성화 전 비활성화 상태로 보여지도록 추가

        /// <summary>
        /// Each web page view loads once. These flags record which views have been loaded so later
        /// tab switches do not reload them.
        /// </summary>
        private bool assessmentWebBrowserInit = false;
        private bool statisticsWebBrowserInit = false;
        private bool assessmentSearchWebBrowserInit = false;
        private bool assessmentSet1WebBrowserInit = false;
        private bool assessmentPreviewWebBrowserInit = false;
        private bool assessmentEmailWebBrowserInit = false;
        private bool isDNAiWBInit = false;


        /// <summary>
        /// Timers to reload and to search the DNAi view. The search terms below are stored in
        /// fields until the search timer fires.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timerDNAiWBReload;

        private System.Windows.Threading.DispatcherTimer timerDNAiWBSearch;
        private string DNAiSearchKeywords;
        private string DNAiSearchOnlineMedias;
        private bool DNAiSearchOnlyHead;
        /// <summary>
        /// Time the DNAi page last finished loading.
        /// </summary>
        private System.DateTime dtLastDNAiPageLoaded;

        /// <summary>
        /// -1 means no search result tab has been recorded.
        /// </summary>
        private int LastSearchResultTabIndex = -1;
        /// <summary>
        /// The column header currently used for sorting.
        /// </summary>
        private System.Windows.Controls.GridViewColumnHeader sort_column;

        /// <summary>
        /// Set when the scrap star button was clicked, so the list's selection handler can tell
        /// that click from a plain row click.
        /// </summary>
        private bool ScrapStarButtonClicked = false;
        private Article LastSearchListArticle = null;
        /// <summary>
        /// True while a dialog is open, to block actions that must not overlap it.
        /// </summary>
        public bool bIsDialogOpened = false;
        private bool isUpDown;

        //진단 전송 데이터
        public bool AutoSendInspectionDataEnable = false;
        /// <summary>
        /// When inspection mode is on, the serials of inspected pages are collected in the list
        /// below.
        /// </summary>
        private bool IsInspectionModeOn = false;
        private System.Collections.Generic.List<string> listInspectionPageSerials = new System.Collections.Generic.List<string>();
        private System.Windows.Threading.DispatcherTimer GuideMenuCloseTimer;
        private System.Windows.Threading.DispatcherTimer RepeatSearchCloseTimer;
        //사내 NAS(공유폴더) 접근시 네트워크 연결
        public bool SharedNetworkFolderConnection = false;
        public string SharedNetworkFolderPath = "";

        private bool selectallButton_checked;
        //New SearchResult 탭 구조
        private int _treeSearchResultGroups_Index;
        public System.Collections.Generic.List<PressReleaseCategory> ListPressReleaseCategory = null;
        public PressReleaseSearch SearchPressRelease = null;
        private System.Windows.Threading.DispatcherTimer RepeatPressReleaseSearchCloseTimer;
        public PressReleaseViewGrid PressReleaseViewGrid = null;
        public PressRelease CurPressRelease;
        public ArticleViewGrid PressReleaseSearchArticleViewGrid = null;

        /// <summary>
        /// Timer that checks regularly whether the same login is active elsewhere.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer LoginOverlapCheckTimer;

        /// <summary>
        /// Win32 keybd_event, which creates a key press or release. bVk is the virtual key code,
        /// and dwFlags chooses press or release. A press sent here should be followed by a matching
        /// release, or the key stays down.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="keybd_event")]
        private static extern uint keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
