/*
 * Edits page templates, kept as a portrait list and a landscape list that share one canvas, with
 * papermode choosing which list, list box binding and canvas size are active. On load,
 * PageTemplateListInit reads each mode's count, titles and archive names from a per-user INI. It
 * extracts each archive to a temp folder, copies its images into the shared article folder and
 * rebuilds the page and its articles from the XML inside. The formatting handlers work on the
 * current template's selected articles, writing each change both to the on-screen TextBox and to
 * the parent Article so the value is kept. SavePageTemplateListToIni packs every template into a
 * new GUID-named archive, rewrites the INI index and deletes unreferenced files; on request it
 * also zips the per-user folder and uploads it while a progress window runs on its own thread. The
 * render methods capture the shared canvas as a bitmap for printing or image export.
 */
using Ionic.Zip;
using Microsoft.Win32;
using TelriTix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Brush = System.Windows.Media.Brush;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace TelriTix
{
    public partial class PageTemplateSetWindow : Window
    {
        /// <summary>
        /// Index file for this user's templates. For each mode it holds a Count, one numbered
        /// section per template with a Name and a File, and a Select section naming the template
        /// marked for use. PageTemplateListInit reads it, while SavePageTemplateListToIni,
        /// CopyPageTemplate and the select handlers write it.
        /// </summary>
        INI ini;
        /// <summary>
        /// Owner window passed to the constructor. Its li member supplies the template, temp, skin
        /// and article folders. Its ui member supplies the user ID that names the per-user folder,
        /// and its si member is handed to every Article and used for the upload.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// The single canvas that every template of both modes draws on. Switching template or mode
        /// reloads this canvas instead of swapping in another one, and the render and export
        /// methods all capture it. Window_Loaded creates it once and Window_Closed drops it.
        /// </summary>
        public PageTemplateCanvas dCanvas;
        /// <summary>
        /// Host grid for dCanvas, set as the scroll viewer's content. Window_Loaded makes it
        /// square, so it holds the canvas in either orientation without being resized.
        /// </summary>
        Grid mainGrid;

        /// <summary>
        /// Background object that the background buttons change. Each template read from the INI
        /// replaces it and Window_Closed clears it, so it is null before the first load and after
        /// close.
        /// </summary>
        public ScrapBackground scrapBackground = null;
        ScrapBackground scrapBackgroundNone = new ScrapBackground(false);

        /// <summary>
        /// Current orientation: 0 is the portrait list with a 793 x 1122 canvas, and 1 is the
        /// landscape list with 1122 x 793. It starts at 0 and only PaperModeChange sets it, from
        /// the tab control's index. Handlers branch on it and do nothing for any other value.
        /// </summary>
        public int papermode;
        public bool bPageTemplateCenterView;
        /// <summary>
        /// Set once the first template load has finished. tcPaperMode_SelectionChanged ignores tab
        /// events while it is false, so tab selection made while the window is being built does not
        /// reload the canvas.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// Set by a double click on a row title and consumed by the next left button-up, which then
        /// opens the rename box and clears it again.
        /// </summary>
        private bool bDoubleClickUp;
        /// <summary>
        /// Style state used by the style buttons. Each button updates only its own flag from the
        /// clicked box, then rebuilds the article font from that flag plus the other two styles
        /// read from the article's current font.
        /// </summary>
        private static bool bBold;
        private static bool bItalic;
        private static bool bUnderLine;

        //서식상태변수
        public ObservableCollection<PageTemplateScrap> colPageTemplateScrap_P = new ObservableCollection<PageTemplateScrap>();
        /// <summary>
        /// The portrait list above and this landscape list are kept side by side. After a save,
        /// position i in each list matches the INI section numbered i for that mode, and the list
        /// box shows whichever list papermode selects.
        /// </summary>
        public ObservableCollection<PageTemplateScrap> colPageTemplateScrap_L = new ObservableCollection<PageTemplateScrap>();
        /// <summary>
        /// Template currently shown for the active mode: the portrait list at nCurSelectIndex_P
        /// when papermode is 0, or the landscape list at nCurSelectIndex_L when it is 1. It returns
        /// null when that list is empty or papermode has any other value.
        /// </summary>
        public PageTemplateScrap CurPageTemplate
        {
            get
            {
                PageTemplateScrap retpt = null;
                if (papermode == 0 && colPageTemplateScrap_P.Count > 0)
                    retpt = colPageTemplateScrap_P[nCurSelectIndex_P];
                else if ((papermode == 1 && colPageTemplateScrap_L.Count > 0))
                    retpt = colPageTemplateScrap_L[nCurSelectIndex_L];
                return retpt;
            }
        }
        /// <summary>
        /// Per-user folder that holds every template archive and the files beside them. The
        /// constructor builds it once from the template path and user ID, and it is also the folder
        /// that SavePageTemplateListToIni cleans after saving.
        /// </summary>
        private string saveFolder = "";
        private List<CBItem> _FontSize = new List<CBItem>();                       // 폰트 사이즈 바인드용 리스트
        /// <summary>
        /// Title for the next template that AddNewPageTemplateList creates. btnAddNew_Click
        /// replaces it with the title dialog's answer before each call, so this starting value only
        /// matters if AddNewPageTemplateList is called some other way.
        /// </summary>
        private string strInputPageTemplateTitle = "새 서식 - 1";
        /// <summary>
        /// Position of the portrait template shown on the canvas, or -1 while the portrait list has
        /// never been filled. PageTemplateListInit, the add, delete and rename handlers and
        /// PageTemplateNameChangeCancel move it, and most editing handlers index the list with it
        /// directly.
        /// </summary>
        public int nCurSelectIndex_P = -1;
        /// <summary>
        /// Landscape counterpart of nCurSelectIndex_P, with the same -1 meaning that
        /// PaperModeChange checks before it loads anything.
        /// </summary>
        public int nCurSelectIndex_L = -1;
        /// <summary>
        /// False makes Window_Loaded pin the canvas to the top-left corner. The constructor sets it
        /// from its argument and nothing here changes it afterwards.
        /// </summary>
        private bool IsEditMode = true;
        /// <summary>
        /// Handle of the upload progress window, filled in by that window's own thread. The UI
        /// thread sends messages to this handle, and it is reset to IntPtr.Zero before each upload
        /// so a stale handle is never reused.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        /// <summary>
        /// Trimmed name shown when the rename box opened. The Enter and click-away handlers compare
        /// the typed text with it to tell an unchanged name from a real rename.
        /// </summary>
        private string strPageTemplateNameOld = "";
        /// <summary>
        /// Item type for the font size combo. Each instance carries one size in pixels, and
        /// comboFontSize_SelectionChanged casts the combo's selected item back to this type to read
        /// it.
        /// </summary>
        public class CBItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string info)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }
            private int _fontSize;                                                  // 폰트 사이즈 변수
            public int fontSize
            {
                get
                {
                    return _fontSize;
                }
                set
                {
                    _fontSize = value;
                }
            }
        }
        /// <summary>
        /// Scans the string and returns true at the first character whose Unicode category is
        /// OtherLetter. An empty string returns false, so such a font name lands in the Latin
        /// group.
        /// </summary>
        public bool isContainHangul(string s)
        {
            foreach (char c in s.ToCharArray())
            {
                if (char.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The main window must already hold its folder paths and user ID, because the save folder
        /// and INI name are built from them here. Only controls, fonts and button images are
        /// prepared here; templates load later in Window_Loaded.
        /// </summary>
        public PageTemplateSetWindow(MainWindow _mainWindow, bool _IsEditMode)
        {
            try
            {
                // Theme errors are only traced, and the dialog still opens with the default look.
                var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
            // Markup-declared controls exist only after this call, so every step below that
            // touches combos, buttons or images has to come after it.
            InitializeComponent();
            //내부변수
            window = _mainWindow;
            // The edit flag is kept for Window_Loaded, which runs after the constructor returns
            // and is the only reader of this value.
            IsEditMode = _IsEditMode;
            // Templates are stored per user ID. The folder is created up front, so later reads,
            // writes and cleanup can assume it exists.
            saveFolder = window.li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
            // Directory.CreateDirectory also builds any missing parent folders, so only the
            // template root path has to be valid for this to succeed.
            if (!Directory.Exists(saveFolder))
                Directory.CreateDirectory(saveFolder);
            //ini파일
            ini = new INI("PageTemplate" + System.IO.Path.DirectorySeparatorChar + window.ui.strID + System.IO.Path.DirectorySeparatorChar + "PageTemplate");

            // The font size list holds 1 to 99. Its index is the size minus one, and entries are
            // selected by the CBItem object, not by value.
            for (int i = 1; i < 100; i++)
                _FontSize.Add(new CBItem() { fontSize = i });
            // Binding the CBItem list directly makes the combo's SelectedItem a CBItem object,
            // which comboFontSize_SelectionChanged depends on when it casts the selection.
            comboFontSize.ItemsSource = _FontSize;

            // Family names come from GDI+'s installed font list, the same names that
            // System.Drawing.Font accepts later when a font is picked from the combo.
            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();
            List<string> lfonts_en = new List<string>();
            List<string> lfonts_ko = new List<string>();
            List<string> lfonts_all = new List<string>();
            List<string> lfonts_new = new List<string>();
            // Names are gathered into one list first, then split into two groups and merged back
            // in the order the combo shows.
            foreach (System.Drawing.FontFamily fm in fonts.Families)
                lfonts_all.Add(fm.Name);

            foreach (string f in lfonts_all)
            {
                // Any "OtherLetter" character, which covers Hangul as well as CJK and other
                // scripts, puts a font in the first group. Those fonts are listed before the
                // Latin-named ones, each group sorted on its own.
                if (isContainHangul(f))
                    lfonts_ko.Add(f);
                else
                    lfonts_en.Add(f);
            }
            // List.Sort uses the default string comparer, which is culture-sensitive, so each
            // group follows the current culture's sort rules rather than raw character codes.
            lfonts_ko.Sort();
            lfonts_en.Sort();
            // The merged order is the non-Latin group first and the Latin group after it; the
            // combo keeps exactly this order.
            foreach (string f in lfonts_ko)
                lfonts_new.Add(f);

            foreach (string f in lfonts_en)
                lfonts_new.Add(f);

            // Items are plain strings. comboFonts_SelectionChanged reads the chosen one back by
            // index and passes it as a family name to both WPF and GDI+.
            foreach (string f in lfonts_new)
                comboFonts.Items.Add(f);

            // Each button image path is built the same way, from the skin folder, then the
            // "button" subfolder, then the file name. From line to line only the file name and the
            // numeric arguments change.
            btnAddNew.SetImage(0, 0, 94, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_newform.png", 4);
            btnSelect.SetImage(0, 0, 116, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_basicform.png", 4);
            btnDelete.SetImage(0, 0, 77, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_listdel.png", 4);
            btnLoadBackImg.SetImage(0, 0, 145, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bg.png", 4);
            btnCleanBackImg.SetImage(0, 0, 96, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bgdel.png", 4);
            btnLoadImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_paper_picture.png", 4);
            btnLeftAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_left.png", 4);
            btnCenterAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_center.png", 4);
            btnRightAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_right.png", 4);
            btnTopAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_top.png", 4);
            btnMiddleAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_middle.png", 4);
            btnBottomAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_bottom.png", 4);
            btnCleanImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_del.png", 4);
            btnText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_txt.png", 4);
            btnLeftAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_left.png", 4);
            btnCenterAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_center.png", 4);
            btnRightAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_right.png", 4);
            btnTopAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_top.png", 4);
            btnMiddleAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_middle.png", 4);
            btnBottomAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_bottom.png", 4);
            btnBoldText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold.png", 4);
            btnSelectBoldText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold_select.png", 4);
            btnItalicText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_italic.png", 4);
            btnSelectItalicText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_italic_select.png", 4);
            btnUnderLineText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_underline.png", 4);
            btnSelectUnderLineText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_underline_select.png", 4);
            btnLeftAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_left.png", 4);
            btnSelectLeftAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_left_select.png", 4);
            btnCenterAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_center.png", 4);
            btnSelectCenterAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_center_select.png", 4);
            btnRightAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_right.png", 4);
            btnSelectRightAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_right_select.png", 4);
            btnTopAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_top.png", 4);
            btnSelectTopAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_top_select.png", 4);
            btnMiddleAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_middle.png", 4);
            btnSelectMiddleAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_middle_select.png", 4);
            btnBottomAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_bottom.png", 4);
            btnSelectBottomAlignText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_tb_bottom_select.png", 4);
            btnCleanTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_del.png", 4);
            btnSignatureHelp.SetImage(0, 0, 20, 20, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_sign_help.png", 4);
            try
            {
                // A missing help image is only traced; the help overlay then shows nothing.
                imgSignHelp.Source = ImageTools.BitmapImageFromUri(new Uri(window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "signhelp_s.png"));
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        /// <summary>
        /// Runs when the window is shown. It creates the grid and canvas on first use, hosts them
        /// in the scroll viewer and then loads both template lists, so every handler that reads
        /// dCanvas relies on this having run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //전체 메인 그리드
            if (mainGrid == null)
            {
                // The grid survives later Loaded events; only its size is set again each time.
                mainGrid = new Grid();
            }
            //스크랩페이지그리드 크기
            mainGrid.Width = 1122;
            // Both sides are 1122, the larger canvas side, so the same grid holds the 793 x 1122
            // portrait canvas and the 1122 x 793 landscape canvas.
            mainGrid.Height = 1122;
            //스크랩페이지캔버스 그리드 
            //(1.전체 스크랩페이지 배경이미지가 있는 개체 영역 2.해당 스크랩페이지그리드의 새로운 스크랩기사 개체가 추가 될 수 있는 editArea캔버스 보유 영역)
            if (dCanvas == null)
            {
                //스크랩페이지 캔버스 초기화
                dCanvas = new PageTemplateCanvas(this, mainGrid);
                //스크랩페이지그리드 크기
                dCanvas.Width = 793;
                // The canvas starts in portrait to match papermode 0. PaperModeChange and the
                // rotate radio handlers later swap the two sides.
                dCanvas.Height = 1122;
                // Outside edit mode the canvas is pinned to the top-left, which the render methods
                // also rely on.
                if (IsEditMode == false)
                {
                    dCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    dCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                }
            }
            // Adds the canvas once per Loaded event. A second Loaded would try to add the same
            // child again.
            mainGrid.Children.Add(dCanvas);
            // Making the grid the scroll viewer's content is what puts the canvas on screen; the
            // list load below then fills it.
            scrollViewer.Content = mainGrid;
            // The list load must follow canvas creation, because each template object is built on
            // dCanvas and the selected one is drawn onto it.
            PageTemplateListInit();
            // PageTemplateListInit has already set this flag at its end, so the flag is true from
            // here on either way.
            bInit = true;
        }
        /// <summary>
        /// Rebuilds both lists from the INI and the archives, then shows the active mode's selected
        /// template. Window_Loaded calls it once and CopyPageTemplate calls it again to pick up a
        /// copy. Each call clears both lists first, so template objects from earlier calls are
        /// discarded.
        /// </summary>
        public void PageTemplateListInit()
        {
            // Both counts are read before either list is cleared. A missing section gives 0, which
            // leads to the create-default branch below.
            int nPageTemplateCount_P = ini.GetInteger("PageTemplate_P", "Count", 0);
            // Clearing drops the old template objects; a list box bound to this collection stays
            // empty until the loop below refills it.
            colPageTemplateScrap_P.Clear();
            int nPageTemplateCount_L = ini.GetInteger("PageTemplate_L", "Count", 0);
            colPageTemplateScrap_L.Clear();
            // A non-zero count loads the stored portrait templates. Zero means no portrait list
            // has been stored yet, and one empty portrait template is created instead.
            if (nPageTemplateCount_P != 0)
            {
                // The stored selection is matched by title. With duplicate titles the last match
                // wins, and with no match the first item is chosen below.
                string selectedTitle = ini.GetString("SelectPageTemplate_P", "Name");
                // Entry i is read from the section numbered i with two digits, the same names
                // SavePageTemplateListToIni writes, so the list follows INI order. For example, i
                // = 3 reads "PageTemplateList_P03".
                for (int i = 0; i < nPageTemplateCount_P; i++)
                {
                    // Every template shares the one canvas. Its scrap page object holds the state
                    // that is later shown by LoadPageTemplatePage.
                    PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                    // scrapBackground ends up pointing at the last loaded template's background,
                    // not at the selected one.
                    scrapBackground = pageTemplateScrap.sp.PageTemplatePageBackground;
                    pageTemplateScrap.strTitle = ini.GetString("PageTemplateList_P" + i / 10 + (i % 10), "Name");
                    pageTemplateScrap.strPtzFileName = ini.GetString("PageTemplateList_P" + i / 10 + (i % 10), "File");
                    if (selectedTitle == pageTemplateScrap.strTitle)
                    {
                        nCurSelectIndex_P = i;
                    }
                    // Titles containing '_' take the text after the first '_' as their date. For
                    // example, "Form_20240101" gives "20240101", and "Form_copy" gives "copy".
                    if (pageTemplateScrap.strTitle.Contains("_"))
                    {
                        string[] spTitle = pageTemplateScrap.strTitle.Split(new char[] { '_' });
                        // Split cuts at every underscore and only index 1 is kept, so a title
                        // "A_B_C" gives the date "B", not "B_C".
                        pageTemplateScrap.strDate = spTitle[1];
                    }
                    else
                    {
                        pageTemplateScrap.strDate = "NONE";
                    }
                    try
                    {
                        // The archive name from the INI decides both the temp folder used for
                        // extraction and the XML file name looked up inside it.
                        string strPageTemplateFileName = pageTemplateScrap.strPtzFileName;
                        // Each archive is extracted into a temp folder named after the file
                        // without its four-character ".ptz" extension. For example, "abc.ptz" goes
                        // to "<temp>\abc". Names shorter than four characters throw and are
                        // reported as a failed open.
                        string strFilePath = window.li.strTempPath
                                            + System.IO.Path.DirectorySeparatorChar 
                                            + strPageTemplateFileName.Substring(0, strPageTemplateFileName.Length - 4);
                        // Background and image files packed by SavePtf sit in this ScrapArticle
                        // subfolder of the extracted archive.
                        string strDirectoryScrapArticle = strFilePath
                                                        + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";
                        // The archive is opened from the per-user save folder. A missing or
                        // unreadable file throws here, and the outer handler reports "Fail File
                        // Open" for this template only, so later entries still load.
                        using (ZipFile zipFile = ZipFile.Read(saveFolder + System.IO.Path.DirectorySeparatorChar + strPageTemplateFileName))
                        {
                            foreach (var b in zipFile)
                            {
                                // Entries are extracted with a fixed password and overwrite older
                                // files from a previous session in the same temp folder.
                                b.ExtractWithPassword(strFilePath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                            }
                        }
                        //copy files under the extracted ScrapArticle folder to the scrap article folder
                        if (Directory.Exists(strDirectoryScrapArticle))
                        {
                            // GetFiles is not recursive, so only files directly inside
                            // ScrapArticle are copied and any subfolders are left behind in the
                            // temp folder.
                            foreach (string fileName in Directory.GetFiles(strDirectoryScrapArticle))
                            {
                                string strFileName = System.IO.Path.GetFileName(fileName);
                                string strPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strFileName;
                                // Files already in the shared article folder are kept as they are.
                                // Because files are named by GUID, an existing file is taken to be
                                // the same image.
                                if (!File.Exists(strPath))
                                    File.Copy(fileName, strPath);
                            }
                        }
                        try
                        {
                            //[4] 스크랩기사 설정
                            XmlDocument xmlDoc = new XmlDocument();
                            // A null resolver stops the loader from fetching any external DTD or
                            // entity the XML names.
                            xmlDoc.XmlResolver = null;
                            // The XML entry name is derived from the archive name, the pairing
                            // SavePtf writes.
                            xmlDoc.Load(strFilePath + @"\" + strPageTemplateFileName.Replace(".ptz", ".ptf"));
                            // If the document has no ScrapPage node, xn is null and the next call
                            // throws. That NullReferenceException is not an ArgumentException, so
                            // the outer "Fail File Open" handler reports it.
                            XmlNode xn = xmlDoc.SelectSingleNode("/Fennevel/Scrap/ScrapPage");

                            //스크랩페이지 회전옵션 
                            XmlNode xnRotate = xn.SelectSingleNode("nRotate");
                            // A missing nRotate node keeps the default orientation. Text that is
                            // not an integer makes int.Parse throw a FormatException, which the
                            // outer handler reports.
                            if (xnRotate != null)
                            {
                                // Only the value 1 triggers rotation; any other number leaves the
                                // default portrait orientation.
                                if (int.Parse(xnRotate.InnerText) == 1)
                                {
                                    pageTemplateScrap.SetRotate(1);
                                }
                            }
                            // When ScrapBackground is missing, xnScrapPageBG is null and the first
                            // child lookup below throws. That ends this template's load before any
                            // article is read, and the outer handler reports it.
                            XmlNode xnScrapPageBG = xn.SelectSingleNode("ScrapBackground");
                            //스크랩페이지배경 세로경로
                            XmlNode xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("strPageTemplateVerImagePath");
                            if (xnScrapPageBGItem != null)
                            {
                                // The stored background path is assigned as it is. No folder is
                                // joined to it, unlike article images, which GetAritlceFromXml
                                // joins to a folder.
                                pageTemplateScrap.sp.PageTemplatePageBackground.strPageTemplateVerImagePath = xnScrapPageBGItem.InnerText;
                            }
                            //스크랩페이지배경 가로경로
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("strPageTemplateHorImagePath");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.strPageTemplateHorImagePath = xnScrapPageBGItem.InnerText;
                            }
                            //스크랩페이지베경 크기
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageSizeRatio");
                            if (xnScrapPageBGItem != null)
                            {
                                // Convert.ToInt32 accepts integer text only. Anything else throws
                                // a FormatException, which is not an ArgumentException, so it
                                // skips the "Parsing Error" handler and is reported as "Fail File
                                // Open".
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageSizeRatio = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 투명틀
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageAlphaRatio");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageAlphaRatio = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 그리기방식
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageDrawType");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageDrawType = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 여백기준
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("bOffsetBackground");
                            if (xnScrapPageBGItem != null)
                            {
                                // The flag is stored as 0 or 1 text, so it is parsed as an integer
                                // before converting to bool.
                                pageTemplateScrap.sp.PageTemplatePageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(xnScrapPageBGItem.InnerText));
                            }

                            // The absolute path selects only FennevelArticle nodes directly under
                            // the page, in document order, and each is handed to the article
                            // builder in turn.
                            XmlNodeList nodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");
                            if (nodeList != null)
                            {
                                foreach (XmlNode subnode in nodeList)
                                {
                                    // This call both builds the article and attaches it to the
                                    // template page. The returned object only needs its transient
                                    // state reset here.
                                    FennevelArticle da = GetFennevelAritlceFromPageTemplateXml(subnode, pageTemplateScrap.sp, "");
                                    //비고 : 해당 기사는 아직 스크랩페이지에 add 하지 않은 상태이다.
                                    if (da != null)
                                    {
                                        // Article data is cleared and bAddScrapPageWork set to
                                        // true after attaching. The article is present on the page
                                        // but not yet drawn on the canvas.
                                        da.colArticleData.Clear();
                                        da.bAddScrapPageWork = true;
                                    }
                                }
                            }
                        }
                        catch (ArgumentException e1)
                        {
                            // Only an ArgumentException raised in the XML step lands here. It
                            // stops the remaining articles of this template, but the template is
                            // still added below with whatever was read so far.
                            CustomMessageBox.Show("Parsing Error :" + e1.Message, Default.MESSAGEBOX_HEADER, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other exception, from the file, zip, copy or XML steps, is reported
                        // here. The template keeps whatever state it reached and the loop moves on
                        // to the next index.
                        CustomMessageBox.Show("Fail File Open :" + ex.Message, Default.MESSAGEBOX_HEADER, true);
                    }
                    // The template is added even when its file failed to open, so the list keeps
                    // one entry per index record, possibly empty.
                    colPageTemplateScrap_P.Add(pageTemplateScrap);
                }
                // With no stored selection or no title match, the first template becomes the
                // selected one.
                if (nCurSelectIndex_P < 0)
                {
                    nCurSelectIndex_P = 0;
                }
                // The marked entry is the one SavePageTemplateListToIni writes back as
                // SelectPageTemplate_P, so even a fallback to the first item becomes the stored
                // choice on the next save.
                colPageTemplateScrap_P[nCurSelectIndex_P].bIsSelected = true;
                // Only the list of the active paper mode is bound and drawn; the other mode's list
                // loads silently and is shown on tab change.
                if (papermode == 0)
                {
                    // The list box switches to this list only in portrait mode, so the landscape
                    // list can load later without changing what is shown.
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                    if (nCurSelectIndex_P < 0)
                    {
                        nCurSelectIndex_P = 0;
                    }
                    // Setting SelectedItem can raise lbPageTemplate_SelectionChanged, which loads
                    // the page on its own; the explicit load below shows the page either way.
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_P[nCurSelectIndex_P];
                    //현재 선택한 서식가를 캔버스에 추가
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_P[nCurSelectIndex_P].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.colScrapArticle)
                    {
                        // Articles are flagged as template articles before loading, so the canvas
                        // treats them as template content.
                        da.IsPageTemplateArticle = true;
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.LoadArticle(da);
                    }
                }
            }
            else
            {
                //신규서식 생성
                PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                // The default portrait template is dated today and has no archive name yet; a save
                // at the end of this branch or of the landscape branch gives it one.
                pageTemplateScrap.strDate = DateTime.Now.ToString("yyyyMMdd");
                pageTemplateScrap.strTitle = "서식(세로) - 1";
                pageTemplateScrap.bIsSelected = true;
                colPageTemplateScrap_P.Add(pageTemplateScrap);
                // The new template is the only portrait entry and also the selected one, so the
                // index is 0.
                nCurSelectIndex_P = 0;
                if (papermode == 0)
                {
                    // As in the loaded case, the list box and canvas change only when portrait is
                    // the active mode.
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_P[nCurSelectIndex_P];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_P[nCurSelectIndex_P].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.colScrapArticle)
                    {
                        da.IsPageTemplateArticle = true;
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.LoadArticle(da);
                    }
                }
                // Saving here also deletes any ".ptz" files in the folder that are not referenced,
                // because the portrait list has only this new entry. It runs only when no landscape
                // list is stored, since that list has not been loaded yet.
                if (nPageTemplateCount_L == 0)
                    SavePageTemplateListToIni(false);
            }
            // The landscape list is read whatever the active mode is, so PaperModeChange can show
            // it later without going back to the INI.
            if (nPageTemplateCount_L != 0)
            {
                string selectedTitle = ini.GetString("SelectPageTemplate_L", "Name");
                // This pass repeats the portrait steps with the _L sections, the landscape index
                // and colPageTemplateScrap_L. A change to one pass normally needs the same change
                // in the other.
                for (int i = 0; i < nPageTemplateCount_L; i++)
                {
                    PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                    scrapBackground = pageTemplateScrap.sp.PageTemplatePageBackground;
                    pageTemplateScrap.strTitle = ini.GetString("PageTemplateList_L" + i / 10 + (i % 10), "Name");
                    pageTemplateScrap.strPtzFileName = ini.GetString("PageTemplateList_L" + i / 10 + (i % 10), "File");
                    if (selectedTitle == pageTemplateScrap.strTitle)
                    {
                        nCurSelectIndex_L = i;
                    }
                    if (pageTemplateScrap.strTitle.Contains("_"))
                    {
                        string[] spTitle = pageTemplateScrap.strTitle.Split(new char[] { '_' });
                        pageTemplateScrap.strDate = spTitle[1];
                    }
                    else
                    {
                        pageTemplateScrap.strDate = "NONE";
                    }
                    try
                    {
                        string strPageTemplateFileName = pageTemplateScrap.strPtzFileName;
                        string strFilePath = window.li.strTempPath
                                            + System.IO.Path.DirectorySeparatorChar
                                            + strPageTemplateFileName.Substring(0, strPageTemplateFileName.Length - 4);
                        string strDirectoryScrapArticle = strFilePath
                                                        + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";
                        using (ZipFile zipFile = ZipFile.Read(saveFolder + System.IO.Path.DirectorySeparatorChar + strPageTemplateFileName))
                        {
                            foreach (var b in zipFile)
                            {
                                b.ExtractWithPassword(strFilePath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                            }
                        }
                        //copy files under the extracted ScrapArticle folder to the scrap article folder
                        if (Directory.Exists(strDirectoryScrapArticle))
                        {
                            foreach (string fileName in Directory.GetFiles(strDirectoryScrapArticle))
                            {
                                string strFileName = System.IO.Path.GetFileName(fileName);
                                string strPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + strFileName;
                                if (!File.Exists(strPath))
                                    File.Copy(fileName, strPath);
                            }
                        }
                        try
                        {
                            //[4] 스크랩기사 설정
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.XmlResolver = null;
                            xmlDoc.Load(strFilePath + @"\" + strPageTemplateFileName.Replace(".ptz", ".ptf"));
                            XmlNode xn = xmlDoc.SelectSingleNode("/Fennevel/Scrap/ScrapPage");

                            //스크랩페이지 회전옵션 
                            XmlNode xnRotate = xn.SelectSingleNode("nRotate");
                            if (xnRotate != null)
                            {
                                if (int.Parse(xnRotate.InnerText) == 1)
                                {
                                    pageTemplateScrap.SetRotate(1);
                                }
                            }
                            XmlNode xnScrapPageBG = xn.SelectSingleNode("ScrapBackground");
                            //스크랩페이지배경 세로경로
                            XmlNode xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("strPageTemplateVerImagePath");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.strPageTemplateVerImagePath = xnScrapPageBGItem.InnerText;
                            }
                            //스크랩페이지배경 가로경로
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("strPageTemplateHorImagePath");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.strPageTemplateHorImagePath = xnScrapPageBGItem.InnerText;
                            }
                            //스크랩페이지베경 크기
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageSizeRatio");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageSizeRatio = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 투명틀
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageAlphaRatio");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageAlphaRatio = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 그리기방식
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("ImageDrawType");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.ImageDrawType = Convert.ToInt32(xnScrapPageBGItem.InnerText);
                            }
                            //스크랩페이지베경 여백기준
                            xnScrapPageBGItem = xnScrapPageBG.SelectSingleNode("bOffsetBackground");
                            if (xnScrapPageBGItem != null)
                            {
                                pageTemplateScrap.sp.PageTemplatePageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(xnScrapPageBGItem.InnerText));
                            }
                            XmlNodeList nodeList = xmlDoc.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");
                            if (nodeList != null)
                            {
                                foreach (XmlNode subnode in nodeList)
                                {
                                    FennevelArticle da = GetFennevelAritlceFromPageTemplateXml(subnode, pageTemplateScrap.sp, "");
                                    //비고 : 해당 기사는 아직 스크랩페이지에 add 하지 않은 상태이다.
                                    if (da != null)
                                    {
                                        da.colArticleData.Clear();
                                        da.bAddScrapPageWork = true;
                                    }
                                }
                            }
                        }
                        catch (ArgumentException e1)
                        {
                            CustomMessageBox.Show("Parsing Error :" + e1.Message, Default.MESSAGEBOX_HEADER, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        CustomMessageBox.Show("Fail File Open :" + ex.Message, Default.MESSAGEBOX_HEADER, true);
                    }
                    // As in portrait, failed entries are still added, so each list position keeps
                    // matching its INI section.
                    colPageTemplateScrap_L.Add(pageTemplateScrap);
                }
                if (nCurSelectIndex_L < 0)
                {
                    nCurSelectIndex_L = 0;
                }
                // The selected landscape entry is marked the same way as in portrait, so the next
                // save writes it to SelectPageTemplate_L.
                colPageTemplateScrap_L[nCurSelectIndex_L].bIsSelected = true;
                // The list box and canvas switch to the landscape list only when landscape is the
                // active mode.
                if (papermode == 1)
                {
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_L[nCurSelectIndex_L];
                    //현재 선택한 서식을 캔버스에 추가
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_L[nCurSelectIndex_L].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.colScrapArticle)
                    {
                        da.IsPageTemplateArticle = true;
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.LoadArticle(da);
                    }
                }
            }
            else
            {
                //신규서식 생성
                PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                // The default landscape template is dated today and, like the portrait default,
                // has no archive until the save below.
                pageTemplateScrap.strDate = DateTime.Now.ToString("yyyyMMdd");
                pageTemplateScrap.strTitle = "서식(가로) - 1";
                // New landscape templates are rotated once at creation; portrait ones keep the
                // default orientation.
                pageTemplateScrap.SetRotate(1);
                pageTemplateScrap.bIsSelected = true;
                // Index 0 is both the only landscape entry and the selected one.
                colPageTemplateScrap_L.Add(pageTemplateScrap);
                nCurSelectIndex_L = 0;
                if (papermode == 1)
                {
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_L[nCurSelectIndex_L];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_L[nCurSelectIndex_L].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.colScrapArticle)
                    {
                        da.IsPageTemplateArticle = true;
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.LoadArticle(da);
                    }
                }
                // This second save rewrites both lists again. It runs even if the portrait branch
                // already saved.
                SavePageTemplateListToIni(false);
            }
            // PaperModeChange is ignored until this flag is set, so tab events during start-up do
            // nothing.
            if (!bInit)
                bInit = true;
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // References to the canvas and grid are dropped on close. Any render or export call
            // made on this window afterwards will meet a null canvas.
            scrapBackground = null;
            dCanvas.Children.Clear();
            dCanvas = null;
            mainGrid.Children.Clear();
            mainGrid = null;
        }
        /// <summary>
        /// Builds a page article from one FennevelArticle node and attaches it to the given page.
        /// It returns null when the node has no Article child or attaching fails.
        /// </summary>
        private FennevelArticle GetFennevelAritlceFromPageTemplateXml(XmlNode ParentNode, PageTemplatePage page, string tempfolder)
        {
            // Util supplies the text-to-value converters used below for sizes, points and
            // rectangles.
            Util util = new Util();
            XmlNode xn = ParentNode.SelectSingleNode("strSerial");
            if (xn != null)
            {
                string strSerial = xn.InnerText;
            }
            Article article = null;
            // The article's own data sits in a child Article element. Without it nothing is built
            // and null goes back to the caller, which skips the node.
            XmlNode xn_article = ParentNode.SelectSingleNode("Article");
            if (xn_article != null)
            {
                article = GetAritlceFromXml(xn_article, tempfolder);
            }
            if (article == null)
                return null;
            // -1 is passed through when no z-order is stored; the meaning of -1 is decided by
            // AddFennevelAritcleAndPageTemplatePage.
            int zorder = -1;
            xn = ParentNode.SelectSingleNode("nZOrder");
            if (xn != null)
            {
                // Convert.ToInt32 accepts only integer text; a bad z-order throws a
                // FormatException that the loader's outer handler reports.
                zorder = Convert.ToInt32(xn.InnerText);
            }
            // The z-order goes to AddFennevelAritcleAndPageTemplatePage, which creates the page
            // article for the page given here. tempfolder was needed only earlier, for image
            // paths.
            FennevelArticle da = article.AddFennevelAritcleAndPageTemplatePage(this, page, zorder, null);
            if (da == null)
                return null;
            // ParentArticle links the page article back to its data. The formatting handlers and
            // SavePtf read mode, text, font and image path through this link.
            da.ParentArticle = article;
            // The flag is false while the position and size below are applied. The caller sets it
            // back to true after loading.
            da.bAddScrapPageWork = false;
            //[2]
            xn = ParentNode.SelectSingleNode("strGUID");
            if (xn != null)
            {
                // The article keeps the GUID stored in the file rather than any value it was given
                // when it was added.
                da.strGUID = xn.InnerText;
            }
            //sizeOnPagePixel
            xn = ParentNode.SelectSingleNode("sizeOnPagePixel");
            if (xn != null)
            {
                // Size and position are in page pixels and are converted from text by Util. A
                // missing node leaves the value the article got when it was added.
                da.sizeOnPagePixel = util.StringToSize(xn.InnerText);
            }
            //pointOnPagePixel
            xn = ParentNode.SelectSingleNode("pointOnPagePixel");
            if (xn != null)
            {
                da.pointOnPagePixel = util.StringToPoint(xn.InnerText);
            }
            //컨텐츠데이터 보여주기
            xn = ParentNode.SelectSingleNode("bShowFennevelArticleData");
            if (xn != null)
            {
                // Stored as 0 or 1 text, so it is parsed as an integer first.
                da.bShowFennevelArticleData = Convert.ToBoolean(Convert.ToInt32(xn.InnerText));
            }
            //기사짜른영역표시
            xn = ParentNode.SelectSingleNode("rectArticleCut");
            if (xn != null)
            {
                // The cut rectangle is optional like the others and is read last.
                da.rectArticleCut = util.StringToRect(xn.InnerText);
            }
            return da;
        }
        /// <summary>
        /// Rebuilds an Article from XML. Missing nodes keep the constructor's defaults, with
        /// PaperArticle as the fallback mode.
        /// </summary>
        private Article GetAritlceFromXml(XmlNode ParentNode, string tempfolder)
        {
            Util util = new Util();
            string strSerial = "";
            XmlNode xn = ParentNode.SelectSingleNode("strSerial");
            if (xn != null)
            {
                strSerial = xn.InnerText;
            }
            // PaperArticle is the default when nArticleMode is missing. That mode reads neither
            // the image fields nor the text box fields, so only the shared fields are filled.
            ArticleMode mode = ArticleMode.PaperArticle;
            xn = ParentNode.SelectSingleNode("nArticleMode");
            if (xn != null)
            {
                // Enum.Parse throws on unknown names. The exception goes to the caller's "Fail
                // File Open" handler, and the template is left partly loaded.
                mode = (ArticleMode)Enum.Parse(typeof(ArticleMode), xn.InnerText);
            }
            // The media date and data default to empty strings when absent. They are used only as
            // constructor arguments.
            string strMediaDate = "";
            xn = ParentNode.SelectSingleNode("strMediaDate");
            if (xn != null)
            {
                strMediaDate = xn.InnerText;
            }
            string strMediaData = "";
            xn = ParentNode.SelectSingleNode("strMediaData");
            if (xn != null)
            {
                strMediaData = xn.InnerText;
            }
            Article article = null;
            // Mode and media fields go to the constructor, so they are fixed before any property
            // below is set.
            article = new Article(window.si, window, mode, strMediaDate, strMediaData);
            // The page-template flag is set straight after construction, before the title,
            // contents and mode-specific fields are assigned.
            article.isPageTemplate = true;
            //[1]
            article.strSerial = strSerial;
            article.nArticleMode = mode;
            //[2] strTitle는 무조건 먼저 셋팅
            xn = ParentNode.SelectSingleNode("strTitle");
            if (xn != null)
            {
                article.strTitle = xn.InnerText;
            }
            //[3]
            xn = ParentNode.SelectSingleNode("strContents");
            if (xn != null)
            {
                article.strContents = xn.InnerText;
            }
            //[4]
            xn = ParentNode.SelectSingleNode("sizeOrgArticlePixel");
            if (xn != null)
            {
                // sizeOrgArticlePixel is the article's own size, kept apart from the page-level
                // size that the caller reads into sizeOnPagePixel.
                article.sizeOrgArticlePixel = util.StringToSize(xn.InnerText);
            }
            // Only two modes read extra fields. Image articles get a local image path, and text
            // box articles get their text, font, box geometry, colours and alignment.
            if (article.nArticleMode == ArticleMode.ImageArticle)
            {
                xn = ParentNode.SelectSingleNode("strArticleImageLocalPath");
                if (xn != null)
                {
                    // A non-empty existing temp folder takes priority. Otherwise image paths
                    // resolve against the shared article folder, where PageTemplateListInit copied
                    // them.
                    if (tempfolder != "" && Directory.Exists(tempfolder))
                        article.strArticleImageLocalPath = tempfolder + System.IO.Path.DirectorySeparatorChar + xn.InnerText;
                    else
                        article.strArticleImageLocalPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + xn.InnerText;
                }
            }
            else if (article.nArticleMode == ArticleMode.TextBoxArticle)
            {
                //[12]
                xn = ParentNode.SelectSingleNode("strTBText");
                if (xn != null)
                {
                    // The text is stored as written, placeholders such as %%날짜%% included;
                    // GetStringBound shows how they become values when measured.
                    article.strTBText = xn.InnerText;
                }
                //[13]
                xn = ParentNode.SelectSingleNode("ftTBFont");
                if (xn != null)
                {
                    // StringToFont rebuilds the GDI+ font that the formatting handlers later read
                    // for family, size and style.
                    article.ftTBFont = util.StringToFont(xn.InnerText);
                }
                //[14]
                xn = ParentNode.SelectSingleNode("szTB");
                if (xn != null)
                {
                    // The text box size and position are kept on the Article itself, apart from
                    // the page article's size and point read by the caller.
                    article.szTB = util.StringToSize(xn.InnerText);
                }
                //[15]
                xn = ParentNode.SelectSingleNode("ptTBPosition");
                if (xn != null)
                {
                    article.ptTBPosition = util.StringToPoint(xn.InnerText);
                }
                //[16]
                xn = ParentNode.SelectSingleNode("colTBText");
                if (xn != null)
                {
                    // Colours are converted from their stored text by Util.StringToColor, as are
                    // the background and border colours below.
                    article.colTBText = util.StringToColor(xn.InnerText);
                }
                //[17]
                xn = ParentNode.SelectSingleNode("alignTBTextBlock");
                if (xn != null)
                {
                    // The older TextAlignment value is read first and then overridden by
                    // alignHorTBTextBox when both exist, so newer files win.
                    TextAlignment talign = (TextAlignment)Enum.Parse(typeof(TextAlignment), xn.InnerText);
                    if (talign == TextAlignment.Left)
                        article.alignHorTBTextBox = HorizontalAlignment.Left;
                    else if (talign == TextAlignment.Center)
                        article.alignHorTBTextBox = HorizontalAlignment.Center;
                    else if (talign == TextAlignment.Right)
                        article.alignHorTBTextBox = HorizontalAlignment.Right;
                }
                //[18]
                xn = ParentNode.SelectSingleNode("alignHorTBTextBox");
                if (xn != null)
                {
                    // Enum.Parse throws an ArgumentException for a name it does not know, and the
                    // load in PageTemplateListInit catches that as a parsing error.
                    article.alignHorTBTextBox = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), xn.InnerText);
                }
                //[19]
                xn = ParentNode.SelectSingleNode("alignVerTBTextBox");
                if (xn != null)
                {
                    article.alignVerTBTextBox = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), xn.InnerText);
                }
                //[20]
                xn = ParentNode.SelectSingleNode("isTBBackgroundTransparent");
                if (xn != null)
                {
                    // Boolean.Parse expects "True" or "False" text, unlike the 0/1 integers used
                    // for other flags.
                    article.isTBBackgroundTransparent = Boolean.Parse(xn.InnerText);
                }
                //[21]
                xn = ParentNode.SelectSingleNode("colTBTextBackground");
                if (xn != null)
                {
                    article.colTBTextBackground = util.StringToColor(xn.InnerText);
                }
                //[22]
                xn = ParentNode.SelectSingleNode("colTBBorder");
                if (xn != null)
                {
                    article.colTBBorder = util.StringToColor(xn.InnerText);
                }
                //[23]
                xn = ParentNode.SelectSingleNode("dTBBorderLineThickness");
                if (xn != null)
                {
                    // double.Parse reads the thickness with the current culture's decimal
                    // separator.
                    article.dTBBorderLineThickness = double.Parse(xn.InnerText);
                }
            }

            return article;
        }
        /// <summary>
        /// Returns the formatting panel to its no-selection state. Every toggle shows its
        /// unselected button, and all text box panels are disabled.
        /// </summary>
        public void ResetButtonState()
        {
            comboFonts.SelectedValue = "";
            comboFontSize.SelectedValue = null;
            comboColors.Color = System.Windows.Media.Colors.Black;
            // The style toggles hide their inactive twin with Hidden, which keeps its layout
            // space, while the alignment pairs below use Collapsed, which gives it up.
            btnBoldText.Visibility = Visibility.Visible;
            btnSelectBoldText.Visibility = Visibility.Hidden;
            btnItalicText.Visibility = Visibility.Visible;
            btnSelectItalicText.Visibility = Visibility.Hidden;
            btnUnderLineText.Visibility = Visibility.Visible;
            btnSelectUnderLineText.Visibility = Visibility.Hidden;
            btnLeftAlignText.Visibility = Visibility.Visible;
            btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
            btnCenterAlignText.Visibility = Visibility.Visible;
            btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
            btnRightAlignText.Visibility = Visibility.Visible;
            btnSelectRightAlignText.Visibility = Visibility.Collapsed;
            btnTopAlignText.Visibility = Visibility.Visible;
            btnSelectTopAlignText.Visibility = Visibility.Collapsed;
            btnMiddleAlignText.Visibility = Visibility.Visible;
            btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
            btnBottomAlignText.Visibility = Visibility.Visible;
            btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
            // Adding new text boxes and images stays possible, while every panel that edits a
            // selected text box is switched off until a selection turns it on again.
            btnText.IsEnabled = true;
            panelTextBoxArticleEnable1.IsEnabled = false;
            panelTextBoxArticleEnable2.IsEnabled = false;
            panelTextBoxArticleEnable3.IsEnabled = false;
            panelTextBoxArticleEnable4.IsEnabled = false;
            tbTextBoxArticleEditContent.Clear();
            btnLoadImg.IsEnabled = true;
            bdImgEnable.IsEnabled = false;
        }
        //서식가 목록 preview 및 처리
        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            // The title dialog is modal and topmost. The new template is created only when it
            // returns true.
            PageTemplateSetTitleWindow pageTemplateTitleWindow = new PageTemplateSetTitleWindow(this);
            // Setting Owner before ShowDialog makes this window the dialog's owner, so the dialog
            // stays above it.
            pageTemplateTitleWindow.Topmost = true;
            pageTemplateTitleWindow.Owner = this;
            if (pageTemplateTitleWindow.ShowDialog() == true)
            {
                // new_title is read only on a true result; a cancelled dialog leaves the title and
                // both lists untouched.
                strInputPageTemplateTitle = pageTemplateTitleWindow.new_title;
                AddNewPageTemplateList();
            }
        }
        /// <summary>
        /// Adds an empty template with the title last entered and selects it alone. The whole list
        /// is then saved with upload.
        /// </summary>
        public void AddNewPageTemplateList()
        {
            // Both branches build a new template on the shared canvas, dated today and without an
            // archive name until the save below writes one. The title is used as entered, with no
            // duplicate check here.
            if (papermode == 0)
            {
                PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                pageTemplateScrap.strDate = DateTime.Now.ToString("yyyyMMdd");
                pageTemplateScrap.strTitle = strInputPageTemplateTitle;
                pageTemplateScrap.bIsSelected = true;
                // Only one template per mode may carry bIsSelected, so all others are cleared
                // first.
                foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                {
                    pg.bIsSelected = false;
                }
                colPageTemplateScrap_P.Add(pageTemplateScrap);
                // Rebinding refreshes the list box, and selecting the new last item then loads its
                // empty page through lbPageTemplate_SelectionChanged.
                lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                // The new item is the last one, so the current index is Count - 1. For example,
                // with 3 existing templates it becomes 3.
                nCurSelectIndex_P = colPageTemplateScrap_P.Count - 1;
                lbPageTemplate.SelectedItem = colPageTemplateScrap_P[nCurSelectIndex_P];
                // Saving with upload rewrites every template of both modes into new archives and
                // sends the folder to the server, so adding one template triggers a full save.
                SavePageTemplateListToIni(true);
            }
            else if (papermode == 1)
            {
                PageTemplateScrap pageTemplateScrap = new PageTemplateScrap(dCanvas);
                pageTemplateScrap.strDate = DateTime.Now.ToString("yyyyMMdd");
                pageTemplateScrap.strTitle = strInputPageTemplateTitle;
                pageTemplateScrap.bIsSelected = true;
                foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                {
                    pg.bIsSelected = false;
                }
                colPageTemplateScrap_L.Add(pageTemplateScrap);
                lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                nCurSelectIndex_L = colPageTemplateScrap_L.Count - 1;
                lbPageTemplate.SelectedItem = colPageTemplateScrap_L[nCurSelectIndex_L];
                SavePageTemplateListToIni(true);
            }
        }
        /// <summary>
        /// Any selection change drops the canvas selection first, so no stale article stays
        /// selected across templates.
        /// </summary>
        private void lbPageTemplate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The canvas selection is cleared even when the new selected item is null, for example
            // while the list's ItemsSource is being replaced.
            dCanvas.ClearSelectedFennevelArticles();
            if (lbPageTemplate.SelectedItem != null)
            {
                // PageTemplateNameChangeCancel also writes the current index from the selected
                // item's title, so it must run before the index is read below.
                PageTemplateNameChangeCancel();
                // The page loaded is the one at the current index after the sync above. When the
                // index is out of range the loop finds nothing and the canvas keeps its previous
                // content.
                if (papermode == 0)
                {
                    // The loop only finds the item whose index equals the current one and loads
                    // its page and articles onto the shared canvas.
                    for (int i = 0; i < colPageTemplateScrap_P.Count; i++)
                    {
                        if (nCurSelectIndex_P == i)
                        {
                            //현재 선택한 서식을 캔버스에 추가
                            dCanvas.LoadPageTemplatePage(colPageTemplateScrap_P[nCurSelectIndex_P].sp);
                            foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.colScrapArticle)
                            {
                                //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.LoadArticle(da);
                            }
                            break;
                        }
                    }
                }
                else if (papermode == 1)
                {
                    for (int i = 0; i < colPageTemplateScrap_L.Count; i++)
                    {
                        if (nCurSelectIndex_L == i)
                        {
                            //현재 선택한 서식을 캔버스에 추가
                            dCanvas.LoadPageTemplatePage(colPageTemplateScrap_L[nCurSelectIndex_L].sp);
                            foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.colScrapArticle)
                            {
                                //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.LoadArticle(da);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes any open rename box, restoring the label, in every generated row. It also syncs
        /// the current index to the row whose label equals the selected item's title.
        /// </summary>
        private void PageTemplateNameChangeCancel()
        {
            // Items are walked by position, so the position found can be stored as the active
            // mode's current index.
            for (int i = 0; i < lbPageTemplate.Items.Count; i++)
            {
                ListBoxItem item = lbPageTemplate.ItemContainerGenerator.ContainerFromItem(lbPageTemplate.Items[i]) as ListBoxItem;
                // Rows that have not been generated, such as virtualised or off-screen ones,
                // return null and are skipped.
                if (item != null)
                {
                    // FindVisualChild returns the first TextBlock and the first TextBox in the
                    // row's visual tree. The row template must provide both, because each is used
                    // without a null check.
                    TextBlock tbBox = FindVisualChild<TextBlock>(item);
                    tbBox.Visibility = Visibility.Visible;
                    TextBox tb = FindVisualChild<TextBox>(item);
                    tb.Visibility = Visibility.Collapsed;

                    PageTemplateScrap pt = lbPageTemplate.SelectedItem as PageTemplateScrap;
                    // With no selected item the loop stops after the first generated row, so later
                    // rows keep any open rename box.
                    if (pt == null) return;
                    // Matching is by displayed label, so when two rows show the same title the
                    // later row's position ends up as the current index.
                    if (pt.strTitle == tbBox.Text)
                    {
                        if (papermode == 0)
                            nCurSelectIndex_P = i;
                        else if (papermode == 1)
                            nCurSelectIndex_L = i;
                    }
                }
            }
        }
        /// <summary>
        /// A right click on a row title closes any open rename box and resyncs the current index
        /// with the selected row.
        /// </summary>
        private void tbOutputPageTemplateListName_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageTemplateNameChangeCancel();
        }
        /// <summary>
        /// A double click only sets a flag. The rename starts on the following button-up, so the
        /// list's own selection handling finishes first.
        /// </summary>
        private void CorrectPageTemplateListTitle_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            bDoubleClickUp = true;
        }
        /// <summary>
        /// Runs on every left button-up over a title but does nothing unless a double click came
        /// just before. The flag is cleared once the rename box has opened.
        /// </summary>
        private void CorrectPageTemplateListTitle_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (bDoubleClickUp)
            {
                ModifyPageTemplateTitle();
                bDoubleClickUp = false;
            }
        }
        /// <summary>
        /// Enter commits the rename for the selected row. Empty, unchanged or duplicate names
        /// restore the old label and close the editor.
        /// </summary>
        private void tbInputPageTemplateListName_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys reach the text box untouched; only Return ends the edit.
            if (e.Key == Key.Return)
            {
                // Only the selected row is considered. If its container has not been generated,
                // nothing happens and the box stays open.
                ListBoxItem item = lbPageTemplate.ItemContainerGenerator.ContainerFromItem(lbPageTemplate.SelectedItem) as ListBoxItem;
                if (item != null)
                {
                    TextBox tb = FindVisualChild<TextBox>(item);
                    // The editor is closed and the label shown before the text is checked, so
                    // every outcome below, accepted or not, leaves the row out of edit mode.
                    tb.Visibility = Visibility.Collapsed;

                    TextBlock tbBox = FindVisualChild<TextBlock>(item);
                    tbBox.Visibility = Visibility.Visible;

                    if (tb.Text == null)
                    {
                        tb.Text = tbBox.Text;
                        PageTemplateNameChangeCancel();
                        return;
                    }
                    else if (tb.Text.Trim() == "")
                    {
                        tb.Text = tbBox.Text;
                        PageTemplateNameChangeCancel();
                        return;
                    }
                    else if (strPageTemplateNameOld == tb.Text.Trim())
                    {
                        tb.Text = tbBox.Text;
                        PageTemplateNameChangeCancel();
                        return;
                    }
                    else
                    {
                        // Duplicate check is exact and case-sensitive, within the current mode's
                        // list only.
                        bool bSame = false;
                        // The new name is trimmed before it is compared and stored, so "  A  " is
                        // checked and saved as "A".
                        if (papermode == 0)
                        {
                            foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                            {
                                if (pg.strTitle == tb.Text.Trim())
                                {
                                    bSame = true;
                                    break;
                                }
                            }
                        }
                        else if (papermode == 1)
                        {
                            foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                            {
                                if (pg.strTitle == tb.Text.Trim())
                                {
                                    bSame = true;
                                    break;
                                }
                            }
                        }
                        // A duplicate shows a message and keeps the old title in both the label
                        // and the template.
                        if (bSame == true)
                        {
                            CustomMessageBox.Show("같은 이름의 서식가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                            tb.Text = tbBox.Text;
                            PageTemplateNameChangeCancel();
                            return;
                        }
                        else
                        {
                            // The rename is applied at the selected index whenever any row's title
                            // matches the old label.
                            for (int i = 0; i < lbPageTemplate.Items.Count; i++)
                            {
                                if ((lbPageTemplate.Items[i] as PageTemplateScrap).strTitle == tbBox.Text)
                                {
                                    if (papermode == 0)
                                        colPageTemplateScrap_P[lbPageTemplate.SelectedIndex].strTitle = tbBox.Text = tb.Text.Trim();
                                    else if (papermode == 1)
                                        colPageTemplateScrap_L[lbPageTemplate.SelectedIndex].strTitle = tbBox.Text = tb.Text.Trim();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clicking elsewhere in the list commits an open rename box with the same rules as
        /// pressing Enter. Only the first open box is handled.
        /// </summary>
        private void lbPageTemplate_MouseDown(object sender, MouseButtonEventArgs e)
        {
            for (int i = 0; i < lbPageTemplate.Items.Count; i++)
            {
                ListBoxItem item = lbPageTemplate.ItemContainerGenerator.ContainerFromItem(lbPageTemplate.Items[i]) as ListBoxItem;
                if (item != null)
                {
                    TextBox tb = FindVisualChild<TextBox>(item);
                    TextBlock tbBox = FindVisualChild<TextBlock>(item);
                    // Rows whose edit box is not showing are passed over. The first row with a
                    // visible box decides the outcome and ends the handler.
                    if (tb.Visibility == Visibility.Visible)
                    {
                        if (tb.Text == null)
                        {
                            tb.Text = tbBox.Text;
                            PageTemplateNameChangeCancel();
                            return;
                        }
                        else if (tb.Text.Trim() == "")
                        {
                            tb.Text = tbBox.Text;
                            PageTemplateNameChangeCancel();
                            return;
                        }
                        else if (strPageTemplateNameOld == tb.Text.Trim())
                        {
                            tb.Text = tbBox.Text;
                            PageTemplateNameChangeCancel();
                            return;
                        }
                        else
                        {
                            bool bSame = false;
                            if (papermode == 0)
                            {
                                foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                                {
                                    if (pg.strTitle == tb.Text.Trim())
                                    {
                                        bSame = true;
                                        break;
                                    }
                                }
                            }
                            else if (papermode == 1)
                            {
                                foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                                {
                                    if (pg.strTitle == tb.Text.Trim())
                                    {
                                        bSame = true;
                                        break;
                                    }
                                }
                            }
                            if (bSame == true)
                            {
                                CustomMessageBox.Show("같은 이름의 서식가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                                tb.Text = tbBox.Text;
                                PageTemplateNameChangeCancel();
                                return;
                            }
                            else
                            {
                                // Unlike the Enter path, the template changed here is the one at
                                // the row's own position i, the row whose box was open. The new
                                // title exists only in memory until the next
                                // SavePageTemplateListToIni writes it.
                                if (papermode == 0)
                                    colPageTemplateScrap_P[i].strTitle = tbBox.Text = tb.Text.Trim();
                                else if (papermode == 1)
                                    colPageTemplateScrap_L[i].strTitle = tbBox.Text = tb.Text.Trim();
                            }
                            // The box is closed here only after a successful rename; the other
                            // paths rely on PageTemplateNameChangeCancel to close it.
                            tb.Visibility = Visibility.Collapsed;
                            tbBox.Visibility = Visibility.Visible;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The menu item opens the rename box directly, without the double-click flag.
        /// </summary>
        private void ModifyPageTemplateTitle_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ModifyPageTemplateTitle();
        }
        private void CopyPageTemplateTitle_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no row is selected.
            PageTemplateScrap pt = lbPageTemplate.SelectedItem as PageTemplateScrap;
            if (pt == null) return;
            // Copy names start as "<title>_복사본" and get "(1)", "(2)" and so on until unique. The
            // numbers are capped at 100, after which the last tried name is offered anyway.
            string strTitle = pt.strTitle + "_복사본";
            string copyTitle = strTitle;
            bool bSame = false;
            // The first loop pass tests the bare suffix; numbering starts only after a clash. For
            // example, if "A_복사본" exists, the next try is "A_복사본(1)".
            int count = 1;
            // Example: if "A_복사본" and "A_복사본(1)" both exist, the first pass clashes and moves to
            // "(1)", the second clashes and moves to "(2)", and the third pass finds "A_복사본(2)"
            // free.
            while (true)
            {
                bSame = false;
                if (papermode == 0)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                    {
                        if (pg.strTitle == copyTitle)
                        {
                            bSame = true;
                            break;
                        }
                    }
                }
                else if (papermode == 1)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                    {
                        if (pg.strTitle == copyTitle)
                        {
                            bSame = true;
                            break;
                        }
                    }
                }
                // After 100 numbered clashes the loop stops with "A_복사본(100)" even if that name is
                // taken. The check after the dialog then rejects it unless the user edits it.
                if (bSame && count <= 100)
                {
                    copyTitle = strTitle + "(" + count + ")";
                    count++;
                    continue;
                }
                else
                {
                    strTitle = copyTitle;
                    break;
                }
            }
            // The user may edit the suggested name. The result is checked again for duplicates
            // before copying.
            TextValueChangeWindow window = new TextValueChangeWindow("서식 양식명 입력", strTitle, "추가");
            window.Owner = this;
            if (window.ShowDialog() == true)
            {
                // ResultText is used as returned, without trimming, so the duplicate check below
                // compares the exact text.
                strTitle = window.ResultText;
                if (papermode == 0)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                    {
                        if (pg.strTitle == strTitle)
                        {
                            CustomMessageBox.Show("같은 이름의 서식양식이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                            return;
                        }
                    }
                }
                else if (papermode == 1)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                    {
                        if (pg.strTitle == strTitle)
                        {
                            CustomMessageBox.Show("같은 이름의 서식양식이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                            return;
                        }
                    }
                }
                // The copy is made from the source template's archive on disk, so edits to that
                // template made since the last save are not part of the copy.
                CopyPageTemplate(pt, strTitle);
            }
        }

        /// <summary>
        /// Copies a template's archive under a new GUID name, appends it to the current mode's INI
        /// list as the selected entry, and reloads everything from disk.
        /// </summary>
        public void CopyPageTemplate(PageTemplateScrap _cover, string _ptname)
        {
            // This is the same per-user folder as saveFolder, built again from the paths.
            string strDir = window.li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
            // A GUID name keeps the copy from colliding with any archive already in the folder.
            string strNewPtzFileName = new Util().MakeGUID() + ".ptz";
            try
            {
                // The wait cursor is reset on both the success path and the failure path below.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                string strSavePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + strNewPtzFileName.Replace(".ptz", "");
                // The temp target is cleared first so files from an earlier extraction under the
                // same name cannot leak into the copy.
                if (Directory.Exists(strSavePath))
                    Directory.Delete(strSavePath, true);

                // The source archive is extracted with the same password the loader uses, into the
                // freshly cleared temp folder.
                using (ZipFile zipFile = ZipFile.Read(strDir + System.IO.Path.DirectorySeparatorChar + _cover.strPtzFileName))
                {
                    foreach (var b in zipFile)
                    {
                        b.ExtractWithPassword(strSavePath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }
                // The XML entry is renamed to match the new archive name. The loader finds it only
                // by that pairing.
                File.Copy(strSavePath + System.IO.Path.DirectorySeparatorChar + _cover.strPtzFileName.Replace(".ptz", ".ptf")
                        , strSavePath + System.IO.Path.DirectorySeparatorChar + strNewPtzFileName.Replace(".ptz", ".ptf"));
                File.Delete(strSavePath + System.IO.Path.DirectorySeparatorChar + _cover.strPtzFileName.Replace(".ptz", ".ptf"));


                // Only the current mode's INI entries change. The other mode's sections stay as
                // the last save wrote them.
                if (papermode == 0)
                {
                    // The new entry goes at the end. For example, with 4 templates it is written
                    // as section "…04" and the count becomes 5.
                    int index = colPageTemplateScrap_P.Count;
                    ini.SetString("PageTemplate_P", "Count", (index + 1).ToString());
                    ini.SetString("PageTemplateList_P" + index.ToString("D2"), "Name", _ptname);
                    ini.SetString("PageTemplateList_P" + index.ToString("D2"), "File", strNewPtzFileName);
                    ini.SetString("SelectPageTemplate_P", "Name", _ptname);
                    ini.SetString("SelectPageTemplate_P", "File", strNewPtzFileName);
                }

                else if (papermode == 1)
                {
                    int index = colPageTemplateScrap_L.Count;
                    ini.SetString("PageTemplate_L", "Count", (index + 1).ToString());
                    ini.SetString("PageTemplateList_L" + index.ToString("D2"), "Name", _ptname);
                    ini.SetString("PageTemplateList_L" + index.ToString("D2"), "File", strNewPtzFileName);
                    ini.SetString("SelectPageTemplate_L", "Name", _ptname);
                    ini.SetString("SelectPageTemplate_L", "File", strNewPtzFileName);
                }

                // Entry names use the same encoding as the other archives built here.
                System.Text.Encoding ksc5601 = System.Text.Encoding.GetEncoding(51949);
                // The new archive is built from the whole extracted folder, with the renamed XML
                // and the ScrapArticle folder together, and saved into the per-user folder under
                // the new name.
                using (ZipFile zipFile = new ZipFile(strNewPtzFileName, ksc5601))
                {
                    zipFile.AddDirectory(strSavePath);
                    zipFile.Save(strDir + System.IO.Path.DirectorySeparatorChar + strNewPtzFileName);
                }

                // Reloading rebuilds both lists from the INI, so the copy appears and becomes the
                // selection by its title.
                PageTemplateListInit();
                // The cursor is restored only after the reload, so the wait cursor covers
                // extraction, zipping and the full list rebuild.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            catch (Exception ee)
            {
                // Failures are only traced, so the user sees no message when a copy fails.
                System.Diagnostics.Trace.WriteLine(ee.Message);
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Swaps the selected row's label for its edit box, prefilled and fully selected. The edit
        /// box's visibility handler records the old name for the later comparison.
        /// </summary>
        private void ModifyPageTemplateTitle()
        {
            // Acts only on the selected row, and only when its container has been generated.
            ListBoxItem item = lbPageTemplate.ItemContainerGenerator.ContainerFromItem(lbPageTemplate.SelectedItem) as ListBoxItem;
            if (item != null)
            {
                TextBlock tbBox = FindVisualChild<TextBlock>(item);
                tbBox.Visibility = Visibility.Collapsed;
                TextBox tb = FindVisualChild<TextBox>(item);
                // The box is filled before it is made visible. The IsVisibleChanged handler reads
                // the box text as the old name at the moment it becomes visible.
                tb.Text = tbBox.Text;
                tb.Visibility = Visibility.Visible;
                // Both focus calls put the caret in the box, so typing and Enter go straight to
                // it.
                tb.Focus();
                tb.SelectAll();
                Keyboard.Focus(tb);
            }
        }
        /// <summary>
        /// Marks the highlighted template as the one to use. The name is written to the INI, then
        /// the lists are saved again without upload.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            // Every template of the mode is visited, clearing each flag and setting it again only
            // on a title match.
            PageTemplateScrap pg = lbPageTemplate.SelectedItem as PageTemplateScrap;
            if (papermode == 0)
            {
                for (int i = 0; i < colPageTemplateScrap_P.Count; i++)
                {
                    colPageTemplateScrap_P[i].bIsSelected = false;
                    // Matching is by title, so with duplicate titles every match is marked and the
                    // last one's file is recorded.
                    if ((colPageTemplateScrap_P[i]).strTitle == pg.strTitle)
                    {
                        (colPageTemplateScrap_P[i]).bIsSelected = true;
                        ini.SetString("SelectPageTemplate_P", "Name", (colPageTemplateScrap_P[i]).strTitle);
                        // The file name comes from the INI at the same index. This assumes the INI
                        // order matches the list order, as SavePageTemplateListToIni writes it.
                        string strfname = ini.GetString("PageTemplateList_P" + i / 10 + (i % 10), "File");
                        ini.SetString("SelectPageTemplate_P", "File", strfname);
                    }
                }
            }
            else if (papermode == 1)
            {
                for (int i = 0; i < colPageTemplateScrap_L.Count; i++)
                {
                    colPageTemplateScrap_L[i].bIsSelected = false;
                    if ((colPageTemplateScrap_L[i]).strTitle == pg.strTitle)
                    {
                        (colPageTemplateScrap_L[i]).bIsSelected = true;
                        ini.SetString("SelectPageTemplate_L", "Name", (colPageTemplateScrap_L[i]).strTitle);
                        string strfname = ini.GetString("PageTemplateList_L" + i / 10 + (i % 10), "File");
                        ini.SetString("SelectPageTemplate_L", "File", strfname);
                    }
                }
            }
            // The save without upload rewrites all archives and the INI. It also writes the Select
            // section again from the bIsSelected flags, with the new file names.
            SavePageTemplateListToIni(false);
        }
        /// <summary>
        /// The row checkbox acts like a radio button. Clicking any box selects that template only,
        /// and the event is marked handled so the list does not react again.
        /// </summary>
        private void cbSelectedPageTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PageTemplateScrap pg;
                System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
                if (cb == null)
                {
                    e.Handled = true;
                    return;
                }
                // The row's DataContext is its template, which is how the click learns which
                // template to mark.
                pg = cb.DataContext as PageTemplateScrap;
                if (pg == null)
                {
                    e.Handled = true;
                    return;
                }
                if (papermode == 0)
                {
                    for (int i = 0; i < colPageTemplateScrap_P.Count; i++)
                    {
                        colPageTemplateScrap_P[i].bIsSelected = false;
                        if ((colPageTemplateScrap_P[i]).strTitle == pg.strTitle)
                        {
                            (colPageTemplateScrap_P[i]).bIsSelected = true;
                            ini.SetString("SelectPageTemplate_P", "Name", (colPageTemplateScrap_P[i]).strTitle);
                            string strfname = ini.GetString("PageTemplateList_P" + i / 10 + (i % 10), "File");
                            ini.SetString("SelectPageTemplate_P", "File", strfname);
                        }
                    }
                }
                else if (papermode == 1)
                {
                    for (int i = 0; i < colPageTemplateScrap_L.Count; i++)
                    {
                        colPageTemplateScrap_L[i].bIsSelected = false;
                        if ((colPageTemplateScrap_L[i]).strTitle == pg.strTitle)
                        {
                            (colPageTemplateScrap_L[i]).bIsSelected = true;
                            ini.SetString("SelectPageTemplate_L", "Name", (colPageTemplateScrap_L[i]).strTitle);
                            string strfname = ini.GetString("PageTemplateList_L" + i / 10 + (i % 10), "File");
                            ini.SetString("SelectPageTemplate_L", "File", strfname);
                        }
                    }
                }
                // The save runs before the list selection changes, so the canvas reload triggered
                // by the selection comes after the files are written.
                SavePageTemplateListToIni(false);
                // The clicked row is also made the list's selection, which loads its page onto the
                // canvas.
                if (lbPageTemplate.SelectedItem != pg)
                    lbPageTemplate.SelectedItem = pg;
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
            // The event is marked handled on every path, including after an exception.
            e.Handled = true;
        }
        private void DelPageTemplate_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            DelPageTemplate();
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            DelPageTemplate();
        }
        /// <summary>
        /// After confirmation the selected template is removed from the current mode's list. The
        /// last remaining template cannot be deleted.
        /// </summary>
        private void DelPageTemplate()
        {
            // Nothing changes unless the user answers Yes.
            MessageBoxResult result = CustomMessageBox.Show("선택한 서식를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER
                                                        , MessageBoxButton.YesNo, MessageBoxImage.Exclamation, true);
            if (result == MessageBoxResult.Yes)
            {
                // Matches are gathered first and removed afterwards, because the collection cannot
                // change while foreach walks it.
                ObservableCollection<PageTemplateScrap> _delcol = new ObservableCollection<PageTemplateScrap>();
                // The list's selected template is the one removed. Matching is by reference, so
                // another template with the same title is kept.
                PageTemplateScrap pt = lbPageTemplate.SelectedItem as PageTemplateScrap;
                if (papermode == 0)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_P)
                    {
                        if (pt == pg)
                            _delcol.Add(pg);
                    }
                    foreach (PageTemplateScrap pg in _delcol)
                    {
                        // The size check runs before removal, so the list never drops below one
                        // template.
                        if (colPageTemplateScrap_P.Count <= 1)
                        {
                            CustomMessageBox.Show("선택된 서식가 없습니다.", Default.MESSAGEBOX_HEADER
                                                                        , MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                            return;
                        }
                        // Removal touches only the in-memory list. The INI and the archive folder
                        // change on the next SavePageTemplateListToIni.
                        colPageTemplateScrap_P.Remove(pg);
                        // If the removed one was the used template, the first template takes over
                        // that role.
                        if (pt.bIsSelected)
                            colPageTemplateScrap_P[0].bIsSelected = true;
                    }
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                    // Selection moves to the previous item, clamped at 0.
                    nCurSelectIndex_P--;
                    // For example, with the index at 3 the template at position 2 is shown next.
                    // With the index at 0 it drops to -1 and is clamped back to 0.
                    if (nCurSelectIndex_P <= 0)
                    {
                        nCurSelectIndex_P = 0;
                    }
                    else if (nCurSelectIndex_P >= colPageTemplateScrap_P.Count)
                    {
                        nCurSelectIndex_P = colPageTemplateScrap_P.Count;
                    }
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_P[nCurSelectIndex_P];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_P[nCurSelectIndex_P].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.colScrapArticle)
                    {
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.LoadArticle(da);
                    }
                }
                else if (papermode == 1)
                {
                    foreach (PageTemplateScrap pg in colPageTemplateScrap_L)
                    {
                        if (pt == pg)
                            _delcol.Add(pg);
                    }
                    foreach (PageTemplateScrap pg in _delcol)
                    {
                        if (colPageTemplateScrap_L.Count <= 1)
                        {
                            CustomMessageBox.Show("선택된 서식가 없습니다.", Default.MESSAGEBOX_HEADER
                                                                        , MessageBoxButton.OK, MessageBoxImage.Exclamation, true);
                            return;
                        }
                        colPageTemplateScrap_L.Remove(pg);
                        if (pt.bIsSelected)
                            colPageTemplateScrap_L[0].bIsSelected = true;
                    }
                    lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                    nCurSelectIndex_L--;
                    if (nCurSelectIndex_L <= 0)
                    {
                        nCurSelectIndex_L = 0;
                    }
                    else if (nCurSelectIndex_L >= colPageTemplateScrap_L.Count)
                    {
                        nCurSelectIndex_L = colPageTemplateScrap_L.Count;
                    }
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_L[nCurSelectIndex_L];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_L[nCurSelectIndex_L].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.colScrapArticle)
                    {
                        //스크랩기사로딩 / 원본스크랩페이지 추가안됨
                        colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.LoadArticle(da);
                    }
                }
            }
        }
        /// <summary>
        /// Takes a new background as the current one. Equal values are ignored.
        /// </summary>
        public void SetScrapBackground(ScrapBackground _scrapBackground)
        {
            if (_scrapBackground.Equals(scrapBackground)) return;
            scrapBackground = _scrapBackground;
            MultiBinding multiBinding = new MultiBinding();
            Binding bn = new Binding("strPageTemplateVerImagePath")
            {
                Source = scrapBackground,
            };
            multiBinding.Bindings.Add(bn);
            bn = new Binding("strPageTemplateHorImagePath")
            {
                Source = scrapBackground,
            };
            multiBinding.Bindings.Add(bn);
        }
        private void btnBackground_Click(object sender, RoutedEventArgs e)
        {
            // Each mode needs at least one template before a background can be chosen.
            if (papermode == 0)
            {
                if (colPageTemplateScrap_P.Count < 1)
                {
                    CustomMessageBox.Show("배경을 삽입할 서식가 없습니다.", "배경 설정", MessageBoxButton.OK, true);
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "이미지 파일 (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
                bool? result = openFileDialog.ShowDialog(this);
                if (result == true)
                {
                    //확장자
                    string strFileExt = Path.GetExtension(openFileDialog.FileName);
                    // The chosen file is copied into the shared article folder under a GUID name,
                    // keeping its extension. The template then refers only to that copy.
                    string strFilePath = (window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + strFileExt);
                    // Overwriting is allowed, although a fresh GUID name means no existing file is
                    // expected.
                    File.Copy(openFileDialog.FileName, strFilePath, true);
                    // Portrait backgrounds use the vertical path, landscape ones the horizontal
                    // path. The image goes to scrapBackground, which may belong to a template
                    // other than the one shown.
                    scrapBackground.strPageTemplateVerImagePath = strFilePath;
                }
            }
            else if (papermode == 1)
            {
                if (colPageTemplateScrap_L.Count < 1)
                {
                    CustomMessageBox.Show("배경을 삽입할 서식가 없습니다.", "배경 설정", MessageBoxButton.OK, true);
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "이미지 파일 (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
                bool? result = openFileDialog.ShowDialog(this);
                if (result == true)
                {
                    //확장자
                    string strFileExt = Path.GetExtension(openFileDialog.FileName);
                    string strFilePath = (window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + strFileExt);
                    File.Copy(openFileDialog.FileName, strFilePath, true);
                    scrapBackground.strPageTemplateHorImagePath = strFilePath;
                }
            }
        }
        private void btnCleanBackImg_Click(object sender, RoutedEventArgs e)
        {
            // Clearing sets the path to an empty string. SavePtf skips empty paths, so the
            // background is not packed.
            if (scrapBackground == null) return;
            if (papermode == 0)
            {
                scrapBackground.strPageTemplateVerImagePath = "";
            }
            else if (papermode == 1)
            {
                scrapBackground.strPageTemplateHorImagePath = "";
            }
        }
        // Edit Panel2 Event Handle
        //이미지를 삽입. 크기는 원본크기로 제한
        private void btnImage_Click(object sender, RoutedEventArgs e)
        {
            AdddImageArticleOnPageTemplate();
        }
        /// <summary>
        /// Adds a picture, shrunk if needed to fit inside the page margins, and centred within
        /// them.
        /// </summary>
        public void AdddImageArticleOnPageTemplate()
        {
            // Nothing is added when the file dialog is cancelled.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "이미지 파일 (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
            bool? result = openFileDialog.ShowDialog(this);
            if (result != true)
                return;
            //이미지삽입
            string strImagePath = openFileDialog.FileName;
            string strDate = DateTime.Now.ToString("yyyyMMdd");
            string strTitle = "이미지";
            double ratio = 0;

            if (papermode == 0)
            {
                ratio = colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.ScrapEditViewRatio;
            }
            else if (papermode == 1)
            {
                ratio = colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.ScrapEditViewRatio;
            }
            double ratioWidth = 1;
            double ratioHeight = 1;
            // The image article is dated today and titled with a fixed label.
            Article article = new Article(window.si, window, ArticleMode.ImageArticle, strDate, strTitle);
            article.isPageTemplate = true;
            // A false return from SetImageArticleData means the file could not be used, and
            // nothing is added.
            if (article.SetImageArticleData(strImagePath, true) == false)
                return;

            // The article is added to the current template's page first, so the sizing and
            // positioning below act on the page article just created.
            if (papermode == 0)
            {
                // Page size and margins come from the current template's page, so the same image
                // is fitted and centred differently in portrait and landscape.
                Size pageSize = new Size(colPageTemplateScrap_P[nCurSelectIndex_P].sp.nPageSizeWidth, colPageTemplateScrap_P[nCurSelectIndex_P].sp.nPageSizeHeight);
                FennevelArticle da = article.PageTemplateEditAddFennevelAritcleAndPageEx(this, colPageTemplateScrap_P[nCurSelectIndex_P].sp, -1, null);
                da.IsPageTemplateArticle = true;
                double width = article.sizeOrgArticlePixel.Width;
                // Scale factors start at 1 and drop below 1 only when the image is larger than the
                // space between margins.
                if (pageSize.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Width < width)
                    ratioWidth = (pageSize.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Width) / width;

                double height = article.sizeOrgArticlePixel.Height;
                if (pageSize.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Height < height)
                    ratioHeight = (pageSize.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Height) / height;

                // The smaller factor is used for both sides to keep the aspect ratio. For example,
                // with a 700 wide area, a 1400 x 700 image and a 1000 high area, the factors are
                // 0.5 and 1, so 0.5 applies and the image becomes 700 x 350.
                double scale = 1;
                if (ratioWidth > ratioHeight)
                    scale = ratioHeight;
                else
                    scale = ratioWidth;
                width *= scale;
                height *= scale;

                // The flag is off while size and position are set, then back on after LoadArticle.
                // This is the same pattern as loading from XML.
                da.bAddScrapPageWork = false;
                da.sizeOnPagePixel = new Size(width, height);
                da.bShowFennevelArticleData = false;
                // Centred inside the margins: (area - width) / 2 + left margin. With a 793 page,
                // margins of 50 each and a 300 wide image, this gives (693 - 300) / 2 + 50 =
                // 246.5.
                double posX = (pageSize.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Width - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Width - width) / 2 + colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Width;
                double posY = (pageSize.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Height - colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetRightBottom.Height - height) / 2 + colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Height;
                da.pointOnPagePixel = new Point(posX, posY);
                dCanvas.LoadArticle(da);
                da.bAddScrapPageWork = true;
            }
            else if (papermode == 1)
            {
                Size pageSize = new Size(colPageTemplateScrap_L[nCurSelectIndex_L].sp.nPageSizeWidth, colPageTemplateScrap_L[nCurSelectIndex_L].sp.nPageSizeHeight);
                FennevelArticle da = article.PageTemplateEditAddFennevelAritcleAndPageEx(this, colPageTemplateScrap_L[nCurSelectIndex_L].sp, -1, null);
                da.IsPageTemplateArticle = true;
                double width = article.sizeOrgArticlePixel.Width;
                if (pageSize.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Width < width)
                    ratioWidth = (pageSize.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Width) / width;

                double height = article.sizeOrgArticlePixel.Height;
                if (pageSize.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Height < height)
                    ratioHeight = (pageSize.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Height) / height;

                double scale = 1;
                if (ratioWidth > ratioHeight)
                    scale = ratioHeight;
                else
                    scale = ratioWidth;
                width *= scale;
                height *= scale;

                da.bAddScrapPageWork = false;
                da.sizeOnPagePixel = new Size(width, height);
                da.bShowFennevelArticleData = false;
                double posX = (pageSize.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Width - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Width - width) / 2 + colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Width;
                double posY = (pageSize.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Height - colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetRightBottom.Height - height) / 2 + colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Height;
                da.pointOnPagePixel = new Point(posX, posY);
                dCanvas.LoadArticle(da);
                da.bAddScrapPageWork = true;
            }
        }
        private void btnCleanImg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The delete button acts on the current template's selection. With papermode
                // outside 0 and 1 nothing happens.
                if (papermode == 0)
                {
                    // Each pass deletes all selected articles via the canvas, so the loop body
                    // does not use da.
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        dCanvas.DeleteSelectedFennevelArticle();
                    }
                }
                else if (papermode == 1)
                {
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        dCanvas.DeleteSelectedFennevelArticle();
                    }
                }
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        // Edit Panel3 Event Handle
        private void btnTextBox_Click(object sender, RoutedEventArgs e)
        {
            AddTextBoxOnPageTemplate();
        }
        /// <summary>
        /// Defaults give a 20-pixel "맑은 고딕" box at the top-left margin. Non-zero posX and posY
        /// override that position.
        /// </summary>
        public void AddTextBoxOnPageTemplate(string contents = "내용을 입력해주세요."
                                     , string fontname = "맑은 고딕"
                                     , float fontsize = 20
                                     , double posX = 0
                                     , double posY = 0
                                     , bool bBold = false)
        {
            // One timestamp feeds both the date string and the title.
            DateTime date = DateTime.Now;
            string strDate = date.ToString("yyyyMMdd");
            // The format string contains no date specifiers that apply here, so it becomes the
            // literal title text.
            string tmptitle = date.ToString("글상자");
            // The canvas view ratio is read once, and both position coordinates are multiplied by
            // it below.
            double ratio = dCanvas.ScrapEditViewRatio;
            System.Drawing.Font tempFont = null;
            // Font sizes are in pixels, matching the GraphicsUnit used when fonts are changed
            // later.
            if (bBold)
                tempFont = new System.Drawing.Font(fontname, fontsize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            else
                tempFont = new System.Drawing.Font(fontname, fontsize, System.Drawing.GraphicsUnit.Pixel);
            // The box is sized to the text after placeholders have been replaced with today's
            // values, so a date placeholder reserves room for the real date.
            SizeF sizeF1 = GetStringBound(contents, tempFont);
            // New boxes always start with opaque black text.
            System.Windows.Media.Color fontcolor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);

            if (papermode == 0)
            {
                Article article = new Article(window.si, window, ArticleMode.TextBoxArticle, strDate, tmptitle);
                article.isPageTemplate = true;
                // The position passed in is the template's top-left margin, truncated to whole
                // pixels. posX and posY fall back to article.ptTBPosition below when they are 0.
                article.SetTextBoxArticleData(contents, tempFont, fontcolor, new Size(sizeF1.Width, sizeF1.Height)
                                             , new Point((int)colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Width, (int)colPageTemplateScrap_P[nCurSelectIndex_P].sp.OffsetLeftTop.Height)
                                             , fontsize, 1, 1, false, System.Windows.Media.Colors.Black, 0);
                FennevelArticle da = article.PageTemplateEditAddFennevelAritcleAndPageEx(this, colPageTemplateScrap_P[nCurSelectIndex_P].sp, -1, null);
                da.IsPageTemplateArticle = true;
                da.bAddScrapPageWork = false;
                // The page article takes its size from the article's szTB after
                // SetTextBoxArticleData has run.
                da.sizeOnPagePixel = article.szTB;
                da.bShowFennevelArticleData = false;
                // Zero means "use the default", so an explicit position of exactly 0 cannot be
                // requested.
                if (posX == 0)
                    posX = article.ptTBPosition.X;
                if (posY == 0)
                    posY = article.ptTBPosition.Y;
                // Position is scaled by the canvas view ratio. For example, posX 227 at ratio 0.5
                // places the box at 113.5.
                da.pointOnPagePixel = new Point(posX * ratio, posY * ratio);
                dCanvas.LoadArticle(da);
                da.bAddScrapPageWork = true;
            }
            else if (papermode == 1)
            {
                Article article = new Article(window.si, window, ArticleMode.TextBoxArticle, strDate, tmptitle);
                article.isPageTemplate = true;
                article.SetTextBoxArticleData(contents, tempFont, fontcolor, new Size(sizeF1.Width, sizeF1.Height)
                                             , new Point((int)colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Width, (int)colPageTemplateScrap_L[nCurSelectIndex_L].sp.OffsetLeftTop.Height)
                                             , fontsize, 1, 1, false, System.Windows.Media.Colors.Black, 0);
                FennevelArticle da = article.PageTemplateEditAddFennevelAritcleAndPageEx(this, colPageTemplateScrap_L[nCurSelectIndex_L].sp, -1, null);
                da.IsPageTemplateArticle = true;
                da.bAddScrapPageWork = false;
                da.sizeOnPagePixel = article.szTB;
                da.bShowFennevelArticleData = false;
                if (posX == 0)
                    posX = article.ptTBPosition.X;
                if (posY == 0)
                    posY = article.ptTBPosition.Y;
                da.pointOnPagePixel = new Point(posX * ratio, posY * ratio);
                dCanvas.LoadArticle(da);
                da.bAddScrapPageWork = true;
            }
        }
        private void btnCleanText_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This handler does not filter by article type; what is removed is decided by the
                // canvas delete call.
                if (papermode == 0)
                {
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        dCanvas.DeleteSelectedFennevelArticle();
                    }
                }
                else if (papermode == 1)
                {
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        dCanvas.DeleteSelectedFennevelArticle();
                    }
                }
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        //치환 기호(%%날짜%%, %%yyyy%% 등등 ~WK 까지)를 화면에 표시될 string으로 치환한 뒤 그 크기를 구하는 기능
        public SizeF GetStringBound(string text, System.Drawing.Font font)
        {
            // Today is read once, so every placeholder in one call uses the same day.
            DateTime toDay = DateTime.Today;
            //[예제]
            //yyyy년 MM월 dd일 (ddd요일)     -> 2012년 07월 03일 (화요일)
            //yyyy-MM-dd(WK)                  -> 2012-07-03(화)
            //yyyy.MM.dd(WK)                  -> 2012.07.03(화)            
            //MM/dd-yyyy(WK)                  -> 07/03/2012(화)
            //d/M/yy(WH)                      -> 3/7/12(火)
            //[변환치환기능]
            //%%날짜%%                        -> yyyy년 MM월 dd일
            if (text.Contains("%%날짜%%"))
                text = text.Replace("%%날짜%%", toDay.ToString("yyyy년 MM월 dd일"));

            //%%yyyy%% 또는 %%YYYY%% 치환                   -> yyyy
            if (text.Contains("%%yyyy%%") || text.Contains("%%YYYY%%"))
            {
                text = text.Replace("%%yyyy%%", toDay.ToString("yyyy"));
                text = text.Replace("%%YYYY%%", toDay.ToString("yyyy"));
            }

            //%%mm%%, %%MM%% 치환  ex) 07              -> MM
            if (text.Contains("%%mm%%") || text.Contains("%%MM%%"))
            {
                // Both spellings give the two-digit month; the lower-case mm means month here, not
                // minutes.
                text = text.Replace("%%mm%%", toDay.ToString("MM"));
                text = text.Replace("%%MM%%", toDay.ToString("MM"));
            }
            //%%MMM%%치환  ex) Jul                     -> MMM (영어)
            if (text.Contains("%%MMM%%"))
                text = text.Replace("%%MMM%%", toDay.ToString("MMM", new CultureInfo("en-US")));

            //%%dd%%, %%DD%% 치환 ex) 03                -> dd
            if (text.Contains("%%dd%%") || text.Contains("%%DD%%"))
            {
                // Both spellings give the two-digit day, so the 3rd becomes "03".
                text = text.Replace("%%dd%%", toDay.ToString("dd"));
                text = text.Replace("%%DD%%", toDay.ToString("dd"));
            }
            //%%m%%, %%M%% 치환   ex) 7                -> m
            if (text.Contains("%%m%%") || text.Contains("%%M%%"))
            {
                // "%M" is the one-letter custom format; a bare "M" would be read as the month-day
                // standard pattern. July gives "7".
                text = text.Replace("%%m%%", toDay.ToString("%M"));
                text = text.Replace("%%M%%", toDay.ToString("%M"));
            }
            //%%d%%, %%D%% 치환   ex) 3                -> d
            if (text.Contains("%%d%%") || text.Contains("%%D%%"))
            {
                // For the same reason "%d" is used for the unpadded day, so the 3rd gives "3".
                text = text.Replace("%%d%%", toDay.ToString("%d"));
                text = text.Replace("%%D%%", toDay.ToString("%d"));
            }

            //%%요일%% 치환                           -> ddd요일
            if (text.Contains("%%요일%%"))
                text = text.Replace("%%요일%%", toDay.ToString("ddd요일", new CultureInfo("ko-KR")));

            //%%week%%, %%WEEK%%                   -> ddd       ex) 화
            if (text.Contains("%%week%%") || text.Contains("%%WEEK%%"))
            {
                // Korean weekday abbreviations come from the ko-KR culture whatever the machine's
                // culture is.
                text = text.Replace("%%week%%", toDay.ToString("ddd", new CultureInfo("ko-KR")));
                text = text.Replace("%%WEEK%%", toDay.ToString("ddd", new CultureInfo("ko-KR")));
            }

            //%%WK%%     -> ddd  ex) 화
            if (text.Contains("%%WK%%"))
                text = text.Replace("%%WK%%", toDay.ToString("ddd", new CultureInfo("ko-KR")));
            //%%WE%%     -> ddd  ex) Tue
            if (text.Contains("%%WE%%"))
                text = text.Replace("%%WE%%", toDay.ToString("ddd", new CultureInfo("en-US")));
            //%%WH%%     -> ddd  ex) 火
            if (text.Contains("%%WH%%"))
                text = text.Replace("%%WH%%", toDay.ToString("ddd", new CultureInfo("ja-JP")));

            // The page number is measured as "1"; a multi-digit page number will be wider than the
            // box measured here.
            if (text.Contains("%%PAPER_INDEX%%"))
                text = text.Replace("%%PAPER_INDEX%%", "1");

            // The bitmap exists only to get a Graphics for measuring; its 100 x 50 size does not
            // limit the result.
            Bitmap b = new Bitmap(100, 50);
            Graphics g = Graphics.FromImage(b);
            // MeasureString adds a little padding around the text, so the box is slightly larger
            // than the drawn glyphs.
            SizeF nsize = g.MeasureString(text, font);
            // The measured SizeF is a plain value, so it stays valid after the bitmap and Graphics
            // are disposed.
            b.Dispose();
            g.Dispose();
            b = null;
            g = null;
            return nsize;
        }
        /// <summary>
        /// Each keystroke copies the whole text into every selected text box article. The shown
        /// text is rebuilt so placeholders display as values.
        /// </summary>
        private void tbTextBoxArticleEditContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every change of the edit box, including changes made in code, such as the
            // placeholder buttons setting Text.
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    // Every selected page article must have ParentArticle set. Only text box
                    // articles are changed and the others are passed over.
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            // A match by type name finds the first child whose class is exactly
                            // TextBox; derived types are not matched.
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                da.ParentArticle.strTBText = tbTextBoxArticleEditContent.Text;
                                (ui as System.Windows.Controls.TextBox).Text = da.ParentArticle.GetTextBoxArticleString("", da, false, false);
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                da.ParentArticle.strTBText = tbTextBoxArticleEditContent.Text;
                                (ui as System.Windows.Controls.TextBox).Text = da.ParentArticle.GetTextBoxArticleString("", da, false, false);
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void comboFonts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                // A negative index means nothing is picked, for example after
                                // ResetButtonState, and nothing changes then.
                                if (comboFonts.SelectedIndex >= 0)
                                {
                                    (ui as System.Windows.Controls.TextBox).FontFamily = new System.Windows.Media.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString());
                                    // Only the family changes; size and style are carried over
                                    // from the current font.
                                    da.ParentArticle.ftTBFont = new System.Drawing.Font(new System.Drawing.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString()), da.ParentArticle.ftTBFont.Size, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                if (comboFonts.SelectedIndex >= 0)
                                {
                                    (ui as System.Windows.Controls.TextBox).FontFamily = new System.Windows.Media.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString());
                                    da.ParentArticle.ftTBFont = new System.Drawing.Font(new System.Drawing.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString()), da.ParentArticle.ftTBFont.Size, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        private void comboFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, as after ResetButtonState, changes nothing.
            if (comboFontSize.SelectedItem != null)
            {
                if (papermode == 0)
                {
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                        {
                            foreach (UIElement ui in da.MainGrid.Children)
                            {
                                if (ui.GetType().Name.Equals("TextBox"))
                                {
                                    // Font size comes from the CBItem value, not the index.
                                    CBItem cbi = comboFontSize.SelectedItem as CBItem;
                                    (ui as System.Windows.Controls.TextBox).FontSize = cbi.fontSize;
                                    // The same number is used for the WPF FontSize and for the
                                    // GDI+ font in pixels, so both describe the text at one size;
                                    // family and style come from the current font.
                                    da.ParentArticle.ftTBFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, cbi.fontSize, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (papermode == 1)
                {
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                    {
                        if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                        {
                            foreach (UIElement ui in da.MainGrid.Children)
                            {
                                if (ui.GetType().Name.Equals("TextBox"))
                                {
                                    CBItem cbi = comboFontSize.SelectedItem as CBItem;
                                    (ui as System.Windows.Controls.TextBox).FontSize = cbi.fontSize;
                                    da.ParentArticle.ftTBFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, cbi.fontSize, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void comboColors_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                // Each matching box gets its own brush built from the colour's
                                // text form.
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                BrushConverter bc = new BrushConverter();
                                // The colour goes through its string form, "#AARRGGBB", to build
                                // the brush.
                                tb.Foreground = (Brush)bc.ConvertFromString(comboColors.Color.ToString());
                                da.ParentArticle.colTBText = comboColors.Color;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                BrushConverter bc = new BrushConverter();
                                tb.Foreground = (Brush)bc.ConvertFromString(comboColors.Color.ToString());
                                da.ParentArticle.colTBText = comboColors.Color;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the four channels one to one between GDI+ and WPF colours.
        /// </summary>
        public System.Windows.Media.Color ToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        private void btnAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            // The six layout buttons hand the work to the current template's canvas, which moves
            // its selected articles.
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_HorAlignLeft();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_HorAlignLeft();
            }
        }
        private void btnAlignCenter_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_HorAlignCenter();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_HorAlignCenter();
            }
        }
        private void btnAlignRight_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_HorAlignRight();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_HorAlignRight();
            }
        }
        private void btnAlignTop_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_VerAlignTop();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_VerAlignTop();
            }
        }
        private void btnAlignMiddle_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_VerAlignCenter();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_VerAlignCenter();
            }
        }
        private void btnAlignBottom_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.SelectedFennevelArticles_VerAlignBottom();
            }
            else if (papermode == 1)
            {
                colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.SelectedFennevelArticles_VerAlignBottom();
            }
        }
        /// <summary>
        /// The selected-state button is shown for the chosen horizontal alignment and the other two
        /// are reset. The panel always reflects the last article changed.
        /// </summary>
        private void btnLeftAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Left;
                                // Both the live TextBox and the article are updated, so the
                                // alignment shows at once and also stays on the article.
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Left;
                                btnLeftAlignText.Visibility = Visibility.Collapsed;
                                btnSelectLeftAlignText.Visibility = Visibility.Visible;
                                btnCenterAlignText.Visibility = Visibility.Visible;
                                btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                                btnRightAlignText.Visibility = Visibility.Visible;
                                btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Left;
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Left;
                                btnLeftAlignText.Visibility = Visibility.Collapsed;
                                btnSelectLeftAlignText.Visibility = Visibility.Visible;
                                btnCenterAlignText.Visibility = Visibility.Visible;
                                btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                                btnRightAlignText.Visibility = Visibility.Visible;
                                btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnCenterAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Center;
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Center;
                                btnLeftAlignText.Visibility = Visibility.Visible;
                                btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                                btnCenterAlignText.Visibility = Visibility.Collapsed;
                                btnSelectCenterAlignText.Visibility = Visibility.Visible;
                                btnRightAlignText.Visibility = Visibility.Visible;
                                btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Center;
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Center;
                                btnLeftAlignText.Visibility = Visibility.Visible;
                                btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                                btnCenterAlignText.Visibility = Visibility.Collapsed;
                                btnSelectCenterAlignText.Visibility = Visibility.Visible;
                                btnRightAlignText.Visibility = Visibility.Visible;
                                btnSelectRightAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnRightAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Right;
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Right;
                                btnLeftAlignText.Visibility = Visibility.Visible;
                                btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                                btnCenterAlignText.Visibility = Visibility.Visible;
                                btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                                btnRightAlignText.Visibility = Visibility.Collapsed;
                                btnSelectRightAlignText.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).HorizontalContentAlignment = HorizontalAlignment.Right;
                                da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Right;
                                btnLeftAlignText.Visibility = Visibility.Visible;
                                btnSelectLeftAlignText.Visibility = Visibility.Collapsed;
                                btnCenterAlignText.Visibility = Visibility.Visible;
                                btnSelectCenterAlignText.Visibility = Visibility.Collapsed;
                                btnRightAlignText.Visibility = Visibility.Collapsed;
                                btnSelectRightAlignText.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnTopAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Top;
                                // Vertical alignment follows the same pattern: the box's content
                                // alignment changes at once and alignVerTBTextBox keeps the value
                                // on the article.
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Top;
                                btnTopAlignText.Visibility = Visibility.Collapsed;
                                btnSelectTopAlignText.Visibility = Visibility.Visible;
                                btnMiddleAlignText.Visibility = Visibility.Visible;
                                btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnBottomAlignText.Visibility = Visibility.Visible;
                                btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Top;
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Top;
                                btnTopAlignText.Visibility = Visibility.Collapsed;
                                btnSelectTopAlignText.Visibility = Visibility.Visible;
                                btnMiddleAlignText.Visibility = Visibility.Visible;
                                btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnBottomAlignText.Visibility = Visibility.Visible;
                                btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnMiddleAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Center;
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Center;
                                btnTopAlignText.Visibility = Visibility.Visible;
                                btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                                btnMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnSelectMiddleAlignText.Visibility = Visibility.Visible;
                                btnBottomAlignText.Visibility = Visibility.Visible;
                                btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Center;
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Center;
                                btnTopAlignText.Visibility = Visibility.Visible;
                                btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                                btnMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnSelectMiddleAlignText.Visibility = Visibility.Visible;
                                btnBottomAlignText.Visibility = Visibility.Visible;
                                btnSelectBottomAlignText.Visibility = Visibility.Collapsed;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnBottomAlignText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Bottom;
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Bottom;
                                btnTopAlignText.Visibility = Visibility.Visible;
                                btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                                btnMiddleAlignText.Visibility = Visibility.Visible;
                                btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnBottomAlignText.Visibility = Visibility.Collapsed;
                                btnSelectBottomAlignText.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                (ui as System.Windows.Controls.TextBox).VerticalContentAlignment = VerticalAlignment.Bottom;
                                da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Bottom;
                                btnTopAlignText.Visibility = Visibility.Visible;
                                btnSelectTopAlignText.Visibility = Visibility.Collapsed;
                                btnMiddleAlignText.Visibility = Visibility.Visible;
                                btnSelectMiddleAlignText.Visibility = Visibility.Collapsed;
                                btnBottomAlignText.Visibility = Visibility.Collapsed;
                                btnSelectBottomAlignText.Visibility = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Toggles bold on the WPF box, then rebuilds the GDI+ font from plain. Bold follows the
        /// toggle, while italic and underline are kept from the article's current font.
        /// </summary>
        private void btnBoldText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        // The font is rebuilt from family and size only, starting with no style,
                        // so XOR with each active flag simply adds that style.
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        // Only the first child of exact type TextBox is used for each article; its
                        // FontWeight decides whether this click turns bold on or off.
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                // Any weight other than Normal counts as bold, so a box with
                                // another weight is switched to Normal.
                                if (tb.FontWeight == FontWeights.Normal)
                                {
                                    tb.FontWeight = FontWeights.Bold;
                                    btnBoldText.Visibility = Visibility.Hidden;
                                    btnSelectBoldText.Visibility = Visibility.Visible;
                                    // The flags are static, so they are shared by all windows and
                                    // all selected articles. Italic and underline are read from
                                    // this article's font instead.
                                    bBold = true;
                                }
                                else
                                {
                                    tb.FontWeight = FontWeights.Normal;
                                    btnBoldText.Visibility = Visibility.Visible;
                                    btnSelectBoldText.Visibility = Visibility.Hidden;
                                    bBold = false;
                                }
                                // Example: clicking an italic, non-underlined article that is
                                // Normal weight gives Regular ^ Bold = Bold, then Bold ^ Italic =
                                // Bold | Italic, which replaces ftTBFont.
                                if (bBold == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (da.ParentArticle.ftTBFont.Italic)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (da.ParentArticle.ftTBFont.Underline)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                if (tb.FontWeight == FontWeights.Normal)
                                {
                                    tb.FontWeight = FontWeights.Bold;
                                    btnBoldText.Visibility = Visibility.Hidden;
                                    btnSelectBoldText.Visibility = Visibility.Visible;
                                    bBold = true;
                                }
                                else
                                {
                                    tb.FontWeight = FontWeights.Normal;
                                    btnBoldText.Visibility = Visibility.Visible;
                                    btnSelectBoldText.Visibility = Visibility.Hidden;
                                    bBold = false;
                                }
                                if (bBold == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (da.ParentArticle.ftTBFont.Italic)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (da.ParentArticle.ftTBFont.Underline)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnItalicText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                // As with bold, any style other than Normal, such as Oblique,
                                // counts as italic and is switched back to Normal.
                                if (tb.FontStyle == FontStyles.Normal)
                                {
                                    tb.FontStyle = FontStyles.Italic;
                                    btnItalicText.Visibility = Visibility.Hidden;
                                    btnSelectItalicText.Visibility = Visibility.Visible;
                                    bItalic = true;
                                }
                                else
                                {
                                    tb.FontStyle = FontStyles.Normal;
                                    btnItalicText.Visibility = Visibility.Visible;
                                    btnSelectItalicText.Visibility = Visibility.Hidden;
                                    bItalic = false;
                                }
                                // Here bold comes from the article's font and italic from the new
                                // flag, the mirror image of the bold handler.
                                if (da.ParentArticle.ftTBFont.Bold)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (bItalic == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (da.ParentArticle.ftTBFont.Underline)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                if (tb.FontStyle == FontStyles.Normal)
                                {
                                    tb.FontStyle = FontStyles.Italic;
                                    btnItalicText.Visibility = Visibility.Hidden;
                                    btnSelectItalicText.Visibility = Visibility.Visible;
                                    bItalic = true;
                                }
                                else
                                {
                                    tb.FontStyle = FontStyles.Normal;
                                    btnItalicText.Visibility = Visibility.Visible;
                                    btnSelectItalicText.Visibility = Visibility.Hidden;
                                    bItalic = false;
                                }
                                if (da.ParentArticle.ftTBFont.Bold)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (bItalic == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (da.ParentArticle.ftTBFont.Underline)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void btnUnderLineText_Click(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                // The test is a reference comparison with the shared
                                // TextDecorations.Underline collection. Only a box given that
                                // exact collection counts as underlined; anything else is switched
                                // to underlined.
                                if (tb.TextDecorations == TextDecorations.Underline)
                                {
                                    tb.TextDecorations = null;
                                    btnUnderLineText.Visibility = Visibility.Visible;
                                    btnSelectUnderLineText.Visibility = Visibility.Hidden;
                                    bUnderLine = false;
                                }
                                else
                                {
                                    tb.TextDecorations = TextDecorations.Underline;
                                    btnUnderLineText.Visibility = Visibility.Hidden;
                                    btnSelectUnderLineText.Visibility = Visibility.Visible;
                                    bUnderLine = true;
                                }
                                // Bold and italic come from the article's font and underline from
                                // the new flag.
                                if (da.ParentArticle.ftTBFont.Bold)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (da.ParentArticle.ftTBFont.Italic)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (bUnderLine == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        System.Drawing.Font tmpFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                if (tb.TextDecorations == TextDecorations.Underline)
                                {
                                    tb.TextDecorations = null;
                                    btnUnderLineText.Visibility = Visibility.Visible;
                                    btnSelectUnderLineText.Visibility = Visibility.Hidden;
                                    bUnderLine = false;
                                }
                                else
                                {
                                    tb.TextDecorations = TextDecorations.Underline;
                                    btnUnderLineText.Visibility = Visibility.Hidden;
                                    btnSelectUnderLineText.Visibility = Visibility.Visible;
                                    bUnderLine = true;
                                }
                                if (da.ParentArticle.ftTBFont.Bold)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Bold);
                                if (da.ParentArticle.ftTBFont.Italic)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Italic);
                                if (bUnderLine == true)
                                    tmpFont = new System.Drawing.Font(tmpFont, tmpFont.Style ^ System.Drawing.FontStyle.Underline);
                                da.ParentArticle.ftTBFont = tmpFont;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inserts the placeholder at the caret. When text is selected, only the selection is
        /// replaced by the placeholder.
        /// </summary>
        private void btnSignature1_Click(object sender, RoutedEventArgs e)
        {
            // SelectionStart is the caret when nothing is selected and the start of the selection
            // otherwise, so one index serves both branches.
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                // Example: in "ABCD" with "BC" selected, start 1 and length 2, the text becomes
                // "A%%날짜%%D".
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%날짜%%");
            }
            else
            {
                // Assigning Text raises TextChanged, which copies the new text into the selected
                // text box articles.
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%날짜%%");
            }
            // The caret moves to just after the inserted placeholder, based on the old caret
            // position.
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%날짜%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature2_Click(object sender, RoutedEventArgs e)
        {
            // The other placeholder buttons take the same steps with their own token. For example,
            // "AB" with the caret at 1 becomes "A%%YYYY%%B", and the caret moves to 9.
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%YYYY%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%YYYY%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%YYYY%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature3_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%MM%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%MM%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%MM%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature4_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%M%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%M%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%M%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature5_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%DD%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%DD%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%DD%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature6_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%D%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%D%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%D%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        private void btnSignature7_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%WEEK%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%WEEK%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%WEEK%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        /// <summary>
        /// The page-number token is inserted unchanged; GetStringBound measures it as "1".
        /// </summary>
        private void btnSignature9_Click(object sender, RoutedEventArgs e)
        {
            int idx = tbTextBoxArticleEditContent.SelectionStart;
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(idx, tbTextBoxArticleEditContent.SelectionLength).Insert(idx, "%%PAPER_INDEX%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(idx, "%%PAPER_INDEX%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = idx + "%%PAPER_INDEX%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        //Default
        private void btnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            // Saving with upload runs before the dialog closes, so the caller sees true only after
            // files are written.
            SavePageTemplateListToIni(true);
            // Setting DialogResult tells a ShowDialog caller that the edits were saved.
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Packs one template into the archive at strFilePath. The background images and image
        /// article files go into a ScrapArticle folder, the page XML goes beside it, and the whole
        /// temp folder becomes the zip. Only file names are kept, which matches how
        /// GetAritlceFromXml rebuilds image paths on load.
        /// </summary>
        private bool SavePtf(string strFilePath, PageTemplateScrap cs)
        {
            bool ret = true;
            // Each save packs from a fresh GUID-named temp folder. Files left over from another
            // template's save cannot end up in this archive.
            string foldername = new Util().MakeGUID();
            string savefolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + foldername;
            string dirArticle = savefolder + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";
            // Both folders are new because the name is a fresh GUID; the checks only guard the
            // create calls.
            if (!Directory.Exists(savefolder)) Directory.CreateDirectory(savefolder);
            if (!Directory.Exists(dirArticle)) Directory.CreateDirectory(dirArticle);
            //배경그림 있으면 복사
            if (cs.sp.PageTemplatePageBackground.strPageTemplateVerImagePath != "")
            {
                string fName = Path.GetFileName(cs.sp.PageTemplatePageBackground.strPageTemplateVerImagePath);
                // Copies keep only the file name. Two sources with the same file name in different
                // folders would overwrite each other here, the last one winning.
                File.Copy(cs.sp.PageTemplatePageBackground.strPageTemplateVerImagePath, dirArticle + System.IO.Path.DirectorySeparatorChar + fName, true);
            }
            if (cs.sp.PageTemplatePageBackground.strPageTemplateHorImagePath != "")
            {
                string fName = Path.GetFileName(cs.sp.PageTemplatePageBackground.strPageTemplateHorImagePath);
                File.Copy(cs.sp.PageTemplatePageBackground.strPageTemplateHorImagePath, dirArticle + System.IO.Path.DirectorySeparatorChar + fName, true);
            }
            //이미지형 기사들로컬에 있으면 복사
            foreach (FennevelArticle ea in cs.sp.colScrapArticle)
            {
                // Text box articles carry no files; only image articles with a non-empty local
                // path are packed.
                if (ea.ParentArticle.nArticleMode == ArticleMode.ImageArticle && ea.ParentArticle.strArticleImageLocalPath != "")
                {
                    // Image paths are absolute on this machine, and only the file name travels
                    // inside the archive.
                    string fName = Path.GetFileName(ea.ParentArticle.strArticleImageLocalPath);
                    File.Copy(ea.ParentArticle.strArticleImageLocalPath, dirArticle + System.IO.Path.DirectorySeparatorChar + fName, true);
                }
            }
            string fileName = Path.GetFileName(strFilePath);
            // The XML entry is named after the archive, with ".ptz" swapped for ".ptf". The loader
            // relies on this pairing to find the XML inside the extracted folder.
            string newFilePath = savefolder + System.IO.Path.DirectorySeparatorChar + fileName.Replace(".ptz", ".ptf");
            // The XML is written into the root of the temp folder after the files are copied, so
            // the archive has the XML at its top level with ScrapArticle beside it.
            XmlSaveToPageTemplate5mf(newFilePath, cs);
            System.Text.Encoding ksc5601 = System.Text.Encoding.GetEncoding(51949);
            // The first argument is only the zip's name; Save writes the real file to strFilePath.
            using (ZipFile zipFile = new ZipFile(fileName, ksc5601))
            {
                // AddDirectory adds the folder's contents at the archive root, which is where the
                // loader looks for the XML after extraction.
                zipFile.AddDirectory(savefolder);
                zipFile.Save(strFilePath);
            }
            // The template now points at the new archive name. PageTemplateListInit and
            // CopyPageTemplate open the archive by this name.
            cs.strPtzFileName = fileName;
            // This always returns true; failures surface as exceptions to the caller's try block
            // instead.
            return ret;
        }
        /// <summary>
        /// Sends one file to the settings service and reports whether the server accepted it.
        /// </summary>
        private bool UploadPageTemplateFile(string strFilePath)
        {
            bool ret = false;
            // The option is read from a separate ExSetting INI, not from the template index.
            INI ini1 = new INI("ExSetting");
            // A "SettingUploadDisable" option in the ExSetting INI turns off every upload and
            // makes this return false.
            int disable = ini1.GetBoolean("Option", "SettingUploadDisable", false) ? 1 : 0;
            if (disable == 1) return false;
            Util util = new Util();
            // The checksum and a random dummy value go in the query. The dummy makes every request
            // unique.
            string param = "sm_id=" + window.ui.strID + "&dummy=" + util.MakeGUID() + "&chksum=" + util.CalculateChecksum(strFilePath);
            try
            {
                // The host is looked up by key through si, and the file is sent along with the
                // query text built above.
                string res = window.si.UploadFile("http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php"
                                         , param, strFilePath, "file", "", "", null, false);
                System.Diagnostics.Trace.WriteLine(res);
                // The server signals success by including "true|" anywhere in its reply; anything
                // else, including exceptions, counts as failure.
                if (res.Trim().Contains("true|"))
                    ret = true;
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.ToString());
            }
            return ret;
        }
        /// <summary>
        /// Builds the page XML for one template and writes it to strFilePath. The layout is the
        /// root, then Scrap, then ScrapPage with page values, the background and one child per
        /// article. PageTemplateListInit reads it back with its /Fennevel/Scrap/ScrapPage paths.
        /// </summary>
        private void XmlSaveToPageTemplate5mf(String strFilePath, PageTemplateScrap cs)
        {
            XmlUtil xmlUtil = new XmlUtil();
            XmlDocument xmlDoc = new XmlDocument();
            // The declaration is added as a processing instruction. The file starts with an
            // explicit UTF-8 header before the root element.
            XmlProcessingInstruction xmlPI = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xmlDoc.AppendChild(xmlPI);
            // The root element's name is the first step of the loader's XPath, so both must stay
            // in step.
            xmlDoc.AppendChild(xmlDoc.CreateElement("Fennevel"));
            //[0]
            xmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", xmlDoc.DocumentElement, xmlDoc);
            //스크랩페이지들
            XmlNode scrap = xmlDoc.CreateNode(XmlNodeType.Element, "Scrap", null);

            // Everything about the page, including its articles, goes under this single ScrapPage
            // element.
            XmlNode nodePage = xmlDoc.CreateNode(XmlNodeType.Element, "ScrapPage", null);
            // nRotate is written first under ScrapPage. The loader reads only nRotate and
            // ScrapBackground from this level; page size and offsets are written but not read back
            // here.
            xmlUtil.ParentNodeToAddXmlNodeElement("nRotate", cs.sp.nRotate, nodePage, xmlDoc);
            xmlUtil.ParentNodeToAddXmlNodeElement("nPageSizeWidth", cs.sp.nPageSizeWidth, nodePage, xmlDoc);
            xmlUtil.ParentNodeToAddXmlNodeElement("nPageSizeHeight", cs.sp.nPageSizeHeight, nodePage, xmlDoc);
            xmlUtil.ParentNodeToAddXmlNodeElement("OffsetLeftTop", cs.sp.OffsetLeftTop, nodePage, xmlDoc);
            xmlUtil.ParentNodeToAddXmlNodeElement("OffsetRightBottom", cs.sp.OffsetRightBottom, nodePage, xmlDoc);
            //[2]스크랩서식배경
            xmlUtil.ParentNodeToAddPageTemplateBackground(cs.sp.PageTemplatePageBackground, nodePage, xmlDoc);
            //스크랩기사들
            foreach (FennevelArticle da in cs.sp.colScrapArticle)
            {
                //[1] 스크랩기사 추가
                xmlUtil.ParentNodeToAddFennevelArticle(da, nodePage, xmlDoc, false);
            }
            //[3]스크랩페이지
            scrap.AppendChild(nodePage);
            //[5]스크랩
            xmlDoc.DocumentElement.AppendChild(scrap);

            // Save overwrites any existing file at the path.
            xmlDoc.Save(strFilePath);
        }
        //XML로 ini파일에 PageTemplateList 리스트 목록 기록 저장
        //Save PageTemplateList
        public void SavePageTemplateListToIni(bool bUpload)
        {
            // Both lists are written inside one try block. An exception stops the remaining
            // entries, shows "Save Failed" and skips the folder cleanup, but the upload step below
            // still runs when requested.
            try
            {
                // Collects the archive names written in this pass for both modes. The cleanup
                // keeps these and deletes the rest.
                List<string> _lfname = new List<string>();
                if (colPageTemplateScrap_P.Count == 0)
                {
                    // An empty list writes only Count 0. Older numbered sections, like those
                    // beyond a shorter list, stay in the file but are never read, since loading
                    // stops at Count.
                    ini.SetInteger("PageTemplate_P", "Count", 0);
                }
                else
                {
                    for (int i = 0; i < colPageTemplateScrap_P.Count; i++)
                    {
                        PageTemplateScrap cs = colPageTemplateScrap_P[i];
                        if (cs != null)
                        {
                            // Every save writes each template to a brand-new GUID-named .ptz, even
                            // when nothing changed. The cleanup loop further down deletes any file
                            // in the folder that was not written in this pass.
                            string filepath = saveFolder + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".ptz";
                            // SavePtf also sets cs.strPtzFileName to the new name, so the
                            // in-memory template now points at the archive just written.
                            if (SavePtf(filepath, cs))
                            {
                                // Count is rewritten to i + 1 after each successful item. If the
                                // loop stops early, the index still describes the items written so
                                // far.
                                ini.SetString("PageTemplate_P", "Count", (i + 1).ToString());
                                // Section names are built from two digits, i / 10 then i % 10. For
                                // example, i = 7 gives "PageTemplateList_P07" and i = 23 gives
                                // "PageTemplateList_P23", matching the "D2" format used in
                                // CopyPageTemplate. From i = 100 the first part becomes "10" and
                                // the name grows to three digits.
                                ini.SetString("PageTemplateList_P" + i / 10 + (i % 10), "Name", colPageTemplateScrap_P[i].strTitle);
                                ini.SetString("PageTemplateList_P" + i / 10 + (i % 10), "File", System.IO.Path.GetFileName(filepath));
                            }
                            // The selected entry is stored by both title and the new file name. On
                            // reload the selection is matched by title only.
                            if (colPageTemplateScrap_P[i].bIsSelected)
                            {
                                ini.SetString("SelectPageTemplate_P", "Name", colPageTemplateScrap_P[i].strTitle);
                                ini.SetString("SelectPageTemplate_P", "File", System.IO.Path.GetFileName(filepath));
                            }
                            // The names collected here are the keep-list for that cleanup. A
                            // template whose SavePtf threw is never added, so its old file is
                            // deleted as well.
                            _lfname.Add(System.IO.Path.GetFileName(filepath));
                        }
                    }
                    // Rebinding the active mode's list refreshes the list box.
                    if (papermode == 0)
                        lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                }
                if (colPageTemplateScrap_L.Count == 0)
                {
                    ini.SetInteger("PageTemplate_L", "Count", 0);
                }
                else
                {
                    for (int i = 0; i < colPageTemplateScrap_L.Count; i++)
                    {
                        PageTemplateScrap cs = colPageTemplateScrap_L[i];
                        if (cs != null)
                        {
                            string filepath = saveFolder + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".ptz";
                            if (SavePtf(filepath, cs))
                            {
                                ini.SetString("PageTemplate_L", "Count", (i + 1).ToString());
                                ini.SetString("PageTemplateList_L" + i / 10 + (i % 10), "Name", colPageTemplateScrap_L[i].strTitle);
                                ini.SetString("PageTemplateList_L" + i / 10 + (i % 10), "File", System.IO.Path.GetFileName(filepath));
                            }
                            if (colPageTemplateScrap_L[i].bIsSelected)
                            {
                                ini.SetString("SelectPageTemplate_L", "Name", colPageTemplateScrap_L[i].strTitle);
                                ini.SetString("SelectPageTemplate_L", "File", System.IO.Path.GetFileName(filepath));
                            }
                            _lfname.Add(System.IO.Path.GetFileName(filepath));
                        }
                    }
                    if (papermode == 1)
                        lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                }
                // This is the same folder as saveFolder. Only files whose names contain ".ini"
                // survive without being in the keep-list, so the INI index is never deleted here.
                string strTempTemplatePath = window.li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
                // Cleanup runs only after both lists have been written without an exception.
                if (Directory.Exists(strTempTemplatePath))
                {
                    foreach (string fName in Directory.GetFiles(strTempTemplatePath))
                    {
                        string file = System.IO.Path.GetFileName(fName);
                        // IndexOf(".ini") is a substring test, so any file whose name merely
                        // contains ".ini" is also kept.
                        if (_lfname.IndexOf(file) == -1 && file.IndexOf(".ini") == -1)
                            File.Delete(fName);
                    }
                }
            }
            catch (Exception e1)
            {
                // Errors from the file or zip work are shown to the user.
                CustomMessageBox.Show("Save Failed :" + e1.Message, Default.MESSAGEBOX_HEADER, true);
            }
            // Callers pass false for local bookkeeping, such as first-run defaults or selection
            // changes. They pass true when the user added a template or pressed save, which also
            // builds and sends the archive.
            if (!bUpload)
                return;
            //uploadpagetemplate
            try
            {
                // The upload archive sits next to the per-user folder, not inside it. This keeps
                // AddDirectory from packing the archive into itself.
                string fullPath = window.li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + window.ui.strID + "_pagetemplate.zip";
                // The file name labels the archive; the real location is fullPath.
                string fileName = Path.GetFileName(fullPath);
                // Deleting first means a failed zip leaves no file, and the File.Exists check
                // below then skips the upload.
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
                // Code page 51949 is the Korean EUC-KR encoding. It is used for entry names so
                // Korean file and folder names keep their characters inside the zip.
                System.Text.Encoding ksc5601 = System.Text.Encoding.GetEncoding(51949);
                using (ZipFile zipFile = new ZipFile(fileName, ksc5601))
                {
                    // The whole per-user folder is packed, meaning every template archive and the
                    // files kept beside them.
                    zipFile.AddDirectory(window.li.strPageTemplatePath + System.IO.Path.DirectorySeparatorChar + window.ui.strID);
                    zipFile.Save(fullPath);
                }
                if (File.Exists(fullPath))
                {
                    // The progress window is centred on the main window's screen rectangle, not on
                    // this dialog.
                    RECT rt_window = new RECT();
                    // The main window's handle gives its screen rectangle, which is used to centre
                    // the progress window over it.
                    Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(window).Handle, out rt_window);
                    string msg_window = "서식을 서버에 전송중입니다.";
                    send_param = IntPtr.Zero;
                    // The centre offsets use the main window's actual size. With a 1200 x 800
                    // window the centre is 600, 400 from its top-left corner.
                    Point pt_center_window = new Point(window.ActualWidth / 2, window.ActualHeight / 2);
                    // The boxed RECT is both the lock object and the progress window's Tag. This
                    // lets the progress window pulse the waiting thread through the same object.
                    object _lockobj = rt_window;
                    // The progress window runs on its own STA thread with its own dispatcher loop.
                    // It keeps repainting while the upload blocks this UI thread.
                    Thread threadsendmsg = new Thread(() =>
                    {
                        ProgressWindow progress = null;
                        progress = new ProgressWindow(0, msg_window, "", null);
                        // Example: with the main window's left edge at 100, a centre offset of 600
                        // and a 300-wide progress window, Left is 100 + (600 - 150) = 550.
                        progress.Left = rt_window.Left + (pt_center_window.X - progress.Width / 2);
                        progress.Top = rt_window.Top + (pt_center_window.Y - progress.Height / 2);
                        progress.WindowStartupLocation = WindowStartupLocation.Manual;
                        progress.Tag = _lockobj;
                        progress.Show();
                        // send_param is written from the worker thread and read here after the
                        // wait. It stays IntPtr.Zero if the window has not been created within the
                        // timeout.
                        send_param = new System.Windows.Interop.WindowInteropHelper(progress).Handle;
                        // These are private window messages sent to the progress window; their
                        // handling lives in ProgressWindow.
                        Util.SendMessage(send_param, Constants.WM_USER + 2, IntPtr.Zero, IntPtr.Zero);
                        // Dispatcher.Run blocks this thread until its dispatcher shuts down, so
                        // the window stays alive until it is told to close.
                        System.Windows.Threading.Dispatcher.Run();
                    });
                    // WPF windows need an STA thread, so the apartment state is set before Start.
                    threadsendmsg.SetApartmentState(ApartmentState.STA);
                    threadsendmsg.Start();
                    // Monitor.Wait releases the lock while it waits and takes it back before
                    // returning, so the progress window can take the same lock to pulse it.
                    lock (_lockobj)
                    {
                        // Waits at most 2000 ms for the progress window to signal it is ready. On
                        // timeout the same message as after the upload is sent straight away.
                        if (!System.Threading.Monitor.Wait(_lockobj, 2000))
                        {
                            Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                        }
                    }

                    // The upload result is ignored here; only the trace output records whether the
                    // server accepted the file.
                    UploadPageTemplateFile(fullPath);
                    // This message is sent after the upload returns, whether or not the upload
                    // succeeded.
                    Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                // Upload failures are only traced; the save already done above is kept.
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Cancel returns false and saves nothing by this path, though earlier actions such as add
        /// or select may already have saved.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Adds three starter text boxes when bUse is true. Their positions are non-zero, so
        /// AddTextBoxOnPageTemplate uses them instead of the margin default, each multiplied by the
        /// canvas view ratio.
        /// </summary>
        public void DefaultTextBox(bool bUse = true)
        {
            if (bUse)
            {
                // Example: the title box asks for (227, 250); at a view ratio of 1 it appears at
                // those page pixels.
                AddTextBoxOnPageTemplate("오늘의 스크랩", "돋움", 49, 227, 250, true);
                AddTextBoxOnPageTemplate("%%날짜%%", "바탕", 30, 259, 500, true);
                AddTextBoxOnPageTemplate("필요한 그림과 글자를 추가하세요.", "바탕체", 19, 235, 800, true);
            }
        }
        /// <summary>
        /// Renders the shared canvas at ratio times 96 DPI. It rotates landscape pages by the print
        /// direction setting and stretches the result into the printable area.
        /// </summary>
        public void DrawOnGraphics(System.Drawing.Graphics gr, System.Windows.Size szPntbleArea, System.Windows.Size szPntbleAreaMargin, float fLeftMargin, int ratio, int _papermode)
        {
            // Both guards return without drawing when the mode's list is empty or its index is
            // past the end.
            if (_papermode == 0)
            {
                if (colPageTemplateScrap_P.Count == 0)
                    return;
                if (colPageTemplateScrap_P.Count <= nCurSelectIndex_P)
                    return;
            }
            else if (_papermode == 1)
            {
                if (colPageTemplateScrap_L.Count == 0)
                    return;
                if (colPageTemplateScrap_L.Count <= nCurSelectIndex_L)
                    return;
            }
            PageTemplateScrap cs = null;
            if (_papermode == 0)
            {
                cs = colPageTemplateScrap_P[nCurSelectIndex_P];
            }
            else if (papermode == 1)
            {
                cs = colPageTemplateScrap_L[nCurSelectIndex_L];
            }
            if (cs == null)
                return;
            // Pixel size and DPI both scale by ratio. The image covers the same logical page at
            // higher resolution; for example, ratio 2 gives 192 DPI.
            System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(
                                         cs.nDefaultPageTemplateSizeWidth * ratio, cs.nDefaultPageTemplateSizeHeight * ratio, 96 * ratio, 96 * ratio, System.Windows.Media.PixelFormats.Pbgra32);
            // Rendering captures dCanvas as it is now, so the template to draw must already be
            // loaded on it. cs supplies only the page size and rotation.
            rtb.Render(dCanvas);

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
            // Encoding to BMP turns the WPF bitmap into bytes that GDI+ can read.
            encoder.Save(stream);

            // GDI+ reads the BMP-encoded stream. The stream must stay open while tmImage is used,
            // so it is disposed after the image.
            Bitmap tmImage = new Bitmap(stream);
            // Landscape templates get a quarter turn, clockwise by default and counter-clockwise
            // when the left print direction is set.
            if (cs.sp.nRotate == 1)
            {
                if (!window.setting.bRotatePagePrintDirectionLeft)
                    tmImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                else
                    tmImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            // The image is stretched over the whole printable area, starting at fLeftMargin across
            // and at the top edge, without keeping its aspect ratio.
            gr.DrawImage(tmImage, fLeftMargin, 0, (float)szPntbleArea.Width, (float)szPntbleArea.Height);
            //Dispose
            tmImage.Dispose();
            tmImage = null;
            stream.Dispose();
            stream = null;
        }
        /// <summary>
        /// Writes the canvas as PNG or JPEG at the given DPI. Other extensions write nothing but
        /// still report success.
        /// </summary>
        public bool SaveToImageFile(string _filepath, string _ext, int _dpi, PaperSize _size, int _papermode)
        {
            if (_papermode == 0)
            {
                if (colPageTemplateScrap_P.Count == 0)
                    return false;
                if (colPageTemplateScrap_P.Count <= nCurSelectIndex_P)
                    return false;
            }
            else if (_papermode == 1)
            {
                if (colPageTemplateScrap_L.Count == 0)
                    return false;
                if (colPageTemplateScrap_L.Count <= nCurSelectIndex_L)
                    return false;
            }
            PageTemplateScrap cs = null;
            if (_papermode == 0)
            {
                cs = colPageTemplateScrap_P[nCurSelectIndex_P];
            }
            else if (papermode == 1)
            {
                cs = colPageTemplateScrap_L[nCurSelectIndex_L];
            }
            if (cs == null)
                return false;
            bool isok = false;
            // _ratio stays 1, so the DPI alone decides the pixel size.
            double _ratio = 1;
            // The pixel size scales with dpi / 96. For example, 300 DPI on a 793 wide page gives
            // 2478 pixels.
            double _renderRatio = _dpi / 96.0;

            // Left and top alignment pin the canvas to the origin so the rendered bitmap starts at
            // the page corner.
            dCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            dCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            // Casting to int truncates, so a 1122-high page at 300 DPI gives 3506.25, which
            // becomes 3506 pixels.
            RenderTargetBitmap rtb = new RenderTargetBitmap(
                                         (int)((double)cs.nDefaultPageTemplateSizeWidth * _ratio * _renderRatio)
                                        , (int)((double)cs.nDefaultPageTemplateSizeHeight * _ratio * _renderRatio)
                                        , _dpi, _dpi, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(dCanvas);

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
            encoder.Save(stream);

            Bitmap tmImage = new Bitmap(stream);
            // The extension is removed by text replacement and then added back, giving the same
            // path when the extension appears only at the end.
            string strFilePathNoneExt = _filepath.Replace(_ext, "");
            try
            {
                // Only ".png" and ".jpg" write a file. Matching is exact and case-sensitive, so
                // ".PNG" writes nothing.
                if (_ext == ".png")
                    tmImage.Save(strFilePathNoneExt + _ext, System.Drawing.Imaging.ImageFormat.Png);
                else if (_ext == ".jpg")
                    tmImage.Save(strFilePathNoneExt + _ext, System.Drawing.Imaging.ImageFormat.Jpeg);
                isok = true;
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
            //Dispose
            tmImage.Dispose();
            tmImage = null;
            stream.Dispose();
            stream = null;
            return isok;
        }
        /// <summary>
        /// Renders at the given ratio and rotates landscape pages by rotate mode, 0 for 90° and 1
        /// for 270°. It saves PNG, or JPEG at the given quality, and returns the saved size; (0,0)
        /// means failure.
        /// </summary>
        public System.Drawing.Size SaveToImageFileRotate(string _filepath, string _ext, double _ratio, int _quality, int _rotateMode, out bool _rotated, int _papermode)
        {
            // _rotated and the returned size start at their failure values, so every early return
            // reports no rotation and a size of (0,0).
            _rotated = false;
            System.Drawing.Size retSize = new System.Drawing.Size(0, 0);
            if (_papermode == 0)
            {
                if (colPageTemplateScrap_P.Count == 0)
                    return retSize;
                if (colPageTemplateScrap_P.Count <= nCurSelectIndex_P)
                    return retSize;
            }
            else if (_papermode == 1)
            {
                if (colPageTemplateScrap_L.Count == 0)
                    return retSize;
                if (colPageTemplateScrap_L.Count <= nCurSelectIndex_L)
                    return retSize;
            }
            PageTemplateScrap cs = null;
            if (_papermode == 0)
            {
                cs = colPageTemplateScrap_P[nCurSelectIndex_P];
            }
            else if (papermode == 1)
            {
                cs = colPageTemplateScrap_L[nCurSelectIndex_L];
            }
            if (cs == null)
                return retSize;
            double new_ratio = _ratio;
            dCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            dCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // The ratio scales both pixels and DPI, as in DrawOnGraphics. A ratio of 1.5 on a
            // 793-wide page gives 1189 pixels at 144 DPI.
            System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(
                                         (int)((double)cs.nDefaultPageTemplateSizeWidth * new_ratio), (int)((double)cs.nDefaultPageTemplateSizeHeight * new_ratio), 96.0 * new_ratio, 96.0 * new_ratio, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(dCanvas);

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Windows.Media.Imaging.BmpBitmapEncoder encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rtb));
            encoder.Save(stream);

            Bitmap tmImage = new Bitmap(stream);
            if (cs.sp.nRotate == 1)
            {
                if (_rotateMode == 0)
                    tmImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                else if (_rotateMode == 1)
                    tmImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                // _rotated is true for every landscape page, even when the mode is neither 0 nor 1
                // and no rotation was applied.
                _rotated = true;
            }
            try
            {
                if (_ext == ".png")
                {
                    tmImage.Save(_filepath, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (_ext == ".jpg")
                {
                    // JPEG is written with an explicit quality parameter; PNG needs none.
                    System.Drawing.Imaging.ImageCodecInfo jgpEncoder = ImageTools.GetEncoderInfo("image/jpeg");
                    System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, _quality);
                    System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    tmImage.Save(_filepath, jgpEncoder, myEncoderParameters);
                }
                // The size is taken after any rotation, so a quarter turn swaps width and height.
                retSize = tmImage.Size;
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
            tmImage.Dispose();
            tmImage = null;
            stream.Dispose();
            stream = null;
            return retSize;
        }
        /// <summary>
        /// Returns the raw render and reports the page's rotation through _rotate instead of
        /// rotating, leaving orientation to the caller.
        /// </summary>
        public System.Windows.Media.Imaging.RenderTargetBitmap DrawOnRenderTargetBitmap(double ratio, out int _rotate, int _papermode)
        {
            _rotate = 0;
            if (_papermode == 0)
            {
                if (colPageTemplateScrap_P.Count == 0)
                    return null;
                if (colPageTemplateScrap_P.Count <= nCurSelectIndex_P)
                    return null;
            }
            else if (_papermode == 1)
            {
                if (colPageTemplateScrap_L.Count == 0)
                    return null;
                if (colPageTemplateScrap_L.Count <= nCurSelectIndex_L)
                    return null;
            }
            PageTemplateScrap cs = null;
            if (_papermode == 0)
            {
                cs = colPageTemplateScrap_P[nCurSelectIndex_P];
            }
            else if (papermode == 1)
            {
                cs = colPageTemplateScrap_L[nCurSelectIndex_L];
            }
            if (cs == null)
                return null;
            // The caller receives the stored rotation, which is 1 for templates created in
            // landscape, and decides how to turn the image.
            _rotate = cs.sp.nRotate;
            dCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            dCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(
                                         (int)((double)cs.nDefaultPageTemplateSizeWidth * ratio), (int)((double)cs.nDefaultPageTemplateSizeHeight * ratio), 96.0 * ratio, 96.0 * ratio, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(dCanvas);
            // The bitmap is returned as rendered; no stream or encoder is involved here.
            return rtb;
        }
        /// <summary>
        /// Depth-first search returning the first descendant of type T. A row's first TextBlock
        /// therefore comes before its TextBox, in template order.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null start returns null.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    System.Windows.DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    // The search is depth first: each child is tested, then its subtree is
                    // searched, before the next sibling.
                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            return null;
        }
        /// <summary>
        /// Records the name as the edit box opens and clears it as it closes. The Enter and
        /// click-away handlers treat text equal to this value as a cancel.
        /// </summary>
        private void tbInputPageTemplateListName_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                // The handler reads the box's Visibility rather than the event's value.
                // ModifyPageTemplateTitle fills in the box text before showing it, so the recorded
                // name is the current title.
                if (tb.Visibility == Visibility.Visible)
                    strPageTemplateNameOld = tb.Text.Trim();
                else
                    strPageTemplateNameOld = "";
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        private void btnSignatureHelp_Click(object sender, RoutedEventArgs e)
        {
            // The help overlay stays up until bdSignHelp is clicked.
            bdSignHelp.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Any click on the dim overlay hides the help image.
        /// </summary>
        private void bdSignHelp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bdSignHelp.Visibility = Visibility.Hidden;
        }
        private void radioPageTemplatePageRotateMode0_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the selected template's rotation changes. With no selection the cast gives
                // null, and the resulting exception is traced.
                PageTemplateScrap spp = lbPageTemplate.SelectedItem as PageTemplateScrap;
                spp.SetRotate(0);
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        private void radioPageTemplatePageRotateMode1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PageTemplateScrap spp = lbPageTemplate.SelectedItem as PageTemplateScrap;
                spp.SetRotate(1);
            }
            catch (Exception ee)
            {
                System.Diagnostics.Trace.WriteLine(ee.Message);
            }
        }
        private void radioPageTemplatePageRotateMode0_Checked(object sender, RoutedEventArgs e)
        {
            // Portrait canvas is 793 x 1122 and landscape swaps these. These are the same values
            // PaperModeChange uses.
            dCanvas.Width = 793;
            dCanvas.Height = 1122;
        }
        private void radioPageTemplatePageRotateMode1_Checked(object sender, RoutedEventArgs e)
        {
            dCanvas.Width = 1122;
            dCanvas.Height = 793;
        }

        private void tbTextBoxArticleEditContent_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        private void comboBorderThickness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                // The combo items are 0 to 5 in order, so the selected index is
                                // the thickness in pixels.
                                tb.BorderThickness = new Thickness(comboBorderThickness.SelectedIndex);
                                da.ParentArticle.dTBBorderLineThickness = comboBorderThickness.SelectedIndex;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                tb.BorderThickness = new Thickness(comboBorderThickness.SelectedIndex);
                                da.ParentArticle.dTBBorderLineThickness = comboBorderThickness.SelectedIndex;
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void comboBorderColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            if (papermode == 0)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                // The picker's value is cast to a WPF colour for the brush and
                                // stored on the article as colTBBorder.
                                tb.BorderBrush = new SolidColorBrush((System.Windows.Media.Color)comboBorderColors.Color);
                                da.ParentArticle.colTBBorder = comboBorderColors.Color;
                                break;
                            }
                        }
                    }
                }
            }
            else if (papermode == 1)
            {
                foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                System.Windows.Controls.TextBox tb = ui as System.Windows.Controls.TextBox;
                                tb.BorderBrush = new SolidColorBrush((System.Windows.Media.Color)comboBorderColors.Color);
                                da.ParentArticle.colTBBorder = comboBorderColors.Color;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tab changes before start-up finishes are ignored, and reselecting the current mode does
        /// nothing.
        /// </summary>
        private void tcPaperMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bInit) return;
            // SelectionChanged is a bubbling routed event, so a selector nested inside the tab
            // control would also reach this handler. The index comparison ignores any event that
            // leaves the tab index equal to papermode.
            if (tcPaperMode.SelectedIndex != papermode)
            {
                PaperModeChange(tcPaperMode.SelectedIndex);
            }
        }
        /// <summary>
        /// Switches the shared canvas to the other orientation and shows that mode's list and
        /// selected template. The mode is read from the tab control, not from the argument.
        /// </summary>
        private void PaperModeChange(int mode)
        {
            // Open rename boxes are closed and the canvas selection is cleared before the switch,
            // so no edit or selection carries over to the other list.
            PageTemplateNameChangeCancel();
            dCanvas.ClearSelectedFennevelArticles();
            papermode = tcPaperMode.SelectedIndex;
            if (papermode == 0)
            {
                dCanvas.Width = 793;
                dCanvas.Height = 1122;
                // The list box is rebound to the new mode's list before that mode's selected
                // template is loaded.
                lbPageTemplate.ItemsSource = colPageTemplateScrap_P;
                // -1 means that mode's list was never filled; the canvas is then resized but left
                // with its previous content.
                if (nCurSelectIndex_P != -1)
                {
                    // Marking the stored index again restores the template chosen when this mode
                    // was last active.
                    colPageTemplateScrap_P[nCurSelectIndex_P].bIsSelected = true;
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_P[nCurSelectIndex_P];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_P[nCurSelectIndex_P].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_P[nCurSelectIndex_P].sp.colScrapArticle)
                    {
                        da.IsPageTemplateArticle = true;
                        colPageTemplateScrap_P[nCurSelectIndex_P].sp.scrapCanvas.LoadArticle(da);
                    }
                }
            }
            else if(papermode == 1)
            {
                // Landscape swaps the canvas sides to 1122 x 793 before its template is loaded.
                dCanvas.Width = 1122;
                dCanvas.Height = 793;
                lbPageTemplate.ItemsSource = colPageTemplateScrap_L;
                if (nCurSelectIndex_L != -1)
                {
                    colPageTemplateScrap_L[nCurSelectIndex_L].bIsSelected = true;
                    lbPageTemplate.SelectedItem = colPageTemplateScrap_L[nCurSelectIndex_L];
                    dCanvas.LoadPageTemplatePage(colPageTemplateScrap_L[nCurSelectIndex_L].sp);
                    foreach (FennevelArticle da in colPageTemplateScrap_L[nCurSelectIndex_L].sp.colScrapArticle)
                    {
                        da.IsPageTemplateArticle = true;
                        colPageTemplateScrap_L[nCurSelectIndex_L].sp.scrapCanvas.LoadArticle(da);
                    }
                }
            }
        }
    }
}
