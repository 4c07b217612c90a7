/*
 * Holds the state behind scrap editing and keeps the UI in step with it. It covers scrap books,
 * scrap groups, scrapped articles, scrap pages with their subtitles, the temp box, shared work
 * files and the default page templates. Collection and value setters call OnPropertyChanged, which
 * also refreshes the page article list and editors or adds a scrap backup for particular property
 * names. Server work goes through window.si with form-style parameter strings; after a successful
 * response, the matching local collection or object is updated. The window reference must be set
 * by the constructor before any member runs, and DefaultPageTemplateLoad must run before
 * DefaultPageTemplateSaveToImageFile for the template images to be produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;using DevExpress.Spreadsheet;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Windows.Media.Animation;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Printing;
using DevExpress.Xpf.Editors;
using System.Web;
using System.Xml;
using DevExpress.XtraRichEdit;
using System.Windows.Forms;
using System.Windows.Input;
using Ionic.Zip;

namespace TelriTix
{
    /// <summary>
    /// Change notification is raised by hand from each setter and from methods that change nested
    /// state, such as AddSubtitle, which raises "colScrapPage" without replacing the collection.
    /// Bindings that watch a property name therefore only refresh when that exact string is passed
    /// to OnPropertyChanged.
    /// </summary>
    public class Scrap : INotifyPropertyChanged
    {
        /// <summary>
        /// Nearly every member dereferences this without a null check, including OnPropertyChanged
        /// for "colScrapPage", the CurScrapGroup setter and every server call. The constructor
        /// assigns it, and code that swaps it must keep it non-null.
        /// </summary>
        public MainWindow window = null;
        /// <summary>
        /// Backing field for CurScrapGroup. It is written only through the property, so the
        /// IsGroupManaging guard and the equality check apply to every change of the current group.
        /// </summary>
        private ScrapGroup _CurScrapGroup = null;
        /// <summary>
        /// The CurScrapGroup setter reads this flag through window.scrapData. While that object's
        /// flag is true, assignments to CurScrapGroup, including those made by ResetScrapGroup,
        /// LoadUserScrapGroup and SetCurrentScrapGroup, are ignored.
        /// </summary>
        public bool IsGroupManaging = false;
        public ScrapBackground scrapBackgroundDefault = new ScrapBackground(true);
        /// <summary>
        /// Replaced on each call to MakeContentsTable, which sets it to null first and then picks a
        /// company or user table. Between those two points, readers would see null.
        /// </summary>
        public ContentsTable ScrapContentsTable = null;
        /// <summary>
        /// Neither this flag nor IsScrapSyncProcessing is read or written by any method of this
        /// class; they are plain public state for other code.
        /// </summary>
        public bool IsScrapPageRemoving = false;
        public bool IsScrapSyncProcessing = false;

        /// <summary>
        /// Every collection below is created once here and is replaced only through its public
        /// property setter. Adding to or removing from the existing instance relies on
        /// ObservableCollection's own change events rather than OnPropertyChanged.
        /// </summary>
        private ObservableCollection<ScrapBook> _colScrapBook = new ObservableCollection<ScrapBook>();
        private ObservableCollection<ShareWorkFile> _colShareWorkFile = new ObservableCollection<ShareWorkFile>();
        private ObservableCollection<ScrapGroup> _colScrapGroup = new ObservableCollection<ScrapGroup>();
        private ObservableCollection<ArchiveScrapGroup> _colArchiveScrapGroup = new ObservableCollection<ArchiveScrapGroup>();
        private ObservableCollection<Article> _colScrapArticle = new ObservableCollection<Article>();
        private ObservableCollection<ScrapPage> _colScrapPage = new ObservableCollection<ScrapPage>();
        /// <summary>
        /// Holds subtitle entries (ArticleMode.SubTitle) that are not stored in any page.
        /// colOnScrapPageArticle weaves them into the flattened page order through their
        /// se_subtitle parent and child links. The constructor hooks ColSubtitle_CollectionChanged
        /// to this collection so that new subtitles sharing a child are chained together.
        /// </summary>
        public ObservableCollection<FennevelArticle> colSubtitle = new ObservableCollection<FennevelArticle>();
        private ObservableCollection<FennevelArticle> _colOnScrapCanvasArticle = new ObservableCollection<FennevelArticle>();
        private ObservableCollection<Article> _colScrapTempBoxArticle = new ObservableCollection<Article>();
        private ObservableCollection<FennevelArticle> _colScrapTempBoxFennevelArticle = new ObservableCollection<FennevelArticle>();
        /// <summary>
        /// A value of -1 means no page is selected. The setter applies no range check against
        /// colScrapPage, so callers must keep the index valid themselves.
        /// </summary>
        private int _nCurrentPageIndex = -1;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged first and then runs name-specific side effects. "colScrapPage"
        /// refreshes the main window's page article list and the IsNotFirst and IsNotLast states of
        /// whichever editors exist. "colScrapTempBoxArticle" adds a scrap backup. Any other name
        /// only raises the event.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            // This branch is why methods that change subtitles or page contents raise
            // "colScrapPage" even though the collection instance is unchanged; without it, the
            // article list view and the editors' previous and next state would go stale.
            if (info == "colScrapPage")
            {
                window.OnPageArticleListViewRefresh();
                if (window.FennevelSingleEditor != null)
                {
                    window.FennevelSingleEditor.OnPropertyChanged("IsNotFirst");
                    window.FennevelSingleEditor.OnPropertyChanged("IsNotLast");
                }
                if (window.FennevelMultiEditor != null)
                {
                    window.FennevelMultiEditor.OnPropertyChanged("IsNotFirst");
                    window.FennevelMultiEditor.OnPropertyChanged("IsNotLast");
                }
            }
            // Replacing the temp box article collection triggers a backup. Adding items to the
            // existing collection does not pass through here.
            if (info == "colScrapTempBoxArticle")
            {
                ScrapBackUpUtil.AddBackup();
            }
        }
        /// <summary>
        /// The current scrap group. The setter drops the assignment while
        /// window.scrapData.IsGroupManaging is true, and assigning the same instance again neither
        /// stores nor notifies. Callers cannot tell from the setter whether a change happened; read
        /// the property back afterwards if that matters.
        /// </summary>
        public ScrapGroup CurScrapGroup
        {
            get
            {
                return _CurScrapGroup;
            }
            set
            {
                if (window.scrapData.IsGroupManaging == true)
                {
                    return;
                }

                if (_CurScrapGroup == value)
                    return;

                ScrapGroup temp = _CurScrapGroup;
                _CurScrapGroup = value;

                OnPropertyChanged("CurScrapGroup");
            }
        }
        /// <summary>
        /// This setter and the other collection setters below only swap the instance and raise the
        /// matching name. Only "colScrapPage" and "colScrapTempBoxArticle" carry extra side effects
        /// in OnPropertyChanged.
        /// </summary>
        public ObservableCollection<ScrapBook> colScrapBook
        {
            get
            {
                return _colScrapBook;
            }
            set
            {
                _colScrapBook = value;
                OnPropertyChanged("colScrapBook");
            }
        }
        public ObservableCollection<ShareWorkFile> colShareWorkFile
        {
            get
            {
                return _colShareWorkFile;
            }
            set
            {
                _colShareWorkFile = value;
                OnPropertyChanged("colShareWorkFile");
            }
        }
        public ObservableCollection<ScrapGroup> colScrapGroup
        {
            get
            {
                return _colScrapGroup;
            }
            set
            {
                _colScrapGroup = value;
                OnPropertyChanged("colScrapGroup");
            }
        }
        public ObservableCollection<ArchiveScrapGroup> colArchiveScrapGroup
        {
            get
            {
                return _colArchiveScrapGroup;
            }
            set
            {
                _colArchiveScrapGroup = value;
                OnPropertyChanged("colArchiveScrapGroup");
            }
        }
        public ObservableCollection<Article> colScrapArticle
        {
            get
            {
                return _colScrapArticle;
            }
            set
            {
                _colScrapArticle = value;
                OnPropertyChanged("colScrapArticle");
            }
        }

        /// <summary>
        /// Replacing the page collection triggers the list view and editor refresh in
        /// OnPropertyChanged. That refresh dereferences window, so the setter must not run before
        /// construction has finished.
        /// </summary>
        public ObservableCollection<ScrapPage> colScrapPage
        {
            get
            {
                return _colScrapPage;
            }
            set
            {
                _colScrapPage = value;
                OnPropertyChanged("colScrapPage");
            }
        }

        /// <summary>
        /// Chooses the default contents table and builds its pages. It reads a company list INI and
        /// a per-user list INI, finds the entry whose TableID equals the user's saved default and
        /// falls back to the first company entry. It then loads that table's file and lays out
        /// pages at the current default page size, passing bRotate and bPrint to MakePages. Company
        /// tables are searched before user tables, so a company table wins when both share an ID.
        /// </summary>
        public void MakeContentsTable(bool bRotate = false, bool bPrint = false)
        {
            ScrapContentsTable = null;

            // 회사에서 지정한 표 로드
            string TableListFilePath = @"Table" + Path.DirectorySeparatorChar + @"[Template]" + Path.DirectorySeparatorChar + @"Table";
            // Company tables are shared by every user. The section "Table" holds Count, and the
            // entries live in sections "Table01", "Table02" and so on, each with Name and TableID
            // keys.
            INI CompanyTable = new INI(TableListFilePath);
            int nCompanyCount = CompanyTable.GetInteger("Table", "Count", 0);

            // 사용자가 만든 표 로드
            string UserTableListFilePath = @"Table" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "Table";
            // The per-user list sits under a folder named after window.ui.strID. Its "Table"
            // section also holds the Default key that selects which table becomes
            // ScrapContentsTable.
            INI UserTable = new INI(UserTableListFilePath);
            int nUserCount = UserTable.GetInteger("Table", "Count", 0);
            string DefaultTableID = UserTable.GetString("Table", "Default"); // 전 버전 호환성 관련

            //== [시작] 회사 표 ==//
            for (int i = 1; i <= nCompanyCount; i++)
            {
                // The section name is zero-padded to two digits with "D2": i = 3 gives "Table03"
                // and i = 12 gives "Table12". Entries with an empty Name or TableID are skipped.
                string TableName = CompanyTable.GetString("Table" + i.ToString("D2"), "Name");
                if (TableName == "")
                    continue;
                string TableID = CompanyTable.GetString("Table" + i.ToString("D2"), "TableID");
                if (TableID == "")
                    continue;

                // 전 버전 호환성 관련
                if (DefaultTableID == "" && i == 1)
                {
                    DefaultTableID = TableID;
                    UserTable.SetString("Table", "Default", DefaultTableID);
                }

                // A match stops the company search at once and marks the table as not user-made.
                // The user-table loop below is then skipped because ScrapContentsTable is no
                // longer null.
                if (DefaultTableID == TableID)
                {
                    ScrapContentsTable = new ContentsTable(window, TableID, TableName);
                    ScrapContentsTable.IsUserMakeTable = false;
                    break;
                }
            }
            //== [끝] 회사 표 ==//

            //== [시작] 사용자 표 ==//
            if (ScrapContentsTable == null)
            {
                for (int i = 1; i <= nUserCount; i++)
                {
                    string TableName = UserTable.GetString("Table" + i.ToString("D2"), "Name");
                    string TableID = UserTable.GetString("Table" + i.ToString("D2"), "TableID");
                    if (TableName == "" || TableID == "")
                        continue;

                    if (TableName != "" && TableID != "" && DefaultTableID == TableID)
                    {
                        ScrapContentsTable = new ContentsTable(window, TableID, TableName);
                        ScrapContentsTable.IsUserMakeTable = true;
                        break;
                    }
                }
            }
            //== [끝] 사용자 표 ==//

            // 저장된 기본 표가 어느 목록에도 없으면 목차양식 편집 창처럼 첫 번째 회사 표를 기본으로 씀
            if (ScrapContentsTable == null && nCompanyCount > 0 && CompanyTable.GetString("Table01", "Name") != "" && CompanyTable.GetString("Table01", "TableID") != "")
            {
                DefaultTableID = CompanyTable.GetString("Table01", "TableID");
                UserTable.SetString("Table", "Default", DefaultTableID);
                ScrapContentsTable = new ContentsTable(window, DefaultTableID, CompanyTable.GetString("Table01", "Name"));
                ScrapContentsTable.IsUserMakeTable = false;
            }

            // The first argument is true for company tables and false for user tables, so the
            // table file is loaded from the matching source. This line and the next expect one of
            // the three steps above to have set ScrapContentsTable.
            ScrapContentsTable.LoadTableFile(!ScrapContentsTable.IsUserMakeTable, false);
            // Pages take the default width and height, which the constructor or SetPageSize set,
            // so changing paper size only affects the contents table after this method runs again.
            ScrapContentsTable.MakePages(nDefaultPageSizeWidth, nDefaultPageSizeHeight, true, bRotate, bPrint);
        }
        /// <summary>
        /// Creates a subtitle article from title alone, wraps it as a SubTitle FennevelArticle,
        /// records the child's strGUID and appends it to colSubtitle. Appending fires
        /// ColSubtitle_CollectionChanged, and raising "colScrapPage" refreshes the page article
        /// list. The index parameter is not read.
        /// </summary>
        public void AddSubtitle(FennevelArticle child, string title, int index = -1)
        {
            Article subtitle = new Article(window, title);
            FennevelArticle dasubtitle = new FennevelArticle(window, subtitle, ArticleMode.SubTitle);
            dasubtitle.SubtitleChildGUID = child.strGUID;
            colSubtitle.Add(dasubtitle);
            OnPropertyChanged("colScrapPage");
        }
        /// <summary>
        /// Rejects a subtitle whose name matches an existing subtitle's se_subtitle.str_Name,
        /// showing a message and returning. Otherwise it links the subtitle into the flattened page
        /// order: the entry before the child becomes da_parent, and the child itself becomes
        /// da_child. For example, with flattened order A, B, C and child B, da_parent = A and
        /// da_child = B. When the child is first in the list, da_parent keeps whatever se_data
        /// already held.
        /// </summary>
        public void AddSubtitleEXP(FennevelArticle child, SubtitleExp_DIV se_data)
        {
            if (!colSubtitle.Count(x => x.se_subtitle.str_Name.Equals(se_data.str_Name)).Equals(0))
            {
                CustomMessageBox.Show("이미 등록된 소제목입니다.", true);
                return;
            }

            Article subtitle = new Article(window, se_data.str_Name);
            FennevelArticle dasubtitle = new FennevelArticle(window, subtitle, ArticleMode.SubTitle);
            // Reading colOnScrapPageArticle rebuilds the whole flattened list, including existing
            // subtitles. The parent is therefore the item directly above the child in the list the
            // user sees, which may itself be a subtitle.
            List<FennevelArticle> articles = colOnScrapPageArticle.ToList();
            int nChildIndex = articles.IndexOf(child);
            if (nChildIndex > 0)
                se_data.da_parent = articles[nChildIndex - 1];
            se_data.da_child = articles[nChildIndex];
            // se_subtitle is attached before the Add below because ColSubtitle_CollectionChanged
            // reads the new item's se_subtitle.da_child to find other subtitles above the same
            // article.
            dasubtitle.se_subtitle = se_data;
            colSubtitle.Add(dasubtitle);
            OnPropertyChanged("colScrapPage");
        }

        /// <summary>
        /// Returns every page article in display order without any subtitles. Pages are taken in
        /// colScrapPage order and null pages are skipped. Each page's articles are copied into a
        /// temporary list and sorted by FennevelArticleOrderInListComparer, so the page's own
        /// collection is never reordered. A new list is built on every read.
        /// </summary>
        public List<FennevelArticle> colOnScrapPageArticleWOSubtitle
        {
            get
            {
                List<FennevelArticle> cols = new List<FennevelArticle>();
                foreach (ScrapPage oPage in colScrapPage)
                {
                    if (oPage != null)
                    {
                        List<FennevelArticle> colOnScrapPageArticle = new List<FennevelArticle>();
                        foreach (FennevelArticle oFennevelArticle in oPage.colScrapArticle)
                        {
                            colOnScrapPageArticle.Add(oFennevelArticle);
                        }
                        // Sorting happens per page rather than over the whole result, so an
                        // article never moves across a page boundary; page order always outranks
                        // the comparer.
                        colOnScrapPageArticle.Sort(new FennevelArticleOrderInListComparer());
                        foreach (FennevelArticle oFennevelArticle in colOnScrapPageArticle)
                        {
                            cols.Add(oFennevelArticle);
                        }
                    }
                }
                return cols;
            }
        }
        /// <summary>
        /// Builds the flattened display list with subtitles woven in, recomputed on every read.
        /// Page articles are first collected as in colOnScrapPageArticleWOSubtitle. Each subtitle
        /// from colSubtitle is then inserted just before its da_child when that child is already in
        /// the list, or just after its da_parent when only the parent is present. Leftovers go to
        /// the end. Reading this property while window.bIsLoading is false also rewrites the
        /// da_parent of each subtitle placed through its child.
        /// </summary>
        public ObservableCollection<FennevelArticle> colOnScrapPageArticle
        {
            get
            {
                ObservableCollection<FennevelArticle> colValue = new ObservableCollection<FennevelArticle>();
                foreach (ScrapPage oPage in colScrapPage)
                {
                    if (oPage != null)
                    {
                        List<FennevelArticle> colOnScrapPageArticle = new List<FennevelArticle>();
                        foreach (FennevelArticle oFennevelArticle in oPage.colScrapArticle)
                        {
                            colOnScrapPageArticle.Add(oFennevelArticle);
                        }
                        colOnScrapPageArticle.Sort(new FennevelArticleOrderInListComparer());
                        foreach (FennevelArticle oFennevelArticle in colOnScrapPageArticle)
                        {
                            colValue.Add(oFennevelArticle);
                        }
                    }
                }

                Action<FennevelArticle, bool, ObservableCollection<FennevelArticle>> navigate_action = null;
                navigate_action = (x, bUp, colDa) =>
                {
                    if (x != null && x.se_subtitle != null)
                    {
                        if (bUp == false)
                        {
                            if (colDa.IndexOf(x).Equals(-1))
                                colDa.Add(x);
                        }

                        if (bUp)
                            navigate_action(x.se_subtitle.da_parent, bUp, colDa);
                        else
                            navigate_action(x.se_subtitle.da_child, bUp, colDa);

                        if (bUp == true)
                        {
                            if (colDa.IndexOf(x).Equals(-1))
                                colDa.Add(x);
                        }
                    }
                };

                // 기존 꼬인것 수정하려고....
                foreach (FennevelArticle da_sub in colSubtitle)
                {
                    var tempCount = colValue.Count;// 갯수 비교 후 소제목만 넣어주기 위해.
                    foreach (FennevelArticle da_sub2 in colSubtitle)
                    {
                        // Placement by child comes first. The subtitle goes directly above its
                        // child, and outside loading the item now above it becomes its da_parent,
                        // or null at the top. For example, with A, B and subtitle S whose child is
                        // B, the list becomes A, S, B and S.da_parent = A.
                        if (da_sub2.se_subtitle.da_child != null)
                        {
                            FennevelArticle child = (from da_child in colValue where da_child.Equals(da_sub2.se_subtitle.da_child) select da_child).FirstOrDefault();
                            if (child != null)
                            {
                                if (colValue.IndexOf(da_sub2).Equals(-1))
                                {
                                    int nIndex = colValue.IndexOf(child);
                                    colValue.Insert(nIndex, da_sub2);
                                    if (window.bIsLoading == false)
                                        if (nIndex - 1 >= 0)
                                            da_sub2.se_subtitle.da_parent = colValue[nIndex - 1];
                                        else
                                            da_sub2.se_subtitle.da_parent = null;
                                }
                            }
                        }

                        // Reached only when placement by child failed or the child is null. The
                        // subtitle then goes directly after its parent. If neither anchor is in
                        // the list, the subtitle stays unplaced in this pass.
                        if (colValue.IndexOf(da_sub2).Equals(-1))
                        {
                            if (da_sub2.se_subtitle.da_parent != null)
                            {
                                FennevelArticle parent = (from da_parent in colValue where da_parent.Equals(da_sub2.se_subtitle.da_parent) select da_parent).FirstOrDefault();
                                if (parent != null)
                                {
                                    if (colValue.IndexOf(da_sub2).Equals(-1))
                                    {
                                        int nIndex = colValue.IndexOf(parent);
                                        colValue.Insert(nIndex + 1, da_sub2);
                                    }
                                }
                            }
                        }
                    }
                    // When a whole inner pass inserted nothing, the subtitle of the current outer
                    // iteration is appended at the end so it is not lost. Later passes may still
                    // place other subtitles relative to it.
                    if (tempCount.Equals(colValue.Count))
                    {
                        if (colValue.IndexOf(da_sub).Equals(-1))
                        {
                            colValue.Add(da_sub);
                        }
                    }
                }

                // Final sweep: any subtitle from colSubtitle still missing is appended in
                // collection order. Every subtitle therefore appears in the result, and the
                // IndexOf guards keep each one from being added twice.
                foreach (FennevelArticle da_sub in colSubtitle)
                {
                    if (colValue.IndexOf(da_sub).Equals(-1))
                    {
                        colValue.Add(da_sub);
                    }
                }

                return colValue;
            }
        }

        /// <summary>
        /// Articles placed on the scrap canvas rather than on a page. IsExistOnScrapEdit searches
        /// this collection second, after the page list.
        /// </summary>
        public ObservableCollection<FennevelArticle> colOnScrapCanvasArticle
        {
            get
            {
                return _colOnScrapCanvasArticle;
            }
            set
            {
                _colOnScrapCanvasArticle = value;
                OnPropertyChanged("colOnScrapCanvasArticle");
            }
        }
        /// <summary>
        /// Replacing this collection makes OnPropertyChanged call ScrapBackUpUtil.AddBackup.
        /// IsExistOnScrapEdit searches it last, comparing plain Articles rather than
        /// FennevelArticles.
        /// </summary>
        public ObservableCollection<Article> colScrapTempBoxArticle
        {
            get
            {
                return _colScrapTempBoxArticle;
            }
            set
            {
                _colScrapTempBoxArticle = value;
                OnPropertyChanged("colScrapTempBoxArticle");
            }
        }
        /// <summary>
        /// Temp box entries that already wrap an Article as a FennevelArticle. IsExistOnScrapEdit
        /// searches them through ParentArticle before the plain temp box articles.
        /// </summary>
        public ObservableCollection<FennevelArticle> colScrapTempBoxFennevelArticle
        {
            get
            {
                return _colScrapTempBoxFennevelArticle;
            }
            set
            {
                _colScrapTempBoxFennevelArticle = value;
                OnPropertyChanged("colScrapTempBoxFennevelArticle");
            }
        }
        public int nCurrentPageIndex
        {
            get
            {
                return _nCurrentPageIndex;
            }
            set
            {
                _nCurrentPageIndex = value;
                OnPropertyChanged("nCurrentPageIndex");
            }
        }

        /// <summary>
        /// Hands the target path from DownloadShareWorkFile to DownloadFileCompleteCallback. The
        /// field holds a single path, so it always refers to the most recently started download.
        /// </summary>
        private string DownloadShareWorkFilePath = "";
        /// <summary>
        /// The A4 values used when the constructor gets PaperSize.A4 or any size other than B4 and
        /// A3. SetPageSize treats any width other than 971 and 1122 as A4 when saving the paper
        /// size name.
        /// </summary>
        public int _nDefaultPageSizeWidth = 793;
        public int _nDefaultPageSizeHeight = 1122;

        /// <summary>
        /// Setting the width notifies and then refreshes the paper size buttons of both editors
        /// from their CurrentSize_* values. The height setter below does not refresh them, so in
        /// SetPageSize the button refresh happens once, on the width assignment, before the height
        /// has changed. The setter dereferences window.FennevelSingleEditor and
        /// window.FennevelMultiEditor without the null checks OnPropertyChanged uses.
        /// </summary>
        public int nDefaultPageSizeWidth
        {
            get
            {
                return _nDefaultPageSizeWidth;
            }
            set
            {
                _nDefaultPageSizeWidth = value;
                OnPropertyChanged("nDefaultPageSizeWidth");
                FennevelSingleEditor.SetState_PageSizeButton(window.FennevelSingleEditor.CurrentSize_A4, window.FennevelSingleEditor.CurrentSize_B4, window.FennevelSingleEditor.CurrentSize_A3
                                                                    , window.FennevelSingleEditor.CurrentSize_A4V, window.FennevelSingleEditor.CurrentSize_B4V, window.FennevelSingleEditor.CurrentSize_A3V);
                window.FennevelMultiEditor.SetState_PageSizeButton(window.FennevelMultiEditor.CurrentSize_A4, window.FennevelMultiEditor.CurrentSize_B4, window.FennevelMultiEditor.CurrentSize_A3
                                                                    , window.FennevelMultiEditor.CurrentSize_A4V, window.FennevelMultiEditor.CurrentSize_B4V, window.FennevelMultiEditor.CurrentSize_A3V);
            }
        }
        /// <summary>
        /// Only notifies. Page sizes themselves are pushed to the pages by SetPageSize, not by this
        /// setter.
        /// </summary>
        public int nDefaultPageSizeHeight
        {
            get
            {
                return _nDefaultPageSizeHeight;
            }
            set
            {
                _nDefaultPageSizeHeight = value;
                OnPropertyChanged("nDefaultPageSizeHeight");
            }
        }

        /// <summary>
        /// Sets the default page size from the requested paper: B4 gives 971 × 1375, A3 gives 1122
        /// × 1587, and anything else keeps the A4 field values. The backing fields are written
        /// directly, so no notification and no editor button refresh runs while the editors may not
        /// exist yet. The subtitle collection handler is attached last.
        /// </summary>
        public Scrap(MainWindow _window, PaperSize _ps = PaperSize.A4)
        {
            window = _window;

            if (_ps == PaperSize.B4)
            {
                _nDefaultPageSizeWidth = 971;
                _nDefaultPageSizeHeight = 1375;
            }
            else if (_ps == PaperSize.A3)
            {
                _nDefaultPageSizeWidth = 1122;
                _nDefaultPageSizeHeight = 1587;
            }

            colSubtitle.CollectionChanged += ColSubtitle_CollectionChanged;
        }

        // collection change
        private void ColSubtitle_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if ( window.bIsLoading == true)
                return;

            // Only additions are handled. Removing or replacing a subtitle leaves its neighbours'
            // da_parent and da_child links as they were.
            if (e.Action.Equals(System.Collections.Specialized.NotifyCollectionChangedAction.Add))
            {
                FennevelArticle da_target = e.NewItems[0] as FennevelArticle; ;
                // Every item in the collection must have a non-null se_subtitle here, the new one
                // included, or the lambda throws. The new item is itself among the matches, so a
                // count of 2 means exactly one earlier subtitle shares the child.
                var da_list = (((ObservableCollection<FennevelArticle>)sender).Where(x => x.se_subtitle.da_child != null && x.se_subtitle.da_child.Equals(da_target.se_subtitle.da_child))).ToList();
                if (da_list.Count.Equals(2))
                {
                    da_list[0].se_subtitle.da_child = da_list[1];
                    da_list[1].se_subtitle.da_parent = da_list[0];
                }
                else if (da_list.Count > 2)
                {
                    // 절대 불가능한 것임.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "ColSubtitle_CollectionChanged");
                }
            }
        }



        /// <summary>
        /// Rebuilds the group list from a '|'-separated string, makes the first group current and
        /// saves the string to the user's "Setting" INI under Scrap/GroupList. It does nothing at
        /// all, not even the save, when cloud sync of the scrap list is enabled. For example,
        /// "A||B" gives groups A and B with A current. An empty string becomes Default.GROUP_NAME.
        /// </summary>
        public void ResetScrapGroup(string strGroup, string strID)
        {
            if (window.setting.ScrapListCloudSyncEnable == true)
                return;
            if (strGroup == "")
            {
                strGroup = Default.GROUP_NAME;
            }
            colScrapGroup.Clear();
            string s = strGroup;
            string[] groups = s.Split(new char[] { '|' }
                            , StringSplitOptions.RemoveEmptyEntries);

            // Counts accepted groups starting at 1, so only the first non-empty name is assigned
            // to CurScrapGroup. That assignment is still subject to the setter's IsGroupManaging
            // guard.
            int nSelectIndex = 1;
            foreach (string group in groups)
            {
                if (group.Equals("") == false)
                {
                    ScrapGroup oGroup = new ScrapGroup(group, this);
                    if (nSelectIndex == 1)
                    {
                        CurScrapGroup = oGroup;
                    }
                    colScrapGroup.Add(oGroup);
                    nSelectIndex++;
                }
            }

            // The original string is stored as given, empty segments included, after the default
            // substitution. A later load therefore sees the same text rather than the cleaned
            // list.
            INI ini = new INI("Setting", strID);
            ini.SetString("Scrap", "GroupList", strGroup);
        }
        /// <summary>
        /// With no group given, empties the master scrapped-article list and every group's list.
        /// With a group, removes just that group's articles from the master list and then clears
        /// the group. An article the group shares with another group is removed from the master
        /// list but stays in the other group.
        /// </summary>
        public void DelAllScrapArticle(ScrapGroup _sg = null)
        {
            if (_sg == null)
            {
                colScrapArticle.Clear();

                foreach (ScrapGroup group in colScrapGroup)
                {
                    group.colScrapArticle.Clear();
                }
            }
            else
            {
                foreach (Article scrappedArticle in _sg.colScrapArticle)
                {
                    colScrapArticle.Remove(scrappedArticle);
                }

                _sg.colScrapArticle.Clear();
            }
        }
        /// <summary>
        /// Rebuilds groups from a '|'-separated string without saving anything, skipping empty
        /// segments. The group named Default.GROUP_NAME becomes current. When no groups result or
        /// no current group is set, a default group is created, appended and made current, so
        /// callers can rely on at least one group after the call unless the IsGroupManaging guard
        /// blocks the assignment.
        /// </summary>
        public void LoadUserScrapGroup(string strUserGroup)
        {
            colScrapGroup.Clear();
            string[] groups = strUserGroup.Split(new char[] { '|' });

            foreach (string group in groups)
            {
                if (group.Equals("") == false)
                {
                    ScrapGroup oGroup = new ScrapGroup(group, this);
                    if (group.Equals(Default.GROUP_NAME))
                    {
                        CurScrapGroup = oGroup;
                    }
                    colScrapGroup.Add(oGroup);
                }
            }

            if (colScrapGroup.Count == 0 || CurScrapGroup == null)
            {
                ScrapGroup oGroup = new ScrapGroup(Default.GROUP_NAME, this);
                colScrapGroup.Add(oGroup);
                CurScrapGroup = oGroup;
            }
        }

        public ScrapGroup GetCurrentScrapGroup()
        {

            return CurScrapGroup;
        }
        /// <summary>
        /// Returns false for null or for the group that is already current, and true otherwise. A
        /// true result only means the assignment was attempted; the CurScrapGroup setter may still
        /// ignore it while window.scrapData.IsGroupManaging is true.
        /// </summary>
        public bool SetCurrentScrapGroup(ScrapGroup group)
        {
            if (group == null)
            {
                return false;
            }

            if (group == CurScrapGroup)
            {
                return false;
            }

            CurScrapGroup = group;

            return true;
        }
        /// <summary>
        /// Get-or-create by exact, case-sensitive name. A null or empty name returns null. A
        /// missing name creates a group and appends it to colScrapGroup, but does not make it
        /// current and does not save the group list.
        /// </summary>
        public ScrapGroup GetScrapGroupbyGroupName(string name)
        {
            if (name == null || name == "")
                return null;

            foreach (ScrapGroup Find in colScrapGroup)
            {
                if (Find.strName.Equals(name))
                {
                    return Find;
                }
            }

            ScrapGroup group = new ScrapGroup(name, this);
            colScrapGroup.Add(group);

            return group;
        }

        /// <summary>
        /// Applies a new default page size and returns false when both values already match. Width
        /// is assigned before height, so the editor button refresh tied to the width setter runs
        /// once. Every page is then resized, and pages with nRotate == 1 take the values swapped:
        /// with w = 971 and h = 1375, a rotated page becomes 1375 wide and 971 high.
        /// </summary>
        public bool SetPageSize(int w, int h)
        {
            if ((nDefaultPageSizeWidth == w) && (nDefaultPageSizeHeight == h))
                return false;

            nDefaultPageSizeWidth = w;
            nDefaultPageSizeHeight = h;

            foreach (ScrapPage page in colScrapPage)
            {
                if (page.nRotate == 1)
                {
                    page.nPageSizeHeight = w;
                    page.nPageSizeWidth = h;
                }
                else
                {
                    page.nPageSizeWidth = w;
                    page.nPageSizeHeight = h;
                }
            }

            try
            {
                // The paper name saved to settings comes from the width alone: 971 gives "B4",
                // 1122 gives "A3", and any other width gives "A4". A failure while storing the
                // setting is only traced, and the method still returns true because the pages are
                // already resized.
                string strDefaultPaperSize = "A4";
                if (w == 971)
                    strDefaultPaperSize = "B4";
                else if (w == 1122)
                    strDefaultPaperSize = "A3";

                window.setting.DefaultPaperSize = strDefaultPaperSize;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Uploads as a file the XML produced by SaveToXmlFile for the book's key and the given
        /// mode, then reads a '|'-separated reply. On a reply containing "Success", fields 1 and 2
        /// update the book's last update time and article count when more than two fields arrive.
        /// For example, "Success|T|12" sets the time to "T" and the count to "12". An XML write
        /// failure or an exception returns false.
        /// </summary>
        public bool UploadScrapBook(ScrapBook _book, int _mode) // 0:insert 1:all overwrite 2:update
        {
            bool bUploadOK = false;
            if (_book == null)
                return bUploadOK;
            string strSaveFile = SaveToXmlFile(_book.ScrapBookKey, _mode);
            if (strSaveFile == "")
                return bUploadOK;
           
            string ScrapBookAddress = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_in_multi.php";

            // Every request carries a fresh GUID as a dummy parameter, so no two request bodies
            // are alike. The same pattern appears in every server call below.
            string paramList = "dummy=" + new Util().MakeGUID();

            try
            {
                string strRes = window.si.UploadFileWC(ScrapBookAddress, paramList, strSaveFile);
                if (strRes.IndexOf("Success") > -1)
                {
                    string[] strs = strRes.Split('|');
                    if (strs.Count() > 2)
                    {
                        _book.LastUpdateDateTime = strs[1];
                        _book.ScrapArticleCount = strs[2];
                    }
                    bUploadOK = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bUploadOK;
        }
        /// <summary>
        /// Writes a temporary XML file and returns its path, or "" on any failure. The root
        /// "Fennevel" holds version, user id, bookCode and mode elements, followed by
        /// Scrap/ScrapList containing one Article node per scrapped article. The article list comes
        /// from every group in colScrapGroup, not from the book, so the book code only labels the
        /// upload.
        /// </summary>
        private string SaveToXmlFile(string _bookcode, int _mode)
        {
            XmlUtil xmlUtil = new XmlUtil();
            string strSaveFile = "";

            try
            {
                //create the xml document containing the root element
                XmlDocument doc = new XmlDocument();

                XmlProcessingInstruction xpi
                = doc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                doc.AppendChild(xpi);

                doc.AppendChild(doc.CreateElement("Fennevel"));

                xmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", doc.DocumentElement, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("id", window.ui.strID, doc.DocumentElement, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("bookCode", _bookcode, doc.DocumentElement, doc);
                xmlUtil.ParentNodeToAddXmlNodeElement("mode", _mode.ToString(), doc.DocumentElement, doc);

                XmlNode ScrapInfoNode = doc.CreateNode(XmlNodeType.Element, "Scrap", null);

                XmlNode ByArticleListNode = doc.CreateNode(XmlNodeType.Element, "ScrapList", null);
                foreach (ScrapGroup group in colScrapGroup)
                {
                    // User-made articles are left out of the upload. An article held by two groups
                    // is written once per group because the loops do not deduplicate.
                    foreach (Article article in group.colScrapArticle)
                    {
                        if (article.nArticleMode != ArticleMode.UserMakeArticle)
                            xmlUtil.ParentNodeToAddArticle(article, ByArticleListNode, doc);
                    }
                }

                ScrapInfoNode.AppendChild(ByArticleListNode);
                doc.DocumentElement.AppendChild(ScrapInfoNode);

                // The file name is a new GUID in the temp folder, so repeated uploads never
                // overwrite each other. Nothing in this class deletes these files.
                strSaveFile = window.li.strTempPath + @"\" + new Util().MakeGUID() + ".xml";
                doc.Save(strSaveFile);
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
                strSaveFile = "";
            }

            return strSaveFile;
        }
        /// <summary>
        /// Downloads a scrap book's article list and re-scraps each article locally, fetching
        /// content according to its mode. It is async void, so callers cannot await it or catch its
        /// errors; failures inside the try are only traced. The wait cursor set here is cleared on
        /// each exit shown: both early returns and the end of the method. Articles that end up with
        /// no title are counted and reported in one message at the end.
        /// </summary>
        public async void DownloadScrapBook(bool bAddMode, ScrapBook _book, string _dates)
        {
            ScrapBook book = _book;
            if (book == null)
                return;

            string ScrapGetUrl = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_out.php";

            string paramList = "id=" + window.ui.strID + "&num=" + book.ScrapBookKey;
            // The optional dates filter is appended before the dummy GUID. With an empty _dates,
            // only the id, num and dummy parameters are sent.
            if (_dates != "")
                paramList += "&dates=" + _dates + "&" + "dummy=" + new Util().MakeGUID();
            else
                paramList += "&" + "dummy=" + new Util().MakeGUID();


            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            int AddFailedArticleCount = 0;
            string AddFailedArticleString = "";

            try
            {
                string strXml = window.si.GetHttpData(ScrapGetUrl, paramList, 1);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strXml);

                // A reply without /Fennevel/Result makes SelectSingleNode return null. The
                // InnerText access then throws and ends in the catch below, leaving local scraps
                // unchanged.
                if (doc.SelectSingleNode("/Fennevel/Result").InnerText.IndexOf("Success") == -1)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                XmlNodeList scraplists = doc.SelectNodes("/Fennevel/Scrap/ScrapList/Article");
                if (scraplists.Count == 0)
                {
                    Mouse.OverrideCursor = null;
                    return;
                }

                // In replace mode, every currently scrapped article is unscrapped before the
                // downloaded ones are scrapped. The articles are first copied to a list so the
                // flag changes do not run while enumerating colScrapArticle itself. In add mode,
                // existing scraps stay.
                if (bAddMode == false)
                {
                    List<Article> list = new List<Article>();
                    foreach (Article scrappedArticle in colScrapArticle)
                    {
                        list.Add(scrappedArticle);
                    }
                    foreach (Article oArticle in list)
                    {
                        oArticle.bIsScrapped = false;
                    }
                }

                foreach (XmlNode node in scraplists)
					{
                    // The three trailing flags are passed unchanged to the main window's XML
                    // article reader. A null result skips the node without counting it as a
                    // failure.
                    Article ar = window.GetAritlceFromXml(node, true, true, false);
                    if (ar != null)
                    {
                        if (ar.nArticleMode == ArticleMode.PaperArticle
                            || ar.nArticleMode == ArticleMode.CropPaperArticle)
                        {

                            // Paper articles with no title in the list fetch their metadata from
                            // the server first, then download the article file with the download
                            // state reset.
                            if (ar.strTitle == "")
                            {
                                await ar.GetPaperArticlesDataFromServer_V2();
                            }
                            ar.bDownSate = false;
                            ar.bLoop = true;
                            await ar.DownloadArticleFile();
                        }
                        else if (ar.nArticleMode == ArticleMode.OnlineArticle)
                        {
                            ar.bDownSate = false;
                            await ar.DownloadOnlineSearchArticleData(false);
                            // When the context view is disabled for this online article, the HTML
                            // just downloaded is discarded and the article is fetched again
                            // without its text.
                            if (ar.ShowOnlineSearchArticleContextViewEnable == false)
                            {
                                ar.strOnlineArticleHTML = "";
                                ar.strOnlineArticleViewHTML = "";
                                ar.bDownSate = false;
                                await ar.DownloadOnlineSearchArticleDataNoText();
                            }

                            // 타이틀 없으면~ 만들기 실패~ 카운트
                            // 지워라~
                            if (ar.strTitle == "")
                            {
                                if (ar.strTitle != "" && AddFailedArticleString == "")
                                    AddFailedArticleString = ar.strTitle;
                                ar.bIsScrapped = false;
                                AddFailedArticleCount++;
                                continue;
                            }

                            // After an online article downloads successfully, any cached HTML and
                            // RTF in its temp folder and its .eaz file in the scrap article folder
                            // are deleted. Each delete has its own try so one failure does not
                            // skip the others.
                            string sTextFolderPath = window.li.strTempPath + @"\" + ar.strSerial;
                            string sArticleFilePath_Html = sTextFolderPath + @"\" + "data.html";
                            string sArticleFilePath_RTF = sTextFolderPath + @"\" + "data.rtf";
                            string path = window.li.strScrapArticlePath + @"\" + ar.strSerial + ".eaz";
                            try
                            {
                            File.Delete(sArticleFilePath_Html);
                            }
                            catch(System.Exception ex)
							{
                                Trace.WriteLine(ex.Message);
							}
                            try
                            {
                                File.Delete(sArticleFilePath_RTF);
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                            try
                            {
                                File.Delete(path);
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        else if (ar.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            ar.bDownSate = false;
                            await ar.DownloadAirNewsSearchArticleData();

                            // 타이틀 없으면~ 만들기 실패~ 카운트
                            // 지워라~
                            if (ar.strTitle == "")
                            {
                                if (ar.strTitle != "" && AddFailedArticleString == "")
                                    AddFailedArticleString = ar.strTitle;
                                ar.bIsScrapped = false;
                                AddFailedArticleCount++;
                                continue;
                            }

                            string sTextFolderPath = window.li.strTempPath + @"\" + ar.strSerial;
                            string sArticleFilePath_Html = sTextFolderPath + @"\" + "data.html";
                            string sArticleFilePath_RTF = sTextFolderPath + @"\" + "data.rtf";
                            string path = window.li.strScrapArticlePath + @"\" + ar.strSerial + ".eaz";
                            try
                            {
                                File.Delete(sArticleFilePath_Html);
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                            try
                            {
                                File.Delete(sArticleFilePath_RTF);
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                            try
                            {
                                File.Delete(path);
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }

                        // Copies the article's parent group into Temp_ScrapGroup and then marks it
                        // scrapped. Articles that took a continue above never reach these two
                        // lines and stay unscrapped.
                        ar.Temp_ScrapGroup = ar.Parent_ScrapGroup;
                        ar.bIsScrapped = true;
                    }
                }

                // Change notifications are raised once after the whole loop rather than per
                // article, so bound views refresh a single time.
                OnPropertyChanged("colScrapArticle");
                OnPropertyChanged("strArticleCount");
                if (window != null)
                {
                    window.OnPropertyChanged("strAllScrapGroupCount");
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            if (AddFailedArticleCount > 0)
            {
                CustomMessageBox.Show(AddFailedArticleCount.ToString() + "건의 기사을 추가하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
            }
            Mouse.OverrideCursor = null;
        }
 
        /// <summary>
        /// Renames a book on the server and sets the local name only when the reply contains
        /// "Success". A null book or empty name returns false without a request. The name is
        /// URL-encoded so characters such as '&amp;' and spaces survive the parameter string.
        /// </summary>
        public bool ScrapBookNameModify(ScrapBook _sb, string _bookname)
        {
            bool bResult = false;

            if (_sb == null || _bookname == "")
                return bResult;

            string strEncoded = HttpUtility.UrlEncode(_bookname);

            string SaveUpdateUrl = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_update.php";

            string paramList = "id=" + window.ui.strID + "&name=" + strEncoded + "&num=" + _sb.ScrapBookKey + "&" + "dummy=" + new Util().MakeGUID();

            try
            {
                string strXml = window.si.GetHttpData(SaveUpdateUrl, paramList, 1);
                if (strXml.IndexOf("Success") > -1)
                {
                    _sb.ScrapBookName = _bookname;
                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bResult;
        }
        /// <summary>
        /// Creates a book on the server and inserts it locally. The reply "Success::key|name" is
        /// stripped of its prefix and split on '|'; for example, "Success::17|News" gives key "17"
        /// and name "News". The new book starts with count "0", an empty update time, the current
        /// user and group, and IsMyBook set. Fewer than two fields returns false without adding
        /// anything.
        /// </summary>
        public bool AddScrapBook(string _bookname)
        {
            bool bResult = false;
            if (_bookname == "")
                return bResult;

            string SaveAddressUrl = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_create.php";

            string paramList = "id=" + window.ui.strID + "&name=" + _bookname + "&group=" + window.ui.strGroupID + "&" + "dummy=" + new Util().MakeGUID();

            ScrapBook book = null;

            try
            {
                string strXml = window.si.GetHttpData(SaveAddressUrl, paramList, 1);
                if (strXml.IndexOf("Success") > -1)
                {
                    strXml = strXml.Replace("Success::", "");
                    string[] strs = strXml.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Count() > 1)
                    {
                        book = new ScrapBook();
                        book.ScrapBookKey = strs[0];
                        book.ScrapBookName = strs[1];
                        book.ScrapArticleCount = "0";
                        book.LastUpdateDateTime = "";
                        book.UserID = window.ui.strID;
                        book.GroupID = window.ui.strGroupID;
                        book.IsMyBook = true;

                        // Scans from the end for the last book the user owns and inserts right
                        // after it, keeping the user's books together. For example, [mine, mine,
                        // other] places the new book at index 2. With no owned book, the next
                        // check puts it first.
                        for (int bookIndex = colScrapBook.Count() - 1; bookIndex > -1; bookIndex--)
                        {
                            if (colScrapBook[bookIndex].IsMyBook == true)
                            {
                                colScrapBook.Insert(bookIndex + 1, book);
                                break;
                            }
                        }
                        if (!colScrapBook.Contains(book))
                            colScrapBook.Insert(0, book);

                        bResult = true;
                    }
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bResult;
        }
        /// <summary>
        /// Deletes a book on the server and removes it from colScrapBook only on a "Success" reply,
        /// so the local list keeps the book when the server call fails.
        /// </summary>
        public bool DelScrapBook(ScrapBook _sb)
        {
            bool bResult = false;
            if (_sb == null)
                return bResult;

            string SaveDeleteUrl = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_delete.php";

            string paramList = "id=" + window.ui.strID + "&num=" + _sb.ScrapBookKey + "&" + "dummy=" + new Util().MakeGUID();

            try
            {
                string strXml = window.si.GetHttpData(SaveDeleteUrl, paramList, 1);
                if (strXml.IndexOf("Success") > -1)
                {
                    colScrapBook.Remove(_sb);
                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }
            return bResult;
        }
        /// <summary>
        /// Clears a book's articles on the server, sending the book's own group ID. On success it
        /// resets only the local count to "0" and the update time to "". The book itself stays in
        /// colScrapBook.
        /// </summary>
        public bool ResetScrapBook(ScrapBook _sb)
        {
            bool bResult = false;
            if (_sb == null)
                return bResult;

            string SaveDeleteArticleUrl = "http://" + window.si.GetServerAddress("SM5_SERVICE_SERVER") + @"/scrap_list/sm5_book_delete_article.php";

            string paramList = "id=" + window.ui.strID + "&num=" + _sb.ScrapBookKey + "&group=" + _sb.GroupID + "&" + "dummy=" + new Util().MakeGUID();

            try
            {
                string strXml = window.si.GetHttpData(SaveDeleteArticleUrl, paramList, 1);
                if (strXml.IndexOf("Success") > -1)
                {
                    _sb.LastUpdateDateTime = "";
                    _sb.ScrapArticleCount = "0";
                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }
            return bResult;
        }

        /// <summary>
        /// Starts an asynchronous download of a shared work file into a temp .5mz named after the
        /// request's dummy GUID, then returns without waiting. The busy indicator and wait cursor
        /// set here are cleared by DownloadFileCompleteCallback when the download ends, or by the
        /// catch blocks if starting it throws. The method is async void without any await, so it
        /// runs synchronously up to DownloadFileAsync.
        /// </summary>
        public async void DownloadShareWorkFile(ShareWorkFile _swf)
        {
            if (_swf == null)
                return;

            string strDummy = new Util().MakeGUID();

            string downurl = "https://api.scrapservice.example/sm5/download.editShare";

            string params_str = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&seq=" + _swf.ShareWorkFileKey + "&dummy=" + strDummy;


            string tempFilePath = window.li.strTempPath + @"\" + strDummy + ".5mz";

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                WebClient client = new WebClient();
                Uri Uri = new Uri(downurl + "?" + params_str);
                try
                {
                    window.busyMainWindow.IsBusy = true;
                    // The path must be stored before DownloadFileAsync starts, because the
                    // completion callback reads this field to know which file to open.
                    DownloadShareWorkFilePath = tempFilePath;
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleteCallback);
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
                    client.DownloadFileAsync(Uri, tempFilePath);
                }
                catch (WebException WE)
                {
                    Trace.WriteLine(WE.Message);
                    Mouse.OverrideCursor = null;
                    window.busyMainWindow.IsBusy = false;
                    return;
                }
            }
            catch (System.Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
                Mouse.OverrideCursor = null;
                window.busyMainWindow.IsBusy = false;
                return;
            }
        }
        /// <summary>
        /// Runs when the WebClient download ends. The cursor and busy indicator are cleared first,
        /// so they are restored for cancelled, failed and successful downloads alike. A cancelled
        /// or failed download returns before the path field is reset. On success, the downloaded
        /// file is opened through the main window and the field is cleared.
        /// </summary>
        public void DownloadFileCompleteCallback(object sender, AsyncCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            window.busyMainWindow.IsBusy = false;

            if (e.Cancelled)
            {
                return;
            }

            if (e.Error != null)
            {
                return;
            }

            if (DownloadShareWorkFilePath != "")
            {
                window.Open5mzFileAsync(DownloadShareWorkFilePath);
            }
            DownloadShareWorkFilePath = "";
        }
        public static void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Renames a shared work file on the server. A successful reply carries the full, current
        /// list of shared work files, and colShareWorkFile is rebuilt from it. The local list is
        /// cleared before the reply is parsed, so a parse exception after that point leaves it
        /// empty. A null file or empty name returns false without a request.
        /// </summary>
        public bool ModifyShareWorkFileName(ShareWorkFile _swf, string _filename)
        {
            bool bResult = false;

            if (_swf == null || _filename == "")
                return bResult;

            string strEncoded = HttpUtility.UrlEncode(_filename);

            string strDummy = new Util().MakeGUID();

            string path = "https://api.scrapservice.example/sm5/insupd.editShare";

            string postdata = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&seq=" + _swf.ShareWorkFileKey + "&shareName=" + strEncoded + "&dummy=" + strDummy;

            try
            {
                string strRes = window.si.GetHttpData(path, postdata, 0);

                strRes = strRes.Trim();
                // Success is detected by the literal CDATA-wrapped "true" element appearing
                // anywhere in the trimmed reply, not by parsing. Whitespace or a different CDATA
                // form inside that element would read as failure.
                if (strRes.IndexOf(@"<success><![CDATA[true]]></success>") > -1)
                {
                    colShareWorkFile.Clear();

                    XmlDocument oXML = new XmlDocument();
                    oXML.LoadXml(strRes);
                    XmlElement root = oXML.DocumentElement;

                    XmlNodeList Nodes = oXML.SelectNodes("/result/list/info");
                    foreach (XmlNode oNode in Nodes)
                    {
                        XmlNode seq = oNode.SelectSingleNode("seq");
                        XmlNode shareName = oNode.SelectSingleNode("shareName");
                        XmlNode smId = oNode.SelectSingleNode("smId");
                        XmlNode groupId = oNode.SelectSingleNode("groupId");
                        XmlNode regDate = oNode.SelectSingleNode("regDate");
                        XmlNode filePath = oNode.SelectSingleNode("filePath");
                        // An info node is kept only when seq, shareName, smId, regDate and
                        // filePath are all present; groupId is optional. FilePath and
                        // LastUpdateDateTime are set only when filePath has text, and IsMyFile is
                        // set false only for files owned by another user ID.
                        if (seq != null && shareName != null && smId != null && regDate != null && filePath != null)
                        {
                            ShareWorkFile newSWF = new ShareWorkFile();
                            newSWF.UserID = smId.InnerText;
                            newSWF.ShareWorkFileKey = seq.InnerText;
                            newSWF.ShareWorkFileName = shareName.InnerText;
                            if (filePath.InnerText != "")
                            {
                                newSWF.FilePath = filePath.InnerText;
                                newSWF.LastUpdateDateTime = regDate.InnerText;
                            }
                            if (groupId != null)
                            {
                                newSWF.GroupID = groupId.InnerText;
                            }
                            if (newSWF.UserID != window.ui.strID)
                            {
                                newSWF.IsMyFile = false;
                            }
                            colShareWorkFile.Add(newSWF);
                        }
                    }

                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bResult;
        }
        /// <summary>
        /// Creates a shared work file entry by posting a name without a seq. On success the reply's
        /// full list replaces colShareWorkFile, parsed with the same node rules as
        /// ModifyShareWorkFileName. An empty name returns false without a request.
        /// </summary>
        public bool AddShareWorkFile(string _filename)
        {
            bool bResult = false;

            if (_filename == "")
                return bResult;

            string strEncoded = HttpUtility.UrlEncode(_filename);

            string strDummy = new Util().MakeGUID();

            string path = "https://api.scrapservice.example/sm5/insupd.editShare";

            string postdata = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&shareName=" + strEncoded + "&dummy=" + strDummy;

            try
            {
                string strRes = window.si.GetHttpData(path, postdata, 0);

                strRes = strRes.Trim();
                if (strRes.IndexOf(@"<success><![CDATA[true]]></success>") > -1)
                {
                    colShareWorkFile.Clear();

                    XmlDocument oXML = new XmlDocument();
                    oXML.LoadXml(strRes);
                    XmlElement root = oXML.DocumentElement;

                    XmlNodeList Nodes = oXML.SelectNodes("/result/list/info");
                    foreach (XmlNode oNode in Nodes)
                    {
                        XmlNode seq = oNode.SelectSingleNode("seq");
                        XmlNode shareName = oNode.SelectSingleNode("shareName");
                        XmlNode smId = oNode.SelectSingleNode("smId");
                        XmlNode groupId = oNode.SelectSingleNode("groupId");
                        XmlNode regDate = oNode.SelectSingleNode("regDate");
                        XmlNode filePath = oNode.SelectSingleNode("filePath");
                        if (seq != null && shareName != null && smId != null && regDate != null && filePath != null)
                        {
                            ShareWorkFile newSWF = new ShareWorkFile();
                            newSWF.UserID = smId.InnerText;
                            newSWF.ShareWorkFileKey = seq.InnerText;
                            newSWF.ShareWorkFileName = shareName.InnerText;
                            if (filePath.InnerText != "")
                            {
                                newSWF.FilePath = filePath.InnerText;
                                newSWF.LastUpdateDateTime = regDate.InnerText;
                            }
                            if (groupId != null)
                            {
                                newSWF.GroupID = groupId.InnerText;
                            }
                            if(newSWF.UserID != window.ui.strID)
                            {
                                newSWF.IsMyFile = false;
                            }
                            colShareWorkFile.Add(newSWF);
                        }
                    }

                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bResult;
        }
        /// <summary>
        /// Deletes a shared work file by seq, passing 1 as GetHttpData's third argument where the
        /// add and rename calls pass 0. On success the reply's remaining list replaces
        /// colShareWorkFile.
        /// </summary>
        public bool DelShareWorkFile(ShareWorkFile _swf)
        {
            bool bResult = false;
            if (_swf == null)
                return bResult;

            string strDummy = new Util().MakeGUID();

            string path = "https://api.scrapservice.example/sm5/delete.editShare";

            string postdata = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&seq=" + _swf.ShareWorkFileKey + "&dummy=" + strDummy;

            try
            {
                string strRes = window.si.GetHttpData(path, postdata, 1);

                strRes = strRes.Trim();
                if (strRes.IndexOf(@"<success><![CDATA[true]]></success>") > -1)
                {
                    colShareWorkFile.Clear();

                    XmlDocument oXML = new XmlDocument();
                    oXML.LoadXml(strRes);
                    XmlElement root = oXML.DocumentElement;

                    XmlNodeList Nodes = oXML.SelectNodes("/result/list/info");
                    foreach (XmlNode oNode in Nodes)
                    {
                        XmlNode seq = oNode.SelectSingleNode("seq");
                        XmlNode shareName = oNode.SelectSingleNode("shareName");
                        XmlNode smId = oNode.SelectSingleNode("smId");
                        XmlNode groupId = oNode.SelectSingleNode("groupId");
                        XmlNode regDate = oNode.SelectSingleNode("regDate");
                        XmlNode filePath = oNode.SelectSingleNode("filePath");
                        if (seq != null && shareName != null && smId != null && regDate != null && filePath != null)
                        {
                            ShareWorkFile newSWF = new ShareWorkFile();
                            newSWF.UserID = smId.InnerText;
                            newSWF.ShareWorkFileKey = seq.InnerText;
                            newSWF.ShareWorkFileName = shareName.InnerText;
                            if (filePath.InnerText != "")
                            {
                                newSWF.FilePath = filePath.InnerText;
                                newSWF.LastUpdateDateTime = regDate.InnerText;
                            }
                            if (groupId != null)
                            {
                                newSWF.GroupID = groupId.InnerText;
                            }
                            if (newSWF.UserID != window.ui.strID)
                            {
                                newSWF.IsMyFile = false;
                            }
                            colShareWorkFile.Add(newSWF);
                        }
                    }

                    bResult = true;
                }
            }
            catch (Exception oError)
            {
                Trace.WriteLine(oError.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Saves the current work to a temp .5mz through FileSaveWindow.Save5mz and uploads it
        /// under the file's seq. On success the returned list replaces colShareWorkFile. A save
        /// failure shows its own message and returns. Any upload failure, including an empty reply,
        /// a reply without the success element or an exception, ends with the upload failure
        /// message and false.
        /// </summary>
        public bool UploadShareWorkFile(ShareWorkFile _swf)
        {
            bool bResult = false;
            if (_swf == null)
                return bResult;

            string strSWFUploadUrl = "https://api.scrapservice.example/sm5/upload.editShare";

            string paramList = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&seq=" + _swf.ShareWorkFileKey + "&dummy=" + new Util().MakeGUID();
            string strTempSharePath = window.li.strTempPath + @"\" + new Util().MakeGUID() + ".5mz";

            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            if (FileSaveWindow.Save5mz(strTempSharePath, true) == false)
            {
                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("공유 작업파일 저장 실패", Default.MESSAGEBOX_HEADER, true);

                return bResult;
            }
            Mouse.OverrideCursor = null;

            try
            {

                // The file is sent in the form field "file" with extension "5mz"; the remaining
                // arguments are passed through to window.si.UploadFile as shown.
                string strRes = window.si.UploadFile(strSWFUploadUrl, paramList, strTempSharePath, "file", "5mz", "", null, false);

                strRes = strRes.Trim();
                if (strRes == null || strRes == "")
                {
                    bResult = false;
                }
                else if (strRes.IndexOf(@"<success><![CDATA[true]]></success>") > -1)
                {
                    colShareWorkFile.Clear();

                    XmlDocument oXML = new XmlDocument();
                    oXML.LoadXml(strRes);
                    XmlElement root = oXML.DocumentElement;

                    XmlNodeList Nodes = oXML.SelectNodes("/result/list/info");
                    foreach (XmlNode oNode in Nodes)
                    {
                        XmlNode seq = oNode.SelectSingleNode("seq");
                        XmlNode shareName = oNode.SelectSingleNode("shareName");
                        XmlNode smId = oNode.SelectSingleNode("smId");
                        XmlNode groupId = oNode.SelectSingleNode("groupId");
                        XmlNode regDate = oNode.SelectSingleNode("regDate");
                        XmlNode filePath = oNode.SelectSingleNode("filePath");
                        if (seq != null && shareName != null && smId != null && regDate != null && filePath != null)
                        {
                            ShareWorkFile newSWF = new ShareWorkFile();
                            newSWF.UserID = smId.InnerText;
                            newSWF.ShareWorkFileKey = seq.InnerText;
                            newSWF.ShareWorkFileName = shareName.InnerText;
                            if (filePath.InnerText != "")
                            {
                                newSWF.FilePath = filePath.InnerText;
                                newSWF.LastUpdateDateTime = regDate.InnerText;
                            }
                            if (groupId != null)
                            {
                                newSWF.GroupID = groupId.InnerText;
                            }
                            if (newSWF.UserID != window.ui.strID)
                            {
                                newSWF.IsMyFile = false;
                            }
                            colShareWorkFile.Add(newSWF);
                        }
                    }

                    bResult = true;
                }
                else
                {
                    bResult = false;
                }
            }
            catch (Exception Ex)
            {
                bResult = false;
                Trace.WriteLine(Ex.Message);
            }

            if(bResult == false)
            {
                CustomMessageBox.Show("공유 작업파일 업로드 실패", Default.MESSAGEBOX_HEADER, true);
            }
            return bResult;
        }

        /// <summary>
        /// Recomputes keyword markers for every paper article on every page. Matching page entries
        /// are collected first and then updated, and each update is in its own try, so a failure on
        /// one article is traced and the rest still get markers. Subtitles in colSubtitle and
        /// canvas or temp box articles are not touched because only the page collections are
        /// scanned.
        /// </summary>
        public void HighlightMarkerAllApply(string keywords)
        {
            ObservableCollection<FennevelArticle> cols = new ObservableCollection<FennevelArticle>();
            foreach (ScrapPage page in colScrapPage)
            {
                if (page != null)
                {
                    foreach (FennevelArticle oArticle in page.colScrapArticle)
                    {
                        if (oArticle.ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                        {
                            cols.Add(oArticle);
                        }
                    }
                }
            }
            foreach (FennevelArticle oArticle in cols)
            {
                try
                {
                    // Markers are computed before the old list is cleared. An exception in
                    // GetMarkerListFromKeyword therefore leaves the article's previous markers in
                    // place.
                    var markers = oArticle.ParentArticle.GetMarkerListFromKeyword(keywords);
                    oArticle.colMarker.Clear();
                    oArticle.colMarker = markers;
                    oArticle.OnPropertyChanged("colMarker");
                }
                catch (Exception Ex)
                {
                    Trace.WriteLine(Ex.Message);
                }
            }
        }

        /// <summary>
        /// Saves articles as JPEG or PNG images chosen through a save dialog. One article goes to
        /// exactly the chosen file. Several go into a new folder named after the chosen file name,
        /// each article naming its own file, optionally with a 1-based index. It is async void with
        /// no await, so it runs to completion on the calling thread. An empty list still shows the
        /// dialog and, if confirmed, reports success.
        /// </summary>
        public async void ArticlesSaveToImageFile(List<Article> list)
        {
            List<Article> faillist = new List<Article>();

            // Starts the dialog in the last used save folder, or on the Desktop when that setting
            // is empty or the folder no longer exists.
            string initFolder = TelriTix.Properties.Settings.Default.LastFileSavePath;
            if (initFolder == "")
                initFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            else
            {
                if (!Directory.Exists(initFolder))
                    initFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            string initialFileName = "";
            // A suggested file name is built only for a single article. Naming mode 0 gives
            // media_title_date, mode 1 gives date_media_page with the title used when the page
            // name is empty, and mode 3 fills the custom template. Any other mode keeps the
            // article serial.
            if (list.Count == 1)
            {
                Article sm_article= list[0];

                initialFileName = sm_article.strSerial;
                if (window.setting.nTypeArticleSaveFileName == 0)
                {
                    initialFileName = "";
                    initialFileName += sm_article.strMediaData + "_";
                    initialFileName += sm_article.strTitle + "_";
                    initialFileName += sm_article.strMediaDate;
                    initialFileName = new Util().CleanFileName(initialFileName);
                }
                else if (window.setting.nTypeArticleSaveFileName == 1)
                {
                    initialFileName = "";
                    initialFileName += sm_article.strMediaDate + "_";
                    initialFileName += sm_article.strMediaData + "_";
                    if (sm_article.strPageName != "")
                    {
                        initialFileName += sm_article.strPageName;
                    }
                    else
                    {
                        initialFileName += sm_article.strTitle;
                    }
                    initialFileName = new Util().CleanFileName(initialFileName);
                }
                else if (window.setting.nTypeArticleSaveFileName == 3)
                {
                    initialFileName = window.setting.strCustomArticleSaveFileName;

                    // yyyy-MM-dd
                    string strDate = sm_article.strMediaDate;
                    // Only the first ten characters are parsed as yyyy-MM-dd, so a media date with
                    // a time part still parses. Anything unparsable falls back to today's date for
                    // the date tokens.
                    if (strDate.Length > 10)
                        strDate = strDate.Substring(0, 10);
                    System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                    DateTime dt;
                    try
                    {
                        dt = DateTime.ParseExact(strDate, "yyyy-MM-dd", provider);
                    }
                    catch (System.Exception ex)
                    {
                        dt = DateTime.Today;
                        Trace.WriteLine(ex.Message);
                    }


                    // %%TITLE_LINK%% is mapped to %%TITLE%% before titles are filled in, so both
                    // tokens end up as the article title.
                    initialFileName = initialFileName.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                    initialFileName = initialFileName.Replace("%%TITLE%%", sm_article.strTitle);
                    initialFileName = initialFileName.Replace("%%MEDIA%%", sm_article.strMediaData);
                    initialFileName = initialFileName.Replace("%%CATEGORY%%", sm_article.strCategory);
                    initialFileName = initialFileName.Replace("%%PAGE%%", sm_article.strPageName);
                    initialFileName = initialFileName.Replace("%%REPORTER%%", sm_article.strReporter);
                    initialFileName = initialFileName.Replace("%%DATE%%", dt.ToString("yyyy-MM-dd"));
                    initialFileName = initialFileName.Replace("%%YYYY%%", dt.ToString("yyyy"));
                    initialFileName = initialFileName.Replace("%%YY%%", dt.ToString("yy"));
                    initialFileName = initialFileName.Replace("%%MM%%", dt.ToString("MM"));
                    // %%MMM%% uses en-US abbreviated month names regardless of the ko-KR culture
                    // used for parsing. %%M%% and %%D%% use the "%M" and "%d" single-specifier
                    // formats, which give no leading zero, while %%MM%% and %%DD%% are
                    // zero-padded.
                    initialFileName = initialFileName.Replace("%%MMM%%", dt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                    initialFileName = initialFileName.Replace("%%M%%", dt.ToString("%M"));
                    initialFileName = initialFileName.Replace("%%DD%%", dt.ToString("dd"));
                    initialFileName = initialFileName.Replace("%%D%%", dt.ToString("%d"));
                    initialFileName = initialFileName.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                    initialFileName = initialFileName.Replace("%%SIZE_WIDTH%%", sm_article.PaperArticleRealWidth_mm);
                    initialFileName = initialFileName.Replace("%%SIZE_HEIGHT%%", sm_article.PaperArticleRealHeight_mm);

                    initialFileName = new Util().CleanFileName(initialFileName);

                    // A cleaned name shorter than three characters, such as one left almost empty
                    // when every token was blank, is replaced by the article serial.
                    if(initialFileName.Length < 3)
                        initialFileName = sm_article.strSerial;
                }
            }

            Microsoft.Win32.SaveFileDialog oSaveFileDlg = new Microsoft.Win32.SaveFileDialog();
            oSaveFileDlg.InitialDirectory = initFolder;
            oSaveFileDlg.FileName = initialFileName;
            oSaveFileDlg.Filter = "JPEG Image (.jpg)|*.jpg|PNG Image (.png)|*.png";
            oSaveFileDlg.FilterIndex = 1;
            // The dialog preselects PNG only when the last saved extension was exactly ".png";
            // otherwise JPEG is preselected. The chosen extension is stored back in the settings
            // right after the dialog is confirmed.
            if(window.setting.strLastArticleSaveFileExt == ".png")
            {
                oSaveFileDlg.FilterIndex = 2;
            }

            bool outline = window.setting.bArticleSaveOutlineEnable;

            try
            {
                if (oSaveFileDlg.ShowDialog() == true)
                {
                    string strSelSaveFile = oSaveFileDlg.FileName;
                    string strSelSaveFileExt = Path.GetExtension(strSelSaveFile);
                    window.setting.strLastArticleSaveFileExt = strSelSaveFileExt;

                    string strSelSaveFileName = System.IO.Path.GetFileName(strSelSaveFile);
                    string strSelSaveFolderPath = System.IO.Path.GetDirectoryName(strSelSaveFile);
                    // For several articles, the chosen name minus its extension becomes a
                    // subfolder of the chosen folder. For example, choosing "batch.jpg" in folder
                    // F saves into F\batch, which is created if missing.
                    if (list.Count > 1)
                    {
                        // 기사가 하나보다 많으면 폴더를 만들고 그 안에 파일에 이름으로 저장
                        strSelSaveFolderPath = strSelSaveFolderPath + @"\" + strSelSaveFileName.Substring(0, strSelSaveFileName.Length - strSelSaveFileExt.Length);
                    }

                    // The dot is removed so the extension reaches SaveToSingleImageFile as "jpg"
                    // or "png".
                    strSelSaveFileExt = strSelSaveFileExt.Replace(".", "");

                    if (!System.IO.Directory.Exists(strSelSaveFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(strSelSaveFolderPath);
                    }


                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    window.Dispatcher.Invoke(new Action(() =>
                    {
                        window.busyMainLayerWait.IsBusy = true;
                    }));


                    int nIndex = 1;
                    foreach (Article DA in list)
                    {
                        if (list.Count == 1)
                        {
                            if (DA.SaveToSingleImageFile(strSelSaveFolderPath, strSelSaveFile, strSelSaveFileExt, -1, outline) == false)
                            {
                                faillist.Add(DA);
                            }
                           
                        }
                        else
                        {
                            bool bSaveReturn = false;
                            // With several articles, the file name is left empty so each article
                            // names its own file. When index naming is enabled, nIndex is passed
                            // so the files get 1, 2, 3 in list order; otherwise -1 is passed.
                            if (window.setting.bArticleSaveFileNameIndexEnable == true)
                            {
                                bSaveReturn = DA.SaveToSingleImageFile(strSelSaveFolderPath, "", strSelSaveFileExt, nIndex, outline);
                            }
                            else
                            {
                                bSaveReturn = DA.SaveToSingleImageFile(strSelSaveFolderPath, "", strSelSaveFileExt, -1, outline);
                            }

                            if (bSaveReturn == false)
                            {
                                faillist.Add(DA);
                            }
                        }
                        nIndex++;
                    }

                    window.Dispatcher.Invoke(new Action(() =>
                    {
                        window.busyMainLayerWait.IsBusy = false;
                    }));

                    Mouse.OverrideCursor = null;
                    // On full success the target folder is opened in Explorer. On partial failure
                    // only the failure count is shown, and the folder is not opened.
                    if (faillist.Count == 0) // 전체 성공하면
                    {
                        CustomMessageBox.Show(@"저장 완료되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                        Process.Start("explorer.exe", "explorer.exe /open,\"" + strSelSaveFolderPath + "\"");
                    }
                    else // 실패 수만큼 알림
                    {
                        CustomMessageBox.Show(faillist.Count.ToString() + "개의 기사를 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                    }
                }
            }
            catch(System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // This reset runs on every path: dialog cancelled, save finished or exception caught.
            // It also covers the case where an exception skipped the reset inside the try.
            window.Dispatcher.Invoke(new Action(() =>
            {
                window.busyMainLayerWait.IsBusy = false;
            }));

            Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Finds an article already in the editing area by matching both article mode and serial.
        /// The page list, subtitles included, is searched first, then the canvas, then temp box
        /// FennevelArticles and finally plain temp box Articles. The first match's Article is
        /// returned, or null. Reading colOnScrapPageArticle rebuilds the list on each call and,
        /// outside loading, may rewrite subtitle parent links.
        /// </summary>
        public Article IsExistOnScrapEdit(Article _ar)
        {
            Article Find = null;
            foreach (FennevelArticle oDA in colOnScrapPageArticle)
            {
                if (oDA.ParentArticle != null
                    && oDA.ParentArticle.nArticleMode == _ar.nArticleMode
                    && oDA.ParentArticle.strSerial == _ar.strSerial)
                {
                    Find = oDA.ParentArticle;
                    break;
                }
            }
            if (Find != null)
                return Find;

            foreach (FennevelArticle oDA in colOnScrapCanvasArticle)
            {
                if (oDA.ParentArticle != null
                    && oDA.ParentArticle.nArticleMode == _ar.nArticleMode
                    && oDA.ParentArticle.strSerial == _ar.strSerial)
                {
                    Find = oDA.ParentArticle;
                    break;
                }
            }
            if (Find != null)
                return Find;

            foreach (FennevelArticle oDA in colScrapTempBoxFennevelArticle)
            {
                if (oDA.ParentArticle != null
                    && oDA.ParentArticle.nArticleMode == _ar.nArticleMode
                    && oDA.ParentArticle.strSerial == _ar.strSerial)
                {
                    Find = oDA.ParentArticle;
                    break;
                }
            }
            if (Find != null)
                return Find;

            foreach (Article oDA in colScrapTempBoxArticle)
            {
                if (oDA.nArticleMode == _ar.nArticleMode
                    && oDA.strSerial == _ar.strSerial)
                {
                    Find = oDA;
                    break;
                }
            }
            return Find;
        }







        /// <summary>
        /// Path of the portrait template preview image. It is reset to "" at the start of
        /// DefaultPageTemplateSaveToImageFile and set only when the image file exists after saving.
        /// </summary>
        private string _PageTemplateOutFileName_P = "";
        public string PageTemplateOutFileName_P
        {
            get
            {
                return _PageTemplateOutFileName_P;
            }
            set
            {
                _PageTemplateOutFileName_P = value;
                OnPropertyChanged("PageTemplateOutFileName_P");
            }
        }
        private string _PageTemplateOutFileName_L = "";
        public string PageTemplateOutFileName_L
        {
            get
            {
                return _PageTemplateOutFileName_L;
            }
            set
            {
                _PageTemplateOutFileName_L = value;
                OnPropertyChanged("PageTemplateOutFileName_L");
            }
        }


        /// <summary>
        /// Set true at the end of DefaultPageTemplateSaveToImageFile even when no template page was
        /// loaded or saved. It marks that the attempt ran, not that images exist.
        /// </summary>
        public bool IsDefaultPageTemplateLoaded = false;
        public PageTemplatePage DefaultPageTemplatePage_P = null;
        public PageTemplatePage DefaultPageTemplatePage_L = null;
        /// <summary>
        /// Loads the user's selected portrait (_P) and landscape (_L) page templates. For each
        /// orientation whose Count is non-zero, the selected .ptz archive is extracted to a temp
        /// folder and its bundled article files are copied into the scrap article folder. The
        /// matching .ptf XML is then parsed into a PageTemplatePage holding the template's
        /// articles. The two branches are identical apart from the INI section and the field they
        /// fill. Only ArgumentException from parsing is caught and shown; exceptions from reading
        /// the archive or loading the XML propagate to the caller.
        /// </summary>
        public void DefaultPageTemplateLoad()
        {
            INI ini = new INI(@"PageTemplate" + Path.DirectorySeparatorChar + window.ui.strID + Path.DirectorySeparatorChar + "PageTemplate");
            string SelectPageTemplateFilePath = window.li.strPageTemplatePath + Path.DirectorySeparatorChar + window.ui.strID;

            int nCountP = ini.GetInteger("PageTemplate_P", "Count", 0);
            int nCountL = ini.GetInteger("PageTemplate_L", "Count", 0);

            // 세로
            if (nCountP != 0)
            {
                string SelectedPageTemplateFile = ini.GetString("SelectPageTemplate_P", "File");

                // The extract folder is the temp path plus the file name with its last four
                // characters removed, so "name.ptz" extracts into a folder called "name". This
                // assumes a four-character extension such as ".ptz".
                string SelectedPageTemplateFileExtractPath = window.li.strTempPath + Path.DirectorySeparatorChar + SelectedPageTemplateFile.Substring(0, SelectedPageTemplateFile.Length - 4);
                string SelectedPageTemplateFileExtractScrapArticlePath = SelectedPageTemplateFileExtractPath + Path.DirectorySeparatorChar + @"ScrapArticle";

                using (ZipFile zip = ZipFile.Read(SelectPageTemplateFilePath + Path.DirectorySeparatorChar + SelectedPageTemplateFile))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        entry.ExtractWithPassword(SelectedPageTemplateFileExtractPath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }

                // Bundled article files are copied only when no file with that name exists in the
                // scrap article folder, so existing local files are never overwritten by a
                // template.
                if (Directory.Exists(SelectedPageTemplateFileExtractScrapArticlePath))
                {
                    foreach (string extractedfile in Directory.GetFiles(SelectedPageTemplateFileExtractScrapArticlePath))
                    {
                        string filename = Path.GetFileName(extractedfile);
                        string toPath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + filename;
                        if (!File.Exists(toPath))
                        {
                            File.Copy(extractedfile, toPath, false);
                        }
                    }
                }

                try
                {
                    XmlDocument pageDoc = new XmlDocument();
                    // The page XML is found by swapping ".ptz" for ".ptf" in the selected file
                    // name inside the extract folder.
                    pageDoc.Load(SelectedPageTemplateFileExtractPath + @"\" + SelectedPageTemplateFile.Replace(".ptz", ".ptf"));

                    // Every template page starts at 793 × 1122 regardless of the current default
                    // page size. An nRotate of 1 swaps that to 1122 × 793 and records the
                    // rotation.
                    PageTemplatePage oPage = new PageTemplatePage(793, 1122);

                    XmlNode PageNode = pageDoc.SelectSingleNode("/Fennevel/Scrap/ScrapPage");

                    XmlNode temp = PageNode.SelectSingleNode("nRotate");
                    if (temp != null)
                    {
                        if (int.Parse(temp.InnerText) == 1)
                        {
                            oPage.nPageSizeWidth = 1122;
                            oPage.nPageSizeHeight = 793;
                            oPage.nRotate = 1;
                        }
                    }

                    XmlNode PageBackgroundNode = PageNode.SelectSingleNode("ScrapBackground");
                    XmlNode backgroundItemNode = PageBackgroundNode.SelectSingleNode("strPageTemplateVerImagePath");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.strPageTemplateVerImagePath = backgroundItemNode.InnerText;
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("strPageTemplateHorImagePath");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.strPageTemplateHorImagePath = backgroundItemNode.InnerText;
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageSizeRatio");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageSizeRatio = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageAlphaRatio");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageAlphaRatio = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageDrawType");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageDrawType = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("bOffsetBackground");
                    if (backgroundItemNode != null)
                    {
                        // The flag is stored as a number, so "0" reads as false and any other
                        // integer reads as true. A non-numeric value throws a FormatException,
                        // which this catch does not handle.
                        oPage.PageTemplatePageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(backgroundItemNode.InnerText));
                    }

                    XmlNodeList nodes = pageDoc.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");

                    foreach (System.Xml.XmlNode xnode in nodes)
                    {
                        // Each article node is attached to oPage inside
                        // GetFennevelAritlceFromPageTemplateXml. Clearing its data and setting
                        // bAddScrapPageWork afterwards leaves only the placed layout in the
                        // template.
                        FennevelArticle temparticle = GetFennevelAritlceFromPageTemplateXml(xnode, oPage, "");
                        if(temparticle != null)
                        {
                            temparticle.colArticleData.Clear();
                            temparticle.bAddScrapPageWork = true;
                        }
                    }
                    DefaultPageTemplatePage_P = oPage;
                }
                catch (System.ArgumentException ex)
                {
                    CustomMessageBox.Show("Parsing Error :" + ex.Message, Default.MESSAGEBOX_HEADER, true);
                }
            }

            // 가로
            if (nCountL != 0)
            {
                string SelectedPageTemplateFile = ini.GetString("SelectPageTemplate_L", "File");

                string SelectedPageTemplateFileExtractPath = window.li.strTempPath + Path.DirectorySeparatorChar + SelectedPageTemplateFile.Substring(0, SelectedPageTemplateFile.Length - 4);
                string SelectedPageTemplateFileExtractScrapArticlePath = SelectedPageTemplateFileExtractPath + Path.DirectorySeparatorChar + @"ScrapArticle";

                using (ZipFile zip = ZipFile.Read(SelectPageTemplateFilePath + Path.DirectorySeparatorChar + SelectedPageTemplateFile))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        entry.ExtractWithPassword(SelectedPageTemplateFileExtractPath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }

                if (Directory.Exists(SelectedPageTemplateFileExtractScrapArticlePath))
                {
                    foreach (string extractedfile in Directory.GetFiles(SelectedPageTemplateFileExtractScrapArticlePath))
                    {
                        string filename = Path.GetFileName(extractedfile);
                        string toPath = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + filename;
                        if (!File.Exists(toPath))
                        {
                            File.Copy(extractedfile, toPath, false);
                        }
                    }
                }

                try
                {
                    XmlDocument pageDoc = new XmlDocument();
                    pageDoc.Load(SelectedPageTemplateFileExtractPath + @"\" + SelectedPageTemplateFile.Replace(".ptz", ".ptf"));

                    PageTemplatePage oPage = new PageTemplatePage(793, 1122);

                    XmlNode PageNode = pageDoc.SelectSingleNode("/Fennevel/Scrap/ScrapPage");

                    XmlNode temp = PageNode.SelectSingleNode("nRotate");
                    if (temp != null)
                    {
                        if (int.Parse(temp.InnerText) == 1)
                        {
                            oPage.nPageSizeWidth = 1122;
                            oPage.nPageSizeHeight = 793;
                            oPage.nRotate = 1;
                        }
                    }

                    XmlNode PageBackgroundNode = PageNode.SelectSingleNode("ScrapBackground");
                    XmlNode backgroundItemNode = PageBackgroundNode.SelectSingleNode("strPageTemplateVerImagePath");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.strPageTemplateVerImagePath = backgroundItemNode.InnerText;
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("strPageTemplateHorImagePath");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.strPageTemplateHorImagePath = backgroundItemNode.InnerText;
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageSizeRatio");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageSizeRatio = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageAlphaRatio");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageAlphaRatio = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("ImageDrawType");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.ImageDrawType = Convert.ToInt32(backgroundItemNode.InnerText);
                    }
                    backgroundItemNode = PageBackgroundNode.SelectSingleNode("bOffsetBackground");
                    if (backgroundItemNode != null)
                    {
                        oPage.PageTemplatePageBackground.bOffsetBackground = Convert.ToBoolean(Convert.ToInt32(backgroundItemNode.InnerText));
                    }

                    XmlNodeList nodes = pageDoc.SelectNodes("/Fennevel/Scrap/ScrapPage/FennevelArticle");

                    foreach (System.Xml.XmlNode xnode in nodes)
                    {
                        FennevelArticle temparticle = GetFennevelAritlceFromPageTemplateXml(xnode, oPage, "");
                        if (temparticle != null)
                        {
                            temparticle.colArticleData.Clear();
                            temparticle.bAddScrapPageWork = true;
                        }
                    }
                    DefaultPageTemplatePage_L = oPage;
                }
                catch (System.ArgumentException ex)
                {
                    CustomMessageBox.Show("Parsing Error :" + ex.Message, Default.MESSAGEBOX_HEADER, true);
                }
            }
        }
        /// <summary>
        /// Rebuilds one placed article of a template page from its XML node and attaches it to the
        /// given page. It returns null when the node has no Article child or when the page refuses
        /// the article. Z-order defaults to -1 when nZOrder is absent. GUID, size, position, data
        /// visibility ("0"/"1") and crop rectangle are applied only when their nodes exist.
        /// </summary>
        private FennevelArticle GetFennevelAritlceFromPageTemplateXml(XmlNode ParentNode, PageTemplatePage page, string tempfolder)
        {
            Util oUtil = new Util();

            XmlNode temp = ParentNode.SelectSingleNode("strSerial");
            if (temp != null)
            {
                string strTemp = temp.InnerText;
            }

            Article ar = null;
            XmlNode tempArticleXml = ParentNode.SelectSingleNode("Article");
            if (tempArticleXml != null)
            {
                ar = GetAritlceFromXml(tempArticleXml, tempfolder);
            }

            if (ar == null)
            {
                return null;
            }

            int zorder = -1;
            temp = ParentNode.SelectSingleNode("nZOrder");
            if (temp != null)
            {
                zorder = Convert.ToInt32(temp.InnerText);
            }

            // A null first argument is passed, so the article is attached to the template page
            // rather than to a scrap page. bAddScrapPageWork is cleared here;
            // DefaultPageTemplateLoad sets it back after clearing the article's data.
            FennevelArticle da = ar.AddFennevelAritcleAndPageTemplatePage(null, page, zorder);
            if (da == null)
                return null;
            da.ParentArticle = ar;

            da.bAddScrapPageWork = false;

            temp = ParentNode.SelectSingleNode("strGUID");
            if (temp != null)
            {
                da.strGUID = temp.InnerText;
            }

            temp = ParentNode.SelectSingleNode("sizeOnPagePixel");
            if (temp != null)
            {
                da.sizeOnPagePixel = oUtil.StringToSize(temp.InnerText);
            }

            temp = ParentNode.SelectSingleNode("pointOnPagePixel");
            if (temp != null)
            {
                da.pointOnPagePixel = oUtil.StringToPoint(temp.InnerText);
            }

            temp = ParentNode.SelectSingleNode("bShowFennevelArticleData");
            if (temp != null)
            {
                da.bShowFennevelArticleData = Convert.ToBoolean(Convert.ToInt32(temp.InnerText));
            }

            temp = ParentNode.SelectSingleNode("rectArticleCut");
            if (temp != null)
            {
                da.rectArticleCut = oUtil.StringToRect(temp.InnerText);
            }

            return da;
        }
        /// <summary>
        /// Builds an Article from a template's XML node and marks it as a page template article.
        /// Mode defaults to PaperArticle when absent. Enum.Parse accepts either the name or the
        /// number, and an unknown value throws the ArgumentException that DefaultPageTemplateLoad
        /// reports. Image and text box articles read their extra fields; other modes get only
        /// serial, title, contents and original size.
        /// </summary>
        private Article GetAritlceFromXml(XmlNode ParentNode, string tempfolder)
        {
            Util oUtil = new Util();

            string artSerial = "";

            XmlNode temp = ParentNode.SelectSingleNode("strSerial");
            if (temp != null)
            {
                artSerial = temp.InnerText;
            }

            ArticleMode artArticleMode = ArticleMode.PaperArticle;
            temp = ParentNode.SelectSingleNode("nArticleMode");
            if (temp != null)
            {
                artArticleMode = (ArticleMode)Enum.Parse(typeof(ArticleMode), temp.InnerText);
            }

            string artMediaDate = "";
            temp = ParentNode.SelectSingleNode("strMediaDate");
            if (temp != null)
            {
                artMediaDate = temp.InnerText;
            }

            string artMediaData = "";
            temp = ParentNode.SelectSingleNode("strMediaData");
            if (temp != null)
            {
                artMediaData = temp.InnerText;
            }

            Article ar = null;
            ar = new Article(window.si, window, artArticleMode, artMediaDate, artMediaData);
            ar.isPageTemplate = true;
            ar.strSerial = artSerial;
            ar.nArticleMode = artArticleMode;

            temp = ParentNode.SelectSingleNode("strTitle");
            if (temp != null)
            {
                ar.strTitle = temp.InnerText;
            }

            temp = ParentNode.SelectSingleNode("strContents");
            if (temp != null)
            {
                ar.strContents = temp.InnerText;
            }

            temp = ParentNode.SelectSingleNode("sizeOrgArticlePixel");
            if (temp != null)
            {
                ar.sizeOrgArticlePixel = oUtil.StringToSize(temp.InnerText);
            }

            // ImageArticle
            if (ar.nArticleMode == ArticleMode.ImageArticle)
            {
                temp = ParentNode.SelectSingleNode("strArticleImageLocalPath");
                if (temp != null)
                {
                    // The shown callers pass an empty folder, so image paths resolve under the
                    // scrap article folder where DefaultPageTemplateLoad copied the bundled files.
                    if (tempfolder != "" && Directory.Exists(tempfolder))
                    {
                        ar.strArticleImageLocalPath = tempfolder + @"\" + temp.InnerText;
                    }
                    else
                    {
                        ar.strArticleImageLocalPath = window.li.strScrapArticlePath + @"\" + temp.InnerText;
                    }
                }
            }

            if (ar.nArticleMode == ArticleMode.TextBoxArticle)
            {
                temp = ParentNode.SelectSingleNode("strTBText");
                if (temp != null)
                {
                    ar.strTBText = temp.InnerText;
                }
                temp = ParentNode.SelectSingleNode("ftTBFont");
                if (temp != null)
                {
                    ar.ftTBFont = oUtil.StringToFont(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("szTB");
                if (temp != null)
                {
                    ar.szTB = oUtil.StringToSize(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("ptTBPosition");
                if (temp != null)
                {
                    ar.ptTBPosition = oUtil.StringToPoint(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("colTBText");
                if (temp != null)
                {
                    ar.colTBText = oUtil.StringToColor(temp.InnerText);
                }
                // alignTBTextBlock sets the horizontal box alignment for Left, Center or Right,
                // and Justify leaves it unchanged. An alignHorTBTextBox node read next replaces
                // that value, so the newer field wins when both exist.
                temp = ParentNode.SelectSingleNode("alignTBTextBlock");
                if (temp != null)
                {
                    System.Windows.TextAlignment align = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), temp.InnerText);
                    if (align == System.Windows.TextAlignment.Left)
                    {
                        ar.alignHorTBTextBox = System.Windows.HorizontalAlignment.Left;
                    }
                    else if (align == System.Windows.TextAlignment.Center)
                    {
                        ar.alignHorTBTextBox = System.Windows.HorizontalAlignment.Center;
                    }
                    else if (align == System.Windows.TextAlignment.Right)
                    {
                        ar.alignHorTBTextBox = System.Windows.HorizontalAlignment.Right;
                    }
                }
                temp = ParentNode.SelectSingleNode("alignHorTBTextBox");
                if (temp != null)
                {
                    ar.alignHorTBTextBox = (System.Windows.HorizontalAlignment)Enum.Parse(typeof(System.Windows.HorizontalAlignment), temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("alignVerTBTextBox");
                if (temp != null)
                {
                    ar.alignVerTBTextBox = (System.Windows.VerticalAlignment)Enum.Parse(typeof(System.Windows.VerticalAlignment), temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("isTBBackgroundTransparent");
                if (temp != null)
                {
                    // Unlike the "0"/"1" flags elsewhere, this uses Boolean.Parse and expects
                    // "True" or "False". A numeric value throws. The border thickness below is
                    // parsed with the current culture.
                    ar.isTBBackgroundTransparent = Boolean.Parse(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("colTBTextBackground");
                if (temp != null)
                {
                    ar.colTBTextBackground = oUtil.StringToColor(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("colTBBorder");
                if (temp != null)
                {
                    ar.colTBBorder = oUtil.StringToColor(temp.InnerText);
                }
                temp = ParentNode.SelectSingleNode("dTBBorderLineThickness");
                if (temp != null)
                {
                    ar.dTBBorderLineThickness = Double.Parse(temp.InnerText);
                }
            }

            return ar;
        }
        /// <summary>
        /// Renders each loaded template page to a temporary JPEG and records the paths for the
        /// preview properties. Both names share one ID of "PT_", the current yyyyMMdd and a GUID,
        /// with suffixes _P and _L. A page that was not loaded, or whose save throws or yields no
        /// file, leaves its property "". The loaded flag is set either way.
        /// </summary>
        public void DefaultPageTemplateSaveToImageFile()
        {
            PageTemplateOutFileName_P = "";
            PageTemplateOutFileName_L = "";

            string tempID = "PT_" + DateTime.Now.ToString("yyyyMMdd") + "_" + new Util().MakeGUID();
            string strOutputFilePath_P = window.li.strTempPath + @"\" + tempID + "_P";
            string strOutputFilePath_L = window.li.strTempPath + @"\" + tempID + "_L";

            // 세로
            if (DefaultPageTemplatePage_P != null)
            {
                try
                {
                    DefaultPageTemplatePage_P.SaveAsImageFile(strOutputFilePath_P, ".jpg", 200, 80);
                    // The name is published only after the file is confirmed on disk, so a binding
                    // never points at a file that was not written.
                    if (File.Exists(strOutputFilePath_P + @".jpg"))
                    {
                        PageTemplateOutFileName_P = strOutputFilePath_P + @".jpg";
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            // 가로
            if (DefaultPageTemplatePage_L != null)
            {
                try
                {
                    DefaultPageTemplatePage_L.SaveAsImageFile(strOutputFilePath_L, ".jpg", 200, 80);
                    if (File.Exists(strOutputFilePath_L + @".jpg"))
                    {
                        PageTemplateOutFileName_L = strOutputFilePath_L + @".jpg";
                    }
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            IsDefaultPageTemplateLoaded = true;
        }

        /// <summary>
        /// Builds a warning listing paper articles on the pages whose server content has changed,
        /// or returns "" when none has. Articles already flagged are listed without checking again.
        /// The others are checked synchronously; a changed one is listed, its flag moves from the
        /// Article to the FennevelArticle and a fresh download of its file is started without
        /// waiting for it. Each line gives the page index, media name in brackets and title.
        /// </summary>
        public string CheckPaperArticleUpdated(int _mode = 0)
        {
            string strAlertMsg = "";

            List<string> colUpdatedTitle = new List<string>();

            foreach (FennevelArticle oFennevelArticle in colOnScrapPageArticle)
            {
                if(oFennevelArticle.IsUpdatedPaperArticle == true)
                {
                    // Already flagged entries use the FennevelArticle's own media name and title,
                    // while newly detected ones use the Article's strMediaData and strTitle. Both
                    // forms start with ParentScrapPage.index.
                    colUpdatedTitle.Add(oFennevelArticle.ParentScrapPage.index + @"페이지 - [" + oFennevelArticle.medianame + @"] " + oFennevelArticle.title);
                }
                else
                {
                    Article ar = oFennevelArticle.ParentArticle;
                    if (ar != null && ar.nArticleMode == ArticleMode.PaperArticle)
                    {
                        ar.CheckPaperArticlesUpdatedNoThread();
                        if (ar.bPaperArticleUpdated == true)
                        {
                            colUpdatedTitle.Add(oFennevelArticle.ParentScrapPage.index + @"페이지 - [" + ar.strMediaData + @"] " + ar.strTitle);
                            // The Article's flag is reset once its change has been recorded on the
                            // FennevelArticle, so the next call lists this entry through the first
                            // branch without checking the server again.
                            ar.bPaperArticleUpdated = false;
                            oFennevelArticle.IsUpdatedPaperArticle = true;
                            ar.bDownSate = false;
                            ar.bLoop = true;
                            ar.DownloadArticleFile();
                        }
                    }
                }
            }

            if(colUpdatedTitle.Count > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(@"아래 기사의 내용이 변경되었습니다. " + Environment.NewLine + @"편집 용지상의 해당 기사를 삭제 후 다시 용지에 올려주세요.");
                // Mode 1 adds a hint for saving and mode 2 a hint for printing, each telling the
                // user how to ignore the warning. Any other mode adds no hint line. A blank line
                // then separates the header from the list.
                if(_mode == 1)
                {
                    stringBuilder.Append(Environment.NewLine);
                    stringBuilder.Append(@"(무시하고 저장하시려면 '아니오'를 눌러주세요.)");
                }
                else if(_mode == 2)
                {
                    stringBuilder.Append(Environment.NewLine);
                    stringBuilder.Append(@"(무시하고 인쇄하시려면 '아니오'를 눌러주세요.)");
                }
                else
                {
                   
                }
                
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(Environment.NewLine);
                foreach (string mediaTitle in colUpdatedTitle)
                {
                    stringBuilder.Append(mediaTitle);
                    stringBuilder.Append(Environment.NewLine);
                }

                strAlertMsg = stringBuilder.ToString();
            }

            return strAlertMsg;
        }

    }
}
