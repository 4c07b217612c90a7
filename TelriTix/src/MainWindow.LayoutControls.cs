/*
 * Declares the main window's controls as private fields, grouped by view: window frame, newspaper,
 * broadcast news, online news, search, scrap edit, web-based views, press release, scrap list, and
 * status bar. ConnectLayoutEvents then attaches window and control events to handler methods of
 * this partial class. Every field that method touches must already hold a live control when it
 * runs; a null field throws NullReferenceException at its line, and the subscriptions after it are
 * never made. Some handlers are shared, so one method serves the matching splitters, player images
 * or menu items of several views.
 */
using DevExpress.Office.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Ionic.Zip;
using log4net;
using log4net.Appender;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NReco.ImageGenerator;
using Spire.Pdf;
using SwiftCloudAPI;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Printing;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Xceed.Wpf.Toolkit;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using Clipboard = System.Windows.Clipboard;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataFormats = System.Windows.DataFormats;
using DataGrid = System.Windows.Controls.DataGrid;
using DataObject = System.Windows.DataObject;
using Grid = System.Windows.Controls.Grid;
using GridLength = System.Windows.GridLength;
using GridSplitter = System.Windows.Controls.GridSplitter;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using ListView = System.Windows.Controls.ListView;
using MediaElement = System.Windows.Controls.MediaElement;
using MenuItem = System.Windows.Controls.MenuItem;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using RichTextBox = System.Windows.Controls.RichTextBox;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;
using TreeView = System.Windows.Controls.TreeView;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Window = System.Windows.Window;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        // Main window frame
        private BusyIndicator busyMainWindow;
        private Grid LayoutRoot;
        private Grid gridSearchAdvanceGuide;
        private System.Windows.Controls.Image im_advance;
        private Button btnSearchAdvanceGuideNerver;
        private System.Windows.Controls.Image im_smartsearch;
        private Grid TitleBarGrid;
        private System.Windows.Controls.Image SyvazoOnLogo;
        private ImageButton MinimizeButton;
        private ImageButton MaximizeButton;
        private ImageButton RestoreButton;
        private ImageButton CloseButton;
        private Grid TopMenuBarGrid;
        private ImageButton newspaperButton;
        private ImageButton newssearchButton;
        private ImageButton newseditButton;
        private ImageButton assessmentButton;
        private ImageButton premiumButton;
        private ImageButton dnaiviewButton;
        private ImageButton pressreleaseButton;
        private ImageButton btnShowGuideMenu;
        private ImageButton linkChopanButton;
        private ImageButton btnHelpMail;
        private ImageButton configButton;
        /// <summary>
        /// The Xceed BusyIndicator shows a wait overlay over its content while IsBusy is true. This
        /// one and busyMainWindow are separate instances, so each can be switched on and off on its
        /// own.
        /// </summary>
        private BusyIndicator busyMainLayerWait;
        private Grid MainLayerGrid;
        /// <summary>
        /// Holding a ColumnDefinition as a field lets code read or assign its Width as a
        /// GridLength. For example, new GridLength(0) gives the column no space, and new
        /// GridLength(1, GridUnitType.Star) shares the remaining space. The same holds for every
        /// row and column definition field below.
        /// </summary>
        private ColumnDefinition ScrapListGridColumn;

        // Newspaper view
        private Grid LayerPaperView;
        private ColumnDefinition cdPaperLeftPanel;
        private Grid PaperViewSetPanelGrid;
        private Grid PaperViewSetPanel;
        private RowDefinition MediumTreeRow;
        private RowDefinition ArticleTreeRow;
        private Button btnSetDate;
        private Grid gridPaperViewDateSet;
        /// <summary>
        /// The DevExpress DateNavigator is wired to both SelectedDatesChanged and
        /// PreviewMouseLeftButtonUp. A user click on a day can therefore raise both, while a
        /// selection set from code raises only the selection event.
        /// </summary>
        private DevExpress.Xpf.Editors.DateNavigator.DateNavigator dnPaperViewDate;
        private Button btnSetMedia;
        private Grid gridPaperViewMediumList;
        /// <summary>
        /// TextChanged runs once per edit, so typing "abc" runs the filter handler three times. It
        /// also runs when code assigns Text. tbMediaListFilterCount beside it is a display-only
        /// TextBlock.
        /// </summary>
        private TextBox tbMediaListFilter;
        private TextBlock tbMediaListFilterCount;
        /// <summary>
        /// SelectedItemChanged fires both for clicks and for selection changed from code.
        /// PreviewMouseLeftButtonUp fires only for a real click, including a click on the item that
        /// is already selected, which raises no selection change.
        /// </summary>
        private TreeView treeMediumList;
        private TextBlock tbArticleListTopLabel;
        private Grid gridPageViewArticleList;
        private ImageButton btnPageViewArticleListExpand;
        private ImageButton btnPageViewArticleListCollapse;
        private ImageButton btnPageViewArticleListScrap;
        private TreeView treeArticleList;
        /// <summary>
        /// Both menu items below are attached to the same SaveAllPagesToImageFile handler, while
        /// menuAllPageSave in the page context menu has its own handler.
        /// </summary>
        private MenuItem menuSaveAllPagesToImageFile1;
        private MenuItem menuSaveAllPagesToImageFile2;
        private Grid FirstPaperView;
        private WrapPanel PaperSelectBar;
        private Button btnPaperViewThumbnail;
        private Button btnPaperViewCover;
        private Grid PaperViewThumb;
        private Grid PaperViewCover;
        private Grid PaperViewParentGrid;
        /// <summary>
        /// The Top/RowCenter/Bottom rows and Left/ColumnCenter/Right columns put a centre cell
        /// inside a three-by-three grid. The same pattern recurs for the broadcast, online, search
        /// and scrap-edit views, each with its own top, bottom, left and right splitters declared
        /// at the end of its group.
        /// </summary>
        private RowDefinition NewspaperViewTop;
        private RowDefinition NewspaperViewRowCenter;
        private RowDefinition NewspaperViewBottom;
        private ColumnDefinition NewspaperViewLeft;
        private ColumnDefinition NewspaperViewColumnCenter;
        private ColumnDefinition NewspaperViewRight;
        private Grid MediaPaperView;
        private StackPanel PaperViewMenuBarPanel;
        private Button leftPanelFoldButton;
        private Button leftPanelUnfoldButton;
        private StackPanel spPaperMenuBarExtand;
        /// <summary>
        /// The WPF DatePicker is only hooked through CalendarClosed. That event fires whenever the
        /// drop-down calendar closes, even with no date change. A date typed into the text part
        /// without opening the calendar does not raise it.
        /// </summary>
        private System.Windows.Controls.DatePicker dePaperViewDateMenuBar;
        /// <summary>
        /// DevExpress SelectedIndexChanged is raised for changes made from code as well as by the
        /// user. Filling or resetting the medium list in code can therefore run the handler.
        /// </summary>
        private ComboBoxEdit cbMenuBarPaperMedia;
        private TextBox newspaperViewRatio;
        private ImageButton newspaperExpendButton;
        private ImageButton newspaperReduceButton;
        private ComboBox newspaperCategoryComboBox;
        private Rectangle newspaperCategoryComboBoxRect;
        /// <summary>
        /// A WPF SelectionChanged also fires when the items are replaced and the previous selection
        /// drops out. Reloading the page list can therefore reach the handler with no user action.
        /// </summary>
        private ComboBox newspaperPageComboBox;
        private ImageButton newspaperFirstButton;
        private ImageButton newspaperPrevButton;
        private ImageButton newspaperNextButton;
        private ImageButton newspaperEndButton;
        private ImageButton newspaperWidthButton;
        private ImageButton newspaperHeightButton;
        private ImageButton newspaperRefreshButton;
        private ImageButton newspaperScrapButton;
        private ImageButton newspaperLineButton;
        private ImageButton newspaperSideButton;
        private ImageButton newspaperLayerButton;
        private ImageButton newspaperSelectallButton;
        private ImageButton newspaperBrightnessButton;
        private ImageButton newspaperHighlightKeywordSetButton;
        private Button btnTemp;
        private Button btnPaperInspectionModeOn;
        /// <summary>
        /// A separate BusyIndicator for the page area, so the page can show a wait state while the
        /// rest of the window stays usable.
        /// </summary>
        private BusyIndicator busyPaperViewMainGrid;
        private Grid PaperViewMainGrid;
        private ColumnDefinition PaperViewNormalColumn;
        private ColumnDefinition PaperViewInspectionColumn;
        private ImageButton btnPaperViewPreviousPage;
        private ImageButton btnPaperViewNextPage;
        /// <summary>
        /// The wheel is caught on PaperViewMainGrid with PreviewMouseWheel. That tunnelling event
        /// runs before this ScrollViewer's own wheel scrolling, so a handler that sets e.Handled
        /// stops the viewer from scrolling.
        /// </summary>
        private ScrollViewer PaperViewPageScroll;
        private AntiAliasedCanvas PaperViewPageCanvas;
        private StackPanel PaperViewOverMenuPanel;
        private ImageButton btnPaperViewOverMenuScrap;
        private ImageButton btnPaperViewOverMenuArticleView;
        private ImageButton btnPaperViewOverMenuArticlePrint;
        private ImageButton btnPaperViewOverMenuArticleClip;
        private ImageButton btnPaperViewOverMenuArticleImageSave;
        private System.Windows.Controls.Image PaperViewPageImage;
        private Canvas PaperViewHighlightCanvas;
        private Grid PaperViewPagePolygon;
        /// <summary>
        /// The context menu's Opened event fires on every showing. This gives its handler a chance
        /// to adjust RefreshCurPage, RefreshCurPage70PImageFile, separatorAllPageSave and
        /// menuAllPageSave before the user sees them.
        /// </summary>
        private ContextMenu menuPaperViewPageScroll;
        private MenuItem RefreshCurPage;
        private MenuItem RefreshCurPage70PImageFile;
        private Separator separatorAllPageSave;
        private MenuItem menuAllPageSave;
        private Grid PaperViewSharpenEffectGrid;
        private Slider PaperViewSharpenEffectSlider;
        private Grid PaperViewBrightnessGrid;
        /// <summary>
        /// Slider.ValueChanged fires on every step during a drag and also when code assigns Value.
        /// A single drag can therefore run the handler many times. tbPaperGammaValue and
        /// btnPaperGammaSetDefault sit in the same brightness grid group.
        /// </summary>
        private Slider PaperGammaSlider;
        private CustomDoubleTextbox tbPaperGammaValue;
        private Button btnPaperGammaSetDefault;
        private GridSplitter gsInspectMode;
        /// <summary>
        /// Same ScrapTempBoxGrid type as gridScrapTempBox in the scrap edit view, so both views
        /// host their own instance of that control.
        /// </summary>
        private ScrapTempBoxGrid gridPaperArticleInspect;
        private Grid newspaperArticleView;
        private GridSplitter gsPaperViewTop;
        private GridSplitter gsPaperViewBottom;
        private GridSplitter gsPaperViewLeft;
        private GridSplitter gsPaperViewRight;
        /// <summary>
        /// The extra top and left splitters follow the per-view splitter pattern; the same pair
        /// exists for the broadcast, online, search and scrap edit views.
        /// </summary>
        private GridSplitter NewspaperViewTopSplitter;
        private GridSplitter NewspaperViewLeftSplitter;

        // Broadcast news view
        private Grid AirNewsViewParentGrid;
        private RowDefinition AirNewsViewTop;
        private RowDefinition AirNewsViewRowCenter;
        private RowDefinition AirNewsViewBottom;
        private ColumnDefinition AirNewsViewLeft;
        private ColumnDefinition AirNewsViewColumnCenter;
        private ColumnDefinition AirNewsViewRight;
        private Grid MediaAirNewsView;
        private StackPanel AirNewsViewMenuBarPanel;
        private Button leftAirNewsPanelFoldButton;
        private Button leftAirNewsPanelUnfoldButton;
        private StackPanel spAirNewsMenuBarExtand;
        private System.Windows.Controls.DatePicker deAirNewsViewDateMenuBar;
        private ComboBoxEdit cbMenuBarAirNewsMedia;
        /// <summary>
        /// The program combo box uses the WPF SelectionChanged event rather than the DevExpress
        /// SelectedIndexChanged used by the medium combo box next to it.
        /// </summary>
        private ComboBox cbAirNewsProgram;
        private ImageButton AirNewsRefreshButton;
        private ImageButton OpenAirNewsDownloadListViewButton;
        private StackPanel AirNewsArticleViewMenuBarPanel;
        private Button leftAirNewsArticlePanelFoldButton;
        private Button leftAirNewsArticlePanelUnfoldButton;
        private ImageButton AirNewsArticleViewCloseButton;
        private ImageButton AirNewsArticleRefreshButton;
        private ImageButton AirNewsArticleOpenURLButton;
        private StackPanel AirNewsDownloadViewMenuBarPanel;
        private Button leftAirNewsDownloadPanelFoldButton;
        private Button leftAirNewsDownloadPanelUnfoldButton;
        private ImageButton AirNewsDownloadViewCloseButton;
        /// <summary>
        /// DevExpress PopupClosed fires when the year-month popup closes, whether the value was
        /// accepted or the popup was cancelled. Its event arguments report how the popup was
        /// closed.
        /// </summary>
        private DateEdit deAirNewsDownloadYearMonth;
        private BusyIndicator busyAirNewsViewMainGrid;
        private Grid AirNewsViewMainGrid;
        private System.Windows.Controls.Image AirNewsMediumLogoImage;
        private StackPanel AirNewsMediumDownloadStatusPanel;
        private TextBlock tbAirNewsCurYearMonth;
        private TextBlock tbAirNewsCurYearMonthDownCount;
        private TextBlock tbAirNewsCurYearMonthLicenseCount;
        private Grid AirNewsArticleListInfoPanel;
        private TextBlock tbAirNewsArticleListCount;
        private StackPanel AirNewsArticleListFilterCountPanel;
        private TextBlock tbAirNewsArticleListFilterCount;
        /// <summary>
        /// Besides TextChanged, the filter box has a KeyDown handler. A TextBox consumes editing
        /// keys such as Backspace, Delete and arrows itself, so those rarely reach KeyDown. Enter
        /// in a single-line box does reach it.
        /// </summary>
        private TextBox tbAirNewsArticleListFilter;
        private Grid AirNewsArticleListViewGrid;
        private ListView lvAirNewsArticle;
        private StackPanel AirNewsArticleListHoverButtonPanel;
        private ImageButton AirNewsArticleListViewScrollToTopHoverButton;
        private Grid AirNewsArticleViewGrid;
        private TextBlock tbAirNewsArticleTitle;
        private TextBlock tbAirNewsArticlePubDateTime;
        private TextBlock tbAirNewsArticleProgram;
        private TextBlock tbAirNewsArticleReporterName;
        /// <summary>
        /// The fields are spelled AirNew..., while their handlers are
        /// AirNewsArticleScrapButton_Click and AirNewsArticleDownloadButton_Click. Search by
        /// handler name when tracing these buttons.
        /// </summary>
        private Button AirNewArticleScrapButton;
        private Button AirNewArticleDownButton;
        private ScrollViewer svAirNewsArticleContents;
        private Grid AirNewsArticleVideoGrid;
        /// <summary>
        /// The MediaElement raises BufferingStarted and BufferingEnded around network buffering of
        /// streamed media. AirNewsPlayerLoading is declared with the play and pause images that
        /// share one click handler.
        /// </summary>
        private MediaElement meAirNewsPlayer;
        private System.Windows.Controls.Image AirNewsPlayerOnImage;
        private System.Windows.Controls.Image AirNewsPlayerPlayImage;
        private System.Windows.Controls.Image AirNewsPlayerPauseImage;
        private Grid AirNewsPlayerLoading;
        private Grid AirNewsArticleImageGrid;
        private System.Windows.Controls.Image AirNewsArticleImage;
        private TextBlock tbAirNewsArticleContents;
        private StackPanel AirNewsArticleViewHoverButtonPanel;
        private ImageButton AirNewsArticleViewCloseHoverButton;
        private ImageButton AirNewsArticleViewScrollToTopHoverButton;
        private Grid AirNewsArticleDownListViewGrid;
        private ListView lvAirNewsArticleDown;
        private StackPanel AirNewsArticleDownListHoverButtonPanel;
        private ImageButton AirNewsArticleDownListViewCloseHoverButton;
        private ImageButton AirNewsArticleDownListViewScrollToTopHoverButton;
        /// <summary>
        /// The bottom and right splitters here reuse the newspaper view's gsPaperViewBottom and
        /// gsPaperViewRight hover handlers, so those handlers receive splitters from three
        /// different views as sender.
        /// </summary>
        private GridSplitter gsAirNewsViewTop;
        private GridSplitter gsAirNewsViewBottom;
        private GridSplitter gsAirNewsViewLeft;
        private GridSplitter gsAirNewsViewRight;
        private GridSplitter AirNewsViewTopSplitter;
        private GridSplitter AirNewsViewLeftSplitter;

        // Online news view
        private Grid OnlineViewParentGrid;
        private RowDefinition OnlineViewTop;
        private RowDefinition OnlineViewRowCenter;
        private RowDefinition OnlineViewBottom;
        private ColumnDefinition OnlineViewLeft;
        private ColumnDefinition OnlineViewColumnCenter;
        private ColumnDefinition OnlineViewRight;
        private Grid MediaOnlineView;
        private StackPanel OnlineViewMenuBarPanel;
        private Button leftOnlinePanelFoldButton;
        private Button leftOnlinePanelUnfoldButton;
        private StackPanel spOnlineMenuBarExtand;
        private System.Windows.Controls.DatePicker deOnlineViewDateMenuBar;
        private ComboBoxEdit cbMenuBarOnlineMedia;
        private ImageButton OnlineRefreshButton;
        private StackPanel OnlineArticleViewMenuBarPanel;
        private Button leftOnlineArticlePanelFoldButton;
        private Button leftOnlineArticlePanelUnfoldButton;
        private ImageButton OnlineArticleViewCloseButton;
        private ImageButton OnlineArticleRefreshButton;
        private ImageButton OnlineArticleOpenURLButton;
        private BusyIndicator busyOnlineViewMainGrid;
        private Grid OnlineViewMainGrid;
        private System.Windows.Controls.Image OnlineMediumLogoImage;
        /// <summary>
        /// Unlike the broadcast view, which has only a logo image, the online view declares both a
        /// logo image and a logo TextBlock for the medium.
        /// </summary>
        private TextBlock OnlineMediumLogoTextBlock;
        private Grid OnlineArticleListInfoPanel;
        private TextBlock tbOnlineArticleListCount;
        private StackPanel OnlineArticleListFilterCountPanel;
        private TextBlock tbOnlineArticleListFilterCount;
        private TextBox tbOnlineArticleListFilter;
        private Grid OnlineArticleListViewGrid;
        private ListView lvOnlineArticle;
        private StackPanel OnlineArticleListHoverButtonPanel;
        private ImageButton OnlineArticleListViewScrollToTopHoverButton;
        private Grid OnlineArticleViewGrid;
        private TextBlock tbOnlineArticleTitle;
        private TextBlock tbOnlineArticlePubDateTime;
        private TextBlock tbOnlineArticleSeparator;
        private TextBlock tbOnlineArticleReporterName;
        private Button OnlineArticleScrapButton;
        private ScrollViewer svOnlineArticleContents;
        private StackPanel OnlineArticleContentsPanel;
        private StackPanel OnlineArticleViewHoverButtonPanel;
        private ImageButton OnlineArticleViewCloseHoverButton;
        private ImageButton OnlineArticleViewScrollToTopHoverButton;
        private GridSplitter gsOnlineViewTop;
        private GridSplitter gsOnlineViewBottom;
        private GridSplitter gsOnlineViewLeft;
        private GridSplitter gsOnlineViewRight;
        private GridSplitter OnlineViewTopSplitter;
        private GridSplitter OnlineViewLeftSplitter;
        /// <summary>
        /// Declared and wired in the online group, although its name and handlers carry the
        /// PaperView prefix.
        /// </summary>
        private GridSplitter gsPaperViewLeftPanel;

        // Search view
        private Grid LayerSearch;
        private Grid AutoSearchFuncGrid;
        private ImageButton btnAutoSeaechConfig;
        private ImageButton btnAutoSeaechRefresh;
        private Grid SearchFuncBarGrid;
        /// <summary>
        /// Each period preset button below has its own Click handler, separate from the deStart and
        /// deEnd editors.
        /// </summary>
        private Button btnToday;
        private Button btn3Day;
        private Button btn7Day;
        private Button btnGapan;
        private Button btnUserPeriod;
        /// <summary>
        /// DateEdit EditValueChanged fires for typed values and for values set from code. If a
        /// handler writes both dates, each editor raises its own event, in the order written.
        /// </summary>
        private DateEdit deStart;
        private DateEdit deEnd;
        private StackPanel timeStack;
        private Grid timeGrid;
        private CheckBox timeSearchCheck;
        /// <summary>
        /// The two hour editors share Hour_LostFocus and the two minute editors share
        /// Min_LostFocus. The handler must use sender to tell begin from end.
        /// </summary>
        private ComboBoxEdit beginHour;
        private ComboBoxEdit beginMin;
        private ComboBoxEdit endHour;
        private ComboBoxEdit endMin;
        private Button buttonMediaSelect;
        private ColumnDefinition buttonMediaSelect_SubCol;
        private TextBlock buttonMediaSelect_Sub1TB;
        private TextBlock buttonMediaSelect_Sub2TB;
        private TextBlock buttonMediaSelect_Sub3TB;
        /// <summary>
        /// TabControl.SelectionChanged is a bubbling routed event. A selection change in a ComboBox
        /// or ListBox inside the tab content also reaches the tab control's handler unless it
        /// checks e.Source.
        /// </summary>
        private TabControl TabSearch;
        private TabItem headerGeneral;
        private Grid gridSearchFieldOption;
        /// <summary>
        /// Click on a CheckBox fires only for user toggles. Setting IsChecked from code does not
        /// raise it, so these handlers do not run when code restores saved options.
        /// </summary>
        private CheckBox cbSearchFieldTitleCheck;
        private CheckBox cbSearchFieldContentsCheck;
        private CheckBox cbSearchFieldReporterCheck;
        /// <summary>
        /// The keyword editor has seven subscriptions in ConnectLayoutEvents. PreviewKeyDown
        /// tunnels first, and the bubbling KeyDown handler only runs if nothing on the way marks
        /// the key handled.
        /// </summary>
        private ComboBoxEdit cbSearchKeywords;
        private ImageButton btnKeywordsSet;
        /// <summary>
        /// RadioButton.Click fires even when the user clicks the button that is already checked, so
        /// the AND and OR handlers can run without any state change. The _RM pair in
        /// SearchOptionRadioGroupRM is a second, independently wired AND/OR choice.
        /// </summary>
        private RadioButton radioSearchOptionAND;
        private RadioButton radioSearchOptionOR;
        private TextBox textboxSearchExKeywords;
        private StackPanel SearchOptionRadioGroupRM;
        private RadioButton radioSearchOptionAND_RM;
        private RadioButton radioSearchOptionOR_RM;
        private TabItem headerAdvance;
        /// <summary>
        /// tb_advanceSearch has GotFocus, LostFocus and GotKeyboardFocus handlers. LostFocus
        /// follows logical focus, which a TextBox keeps when keyboard focus moves into another
        /// focus scope such as a menu or toolbar, so LostFocus may not fire then.
        /// </summary>
        private TextBox tb_advanceSearch;
        private ImageButton btnShowSearchAdvanceGuide;
        private ImageButton btnShowSearchAdvanceGuide_on;
        private CheckBox cbCheckFieldExceptTitleAd;
        private CheckBox cbCheckFieldExceptPageAd;
        private Grid SearchFuncBarSearchButtonGrid;
        private CheckBox cbSearchNGramUseEnable;
        private ImageButton btnSearchNGramUseEnableHelp;
        private ImageButton btnSearchNGramUseEnableHelp_on;
        /// <summary>
        /// The two search start buttons are attached to different handlers:
        /// LayerSearch_buttonSearchStart_Click and LayerSearch_buttonSearchStart2_Click.
        /// </summary>
        private Button buttonSearchStart;
        private Button buttonSearchStart2;
        private Button selectallButton;
        /// <summary>
        /// In ConnectLayoutEvents, refreshButton is the control attached to
        /// butonSelectedSearchResultRefresh_Click, and deleteButton is attached to
        /// LayerSearch_DelSelectSearchResult.
        /// </summary>
        private ImageButton butonSelectedSearchResultGroupDelete;
        private ImageButton butonSelectedSearchResultRefresh;
        private Button deleteButton;
        private Button refreshButton;
        private ImageButton butonSearchResultGroupReset;
        private EXT_ToggleButton combineButton;
        private Border bd_searchTreeview;
        private StackPanel sp_logicOp;
        private TreeView treeSearchResultGroups;
        private Grid SearchContentsGrid;
        /// <summary>
        /// Search view three-by-three grid, following the same Top/Center/Bottom and
        /// Left/Center/Right pattern as the news views.
        /// </summary>
        private RowDefinition SearchViewTop;
        private RowDefinition SearchViewRowCenter;
        private RowDefinition SearchViewBottom;
        private ColumnDefinition SearchViewLeft;
        private ColumnDefinition SearchViewColumnCenter;
        private ColumnDefinition SearchViewRight;
        private Grid SearchArticleListGrid;
        private TextBlock tbCurrentSearchResultGroup;
        private TextBlock tbCurrentSearchResultKeywordInfo1;
        private TextBlock tbCurrentSearchResultKeywordOption;
        private TextBlock tbCurrentSearchResultCount;
        private TextBlock tbCurrentSearchResultKeywordInfo2;
        /// <summary>
        /// This ComboBox has both DropDownClosed and SelectionChanged handlers. Picking an item
        /// from the open list raises both, closing the list without picking raises only
        /// DropDownClosed, and arrow keys on the closed box raise only SelectionChanged.
        /// </summary>
        private ComboBox cb_current_search_item;
        private Border bd_re_search_content;
        private RadioButton rb_include_keyword;
        /// <summary>
        /// KeyUp runs after the TextBox has applied the key, so Text already holds the new
        /// character when the handler reads it.
        /// </summary>
        private TextBox tb_repeat_search;
        private ImageButton TextSearchButton;
        private System.Windows.Controls.Image im_help;
        private Grid gd_tempo;
        /// <summary>
        /// OnlineNewRepeatSearchGrid is also the type of PressReleaseKeywordSearchGrid and
        /// PressReleaseArticleSearchKeywordGrid, so search and press release share this control
        /// type.
        /// </summary>
        private OnlineNewRepeatSearchGrid repeatSearchGrid;
        private StackPanel sp_filters;
        /// <summary>
        /// Only DropDownClosed is handled for the result count combo box. A count changed with
        /// arrow keys while the list is closed does not reach this handler.
        /// </summary>
        private ComboBox comboSearchResultCount_ext;
        private ImageButton btnSearchResultGroupSet;
        private ImageButton btnSearchResultGroupSetE;
        private ImageButton btnSearchResultFilter;
        private ImageButton btnSearchResultFilterE;
        private ImageButton btnSearchResultOrder;
        private ImageButton RepeatSearchButton;
        private ImageButton btnSearchResultHelp;
        private TabControl tcSearchResultTab;
        private TabControl tcSearchResultTotalTab;
        /// <summary>
        /// Each content view declares its own article view grid: newspaperArticleView,
        /// searchArticleView and scrapeditArticleView.
        /// </summary>
        private Grid searchArticleView;
        private GridSplitter gsSearchTop;
        private GridSplitter gsSearchBottom;
        private GridSplitter gsSearchLeft;
        private GridSplitter gsSearchRight;
        private GridSplitter SearchViewTopSplitter;
        private GridSplitter SearchViewLeftSplitter;
        private GridSplitter gsSearchLeftPanel;

        // Scrap edit view
        private Grid LayerScrapEdit;
        private StackPanel ScrapTopFuncBar;
        private ImageButton ScrapEditNewScrapButton;
        private ImageButton ScrapEditOpenButton;
        private ImageButton ScrapEditSaveScrapButton;
        private ImageButton ScrapEditPrintScrapButton;
        private ImageButton ShareWorkFileWindowOpen;
        private ImageButton ScrapEditUploadWindowOpen;
        private ImageButton PremiumDownloadWindowOpen;
        private ImageButton btnSetPaperTemplate2;
        private ImageButton btnSetCover2;
        private ImageButton btnSetTable2;
        private Grid ScrapEditLeftBar;
        private TabControl ScrapEditLeftBarTab;
        private Grid gridOnPageArticleList;
        private Canvas cv_guide;
        /// <summary>
        /// For the on-page article list, PreviewDragEnter fires once on entry, DragOver repeatedly
        /// while the pointer moves, PreviewDragLeave on exit and Drop on release. GiveFeedback is
        /// raised on the drag source, so it fires only for drags started from this list.
        /// </summary>
        private ListView lvOnPageArticleListView;
        private Button btnSaveOnPageArticleList;
        private TabItem tapitemThumbList;
        private FennevelMultiEditor FennevelMultiEditorThumb;
        private Grid ScrapEditMainGrid;
        private RowDefinition ScrapEditViewTop;
        private RowDefinition ScrapEditViewRowCenter;
        private RowDefinition ScrapEditViewBottom;
        private ColumnDefinition ScrapEditViewLeft;
        private ColumnDefinition ScrapEditViewColumnCenter;
        private ColumnDefinition ScrapEditViewRight;
        private Grid ScrapPageEditCenterGrid;
        private TabControl ScrapPageEditTab;
        /// <summary>
        /// The field FennevelSingleEditor has the same name as its type. C# resolves
        /// FennevelSingleEditor.X to the field for instance members and to the type for static
        /// members. ScrapListTreeViewGrid below follows the same rule.
        /// </summary>
        private FennevelSingleEditor FennevelSingleEditor;
        private FennevelMultiEditor FennevelMultiEditor;
        private ImageButton btnSetPaperTemplate;
        private ImageButton btnSetCover;
        private ImageButton btnSetTable;
        /// <summary>
        /// These two temp-box splitters use MouseMove, not the MouseEnter/MouseLeave pair the other
        /// splitters use. While a GridSplitter is being dragged it holds mouse capture, so
        /// MouseMove keeps arriving even when the pointer leaves the splitter.
        /// </summary>
        private GridSplitter GSTempBoxBottom;
        private GridSplitter GSTempBoxRight;
        private ScrapTempBoxGrid gridScrapTempBox;
        private Grid scrapeditArticleView;
        private GridSplitter gsScrapPaperBottom;
        private GridSplitter gsScrapPaperRight;
        private GridSplitter ScrapEditViewTopSplitter;
        private GridSplitter ScrapEditViewLeftSplitter;
        private GridSplitter gsScrapEditLeft;

        // Assessment, premium and analysis views
        private Grid LayerAssessmentWebView;
        /// <summary>
        /// Each assessment tab pairs a reload ImageButton with a WPF WebBrowser. WebBrowser hosts a
        /// native window, so WPF elements such as busy overlays or popups placed over it are drawn
        /// beneath it.
        /// </summary>
        private TabControl tabAssessment;
        private ImageButton buttonAssessmentWebReload;
        private WebBrowser assessmentWebBrowser;
        private ImageButton buttonStatisticsWebReload;
        private WebBrowser statisticsWebBrowser;
        private ImageButton buttonAssessmentSearchWebReload;
        private WebBrowser assessmentSearchWebBrowser;
        private ImageButton buttonAssessmentSet1WebReload;
        private WebBrowser assessmentSet1WebBrowser;
        private ImageButton buttonAssessmentPreviewWebReload;
        private WebBrowser assessmentPreviewWebBrowser;
        private ImageButton buttonAssessmentEmailWebReload;
        private WebBrowser assessmentEmailWebBrowser;
        /// <summary>
        /// LayerPremiumWebView and LayerDNAiView have no browser field declared here. The DNAi
        /// layer holds a StackPanel and one button wired to btnLayerDNAiWebView2RuntimeDown_Click.
        /// </summary>
        private Grid LayerPremiumWebView;
        private Grid LayerDNAiView;
        private StackPanel spLayerDNAi;
        private Button btnLayerDNAiWebView2RuntimeDown;

        // Press release view
        private Grid LayerPressRelease;
        /// <summary>
        /// The press release layer has its own horizontal and vertical splitters, with
        /// gsPressReleaseHor wired to hover handlers and gsPressReleaseLeftVer and
        /// gsPressReleaseViewHor not subscribed in ConnectLayoutEvents.
        /// </summary>
        private GridSplitter gsPressReleaseHor;
        private Grid PressReleaseSearchGrid;
        private Button btnPressReleaseEditPageOpen;
        private Button btnPressReleaseSearchDateSet;
        private Button btnPressReleaseSearchCategorySet;
        private Button btnPressReleaseSearchApply;
        private Button btnPressReleaseSearchOrderSet;
        private Button btnPressReleaseKeywordSearch;
        private OnlineNewRepeatSearchGrid PressReleaseKeywordSearchGrid;
        private Grid gridPressReleaseSearchKeyword;
        private StackPanel panelPressReleaseSearchKeyword;
        private Button btnPressReleaseSearchKeywordReset;
        /// <summary>
        /// The ListView's SelectionChanged also fires when its items are replaced and the selection
        /// drops out, so reloading the page list can run the handler.
        /// </summary>
        private ListView lvPressReleaseSearchListPage;
        private TabControl PressReleaseSearchTabPage;
        private Button buttonlvTabPageAllSelect;
        private Button buttonlvTabPageUnSelect;
        private Button buttonlvTabPageSaveToExcelFile;
        private GridSplitter gsPressReleaseLeftVer;
        /// <summary>
        /// There are two BusyIndicators for the article list: busyPressReleaseArticleList around
        /// the grid and busyPressReleaseArticleListIn inside borderBusyPressReleaseArticleListIn.
        /// Each can be switched on its own.
        /// </summary>
        private BusyIndicator busyPressReleaseArticleList;
        private Grid PressReleaseArticleListGrid;
        private ImageButton btnPressReleaseResultHelp;
        private Button btnPressReleaseArticleSearchDateSet;
        private Button btnPressReleaseArticleSearchMediaSet;
        private Button btnPressReleaseArticleSearchSetApply;
        /// <summary>
        /// im_help_pressrelease and gd_tempo_pressrelease mirror im_help and gd_tempo of the search
        /// view, with the same MouseUp and IsVisibleChanged events wired to their own handlers.
        /// </summary>
        private System.Windows.Controls.Image im_help_pressrelease;
        private Grid gd_tempo_pressrelease;
        private OnlineNewRepeatSearchGrid PressReleaseArticleSearchKeywordGrid;
        private StackPanel sp_filters_pressrelease;
        private ImageButton btnPressReleaseResultFilter;
        private ImageButton btnPressReleaseResultFilterE;
        private Button btnPressReleaseResultOrder;
        private Button RepeatPressReleaseButton;
        private Grid gridPressReleaseArticleSearchKeyword;
        private StackPanel panelPressReleaseArticleSearchKeyword;
        private Button btnPressReleaseArticleSearchKeywordReset;
        private TabControl tcPressReleaseArticleResultTab;
        private Border borderBusyPressReleaseArticleListIn;
        private BusyIndicator busyPressReleaseArticleListIn;
        /// <summary>
        /// gridPressReleaseViewFold, btnPressReleaseViewFold and borderPressReleaseViewFold are
        /// declared with the view grid, and only the button gets a Click handler.
        /// </summary>
        private Grid gridPressReleaseView;
        private Grid gridPressReleaseViewFold;
        private Button btnPressReleaseViewFold;
        private Border borderPressReleaseViewFold;
        private GridSplitter gsPressReleaseViewHor;

        // Scrap list and scrap groups
        private GridSplitter ScrapListSplitter;
        /// <summary>
        /// LeftScrapGrid's SizeChanged fires for any change in its actual size, including
        /// ScrapListSplitter drags and window resizes.
        /// </summary>
        private Grid LeftScrapGrid;
        private ColumnDefinition ScrapGroupPanelColumn;
        private Grid LeftScrapGroupGrid;
        private ImageButton scrapbooksButton;
        private ImageButton scrapbooksCloseButton;
        private ImageButton buttonScrapGroupExpand;
        private ImageButton buttonScrapGroupAdd;
        private ImageButton buttonScrapGroupSet;
        /// <summary>
        /// ScrollViewer.ScrollChanged fires when the offset changes and also when the extent or
        /// viewport size changes. Adding a scrap group tab can therefore raise it without any
        /// scrolling, and its arguments report each change separately.
        /// </summary>
        private ImageButton buttonScrapGroupTabScrollUp;
        private ImageButton buttonScrapGroupTabScrollDown;
        private ScrollViewer svScrapGroupTabScroll;
        /// <summary>
        /// The scrap group TabControl gets PreviewMouseLeftButtonDown, which tunnels and runs
        /// before a TabItem selects itself on mouse down. Marking it handled there keeps
        /// SelectionChanged from following the click.
        /// </summary>
        private TabControl ScrapGroupTab;
        /// <summary>
        /// A second scrap group panel whose buttons carry an E suffix. Its tbNewScrapGroup and
        /// lbScrapGroup are wired to KeyUp handlers, unlike the tab-based panel above.
        /// </summary>
        private Grid LeftScrapGroupGridH;
        private ImageButton scrapbooksButtonE;
        private ImageButton scrapbooksCloseButtonE;
        private ImageButton buttonScrapGroupFold;
        private ImageButton buttonScrapGroupSetE;
        private TextBox tbNewScrapGroup;
        private ImageButton btnAddScrapGroup;
        /// <summary>
        /// Loaded can fire more than once on a ListBox if it is removed from the visual tree and
        /// added back, so its Loaded handler may run repeatedly.
        /// </summary>
        private ListBox lbScrapGroup;
        private Grid ScrapListGrid;
        private ScrapListTreeViewGrid ScrapListTreeViewGrid;

        // Status bar and guide panel
        private Grid BottomStatusBarGrid;
        /// <summary>
        /// The status bar holds the user ID, version and message TextBlocks and a ProgressBar. None
        /// of them get an event handler in ConnectLayoutEvents.
        /// </summary>
        private System.Windows.Controls.Primitives.StatusBar MainStatusBar;
        private TextBlock tbStatusBarID;
        private TextBlock tbStatusBarVersionInfo;
        private System.Windows.Controls.ProgressBar pbStatusBar;
        private TextBlock tbStatusBarMessage;
        /// <summary>
        /// The guide panel's menu reacts to MouseEnter and MouseLeave on the StackPanel. Moving the
        /// pointer between its buttons stays inside the panel and raises neither event.
        /// </summary>
        private Grid gridGuidePanel;
        private StackPanel panelGuideMenu;
        private Button btnOpenNewVerGuidePage;
        private Button btnOpenGuidePanel;
        private Button btnOpenBlogPage;
        private Button btnOpenHelpPage;
        private Button btnOpenUpdateHistoryPage;
        private Grid gridProcessingBG;

        /// <summary>
        /// Attaches handlers with += only and never removes them. A second call adds a second copy
        /// of each subscription, and every handler then runs twice per event. The method must run
        /// after all fields are assigned. It must also run before the window is first shown,
        /// because a Loaded subscription made after the window has loaded never sees that event.
        /// </summary>
        private void ConnectLayoutEvents()
        {
            // Window
            SizeChanged += Window_SizeChanged;
            // The window's PreviewKeyDown tunnels before the PreviewKeyDown handlers of
            // treeArticleList, cbSearchKeywords and lvOnPageArticleListView. If the window handler
            // sets e.Handled, those element handlers do not run.
            PreviewKeyDown += Window_PreviewKeyDown;
            PreviewKeyUp += Window_PreviewKeyUp;
            // Closing is raised first and can be cancelled through e.Cancel. Closed follows only
            // when closing goes ahead, after the window is gone.
            Closing += Window_Closing;
            Loaded += Window_Loaded;
            Closed += Window_Closed;

            // Main window frame
            gridSearchAdvanceGuide.MouseLeave += gridSearchAdvanceGuide_MouseLeave;
            btnSearchAdvanceGuideNerver.Click += btnSearchAdvanceGuideNerver_Click;
            im_smartsearch.PreviewMouseLeftButtonDown += im_smartsearch_PreviewMouseLeftButtonDown;
            // MouseMove, MouseLeftButtonDown and MouseLeftButtonUp on the title bar grid are the
            // three events of a press, drag and release gesture on it.
            TitleBarGrid.MouseMove += TitleBarGrid_MouseMove;
            TitleBarGrid.MouseLeftButtonDown += TitleBarGrid_MouseLeftButtonDown;
            TitleBarGrid.MouseLeftButtonUp += TitleBarGrid_MouseLeftButtonUp;

            // Newspaper view
            btnSetDate.Click += btnSetDate_Click;
            gridPaperViewDateSet.IsVisibleChanged += gridPaperViewDateSet_IsVisibleChanged;
            dnPaperViewDate.SelectedDatesChanged += dnPaperViewDate_SelectedDatesChanged;
            dnPaperViewDate.PreviewMouseLeftButtonUp += dnPaperViewDate_PreviewMouseLeftButtonUp;
            btnSetMedia.Click += btnSetMedia_Click;
            tbMediaListFilter.TextChanged += tbMediaListFilter_TextChanged;
            tbMediaListFilter.GotKeyboardFocus += tbMediaListFilter_GotKeyboardFocus;
            treeMediumList.SelectedItemChanged += treeMediumList_SelectedItemChanged;
            treeMediumList.PreviewMouseLeftButtonUp += treeMediumList_PreviewMouseLeftButtonUp;
            treeArticleList.SelectedItemChanged += treeArticleList_SelectedItemChanged;
            treeArticleList.PreviewMouseRightButtonDown += treeArticleList_PreviewMouseRightButtonDown;
            treeArticleList.PreviewKeyDown += treeArticleList_PreviewKeyDown;
            // Both page-save menu items share one handler, so sender is the only thing that tells
            // them apart.
            menuSaveAllPagesToImageFile1.Click += SaveAllPagesToImageFile;
            menuSaveAllPagesToImageFile2.Click += SaveAllPagesToImageFile;
            btnPaperViewThumbnail.Click += btnPaperViewThumbnail_Click;
            btnPaperViewCover.Click += btnPaperViewCover_Click;
            leftPanelFoldButton.Click += leftPanelFoldButton_Click;
            leftPanelUnfoldButton.Click += leftPanelUnfoldButton_Click;
            // CalendarClosed rather than SelectedDateChanged, so only closing the drop-down
            // calendar reaches the handler. A typed date does not.
            dePaperViewDateMenuBar.CalendarClosed += dePaperViewDateMenuBar_CalendarClosed;
            cbMenuBarPaperMedia.SelectedIndexChanged += cbMenuBarPaperMedia_SelectedIndexChanged;
            newspaperCategoryComboBox.SelectionChanged += newspaperCategoryComboBox_SelectionChanged;
            newspaperPageComboBox.SelectionChanged += newspaperPageComboBox_SelectionChanged;
            btnTemp.Click += btnTemp_Click;
            btnPaperInspectionModeOn.Click += btnPaperInspectionModeOn_Click;
            // Bound to PaperViewMainGrid, not to the LayerPaperView grid the handler is named
            // after. It fires when that inner grid resizes, including through inspection column or
            // splitter changes, not only on window resize.
            PaperViewMainGrid.SizeChanged += LayerPaperView_SizeChanged;
            PaperViewMainGrid.PreviewMouseWheel += PaperViewMainGrid_PreviewMouseWheel;
            menuPaperViewPageScroll.Opened += menuPaperViewPageScroll_Opened;
            RefreshCurPage.Click += RefreshCurPage_Click;
            RefreshCurPage70PImageFile.Click += RefreshCurPage70PImageFile_Click;
            menuAllPageSave.Click += menuAllPageSave_Click;
            // Two popup grids share one MouseLeave handler, which receives the grid that was left
            // as sender.
            PaperViewSharpenEffectGrid.MouseLeave += Grid_MouseLeave_Visibility_Collapsed;
            PaperViewBrightnessGrid.MouseLeave += Grid_MouseLeave_Visibility_Collapsed;
            PaperGammaSlider.ValueChanged += PaperGammaSlider_ValueChanged;
            btnPaperGammaSetDefault.Click += btnPaperGammaSetDefault_Click;
            gsInspectMode.MouseEnter += gsInspectMode_MouseEnter;
            gsInspectMode.MouseLeave += gsInspectMode_MouseLeave;
            // These two hover handlers are also attached to the bottom and right splitters of the
            // broadcast and online views further down.
            gsPaperViewBottom.MouseEnter += gsPaperViewBottom_MouseEnter;
            gsPaperViewBottom.MouseLeave += gsPaperViewBottom_MouseLeave;
            gsPaperViewRight.MouseEnter += gsPaperViewRight_MouseEnter;
            gsPaperViewRight.MouseLeave += gsPaperViewRight_MouseLeave;

            // Broadcast news view
            leftAirNewsPanelFoldButton.Click += leftAirNewsPanelFoldButton_Click;
            leftAirNewsPanelUnfoldButton.Click += leftAirNewsPanelUnfoldButton_Click;
            deAirNewsViewDateMenuBar.CalendarClosed += deAirNewsViewDateMenuBar_CalendarClosed;
            cbMenuBarAirNewsMedia.SelectedIndexChanged += cbMenuBarAirNewsMedia_SelectedIndexChanged;
            cbAirNewsProgram.SelectionChanged += cbAirNewsProgram_SelectionChanged;
            leftAirNewsArticlePanelFoldButton.Click += leftAirNewsArticlePanelFoldButton_Click;
            leftAirNewsArticlePanelUnfoldButton.Click += leftAirNewsArticlePanelUnfoldButton_Click;
            leftAirNewsDownloadPanelFoldButton.Click += leftAirNewsDownloadPanelFoldButton_Click;
            leftAirNewsDownloadPanelUnfoldButton.Click += leftAirNewsDownloadPanelUnfoldButton_Click;
            // PopupClosed, not EditValueChanged, drives the year-month picker, so the handler runs
            // on each close of the popup whether or not the value changed.
            deAirNewsDownloadYearMonth.PopupClosed += deAirNewsDownloadYearMonth_PopupClosed;
            tbAirNewsArticleListFilter.TextChanged += tbAirNewsArticleListFilter_TextChanged;
            tbAirNewsArticleListFilter.KeyDown += tbAirNewsArticleListFilter_KeyDown;
            tbAirNewsArticleListFilter.GotKeyboardFocus += tbAirNewsArticleListFilter_GotKeyboardFocus;
            AirNewArticleScrapButton.Click += AirNewsArticleScrapButton_Click;
            AirNewArticleDownButton.Click += AirNewsArticleDownloadButton_Click;
            // The player gets a click handler plus buffering start and end events, which arrive in
            // pairs around each buffering pause of a stream.
            meAirNewsPlayer.MouseLeftButtonDown += meAirNewsPlayer_MouseLeftButtonDown;
            meAirNewsPlayer.BufferingStarted += meAirNewsPlayer_BufferingStarted;
            meAirNewsPlayer.BufferingEnded += meAirNewsPlayer_BufferingEnded;
            // Play image, pause image and loading grid share
            // AirNewsPlayerActionImage_MouseLeftButtonDown, so the handler must check sender to
            // know which one was clicked.
            AirNewsPlayerPlayImage.MouseLeftButtonDown += AirNewsPlayerActionImage_MouseLeftButtonDown;
            AirNewsPlayerPauseImage.MouseLeftButtonDown += AirNewsPlayerActionImage_MouseLeftButtonDown;
            AirNewsPlayerLoading.MouseLeftButtonDown += AirNewsPlayerActionImage_MouseLeftButtonDown;
            gsAirNewsViewBottom.MouseEnter += gsPaperViewBottom_MouseEnter;
            gsAirNewsViewBottom.MouseLeave += gsPaperViewBottom_MouseLeave;
            gsAirNewsViewRight.MouseEnter += gsPaperViewRight_MouseEnter;
            gsAirNewsViewRight.MouseLeave += gsPaperViewRight_MouseLeave;

            // Online news view
            leftOnlinePanelFoldButton.Click += leftOnlinePanelFoldButton_Click;
            leftOnlinePanelUnfoldButton.Click += leftOnlinePanelUnfoldButton_Click;
            deOnlineViewDateMenuBar.CalendarClosed += deOnlineViewDateMenuBar_CalendarClosed;
            cbMenuBarOnlineMedia.SelectedIndexChanged += cbMenuBarOnlineMedia_SelectedIndexChanged;
            leftOnlineArticlePanelFoldButton.Click += leftOnlineArticlePanelFoldButton_Click;
            leftOnlineArticlePanelUnfoldButton.Click += leftOnlineArticlePanelUnfoldButton_Click;
            tbOnlineArticleListFilter.TextChanged += tbOnlineArticleListFilter_TextChanged;
            tbOnlineArticleListFilter.KeyDown += tbOnlineArticleListFilter_KeyDown;
            tbOnlineArticleListFilter.GotKeyboardFocus += tbOnlineArticleListFilter_GotKeyboardFocus;
            OnlineArticleScrapButton.Click += OnlineArticleScrapButton_Click;
            gsOnlineViewBottom.MouseEnter += gsPaperViewBottom_MouseEnter;
            gsOnlineViewBottom.MouseLeave += gsPaperViewBottom_MouseLeave;
            gsOnlineViewRight.MouseEnter += gsPaperViewRight_MouseEnter;
            gsOnlineViewRight.MouseLeave += gsPaperViewRight_MouseLeave;
            // The handlers here are named for the paper view, although the subscription sits in
            // the online news group.
            gsPaperViewLeftPanel.MouseEnter += gsPaperViewLeftPanel_MouseEnter;
            gsPaperViewLeftPanel.MouseLeave += gsPaperViewLeftPanel_MouseLeave;

            // Search view
            btnToday.Click += btnToday_Click;
            btn3Day.Click += btn3Day_Click;
            btn7Day.Click += btn7Day_Click;
            btnGapan.Click += btnGapan_Click;
            btnUserPeriod.Click += btnUserPeriod_Click;
            // Start and end editors have separate handlers. A handler that changes the other
            // editor's value will trigger that editor's handler in turn.
            deStart.EditValueChanged += deStart_EditValueChanged;
            deEnd.EditValueChanged += deEnd_EditValueChanged;
            timeSearchCheck.Click += timeSearchCheck_Click;
            // Begin and end hour share Hour_LostFocus, and begin and end minute share
            // Min_LostFocus. LostFocus bubbles, so it can also arrive from an inner part of the
            // DevExpress editor.
            beginHour.LostFocus += Hour_LostFocus;
            beginMin.LostFocus += Min_LostFocus;
            endHour.LostFocus += Hour_LostFocus;
            endMin.LostFocus += Min_LostFocus;
            buttonMediaSelect.Click += LayerSearch_buttonMediaSelect_Click;
            // Because TabSearch.SelectionChanged bubbles, a selection change in a ComboBox or
            // ComboBoxEdit inside either tab can also arrive here, so the handler should check
            // that e.Source is TabSearch.
            TabSearch.SelectionChanged += TabSearch_SelectionChanged;
            cbSearchFieldTitleCheck.Click += cbSearchFieldTitleCheck_Click;
            cbSearchFieldContentsCheck.Click += cbSearchFieldContentsCheck_Click;
            cbSearchFieldReporterCheck.Click += cbSearchFieldReporterCheck_Click;
            // GotFocus and GotKeyboardFocus are both subscribed, and a single focus change into
            // the editor can raise both, as well as bubbled copies from its inner text box.
            cbSearchKeywords.GotFocus += cbSearchKeywords_GotFocus;
            cbSearchKeywords.KeyDown += LayerSearch_cbSearchKeywords_KeyDown;
            cbSearchKeywords.SelectedIndexChanged += cbSearchKeywords_SelectedIndexChanged;
            cbSearchKeywords.PopupClosed += cbSearchKeywords_PopupClosed;
            cbSearchKeywords.PopupOpened += cbSearchKeywords_PopupOpened;
            cbSearchKeywords.PreviewKeyDown += cbSearchKeywords_PreviewKeyDown;
            cbSearchKeywords.GotKeyboardFocus += cbSearchKeywords_GotKeyboardFocus;
            // The first radio of each AND/OR pair has a handler prefixed LayerSearch_, and its
            // partner does not. Each radio has its own handler.
            radioSearchOptionAND.Click += LayerSearch_radioSearchOptionAND_Click;
            radioSearchOptionOR.Click += radioSearchOptionOR_Click;
            textboxSearchExKeywords.TextChanged += textboxSearchExKeywords_TextChanged;
            textboxSearchExKeywords.GotKeyboardFocus += textboxSearchExKeywords_GotKeyboardFocus;
            radioSearchOptionAND_RM.Click += LayerSearch_radioSearchOptionAND_RM_Click;
            radioSearchOptionOR_RM.Click += radioSearchOptionOR_RM_Click;
            tb_advanceSearch.GotFocus += tb_advanceSearch_GotFocus;
            tb_advanceSearch.LostFocus += tb_advanceSearch_LostFocus;
            tb_advanceSearch.GotKeyboardFocus += tb_advanceSearch_GotKeyboardFocus;
            cbCheckFieldExceptTitleAd.Click += cbCheckFieldExceptTitleAd_Click;
            cbCheckFieldExceptPageAd.Click += cbCheckFieldExceptPageAd_Click;
            cbSearchNGramUseEnable.Click += cbSearchNGramUseEnable_Click;
            // buttonSearchStart and buttonSearchStart2 are separate buttons with separate
            // handlers.
            buttonSearchStart.Click += LayerSearch_buttonSearchStart_Click;
            buttonSearchStart2.Click += LayerSearch_buttonSearchStart2_Click;
            selectallButton.Click += selectallButton_Click;
            deleteButton.Click += LayerSearch_DelSelectSearchResult;
            refreshButton.Click += butonSelectedSearchResultRefresh_Click;
            // IsVisibleChanged fires when the tree's effective visibility changes, including when
            // a parent panel is hidden or shown, not only when its own Visibility is set.
            treeSearchResultGroups.MouseEnter += treeSearchResultGroups_MouseEnter;
            treeSearchResultGroups.SelectedItemChanged += treeSearchResultGroups_SelectedItemChanged;
            treeSearchResultGroups.IsVisibleChanged += treeSearchResultGroups_IsVisibleChanged;
            cb_current_search_item.DropDownClosed += cb_current_search_item_DropDownClosed;
            cb_current_search_item.SelectionChanged += cb_current_search_item_SelectionChanged;
            tb_repeat_search.KeyUp += tb_repeat_search_KeyUp;
            tb_repeat_search.LostKeyboardFocus += tb_repeat_search_LostKeyboardFocus;
            // MouseUp on the help image fires when a button is released over it, even if the press
            // started elsewhere. gd_tempo next to it has its own MouseUp handler.
            im_help.MouseUp += im_help_MouseUp;
            im_help.IsVisibleChanged += im_help_IsVisibleChanged;
            gd_tempo.MouseUp += gd_tempo_MouseUp;
            comboSearchResultCount_ext.DropDownClosed += comboSearchResultCount_ext_DropDownClosed;
            // The search view's splitters have their own hover handlers instead of reusing the
            // newspaper ones.
            gsSearchBottom.MouseEnter += gsSearchBottom_MouseEnter;
            gsSearchBottom.MouseLeave += gsSearchBottom_MouseLeave;
            gsSearchRight.MouseEnter += gsSearchRight_MouseEnter;
            gsSearchRight.MouseLeave += gsSearchRight_MouseLeave;
            gsSearchLeftPanel.MouseEnter += gsSearchLeftPanel_MouseEnter;
            gsSearchLeftPanel.MouseLeave += gsSearchLeftPanel_MouseLeave;

            // Scrap edit view
            ScrapEditLeftBarTab.SelectionChanged += ScrapEditLeftBarTab_SelectionChanged;
            lvOnPageArticleListView.PreviewDragLeave += lvOnPageArticleListView_PreviewDragLeave;
            // The Drop handler is named lvOnPageArticleListView_Drop_1 and must keep that name to
            // match this subscription.
            lvOnPageArticleListView.Drop += lvOnPageArticleListView_Drop_1;
            lvOnPageArticleListView.DragOver += lvOnPageArticleListView_DragOver;
            lvOnPageArticleListView.SelectionChanged += lvOnPageArticleListView_SelectionChanged;
            lvOnPageArticleListView.PreviewKeyDown += lvOnPageArticleListView_PreviewKeyDown;
            lvOnPageArticleListView.Loaded += lvOnPageArticleListView_Loaded;
            lvOnPageArticleListView.PreviewDragEnter += lvOnPageArticleListView_PreviewDragEnter;
            lvOnPageArticleListView.GiveFeedback += lvOnPageArticleListView_GiveFeedback;
            btnSaveOnPageArticleList.Click += btnSaveOnPageArticleList_Click;
            ScrapPageEditTab.SelectionChanged += ScrapPageEditTab_SelectionChanged;
            // MouseMove fires continuously while the pointer moves over the splitter, and keeps
            // firing during a drag because the splitter captures the mouse.
            GSTempBoxBottom.MouseMove += GSTempBoxBottom_MouseMove;
            GSTempBoxRight.MouseMove += GSTempBoxRight_MouseMove;
            gsScrapPaperBottom.MouseEnter += gsScrapPaperBottom_MouseEnter;
            gsScrapPaperBottom.MouseLeave += gsScrapPaperBottom_MouseLeave;
            gsScrapPaperRight.MouseEnter += gsScrapPaperRight_MouseEnter;
            gsScrapPaperRight.MouseLeave += gsScrapPaperRight_MouseLeave;
            gsScrapEditLeft.MouseEnter += gsScrapEditLeft_MouseEnter;
            gsScrapEditLeft.MouseLeave += gsScrapEditLeft_MouseLeave;

            // Assessment and analysis views
            tabAssessment.SelectionChanged += tabAssessment_SelectionChanged;
            btnLayerDNAiWebView2RuntimeDown.Click += btnLayerDNAiWebView2RuntimeDown_Click;

            // Press release view
            gsPressReleaseHor.MouseEnter += gsPressReleaseHor_MouseEnter;
            gsPressReleaseHor.MouseLeave += gsPressReleaseHor_MouseLeave;
            btnPressReleaseEditPageOpen.Click += btnPressReleaseEditPageOpen_Click;
            btnPressReleaseSearchDateSet.Click += btnPressReleaseSearchDateSet_Click;
            btnPressReleaseSearchCategorySet.Click += btnPressReleaseSearchCategorySet_Click;
            btnPressReleaseSearchApply.Click += btnPressReleaseSearchApply_Click;
            btnPressReleaseSearchOrderSet.Click += btnPressReleaseSearchOrderSet_Click;
            btnPressReleaseKeywordSearch.Click += btnPressReleaseKeywordSearch_Click;
            btnPressReleaseSearchKeywordReset.Click += btnPressReleaseSearchKeywordReset_Click;
            // Press release list and tab selections each have a handler. The tab control also
            // receives SelectionChanged bubbling up from selectors inside it.
            lvPressReleaseSearchListPage.SelectionChanged += lvPressReleaseSearchListPage_SelectionChanged;
            PressReleaseSearchTabPage.SelectionChanged += PressReleaseSearchTabPage_SelectionChanged;
            buttonlvTabPageAllSelect.Click += buttonlvTabPageAllSelect_Click;
            buttonlvTabPageUnSelect.Click += buttonlvTabPageUnSelect_Click;
            buttonlvTabPageSaveToExcelFile.Click += buttonlvTabPageSaveToExcelFile_Click;
            btnPressReleaseArticleSearchDateSet.Click += btnPressReleaseArticleSearchDateSet_Click;
            btnPressReleaseArticleSearchMediaSet.Click += btnPressReleaseArticleSearchMediaSet_Click;
            btnPressReleaseArticleSearchSetApply.Click += btnPressReleaseArticleSearchSetApply_Click;
            // Same pattern as im_help and gd_tempo in the search view, with press release specific
            // handlers.
            im_help_pressrelease.MouseUp += im_help_pressrelease_MouseUp;
            im_help_pressrelease.IsVisibleChanged += im_help_pressrelease_IsVisibleChanged;
            gd_tempo_pressrelease.MouseUp += gd_tempo_pressrelease_MouseUp;
            btnPressReleaseResultOrder.Click += btnPressReleaseResultOrder_Click;
            RepeatPressReleaseButton.Click += RepeatPressReleaseButton_Click;
            btnPressReleaseArticleSearchKeywordReset.Click += btnPressReleaseArticleSearchKeywordReset_Click;
            tcPressReleaseArticleResultTab.SelectionChanged += tcPressReleaseArticleResultTab_SelectionChanged;
            btnPressReleaseViewFold.Click += btnPressReleaseViewFold_Click;

            // Scrap list and scrap groups
            ScrapListSplitter.MouseEnter += ScrapListSplitter_MouseEnter;
            ScrapListSplitter.MouseLeave += ScrapListSplitter_MouseLeave;
            LeftScrapGrid.SizeChanged += LeftScrapGrid_SizeChanged;
            // The scroll viewer around the scrap group tabs is wired to
            // ScrollViewer_ScrollChanged, a handler named by type rather than by control.
            svScrapGroupTabScroll.ScrollChanged += ScrollViewer_ScrollChanged;
            // ScrapGroupTab_PreviewMouseLeftButtonDown runs before ScrapGroupTab_SelectionChanged
            // for a mouse click on a tab header.
            ScrapGroupTab.SelectionChanged += ScrapGroupTab_SelectionChanged;
            ScrapGroupTab.PreviewMouseLeftButtonDown += ScrapGroupTab_PreviewMouseLeftButtonDown;
            // KeyUp on tbNewScrapGroup runs after the text box has applied the key, so Text
            // already includes it.
            tbNewScrapGroup.KeyUp += tbNewScrapGroup_KeyUp;
            lbScrapGroup.KeyUp += lbScrapGroup_KeyUp;
            // lbScrapGroup's Loaded subscription only takes effect if it is made before the list
            // box loads. Loaded can also fire again if the list is removed from and re-added to
            // the visual tree.
            lbScrapGroup.Loaded += lbScrapGroup_Loaded;
            lbScrapGroup.SelectionChanged += lbScrapGroup_SelectionChanged;

            // Guide panel
            panelGuideMenu.MouseEnter += panelGuideMenu_MouseEnter;
            panelGuideMenu.MouseLeave += panelGuideMenu_MouseLeave;
            // Each guide panel button below is attached to its own page-opening handler.
            btnOpenNewVerGuidePage.Click += btnOpenNewVerGuidePage_Click;
            btnOpenGuidePanel.Click += btnOpenGuidePanel_Click;
            btnOpenBlogPage.Click += btnOpenBlogPage_Click;
            btnOpenHelpPage.Click += btnOpenHelpPage_Click;
            btnOpenUpdateHistoryPage.Click += btnOpenUpdateHistoryPage_Click;
        }
    }
}
