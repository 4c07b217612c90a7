/*
 * Runs a two-tab dialog for shared edit work. One tab lists shared work files fetched for the
 * user's ID and group. The other lists mobile devices whose latest shared edit can be pulled into
 * the current scrap. Each list is filled by its own BackgroundWorker when its ListView loads while
 * its tab is selected; the worker's handlers rebind the list on the UI thread and set a loaded
 * flag so later Loaded events do not fetch again. Add, rename, delete and upload call into the
 * main window's scrapData and then rebind from window.scrapData.colShareWorkFile. Pulling from a
 * device goes through GetMobileScrap, which shows a progress window on a separate STA thread,
 * parses the device's article and share lists, downloads each article and lays the results out on
 * scrap pages.
 */
using DevExpress.Xpf.Core;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriTix
{
    /// <summary>
    /// 공유작업
    /// </summary>
    public partial class ShareWorkFileWindow : Window
    {
        /// <summary>
        /// Main window whose scrapData, setting, ui, si and li members are read and changed by
        /// every action in this dialog.
        /// </summary>
        private MainWindow window;
        /// <summary>
        /// Clone of the main window's server info taken in the constructor. Only the device read
        /// request in GetMobileScrap goes through it; the list requests use window.si directly.
        /// </summary>
        private ServerInfo si;

        /// <summary>
        /// Set only at the end of the constructor, so TabControl_SelectionChanged ignores selection
        /// events raised while InitializeComponent is still building the tabs.
        /// </summary>
        private bool IsInit;

        //공유 스크랩북/스크랩파일 리스트
        public ObservableCollection<ShareWorkFile> colShareWorkFile = new ObservableCollection<ShareWorkFile>();

        /// <summary>
        /// Fetches the shared work file list off the UI thread. The loaded flag below stays false
        /// until the first successful rebind, so a later Loaded event (for example when the tab is
        /// shown again) does not fetch the list a second time.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        private bool loaded = false;

        /// <summary>
        /// Devices returned by GetMobileScrapWorkInfo. The worker and loaded_mobile flag that
        /// follow mirror the shared file list's pair for the mobile tab.
        /// </summary>
        public ObservableCollection<MobileScrapDevice> colMobileScrapDevice = new ObservableCollection<MobileScrapDevice>();
        private BackgroundWorker _backgroundWorker_mobile = new BackgroundWorker();
        private bool loaded_mobile = false;

        /// <summary>
        /// deviceKey of the last device selected in lvMobileScrap, used to restore that selection
        /// after RefreshListView_mobile rebinds the list; empty means nothing is remembered.
        /// </summary>
        private string CurKey = "";

        /// <summary>
        /// Window handle of the progress window that GetMobileScrap creates on its own thread; the
        /// close message is sent to this handle, which is reset to IntPtr.Zero at the start of each
        /// download.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;

        public ShareWorkFileWindow(MainWindow _window)
        {
            try
            {
                // A failure to load the custom DevExpress theme is only traced, and the window
                // opens with whatever theme applies by default.
                Theme customTheme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                customTheme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                ThemeManager.SetTheme(this, customTheme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Must run before any named control such as lvScrapFile is touched, because those
            // fields are assigned by InitializeComponent.
            InitializeComponent();

            window = _window;
            // The list is bound to the main window's existing collection straight away, so it
            // shows whatever was loaded before, until the worker replaces it.
            si = window.si.Clone();

            //공유스크랩파일
            lvScrapFile.ItemsSource = window.scrapData.colShareWorkFile;

            // Setup the BackgroundWorker for async list loading
            _backgroundWorker.DoWork += new DoWorkEventHandler(this._backgroundWorker_DoWork);
            // BackgroundWorker raises RunWorkerCompleted and ProgressChanged on the thread that
            // called RunWorkerAsync. Because the Loaded handlers start the workers, these handlers
            // run on the UI thread and may touch controls.
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);

            // 실시간 조각첩
            _backgroundWorker_mobile.DoWork += new DoWorkEventHandler(this._backgroundWorker_mobile_DoWork);
            // Same wiring for the mobile device list: progress and completion both end in
            // RefreshListView_mobile.
            _backgroundWorker_mobile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._backgroundWorker_mobile_RunWorkerCompleted);
            _backgroundWorker_mobile.WorkerReportsProgress = true;
            _backgroundWorker_mobile.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_mobile_ProgressChanged);

            // From here on, tab selection changes are allowed to show or hide the upload button.
            IsInit = true;
        }

        /// <summary>
        /// Rebinds the shared work file list and reselects the file whose key is saved in the main
        /// window's settings. Clearing ItemsSource first forces the ListView to rebuild even when
        /// the same collection object is assigned again. Both worker handlers call this, so it can
        /// run twice for one fetch; the second run only rebinds again.
        /// </summary>
        private void RefreshListView()
        {
            lvScrapFile.ItemsSource = null;

            // The main window's shared list is replaced by this dialog's collection. Checks
            // elsewhere, such as the name and count checks, therefore see the freshly fetched
            // entries.
            window.scrapData.colShareWorkFile = colShareWorkFile;

            lvScrapFile.ItemsSource = window.scrapData.colShareWorkFile;

            // Marks the list as fetched so lvScrapFile_Loaded does not start the worker again; it
            // is also set when RefreshListView runs after add, rename, delete or upload.
            loaded = true;

            // An empty saved key means no shared work is current, so the selection is left as the
            // rebind left it.
            string curKey = window.setting.strCurrentShareWorkFileKey;
            if (curKey == "")
                return;

            // 현재 선택한 공유작업을 선택한다
            try
            {
                ShareWorkFile target = null;
                foreach (ShareWorkFile shareWorkFile in window.scrapData.colShareWorkFile)
                {
                    if (shareWorkFile.ShareWorkFileKey == curKey)
                    {
                        target = shareWorkFile;
                        break;
                    }
                }
                if (target != null)
                    lvScrapFile.SelectedItem = target;
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Exposes the worker. A worker assigned through the setter gets none of the handlers the
        /// constructor attached to the original one.
        /// </summary>
        public BackgroundWorker backgroundWorker
        {
            get { return _backgroundWorker; }
            set { _backgroundWorker = value; }
        }

        /// <summary>
        /// Reports progress only when GetServerShareWorkFileInfo returns true.
        /// GetServerShareWorkFileInfo contains no await, so its request and parse run on the worker
        /// thread before the await resumes.
        /// </summary>
        private async void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (await GetServerShareWorkFileInfo())
                worker.ReportProgress(1);
        }

        /// <summary>
        /// Rebinds only when the worker finished without cancellation or an unhandled error.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == false && e.Error == null)
            {
                RefreshListView();
            }
        }

        /// <summary>
        /// Progress value 1 is the only one reported; any report triggers a rebind.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RefreshListView();
        }

        /// <summary>
        /// 서버에서 공유 스크랩 북 정보 조회
        /// </summary>
        public async Task<bool> GetServerShareWorkFileInfo()
        {
            string strURL = "https://api.clipping-service.example/sm5/list.editShare";
            // The request carries the user ID, group ID and a value from Util.MakeGUID that is new
            // on each call.
            string strPostData = "smId=" + window.ui.strID + "&groupId=" + window.ui.strGroupID + "&dummy=" + new Util().MakeGUID();

            try
            {
                // ID 전송
                string strXML = window.si.GetHttpData(strURL, strPostData, 1);
                // Trimmed so that the success marker check and LoadXml both see the document
                // without surrounding whitespace.
                strXML = strXML.Trim();

                // Success is detected by an exact substring match on the CDATA-wrapped flag.
                // Without that text the collection is left untouched and the method still returns
                // true.
                if (strXML.IndexOf("<success><![CDATA[true]]></success>") > -1)
                {
                    // Cleared only once the response reports success, so a failed request keeps
                    // the previous list.
                    colShareWorkFile.Clear();

                    // xml 파서 생성 
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.LoadXml(strXML);
                    System.Xml.XmlElement xmlElement = xmlDoc.DocumentElement;

                    // 스크랩북 
                    System.Xml.XmlNodeList xmlNodeList = xmlDoc.SelectNodes("/result/list/info");
                    foreach (System.Xml.XmlNode xmlNode in xmlNodeList)
                    {
                        System.Xml.XmlNode xmlSeq = xmlNode.SelectSingleNode("seq");
                        System.Xml.XmlNode xmlBookName = xmlNode.SelectSingleNode("shareName");
                        System.Xml.XmlNode xmlID = xmlNode.SelectSingleNode("smId");
                        System.Xml.XmlNode xmlGroupID = xmlNode.SelectSingleNode("groupId");
                        System.Xml.XmlNode xmlFilePath = xmlNode.SelectSingleNode("filePath");
                        System.Xml.XmlNode xmlRegDate = xmlNode.SelectSingleNode("regDate");

                        // Entries missing seq, shareName, smId, regDate or filePath are skipped;
                        // groupId is optional.
                        if (xmlSeq != null && xmlBookName != null && xmlID != null && xmlRegDate != null && xmlFilePath != null)
                        {
                            ShareWorkFile shareWorkFile = new ShareWorkFile();
                            shareWorkFile.UserID = xmlID.InnerText;
                            shareWorkFile.ShareWorkFileKey = xmlSeq.InnerText;
                            shareWorkFile.ShareWorkFileName = xmlBookName.InnerText;

                            // An empty filePath means nothing has been uploaded to this shared
                            // work yet. FilePath and LastUpdateDateTime are then left unset, which
                            // btnScrapFileDownload_Click checks before downloading.
                            if (xmlFilePath.InnerText != "")
                            {
                                shareWorkFile.FilePath = xmlFilePath.InnerText;
                                shareWorkFile.LastUpdateDateTime = xmlRegDate.InnerText;
                            }

                            if (xmlGroupID != null)
                                shareWorkFile.GroupID = xmlGroupID.InnerText;

                            // Entries owned by another user are marked as not the user's own file.
                            // Rename and delete return early for such entries, and the name and
                            // count checks on add ignore them.
                            if (shareWorkFile.UserID != window.ui.strID)
                                shareWorkFile.IsMyFile = false;

                            colShareWorkFile.Add(shareWorkFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any failure in the request or the XML parse returns false, so the worker reports
                // no progress. RunWorkerCompleted still rebinds with whatever the collection
                // holds.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 스크랩 파일명 변경
        /// </summary>
        private void ModifyScrapFileName_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The context menu item's DataContext is the list row's ShareWorkFile. A null from
                // either cast is caught below and only traced.
                ShareWorkFile shareWorkFile = ((e.OriginalSource as MenuItem).DataContext as ShareWorkFile);
                if (shareWorkFile != null)
                {
                    // Only the owner may rename.
                    if (shareWorkFile.IsMyFile == false)
                        return;

                    ScrapBookNameEditWindow ScrapFileNameEditWindow = new ScrapBookNameEditWindow(shareWorkFile.ShareWorkFileName);
                    ScrapFileNameEditWindow.Owner = this;
                    ScrapFileNameEditWindow.Title = "공유작업 이름 변경";
                    bool? bResult = ScrapFileNameEditWindow.ShowDialog();
                    if (bResult == true)
                    {
                        string strNewName = ScrapFileNameEditWindow.strBookName;
                        // Saving the same name makes no server call.
                        if (strNewName != shareWorkFile.ShareWorkFileName)
                        {
                            bool bExist = false;
                            foreach (ShareWorkFile sc in window.scrapData.colShareWorkFile)
                            {
                                // The duplicate test reads IsMyFile of the file being renamed,
                                // which is already known to be true. In effect the new name is
                                // compared case-sensitively against every entry in the list,
                                // including other users' files.
                                if (sc.ShareWorkFileName == strNewName && shareWorkFile.IsMyFile == true)
                                {
                                    bExist = true;
                                    break;
                                }
                            }
                            if (bExist == true)
                            {
                                CustomMessageBox.Show("같은 이름의 공유작업이 존재합니다.", Default.MESSAGEBOX_HEADER);
                                return;
                            }

                            // The list is rebound and the action logged only when scrapData
                            // reports the rename succeeded.
                            if (window.scrapData.ModifyShareWorkFileName(shareWorkFile, strNewName) == true)
                            {
                                Log4NetUtil.ActionLogWriteToFile("E-006-C-0003");
                                RefreshListView();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnScrapFileUpload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uploading requires at least one article on the scrap pages being edited.
                if (window.scrapData.colOnScrapPageArticle.Count == 0)
                {
                    CustomMessageBox.Show("편집중인 내용이 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                ShareWorkFile shareWorkFile = lvScrapFile.SelectedItem as ShareWorkFile;
                if (shareWorkFile != null)
                {
                    if (CustomMessageBox.Show("선택한 공유작업에 현재 작업중인 내용을 업로드하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-006-B-0006");

                        // The result is shown in a message box and the list is rebound in both
                        // cases, so a changed upload date or file path from scrapData can appear.
                        if (window.scrapData.UploadShareWorkFile(shareWorkFile) == true)
                        {
                            CustomMessageBox.Show("업로드 성공", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            CustomMessageBox.Show("업로드 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        RefreshListView();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnScrapFileDownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Tab 0 downloads a shared work file; tab 1 pulls the latest shared edit from a
                // mobile device.
                if (tabMain.SelectedIndex == 0)
                {
                    ShareWorkFile shareWorkFile = lvScrapFile.SelectedItem as ShareWorkFile;
                    if (shareWorkFile != null)
                    {
                        // An empty FilePath comes from a server entry with no uploaded work (see
                        // GetServerShareWorkFileInfo), so there is nothing to download.
                        if (shareWorkFile.FilePath == "")
                        {
                            CustomMessageBox.Show("선택한 공유작업에 등록된 작업이 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }

                        if (CustomMessageBox.Show("선택한 공유작업을 불러오시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            Log4NetUtil.ActionLogWriteToFile("E-006-B-0005");

                            // The dialog closes right after the download call, whatever the call
                            // returns.
                            window.scrapData.DownloadShareWorkFile(shareWorkFile);

                            Close();
                        }
                    }
                }
                else if (tabMain.SelectedIndex == 1)
                {
                    // A device is usable only if it is selected and has a non-empty last shared
                    // edit date.
                    if (lvMobileScrap.SelectedItem == null)
                        return;
                    if (!(lvMobileScrap.SelectedItem is MobileScrapDevice))
                        return;
                    if ((lvMobileScrap.SelectedItem as MobileScrapDevice).lastEditShareRegDate == "")
                        return;

                    // Any article left in the scrap, on scrap pages or canvas, or in either temp
                    // box, triggers a warning that the current work will be reset. After the user
                    // confirms, ScrapEditNewScrap(false, false, false) clears the current work
                    // before loading.
                    if (window.scrapData.colScrapArticle.Count != 0 || window.scrapData.colOnScrapPageArticle.Count != 0 || window.scrapData.colOnScrapCanvasArticle.Count != 0 || window.scrapData.colScrapTempBoxArticle.Count != 0 || window.scrapData.colScrapTempBoxFennevelArticle.Count != 0)
                    {
                        if (CustomMessageBox.Show("현재 작업은 저장되지 않고 초기화 됩니다.\r\n\r\n선택한 공유작업을 불러오시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        //현재 스크랩 초기화 하지 않고 초기화
                        window.ScrapEditNewScrap(false, false, false);
                    }
                    else
                    {
                        if (CustomMessageBox.Show("선택한 공유작업을 불러오시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    // The returned task is not awaited. GetMobileScrap reads the selected device
                    // before its first await, so Close below does not lose it. If only paper
                    // articles are loaded, the whole load finishes before Close; otherwise the
                    // rest continues after the dialog has closed.
                    GetMobileScrap();

                    Close();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Resolves both paths to full form and checks that path lies inside baseFolder. A trailing
        /// separator is forced onto the root so that a sibling folder with the same prefix does not
        /// match. For example, base C:\Temp gives root C:\Temp\, so C:\Temp\123\data.html matches
        /// and C:\TempX\a does not. An empty base becomes the separator root, and the comparison
        /// ignores case.
        /// </summary>
        private static bool IsUnderFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? Path.DirectorySeparatorChar.ToString() : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 공유 스크랩 파일 추가
        /// </summary>
        private void btnAddScrapFile_Click(object sender, RoutedEventArgs e)
        {
            // Leading and trailing spaces are dropped, so an all-space name counts as empty.
            string strNewName = tbScrapFileName.Text.Trim();
            if (strNewName == "")
            {
                CustomMessageBox.Show("공유 작업파일명을 입력해주세요.", Default.MESSAGEBOX_HEADER);
                return;
            }

            int nMyFileCount = 0;
            foreach (ShareWorkFile file in window.scrapData.colShareWorkFile)
            {
                if (file.IsMyFile == true)
                {
                    nMyFileCount++;
                }
            }
            // Only the user's own entries count toward the limit: with 100 own files the add is
            // refused, while other users' files in the list do not count.
            if (nMyFileCount >= 100)
            {
                CustomMessageBox.Show("공유 작업파일은 각 아이디 별로 100개 까지만 생성 가능합니다.", Default.MESSAGEBOX_HEADER);
                return;
            }

            bool bExist = false;
            // The case-sensitive name check covers only the user's own files, so the same name as
            // another user's shared work is allowed.
            foreach (ShareWorkFile shareWorkFile in window.scrapData.colShareWorkFile)
            {
                if (shareWorkFile.ShareWorkFileName == strNewName && shareWorkFile.IsMyFile == true)
                {
                    bExist = true;
                    break;
                }
            }
            if (bExist == true)
            {
                CustomMessageBox.Show("같은 이름의 공유 작업파일이 존재합니다.", Default.MESSAGEBOX_HEADER);
                return;
            }

            try
            {
                // The text box is cleared before the server call, so the typed name is gone even
                // if the add fails.
                tbScrapFileName.Text = "";

                //공유 스크랩북
                if (window.scrapData.AddShareWorkFile(strNewName) == true)
                {
                    Log4NetUtil.ActionLogWriteToFile("E-006-B-0002");
                    RefreshListView();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 공유 파일 삭제
        /// </summary>
        private void btnFileDel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The delete button sits inside a list row, so its DataContext is that row's
                // ShareWorkFile.
                ShareWorkFile selFile = (e.OriginalSource as Button).DataContext as ShareWorkFile;
                if (selFile != null)
                {
                    // Only the owner may delete.
                    if (selFile.IsMyFile == false)
                        return;

                    if (CustomMessageBox.Show("'" + selFile.ShareWorkFileName + "' 공유작업을 삭제하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-006-B-0004");

                        window.scrapData.DelShareWorkFile(selFile);
                        RefreshListView();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 리스트가 다 보여지면 호출되는 이벤트
        /// </summary>
        private void lvScrapFile_Loaded(object sender, RoutedEventArgs e)
        {
            //스마트폰 공유를 선택했을 경우
            if (tabMain.SelectedIndex == 1)
                return;

            // Loaded fires again when the tab's content is shown again; the loaded flag limits
            // fetching to the first time.
            if (loaded == false)
            {
                _backgroundWorker.RunWorkerAsync(0);
            }
        }

        /// <summary>
        /// 키보드 포커스 받았을 때
        /// </summary>
        private void tbScrapFileName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-006-M-0001");
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Without this guard, a selection event during construction could reach
            // btnScrapFileUpload before the window is fully set up.
            if (IsInit == false)
                return;

            try
            {
                // Uploading only applies to shared work files, so the button is hidden on the
                // mobile tab.
                if ((sender as TabControl).SelectedIndex == 0) //공유작업
                {
                    btnScrapFileUpload.Visibility = Visibility.Visible;
                }
                else
                {
                    btnScrapFileUpload.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Mirrors lvScrapFile_Loaded for the device list: it fetches once while tab 1 is selected.
        /// </summary>
        private void lvMobileScrap_Loaded(object sender, RoutedEventArgs e)
        {
            //공유작업을 선택했을 경우
            if (tabMain.SelectedIndex == 0)
                return;

            if (loaded_mobile == false)
            {
                _backgroundWorker_mobile.RunWorkerAsync(0);
            }
        }

        /// <summary>
        /// As with backgroundWorker, a replacement worker gets no handlers from this class.
        /// </summary>
        public BackgroundWorker backgroundWorker_mobile
        {
            get { return _backgroundWorker_mobile; }
            set { _backgroundWorker_mobile = value; }
        }

        /// <summary>
        /// Reports progress, and so rebinds the device list, only when GetMobileScrapWorkInfo
        /// returns true.
        /// </summary>
        private async void _backgroundWorker_mobile_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (await GetMobileScrapWorkInfo())
                worker.ReportProgress(1);
        }

        private void _backgroundWorker_mobile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == false && e.Error == null)
            {
                RefreshListView_mobile();
            }
        }

        private void _backgroundWorker_mobile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RefreshListView_mobile();
        }

        /// <summary>
        /// Fetches the devices that have shared edit work for the user and fills
        /// colMobileScrapDevice from the JSON reply.
        /// </summary>
        public async Task<bool> GetMobileScrapWorkInfo()
        {
            string strURL = "http://api.clipping-service.example/damoa/deviceMobileScrapEditShare";
            string strPostData = "smId=" + window.ui.strID + "&dummy=" + new Util().MakeGUID();

            try
            {
                // ID 전송
                string strJSON = window.si.GetHttpData(strURL, strPostData, 1);
                strJSON = strJSON.Trim();

                // Success is detected by the exact text "success":true followed by a comma. A
                // reply formatted with spaces, or with success as the last member, does not match;
                // the list is then kept and the method returns true.
                if (strJSON.IndexOf("\"success\":true,") > -1)
                {
                    colMobileScrapDevice.Clear();

                    var bytes = System.Text.Encoding.UTF8.GetBytes(strJSON);
                    // JsonReaderWriterFactory exposes the JSON as XML elements named after its
                    // members, so the XPath queries below can address JSON fields by name.
                    System.Xml.XmlDictionaryReader jsonReader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(bytes, System.Xml.XmlDictionaryReaderQuotas.Max);
                    System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                    // An empty document returns false after the collection has already been
                    // cleared.
                    if (jsonReader.IsEmptyElement) return false;
                    xml.Load(jsonReader);
                    jsonReader.Close();

                    // Each child of editShareDevice is one device. If the node is missing, the
                    // exception is caught below and the method returns false.
                    foreach (System.Xml.XmlNode xmlnode in xml.SelectSingleNode("//editShareDevice").ChildNodes)
                    {
                        System.Xml.XmlNode xmlUserName = xmlnode.SelectSingleNode("userName");
                        System.Xml.XmlNode xmlUserDepart = xmlnode.SelectSingleNode("userDepart");
                        System.Xml.XmlNode xmlLastEditShareRegDate = xmlnode.SelectSingleNode("lastEditShareRegDate");
                        System.Xml.XmlNode xmlSmId = xmlnode.SelectSingleNode("smId");
                        System.Xml.XmlNode xmlDeviceKey = xmlnode.SelectSingleNode("deviceKey");

                        // Devices without userName, lastEditShareRegDate, smId or deviceKey are
                        // skipped; userDepart is optional. All values are trimmed.
                        if (xmlUserName != null && xmlLastEditShareRegDate != null && xmlSmId != null && xmlDeviceKey != null)
                        {
                            MobileScrapDevice mobileScrap = new MobileScrapDevice();
                            mobileScrap.userName = xmlUserName.InnerText.Trim();
                            if (xmlUserDepart != null) mobileScrap.userDepart = xmlUserDepart.InnerText.Trim();
                            mobileScrap.lastEditShareRegDate = xmlLastEditShareRegDate.InnerText.Trim();
                            mobileScrap.smId = xmlSmId.InnerText.Trim();
                            mobileScrap.deviceKey = xmlDeviceKey.InnerText.Trim();

                            colMobileScrapDevice.Add(mobileScrap);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebinds the device list and marks it loaded, then reselects the device whose deviceKey
        /// equals CurKey.
        /// </summary>
        private void RefreshListView_mobile()
        {
            lvMobileScrap.ItemsSource = null;

            lvMobileScrap.ItemsSource = colMobileScrapDevice;

            loaded_mobile = true;

            try
            {
                // When CurKey is empty or no device has that key, target stays null and the
                // selection is cleared.
                MobileScrapDevice target = null;
                foreach (MobileScrapDevice device in colMobileScrapDevice)
                {
                    if (CurKey != "" && device.deviceKey == CurKey)
                    {
                        target = device;
                        break;
                    }
                }
                if (CurKey != null)
                    lvMobileScrap.SelectedItem = target;
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// While ItemsSource is reset the selection becomes null, and reading deviceKey throws a
        /// NullReferenceException that is only traced. CurKey therefore keeps the last real
        /// selection, so RefreshListView_mobile can restore it.
        /// </summary>
        private void lvMobileScrap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string deviceKey = ((sender as ListView).SelectedItem as MobileScrapDevice).deviceKey;
                if (deviceKey != CurKey)
                {
                    CurKey = deviceKey;
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Downloads the selected device's shared edit and rebuilds the scrap from it. The article
        /// list recreates the scrap groups and downloads every article. The share list then picks
        /// the articles and extra entries that go onto scrap pages, one article per page. Returns
        /// true only when the whole parse succeeds; otherwise a default group is ensured and false
        /// is returned. In both cases the wait cursor is reset and the progress window is told to
        /// close.
        /// </summary>
        public async Task<bool> GetMobileScrap()
        {
            MobileScrapDevice scrap;
            try
            {
                scrap = (MobileScrapDevice)lvMobileScrap.SelectedItem;
                if (scrap == null) return false;
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); return false; }

            // Groups are rebuilt from the groupName of each downloaded article, so the old ones
            // are dropped first.
            window.scrapData.colScrapGroup.Clear();

            Mouse.OverrideCursor = Cursors.Wait;

            // 파일 다운받기
            RECT rt_window = new RECT();
            // The main window's screen rectangle is used below to centre the progress window over
            // it.
            Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(window).Handle, out rt_window);

            string msg = "공유 작업 다운로드 중...";

            // Reset so that no earlier progress window's handle is reused. A close message sent
            // before the new window publishes its handle goes to IntPtr.Zero.
            send_param = IntPtr.Zero;
            Point pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);
            // Assigning the RECT struct to object boxes it once. That single boxed instance is the
            // lock object and is also handed to the progress window through Tag.
            object _lockobj = rt_window;
            // The progress window gets its own thread, so it keeps drawing while this UI thread is
            // blocked by the HTTP request and article downloads.
            Thread thr_progress = new Thread(new ThreadStart(delegate ()
            {
                ProgressWindow progressWindow = null;
                progressWindow = new ProgressWindow(0, msg);
                // The window is centred on the main window: with Left 100, ActualWidth 1200 and a
                // progress window 400 wide, Left = 100 + (600 - 200) = 500. Top is worked out the
                // same way from the heights.
                progressWindow.Left = rt_window.Left + (pt.X - progressWindow.Width / 2);
                progressWindow.Top = rt_window.Top + (pt.Y - progressWindow.Height / 2);
                progressWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                progressWindow.Tag = _lockobj;
                progressWindow.Show();

                // The handle is published for the UI thread and used to send
                // WM_PROGRESS_MESSAGE_SHOW to the new window.
                send_param = new System.Windows.Interop.WindowInteropHelper(progressWindow).Handle;
                Util.SendMessage(send_param, (uint)EmThreadMsg.WM_PROGRESS_MESSAGE_SHOW, IntPtr.Zero, IntPtr.Zero);

                // Runs a message loop on this thread so the progress window stays alive until it
                // is closed.
                System.Windows.Threading.Dispatcher.Run();
            }));
            // WPF windows require an STA thread, so the apartment is set before Start.
            thr_progress.SetApartmentState(ApartmentState.STA);
            thr_progress.Start();
            // Monitor.Wait releases the lock and returns true only if the boxed object is pulsed
            // within 2000 ms. Otherwise the timeout is logged and a close message goes to whatever
            // handle send_param holds at that moment; the download goes ahead either way.
            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, (uint)EmThreadMsg.WM_PROGRESS_MESSAGE_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }

            string strURL = "http://api.clipping-service.example/damoa/mgrMobileScrapEditShare";
            // mode=read asks for the device's shared edit data, identified by the user ID and the
            // selected deviceKey.
            string strPostData = "smId=" + window.ui.strID + "&deviceKey=" + scrap.deviceKey + "&mode=read";

            // ID 전송
            string json = si.GetHttpData(strURL, strPostData, 1);
            try
            {
                json = json.Trim();
                byte[] bin = System.Text.Encoding.UTF8.GetBytes(json);
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                System.Xml.XmlDictionaryReader jsonReader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(bin, System.Xml.XmlDictionaryReaderQuotas.Max);
                try
                {
                    // An empty reply skips parsing and falls through to the default group and a
                    // false return.
                    if (!jsonReader.IsEmptyElement)
                    {
                        xml.Load(jsonReader);
                        jsonReader.Close();
                        // A success value other than "true" throws, which the catch below absorbs;
                        // the method then returns false through the same path.
                        string success = xml.SelectSingleNode("//success").InnerText;
                        if (success != "true")
                            throw new InvalidOperationException("success=" + success);

                        System.Xml.XmlNode shareListNode = xml.SelectSingleNode("//shareList");
                        System.Xml.XmlNode articlesNode = xml.SelectSingleNode("//articleList");
                        // Each article entry is assigned to a group and downloaded; failed
                        // downloads are flagged and skipped.
                        foreach (System.Xml.XmlNode articleNode in articlesNode.ChildNodes)
                        {
                            System.Xml.XmlNode modeNode = articleNode.SelectSingleNode("articleMode");
                            System.Xml.XmlNode serialNode = articleNode.SelectSingleNode("articleSerial");
                            System.Xml.XmlNode titleNode = articleNode.SelectSingleNode("title");
                            System.Xml.XmlNode keywordNode = articleNode.SelectSingleNode("searchKeyword");
                            // groupName is required. If it is missing, reading InnerText throws
                            // and the whole parse is abandoned.
                            string groupuName = articleNode.SelectSingleNode("groupName").InnerText.Trim();

                            ScrapGroup group = null;
                            // Groups are matched by exact name. The first article with a new name
                            // creates the group, and later ones with that name reuse it.
                            foreach (ScrapGroup grp in window.scrapData.colScrapGroup)
                            {
                                if (grp.strName == groupuName)
                                {
                                    group = grp;
                                    break;
                                }
                            }
                            if (group == null)
                            {
                                ScrapGroup new_group = new ScrapGroup(groupuName, window.scrapData);
                                window.scrapData.colScrapGroup.Add(new_group);
                                group = new_group;
                            }

                            // The group is created before this check, so an entry without a mode
                            // or serial still leaves its group behind.
                            if (modeNode == null || serialNode == null) continue;

                            Article article = null;
                            string mode = modeNode.InnerText.Trim();
                            switch (mode)
                            {
                                case "PaperArticle":
                                    article = new Article(window.si, window);
                                    article.strSerial = serialNode.InnerText.Trim();
                                    // For serials longer than 15 characters, the three characters
                                    // at index 12 to 14 are upper-cased and followed by 면. A
                                    // serial whose characters there are "a01" gets page name
                                    // "A01면".
                                    if (article.strSerial.Length > 15)
                                        article.strPageName = article.strSerial.Substring(12, 3).ToUpper() + "면";
                                    break;
                                case "OnlineArticle":
                                    // Online articles need mediaDate to be built. onlineUrl and
                                    // onlineMediaCode are then required, and a missing one throws
                                    // and ends the parse.
                                    System.Xml.XmlNode dateNode = articleNode.SelectSingleNode("mediaDate");
                                    if (dateNode == null) continue;
                                    article = new Article(window.si, window, ArticleMode.OnlineArticle, dateNode.InnerText.Trim(), "");
                                    article.strSerial = serialNode.InnerText.Trim();
                                    System.Xml.XmlNode onlineUrlNode = articleNode.SelectSingleNode("onlineUrl");
                                    article.strOnlineArticleURL = onlineUrlNode.InnerText.Trim();
                                    System.Xml.XmlNode onlineMedaiCodeNode = articleNode.SelectSingleNode("onlineMediaCode");
                                    article.strOnlineArticleMediaCode = onlineMedaiCodeNode.InnerText.Trim();
                                    break;
                                case "AirNewsArticle":
                                    // Broadcast articles need mediaDate; mediaData defaults to an
                                    // empty string, and onlineUrl is required.
                                    System.Xml.XmlNode mediaDateNode = articleNode.SelectSingleNode("mediaDate");
                                    if (mediaDateNode == null) continue;
                                    System.Xml.XmlNode mediaDataNode = articleNode.SelectSingleNode("mediaData");
                                    string mediaData = "";
                                    if (mediaDataNode != null)
                                        mediaData = mediaDataNode.InnerText.Trim();
                                    article = new Article(window.si, window, ArticleMode.AirNewsArticle, mediaDateNode.InnerText.Trim(), mediaData);
                                    article.strSerial = serialNode.InnerText.Trim();
                                    System.Xml.XmlNode airNewsUrlNode = articleNode.SelectSingleNode("onlineUrl");
                                    article.strOnlineArticleURL = airNewsUrlNode.InnerText.Trim();
                                    break;
                            }
                            // Modes other than the three above produce no article and are skipped.
                            if (article == null) continue;

                            article.Temp_ScrapGroup = group;
                            // Paper article text is fetched only when the title is still empty;
                            // the article file is then downloaded with bDownSate reset and bLoop
                            // set.
                            if (article.nArticleMode == ArticleMode.PaperArticle)
                            {
                                if (article.strTitle == "")
                                {
                                    // 지면 기사 데이터 다운로드
                                    article.GetPaperArticlesDataFromServer_V2();
                                }
                                // 파일 다운로드
                                article.bDownSate = false;
                                article.bLoop = true;
                                article.DownloadArticleFile();
                            }
                            else if (article.nArticleMode == ArticleMode.OnlineArticle)
                            {
                                // 온라인 기사 데이터 다운로드
                                article.bDownSate = false;
                                // Online articles are fetched first with their text. If the result
                                // does not allow viewing the text, both HTML fields are cleared
                                // and the data is fetched again without text.
                                await article.DownloadOnlineSearchArticleData();
                                // 본문보기 비허용기사이면 본문을 지우고 다시 다운로드
                                if (article.ShowOnlineSearchArticleContextViewEnable == false)
                                {
                                    article.strOnlineArticleHTML = "";
                                    article.strOnlineArticleViewHTML = "";
                                    // 파일 다운로드
                                    article.bDownSate = false;
                                    await article.DownloadOnlineSearchArticleDataNoText();
                                }
                                // 다운로드 실패시
                                if (article.strTitle == "")
                                {
                                    // 불러온 스크랩 리스트에서 실패 처리
                                    article.bIsScrapped = false;
                                    continue;
                                }
                                else
                                {
                                    // Once an online article downloads, its data.html and data.rtf
                                    // under the temp folder and its .eaz file under the scrap
                                    // article folder are deleted.
                                    string tempFilePath = window.li.strTempPath + Path.DirectorySeparatorChar + article.strSerial;
                                    string html_path = tempFilePath + Path.DirectorySeparatorChar + "data.html";
                                    string rtf_path = tempFilePath + Path.DirectorySeparatorChar + "data.rtf";
                                    string eaz_path = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + ".eaz";
                                    // Each delete runs only when the built path resolves inside
                                    // its base folder, so a serial such as ..\x is never deleted
                                    // outside it. A failed delete is traced and the other deletes
                                    // still run.
                                    try
                                    { if (IsUnderFolder(window.li.strTempPath, html_path)) File.Delete(html_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                    try
                                    { if (IsUnderFolder(window.li.strTempPath, rtf_path)) File.Delete(rtf_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                    try
                                    { if (IsUnderFolder(window.li.strScrapArticlePath, eaz_path)) File.Delete(eaz_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                }
                            }
                            else if (article.nArticleMode == ArticleMode.AirNewsArticle)
                            {
                                // 뉴스 기사 데이터 다운로드
                                article.bDownSate = false;
                                // The title is cleared first, so an empty title afterwards
                                // reliably means the broadcast download failed.
                                article.strTitle = "";
                                await article.DownloadAirNewsSearchArticleData();
                                // 다운로드 실패시
                                if (article.strTitle == "")
                                {
                                    // 불러온 스크랩 리스트에서 실패 처리
                                    article.bIsScrapped = false;
                                    continue;
                                }
                                else
                                {
                                    string tempFilePath = window.li.strTempPath + Path.DirectorySeparatorChar + article.strSerial;
                                    string html_path = tempFilePath + Path.DirectorySeparatorChar + "data.html";
                                    string rtf_path = tempFilePath + Path.DirectorySeparatorChar + "data.rtf";
                                    string eaz_path = window.li.strScrapArticlePath + Path.DirectorySeparatorChar + article.strSerial + ".eaz";
                                    try
                                    { if (IsUnderFolder(window.li.strTempPath, html_path)) File.Delete(html_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                    try
                                    { if (IsUnderFolder(window.li.strTempPath, rtf_path)) File.Delete(rtf_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                    try
                                    { if (IsUnderFolder(window.li.strScrapArticlePath, eaz_path)) File.Delete(eaz_path); }
                                    catch (Exception ex) { Trace.WriteLine(ex.Message); }
                                }
                            }

                            // Only articles that reached this point are marked as scrapped; failed
                            // online or broadcast downloads were marked false and skipped.
                            article.bIsScrapped = true;

                            article = null;
                        }


                        // ScrapArticleList holds the main articles. ScrapPageIncludedArticleList
                        // holds every entry that goes onto scrap pages, in share list order.
                        List<Article> ScrapArticleList = new List<Article>();
                        List<Article> ScrapPageIncludedArticleList = new List<Article>();
                        foreach (System.Xml.XmlNode sharingNode in shareListNode.ChildNodes)
                        {
                            System.Xml.XmlNode serialNode = sharingNode.SelectSingleNode("articleSerial");
                            // type is required; a missing type node throws and ends the parse.
                            string shareType = sharingNode.SelectSingleNode("type").InnerText;
                            switch (shareType)
                            {
                                // Types 0 to 3 refer to an article already in colScrapArticle,
                                // matched by serial. A serial with no match is dropped.
                                case "0":
                                case "1":
                                case "2":
                                case "3":
                                    foreach (Article article in window.scrapData.colScrapArticle)
                                    {
                                        if (article.strSerial == serialNode.InnerText)
                                        {
                                            ScrapArticleList.Add(article);
                                            ScrapPageIncludedArticleList.Add(article);
                                            break;
                                        }
                                    }
                                    break;
                                // Type 4 builds a new Article from the window and serial, marked
                                // as a group sub article, and adds it only to the page list.
                                case "4":
                                    {
                                        Article article = new Article(window, serialNode.InnerText);
                                        article.IsGroupSubArticle = true;
                                        ScrapPageIncludedArticleList.Add(article);
                                        break;
                                    }
                                // Type 5 is built the same way without the sub article flag. Any
                                // other type is ignored.
                                case "5":
                                    {
                                        Article article = new Article(window, serialNode.InnerText);
                                        ScrapPageIncludedArticleList.Add(article);
                                        break;
                                    }
                            }
                        }

                        // Lays the collected articles out one article per page.
                        ScrapPageUtil.AddFennevelArticleWithSubtitle(ScrapArticleList, ScrapPageIncludedArticleList, AddArticleMode.OneArticleToOnePage, false);

                        // On success the cursor is restored and the progress window is told to
                        // close before returning true.
                        Mouse.OverrideCursor = null;
                        Util.SendMessage(send_param, (uint)EmThreadMsg.WM_PROGRESS_MESSAGE_CLOSE, IntPtr.Zero, IntPtr.Zero);

                        return true;
                    }
                }
                catch (System.Xml.XmlException e)
                {
                    // Parse failures and the thrown non-true success are caught here, and control
                    // falls through to the fallback below.
                    string ee = e.Message;
                }
                catch (Exception ex) { string eee = ex.Message; }
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }

            // If no group survived the failure, one default group is added so the scrap always has
            // at least one.
            if (window.scrapData.colScrapGroup.Count == 0)
                window.scrapData.colScrapGroup.Add(new ScrapGroup("신문", window.scrapData));

            // The cursor and progress window are reset on the failure path too, then false is
            // returned.
            Mouse.OverrideCursor = null;
            Util.SendMessage(send_param, (uint)EmThreadMsg.WM_PROGRESS_MESSAGE_CLOSE, IntPtr.Zero, IntPtr.Zero);

            return false;
        }
    }
}
