/*
 * Edits a per-user list of cover pages, each a CoverScrap whose CoverPage holds image and text-box
 * articles drawn on the shared CoverCanvas dCanvas. On load it reads the cover ini in the user's
 * cover folder. If covers are listed, CoverListInit unpacks every .coz archive into the temp
 * folder, parses its .cov XML into background settings and articles, and shows the selected cover;
 * otherwise AddNewCoverList builds a first cover with default text boxes. Toolbar handlers act on
 * the articles selected on colCoverScrap[nCurSelectIndex], changing both the on-screen TextBox and
 * the Article that is later serialized. SaveCoverListToIni writes every cover to a fresh
 * GUID-named .coz, rewrites the ini and deletes other files in the folder; on request it zips the
 * folder and uploads it while a progress window runs on its own STA thread. The remaining public
 * methods render the current canvas to GDI+ graphics, image files or a RenderTargetBitmap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml;
using System.IO;
using DevExpress.Xpf.Core;
using Ionic.Zip;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using System.Drawing;
using System.Printing;
using System.Windows.Data;
using System.Text;
using Microsoft.Win32;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using Brush = System.Windows.Media.Brush;

namespace TelriTix
{
    /// <summary>
    /// CoverEditWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CoverEditWindow : Window
    {
        /// <summary>
        /// Returns true at the first character in UnicodeCategory.OtherLetter, the category that
        /// holds Hangul syllables but also CJK ideographs, kana and other caseless scripts, so any
        /// such character counts. An empty string returns false. The constructor uses it to put
        /// font names with such letters ahead of the rest.
        /// </summary>
        public bool isContainHangul(string s)
        {
            foreach (char ch in s.ToCharArray())
            {
                System.Globalization.UnicodeCategory uc = char.GetUnicodeCategory(ch);
                if (uc == System.Globalization.UnicodeCategory.OtherLetter)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ini store opened in the constructor from the "Cover" folder and the user ID; it holds
        /// Cover/Count, one CoverListNN section per cover with Name and File, and SelectCover with
        /// the default cover's Name and File.
        /// </summary>
        private INI ini;
        /// <summary>
        /// Main window passed to the constructor; it supplies the folder paths (li), the user ID
        /// (ui), the server interface (si) and print settings used throughout.
        /// </summary>
        public MainWindow window;
        /// <summary>
        /// The one canvas that shows whichever cover is current; it is created once in
        /// Window_Loaded and every cover page is shown on it through LoadCoverPage.
        /// </summary>
        public CoverCanvas dCanvas;
        /// <summary>
        /// Square host grid for dCanvas, set as the scroll viewer's content; Window_Closed clears
        /// and drops it.
        /// </summary>
        private Grid mainGrid;
        /// <summary>
        /// Background object edited by the background image buttons. CoverListInit assigns it from
        /// each cover it builds, so after loading it holds the last built cover's background until
        /// SetScrapBackground replaces it.
        /// </summary>
        public ScrapBackground scrapBackground = null;
        private ScrapBackground scrapBackgroundNone = new ScrapBackground(false);

        /// <summary>
        /// Covers shown in lbCover, in ini order: item i is saved to and loaded from section
        /// "CoverList" plus i as two digits, so list position and ini index must stay aligned.
        /// </summary>
        public ObservableCollection<Data.CoverScrap> colCoverScrap = new ObservableCollection<Data.CoverScrap>();
        public bool bCoverCenterView = false;

        /// <summary>
        /// The user's cover folder, strCoverPath plus the user ID; the constructor creates it if
        /// missing. It holds Cover.ini and the .coz archives, and SaveCoverListToIni deletes any
        /// other non-ini file in it.
        /// </summary>
        private string saveFolder = "";
        /// <summary>
        /// Title for the next cover AddNewCoverList creates; btnAddNew_Click replaces it with the
        /// dialog result before adding, so the default only names a cover created automatically on
        /// first load.
        /// </summary>
        private string strInputCoverTitle = "새 표지 - 1";
        /// <summary>
        /// Index in colCoverScrap of the cover being edited, -1 until one is chosen. Most toolbar
        /// handlers index colCoverScrap with it directly, so it must point at a valid cover before
        /// they run.
        /// </summary>
        public int nCurSelectIndex = -1;
        /// <summary>
        /// When false, Window_Loaded pins the canvas to the grid's top-left instead of its default
        /// alignment.
        /// </summary>
        private bool IsEditMode = true;
        /// <summary>
        /// Handle of the progress window shown during upload; SaveCoverListToIni resets it to
        /// IntPtr.Zero and the worker thread sets it once the window exists.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        /// <summary>
        /// Set to true once the cover list has been loaded or a first cover created.
        /// </summary>
        public bool bInitWindow = false;

        /// <summary>
        /// Static style flags shared by every instance; each toggle handler sets its own flag and
        /// reads it straight after to rebuild the System.Drawing font.
        /// </summary>
        private static bool bBold;
        private static bool bItalic;
        private static bool bUnderLine;

        /// <summary>
        /// Items for comboFontSize, sizes 1 through 99, filled in the constructor.
        /// </summary>
        List<CBItem> _FontSize = new List<CBItem>();

        /// <summary>
        /// One entry in comboFontSize; comboFontSize_SelectionChanged reads the selected item back
        /// as CBItem and applies its fontSize.
        /// </summary>
        public class CBItem : INotifyPropertyChanged
        {
            private int _fontSize;

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string info) //info에 프로퍼티명입력
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }

            /// <summary>
            /// Font size shown by this combo entry; the constructor fills it with the values 1
            /// through 99.
            /// </summary>
            public int fontSize
            {
                get { return _fontSize; }
                set { _fontSize = value; }
            }
        }

        /// <summary>
        /// Sets the theme, builds the XAML content, makes sure the user's cover folder exists,
        /// opens the cover ini and fills both font combos and the skinned buttons. Covers are not
        /// loaded here; that waits for Window_Loaded, which needs dCanvas.
        /// </summary>
        public CoverEditWindow(MainWindow _mainWindow, bool _IsEditMode)
        {
            try
            {
                // Theme setup is wrapped so that a missing theme assembly only writes a trace line
                // and the window opens with its default look.
                Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // InitializeComponent must run before the named controls such as comboFontSize and the
            // buttons are touched below.
            InitializeComponent();
            window = _mainWindow;
            IsEditMode = _IsEditMode;

            // Per-user folder under strCoverPath; created if missing so later saves and zips can
            // write into it without checking.
            saveFolder = window.li.strCoverPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
            if (!Directory.Exists(saveFolder))
            {
                Directory.CreateDirectory(saveFolder);
            }

            // The ini path is relative: "Cover", the user ID, then "Cover". Window_Loaded tests
            // for Cover.ini in saveFolder before reading the count from it.
            ini = new INI("Cover" + System.IO.Path.DirectorySeparatorChar + window.ui.strID + System.IO.Path.DirectorySeparatorChar + "Cover");
            
            // Loop bounds give exactly 99 entries, sizes 1 to 99; a size outside that range cannot
            // be picked from the combo.
            for (int i = 1; i < 100; i++)
            {
                _FontSize.Add(new CBItem() { fontSize = i });
            }
            comboFontSize.ItemsSource = _FontSize;

            // Reads the names of every GDI+ font installed on the machine; the combo offers only
            // these names.
            System.Drawing.Text.InstalledFontCollection insFont = new System.Drawing.Text.InstalledFontCollection();
            System.Collections.Generic.List<string> engList = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> hanList = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> tempList = new System.Collections.Generic.List<string>();

            System.Collections.Generic.List<string> retList = new System.Collections.Generic.List<string>();

            foreach (System.Drawing.FontFamily family in insFont.Families)
            {
                tempList.Add(family.Name);
            }

            // Splits names by isContainHangul. Example: {"Arial", "굴림", "Batang"} gives hanList
            // {"굴림"} and engList {"Arial", "Batang"}.
            foreach (string name in tempList)
            {
                if(isContainHangul(name))
                {
                    hanList.Add(name);
                }
                else
                {
                    engList.Add(name);
                }
            }

            // Each group is sorted on its own and the Hangul group is added first, so the example
            // above lists "굴림", "Arial", "Batang".
            hanList.Sort();
            engList.Sort();

            foreach (string name1 in hanList)
            {
                retList.Add(name1);
            }

            foreach (string name2 in engList)
            {
                retList.Add(name2);
            }

            foreach (string name in retList)
            {
                comboFonts.Items.Add(name);
            }

            //양식의 추가 13pt 글씨
            btnAddNew.SetImage(0, 0, 94, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_newcover.png", 4);
            //양식 선택 13pt 글씨
            btnSelect.SetImage(0, 0, 116, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_basic.png", 4);
            //삭제
            btnDelete.SetImage(0, 0, 77, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_listdel.png", 4);
            //배경이미지 추가
            btnLoadBackImg.SetImage(0, 0, 145, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bg.png", 4);
            //배경이미지 제거
            btnCleanBackImg.SetImage(0, 0, 96, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bgdel.png", 4);
            //이미지
            btnLoadImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_paper_picture.png", 4);
            // Every button image comes from the skin's "button" folder with its own width and
            // height; the alignment images are reused by the image toolbar here and by the
            // text-box toolbar below.
            btnLeftAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_left.png", 4);
            btnCenterAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_center.png", 4);
            btnRightAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_right.png", 4);
            btnTopAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_top.png", 4);
            btnMiddleAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_middle.png", 4);
            btnBottomAlignImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_bottom.png", 4);
            btnCleanImg.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_del.png", 4);
            //글상자
            btnText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_txt.png", 4); //글넣기
            btnLeftAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_left.png", 4);
            btnCenterAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_center.png", 4);
            btnRightAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_right.png", 4);
            btnTopAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_top.png", 4);
            btnMiddleAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_middle.png", 4);
            btnBottomAlignTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_align_bottom.png", 4);
            // Each style button has a twin: the plain image and a *_select image. The handlers
            // show one and hide the other to mark whether the style is on, and ResetButtonState
            // returns all of them to the plain image.
            btnBoldText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold.png", 4);
            btnSelectBoldText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_bold_select.png", 4);
            btnItalicText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_italic.png", 4);
            btnSelectItalicText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_italic_select.png", 4);
            btnUnderLineText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_underline.png", 4);
            btnSelectUnderLineText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_underline_select.png", 4);
            // Text alignment pairs use the btn_align_tb_* images, distinct from the box alignment
            // buttons above that move whole articles.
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
            // Transparent-background toggle pair; btnTransBackText_Click swaps which of the two is
            // visible.
            btnTransBackText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_alpha.png", 4);
            btnSelectTransBackText.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_alpha_select.png", 4);
            btnCleanTextBoxArticle.SetImage(0, 0, 26, 25, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop_del.png", 4);
            
            // Help button and the seven placeholder buttons; each btnSignatureN_Click inserts one
            // %%...%% token into the text box editor.
            btnSignatureHelp.SetImage(0, 0, 20, 20, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_sign_help.png", 4);
            btnSignature1.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop1.png", 4);
            btnSignature2.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop2.png", 4);
            btnSignature3.SetImage(0, 0, 58, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop4.png", 4);
            btnSignature4.SetImage(0, 0, 48, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop6.png", 4);
            btnSignature5.SetImage(0, 0, 58, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop5.png", 4);
            btnSignature6.SetImage(0, 0, 48, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop7.png", 4);
            btnSignature7.SetImage(0, 0, 44, 26, window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "button" + System.IO.Path.DirectorySeparatorChar + "btn_pop3.png", 4);

            // A missing help image only writes a trace line; the help overlay then shows no
            // picture.
            try
            {
                imgSignHelp.Source = ImageTools.BitmapImageFromUri(new Uri(window.li.strSkinPath + System.IO.Path.DirectorySeparatorChar + "signhelp_s.png"));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds the canvas host, then loads covers. With Cover.ini present and a non-zero Count
        /// it runs CoverListInit under a wait cursor. With no ini, or Count 0, it calls
        /// AddNewCoverList, which makes and saves a first cover and, because the list was empty,
        /// uploads it too.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Grid and canvas are created only when missing, so a repeated Loaded event reuses
            // them.
            if (mainGrid == null)
            {
                mainGrid = new Grid();
            }
            // The square 1122 grid holds the canvas in both orientations, 793 x 1122 and 1122 x
            // 793 (set by the radioCoverPageRotateMode0/1_Checked handlers), without resizing the
            // host.
            mainGrid.Width = 1122;   //1122
            mainGrid.Height = 1122;  //1122

            // Canvas starts in portrait size; the rotate radio Checked handlers later swap width
            // and height.
            if (dCanvas == null)
            {
                dCanvas = new CoverCanvas(this, mainGrid);
                dCanvas.Width = 793;   //793
                dCanvas.Height = 1122;  //1122
                // Outside edit mode the canvas is pinned to the top-left, the same alignment the
                // image export methods set before rendering.
                if (!IsEditMode)
                {
                    dCanvas.HorizontalAlignment = HorizontalAlignment.Left;
                    dCanvas.VerticalAlignment = VerticalAlignment.Top;
                }
            }

            mainGrid.Children.Add(dCanvas);
            scrollViewer.Content = mainGrid;

            // The existence check guards the ini read; a folder without Cover.ini starts with one
            // new cover.
            if (File.Exists(saveFolder + System.IO.Path.DirectorySeparatorChar + "Cover.ini") == true)
            {
                // The same Count key CoverListInit reads; 0 means the last save wrote an empty
                // list.
                if(ini.GetInteger("Cover", "Count", 0) != 0)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    CoverListInit();
                    Mouse.OverrideCursor = null;
                }
                else
                {
                    // An ini whose Count is 0 is handled like a missing one: a fresh first cover
                    // is added and saved.
                    AddNewCoverList();
                    bInitWindow = true;
                }               
            }
            else
            {
                AddNewCoverList();
                bInitWindow = true;
            }            

            
        }


        /// <summary>
        /// Rebuilds colCoverScrap from the ini. For each entry it creates a CoverScrap, unpacks its
        /// .coz into the temp folder, copies article images into the shared article folder, then
        /// reads rotation, background and articles from the .cov XML. After the loop it selects the
        /// cover named in SelectCover and shows it. CopyCover calls this again to reload the whole
        /// list.
        /// </summary>
        public void CoverListInit()
        {
            // Count is taken before Clear; a Count of 0 leaves the list empty and bInitWindow
            // unchanged.
            int nCount = ini.GetInteger("Cover", "Count", 0);
            colCoverScrap.Clear();
            if (nCount != 0)
            {
                // Title of the default cover; the entry whose Name matches it becomes
                // nCurSelectIndex. If no title matches, the index keeps its previous value.
                string strSelectCoverTitle = ini.GetString("SelectCover", "Name");
                for (int i = 0; i < nCount; i++)
                {
                    // Every page is built against the shared canvas and loaded onto it while its
                    // articles are attached; the selected page is loaded again after the loop.
                    TelriTix.Data.CoverScrap temp = new Data.CoverScrap(this.dCanvas);
                    this.dCanvas.LoadCoverPage(temp.sp);

                    scrapBackground = temp.sp.CoverPageBackground;

                    // Section names come from i / 10 and i % 10. Example: i = 7 gives
                    // "CoverList07"; i = 123 gives "12" + "3" = "CoverList123", the same text
                    // ToString("D2") yields in CopyCover.
                    temp.strTitle = ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "Name");
                    temp.strCozFileName = ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "File");

                    if (strSelectCoverTitle == temp.strTitle) nCurSelectIndex = i;

                    // Takes the second "_"-separated part of the title as the date. Example:
                    // "A_B_C" gives "B"; a title without "_" gets "NONE".
                    if (temp.strTitle.Contains("_"))
                    {
                        string[] strTemp = temp.strTitle.Split('_');
                        temp.strDate = strTemp[1];
                    }
                    else
                    {
                        temp.strDate = "NONE";
                    }

                    try
                    {
                        string _filename = temp.strCozFileName;
                        // Temp folder is the archive name without its last four characters.
                        // Example: "abc.coz" unpacks into strTempPath\abc.
                        string _tempFolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + _filename.Substring(0, _filename.Length - 4);
                        
                        string _tempArticleFolder = _tempFolder + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";
                        // Each entry is extracted with the fixed archive password and overwrites
                        // files left by an earlier load into the same temp folder.
                        using (ZipFile zip = ZipFile.Read(saveFolder + System.IO.Path.DirectorySeparatorChar + _filename))
                        {
                            foreach (ZipEntry e in zip)
                            {
                                e.ExtractWithPassword(_tempFolder, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                            }                            
                        }

                        // Images stored in the archive are copied into the shared article folder
                        // only when no file of that name is there yet; an existing file is kept,
                        // not replaced.
                        if (Directory.Exists(_tempArticleFolder))
                        {
                            string[] files = Directory.GetFiles(_tempArticleFolder); //파일들을 담을 String 배열 선언 및 폴더 내 파일 경로 및 파일명을 받아온다.
                            foreach (string n in files)
                            {
                                string _filename1 = Path.GetFileName(n);
                                string destination = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + _filename1;
                                if (!System.IO.File.Exists(destination))
                                {
                                    System.IO.File.Copy(n, destination, false);
                                }                                    
                            }
                        }

                        try
                        {
                            XmlDocument xdoc = new XmlDocument();
                            // The XML file inside has the archive's name with ".coz" changed to
                            // ".cov", the name SaveCov gives it.
                            xdoc.Load(_tempFolder + "\\" + _filename.Replace(".coz", ".cov"));

                            // Same element path XmlSaveToCover5mf writes; a missing ScrapPage or
                            // ScrapBackground node makes the lookups below throw, which the outer
                            // catch reports as a failed open.
                            XmlNode _root = xdoc.SelectSingleNode("/Fennevel/Scrap/ScrapPage");

                            // Only nRotate 1 changes the page; any other value leaves the new
                            // cover in portrait. int.Parse throws FormatException on non-numeric
                            // text, which falls to the outer catch.
                            XmlNode node = _root.SelectSingleNode("nRotate");
                            if (node != null)
                            {
                                if (int.Parse(node.InnerText) == 1)
                                {
                                    temp.SetRotate(1);
                                }
                            }

                            // Each background field is optional; a missing node keeps the default
                            // of the CoverScrap's background.
                            XmlNode nodeBack = _root.SelectSingleNode("ScrapBackground");

                            node = nodeBack.SelectSingleNode("strCoverVerImagePath");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.strCoverVerImagePath = node.InnerText;
                            }

                            node = nodeBack.SelectSingleNode("strCoverHorImagePath");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.strCoverHorImagePath = node.InnerText;
                            }

                            node = nodeBack.SelectSingleNode("ImageSizeRatio");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.ImageSizeRatio = Convert.ToInt32(node.InnerText);
                            }

                            node = nodeBack.SelectSingleNode("ImageAlphaRatio");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.ImageAlphaRatio = Convert.ToInt32(node.InnerText);
                            }

                            node = nodeBack.SelectSingleNode("ImageDrawType");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.ImageDrawType = Convert.ToInt32(node.InnerText);
                            }

                            // The flag is stored as an integer, so "0" reads as false and any
                            // other number as true.
                            node = nodeBack.SelectSingleNode("bOffsetBackground");
                            if (node != null)
                            {
                                temp.sp.CoverPageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(node.InnerText));
                            }

                            // Articles are attached to temp.sp as they are parsed; a null result
                            // means the Article child was missing and nothing was added.
                            XmlNodeList Scraparticlelist = xdoc.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");
                            foreach (XmlNode n in Scraparticlelist)
                            {
                                // An empty folder makes article images resolve from the shared
                                // article folder, where loading the covers copied them.
                                FennevelArticle da = GetFennevelAritlceFromCoverXml(n,temp.sp,"");
                                // The article data list is emptied and bAddScrapPageWork turned
                                // back on after all fields are set, since
                                // GetFennevelAritlceFromCoverXml keeps it off while assigning
                                // them.
                                if(da != null)
                                {
                                    da.colArticleData.Clear();
                                    da.bAddScrapPageWork = true;
                                }
                            }
                        }
                        catch (ArgumentException axe)
                        {
                            CustomMessageBox.Show("Parsing Error :" + axe.Message, Default.MESSAGEBOX_HEADER, true);
                        }
                    }
                    catch (Exception e)
                    {
                        CustomMessageBox.Show("Fail File Open :" + e.Message, Default.MESSAGEBOX_HEADER, true);
                    }

                    // The cover is added even when reading its archive or XML failed, so the list
                    // keeps the same indexes as the ini.
                    this.colCoverScrap.Add(temp);
                }

                // The list is rebound once after all covers are built.
                lbCover.ItemsSource = colCoverScrap;
                // Setting SelectedItem raises lbCover_SelectionChanged; the page and its articles
                // are then loaded here too, each marked IsCoverArticle first.
                if (nCurSelectIndex != -1)
                {
                    colCoverScrap[nCurSelectIndex].bIsSelected = true;
                    lbCover.SelectedItem = colCoverScrap[nCurSelectIndex];

                    dCanvas.LoadCoverPage(colCoverScrap[nCurSelectIndex].sp);

                    foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.colScrapArticle)
                    {
                        da.IsCoverArticle = true;
                        colCoverScrap[nCurSelectIndex].sp.scrapCanvas.LoadArticle(da);
                    }
                }
                // Set only when the ini listed at least one cover.
                bInitWindow = true;
            }
        }



        /// <summary>
        /// Removes dCanvas from the grid and drops the grid, so the canvas is no longer parented
        /// when the window is gone.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainGrid.Children.Clear();
            mainGrid = null;
        }

        /// <summary>
        /// Builds one placed article from a FennevelArticle XML node: it parses the inner Article,
        /// attaches it to page at the stored z-order, then copies GUID, size, position, visibility
        /// and crop rectangle. Returns null when the Article node is missing or the attach call
        /// returns null. tempfolder is passed on to decide where image files are looked up.
        /// </summary>
        private FennevelArticle GetFennevelAritlceFromCoverXml(XmlNode ParentNode, CoverPage page, string tempfolder)
        {
            Util util = new Util();
            XmlNode node = ParentNode.SelectSingleNode("strSerial");
            string tempArticleSerial = "";
            if (node != null)
            {
                tempArticleSerial = node.InnerText;
            }

            // Without an Article child nothing is attached to the page and the caller skips this
            // node.
            Article article = null;
            XmlNode nodeArticle = ParentNode.SelectSingleNode("Article");
            if (nodeArticle != null)
            {
                article = GetAritlceFromXml(nodeArticle, tempfolder);
            }

            if (article == null)
            {
                return null;
            }

            // nZOrder stays -1 when the node is absent; that value is passed as is to
            // AddFennevelAritcleAndCoverPage.
            int nZOrder = -1;
            node = ParentNode.SelectSingleNode("nZOrder");
            if (node != null)
            {
                nZOrder = Convert.ToInt32(node.InnerText);
            }

            // Attaches the article to the given page; the last argument is null here.
            FennevelArticle da = article.AddFennevelAritcleAndCoverPage(this, page,nZOrder, null);            
            if (da == null)
            {
                return null;
            }

            // Links back to the parsed Article; the toolbar handlers read mode and text-box fields
            // through ParentArticle.
            da.ParentArticle = article;

            // Turned off while the stored fields are assigned; CoverListInit turns it back on once
            // this returns.
            da.bAddScrapPageWork = false;

            node = ParentNode.SelectSingleNode("strGUID");
            if (node != null)
            {
                da.strGUID = node.InnerText;
            }

            node = ParentNode.SelectSingleNode("sizeOnPagePixel");
            if (node != null)
            {
                da.sizeOnPagePixel = util.StringToSize(node.InnerText);
            }

            node = ParentNode.SelectSingleNode("pointOnPagePixel");
            if (node != null)
            {
                da.pointOnPagePixel = util.StringToPoint(node.InnerText);
            }

            node = ParentNode.SelectSingleNode("bShowFennevelArticleData");
            if (node != null)
            {
                da.bShowFennevelArticleData = Convert.ToBoolean(Convert.ToInt32(node.InnerText));
            }


            node = ParentNode.SelectSingleNode("rectArticleCut");
            if (node != null)
            {
                da.rectArticleCut = util.StringToRect(node.InnerText);
            }

            // Size, point and rect strings are parsed by Util; a node that is absent leaves the
            // value set by the attach call.
            return da;
        }

        /// <summary>
        /// Builds an Article from its XML node. Mode defaults to PaperArticle when nArticleMode is
        /// absent; image fields are read only for ImageArticle and text-box fields only for
        /// TextBoxArticle, so other nodes present for another mode are ignored.
        /// </summary>
        private Article GetAritlceFromXml(XmlNode ParentNode, string tempfolder)
        {
            Util util = new Util();

            string tempSerial = "";
            XmlNode node = ParentNode.SelectSingleNode("strSerial");
            if (node != null)
            {
                tempSerial = node.InnerText;
            }

            // Enum.Parse throws ArgumentException on an unknown name, which CoverListInit reports
            // as a parsing error instead of a failed open.
            ArticleMode tempArticleMode = ArticleMode.PaperArticle;
            node = ParentNode.SelectSingleNode("nArticleMode");
            if (node != null)
            {
                tempArticleMode = (ArticleMode)Enum.Parse(typeof(ArticleMode), node.InnerText);
            }

            string tempDate = "";
            node = ParentNode.SelectSingleNode("strMediaDate");
            if (node != null)
            {
                tempDate = node.InnerText;
            }

            string tempPapaerCode = "";
            node = ParentNode.SelectSingleNode("strMediaData");
            if (node != null)
            {
                tempPapaerCode = node.InnerText;
            }

            Article article = null;
            article = new Article(this.window.si, this.window, tempArticleMode, tempDate, tempPapaerCode);
            article.isCover = true;            

            article.strSerial = tempSerial;

            article.nArticleMode = tempArticleMode;

            node = ParentNode.SelectSingleNode("strTitle");
            if (node != null)
            {
                article.strTitle = node.InnerText;
            }

            node = ParentNode.SelectSingleNode("strContents");
            if (node != null)
            {
                article.strContents = node.InnerText;
            }

            node = ParentNode.SelectSingleNode("sizeOrgArticlePixel");
            if (node != null)
            {
                article.sizeOrgArticlePixel = util.StringToSize(node.InnerText);
            }

            // Image articles store only a file name. It is joined to tempfolder when that is
            // non-empty and exists, otherwise to the shared article folder, where CoverListInit
            // copied the archive's images.
            if (article.nArticleMode == ArticleMode.ImageArticle)
            {
                node = ParentNode.SelectSingleNode("strArticleImageLocalPath");
                if (node != null)
                {
                    // Example: tempfolder "" and node "x.png" give strScrapArticlePath\x.png.
                    if (tempfolder != "" && System.IO.Directory.Exists(tempfolder))
                    {
                        article.strArticleImageLocalPath = tempfolder + System.IO.Path.DirectorySeparatorChar + node.InnerText;
                    }
                    else
                    {
                        article.strArticleImageLocalPath = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + node.InnerText;
                    }
                }
            }

            // Text-box fields, each optional; an absent node keeps the value the Article
            // constructor set.
            if (article.nArticleMode == ArticleMode.TextBoxArticle)
            {
                node = ParentNode.SelectSingleNode("strTBText");
                if (node != null)
                {
                    article.strTBText = node.InnerText;
                }

                node = ParentNode.SelectSingleNode("ftTBFont");
                if (node != null)
                {
                    article.ftTBFont = util.StringToFont(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("szTB");
                if (node != null)
                {
                    article.szTB = util.StringToSize(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("ptTBPosition");
                if (node != null)
                {
                    article.ptTBPosition = util.StringToPoint(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBText");
                if (node != null)
                {
                    article.colTBText = util.StringToColor(node.InnerText);
                }

                // alignTBTextBlock holds a TextAlignment; Left, Center and Right map to the
                // matching HorizontalAlignment and Justify leaves the value unchanged.
                // alignHorTBTextBox, read next, overrides it when both are present.
                node = ParentNode.SelectSingleNode("alignTBTextBlock");
                if (node != null)
                {
                    System.Windows.TextAlignment textAlignment = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), node.InnerText);
                    if (textAlignment == System.Windows.TextAlignment.Left)
                    {
                        article.alignHorTBTextBox = HorizontalAlignment.Left;
                    }
                    else if (textAlignment == System.Windows.TextAlignment.Center)
                    {
                        article.alignHorTBTextBox = HorizontalAlignment.Center;
                    }
                    else if (textAlignment == System.Windows.TextAlignment.Right)
                    {
                        article.alignHorTBTextBox = HorizontalAlignment.Right;
                    }
                }

                // HorizontalAlignment names such as "Stretch" are accepted here as well.
                node = ParentNode.SelectSingleNode("alignHorTBTextBox");
                if (node != null)
                {
                    article.alignHorTBTextBox = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), node.InnerText);
                }

                node = ParentNode.SelectSingleNode("alignVerTBTextBox");
                if (node != null)
                {
                    article.alignVerTBTextBox = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), node.InnerText);
                }

                // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                // whitespace; anything else throws FormatException.
                node = ParentNode.SelectSingleNode("isTBBackgroundTransparent");
                if (node != null)
                {
                    article.isTBBackgroundTransparent = bool.Parse(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBTextBackground");
                if (node != null)
                {
                    article.colTBTextBackground = util.StringToColor(node.InnerText);
                }

                node = ParentNode.SelectSingleNode("colTBBorder");
                if (node != null)
                {
                    article.colTBBorder = util.StringToColor(node.InnerText);
                }

                // double.Parse uses the current culture, so the decimal separator must match the
                // one used when the file was written.
                node = ParentNode.SelectSingleNode("dTBBorderLineThickness");
                if (node != null)
                {
                    article.dTBBorderLineThickness = double.Parse(node.InnerText);
                }
            }
            return article;
        }

        /// <summary>
        /// Puts the text and image toolbars back to their no-selection state: every plain style
        /// image shown and every *_select image hidden, combos reset, editor cleared and edit
        /// panels disabled. Bold, italic and underline twins are Collapsed while the alignment and
        /// transparency twins are Hidden and keep their layout space.
        /// </summary>
        public void ResetButtonState()
        {
            comboFonts.SelectedValue = "";
            comboFontSize.SelectedValue = null;
            comboColors.Color = System.Windows.Media.Colors.Black;

            // Plain images become visible so no style appears to be on.
            btnBoldText.Visibility = Visibility.Visible;
            btnSelectBoldText.Visibility = Visibility.Collapsed;
            btnItalicText.Visibility = Visibility.Visible;
            btnSelectItalicText.Visibility = Visibility.Collapsed;
            btnUnderLineText.Visibility = Visibility.Visible;
            btnSelectUnderLineText.Visibility = Visibility.Collapsed;
            btnLeftAlignText.Visibility = Visibility.Visible;
            btnSelectLeftAlignText.Visibility = Visibility.Hidden;
            btnCenterAlignText.Visibility = Visibility.Visible;
            btnSelectCenterAlignText.Visibility = Visibility.Hidden;
            btnRightAlignText.Visibility = Visibility.Visible;
            btnSelectRightAlignText.Visibility = Visibility.Hidden;
            btnTopAlignText.Visibility = Visibility.Visible;
            btnSelectTopAlignText.Visibility = Visibility.Hidden;
            btnMiddleAlignText.Visibility = Visibility.Visible;
            btnSelectMiddleAlignText.Visibility = Visibility.Hidden;
            btnBottomAlignText.Visibility = Visibility.Visible;
            btnSelectBottomAlignText.Visibility = Visibility.Hidden;
            btnTransBackText.Visibility = Visibility.Visible;
            btnSelectTransBackText.Visibility = Visibility.Hidden;

            // The add buttons stay enabled while the panels that edit an existing box or image are
            // disabled until something is selected.
            btnText.IsEnabled = true;
            this.panelTextBoxArticleEnable1.IsEnabled = false;
            this.panelTextBoxArticleEnable2.IsEnabled = false;
            this.panelTextBoxArticleEnable3.IsEnabled = false; //폰트 설정
            this.panelTextBoxArticleEnable4.IsEnabled = false;
            // If the editor held text, clearing it raises tbTextBoxArticleEditContent_TextChanged,
            // which writes the empty text to any text box still in the current selection.
            tbTextBoxArticleEditContent.Clear();

            btnLoadImg.IsEnabled = true; //이미지 삽입
            this.bdImgEnable.IsEnabled = false;
        }

        /// <summary>
        /// Asks for a title in a modal CoverEditTitleWindow; only an OK result stores it and adds
        /// the cover, and Cancel changes nothing.
        /// </summary>
        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            CoverEditTitleWindow win = new CoverEditTitleWindow(this);
            win.Topmost = true;
            win.Owner = this;
            Log4NetUtil.ActionLogWriteToFile("E-011-B-0001");
            // ShowDialog blocks until the title window closes; a null or false result is treated
            // as cancel.
            bool? result = win.ShowDialog();
            if (result == true)
            {
                strInputCoverTitle = win.new_title;
                AddNewCoverList();
            }
        }

        /// <summary>
        /// Appends a cover titled strInputCoverTitle and dated today, selects it and adds the three
        /// default text boxes. It is marked as the default cover only when the list was empty, so
        /// the first cover always becomes the default.
        /// </summary>
        public void AddNewCoverList()
        {
            bool bFirst = false;
            if (colCoverScrap.Count == 0)
            {
                bFirst = true;
            }

            // The date is today in yyyyMMdd form; CoverListInit instead derives it from the title.
            TelriTix.Data.CoverScrap temp = new Data.CoverScrap(dCanvas);            
            temp.strDate = DateTime.Now.ToString("yyyyMMdd");
            temp.strTitle = strInputCoverTitle;
            temp.bIsSelected = bFirst;
            colCoverScrap.Add(temp);

            // Rebinding the same collection is harmless; the ObservableCollection already reports
            // the Add.
            lbCover.ItemsSource = colCoverScrap;

            //ini Save
            SaveCoverListToIni(false);           

            // nCurSelectIndex must point at the new cover before DefaultTextBox, because
            // AddTextBoxOnCover adds each box to colCoverScrap[nCurSelectIndex].
            nCurSelectIndex = colCoverScrap.Count - 1;
            lbCover.SelectedItem = colCoverScrap[colCoverScrap.Count - 1];

            DefaultTextBox();
            // The first save above always skips the upload. This second save runs after the
            // default text boxes exist, so they are stored too, and it uploads only when this is
            // the first cover in the list.
            SaveCoverListToIni(bFirst);
        }

        #region [표지 리스트 제어]
        /// <summary>
        /// Shows the cover picked in the list: it drops the canvas selection, closes any open
        /// rename editor, sets the rotate radio to the cover's rotation, loads the page and then
        /// its articles. CoverNameChangeCancel updates nCurSelectIndex from the selection, so it
        /// must run before the index is used.
        /// </summary>
        private void lbCover_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared first so toolbar handlers do not act on articles from the previously shown
            // page.
            dCanvas.ClearSelectedFennevelArticles();
            if (lbCover.SelectedItem != null)
            {
                CoverNameChangeCancel();

                // Only the entry at nCurSelectIndex is acted on; an index outside the list makes
                // the loop do nothing.
                for (int i = 0; i < colCoverScrap.Count; i++)
                {
                    if (this.nCurSelectIndex == i)
                    {
                        // Setting IsChecked raises the radio's Checked handler, which resizes the
                        // canvas to portrait or landscape before the page is loaded.
                        if(colCoverScrap[nCurSelectIndex].sp.nRotate == 0)
                        {
                            radioCoverPageRotateMode0.IsChecked = true;                            
                        }
                        else
                        {
                            radioCoverPageRotateMode1.IsChecked = true;
                        }
                        this.dCanvas.LoadCoverPage(this.colCoverScrap[nCurSelectIndex].sp);

                        foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.colScrapArticle)
                        {
                            this.colCoverScrap[nCurSelectIndex].sp.scrapCanvas.LoadArticle(da);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the title editor of every row: TextBlock shown, TextBox collapsed, typed text
        /// left unsaved. Rows without a realized container, for which ContainerFromItem returns
        /// null, are skipped.
        /// </summary>
        private void CoverNameChangeCancel()
        {
            for (int i = 0; i < lbCover.Items.Count; i++)
            {
                ListBoxItem lbi = lbCover.ItemContainerGenerator.ContainerFromItem(lbCover.Items[i]) as ListBoxItem;
                if (lbi != null)
                {
                    // FindVisualChild returns the first match in a depth-first walk, so each row's
                    // template is expected to hold the title TextBlock before any other.
                    TextBlock tbloc = FindVisualChild<TextBlock>(lbi);
                    tbloc.Visibility = Visibility.Visible;

                    TextBox tb = FindVisualChild<TextBox>(lbi);
                    tb.Visibility = Visibility.Collapsed;

                    // Compares by title to find the selected row's index, so nCurSelectIndex
                    // follows the ListBox selection. With no selection the index is left as is.
                    if (lbCover.SelectedItem is TelriTix.Data.CoverScrap && (lbCover.SelectedItem as TelriTix.Data.CoverScrap).strTitle == tbloc.Text)
                    {
                        nCurSelectIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Right-clicking a title cancels any rename in progress.
        /// </summary>
        private void tbOutputCoverListName_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CoverNameChangeCancel();
        }

        /// <summary>
        /// Set by a double-click on a title and consumed by the next left-button-up, so rename
        /// starts only after the mouse is released.
        /// </summary>
        bool bDoubleClickUp = false;
        private void CorrectCoverListTitle_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            bDoubleClickUp = true;
        }

        /// <summary>
        /// Runs ModifyCoverTitle once per double-click and clears the flag, so a plain click later
        /// does not reopen the editor.
        /// </summary>
        private void CorrectCoverListTitle_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (bDoubleClickUp == true)
            {
                ModifyCoverTitle();
                bDoubleClickUp = false;
            }
        }

        /// <summary>
        /// Enter commits a rename of the selected row. The editor is closed first; an empty or
        /// whitespace name, an unchanged name or one used by another cover restores the old text.
        /// Otherwise the selected cover and its TextBlock get the trimmed name. The new title
        /// reaches the ini only at the next SaveCoverListToIni.
        /// </summary>
        private void tbInputCoverListName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Only the selected row's editor is read; other rows are not touched here.
                ListBoxItem lbi = lbCover.ItemContainerGenerator.ContainerFromItem(lbCover.SelectedItem) as ListBoxItem;
                if (lbi != null)
                {
                    TextBox tb = FindVisualChild<TextBox>(lbi);
                    tb.Visibility = Visibility.Collapsed;

                    TextBlock tbc = FindVisualChild<TextBlock>(lbi);
                    tbc.Visibility = Visibility.Visible;

                    if (tb.Text == null)
                    {
                        tb.Text = tbc.Text;
                        CoverNameChangeCancel();
                        return;
                    }

                    // Example: "   " trims to "" and restores the previous title.
                    if (tb.Text.Trim() == "")
                    {
                        tb.Text = tbc.Text;
                        CoverNameChangeCancel();
                        return;
                    }

                    // strCoverNameOld is captured when the editor is shown (tbInputCoverListName_IsVisibleChanged), so an
                    // unchanged name closes the editor without a duplicate error against itself.
                    if (strCoverNameOld == tb.Text.Trim())
                    {
                        tb.Text = tbc.Text;
                        CoverNameChangeCancel();
                        return;
                    }

                    //다른 표지 명이랑 중복되는지 체크
                    bool bFind = false;
                    // Compares against every cover's title; an unchanged title was already handled
                    // above, so a match here is another cover.
                    foreach (TelriTix.Data.CoverScrap cs in this.colCoverScrap)
                    {
                        if (cs.strTitle == tb.Text.Trim())
                        {
                            bFind = true;
                            break;
                        }
                    }

                    if (bFind)
                    {
                        CustomMessageBox.Show("같은 이름의 표지가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                        tb.Text = tbc.Text;
                        CoverNameChangeCancel();
                        return;
                    }

                    // Rows are found by the old displayed title; titles are kept unique, so one
                    // row matches. Example: renaming "A" to " B " stores "B".
                    for (int i = 0; i < lbCover.Items.Count; i++)
                    {
                        if ((lbCover.Items[i] as TelriTix.Data.CoverScrap).strTitle == tbc.Text)
                        {
                            colCoverScrap[lbCover.SelectedIndex].strTitle = tbc.Text = tb.Text.Trim();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A click anywhere in the list commits the first open title editor found, with the same
        /// empty, unchanged and duplicate checks as the Enter path, and returns after handling it.
        /// </summary>
        private void lbCover_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Rows without a realized container are skipped, as in CoverNameChangeCancel.
            for (int i = 0; i < lbCover.Items.Count; i++)
            {
                ListBoxItem lbi = lbCover.ItemContainerGenerator.ContainerFromItem(lbCover.Items[i]) as ListBoxItem;
                if (lbi != null)
                {
                    TextBox tb = FindVisualChild<TextBox>(lbi);
                    TextBlock tbloc = FindVisualChild<TextBlock>(lbi);

                    // Only a row whose editor is open is handled; with none open the click does
                    // nothing here.
                    if (tb.Visibility == Visibility.Visible)
                    {
                        if (tb.Text == null)
                        {
                            tb.Text = tbloc.Text;
                            CoverNameChangeCancel();
                            return;
                        }

                        if (tb.Text.Trim() == "")
                        {
                            tb.Text = tbloc.Text;
                            CoverNameChangeCancel();
                            return;
                        }

                        if (strCoverNameOld == tb.Text.Trim())
                        {
                            tb.Text = tbloc.Text;
                            CoverNameChangeCancel();
                            return;
                        }

                        //다른 표지 명이랑 중복되는지 체크
                        bool bFind = false;
                        foreach (TelriTix.Data.CoverScrap cs in this.colCoverScrap)
                        {
                            if (cs.strTitle == tb.Text.Trim())
                            {
                                bFind = true;
                                break;
                            }
                        }

                        if (bFind)
                        {
                            CustomMessageBox.Show("같은 이름의 표지가 존재합니다.", Default.MESSAGEBOX_HEADER, true);
                            tb.Text = tbloc.Text;
                            CoverNameChangeCancel();
                            return;
                        }

                        // This path commits tb.Text as typed, while the Enter path (tbInputCoverListName_KeyDown)
                        // trims it. The duplicate check above compares the trimmed text.
                        colCoverScrap[i].strTitle = tbloc.Text = tb.Text;
                        tb.Visibility = Visibility.Collapsed;
                        tbloc.Visibility = Visibility.Visible;
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Context-menu entry for renaming; opens the editor directly, without the double-click
        /// step.
        /// </summary>
        private void ModifyCoverTitle_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-011-C-0003");
            ModifyCoverTitle();
        }

        /// <summary>
        /// Offers a copy of the selected cover under a free name, lets the user edit it and copies
        /// the cover if the final name is unused. With no selection nothing happens.
        /// </summary>
        private void CopyCoverTitle_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            TelriTix.Data.CoverScrap selectedCover = lbCover.SelectedItem as TelriTix.Data.CoverScrap;

            if (selectedCover == null)
            {
                return;
            }

            // Candidate names are built from this base. Example: if "A_복사본" is taken and
            // "A_복사본(1)" is free, the dialog offers "A_복사본(1)".
            string strTempName = selectedCover.strTitle + "_복사본";
            string strTempIndexName = strTempName;
            bool bFind = false;
            int nIndex = 1;
            // Each pass checks one candidate against every title; numbered candidates always add
            // to the base name, so they never stack as "(1)(2)".
            while (true)
            {
                bFind = false;
                foreach (TelriTix.Data.CoverScrap cs in this.colCoverScrap)
                {
                    if (cs.strTitle == strTempIndexName)
                    {
                        bFind = true;
                        break;
                    }
                }
                if (bFind == false)
                {
                    strTempName = strTempIndexName;
                    break;
                }
                else
                {
                    // Tries "title_복사본", then "(1)" to "(101)". After that it gives up and offers
                    // the last candidate even if it is taken; the check after the dialog below still rejects
                    // a duplicate.
                    if (nIndex <= 100)
                    {
                        strTempIndexName = strTempName + "(" + nIndex.ToString() + ")";
                        nIndex++;
                    }
                    else
                    {
                        strTempName = strTempIndexName;
                        break;
                    }
                }
            }

            // The user may change the proposed name, so it is checked for duplicates again after
            // the dialog.
            TextValueChangeWindow titleWindow = new TextValueChangeWindow("표지 양식명 입력", strTempName, "추가");
            titleWindow.Owner = this;
            var dialogReturn = titleWindow.ShowDialog();
            if (dialogReturn == true)
            {
                strTempName = titleWindow.ResultText;

                // An exact duplicate stops the copy with a warning; no file or ini entry is
                // written.
                foreach (TelriTix.Data.CoverScrap cs in this.colCoverScrap)
                {
                    if (cs.strTitle == strTempName)
                    {
                        CustomMessageBox.Show("같은 이름의 표지양식이 존재합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                        return;
                    }
                }
                Log4NetUtil.ActionLogWriteToFile("E-011-C-0004");

                CopyCover(selectedCover, strTempName);
            }
        }

        /// <summary>
        /// Duplicates a cover's archive under a new GUID file name and title, appends it to the ini
        /// as the default cover and reloads the whole list with CoverListInit. Failures are written
        /// to the trace and the wait cursor is reset; ini changes already made remain.
        /// </summary>
        public void CopyCover(TelriTix.Data.CoverScrap _cover, string _covername)
        {
            string strFolder = window.li.strCoverPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
            // New archive name: a fresh GUID plus ".coz"; its temp folder and inner .cov use the
            // same GUID.
            string strGuid = new Util().MakeGUID() + ".coz";
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Saving first rewrites every cover to a new GUID file and updates
                // _cover.strCozFileName, so the archive read below is the one just written; the
                // previous file is deleted by that save's cleanup.
                SaveCoverListToIni(false);

                // A temp folder left from an earlier run under this name is removed so the new
                // archive holds only this cover's files.
                string _tempFolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + strGuid.Replace(".coz", "");
                if (Directory.Exists(_tempFolder))
                {
                    Directory.Delete(_tempFolder, true);
                }

                // Entries are extracted with the same fixed password CoverListInit uses.
                using (ZipFile zip = ZipFile.Read(strFolder + System.IO.Path.DirectorySeparatorChar + _cover.strCozFileName))
                {
                    foreach (ZipEntry e in zip)
                    {
                        e.ExtractWithPassword(_tempFolder, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }
                // The .cov is renamed to match the new archive, because CoverListInit looks for
                // the .cov named after the .coz.
                string covPath = _tempFolder + System.IO.Path.DirectorySeparatorChar + _cover.strCozFileName.Replace(".coz", ".cov");
                System.IO.File.Copy(covPath, _tempFolder + System.IO.Path.DirectorySeparatorChar + strGuid.Replace(".coz", ".cov"));

                System.IO.File.Delete(_tempFolder + System.IO.Path.DirectorySeparatorChar + _cover.strCozFileName.Replace(".coz", ".cov"));

                // The copy is appended at index Count with a two-digit section name and made the
                // default, so the reload below selects it.
                int nCount = ini.GetInteger("Cover", "Count", 0);
                ini.SetString("Cover", "Count", (nCount + 1).ToString());
                ini.SetString("CoverList" + nCount.ToString("D2"), "Name", _covername);
                ini.SetString("CoverList" + nCount.ToString("D2"), "File", strGuid);
                ini.SetString("SelectCover", "Name", _covername);
                ini.SetString("SelectCover", "File", strGuid);


                // Entry names are encoded with a fixed code page, the same one SaveCov and the
                // upload bundle use.
                Encoding enc = Encoding.GetEncoding(51949);
                // The folder is zipped without a password and saved into the user's cover folder
                // under the new GUID name.
                using (ZipFile zip = new ZipFile(strGuid, enc))
                {
                    zip.AddDirectory(_tempFolder);
                    zip.Save(strFolder + System.IO.Path.DirectorySeparatorChar + strGuid);
                }

                // 표지 추가후 모두 리스트를 리로드 해준다.
                CoverListInit();

                Mouse.OverrideCursor = null;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Opens the inline editor on the selected row: it hides the TextBlock, copies its text
        /// into the TextBox, shows it, then focuses it and selects all so typing replaces the
        /// title. With no realized container for the selection nothing happens.
        /// </summary>
        private void ModifyCoverTitle()
        {
            ListBoxItem lbi = lbCover.ItemContainerGenerator.ContainerFromItem(lbCover.SelectedItem) as ListBoxItem;
            if (lbi != null)
            {
                TextBlock tblock = FindVisualChild<TextBlock>(lbi);
                tblock.Visibility = Visibility.Collapsed;

                TextBox tb = FindVisualChild<TextBox>(lbi);
                // Text is set before the box becomes visible, so the old name captured by
                // tbInputCoverListName_IsVisibleChanged is the current title.
                tb.Text = tblock.Text;
                tb.Visibility = Visibility.Visible;
                tb.Focus();
                tb.SelectAll();
                Keyboard.Focus(tb);
            }
        }


        /// <summary>
        /// Makes the list's selected cover the default: every cover's flag is cleared and the one
        /// with the same title set, SelectCover is written, then the list is saved without upload.
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            TelriTix.Data.CoverScrap selectedCover = lbCover.SelectedItem as TelriTix.Data.CoverScrap;
            Log4NetUtil.ActionLogWriteToFile("E-011-B-0006");
            // SelectCover File is first taken from the current ini entry; SaveCoverListToIni then
            // writes it again with the file name of the new save.
            for (int i = 0; i < colCoverScrap.Count; i++)
            {
                colCoverScrap[i].bIsSelected = false;
                if (colCoverScrap[i].strTitle == selectedCover.strTitle)
                {
                    colCoverScrap[i].bIsSelected = true;
                    this.ini.SetString("SelectCover", "Name", colCoverScrap[i].strTitle);
                    string strFilename = this.ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "File");
                    this.ini.SetString("SelectCover", "File", strFilename);
                }
            }
            SaveCoverListToIni(false);
        }

        /// <summary>
        /// Same default-cover change as btnSelect_Click, started from the check box in a row; the
        /// cover comes from the check box's DataContext and the list selection is moved to it.
        /// Every path marks the click handled and exceptions are only traced.
        /// </summary>
        private void cbSelectedCover_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox cb = sender as CheckBox;
                if (cb == null)
                {
                    e.Handled = true;
                    return;
                }
                // A check box without a CoverScrap data context is ignored.
                TelriTix.Data.CoverScrap selectedCover = cb.DataContext as TelriTix.Data.CoverScrap;
                if (selectedCover == null)
                {
                    e.Handled = true;
                    return;
                }
                Log4NetUtil.ActionLogWriteToFile("E-011-B-0002");
                for (int i = 0; i < colCoverScrap.Count; i++)
                {
                    colCoverScrap[i].bIsSelected = false;
                    if (colCoverScrap[i].strTitle == selectedCover.strTitle)
                    {
                        colCoverScrap[i].bIsSelected = true;
                        this.ini.SetString("SelectCover", "Name", colCoverScrap[i].strTitle);
                        string strFilename = this.ini.GetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "File");
                        this.ini.SetString("SelectCover", "File", strFilename);
                    }
                }
                SaveCoverListToIni(false);
                // Selecting the row raises lbCover_SelectionChanged, which loads that cover onto
                // the canvas.
                if (lbCover.SelectedItem != selectedCover)
                {
                    lbCover.SelectedItem = selectedCover;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Context-menu and button paths both log and then run DelCover, which asks for
        /// confirmation itself.
        /// </summary>
        private void DelCover_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-011-C-0005");
            DelCover();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-011-B-0007");
            DelCover();
        }

        /// <summary>
        /// After a Yes, removes the selected cover from the list, moves the default flag to the
        /// first cover if the removed one was the default, steps the index back and shows the cover
        /// at the new index. The ini and files are updated at the next SaveCoverListToIni, whose
        /// cleanup deletes the removed cover's archive.
        /// </summary>
        private void DelCover()
        {
            MessageBoxResult result = CustomMessageBox.Show("선택한 표지를 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning, true);
            if (result == MessageBoxResult.Yes)
            {
                // Matching is by reference, so at most one cover is collected.
                ObservableCollection<TelriTix.Data.CoverScrap> colSelectedIndex = new ObservableCollection<Data.CoverScrap>();
                TelriTix.Data.CoverScrap selectCoverScrap = lbCover.SelectedItem as TelriTix.Data.CoverScrap;
                foreach (TelriTix.Data.CoverScrap cs in colCoverScrap)
                {
                    if (selectCoverScrap == cs)
                    {
                        colSelectedIndex.Add(cs);
                    }
                }
                foreach (TelriTix.Data.CoverScrap cs in colSelectedIndex)
                {
                    // The last remaining cover cannot be deleted; the warning returns before
                    // anything is removed.
                    if (colCoverScrap.Count <= 1)
                    {
                        CustomMessageBox.Show("선택된 표지가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                        return;
                    }
                    colCoverScrap.Remove(cs);
                    // The first remaining cover becomes the default, so one cover stays marked.
                    if (selectCoverScrap.bIsSelected)
                    {
                        colCoverScrap[0].bIsSelected = true;
                    }
                }
                lbCover.ItemsSource = colCoverScrap;

                // Example: deleting while nCurSelectIndex is 3 shows the cover now at 2; from 0 or
                // 1 it shows the cover at 0.
                nCurSelectIndex--;     //표지삭제시 현재 인덱스 업데이트
                if (nCurSelectIndex <= 0)
                {
                    nCurSelectIndex = 0;
                }
                else if (nCurSelectIndex >= colCoverScrap.Count)
                {
                    nCurSelectIndex = colCoverScrap.Count;
                }
                // Setting SelectedItem raises lbCover_SelectionChanged; the page and articles are
                // also loaded explicitly below.
                lbCover.SelectedItem = colCoverScrap[nCurSelectIndex];
                this.dCanvas.LoadCoverPage(this.colCoverScrap[nCurSelectIndex].sp);

                foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.colScrapArticle)
                {
                    this.colCoverScrap[nCurSelectIndex].sp.scrapCanvas.LoadArticle(da);
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces scrapBackground unless the given object is already the current one by Equals.
        /// The MultiBinding and its two bindings are created inside this method only.
        /// </summary>
        public void SetScrapBackground(ScrapBackground _scrapBackground)
        {
            if (_scrapBackground.Equals(scrapBackground))
            {
                return;
            }

            scrapBackground = _scrapBackground;

            MultiBinding Bicon1 = new MultiBinding();
            Binding BIcon2 = new Binding("strCoverVerImagePath");
            BIcon2.Source = scrapBackground;
            Bicon1.Bindings.Add(BIcon2);

            Binding BIcon3 = new Binding("strCoverHorImagePath");
            BIcon3.Source = scrapBackground;
            Bicon1.Bindings.Add(BIcon3);
        }

        /// <summary>
        /// Copies the chosen image into the shared article folder under a new GUID name that keeps
        /// the extension, then sets it as the current orientation's background: vertical path for
        /// rotation 0, horizontal otherwise. Example: "photo.PNG" becomes "&lt;guid&gt;.PNG".
        /// SaveCov later packs that file into the cover's archive.
        /// </summary>
        private void btnBackground_Click(object sender, RoutedEventArgs e)
        {
            if (colCoverScrap.Count < 1)
            {
                CustomMessageBox.Show("배경을 삽입할 표지가 없습니다.", "배경 설정", MessageBoxButton.OK, true);
                return;
            }

            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "이미지 파일 (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
            bool? result = dialog.ShowDialog(this);
            if (result == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0003");
                string sFilePath = dialog.FileName;
                string extension = System.IO.Path.GetExtension(dialog.FileName);

                Util util = new Util();
                // A GUID name keeps two imports of files with the same name from overwriting each
                // other in the shared folder.
                string strToFile = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + util.MakeGUID() + extension;

                System.IO.File.Copy(sFilePath, strToFile, true);

                // Orientation is read from the current cover, while the path is written to
                // scrapBackground.
                if (colCoverScrap[nCurSelectIndex].sp.nRotate == 0)
                {
                    scrapBackground.strCoverVerImagePath = strToFile;
                }
                else
                {
                    scrapBackground.strCoverHorImagePath = strToFile;
                }
            }
        }

        /// <summary>
        /// Clears the background image for the current orientation only; the other orientation's
        /// image stays. Does nothing while scrapBackground is null.
        /// </summary>
        private void btnCleanBackImg_Click(object sender, RoutedEventArgs e)
        {
            if (scrapBackground == null)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0004");
            // Rotation 0 is portrait and clears the vertical path; any other value clears the
            // horizontal path.
            if (colCoverScrap[nCurSelectIndex].sp.nRotate == 0)
            {
                scrapBackground.strCoverVerImagePath = "";
            }
            else
            {
                scrapBackground.strCoverHorImagePath = "";
            }
        }


        #region [이미지]
        private void btnImage_Click(object sender, RoutedEventArgs e)
        {
            AdddImageArticleOnCover();
        }

        /// <summary>
        /// Loads an image file as an image article on the current cover, shrinks it to fit the area
        /// inside the page offsets and centers it there. Images that fit keep their pixel size,
        /// since each ratio stays 1 unless the image is larger.
        /// </summary>
        public void AdddImageArticleOnCover()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "이미지 파일 (*.jpg, *.jpeg, *.png, *.bmp) | *.jpg; *.jpeg; *.png; *.bmp";
            bool? result = dialog.ShowDialog(this);
            if (result == true)
            {
                string strImagePath = dialog.FileName;                            //불러오기한 파일명 산출
                System.DateTime dt = System.DateTime.Now;

                string strDate = dt.ToString("yyyyMMdd");
                string strTitle = "이미지";

                double ratio = colCoverScrap[nCurSelectIndex].sp.scrapCanvas.ScrapEditViewRatio;
                double fixRatioWidth = 1;
                double fixRatioHeight = 1;

                Article article = new Article(this.window.si, window, ArticleMode.ImageArticle, strDate, strTitle);
                article.isCover = true;

                // A false return from SetImageArticleData ends the method before anything is
                // attached to the page.
                if (!article.SetImageArticleData(strImagePath, true))
                {
                    return;
                }
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0005");
                Size pagesize = new Size(colCoverScrap[nCurSelectIndex].sp.nPageSizeWidth, colCoverScrap[nCurSelectIndex].sp.nPageSizeHeight);

                FennevelArticle da = article.CoverEditAddFennevelAritcleAndPageEx(this, this.colCoverScrap[nCurSelectIndex].sp);
                da.IsCoverArticle = true;
                double OrginalWidth = article.sizeOrgArticlePixel.Width;
                // Usable width is page width minus left and right offsets; a ratio is computed
                // only when the image is wider.
                if((pagesize.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Width) < OrginalWidth)
                {
                    fixRatioWidth = (double)(pagesize.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Width) / (double)OrginalWidth;
                }
                double OrginalHeight = article.sizeOrgArticlePixel.Height;
                if ((pagesize.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Height) < OrginalHeight)
                {
                    fixRatioHeight = (double)(pagesize.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Height) / (double)OrginalHeight;
                }

                // The smaller ratio wins so both sides fit. Example: page 793 x 1122 with zero
                // offsets and a 1586 x 1122 image give 0.5 and 1, so the image becomes 793 x 561.
                double imgRatio = 1d;
                if(fixRatioWidth > fixRatioHeight)
                {
                    imgRatio = fixRatioHeight;
                }
                else
                {
                    imgRatio = fixRatioWidth;
                }


                OrginalWidth = OrginalWidth * imgRatio;
                OrginalHeight = OrginalHeight * imgRatio;

                // Off while size and position are set, turned on after LoadArticle, as in the
                // other add paths.
                da.bAddScrapPageWork = false;
                da.sizeOnPagePixel = new Size(OrginalWidth, OrginalHeight);
                da.bShowFennevelArticleData = false;

                // Centers inside the usable area. Example continued: posX = (793 - 793) / 2 + 0 =
                // 0, posY = (1122 - 561) / 2 + 0 = 280.5.
                double posX = ((pagesize.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Width - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Width) - OrginalWidth) / 2 + this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Width;
                double posY = ((pagesize.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Height - this.colCoverScrap[nCurSelectIndex].sp.OffsetRightBottom.Height) - OrginalHeight) / 2 + this.colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Height;

                da.pointOnPagePixel = new Point(posX , posY);

                // The article is loaded onto the shared canvas, which is showing the current
                // cover's page.
                dCanvas.LoadArticle(da);

                da.bAddScrapPageWork = true;
            }
        }

        /// <summary>
        /// Calls DeleteSelectedFennevelArticle once for each entry in the current cover's
        /// selection; the loop variable is not passed on. Exceptions are only traced.
        /// </summary>
        private void btnCleanImg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0012");
                foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    dCanvas.DeleteSelectedFennevelArticle();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        #region [글상자]
        /// <summary>
        /// Adds a text box with all default arguments: placeholder text, default font and size, at
        /// the page's top-left offset.
        /// </summary>
        private void btnTextBox_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0013");
            AddTextBoxOnCover();
        }

        /// <summary>
        /// Creates a text-box article on the current cover. The box is sized to the text after
        /// placeholders are expanded, measured with the given font in pixel units; it is black,
        /// placed at posX, posY times the canvas view ratio, and loaded onto the canvas. Example:
        /// (227, 250) with ratio 0.5 lands at (113.5, 125).
        /// </summary>
        public void AddTextBoxOnCover(string contents = "내용을 입력해주세요.", string fontname = "맑은 고딕", float fontsize = 20, double posX = 0, double posY = 0, bool bBold = false)
        {
            DateTime dt = System.DateTime.Now;

            string strDate = dt.ToString("yyyyMMdd");
            string strTitle = dt.ToString("글상자");

            double ratio = dCanvas.ScrapEditViewRatio;

            // bBold here is the parameter, which hides the static field of the same name.
            System.Drawing.Font tempfont = null;
            if(bBold == true)
            {
                tempfont = new System.Drawing.Font(fontname, fontsize, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel);
            }
            else
            {
                tempfont = new System.Drawing.Font(fontname, fontsize, GraphicsUnit.Pixel);
            }
                
            // Measured with today's expansions, so a box holding "%%날짜%%" gets the width of the
            // full date, not of the token.
            System.Drawing.SizeF size = GetStringBound(contents, tempfont);
            System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            Article article = new Article(this.window.si, window, ArticleMode.TextBoxArticle, strDate, strTitle);
            article.isCover = true;
            // Text box geometry is set here; its position is the current page's top-left offset
            // truncated to whole pixels.
            article.SetTextBoxArticleData(contents, tempfont, color, new Size((double)size.Width, (double)size.Height), new System.Windows.Point((int)colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Width, (int)colCoverScrap[nCurSelectIndex].sp.OffsetLeftTop.Height), fontsize, 1, 1, false, System.Windows.Media.Colors.Black, 0);

            // Attaches the article to the current cover page; the returned placement gets the
            // measured size.
            FennevelArticle da = article.CoverEditAddFennevelAritcleAndPageEx(this, this.colCoverScrap[nCurSelectIndex].sp);
            da.IsCoverArticle = true;
            da.bAddScrapPageWork = false;
            da.sizeOnPagePixel = article.szTB;
            da.bShowFennevelArticleData = false;

            // Zero means "not given", so a box cannot be placed at exactly 0. The fallback is
            // ptTBPosition, which SetTextBoxArticleData above set to the page's top-left offset, truncated to int.
            if (posX == 0)
            {
                posX = article.ptTBPosition.X;
            }
            if (posY == 0)
            {
                posY = article.ptTBPosition.Y;
            }

            // Positions are given in unscaled page units and converted to canvas units by the view
            // ratio.
            da.pointOnPagePixel = new Point(posX * ratio, posY * ratio);

            dCanvas.LoadArticle(da);

            // Turned on only after the article is on the canvas.
            da.bAddScrapPageWork = true;
        }

        /// <summary>
        /// Same deletion loop as btnCleanImg_Click, started from the text toolbar with its own log
        /// code.
        /// </summary>
        private void btnCleanText_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0020");
                foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    dCanvas.DeleteSelectedFennevelArticle();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns the GDI+ size of text after replacing its %%...%% tokens with today's values.
        /// Each token is replaced only in the spelling shown; for example "%%Mm%%" stays as typed.
        /// The measuring bitmap's size does not limit the result.
        /// </summary>
        public System.Drawing.SizeF GetStringBound(String text, System.Drawing.Font font)
        {
            // DateTime.Today: every token expands from the current local date.
            DateTime now = DateTime.Today;
            if (text.Contains("%%날짜%%"))
            {
                text = text.Replace("%%날짜%%", now.ToString("yyyy년 MM월 dd일"));
            }
            if (text.Contains("%%yyyy%%") || text.Contains("%%YYYY%%"))
            {
                text = text.Replace("%%yyyy%%", now.ToString("yyyy"));
                text = text.Replace("%%YYYY%%", now.ToString("yyyy"));
            }
            if (text.Contains("%%mm%%") || text.Contains("%%MM%%"))
            {
                text = text.Replace("%%mm%%", now.ToString("MM"));
                text = text.Replace("%%MM%%", now.ToString("MM"));
            }
            // Abbreviated English month name; checked after %%MM%%, which it does not contain, so
            // the two do not clash.
            if (text.Contains("%%MMM%%"))
            {
                text = text.Replace("%%MMM%%", now.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
            }
            if (text.Contains("%%dd%%") || text.Contains("%%DD%%"))
            {
                text = text.Replace("%%dd%%", now.ToString("dd"));
                text = text.Replace("%%DD%%", now.ToString("dd"));
            }
            // "%M" and "%d" are single custom specifiers: month or day without a leading zero.
            // Example: day 5 gives "5" here and "05" for %%DD%%.
            if (text.Contains("%%m%%") || text.Contains("%%M%%"))
            {
                text = text.Replace("%%m%%", now.ToString("%M"));
                text = text.Replace("%%M%%", now.ToString("%M"));
            }
            if (text.Contains("%%d%%") || text.Contains("%%D%%"))
            {
                text = text.Replace("%%d%%", now.ToString("%d"));
                text = text.Replace("%%D%%", now.ToString("%d"));
            }
            if (text.Contains("%%요일%%"))
            {
                text = text.Replace("%%요일%%", now.ToString("ddd요일", new System.Globalization.CultureInfo("ko-KR")));
            }
            if (text.Contains("%%week%%") || text.Contains("%%WEEK%%"))
            {
                text = text.Replace("%%week%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
                text = text.Replace("%%WEEK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
            }
            if (text.Contains("%%WK%%"))
            {
                text = text.Replace("%%WK%%", now.ToString("ddd", new System.Globalization.CultureInfo("ko-KR")));
            }
            if (text.Contains("%%WE%%"))
            {
                text = text.Replace("%%WE%%", now.ToString("ddd", new System.Globalization.CultureInfo("en-US")));
            }
            if (text.Contains("%%WH%%"))
            {
                text = text.Replace("%%WH%%", now.ToString("ddd", new System.Globalization.CultureInfo("ja-JP")));
            }
            // All four morning/evening tokens become the same fixed text "조간" when measuring.
            if (text.Contains("%%JOSUKGA%%"))
            {
                text = text.Replace("%%JOSUKGA%%", "조간");
            }
            if (text.Contains("%%JOSUK%%"))
            {
                text = text.Replace("%%JOSUK%%", "조간");
            }
            if (text.Contains("%%JOSUKGA_T%%"))
            {
                text = text.Replace("%%JOSUKGA_T%%", "조간");
            }
            if (text.Contains("%%JOSUK_T%%"))
            {
                text = text.Replace("%%JOSUK_T%%", "조간");
            }
            // A small bitmap only supplies a Graphics to measure with; both are disposed before
            // returning.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(100, 50);
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bmp);
            System.Drawing.SizeF s = gr.MeasureString(text, font);
            bmp.Dispose();
            gr.Dispose();
            gr = null;
            return s;
        }

        /// <summary>
        /// Editor text goes to every selected text-box article: the raw text, tokens included, is
        /// stored in strTBText and the canvas TextBox shows the expanded result of
        /// GetTextBoxArticleString.
        /// </summary>
        private void tbTextBoxArticleEditContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                // Image and other modes are skipped; only text-box articles take text.
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        // Child controls are matched by the exact type name "TextBox"; the first
                        // match is updated and the search stops.
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            da.ParentArticle.strTBText = tbTextBoxArticleEditContent.Text;                    //유저가 입력한 글상자 내용 그대로 저장해놓았다가 text 저장 시킬 때 reference로 이용

                            TextBox tb = (ui as TextBox);
                            // The canvas shows the expanded string while the Article keeps the
                            // token form, so tokens are expanded again when the cover is next
                            // shown or measured.
                            tb.Text = da.ParentArticle.GetTextBoxArticleString();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the picked font family to each selected text box, both to the WPF TextBox and to
        /// the article's System.Drawing font, keeping size and style. A SelectedIndex of -1, as
        /// after ResetButtonState, changes nothing.
        /// </summary>
        private void comboFonts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            if (comboFonts.SelectedIndex >= 0)
                            {
                                Log4NetUtil.ActionLogWriteToFile("E-014-M-0022");
                                (ui as TextBox).FontFamily = new System.Windows.Media.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString());
                                // The font is rebuilt in pixel units, the unit AddTextBoxOnCover
                                // uses, so the stored size stays comparable.
                                da.ParentArticle.ftTBFont = new System.Drawing.Font(new System.Drawing.FontFamily(comboFonts.Items[comboFonts.SelectedIndex].ToString()), da.ParentArticle.ftTBFont.Size, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the picked size to each selected text box; a null selection, as set by
        /// ResetButtonState, is ignored.
        /// </summary>
        private void comboFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboFontSize.SelectedItem != null)
            {
                foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                    {
                        foreach (UIElement ui in da.MainGrid.Children)
                        {
                            if (ui.GetType().Name.Equals("TextBox"))
                            {
                                Log4NetUtil.ActionLogWriteToFile("E-014-M-0023");
                                CBItem cb = comboFontSize.SelectedItem as CBItem;
                                (ui as TextBox).FontSize = cb.fontSize;
                                // The same number is used as the WPF FontSize and as the pixel
                                // size of the stored GDI+ font; family and style are kept.
                                da.ParentArticle.ftTBFont = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, cb.fontSize, da.ParentArticle.ftTBFont.Style, GraphicsUnit.Pixel);

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text color of each selected text box on screen and in the article.
        /// </summary>
        private void comboColors_SelectionChanged(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-014-M-0024");
                            TextBox tb = (ui as TextBox);
                            BrushConverter c = new BrushConverter();
                            // Color.ToString gives a "#AARRGGBB" string that BrushConverter turns
                            // back into a brush of the same color.
                            tb.Foreground = (Brush)c.ConvertFromString(comboColors.Color.ToString());
                            da.ParentArticle.colTBText = comboColors.Color;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies alpha, red, green and blue one to one; no color space conversion is done.
        /// </summary>
        public System.Windows.Media.Color ToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Image and text toolbars share this handler; a sender name containing "Img" selects the
        /// image log code. The alignment itself is done by the current cover's scrap canvas on its
        /// selected articles.
        /// </summary>
        private void btnAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img")== true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0006");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0014");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_HorAlignLeft();
        }

        /// <summary>
        /// Shared by both toolbars like btnAlignLeft_Click; the canvas centers the selection
        /// horizontally.
        /// </summary>
        private void btnAlignCenter_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img") == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0007");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0015");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_HorAlignCenter();
        }

        /// <summary>
        /// Shared right-align handler; only the log code differs by sender.
        /// </summary>
        private void btnAlignRight_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img") == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0008");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0016");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_HorAlignRight();
        }

        /// <summary>
        /// Shared top-align handler for selected articles.
        /// </summary>
        private void btnAlignTop_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img") == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0009");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0017");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_VerAlignTop();
        }

        /// <summary>
        /// Shared vertical-center handler for selected articles.
        /// </summary>
        private void btnAlignMiddle_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img") == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0010");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0018");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_VerAlignCenter();
        }

        /// <summary>
        /// Shared bottom-align handler for selected articles.
        /// </summary>
        private void btnAlignBottom_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).Name.Contains("Img") == true)
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0011");
            }
            else
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0019");
            }
            colCoverScrap[nCurSelectIndex].sp.scrapCanvas.SelectedFennevelArticles_VerAlignBottom();
        }

        /// <summary>
        /// Left-aligns the text inside each selected text box and stores the choice in the article.
        /// Of the three horizontal twins, only the left one shows its *_select image afterwards.
        /// </summary>
        private void btnLeftAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0028");
                            (ui as TextBox).HorizontalContentAlignment = HorizontalAlignment.Left;
                            da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Left;
                            // Hidden rather than Collapsed keeps the toolbar layout fixed while
                            // the twins swap.
                            this.btnLeftAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectLeftAlignText.Visibility = Visibility.Visible;
                            this.btnCenterAlignText.Visibility = Visibility.Visible;
                            this.btnSelectCenterAlignText.Visibility = Visibility.Hidden;
                            this.btnRightAlignText.Visibility = Visibility.Visible;
                            this.btnSelectRightAlignText.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Centers the text of each selected text box; the center twin shows its selected image and
        /// the others their plain one.
        /// </summary>
        private void btnCenterAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0029");
                            (ui as TextBox).HorizontalContentAlignment = HorizontalAlignment.Center;
                            da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Center;
                            this.btnLeftAlignText.Visibility = Visibility.Visible;
                            this.btnSelectLeftAlignText.Visibility = Visibility.Hidden;
                            this.btnCenterAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectCenterAlignText.Visibility = Visibility.Visible;
                            this.btnRightAlignText.Visibility = Visibility.Visible;
                            this.btnSelectRightAlignText.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right-aligns the text of each selected text box; only the right twin is shown selected.
        /// </summary>
        private void btnRightAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0030");
                            (ui as TextBox).HorizontalContentAlignment = HorizontalAlignment.Right;
                            da.ParentArticle.alignHorTBTextBox = HorizontalAlignment.Right;
                            this.btnLeftAlignText.Visibility = Visibility.Visible;
                            this.btnSelectLeftAlignText.Visibility = Visibility.Hidden;
                            this.btnCenterAlignText.Visibility = Visibility.Visible;
                            this.btnSelectCenterAlignText.Visibility = Visibility.Hidden;
                            this.btnRightAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectRightAlignText.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the text of each selected box to the top and stores it as alignVerTBTextBox; only
        /// the top twin shows selected.
        /// </summary>
        private void btnTopAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            (ui as TextBox).VerticalContentAlignment = VerticalAlignment.Top;
                            da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Top;
                            // Vertical twins are switched the same way as the horizontal ones,
                            // with Hidden.
                            this.btnTopAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectTopAlignText.Visibility = Visibility.Visible;
                            this.btnMiddleAlignText.Visibility = Visibility.Visible;
                            this.btnSelectMiddleAlignText.Visibility = Visibility.Hidden;
                            this.btnBottomAlignText.Visibility = Visibility.Visible;
                            this.btnSelectBottomAlignText.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertically centers the text of each selected box; only the middle twin shows selected.
        /// </summary>
        private void btnMiddleAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            (ui as TextBox).VerticalContentAlignment = VerticalAlignment.Center;
                            da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Center;
                            this.btnTopAlignText.Visibility = Visibility.Visible;
                            this.btnSelectTopAlignText.Visibility = Visibility.Hidden;
                            this.btnMiddleAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectMiddleAlignText.Visibility = Visibility.Visible;
                            this.btnBottomAlignText.Visibility = Visibility.Visible;
                            this.btnSelectBottomAlignText.Visibility = Visibility.Hidden;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the text of each selected box to the bottom; only the bottom twin shows selected.
        /// </summary>
        private void btnBottomAlignText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            (ui as TextBox).VerticalContentAlignment = VerticalAlignment.Bottom;
                            da.ParentArticle.alignVerTBTextBox = VerticalAlignment.Bottom;
                            this.btnTopAlignText.Visibility = Visibility.Visible;
                            this.btnSelectTopAlignText.Visibility = Visibility.Hidden;
                            this.btnMiddleAlignText.Visibility = Visibility.Visible;
                            this.btnSelectMiddleAlignText.Visibility = Visibility.Hidden;
                            this.btnBottomAlignText.Visibility = Visibility.Hidden;
                            this.btnSelectBottomAlignText.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles bold on each selected text box. The new state comes from that TextBox's current
        /// FontWeight, not from the article's font; then the article font is rebuilt with bold from
        /// the flag and italic and underline from the old font.
        /// </summary>
        private void btnBoldText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    // The font is rebuilt from family and size; the toggled style comes from its
                    // flag and the other styles from the article's previous font.
                    System.Drawing.Font f = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0025");
                            // Example: a Normal-weight box whose stored font is Italic turns Bold,
                            // and the rebuilt font becomes Bold | Italic.
                            if (tb.FontWeight == System.Windows.FontWeights.Normal)
                            {
                                tb.FontWeight = System.Windows.FontWeights.Bold;
                                this.btnBoldText.Visibility = Visibility.Collapsed;
                                this.btnSelectBoldText.Visibility = Visibility.Visible;
                                // The static flag is read right after to set the bold bit of the
                                // rebuilt font.
                                bBold = true;
                            }
                            else
                            {
                                tb.FontWeight = System.Windows.FontWeights.Normal;
                                this.btnBoldText.Visibility = Visibility.Visible;
                                this.btnSelectBoldText.Visibility = Visibility.Collapsed;
                                bBold = false;
                            }
                            // f starts as a plain font of the same family and size. Each style that
                            // is set is XORed onto it once, which turns that style on. Only the
                            // toggled style is taken from its flag; the others are kept from the
                            // article's font.
                            if (bBold) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Bold);
                            if (da.ParentArticle.ftTBFont.Italic) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Italic);
                            if (da.ParentArticle.ftTBFont.Underline) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Underline);
                            da.ParentArticle.ftTBFont = f;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles italic the same way: the state comes from the TextBox's FontStyle, and the
        /// article font keeps bold and underline from the old font.
        /// </summary>
        private void btnItalicText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    System.Drawing.Font f = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0026");
                            // FontStyles.Normal means off, so any other style, including Oblique,
                            // turns italic off.
                            if (tb.FontStyle == System.Windows.FontStyles.Normal)
                            {
                                tb.FontStyle = System.Windows.FontStyles.Italic;
                                this.btnItalicText.Visibility = Visibility.Collapsed;
                                this.btnSelectItalicText.Visibility = Visibility.Visible;
                                bItalic = true;
                            }
                            else
                            {
                                tb.FontStyle = System.Windows.FontStyles.Normal;
                                this.btnItalicText.Visibility = Visibility.Visible;
                                this.btnSelectItalicText.Visibility = Visibility.Collapsed;
                                bItalic = false;
                            }
                            // Bold and underline are taken from the article's previous font; only
                            // the italic bit follows the new flag.
                            if (da.ParentArticle.ftTBFont.Bold) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Bold);
                            if (bItalic) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Italic);
                            if (da.ParentArticle.ftTBFont.Underline) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Underline);
                            da.ParentArticle.ftTBFont = f;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles underline. The TextBox counts as underlined only when its TextDecorations is the
        /// shared TextDecorations.Underline collection; any other value, null included, turns
        /// underline on.
        /// </summary>
        private void btnUnderLineText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    System.Drawing.Font f = new System.Drawing.Font(da.ParentArticle.ftTBFont.FontFamily, da.ParentArticle.ftTBFont.Size, GraphicsUnit.Pixel);
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0027");
                            // The comparison is by reference to the static Underline collection.
                            if (tb.TextDecorations == System.Windows.TextDecorations.Underline)
                            {
                                tb.TextDecorations = null;
                                this.btnUnderLineText.Visibility = Visibility.Visible;
                                this.btnSelectUnderLineText.Visibility = Visibility.Collapsed;
                                bUnderLine = false;
                            }
                            else
                            {
                                tb.TextDecorations = System.Windows.TextDecorations.Underline;
                                this.btnUnderLineText.Visibility = Visibility.Collapsed;
                                this.btnSelectUnderLineText.Visibility = Visibility.Visible;
                                bUnderLine = true;
                            }
                            // Bold and italic come from the old font; only the underline bit
                            // follows bUnderLine.
                            if (da.ParentArticle.ftTBFont.Bold) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Bold);
                            if (da.ParentArticle.ftTBFont.Italic) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Italic);
                            if (bUnderLine) f = new System.Drawing.Font(f, f.Style ^ System.Drawing.FontStyle.Underline);
                            da.ParentArticle.ftTBFont = f;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the background of each selected text box between fully transparent and opaque
        /// white, deciding from the article's stored flag rather than the TextBox.
        /// </summary>
        private void btnTransBackText_Click(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            Log4NetUtil.ActionLogWriteToFile("E-014-B-0031");
                            // The stored flag is flipped first and the TextBox brush set to match,
                            // so the saved cover keeps the same state.
                            if (da.ParentArticle.isTBBackgroundTransparent == false)
                            {
                                da.ParentArticle.isTBBackgroundTransparent = true;
                                // Alpha 0 with white channels: nothing of the brush is drawn.
                                tb.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0x00, 0xff, 0xff, 0xff));
                                this.btnTransBackText.Visibility = Visibility.Collapsed;
                                this.btnSelectTransBackText.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                da.ParentArticle.isTBBackgroundTransparent = false;
                                tb.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                this.btnTransBackText.Visibility = Visibility.Visible;
                                this.btnSelectTransBackText.Visibility = Visibility.Collapsed;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the date token, expanded by GetStringBound and the article's display string; the
        /// other signature handlers differ only in token and log code.
        /// </summary>
        private void btnSignature1_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0032");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            // When anything is selected, only the selected part is replaced by the token. The
            // caret is then set to the old start plus the token's length.
            // Example: with the caret at 4 and no selection, "%%날짜%%" is inserted and the caret
            // moves to 10.
            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%날짜%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%날짜%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%날짜%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%YYYY%%", the four-digit year. Example: caret at 0 ends at 8.
        /// </summary>
        private void btnSignature2_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0033");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%YYYY%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%YYYY%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%YYYY%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%MM%%", the month with a leading zero.
        /// </summary>
        private void btnSignature3_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0034");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%MM%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%MM%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%MM%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%M%%", the month without a leading zero.
        /// </summary>
        private void btnSignature4_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0035");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%M%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%M%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%M%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%DD%%", the day with a leading zero.
        /// </summary>
        private void btnSignature5_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0036");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%DD%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%DD%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%DD%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%D%%", the day without a leading zero.
        /// </summary>
        private void btnSignature6_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0037");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%D%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%D%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%D%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }

        /// <summary>
        /// Inserts "%%WEEK%%", the abbreviated Korean weekday.
        /// </summary>
        private void btnSignature7_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0038");

            int nCaretIndex = tbTextBoxArticleEditContent.SelectionStart;

            if (tbTextBoxArticleEditContent.SelectedText != "")
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Remove(nCaretIndex, tbTextBoxArticleEditContent.SelectionLength).Insert(nCaretIndex, "%%WEEK%%");
            }
            else
            {
                tbTextBoxArticleEditContent.Text = tbTextBoxArticleEditContent.Text.Insert(nCaretIndex, "%%WEEK%%");
            }
            tbTextBoxArticleEditContent.SelectionStart = nCaretIndex + "%%WEEK%%".Length;
            tbTextBoxArticleEditContent.Focus();
        }
        #endregion

        /// <summary>
        /// Saves every cover, uploads the bundle, then closes the window.
        /// </summary>
        private void btnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-014-B-0039");
            SaveCoverListToIni(true);
            this.Close();
        }




        /// <summary>
        /// Packs one cover into an archive at strFilePath: background and image article files are
        /// copied flat into a ScrapArticle folder of a new temp folder, the page is written as a
        /// .cov XML named after the archive, and the folder is zipped. Files with the same name
        /// from different folders overwrite each other. Returns true; errors surface as exceptions
        /// to SaveCoverListToIni.
        /// </summary>
        private bool SaveCov(string strFilePath, TelriTix.Data.CoverScrap cs)
        {
            bool bSave = true;
            Util util = new Util();

            // A GUID temp folder keeps the files of each save apart from other saves and from
            // unpacked covers.
            string strSaveName = util.MakeGUID();
            string tempFolder = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + strSaveName;
            string tempArticleFolder = tempFolder + System.IO.Path.DirectorySeparatorChar + "ScrapArticle";
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }

            // ScrapArticle is the folder CoverListInit copies images from when the archive is
            // loaded again.
            if (!Directory.Exists(tempArticleFolder))
            {
                Directory.CreateDirectory(tempArticleFolder);
            }

            // An empty path means no background for that orientation and nothing is copied.
            if (cs.sp.CoverPageBackground.strCoverVerImagePath != "")
            {
                string strFileName = Path.GetFileName(cs.sp.CoverPageBackground.strCoverVerImagePath);
                System.IO.File.Copy(cs.sp.CoverPageBackground.strCoverVerImagePath, tempArticleFolder + System.IO.Path.DirectorySeparatorChar + strFileName, true);
            }

            if (cs.sp.CoverPageBackground.strCoverHorImagePath != "")
            {
                string strFileName = Path.GetFileName(cs.sp.CoverPageBackground.strCoverHorImagePath);
                System.IO.File.Copy(cs.sp.CoverPageBackground.strCoverHorImagePath, tempArticleFolder + System.IO.Path.DirectorySeparatorChar + strFileName, true);
            }

            // Only image articles have files; text boxes live entirely in the XML.
            foreach (FennevelArticle da in cs.sp.colScrapArticle)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.ImageArticle)
                {
                    if (da.ParentArticle.strArticleImageLocalPath != "")
                    {
                        string strFileName = Path.GetFileName(da.ParentArticle.strArticleImageLocalPath);
                        System.IO.File.Copy(da.ParentArticle.strArticleImageLocalPath, tempArticleFolder + System.IO.Path.DirectorySeparatorChar + strFileName, true);
                    }
                }
            }

            string saveFileName = Path.GetFileName(strFilePath);
            // The .cov takes the archive's name so the loader can find it. Example: "<guid>.coz"
            // holds "<guid>.cov".
            string strCovPath = tempFolder + System.IO.Path.DirectorySeparatorChar + saveFileName.Replace(".coz", ".cov");
            XmlSaveToCover5mf(strCovPath, cs);

            // Same fixed code page for entry names as the other zips here; the archive has no
            // password.
            Encoding enc = Encoding.GetEncoding(51949);
            using (ZipFile zip = new ZipFile(saveFileName, enc))
            {
                zip.AddDirectory(tempFolder);
                zip.Save(strFilePath);
            }
            // The cover now points at the archive just written; CopyCover reads this name after a
            // save.
            cs.strCozFileName = saveFileName;

            return bSave;
        }


        /// <summary>
        /// Uploads the bundle unless ExSetting's Option/SettingUploadDisable is true, in which case
        /// it returns false without sending. The request carries the user ID, a random GUID and the
        /// file's checksum; success means the trimmed response contains "true|". Exceptions are
        /// traced and give false.
        /// </summary>
        private bool UploadCoverFile(string strFilePath)
        {
            INI ini = new INI("ExSetting");
            // A local INI named ExSetting; it hides the field of the same name for the rest of the
            // method.
            if (ini.GetBoolean("Option", "SettingUploadDisable", false))
            {
                return false;
            }
            
            bool bSuccess = false;

            Util util = new Util();

            // A fresh GUID per call makes each request body differ even for the same file.
            string sendMessage = "sm_id=" + window.ui.strID + "&dummy=" + util.MakeGUID() + "&chksum=" + util.CalculateChecksum(strFilePath);

            try
            {
                string result = window.si.UploadFile("http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + "/Lable/settingSave.php", sendMessage, strFilePath, "file");
                Trace.WriteLine(result);
                // A null response counts as failure.
                if (result != null)
                {
                    if (result.Trim().Contains("true|"))
                    {
                        bSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return bSuccess;
        }


        /// <summary>
        /// Writes one cover as XML: a Fennevel root with a version element and Scrap/ScrapPage
        /// holding rotation, page size, offsets, the background and every article in
        /// colScrapArticle order. CoverListInit queries the same Fennevel/Scrap/ScrapPage path.
        /// </summary>
        private void XmlSaveToCover5mf(string strFilePath, TelriTix.Data.CoverScrap cs)
        {
            XmlUtil util = new XmlUtil();
            XmlDocument doc = new XmlDocument();
            XmlProcessingInstruction pi = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            doc.AppendChild(pi);
            doc.AppendChild(doc.CreateElement("Fennevel"));

            util.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", doc.DocumentElement, doc);

            // Nodes are built detached and appended at the end, so the document only gets the full
            // tree.
            XmlNode nodeScrap = doc.CreateNode(XmlNodeType.Element, "Scrap", null);

            XmlNode nodeScrapPage = doc.CreateNode(XmlNodeType.Element, "ScrapPage", null);
            #region [ScrapPage]
            // Rotation is written as the number CoverListInit compares with 1.
            util.ParentNodeToAddXmlNodeElement("nRotate", cs.sp.nRotate, nodeScrapPage, doc);

            util.ParentNodeToAddXmlNodeElement("nPageSizeWidth", cs.sp.nPageSizeWidth, nodeScrapPage, doc);
            util.ParentNodeToAddXmlNodeElement("nPageSizeHeight", cs.sp.nPageSizeHeight, nodeScrapPage, doc);

            util.ParentNodeToAddXmlNodeElement("OffsetLeftTop", cs.sp.OffsetLeftTop, nodeScrapPage, doc);
            util.ParentNodeToAddXmlNodeElement("OffsetRightBottom", cs.sp.OffsetRightBottom, nodeScrapPage, doc);

            // Background fields are written by XmlUtil and read back in CoverListInit from the
            // ScrapBackground node.
            util.ParentNodeToAddCoverBackground(cs.sp.CoverPageBackground,nodeScrapPage, doc);

                // Article order here becomes the order they are attached on load.
                foreach (FennevelArticle da in cs.sp.colScrapArticle)
                {
                    util.ParentNodeToAddFennevelArticle(da, nodeScrapPage, doc, false);
                }
            #endregion

            nodeScrap.AppendChild(nodeScrapPage);
            doc.DocumentElement.AppendChild(nodeScrap);

            // Save overwrites any existing file at the path.
            doc.Save(strFilePath);
        }

        /// <summary>
        /// Saves every cover to a new GUID-named .coz, rewrites the ini entries and deletes every
        /// other non-ini file in the user's cover folder. Any error shows a message. With bUpload
        /// true it then zips the folder and uploads it while a progress window runs on a separate
        /// STA thread. Sections beyond the new Count are left in the ini; Count limits what
        /// CoverListInit reads.
        /// </summary>
        public void SaveCoverListToIni(bool bUpload)
        {
            try
            {
                List<string> templist = new List<string>();
                // An empty list writes Count 0 and leaves templist empty, so the cleanup below
                // deletes every archive in the folder.
                if (colCoverScrap.Count == 0)
                {
                    ini.SetInteger("Cover", "Count", 0);
                }
                else
                {
                    for (int i = 0; i < colCoverScrap.Count; i++)
                    {
                        TelriTix.Data.CoverScrap cs = colCoverScrap[i];
                        if (cs != null)
                        {
                            // Every save writes each cover to a new GUID-named .coz file. The
                            // cleanup below then deletes every file in the folder that is
                            // not in templist, so last save's files are removed. If SaveCov
                            // throws, the catch skips that cleanup, and files from both saves
                            // remain.
                            string strFilePath = this.saveFolder + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".coz";
                            // SaveCov either returns true or throws, so Count ends up as the
                            // number of covers saved before any failure.
                            if (this.SaveCov(strFilePath, cs))
                            {
                                // Section names follow the same i / 10, i % 10 rule as
                                // CoverListInit. Example: i = 3 writes "CoverList03".
                                ini.SetString("Cover", "Count", (i + 1).ToString());
                                ini.SetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "Name", colCoverScrap[i].strTitle);
                                ini.SetString("CoverList" + (i / 10).ToString() + (i % 10).ToString(), "File", Path.GetFileName(strFilePath));
                            }

                            // The default cover's new file name is written as well, replacing the
                            // one btnSelect_Click copied from the old entry.
                            if (colCoverScrap[i].bIsSelected)
                            {
                                ini.SetString("SelectCover", "Name", colCoverScrap[i].strTitle);
                                ini.SetString("SelectCover", "File", Path.GetFileName(strFilePath));
                            }

                            templist.Add(Path.GetFileName(strFilePath));
                        }
                    }
                    lbCover.ItemsSource = colCoverScrap;
                }

                // Same folder as saveFolder, built again from strCoverPath and the user ID.
                string strFolder = window.li.strCoverPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID;
                if (Directory.Exists(strFolder))
                {
                    string[] files = Directory.GetFiles(strFolder);
                    foreach (string s in files)
                    {
                        string _filename = Path.GetFileName(s);
                        // A file is kept only when it was written by this save or its name
                        // contains ".ini" anywhere, so a name like "a.ini.bak" also survives.
                        if (templist.IndexOf(_filename) == -1 && _filename.IndexOf(".ini") == -1)
                        {
                            System.IO.File.Delete(s);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CustomMessageBox.Show("Save Failed :" + e.Message, Default.MESSAGEBOX_HEADER, true);
            }

            // With bUpload false nothing leaves the machine.
            if (bUpload == false)
            {
                return;
            }

            try
            {
                // The bundle is written beside the user's cover folder, not inside it, so
                // AddDirectory below never packs the zip into itself. Any earlier bundle is
                // deleted first so the save starts from scratch.
                string strZipPath = window.li.strCoverPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID + "_cover.zip";
                // The bundle file name without its folder, used as the zip's name.
                string strFileName = Path.GetFileName(strZipPath);

                // Any earlier bundle is deleted first, as noted above.
                if (File.Exists(strZipPath))
                {
                    File.Delete(strZipPath);
                }

                // Same fixed code page for entry names as SaveCov.
                Encoding enc = Encoding.GetEncoding(51949);
                using (ZipFile zip = new ZipFile(strFileName, enc))
                {
                    zip.AddDirectory(window.li.strCoverPath + System.IO.Path.DirectorySeparatorChar + window.ui.strID);
                    zip.Save(strZipPath);
                }

                // Upload runs only if the zip was actually written.
                if (File.Exists(strZipPath))
                {
                    RECT rt_window = new RECT();
                    // The main window's screen rectangle anchors the progress window.
                    Util.GetWindowRect(new WindowInteropHelper(window).Handle, out rt_window);
                    string msg_pop = "표지를 서버에 전송중입니다.";
                    send_param = IntPtr.Zero;
                    // Half the main window's size; example: left 100, width 1000 and a 400-wide
                    // progress window give Left = 100 + 500 - 200 = 400.
                    Point ptCenterOfScreen = new Point(window.ActualWidth / 2, window.ActualHeight / 2);
                    Object objlockobj = rt_window;
                    // The worker creates and owns the progress window and runs its own dispatcher
                    // loop until the window's thread is stopped.
                    Thread worker_thread = new Thread(delegate ()
                    {
                        ProgressWindow progress_win = null;
                        progress_win = new ProgressWindow(0, msg_pop, "", null);

                        // Centers the progress window on the main window.
                        progress_win.Left = rt_window.Left + ((ptCenterOfScreen.X) - (progress_win.Width / 2));    //가운데 정렬을 위해 왼쪽에서 new Window. 
                        progress_win.Top = rt_window.Top + (ptCenterOfScreen.Y - (progress_win.Height / 2));
                        progress_win.WindowStartupLocation = WindowStartupLocation.Manual;
                        progress_win.Tag = objlockobj;
                        progress_win.Show();

                        // The handle is written on the worker thread and read here on the calling
                        // thread. It stays IntPtr.Zero (reset above) until the progress
                        // window has been shown.
                        send_param = new WindowInteropHelper(progress_win).Handle;
                        Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);

                        // Blocks this worker inside its own message loop, so messages sent to the
                        // progress window are handled here.
                        System.Windows.Threading.Dispatcher.Run();

                    });

                    // A WPF window needs an STA thread. Dispatcher.Run below keeps that
                    // thread's message loop alive after Show, so the progress window stays
                    // responsive while this thread blocks in the upload.
                    worker_thread.SetApartmentState(ApartmentState.STA);    //window 생성을 위해 thread 정보를 지정해야 된다고 함. 
                    worker_thread.Start();

                    // Monitor.Wait releases the lock and returns true only if another thread
                    // pulses objlockobj within 2000 ms; the progress window receives the same
                    // boxed object in its Tag.
                    lock (objlockobj)
                    {
                        // On timeout the stop message is sent at once and the upload still runs.
                        if (!Monitor.Wait(objlockobj, 2000))
                        {
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                        }
                    }

                    // The upload runs on the calling thread and blocks it until the server
                    // answers; its result is not checked here.
                    UploadCoverFile(strZipPath);

                    // Win32 SendMessage waits until the progress window's thread has handled the
                    // message.
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Closes without saving; changes since the last SaveCoverListToIni remain unsaved.
        /// </summary>
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// With bUse false no boxes are added. Boxes go to colCoverScrap[nCurSelectIndex], so the
        /// index must point at the new cover.
        /// </summary>
        public void DefaultTextBox(bool bUse = true)
        {
            if(bUse == true)
            {
                // Fixed defaults for a new cover: a title, a date placeholder and a hint, all
                // bold, at preset positions that AddTextBoxOnCover scales by the view ratio.
                AddTextBoxOnCover("오늘의 스크랩", "돋움", 49, 227, 250, true);
                AddTextBoxOnCover("%%날짜%%", "바탕", 30, 259, 500, true);
                AddTextBoxOnCover("필요한 그림과 글자를 추가하세요.", "바탕체", 19, 235, 800, true);
            }
        }

        /// <summary>
        /// Renders the current cover onto a GDI+ Graphics: the canvas is drawn at the cover's
        /// default size times ratio with DPI 96 times ratio, then stretched into the printable area
        /// at fLeftMargin. Example: ratio 2 gives a bitmap of twice the width and height at 192
        /// DPI. Landscape covers are turned 90 or 270 degrees per the print-direction setting.
        /// </summary>
        public void DrawOnGraphics(System.Drawing.Graphics gr, System.Windows.Size szPntbleArea, System.Windows.Size szPntbleAreaMargin, float fLeftMargin, int ratio)
        {
            if (colCoverScrap.Count == 0)
            {
                return;
            }
            // An index past the end returns without drawing.
            if (colCoverScrap.Count <= nCurSelectIndex)
            {
                return;
            }

            Data.CoverScrap cs = colCoverScrap[nCurSelectIndex];
            if (cs == null)
            {
                return;
            }

            // Scaling both pixel size and DPI by ratio keeps the canvas layout filling the whole
            // bitmap.
            RenderTargetBitmap renderBmp = new RenderTargetBitmap(cs.nDefaultCoverSizeWidth * ratio, cs.nDefaultCoverSizeHeight * ratio, 96 * ratio, 96 * ratio, PixelFormats.Pbgra32);
            renderBmp.Render(dCanvas);
            MemoryStream ms = new MemoryStream();
            BmpBitmapEncoder en = new BmpBitmapEncoder();
            en.Frames.Add(BitmapFrame.Create(renderBmp));
            en.Save(ms);

            // The BMP round trip through a memory stream turns the WPF render into a
            // System.Drawing bitmap GDI+ can draw.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);

            // Only rotation 1 is turned; bRotatePagePrintDirectionLeft false gives 90 degrees,
            // true gives 270.
            if(cs.sp.nRotate == 1)
            {
                if(!window.setting.bRotatePagePrintDirectionLeft)
                {
                    bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                }
                else
                {
                    bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                }
            }

            // Width and height are stretched to the printable area whatever the bitmap's aspect.
            gr.DrawImage(bmp, fLeftMargin, 0, (float)szPntbleArea.Width, (float)szPntbleArea.Height);
            bmp.Dispose();
            bmp = null;
            ms.Dispose();
            ms = null;
        }

        /// <summary>
        /// Writes the current cover as PNG or JPEG at the given DPI, without rotation. Returns
        /// false for an empty list, an index past the end or a failed save. The canvas alignment
        /// set here stays top-left afterwards.
        /// </summary>
        public bool SaveToImageFile(string _filepath, string _ext, int _dpi, PaperSize _size)
        {
            if (colCoverScrap.Count == 0)
            {
                return false;
            }
            if (colCoverScrap.Count <= nCurSelectIndex)
            {
                return false;
            }

            Data.CoverScrap cs = colCoverScrap[nCurSelectIndex];
            if (cs == null)
            {
                return false;
            }

            bool bSave = false;
            double ratio = 1;
            // Pixel scale from DPI. Example: 300 DPI gives 3.125, so a 793-wide cover renders 2478
            // pixels wide after truncation.
            double scale = (double)_dpi / (double)96;
            dCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            dCanvas.VerticalAlignment = VerticalAlignment.Top;

            // The bitmap DPI matches _dpi, so the canvas is drawn at that scale.
            RenderTargetBitmap renderBmp = new RenderTargetBitmap((int)(cs.nDefaultCoverSizeWidth * ratio * scale), (int)(cs.nDefaultCoverSizeHeight * ratio * scale), _dpi, _dpi, PixelFormats.Pbgra32);
            renderBmp.Render(dCanvas);
            MemoryStream ms = new MemoryStream();
            BmpBitmapEncoder en = new BmpBitmapEncoder();
            en.Frames.Add(BitmapFrame.Create(renderBmp));
            en.Save(ms);

            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);

            // Every occurrence of _ext is removed, then one is appended. Example: "a.png" becomes
            // "a" + ".png".
            string strFilePathWithoutExt = _filepath.Replace(_ext, "");

            try
            {
                // Only ".png" and ".jpg" are matched, exactly as written.
                if (_ext == ".png")
                {
                    bmp.Save(strFilePathWithoutExt + _ext, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (_ext == ".jpg")
                {
                    bmp.Save(strFilePathWithoutExt + _ext, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                bSave = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            bmp.Dispose();
            bmp = null;
            ms.Dispose();
            ms = null;

            return bSave;
        }

        /// <summary>
        /// Writes the current cover at _ratio scale, turning landscape covers 90 degrees for
        /// _rotateMode 0 or 270 for 1, and saving JPEG with the given quality. Returns the saved
        /// bitmap's size, so width and height are swapped after a turn, or 0 x 0 on failure or
        /// early return.
        /// </summary>
        public System.Drawing.Size SaveToImageFileRotate(string _filepath, string _ext, double _ratio, int _quality, int _rotateMode, out bool _rotated)
        {
            _rotated = false;
            System.Drawing.Size ResultSize = new System.Drawing.Size(0, 0);
            if (colCoverScrap.Count == 0)
            {
                return ResultSize;
            }
            if (colCoverScrap.Count <= nCurSelectIndex)
            {
                return ResultSize;
            }

            Data.CoverScrap cs = colCoverScrap[nCurSelectIndex];
            if (cs == null)
            {
                return ResultSize;
            }

            double ratio = _ratio;
            this.dCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            this.dCanvas.VerticalAlignment = VerticalAlignment.Top;

            // Size and DPI both scale by ratio, as in DrawOnGraphics.
            RenderTargetBitmap renderBmp = new RenderTargetBitmap((int)(cs.nDefaultCoverSizeWidth * ratio), (int)(cs.nDefaultCoverSizeHeight * ratio), 96 * ratio, 96 * ratio, PixelFormats.Pbgra32);
            renderBmp.Render(dCanvas);
            MemoryStream ms = new MemoryStream();
            BmpBitmapEncoder en = new BmpBitmapEncoder();
            en.Frames.Add(BitmapFrame.Create(renderBmp));
            en.Save(ms);

            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms);

            // _rotated is set for every landscape cover, including when _rotateMode is neither 0
            // nor 1 and no turn is applied.
            if (cs.sp.nRotate == 1)
            {
                if(_rotateMode == 0)
                {
                    bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                }
                else if(_rotateMode == 1)
                {
                     bmp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                }
                _rotated = true;
            }

            try
            {
                if (_ext == ".png")
                {
                    bmp.Save(_filepath, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (_ext == ".jpg")
                {
                    //jpeg 화질 수정
                    System.Drawing.Imaging.ImageCodecInfo jgpEncoder = ImageTools.GetEncoderInfo("image/jpeg");
                    // JPEG quality is passed as a long through the Quality encoder parameter.
                    System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                    System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                    System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, (long)_quality);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    bmp.Save(_filepath, jgpEncoder, myEncoderParameters);
                }
                // Read after the save succeeds; a save exception leaves ResultSize at 0 x 0.
                ResultSize = bmp.Size;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            bmp.Dispose();
            bmp = null;
            ms.Dispose();
            ms = null;

            return ResultSize;
        }

        /// <summary>
        /// Renders the current cover unrotated at ratio scale and reports its rotation through
        /// _rotate, leaving any turning to the caller. Returns null, with _rotate 0, when there is
        /// no valid current cover.
        /// </summary>
        public RenderTargetBitmap DrawOnRenderTargetBitmap(double ratio, out int _rotate)
        {
            _rotate = 0;
            if (colCoverScrap.Count == 0)
            {
                return null;
            }
            if (colCoverScrap.Count <= nCurSelectIndex)
            {
                return null;
            }

            Data.CoverScrap cs = colCoverScrap[nCurSelectIndex];
            if (cs == null)
            {
                return null;
            }

            //set rotate
            _rotate = cs.sp.nRotate;

            // Top-left alignment before rendering, as in the other export methods.
            dCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            dCanvas.VerticalAlignment = VerticalAlignment.Top;

            // Ratio scales both pixel size and DPI, so the render covers the whole canvas.
            RenderTargetBitmap renderBmp = new RenderTargetBitmap((int)(cs.nDefaultCoverSizeWidth * ratio), (int)(cs.nDefaultCoverSizeHeight * ratio), 96 * ratio, 96 * ratio, PixelFormats.Pbgra32);
            renderBmp.Render(dCanvas);
            return renderBmp;
        }

        /// <summary>
        /// Depth-first search of the visual tree: each child is tested before its descendants, and
        /// the first match in that order is returned. Returns null for a null root or when nothing
        /// matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // A match at this level wins over anything deeper inside an earlier sibling's
                    // subtree only if it comes first in child order.
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Title when the rename editor was opened; the commit paths compare against it to detect
        /// an unchanged name, and it is cleared when the editor hides.
        /// </summary>
        string strCoverNameOld = "";
        /// <summary>
        /// Runs when the rename editor shows or hides. On showing it stores the trimmed text, which
        /// ModifyCoverTitle set to the current title just before; on hiding it clears the value.
        /// </summary>
        private void tbInputCoverListName_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                // Tests the Visibility property set by the code, not IsVisible.
                if (tb.Visibility == Visibility.Visible)
                {
                    strCoverNameOld = tb.Text.Trim();
                }
                else
                {
                    strCoverNameOld = "";
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        
        }

        /// <summary>
        /// Shows the placeholder help overlay; any left press on the overlay hides it.
        /// </summary>
        private void btnSignatureHelp_Click(object sender, RoutedEventArgs e)
        {
            bdSignHelp.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Preview event, so a press anywhere inside the overlay closes it before child controls
        /// see it.
        /// </summary>
        private void bdSignHelp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bdSignHelp.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// User click on portrait: sets rotation 0 on the selected cover. With nothing selected the
        /// null reference is traced and nothing changes.
        /// </summary>
        private void radioCoverPageRotateMode0_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TelriTix.Data.CoverScrap _scrap = lbCover.SelectedItem as TelriTix.Data.CoverScrap;
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0001");
                // The log line is written before SetRotate, so a failing call is still logged.
                _scrap.SetRotate(0);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// User click on landscape: sets rotation 1 on the selected cover. Click fires only on user
        /// action, while the Checked handlers also run when lbCover_SelectionChanged sets
        /// IsChecked.
        /// </summary>
        private void radioCoverPageRotateMode1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TelriTix.Data.CoverScrap _scrap = lbCover.SelectedItem as TelriTix.Data.CoverScrap;
                Log4NetUtil.ActionLogWriteToFile("E-014-B-0002");
                _scrap.SetRotate(1);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs whenever the portrait radio becomes checked, including from
        /// lbCover_SelectionChanged, and only resizes the canvas.
        /// </summary>
        private void radioCoverPageRotateMode0_Checked(object sender, RoutedEventArgs e)
        {
            this.dCanvas.Width = 793;
            // Portrait size. The landscape handler (radioCoverPageRotateMode1_Checked) swaps the two values.
            this.dCanvas.Height = 1122;
        }

        /// <summary>
        /// Landscape size: the portrait dimensions swapped, still inside the square 1122 host grid.
        /// </summary>
        private void radioCoverPageRotateMode1_Checked(object sender, RoutedEventArgs e)
        {
            this.dCanvas.Width = 1122;
            this.dCanvas.Height = 793;
        }

        /// <summary>
        /// Only logs that the editor gained keyboard focus.
        /// </summary>
        private void tbTextBoxArticleEditContent_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            {
                Log4NetUtil.ActionLogWriteToFile("E-014-M-0021");
            }
        }

        /// <summary>
        /// Uses the combo's SelectedIndex as the border thickness in device-independent units on
        /// all four sides. Example: index 2 gives a 2-unit border, and the same value is stored as
        /// dTBBorderLineThickness.
        /// </summary>
        private void comboBorderThickness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            // A uniform Thickness applies the value to left, top, right and bottom
                            // alike.
                            tb.BorderThickness = new Thickness(comboBorderThickness.SelectedIndex);
                            da.ParentArticle.dTBBorderLineThickness = (double)comboBorderThickness.SelectedIndex;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the border color of each selected text box on screen and in the article, from the
        /// color picker's current color.
        /// </summary>
        private void comboBorderColors_ColorChanged(object sender, RoutedEventArgs e)
        {
            foreach (FennevelArticle da in colCoverScrap[nCurSelectIndex].sp.scrapCanvas.colSelectedFennevelArticles)
            {
                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                {
                    foreach (UIElement ui in da.MainGrid.Children)
                    {
                        if (ui.GetType().Name.Equals("TextBox"))
                        {
                            TextBox tb = (ui as TextBox);
                            tb.BorderBrush = new SolidColorBrush(comboBorderColors.Color);
                            da.ParentArticle.colTBBorder = comboBorderColors.Color;
                            break;
                        }
                    }
                }
            }
        }

    }
}
