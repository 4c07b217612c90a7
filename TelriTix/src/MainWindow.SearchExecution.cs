/*
 * Runs the main window's shutdown sequence, prepares and starts article searches, and handles a
 * few small time-search and input-check UI events. Closing asks the user to confirm and can be
 * cancelled. After confirmation it saves layout settings, clears the per-process temp cache,
 * starts helper processes, saves settings and kills the process. The three search methods share
 * one pipeline: find the named top-level folder, normalize the paper, online and air-news code
 * strings, build a SearchGroup, and reuse an equal existing group where one exists. Otherwise they
 * add the new group to the folder or to an auto-search subfolder. Searching and
 * SearchingCustomQuery then await the group's search, while GetSearchGroup only returns the group.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Editors;

namespace TelriTix
{ 
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Closing handler whose steps run in a fixed order: inspection upload prompt, exit
        /// confirmation, layout ratio capture, temp-folder removal, close-processing dialog, helper
        /// launches, settings save, then a hard kill of the current process.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The upload prompt appears only when inspection mode is on and at least one page
            // serial was collected; answering No still continues on to the exit confirmation.
            if (IsInspectionModeOn && listInspectionPageSerials.Count > 0)
            {
                if (System.Windows.MessageBoxResult.Yes == CustomMessageBox.Show("검수정보를 전송하시겠습니까?", Default.MESSAGEBOX_HEADER, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, true))
                {
                    SendInspectionData();                    
                }
            }

            // Any answer other than OK cancels the close and returns before any cleanup, so the
            // window stays fully usable.
            if (MessageBoxResult.OK != CustomMessageBox.Show("스크랩마스터를 종료하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true))
            {
                e.Cancel = true;
                return;
            }

            // The ratio is captured only in search mode; it is assigned here but reaches disk only
            // through the Settings.Save call near the end of this handler.
            if (nMode == ViewMode.SearchMode)
            {
                double nCurrentRatio = 1;
                // The ratio is SearchViewRight's star value divided by SearchViewColumnCenter's,
                // e.g. 2* and 1* give 2. It stays 1 when the right column is not star-sized or
                // either value is 0, which also avoids dividing by zero.
                if (SearchViewRight.Width.IsStar == true)
                {
                    double nGridLeftWidthValue = SearchViewColumnCenter.Width.Value;
                    double nGridRightWidthValue = SearchViewRight.Width.Value;

                    if (nGridLeftWidthValue != 0 && nGridRightWidthValue != 0)
                        nCurrentRatio = nGridRightWidthValue / nGridLeftWidthValue;
                }
                if (Properties.Settings.Default.ArticleViewGridRatioSearch != nCurrentRatio)
                {
                    Properties.Settings.Default.ArticleViewGridRatioSearch = nCurrentRatio;
                }
            }


            // These two setting values are reset on every confirmed exit, to a ratio of 2 and an
            // unchecked state.
            setting.dExtentedArticleOutpuImageRatio = 2;
            setting.bExtentedArticleOutpuImageCheck = false;

            // The temp cache folder for this run is named after the numeric main window handle and
            // sits under the roaming application data folder; the path is built before Hide() is
            // called.
            string strProcessID = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle.ToString();
            string strProcessCacheDirPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + System.IO.Path.DirectorySeparatorChar
                                                                                       + "Fennevel" + System.IO.Path.DirectorySeparatorChar
                                                                                       + "TelriTix" + System.IO.Path.DirectorySeparatorChar
                                                                                       + "Temp" + System.IO.Path.DirectorySeparatorChar
                                                                                       + strProcessID;

            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(strProcessCacheDirPath);
                if (dInfo.Exists == true)
                {
                    // Attributes are reset to Normal first because a recursive Directory.Delete
                    // throws on read-only files.
                    foreach (FileInfo file in dInfo.GetFiles("*.*", SearchOption.AllDirectories))
                    {
                        file.Attributes = FileAttributes.Normal;
                    }
                    System.IO.Directory.Delete(strProcessCacheDirPath, true);                    
                }
            }
            catch (Exception except)
            {
                // A failed cleanup only shows the exception message; the shutdown continues.
                MessageBox.Show(except.Message.ToString());
            }

            // The main window is hidden before the close-processing dialog opens; ShowDialog
            // blocks until that dialog closes.
            Hide();

            try
            {                
                CloseProcessingWindow closingProcessingWindow = new CloseProcessingWindow(this);
                closingProcessingWindow.ShowDialog();
            }
            catch (Exception except)
            {
                Trace.WriteLine(except.Message);
            }

            try
            {
                // Clears the page image binding; a failure here is only traced so the remaining
                // steps still run.
                PaperViewPageImage.Source = null;
            }
            catch (Exception except)
            {
                Trace.WriteLine(except.Message);
            }

            try
            {
                // Arguments go to the cleaner as one pipe-separated string in the order age limit
                // in days for files, age limit in days for log files, user id, e.g. "10|30|<id>".
                // The cleaner is started by bare file name, so it is resolved against the current
                // working directory.
                int nDelTerm = 10;
                int nLogDelTerm = 30;
                Process.Start("SM5Cleaner.exe", nDelTerm + "|" + nLogDelTerm + "|" + ui.strID);
            }
            catch (Exception except)
            {
                Trace.WriteLine(except.Message);
            }

            try
            {
                // The logger is started only when its executable exists under li.strAppPath and no
                // process with that name is already running, so repeated exits do not start a
                // second copy.
                if (File.Exists(li.strAppPath + Path.DirectorySeparatorChar + "SM5Logger.exe") && Process.GetProcessesByName("SM5Logger").Count() == 0)
                {
                    Process.Start("SM5Logger.exe");
                }
            }
                catch (Exception except)
            {
                Trace.WriteLine(except.Message);
            }

            // The shutdown is logged with a separator line before settings are saved and the
            // process ends.
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "TelriTix 프로그램 종료");
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "----------------------------------------------------------");

            try
            {
                // IsPerfectCompleteClose is saved together with the ratio captured above. Kill
                // then ends the process here instead of returning to the regular window shutdown.
                Properties.Settings.Default.IsPerfectCompleteClose = true;
                Properties.Settings.Default.Save();
                System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
                p.Kill();
            }
            catch (Exception except)
            {
                // If Save or Kill throws, the error is only traced; e.Cancel is still false, so
                // the window goes on closing normally.
                Trace.WriteLine(except.Message);
            }
        }

        /// <summary>
        /// Shows the paper notice page in a NoticeWindow. Unless force is true, it returns early
        /// when Notice.ini records a "do not show" date that is today or later. modal chooses
        /// between a blocking dialog and a modeless window.
        /// </summary>
        public void ShowPaperNotice(bool force, bool modal)
        {
            try
            {
                // A forced call skips the stored date entirely.
                if (!force)
                {
                    INI localINI = new INI(li.strApplicationDataPath + System.IO.Path.DirectorySeparatorChar + "Notice.ini", true);
                    string strCheckDate = localINI.GetString("PaperNotice", "NoShowCheckDate");
                    if (strCheckDate != null && "".Equals(strCheckDate) == false)
                    {
                        DateTime date = DateTime.Today;
                        var provider = CultureInfo.InvariantCulture;
                        // Only the first 8 characters are parsed, as yyyyMMdd in the invariant
                        // culture. Any trailing text in the stored value is ignored.
                        var dt = DateTime.ParseExact(strCheckDate.Substring(0, 8), "yyyyMMdd", provider);
                        // Days truncates, so a date of today gives 0 and suppresses the notice. A
                        // date one day back gives 1 and shows it.
                        if ((date - dt).Days < 1)
                        {
                            return;
                        }
                    }
                }

            }
            catch (Exception except)
            {
                // A missing or unreadable file, a value shorter than 8 characters or an unparsable
                // date all land here. The error is traced and the notice is shown anyway.
                Trace.WriteLine(except.Message);
            }
            
            // The URL carries the user id, every paper media code and a fresh GUID, so each
            // request URL differs from the previous one.
            string url = "http://" + si.GetServerAddress("SM5_SERVICE_SERVER") + "/scrapmaster/sm3_public_view2.php?id=" + ui.strID + "&paper=" + mediaData.GetAllPaperMediaCodeString() + "&dummy=" + new Util().MakeGUID();
            NoticeWindow win = null;
            // The two constructions differ only in the seventh argument, which is true exactly
            // when the call is not forced.
            if (force == true)
                win = new NoticeWindow(0, "PaperNotice", "", url, 450, 600, false, 1);
            else
                win = new NoticeWindow(0, "PaperNotice", "", url, 450, 600, true, 1);

            // Owner is set so that CenterOwner can center the notice over this window.
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.Owner = this;

            // ShowDialog blocks the caller until the notice closes; Show returns at once.
            if (modal)
                win.ShowDialog();
            else
                win.Show();
        }


        /// <summary>
        /// Keyword search entry point. It resolves or creates the result group in the tree, awaits
        /// the group's search, and reports an empty Union result. Parameters are normalized locally
        /// first, so the caller's strings are not changed.
        /// </summary>
        public async Task Searching(Search search, MainWindow window, ServerInfo si, string strFolderName, string strAndOr, string strAndOr_RM, string strBeginDate, string strEndDate, string strMediaSearchData, string strMediaSearchDataOnline, string strMediaSearchDataAirNews, string strKeywordInclude, string strKeywordExclude, bool bCheckFieldTitle, bool bCheckFieldContents, bool bCheckFieldReporter, bool bCheckFieldExceptTitleAd, bool bCheckFieldExceptPageAd, string strBeginDateExtend, string strAutoSearchGroupName, bool bPaperMediaSearchDisable, bool bOnlineMediaSearchDisable, bool bAirNewsMediaSearchDisable, bool bMorpMode)
        {
            //SearchGroup 찾아와서 넣어주기
            SearchGroupFolder findSearchGroupFolder = null;
            // sameSearch stays null unless an existing group compares equal through
            // IsEqualSearchGroupEx.
            SearchGroup sameSearch = null;
            // Picks the first top-level folder whose name equals strFolderName exactly.
            foreach (SearchGroupFolder searchGroupFolder in searchData.colSearchGroupFolder)
            {
                if (searchGroupFolder.strFolderName == strFolderName)
                {
                    findSearchGroupFolder = searchGroupFolder;
                    break;
                }
            }

            // An auto-search group name is kept only for the interest-keyword and
            // interest-reporter folders; for every other folder it is cleared, which sends the
            // group to the folder's own list.
            if (strFolderName != "관심 키워드" && strFolderName != "관심 기자")
                strAutoSearchGroupName = "";

            // Online codes are set to "none_" when disabled and replaced by every online code when
            // empty. A non-empty list is passed through unfiltered, unlike the air-news and paper
            // lists below.
            if (bOnlineMediaSearchDisable == true)
            {
                strMediaSearchDataOnline = "none_";
            }
            else if (strMediaSearchDataOnline == "")
            {
                strMediaSearchDataOnline = window.mediaData.GetAllOnlineMediaCodeString();
            }

            // Air-news codes follow the same disabled and empty rules as online codes; a non-empty
            // list is also filtered to codes that mediaData reports as serviced.
            if (bAirNewsMediaSearchDisable == true)
            {
                strMediaSearchDataAirNews = "none_";
            }
            else if (strMediaSearchDataAirNews == "")
            {
                strMediaSearchDataAirNews = window.mediaData.GetAllAirNewsMediaCodeString();
            }
            else
            {
                // Example: "A_B_" where only A is serviced becomes "A_". If no code is serviced
                // the result is "", which is not refilled with all codes.
                string[] strAirNewsArray = strMediaSearchDataAirNews.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempAirNews = new Collection<string>();

                foreach (string strCodenum in strAirNewsArray)
                {
                    if (mediaData.IsServiceAirNews(strCodenum) == true)
                        tempAirNews.Add(strCodenum);
                }

                string strTempAirNews = "";
                foreach (string strCodenum in tempAirNews)
                {
                    strTempAirNews += strCodenum + "_";
                }
                strMediaSearchDataAirNews = strTempAirNews;
            }

            // Paper codes have no empty-to-all fallback: an empty input stays "". When not
            // disabled, only serviced codes are kept, each followed by "_".
            if (bPaperMediaSearchDisable == true)
            {
                strMediaSearchData = "none_";
            }
            else
            {
                string[] strPaperArray = strMediaSearchData.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempPaper = new Collection<string>();

                foreach (string strCodenum in strPaperArray)
                {
                    if (mediaData.IsServicePaper(strCodenum) == true)
                        tempPaper.Add(strCodenum);
                }

                string strTempPaper = "";

                foreach (string strCodenum in tempPaper)
                {
                    strTempPaper += strCodenum + "_";
                }

                strMediaSearchData = strTempPaper;
            }

            // The keyword constructor receives null for the AutoSearchKey and false for two flags.
            // The same-article filtering switch comes from the window settings.
            SearchGroup sg_new = new SearchGroup(search, window, si, null, findSearchGroupFolder, strAndOr, strAndOr_RM, strBeginDate, strEndDate, strMediaSearchData, strMediaSearchDataOnline, strMediaSearchDataAirNews, strKeywordInclude, strKeywordExclude,
                bCheckFieldTitle, bCheckFieldContents, bCheckFieldReporter, bCheckFieldExceptTitleAd, bCheckFieldExceptPageAd, false, false, strBeginDateExtend, strAutoSearchGroupName, bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, bMorpMode,
                window.setting.SearchResultSameArticleFilteringDisable);

            // Duplicates are searched in the folder's own groups when there is no auto-search name
            // or the folder is the manual-search folder. Otherwise they are searched only in the
            // subfolder named after the auto-search group.
            if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
            {
                foreach (SearchGroup sg in findSearchGroupFolder.colSearchGroup)
                {
                    if (sg.IsEqualSearchGroupEx(sg_new))
                    {
                        sameSearch = sg;
                        break;
                    }
                }
            }
            else
            {
                // The inner break leaves only the group loop; the outer break then stops after the
                // first subfolder with a matching name, whether or not a duplicate was found
                // there.
                foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                {
                    if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                    {
                        foreach (SearchGroup sg in sgf.colSearchGroup)
                        {
                            if (sg.IsEqualSearchGroupEx(sg_new))
                            {
                                sameSearch = sg;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            // With no duplicate, the new group is inserted in the same place that was searched, so
            // the next identical search finds it.
            if (sameSearch == null)
            {
                if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
                {
                    // The group is added before the tree refresh and change notifications so that
                    // the bound tree shows it.
                    findSearchGroupFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroup");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                    if (strFolderName == "수동 검색")
                    {
                        // Manual searches select the new group and scroll the tree to the bottom,
                        // where the just-appended group appears. A scroll failure is only traced.
                        sg_new.IsSelected = true;

                        try
                        {
                            ScrollViewer scrollViewer = FennevelTools.FindVisualChild<ScrollViewer>(treeSearchResultGroups);

                            scrollViewer.ScrollToBottom();
                        }
                        catch (Exception except)
                        {
                            Trace.WriteLine(except.Message);
                        }
                    }
                    
                    // The empty-result message is checked only after the awaited search completes.
                    await sg_new.SearchThreadStart();

                    // The Union page type's position in listSearchTypeOrder gives the index of the
                    // matching entry in colSearchGroupType; an empty article collection there
                    // triggers the message.
                    int nIndex = sg_new.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);
                    if (sg_new.colSearchGroupType[nIndex].colAllSearchArticle.Count == 0)
                    {
                        CustomMessageBox.Show("검색된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                    }
                }
                else
                {
                    // Auto-search path: reuse the subfolder named after the auto-search group, or
                    // create it under the top-level folder.
                    bool bIsExistAutoSearchGroupFolder = false;
                    SearchGroupFolder insertFolder = null;
                    foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                    {
                        if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                        {
                            insertFolder = sgf;
                            bIsExistAutoSearchGroupFolder = true;
                            break;
                        }
                    }

                    if (bIsExistAutoSearchGroupFolder == false)
                    {
                        // A new subfolder gets its parent link. It is collapsed only when its name
                        // appears in the '◆'-separated fold list in the settings; otherwise it
                        // keeps the constructor's expand state.
                        insertFolder = new SearchGroupFolder(sg_new.strAutoSearchGroupName, searchData);
                        insertFolder.parentFolder = findSearchGroupFolder;
                        //동명의 로컬 폴더 정보가 있다면 현재 저장된 언폴드여부를 반영
                        string[] arrFoldedFolders = setting.AutoSearchGroupFoldList.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string buf in arrFoldedFolders)
                        {
                            if (buf == sg_new.strAutoSearchGroupName)
                            {
                                insertFolder.IsNodeExpanded = false;
                                break;
                            }
                        }

                        // bIsInit is set only after the subfolder has been added to its parent's
                        // collection.
                        findSearchGroupFolder.colSearchGroupFolder.Add(insertFolder);
                        insertFolder.bIsInit = true;
                    }

                    insertFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    insertFolder.OnPropertyChanged("colSearchGroup");
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroupFolder");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    // This path awaits the search but shows no empty-result message.
                    await sg_new.SearchThreadStart();
                }
            }
            else//기존 리스트에 있는 그룹에서 검색.
            {
                //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                if (strFolderName == "수동 검색")
                {
                    sameSearch.IsSelected = true;
                }
                // For a repeated search, each page type is flagged for refresh, and the serials of
                // its current articles are copied into listOldArticleSerial before the search runs
                // again. After the search, old and new results can then be told apart.
                foreach (SearchGroupType sgt in sameSearch.colSearchGroupType)
                {
                    sgt.IsRefresh = true;
                    sgt.listOldArticleSerial.Clear();
                    foreach (Article art in sgt.colAllSearchArticle)
                    {
                        sgt.listOldArticleSerial.Add(art.strSerial);
                    }
                }

                // The existing group is searched again instead of a new one being added, so the
                // tree gains no duplicate node.
                await sameSearch.SearchThreadStart();

                int nIndex = sameSearch.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);
                if (sameSearch.colSearchGroupType[nIndex].colAllSearchArticle.Count == 0)
                {
                    CustomMessageBox.Show("검색된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                }                
            }
        }



        /// <summary>
        /// Custom-query variant of Searching with the same folder lookup, media normalization,
        /// duplicate check and insertion rules. The group is built from strCustomQuery instead of
        /// keyword and field options, and bOnlyHead is passed through.
        /// </summary>
        public async Task SearchingCustomQuery(Search search, MainWindow window, ServerInfo si, string strFolderName, string strBeginDate, string strEndDate, string strMediaSearchData, string strMediaSearchDataOnline, string strMediaSearchDataAirNews, string strCustomQuery, string strBeginDateExtend, string strAutoSearchGroupName, bool bPaperMediaSearchDisable, bool bOnlineMediaSearchDisable, bool bAirNewsMediaSearchDisable, bool bCheckFieldExceptTitleAd, bool bCheckFieldExceptPageAd, bool bMorpMode, bool bOnlyHead = false)
        {
            //SearchGroup 찾아와서 넣어주기
            SearchGroupFolder findSearchGroupFolder = null;
            SearchGroup sameSearch = null;
            // Same top-level folder lookup as in Searching: first exact name match.
            foreach (SearchGroupFolder searchGroupFolder in searchData.colSearchGroupFolder)
            {
                if (searchGroupFolder.strFolderName == strFolderName)
                {
                    findSearchGroupFolder = searchGroupFolder;
                    break;
                }
            }

            // Only the interest-keyword and interest-reporter folders keep an auto-search group
            // name.
            if (strFolderName != "관심 키워드" && strFolderName != "관심 기자")
                strAutoSearchGroupName = "";

            // Online codes: "none_" when disabled, all codes when empty, otherwise passed through
            // as given.
            if (bOnlineMediaSearchDisable == true)
            {
                strMediaSearchDataOnline = "none_";
            }
            else if (strMediaSearchDataOnline == "")
            {
                strMediaSearchDataOnline = window.mediaData.GetAllOnlineMediaCodeString();
            }

            if (bAirNewsMediaSearchDisable == true)
            {
                strMediaSearchDataAirNews = "none_";
            }
            else if (strMediaSearchDataAirNews == "")
            {
                strMediaSearchDataAirNews = window.mediaData.GetAllAirNewsMediaCodeString();
            }
            else
            {
                // Example: "A_B_C_" where only C is serviced becomes "C_"; if none are serviced
                // the result is "".
                string[] strAirNewsArray = strMediaSearchDataAirNews.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempAirNews = new Collection<string>();

                foreach (string strCodenum in strAirNewsArray)
                {
                    if (mediaData.IsServiceAirNews(strCodenum) == true)
                        tempAirNews.Add(strCodenum);
                }

                string strTempAirNews = "";
                foreach (string strCodenum in tempAirNews)
                {
                    strTempAirNews += strCodenum + "_";
                }
                strMediaSearchDataAirNews = strTempAirNews;
            }

            if (bPaperMediaSearchDisable == true)
            {
                strMediaSearchData = "none_";
            }
            else
            {
                // Paper codes are filtered to serviced codes; an empty input stays empty.
                string[] strPaperArray = strMediaSearchData.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempPaper = new Collection<string>();

                foreach (string strCodenum in strPaperArray)
                {
                    if (mediaData.IsServicePaper(strCodenum) == true)
                        tempPaper.Add(strCodenum);
                }

                string strTempPaper = "";

                foreach (string strCodenum in tempPaper)
                {
                    strTempPaper += strCodenum + "_";
                }

                strMediaSearchData = strTempPaper;
            }

            // The custom-query constructor takes the field-exclusion flags and bOnlyHead, but no
            // AND/OR modes, keyword lists or title, contents and reporter field flags.
            SearchGroup sg_new = new SearchGroup(search, window, si, null, findSearchGroupFolder, strBeginDate, strEndDate, strMediaSearchData, strMediaSearchDataOnline, strMediaSearchDataAirNews, strCustomQuery,
                strBeginDateExtend, strAutoSearchGroupName, bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, bCheckFieldExceptTitleAd, bCheckFieldExceptPageAd, false, false, bMorpMode,
                window.setting.SearchResultSameArticleFilteringDisable, bOnlyHead);

            // Same placement rule as Searching: the folder's own list, or the named auto-search
            // subfolder.
            if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
            {
                foreach (SearchGroup sg in findSearchGroupFolder.colSearchGroup)
                {
                    if (sg.IsEqualSearchGroupEx(sg_new))
                    {
                        sameSearch = sg;
                        break;
                    }
                }
            }
            else
            {
                foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                {
                    if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                    {
                        foreach (SearchGroup sg in sgf.colSearchGroup)
                        {
                            if (sg.IsEqualSearchGroupEx(sg_new))
                            {
                                sameSearch = sg;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            if (sameSearch == null)
            {
                if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
                {
                    // New groups are appended and the tree is refreshed before the search starts,
                    // so the node is visible while results load.
                    findSearchGroupFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroup");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                    if (strFolderName == "수동 검색")
                    {
                        // Manual searches select the new group and scroll to the bottom of the
                        // tree.
                        sg_new.IsSelected = true;

                        try
                        {
                            ScrollViewer scrollViewer = FennevelTools.FindVisualChild<ScrollViewer>(treeSearchResultGroups);

                            scrollViewer.ScrollToBottom();
                        }
                        catch (Exception except)
                        {
                            Trace.WriteLine(except.Message);
                        }
                    }

                    await sg_new.SearchThreadStart();

                    // The Union page type's index decides which result collection is checked for
                    // the empty-result message.
                    int nIndex = sg_new.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);
                    if (sg_new.colSearchGroupType[nIndex].colAllSearchArticle.Count == 0)
                    {
                        CustomMessageBox.Show("검색된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                    }
                }
                else
                {
                    bool bIsExistAutoSearchGroupFolder = false;
                    SearchGroupFolder insertFolder = null;
                    foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                    {
                        if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                        {
                            insertFolder = sgf;
                            bIsExistAutoSearchGroupFolder = true;
                            break;
                        }
                    }

                    if (bIsExistAutoSearchGroupFolder == false)
                    {
                        // A new auto-search subfolder is collapsed only if its name is in the
                        // saved fold list.
                        insertFolder = new SearchGroupFolder(sg_new.strAutoSearchGroupName, searchData);
                        insertFolder.parentFolder = findSearchGroupFolder;
                        //동명의 로컬 폴더 정보가 있다면 현재 저장된 언폴드여부를 반영
                        string[] arrFoldedFolders = setting.AutoSearchGroupFoldList.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string buf in arrFoldedFolders)
                        {
                            if (buf == sg_new.strAutoSearchGroupName)
                            {
                                insertFolder.IsNodeExpanded = false;
                                break;
                            }
                        }

                        findSearchGroupFolder.colSearchGroupFolder.Add(insertFolder);
                        insertFolder.bIsInit = true;
                    }

                    insertFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    insertFolder.OnPropertyChanged("colSearchGroup");
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroupFolder");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    // As in Searching, the auto-search path awaits the search without an
                    // empty-result check.
                    await sg_new.SearchThreadStart();
                }
            }
            else//기존 리스트에 있는 그룹에서 검색.
            {
                //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                if (strFolderName == "수동 검색")
                {
                    sameSearch.IsSelected = true;
                }
                // The existing group's current serials are recorded as old results before the
                // search runs again.
                foreach (SearchGroupType sgt in sameSearch.colSearchGroupType)
                {
                    sgt.IsRefresh = true;
                    sgt.listOldArticleSerial.Clear();
                    foreach (Article art in sgt.colAllSearchArticle)
                    {
                        sgt.listOldArticleSerial.Add(art.strSerial);
                    }
                }

                await sameSearch.SearchThreadStart();

                int nIndex = sameSearch.searchData.listSearchTypeOrder.IndexOf(SearchGroupPageType.Union);
                // The empty-result message is based on the Union page type after the repeat
                // search.
                if (sameSearch.colSearchGroupType[nIndex].colAllSearchArticle.Count == 0)
                {
                    CustomMessageBox.Show("검색된 기사가 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                }
            }
        }





        /// <summary>
        /// Resolves or creates the SearchGroup with the same rules as Searching but never starts a
        /// search; the caller gets the group back and must start it. The AutoSearchKey is passed to
        /// the constructor. isCustomQueryMode chooses between the keyword and custom-query
        /// constructors.
        /// </summary>
        public SearchGroup GetSearchGroup(Search search, MainWindow window, ServerInfo si, AutoSearchKey ask, string strFolderName, string strAndOr, string strAndOr_RM, string strBeginDate, string strEndDate, string strMediaSearchData, string strMediaSearchDataOnline, string strMediaSearchDataAirNews, string strKeywordInclude, string strKeywordExclude, bool bCheckFieldTitle, bool bCheckFieldContents, bool bCheckFieldReporter, bool bCheckFieldExceptTitleAd, bool bCheckFieldExceptPageAd, string strBeginDateExtend, string strAutoSearchGroupName, bool bPaperMediaSearchDisable, bool bOnlineMediaSearchDisable, bool bAirNewsMediaSearchDisable, bool isMorpMode, bool isCustomQueryMode, string strCustomQuery)
        {
            // SearchGroup 찾아와서 넣어주기
            SearchGroupFolder findSearchGroupFolder = null;
            SearchGroup sameSearch = null;
            foreach (SearchGroupFolder searchGroupFolder in searchData.colSearchGroupFolder)
            {
                if (searchGroupFolder.strFolderName == strFolderName)
                {
                    findSearchGroupFolder = searchGroupFolder;
                    break;
                }
            }

            // Auto-search names survive only for the interest-keyword and interest-reporter
            // folders.
            if (strFolderName != "관심 키워드" && strFolderName != "관심 기자")
                strAutoSearchGroupName = "";

            // Media strings are normalized exactly as in Searching, so groups built here compare
            // equal to ones built there under IsEqualSearchGroupEx.
            if (bOnlineMediaSearchDisable == true)
            {
                strMediaSearchDataOnline = "none_";
            }
            else if (strMediaSearchDataOnline == "")
            {
                strMediaSearchDataOnline = window.mediaData.GetAllOnlineMediaCodeString();
            }

            if (bAirNewsMediaSearchDisable == true)
            {
                strMediaSearchDataAirNews = "none_";
            }
            else if (strMediaSearchDataAirNews == "")
            {
                strMediaSearchDataAirNews = window.mediaData.GetAllAirNewsMediaCodeString();
            }
            else
            {
                string[] strAirNewsArray = strMediaSearchDataAirNews.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempAirNews = new Collection<string>();

                foreach (string strCodenum in strAirNewsArray)
                {
                    if (mediaData.IsServiceAirNews(strCodenum) == true)
                        tempAirNews.Add(strCodenum);
                }

                string strTempAirNews = "";
                foreach (string strCodenum in tempAirNews)
                {
                    strTempAirNews += strCodenum + "_";
                }
                strMediaSearchDataAirNews = strTempAirNews;
            }

            if (bPaperMediaSearchDisable == true)
            {
                strMediaSearchData = "none_";
            }
            else
            {
                string[] strPaperArray = strMediaSearchData.Split(new Char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                Collection<string> tempPaper = new Collection<string>();

                foreach (string strCodenum in strPaperArray)
                {
                    if (mediaData.IsServicePaper(strCodenum) == true)
                        tempPaper.Add(strCodenum);
                }

                string strTempPaper = "";

                foreach (string strCodenum in tempPaper)
                {
                    strTempPaper += strCodenum + "_";
                }

                strMediaSearchData = strTempPaper;
            }

            SearchGroup sg_new = null;
            
            // The keyword constructor ignores strCustomQuery. The custom-query constructor ignores
            // the AND/OR and keyword arguments and always passes false where the other methods
            // pass bOnlyHead.
            if (isCustomQueryMode == false)
                sg_new = new SearchGroup(search, window, si, ask, findSearchGroupFolder, strAndOr, strAndOr_RM, strBeginDate, strEndDate, strMediaSearchData, strMediaSearchDataOnline, strMediaSearchDataAirNews, strKeywordInclude, strKeywordExclude, 
                bCheckFieldTitle, bCheckFieldContents, bCheckFieldReporter, bCheckFieldExceptTitleAd, bCheckFieldExceptPageAd, false, false, strBeginDateExtend, strAutoSearchGroupName, bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, isMorpMode,
                window.setting.SearchResultSameArticleFilteringDisable);
            else
                sg_new = new SearchGroup(search, window, si, ask, findSearchGroupFolder, strBeginDate, strEndDate, strMediaSearchData, strMediaSearchDataOnline, strMediaSearchDataAirNews, strCustomQuery,
                strBeginDateExtend, strAutoSearchGroupName, bPaperMediaSearchDisable, bOnlineMediaSearchDisable, bAirNewsMediaSearchDisable, bCheckFieldExceptTitleAd, bCheckFieldExceptPageAd, false, false, isMorpMode,
                window.setting.SearchResultSameArticleFilteringDisable, false);            

            // Duplicates are looked up in the same place the group would be inserted.
            if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
            {
                foreach (SearchGroup sg in findSearchGroupFolder.colSearchGroup)
                {
                    if (sg.IsEqualSearchGroupEx(sg_new))
                    {
                        sameSearch = sg;
                        break;
                    }
                }
            }
            else
            {
                foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                {
                    if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                    {
                        foreach (SearchGroup sg in sgf.colSearchGroup)
                        {
                            if (sg.IsEqualSearchGroupEx(sg_new))
                            {
                                sameSearch = sg;
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            if (sameSearch == null)
            {
                if (sg_new.strAutoSearchGroupName == "" || strFolderName == "수동 검색")
                {
                    // The new group is inserted and the tree notified, but no search is started
                    // before returning.
                    findSearchGroupFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroup");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                    if (strFolderName == "수동 검색")
                    {
                        sg_new.IsSelected = true;                        

                        try
                        {
                            ScrollViewer scrollViewer = FennevelTools.FindVisualChild<ScrollViewer>(treeSearchResultGroups);

                            scrollViewer.ScrollToBottom();
                        }
                        catch (Exception except)
                        {
                            Trace.WriteLine(except.Message);
                        }
                    }

                    // The caller receives the newly inserted group.
                    return sg_new;
                }
                else
                {
                    bool bIsExistAutoSearchGroupFolder = false;
                    SearchGroupFolder insertFolder = null;
                    foreach (SearchGroupFolder sgf in findSearchGroupFolder.colSearchGroupFolder)
                    {
                        if (sgf.strFolderName == sg_new.strAutoSearchGroupName)
                        {
                            insertFolder = sgf;
                            bIsExistAutoSearchGroupFolder = true;
                            break;
                        }
                    }

                    if (bIsExistAutoSearchGroupFolder == false)
                    {
                        // A missing auto-search subfolder is created with its parent link and
                        // saved fold state before the group is added.
                        insertFolder = new SearchGroupFolder(sg_new.strAutoSearchGroupName, searchData);
                        insertFolder.parentFolder = findSearchGroupFolder;
                        //동명의 로컬 폴더 정보가 있다면 현재 저장된 언폴드여부를 반영
                        string[] arrFoldedFolders = setting.AutoSearchGroupFoldList.Split(new char[] { '◆' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string buf in arrFoldedFolders)
                        {
                            if (buf == sg_new.strAutoSearchGroupName)
                            {
                                insertFolder.IsNodeExpanded = false;
                                break;
                            }
                        }

                        findSearchGroupFolder.colSearchGroupFolder.Add(insertFolder);
                        insertFolder.bIsInit = true;
                    }

                    insertFolder.colSearchGroup.Add(sg_new);

                    treeSearchResultGroups.Items.Refresh();
                    insertFolder.OnPropertyChanged("colSearchGroup");
                    findSearchGroupFolder.OnPropertyChanged("colSearchGroupFolder");
                    searchData.OnPropertyChanged("colSearchGroupFolder");

                    // The group is returned after insertion into the auto-search subfolder.
                    return sg_new;
                }
            }
            else//기존 리스트에 있는 그룹에서 검색.
            {
                //사용자 수동검색인경우 해당 검색그룹으로 스크롤 포커스를 이동
                if (strFolderName == "수동 검색")
                {
                    sameSearch.IsSelected = true;
                }
                // An existing group is prepared for a repeat search by flagging each page type and
                // recording its current article serials. The search itself is left to the caller.
                foreach (SearchGroupType sgt in sameSearch.colSearchGroupType)
                {
                    sgt.IsRefresh = true;
                    sgt.listOldArticleSerial.Clear();
                    foreach (Article art in sgt.colAllSearchArticle)
                    {
                        sgt.listOldArticleSerial.Add(art.strSerial);
                    }
                }

                // The existing group is returned instead of the new one, which is never inserted.
                return sameSearch;
            }
        }

        /// <summary>
        /// Resets the time range to the whole day, 00:00 to 23:59. The combo texts and the backing
        /// strings are set to the same values so that they agree.
        /// </summary>
        public void resetTimeSearch()
        {
            beginHour.Text = "00";
            beginMin.Text = "00";
            endHour.Text = "23";
            endMin.Text = "59";
            beginHourStr = "00";
            beginMinStr = "00";
            endHourStr = "23";
            endMinStr = "59";
        }

        /// <summary>
        /// IsChecked is a nullable bool, so an indeterminate (null) state takes the else branch and
        /// disables time search like an unchecked box.
        /// </summary>
        private void timeSearchCheck_Click(object sender, RoutedEventArgs e)
        {
            if (timeSearchCheck.IsChecked == true)
            {
                isTimeSearch = true;
                beginHour.IsEnabled = true;
                beginMin.IsEnabled = true;
                endHour.IsEnabled = true;
                endMin.IsEnabled = true;
            }
            else
            {
                isTimeSearch = false;
                beginHour.IsEnabled = false;
                beginMin.IsEnabled = false;
                endHour.IsEnabled = false;
                endMin.IsEnabled = false;
            }
        }

        private void Hour_LostFocus(object sender, RoutedEventArgs e)
        {
            // The cast assumes this handler is attached only to ComboBoxEdit controls; the edited
            // box is then passed to checkHour.
            ComboBoxEdit cbHour = (ComboBoxEdit)sender;

            checkHour(cbHour);
        }

        private void Min_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same pattern as Hour_LostFocus for minute boxes, passed to checkMin.
            ComboBoxEdit cbMin = (ComboBoxEdit)sender;
            checkMin(cbMin);
        }

        /// <summary>
        /// Returns true only when every character of the text is a digit. On the first non-digit it
        /// replaces the text with "0" and returns false, e.g. "1a" becomes "0" and "-5" fails.
        /// Empty text has no characters to reject and returns true.
        /// </summary>
        public bool Check_number(ComboBoxEdit input)
        {
            string strText = input.Text;
            for (int i = 0; i < strText.Length; i++)
            {
                // char.IsDigit accepts any Unicode decimal digit, so non-ASCII digits such as
                // full-width ones also pass.
                if (char.IsDigit(strText[i]) == false)
                {
                    input.Text = "0";
                    return false;
                }
            }
            return true;
        }
    }
}
