/*
 * Exposes the window's state to its XAML bindings through INotifyPropertyChanged: most setters
 * store a backing field and then raise PropertyChanged under the property's name. Some setters do
 * more. The Shift and Ctrl key flags work out a cut mode together, and that mode swaps the mouse
 * cursor. The scrap-edit zoom ratio restarts a 500 ms DispatcherTimer, and when the timer ticks it
 * sets PaperGridRefreshTimerEnable to true, so the grid refresh notification fires only once zoom
 * changes pause. Read-only getters rebuild derived data on every read, such as a summary line per
 * search group and a bracketed total of scrap article counts, and two helpers find an Office
 * program's path in the registry and read a file's major version.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using Microsoft.Win32;
using log4net;
using System.Net.Http.Headers;
using log4net.Util;
using System.ComponentModel.Design;
using System.Windows.Automation;
using Constants = TelriTix.Constants;


namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Only reads the handle field; nothing in this part of the class assigns it.
        /// </summary>
        public IntPtr MainWinHandle
        {
            get
            {
                return handle;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached. The string must match the property name exactly, or bound controls will not
        /// refresh.
        /// </summary>
        public void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Walks depth-first, recursing into every child folder before visiting this folder's own
        /// groups, so groups in deeper folders reach postAction before their parent's groups. A
        /// null postAction makes the walk have no effect.
        /// </summary>
        public void NavigateSearchGroupFolder(SearchGroupFolder _sgf, Action<SearchGroup> postAction)
        {
            foreach (var sgf in _sgf.colSearchGroupFolder)
            {
                NavigateSearchGroupFolder(sgf, postAction);
            }
            foreach (var sg in _sgf.colSearchGroup)
            {
                postAction?.Invoke(sg);
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, so callers get a snapshot rather than a live
        /// view. Each search group maps to a three-part title: strA is the total article count,
        /// strB is the include keywords, and strC summarizes exclusions, AND/OR flags, the date
        /// range and media counts. It returns an empty dictionary when searchData is null. As a
        /// side effect, it renumbers each group's Index.
        /// </summary>
        public Dictionary<SearchGroup, SearchTitleTemplate> dic_current_search_item
        {
            get
            {
                Dictionary<SearchGroup, SearchTitleTemplate> dic_tmp = new Dictionary<SearchGroup, SearchTitleTemplate>();
                if (searchData != null)
                {
                    foreach (var sgf in searchData.colSearchGroupFolder)
                    {
                        // Groups are visited in NavigateSearchGroupFolder's depth-first order, and
                        // that order decides the Index each group receives below.
                        NavigateSearchGroupFolder(sgf, x =>
                        {
                            SearchTitleTemplate stt = new SearchTitleTemplate();
                            StringBuilder sb = new StringBuilder();

                            stt.strA = x.strSearchResultAllArtiCount;
                            stt.strB = " | " + x.strKeywordInclude;

                            sb.Append(" |");
                            // strKeywordExclude must not be null here, since Equals is called on
                            // it. An empty string skips the whole exclusion section.
                            if (!x.strKeywordExclude.Equals(""))
                            {
                                sb.Append(" 배제");
                                sb.Append(" :");
                                sb.Append(" " + x.strKeywordExclude);
                                sb.Append(" |");
                            }

                            // Only "a" and "o" append text, so any other value adds nothing.
                            // Combined with the next switch, "a" and "o" produce " AND/OR".
                            switch (x.strAndOr)
                            {
                                case "a":
                                    sb.Append(" AND");
                                    break;
                                case "o":
                                    sb.Append(" OR");
                                    break;
                            }

                            switch (x.strAndOr_RM)
                            {
                                case "a":
                                    sb.Append("/AND");
                                    break;
                                case "o":
                                    sb.Append("/OR");
                                    break;
                            }

                            sb.Append(" |");

                            sb.Append(" ");
                            // strBeginDate is sliced at positions 0-3, 4-5 and 6-7 and the pieces
                            // are joined with hyphens, so it must hold at least eight characters.
                            // Anything shorter, or null, throws and aborts the whole getter.
                            sb.Append(x.strBeginDate.Substring(0, 4) + "-" + x.strBeginDate.Substring(4, 2) + "-" + x.strBeginDate.Substring(6, 2));

                            // The end date is optional. When it is present, the range prints as
                            // begin~end; otherwise only the begin date appears.
                            if (x.strEndDate != null && !x.strEndDate.Equals(""))
                            {
                                sb.Append("~");
                                sb.Append(x.strEndDate.Substring(0, 4) + "-" + x.strEndDate.Substring(4, 2) + "-" + x.strEndDate.Substring(6, 2));
                            }

                            sb.Append(" |");
                            sb.Append(" 매체:");
                            // Counts media codes by splitting on '_' and dropping empty pieces, so
                            // "A_B__C" gives 3. A disabled category prints "-" instead, which
                            // yields text such as " 매체:3/-".
                            if (!x.bPaperMediaSearchDisable)
                            {
                                sb.Append(x.strMediaSearchData.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Length);
                            }
                            else
                            {
                                sb.Append("-");
                            }
                            sb.Append("/");
                            if (!x.bOnlineMediaSearchDisable)
                            {
                                sb.Append(x.strMediaSearchDataOnline.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Length);
                            }
                            else
                            {
                                sb.Append("-");
                            }

                            // A third slash-separated count appears only when air news is enabled
                            // on the group's window media data, so the media section has two or
                            // three fields.
                            if (x.window.MediaData.AirNewsEnable)
                            {
                                sb.Append("/");
                                if (!x.bAirNewsMediaSearchDisable)
                                {
                                    sb.Append(x.strMediaSearchDataAirNews.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Length);
                                }
                                else
                                {
                                    sb.Append("-");
                                }
                            }

                            // Index takes the dictionary's size before the add, so indices run 0,
                            // 1, 2 in visiting order. If the same group were reached twice,
                            // Dictionary.Add would throw.
                            x.Index = dic_tmp.Count;
                            stt.strC = sb.ToString();
                            dic_tmp.Add(x, stt);

                        });
                    }
                }
                return dic_tmp;
            }
        }

        public event OnKeyUpSignalInputHandler OnKeyUpSignalInputEvent;

        /// <summary>
        /// The setter notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public ViewMode nMode
        {
            get
            {
                return _nMode;
            }
            set
            {
                _nMode = value;
                OnPropertyChanged("nMode");
            }
        }

        public String strAllScrapGroupCount
        {
            get
            {
                if (scrapData == null)
                    return "[0]";

                // Sums the first run of digits found in each group's strArticleCount, so "12건" and
                // "(3)" give "[15]", and no groups gives "[0]". A count with no digits leaves
                // Match.Value empty, which makes long.Parse throw.
                return "[" + scrapData.colScrapGroup.Sum(x => long.Parse(Regex.Match(x.strArticleCount, @"\d+").Value)).ToString() + "]";
            }
        }

        public CustomCut nCustomCut
        {
            get
            {
                return _nCustomCut;
            }
            set
            {
                _nCustomCut = value;
                OnPropertyChanged("nCustomCut");
            }
        }

        public int nPageSharpen
        {
            get { return _nPageSharpen; }
            set
            {
                _nPageSharpen = value;
                OnPropertyChanged("nPageSharpen");
            }
        }

        /// <summary>
        /// The setter first restarts the refresh debounce timer, then formats the percentage with
        /// one decimal place, so 0.755 becomes "75.5%". It also resizes the editor's tiles, and
        /// raises an extra "RenderTransform" notification so bindings that use that name
        /// re-evaluate as well.
        /// </summary>
        public double ScrapEditViewRatio
        {
            get
            {
                return _ScrapEditViewRatio;
            }
            set
            {
                this.StartPaperGridRefreshTimer();
                _ScrapEditViewRatio = value;
                strScrapEditViewRatio = (_ScrapEditViewRatio * 100).ToString("F1") + "%";

                this.FennevelMultiEditor.SetVirtualizingTilePanelItemWidth();

                OnPropertyChanged("ScrapEditViewRatio");
                OnPropertyChanged("RenderTransform");
            }
        }

        public double ThumbnailViewRatio
        {
            get { return _ThumbnailViewRatio; }
            set
            {
                _ThumbnailViewRatio = value;
                // The thumbnail tile width is recalculated after the ratio is stored, so the panel
                // reads the new value.
                this.FennevelMultiEditorThumb.SetVirtualizingTilePanelItemWidth();
                OnPropertyChanged("ThumbnailViewRatio");
            }
        }
        /// <summary>
        /// Debounces the grid refresh. The timer is created once; stopping and starting it makes
        /// the 500 ms count again from the latest call. Setting the flag to false raises no
        /// notification, so three zoom changes 200 ms apart produce a single refresh 500 ms after
        /// the last one.
        /// </summary>
        public void StartPaperGridRefreshTimer()
        {
            if (PaperGridRefreshTimer == null)
            {
                PaperGridRefreshTimer = new DispatcherTimer();
                PaperGridRefreshTimer.Interval = TimeSpan.FromMilliseconds(500);
                PaperGridRefreshTimer.Tick += PaperGridRefreshTimer_Tick;
            }
            if (PaperGridRefreshTimer.IsEnabled)
                PaperGridRefreshTimer.Stop();
            PaperGridRefreshTimer.Start();
            PaperGridRefreshTimerEnable = false;
        }
        /// <summary>
        /// Notifies only when the flag becomes true, so listeners react just once, when the
        /// debounce interval has elapsed.
        /// </summary>
        public bool PaperGridRefreshTimerEnable
        {
            get
            {
                return _PaperGridRefreshTimerEnable;
            }
            set
            {
                _PaperGridRefreshTimerEnable = value;
                if (_PaperGridRefreshTimerEnable)
                    OnPropertyChanged("PaperGridRefreshTimerEnable");
            }
        }
        /// <summary>
        /// Stopping first makes each restart tick only once. PropertyChanged handlers run
        /// synchronously inside the setter, so an exception they throw is caught here and written
        /// to the trace instead of escaping the dispatcher.
        /// </summary>
        private void PaperGridRefreshTimer_Tick(object sender, EventArgs e)
        {
            PaperGridRefreshTimer.Stop();

            try
            {
                PaperGridRefreshTimerEnable = true;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public string strScrapEditViewRatio
        {
            get { return _strScrapEditViewRatio; }
            set
            {
                _strScrapEditViewRatio = value;
                OnPropertyChanged("strScrapEditViewRatio");
            }
        }


        /// <summary>
        /// Mode 1 shows a cross cursor for area selection, mode 2 shows the cursor from the
        /// "CursorCutSmart" resource, and any other value clears the override. That resource must
        /// be a TextBlock, or the cast throws. The setter is private, and in this part of the class
        /// only the Shift and Ctrl setters change the mode.
        /// </summary>
        public int nCutFennevelArticleMode
        {
            get { return _nCutFennevelArticleMode; }
            private set
            {
                _nCutFennevelArticleMode = value;

                if (_nCutFennevelArticleMode == 1)
                {
                    // 영역선택으로 기사 편집선택.
                    Mouse.OverrideCursor = Cursors.Cross;
                }
                else if (_nCutFennevelArticleMode == 2)
                {
                    // 기사내용 스마트커트.
                    Mouse.OverrideCursor = ((TextBlock)this.Resources["CursorCutSmart"]).Cursor;
                }
                else
                {
                    Mouse.OverrideCursor = null;
                }

                OnPropertyChanged("nCutFennevelArticleMode");
            }
        }

        /// <summary>
        /// The equality guard ignores repeated assignments of the same value, such as key
        /// auto-repeat. Pressing Shift while exactly one eligible article is selected gives mode 1,
        /// or mode 2 if Ctrl is already down; otherwise the mode is 0. An eligible article is
        /// visible, not rotated, not in thumbnail mode, has no child articles, and its parent is
        /// not a text box. Releasing Shift always returns to 0, even while Ctrl is held.
        /// </summary>
        public bool bKeyDownShift
        {
            get { return _bKeyDownShift; }
            set
            {
                if (_bKeyDownShift == value)
                    return;
                _bKeyDownShift = value;

                if (value == true)
                {
                    var selFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
                    if (selFennevelArticles.Count == 1 && ScrapPageUtil.CurrentEditPage != null &&
                        selFennevelArticles[0].IsVisible &&
                        selFennevelArticles[0].ParentArticle != null &&
                        selFennevelArticles[0].ParentArticle.nArticleMode != ArticleMode.TextBoxArticle &&
                        selFennevelArticles[0].colFennevelArticle.Count == 0 &&
                        selFennevelArticles[0].nRotateArticle == 0 &&
                        selFennevelArticles[0].IsThumbMode == false)
                    {
                        if (bKeyDownCtrl)
                        {
                            nCutFennevelArticleMode = 2;
                        }
                        else
                        {
                            nCutFennevelArticleMode = 1;
                        }
                    }
                    else
                    {
                        nCutFennevelArticleMode = 0;
                    }
                }
                else
                {
                    nCutFennevelArticleMode = 0;
                }

                OnPropertyChanged("bKeyDownShift");
            }
        }
        /// <summary>
        /// Mirrors the Shift setter: pressing Ctrl gives mode 2 only when Shift is already held and
        /// the same eligibility test passes. Traced through: Shift down gives 1, then Ctrl down
        /// gives 2, then Ctrl up gives 1, then Shift up gives 0. Pressing Ctrl first gives 0 until
        /// Shift arrives.
        /// </summary>
        public bool bKeyDownCtrl
        {
            get { return _bKeyDownCtrl; }
            set
            {
                if (_bKeyDownCtrl == value)
                    return;
                _bKeyDownCtrl = value;

                if (value == true)
                {
                    var selFennevelArticles = ScrapPageUtil.colSelectedFennevelArticles;
                    if (selFennevelArticles.Count == 1 && ScrapPageUtil.CurrentEditPage != null &&
                        selFennevelArticles[0].IsVisible &&
                        selFennevelArticles[0].ParentArticle != null &&
                        selFennevelArticles[0].ParentArticle.nArticleMode != ArticleMode.TextBoxArticle &&
                        selFennevelArticles[0].colFennevelArticle.Count == 0 &&
                        selFennevelArticles[0].nRotateArticle == 0 &&
                        selFennevelArticles[0].IsThumbMode == false && bKeyDownShift)
                    {
                        nCutFennevelArticleMode = 2;
                    }
                    else
                    {
                        nCutFennevelArticleMode = 0;
                    }
                }
                else
                {
                    // On release, the mode falls back to 1 whenever Shift is still held, without
                    // repeating the selection checks.
                    if (bKeyDownShift == true)
                    {
                        nCutFennevelArticleMode = 1;
                    }
                    else
                    {
                        nCutFennevelArticleMode = 0;
                    }
                }

                OnPropertyChanged("bKeyDownCtrl");
            }
        }

        public Scrap scrapData { get; private set; }

        /// <summary>
        /// Unlike the neighboring properties, this setter raises no PropertyChanged, so bindings
        /// are not told when the media object is replaced.
        /// </summary>
        public Media MediaData
        {
            get { return mediaData; }
            set
            {
                mediaData = value;
            }
        }

        public Search searchData { get; private set; }

        public Page CurrentViewPage
        {
            get { return _CurrentViewPage; }
            set
            {
                _CurrentViewPage = value;
                OnPropertyChanged("CurrentViewPage");
            }
        }

        public string strSearchedMediaCount
        {
            get { return _strSearchedMediaCount; }
            set
            {
                _strSearchedMediaCount = value;
                OnPropertyChanged("strSearchedMediaCount");
            }
        }

        public ICollectionView GroupedScrapArticles
        {
            get { return _GroupedScrapArticles; }
            private set
            {
                _GroupedScrapArticles = value;
                OnPropertyChanged("GroupedScrapArticles");
            }
        }

        public double dPaperViewRatio
        {
            get { return _dPaperViewRatio; }
            private set
            {
                _dPaperViewRatio = value;
                OnPropertyChanged("dPaperViewRatio");
            }
        }

        public double dTempBoxItemSize
        {
            get { return _dTempBoxItemSize; }
            set
            {
                _dTempBoxItemSize = value;
                OnPropertyChanged("dTempBoxItemSize");
            }
        }

        public Visibility gridVisibility
        {
            get { return _gridVisibility; }
            set
            {
                _gridVisibility = value;
                OnPropertyChanged("gridVisibility");
            }
        }

        /// <summary>
        /// Collects checked groups from each top folder and its direct subfolders only, two levels
        /// deep; folders nested further are not searched, unlike NavigateSearchGroupFolder. Within
        /// each top folder, subfolder groups come before the folder's own groups. searchData must
        /// be non-null.
        /// </summary>
        private ObservableCollection<SearchGroup> colSelectedSearchGroup
        {
            get
            {
                ObservableCollection<SearchGroup> _colGroup = new ObservableCollection<SearchGroup>();
                foreach (var _sgf in searchData.colSearchGroupFolder)
                {
                    foreach (var _sgf2 in _sgf.colSearchGroupFolder)
                    {
                        foreach (var _sg in _sgf2.colSearchGroup)
                        {
                            if (_sg.bIsChecked)
                                _colGroup.Add(_sg);
                        }
                    }
                    foreach (var _sg in _sgf.colSearchGroup)
                    {
                        if (_sg.bIsChecked)
                            _colGroup.Add(_sg);
                    }
                }
                return _colGroup;
            }
        }
        /// <summary>
        /// Maps the component to its executable name and reads the default value of that program's
        /// App Paths key, first under HKCU and then under HKLM if nothing was found. An enum value
        /// without a case leaves the name empty. Every registry error is swallowed, so callers get
        /// an empty string when no path is found.
        /// </summary>
        public string GetComponentPath(OfficeComponent _component)
        {
            string _path = string.Empty;
            string _application = string.Empty;
            switch (_component)
            {
                case OfficeComponent.Word:
                    _application = "winword.exe";
                    break;
                case OfficeComponent.Excel:
                    _application = "excel.exe";
                    break;
                case OfficeComponent.PowerPoint:
                    _application = "powerpnt.exe";
                    break;
                case OfficeComponent.Outlook:
                    _application = "outlook.exe";
                    break;
            }
            RegistryKey _registryKey = Registry.CurrentUser;
            try
            {
                _registryKey = _registryKey.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + _application, false);
                // If the key exists but has no default value, GetValue returns null and ToString
                // throws. The catch then leaves the path empty, which sends the lookup on to HKLM.
                if (_registryKey != null) _path = _registryKey.GetValue(string.Empty).ToString();
            }
            catch
            {
            }

            // Replacing the variable with the machine hive here makes the HKLM lookup open from
            // that root rather than from the HKCU subkey.
            _registryKey = Registry.LocalMachine;

            if (string.IsNullOrEmpty(_path))
            {
                try
                {
                    _registryKey = _registryKey.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + _application, false);
                    if (_registryKey != null)
                        _path = _registryKey.GetValue(string.Empty).ToString();
                }
                catch
                {
                }
            }
            // Closes whatever the variable holds last: the HKLM subkey if it was opened, or the
            // LocalMachine root when the path already came from HKCU. When the HKLM key is
            // missing, the variable is null and nothing is closed.
            if (_registryKey != null)
                _registryKey.Close();

            return _path;
        }
        /// <summary>
        /// Returns FileMajorPart from the file's version resource, so a file versioned a.b.c.d
        /// yields a. It returns 0 when the path does not exist or reading the version fails, and it
        /// is also 0 when the file carries no version resource.
        /// </summary>
        private int GetMajorVersion(string _path)
        {
            int majorVersion = 0;
            if (File.Exists(_path))
            {
                try
                {
                    majorVersion = FileVersionInfo.GetVersionInfo(_path).FileMajorPart;
                }
                catch
                {
                }
            }
            return majorVersion;
        }

    }
}
