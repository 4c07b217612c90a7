/*
 * Uploads the open scrap to a premium viewer for a chosen date and scrapbook. The user picks both,
 * the server is asked whether that book already exists, and after confirmation the article images
 * and a 5mz archive are built on the UI thread while a progress window runs on its own STA thread.
 * Two BackgroundWorkers then run at the same time: one posts the archive, and the other runs a
 * chain of numbered steps (folder, pages, subtitles, DB XML, article files, finish, resize) and
 * waits for the archive worker's flags at its end. The selected date, book ID, book number and
 * page offset are captured into fields once per click, every step reads them, and all progress
 * goes to the progress window through SendMessage on the handle in send_param. A second part keeps
 * the calendar's upload marks: each month's server reply is cached and the marks are redrawn when
 * the book or the shown month changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using DevExpress.Xpf.Editors.DateNavigator;
using System.Linq;
using System.Printing;
using System.Web;
using System.Windows.Interop;

namespace TelriTix
{
    /// <summary>
    /// PremiumUploadWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PremiumUploadWindow : Window
    {
        /// <summary>
        /// Custom window-message IDs for the progress window. All of them are at or above the Win32
        /// WM_USER value 1024, so they do not collide with system messages. Each is sent with
        /// Util.SendMessage to the handle in send_param, and the progress window decides what it
        /// does with it.
        /// </summary>
        private const uint WM_PROGRESS_WINDOW_CLOSE = 1024;
        /// <summary>
        /// SET_MODE is sent once, from the progress thread itself, right after the progress window
        /// is shown.
        /// </summary>
        private const uint WM_PROGRESS_WINDOW_SET_MODE = 1026;
        /// <summary>
        /// MESSAGE passes one or two pointers to unmanaged UTF-16 strings in wParam and lParam.
        /// BackgroundUploadWorker_ProgressChanged is the only method that sends it.
        /// </summary>
        private const uint WM_PROGRESS_WINDOW_MESSAGE = 1028;
        /// <summary>
        /// FINISH is sent from the worker's completion handler on every outcome. CLOSE is sent on
        /// the early file-building failures, on a handshake timeout, and once more on success.
        /// </summary>
        private const uint WM_PROGRESS_WINDOW_FINISH = 1033;

        /// <summary>
        /// Owner window passed to the constructor. Every server address, user ID, setting and temp
        /// path used in this window is read through this reference, so the owner must stay alive
        /// for the whole upload.
        /// </summary>
        MainWindow mainWindow = null;
        /// <summary>
        /// The scrap being uploaded. Its per-page collection colScrapPage drives the page, marker
        /// and image steps, and its flat list colOnScrapPageArticle feeds the list view, the
        /// subtitle step and the version 6 XML build.
        /// </summary>
        Scrap scrapData = null;

        /// <summary>
        /// Page offset added to every page index sent to the server. Only CheckScrapBook writes it,
        /// on an "update" reply, and buttonUpload_Click resets it to 0 once the user confirms an
        /// overwrite; an "insert" reply leaves whatever value it already held.
        /// </summary>
        int nPreviousUploadedScrapPageCount = 0;
        /// <summary>
        /// While false, SendScrapSubTitle deletes the book's subtitles before sending new ones and
        /// SendFinishMessage adds reWrite=1. When true, each subtitle request carries
        /// appendBefore=10 instead.
        /// </summary>
        bool bAppend = false;

        /// <summary>
        /// Book number from the check reply. SendFinishMessage sends it, and both SendFinishMessage
        /// and ResizeArticleThm clear it afterwards.
        /// </summary>
        string strScrapBookNo = "";

        /// <summary>
        /// Set only by the confirmation dialogs in buttonUpload_Click, and the upload continues
        /// only when it is true.
        /// </summary>
        bool upload = false;

        /// <summary>
        /// Book names in server order, bound to comboScrapBook by GetNewsCategory.
        /// </summary>
        List<string> listCategory = null;
        /// <summary>
        /// Maps each book name to the ID sent as newsMe or scrapMe. It starts empty and is only
        /// ever added to, so an empty map means the book list never loaded.
        /// </summary>
        Dictionary<string, string> dicCategoryID = new Dictionary<string, string>();

        /// <summary>
        /// Created on the first upload and reused by later uploads from the same window.
        /// </summary>
        private BackgroundWorker backgroundUploadWorker;

        /// <summary>
        /// Public so the caller can read the last chosen date after the window closes. The
        /// constructor seeds it and Window_Closing overwrites it.
        /// </summary>
        public DateTime CurPremiumDate = DateTime.Today;
        /// <summary>
        /// Book name to preselect. GetNewsCategory reads it after the list loads, and
        /// Window_Closing writes back the last selection.
        /// </summary>
        public string CurPremiumScrapBook = "";

        /// <summary>
        /// Copies of the calendar date (yyyyMMdd), the book name and the book ID, taken on the UI
        /// thread at click time. The worker threads read these strings because they cannot touch
        /// WPF controls.
        /// </summary>
        String curSelectedDate = "";
        String curSelectedScrapBookName = "";
        String curSelectedScrapBookID = "";
        /// <summary>
        /// Trimmed extra-info text, sent URL-encoded as ExInfo with the check request. It is empty
        /// when the box is hidden or left blank.
        /// </summary>
        String ScrapExInfo = "";

        /// <summary>
        /// Window handle of the current progress window. It is set from the progress thread and
        /// used as the target of every progress, finish and close message.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;

        int UploadWorkerState = -1; // -1 : 시작전, 0 ~ 9 : Progress, 1111 : 완료, 8888 : Error, 9999 : Cancel

        /// <summary>
        /// Path of the header XML written by MakeScrapArticleToFile. It is empty when no article
        /// took the server-side header route. Both article-file uploaders read it to decide whether
        /// to post the XML first.
        /// </summary>
        String ScrapArticleImageMakeXMLFilePath = "";

        /// <summary>
        /// Temp path of the saved 5mz archive. Save5mzFile writes it on the UI thread and
        /// Upload5mzFile reads it on the archive worker's thread.
        /// </summary>
        String cur5mzFilePath = "";
        /// <summary>
        /// Separate worker for the archive upload, so the archive goes up alongside the main upload
        /// worker.
        /// </summary>
        private BackgroundWorker Upload5mzWorker;

        /// <summary>
        /// Flags shared between the two workers. The archive worker's completion handler writes
        /// them on the UI thread. The main worker's DoWork polls IsUpload5mzFinish and then reads
        /// IsUpload5mzFail.
        /// </summary>
        bool IsUpload5mzFinish = false;
        bool IsUpload5mzFail = false;

        /// <summary>
        /// Per-month cache of the server's upload dates for all books. GetUploadedDate fills it,
        /// and comboScrapBook_SelectionChanged reads it to redraw marks without a new request.
        /// </summary>
        List<PremiumMonthData> listPremiumData = new List<PremiumMonthData>();

        /// <summary>
        /// The theme is applied before InitializeComponent so the controls are created with it; a
        /// missing theme assembly is only traced.
        /// </summary>
        public PremiumUploadWindow(MainWindow _window, Scrap _scrap, DateTime _curdate, String _curbook)
        {
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes", null, null);
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // Must run before any named control such as cbHighlightSendDisable or panelHighlight
            // is used below, since those fields are assigned by the generated XAML code.
            InitializeComponent();

            mainWindow = _window;
            scrapData = _scrap;

            // The checkbox starts from the shared setting, and cbHighlightSendDisable_Click writes
            // every change straight back to it.
            cbHighlightSendDisable.IsChecked = mainWindow.setting.bHighlightPremiumUploadDisable;

            // Highlight keywords exist only for version 6; the keywords are also sent with the
            // check request for any version above 5.
            if (mainWindow.ui.nPremiumVersion == 6)
            {
                panelHighlight.Visibility = Visibility.Visible;
                tbHighlightKeywords.Text = mainWindow.setting.PremiumHighlightKeywords;
            }

            // The extra-info box is shown only when the customization string contains that token.
            if(mainWindow.ui.strCutomizationInfo.IndexOf("UseScrapExInfo") != -1)
            {
                panelScrapExInfo.Visibility = Visibility.Visible;
            }

            // The chained assignment sets both the calendar's focused date and CurPremiumDate to
            // the date passed in, so a window closed without changes hands back the same date.
            dnSelectedDate.FocusedDate = CurPremiumDate = _curdate;

            // GetNewsCategory uses this name to preselect the same book once the list arrives in
            // Window_Loaded.
            CurPremiumScrapBook = _curbook;
        }

        /// <summary>
        /// Runs the whole upload in a fixed order: check premium info, capture selections, ask the
        /// server with CheckScrapBook, confirm with the user, show the progress window on its own
        /// thread, build article images and the archive on the UI thread, then start the archive
        /// worker and the main worker. Every early return happens before either worker starts, so a
        /// refused or failed click leaves no background work running.
        /// </summary>
        private void buttonUpload_Click(object sender, RoutedEventArgs e)
        {
            if (mainWindow.ui.nPremiumVersion == 6)
            {
                // Saved into shared settings first, because CheckScrapBook reads the keywords from
                // the settings, not from the text box.
                mainWindow.setting.PremiumHighlightKeywords = tbHighlightKeywords.Text.Trim();
            }

            // Read here on the UI thread, because CheckScrapBook sends this field with the check
            // request.
            ScrapExInfo = tbScrapExInfo.Text.Trim();

            {
                // Media info is fetched lazily once. The upload is refused only if the list is
                // still empty after one retry.
                if (mainWindow.pi.listPremiumMediaType.Count == 0)
                {
                    mainWindow.pi.GetMediaInfo_New();
                    {
                        if (mainWindow.pi.listPremiumMediaType.Count == 0)
                        {
                            CustomMessageBox.Show("프리미엄 정보를 정상적으로 받아오지 못하여 뷰어등록 진행할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                            return;
                        }
                    }
                }

                // dicCategoryID is filled only by GetNewsCategory on load. If that request failed,
                // the upload cannot map the selected book name to its ID.
                if (dicCategoryID.Count == 0)
                {
                    CustomMessageBox.Show("프리미엄 정보를 정상적으로 받아오지 못하여 뷰어등록 진행할 수 없습니다.", Default.MESSAGEBOX_HEADER, true);
                    return;
                }

                // Captured once in yyyyMMdd form. Every request and XML build in this upload reads
                // this field rather than the calendar, so changing the calendar during the upload
                // has no effect.
                curSelectedDate = dnSelectedDate.FocusedDate.ToString("yyyyMMdd");
                // Assumes a scrapbook is selected; GetNewsCategory selects index 0 whenever the
                // list is non-empty, and the empty-list case is caught by the dictionary count
                // check above.
                curSelectedScrapBookName = comboScrapBook.SelectedItem.ToString();
                // Each name in the combo list has a key in the map, since GetNewsCategory adds a
                // name to the list only after making sure the dictionary holds it.
                curSelectedScrapBookID = dicCategoryID[curSelectedScrapBookName];

                // Returns 0 for a new book, 1 when the book already exists on the server, and -1
                // on failure. As side effects it sets strScrapBookNo and, for 1, the page count.
                int outValue = CheckScrapBook();

                if (outValue == -1)
                {
                    // A failed check returns silently. No message is shown here for a -1 result.
                    return;
                }

                // Long date form with year, month and day markers, used only in the confirmation
                // text.
                String dateString = dnSelectedDate.FocusedDate.ToString("yyyy년 MM월 dd일");

                // Reset so a value left over from an earlier click cannot carry into this one.
                upload = false;

                switch (outValue)
                {
                    case 0:
                        // New-book case: OK sets upload, and Cancel leaves it false, so the method
                        // returns below without sending any cancel request.
                        if (CustomMessageBox.Show(dateString + "(" + curSelectedScrapBookName + ") 에 등록 하시겠습니까?",
                                Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.OK)
                        {
                            upload = true;
                        }
                        break;
                    case 1:
                        // Overwrite case: the server already holds this date and book. OK
                        // continues with upload set, and Cancel sends the cancel request below and
                        // returns.
                        if (CustomMessageBox.Show(dateString + "(" + curSelectedScrapBookName + ") 에 이미 등록되어 있습니다.\r\n\r\n" + "기존 자료에 덮어쓰기 하시겠습니까?",
                                Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) != MessageBoxResult.OK)
                        {
                            // The check request has already been sent, so when the user declines
                            // to overwrite, a cancel request goes out for this premium ID. A
                            // failure here is only traced.
                            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapBook_cancel.php";
                            String param = "userinfo=" + mainWindow.ui.strPremiumID;

                            try
                            {
                                // The cancel reply is not examined; only an exception is traced.
                                mainWindow.si.GetHttpData(url, param, 1);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }

                            return;
                        }
                        else
                        {
                            upload = true;
                            // When overwriting, page numbering restarts at 0 even though the check
                            // request reported an earlier page count. Every later pageNum and
                            // scrappage value is index plus this value.
                            nPreviousUploadedScrapPageCount = 0;
                        }
                        break;
                    default:
                        // CheckScrapBook returns only -1, 0 or 1, and -1 has already returned
                        // above, so this branch is never taken.
                        break;
                }
            }

            if (!upload)
                return;

            // Screen rectangle of this window, used to centre the progress window over it. RECT
            // and GetWindowRect come from Util.
            RECT rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            // Cleared before the new progress thread starts, so a message sent before that thread
            // assigns the handle goes to IntPtr.Zero and not to a window from an earlier upload.
            send_param = IntPtr.Zero;

            // Centre of this window relative to its own corner. The progress thread adds it to the
            // screen corner and subtracts half the progress window's size.
            Point pt = new Point(this.ActualWidth / 2.0, this.ActualHeight / 2.0);
            // rt_window is a struct, so it is boxed here exactly once. The lock, the Wait and the
            // progress window's Tag must all use this one boxed copy; boxing it again would give a
            // different object that nothing pulses.
            object _lockobj = rt_window;

            // A new thread is created on every upload click. It is a foreground thread by default
            // and stays alive while Dispatcher.Run keeps looping.
            Thread newWindowThread = new Thread(new ThreadStart(ThreadStartingPoint));
            // WPF windows must be created on an STA thread, so the apartment is set before Start.
            newWindowThread.SetApartmentState(ApartmentState.STA);
            newWindowThread.Start();

            // Runs on its own STA thread with its own Dispatcher loop, so the progress window
            // keeps painting while the UI thread is blocked in MakeScrapArticleToFile and
            // Save5mzFile below.
            void ThreadStartingPoint()
            {
                ProgressWindow wndProgress = null;

                wndProgress = new ProgressWindow(1, "뷰어 등록을 위한 파일 저장중...", "", null);
                // Places the progress window's centre on this window's centre. For example, a
                // window at (100, 50) that is 800 by 600, with a 300 by 120 progress window, gives
                // Left 100 + 400 - 150 = 350 and Top 50 + 300 - 60 = 290.
                wndProgress.Left = rt_window.Left + (pt.X - wndProgress.Width / 2.0);
                wndProgress.Top = rt_window.Top + (pt.Y - wndProgress.Height / 2.0);
                wndProgress.WindowStartupLocation = WindowStartupLocation.Manual;
                wndProgress.Tag = _lockobj;
                wndProgress.Show();

                // The handle is written from the progress thread and read by the UI thread and by
                // the worker's progress handler. Every later progress, finish and close message
                // goes through SendMessage to this handle, which crosses threads.
                send_param = new WindowInteropHelper(wndProgress).Handle;
                // The window belongs to this same thread, so this SendMessage is handled as a
                // direct call and does not cross threads.
                Util.SendMessage(send_param, WM_PROGRESS_WINDOW_SET_MODE, (IntPtr)0, (IntPtr)0);

                // Blocks this thread in a message loop so the progress window keeps repainting.
                // The loop ends only when this thread's dispatcher is shut down.
                System.Windows.Threading.Dispatcher.Run();
            }

            // The boxed window rectangle doubles as the handshake lock; it is also stored in the
            // progress window's Tag, so both threads share the same object. Waits up to 2000 ms
            // for a pulse on it, and if none comes it logs a timeout and sends the close message.
            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_CLOSE, (IntPtr)0, (IntPtr)0);
                }
            }

            // Times the two file-building steps for the log only.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // File generation runs on the UI thread while the progress window runs on its own
            // thread; any failure closes the progress window before the message is shown.
            if (!MakeScrapArticleToFile())
            {
                // CLOSE is sent on this path because the main worker never starts here, so no
                // FINISH message will follow.
                Util.SendMessage(send_param, WM_PROGRESS_WINDOW_CLOSE, (IntPtr)0, (IntPtr)0);

                // Clears any application-wide cursor override before the dialog. Neither worker
                // has been started at this point.
                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("기사 저장 실패", Default.MESSAGEBOX_HEADER, true);

                return;
            }

            stopWatch.Stop();
            // Logged from the separate Elapsed components, so hours are dropped. For example, 65.3
            // seconds logs as "1:5 300".
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "[PUP] MakeScrapArticleToFile Time : " +
                stopWatch.Elapsed.Minutes + ":" + stopWatch.Elapsed.Seconds + " " + stopWatch.Elapsed.Milliseconds);

            // The stopwatch is not reset, so the logged archive time includes the article-file
            // time.
            stopWatch.Start();
            if (!Save5mzFile())
            {
                // Same cleanup as the article-file failure above. Neither worker has been started
                // yet.
                Util.SendMessage(send_param, WM_PROGRESS_WINDOW_CLOSE, (IntPtr)0, (IntPtr)0);

                Mouse.OverrideCursor = null;
                CustomMessageBox.Show("5mz 파일 저장 실패", Default.MESSAGEBOX_HEADER, true);

                return;
            }

            stopWatch.Stop();
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "[PUP] Save5mzFile Time : " +
                stopWatch.Elapsed.Minutes + ":" + stopWatch.Elapsed.Seconds + " " + stopWatch.Elapsed.Milliseconds);

            // Written only after both the article files and the archive have been saved.
            Log4NetUtil.ActionLogWriteToFile("E-008-B-0008");

            // Upload 전에 Memory 정리
            GC.Collect();

            // The archive upload is started before the main worker, so the two run at the same
            // time; the main worker waits for it only at its very end.
            StartUpload5mz();

            // Upload starts only after the article images and the archive file exist on disk,
            // since both workers read those files.
            StartUploadWorker();
        }

        #region BackgroundUploadWorker
        /// <summary>
        /// Creates the worker once and wires its handlers. A second upload from the same window
        /// reuses it without adding the handlers twice.
        /// </summary>
        void StartUploadWorker()
        {
            if (backgroundUploadWorker == null)
            {
                backgroundUploadWorker = new BackgroundWorker();
                backgroundUploadWorker.DoWork += BackgroundUploadWorker_DoWork;
                backgroundUploadWorker.RunWorkerCompleted += BackgroundUploadWorker_RunWorkerCompleted;
                backgroundUploadWorker.ProgressChanged += BackgroundUploadWorker_ProgressChanged;

                backgroundUploadWorker.WorkerReportsProgress = true;
                backgroundUploadWorker.WorkerSupportsCancellation = true;
            }

            // If a previous run is still busy, no new run starts and the state field is left
            // unchanged.
            if (backgroundUploadWorker.IsBusy != true)
            {
                backgroundUploadWorker.RunWorkerAsync(); // 백그라운드 작업 시작 이벤트 호출
                UploadWorkerState = 5555; // 수행 중
            }
        }

        /// <summary>
        /// Steps run strictly in order and stop at the first failure. The result "false:N" names
        /// the step, and the completion handler maps it to a state and message.
        /// </summary>
        private void BackgroundUploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // Each ReportProgress call is marshalled to the UI thread through the context captured
            // by RunWorkerAsync. The number is a step code that
            // BackgroundUploadWorker_ProgressChanged turns into caption text.
            worker.ReportProgress(0);

            if (!SendScrapFolder())
            {
                e.Result = "false:0";
                return;
            }

            worker.ReportProgress(1);

            if (!SendScrapAllPageXML())
            {
                e.Result = "false:1";
                return;
            }

            worker.ReportProgress(2);

            // Version 6 sends subtitles inside the article XML, so the separate subtitle request
            // is made only for older versions.
            if (mainWindow.ui.nPremiumVersion < 6)
            {
                if (!SendScrapSubTitle())
                {
                    e.Result = "false:2";
                    return;
                }
            }

            worker.ReportProgress(3);

            // CheckArticleCRC returns true without doing any work, so step 3 cannot fail.
            if (!CheckArticleCRC())
            {
                e.Result = "false:3";
                return;
            }

            worker.ReportProgress(4);

            // 신문 기사에 기사 내용이 없다면 서버에서 가져오도록
            Parallel.ForEach(scrapData.colScrapPage, sp =>
            {
                // Pages are processed concurrently, but each page's articles run one after another
                // inside that page's iteration.
                foreach (FennevelArticle da in sp.colScrapArticle)
                {
                    if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                    {
                        if (da.ParentArticle.strContents == "")
                        {
                            da.ParentArticle.GetPaperArticlesDataFromServerNoThread_V2(0);
                        }
                    }
                }
            });

            worker.ReportProgress(5);

            // Local start time, used only in the DB file name. The name is uploadDB_ followed by
            // the date and time as yyyyMMdd_HHmmss_, then the premium ID and .xml.
            DateTime dtStart = System.DateTime.Now;
            // The file name has a timestamp and the premium ID, so repeated uploads do not
            // overwrite each other's DB file.
            String filepath = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + "uploadDB_" + dtStart.ToString("yyyyMMdd_HHmmss_") + mainWindow.ui.strPremiumID + ".xml";

            // Below version 6 the page-by-page builder runs. Version 6 and above use the flat-list
            // builder, which also writes subtitle entries.
            if (mainWindow.ui.nPremiumVersion < 6)
            {
                if (!MakeDBXMLStringFile(filepath))
                {
                    e.Result = "false:5";
                    return;
                }
            }
            else
            {
                if (!MakeDBXMLStringFile_EX(filepath))
                {
                    e.Result = "false:5";
                    return;
                }
            }

            worker.ReportProgress(6);

            // Posts the DB file built just above. The file is sent together with its CRC.
            if (!UploadDBXMLString(filepath))
            {
                e.Result = "false:6";
                return;
            }

            worker.ReportProgress(7);

            // The serial path exists for a settings switch; it reports per-article progress, while
            // the parallel path does not.
            if (mainWindow.setting.PremiumUploadArticleFileParallelDisable)
            {
                if (!UploadArticleFile(worker))
                {
                    e.Result = "false:7";
                    return;
                }
            }
            else
            {
                if(!UploadArticleFileParallel())
                {
                    e.Result = "false:7";
                    return;
                }
            }

            // Step 8 has no work of its own here; the archive upload runs in its own worker and is
            // awaited after step 10.
            worker.ReportProgress(8);

            // Codes 9 and 10 show the same caption with different counters. Step 9 covers the
            // finish request and step 10 covers the resize and the archive wait.
            worker.ReportProgress(9);

            // SendFinishMessage sends the book number that CheckScrapBook stored and then clears
            // it, so it must come after every step that needs that number.
            if (!SendFinishMessage())
            {
                e.Result = "false:9";
                return;
            }

            worker.ReportProgress(10);

            // Its result is ignored, so a failed thumbnail resize does not fail the upload.
            ResizeArticleThm();

            // Spins in 10 ms steps until the separate archive-upload worker reports completion.
            // That flag is set in that worker's RunWorkerCompleted, which runs on the UI thread;
            // the wait here is on the background thread, so the UI thread stays free to set it.
            do
            {
                Thread.Sleep(10);
            } while (IsUpload5mzFinish == false);

            // An archive failure is reported as step 8, but it is checked only after steps 9 and
            // 10 have already succeeded on the server.
            if (IsUpload5mzFail)
            {
                e.Result = "false:8";
                return;
            }

            // The completion handler treats only this exact string as success.
            e.Result = "true";
        }

        /// <summary>
        /// Runs on the UI thread. It turns each step code into a caption and sends it to the
        /// progress window with SendMessage. Because that window lives on another thread,
        /// SendMessage blocks until the progress thread has handled the message.
        /// </summary>
        private void BackgroundUploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string strProgressText = "";
            string strProgressText1 = "";
            switch (e.ProgressPercentage)
            {
                case 0:
                    strProgressText = "폴더 정보 전송중... (1/11)";

                    // Each message allocates an unmanaged UTF-16 copy that is passed as a pointer
                    // to the progress window; this method does not free it.
                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 1:
                    strProgressText = "페이지 정보 전송중... (2/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 2:
                    strProgressText = "소제목 정보 전송중... (3/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 3:
                    strProgressText = "기사 CRC 확인중... (4/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 4:
                    strProgressText = "기사 내용 확인중... (5/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 5:
                    strProgressText = "기사 정보 생성중... (6/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 6:
                    strProgressText = "기사 정보 전송중... (7/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 7:
                    strProgressText = "기사 파일 전송중... (8/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);

                    break;
                case 8:
                    strProgressText = "스크랩 편집 저장 파일 전송중... (9/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 9:
                    // Shares its caption text with code 10; only the counter differs.
                    strProgressText = "뷰어 등록 최종 확인중... (10/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
                case 10:
                    strProgressText = "뷰어 등록 최종 확인중... (11/11)";

                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;

                // Code 70 is outside the 0–10 step range and is used only for per-article
                // progress; an empty UserState sends the step text alone.
                case 70:
                    strProgressText = "기사 파일 전송중... (8/11)";
                    strProgressText1 = e.UserState as string;

                    // With a non-empty article line, lParam carries a second unmanaged string.
                    // Without one, lParam is IntPtr.Zero, as it is for the plain step codes.
                    if (strProgressText1 != null && strProgressText1 != "")
                        Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), Marshal.StringToHGlobalUni(strProgressText1));
                    else
                        Util.SendMessage(send_param, WM_PROGRESS_WINDOW_MESSAGE, Marshal.StringToHGlobalUni(strProgressText), IntPtr.Zero);
                    break;
            }

        }

        /// <summary>
        /// UploadWorkerState: -1 before start, 5555 while running, 0–9 for the failed step, 1111
        /// done, 8888 error, 9999 cancelled.
        /// </summary>
        private void BackgroundUploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Resets the application-wide cursor override before any dialog appears.
            Mouse.OverrideCursor = null;

            // The finish message is sent on every outcome, before any dialog, so the progress
            // window stops before the result is shown.
            Util.SendMessage(send_param, WM_PROGRESS_WINDOW_FINISH, (IntPtr)0, (IntPtr)0);

            // Checked first because reading e.Result after a cancellation throws
            // InvalidOperationException.
            if (e.Cancelled)
            {
                UploadWorkerState = 9999;
                CustomMessageBox.Show("뷰어 등록이 취소되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);

            }
            else if (e.Result == null)
            {
                if (e.Error != null)
                {
                    // HResult is printed as eight uppercase hex digits without the "0x" prefix
                    // that the other log lines add.
                    String strLogMessage = "BackgroundUploadWorker() Error Mgs: " + e.Error.Message + " (code : " + e.Error.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.Error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.Error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.Error.TargetSite);
                }

                UploadWorkerState = 8888;
                CustomMessageBox.Show("뷰어 등록 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
            }
            else if(!(e.Result is string))
            {
                if (e.Error != null)
                {
                    String strLogMessage = "BackgroundUploadWorker() Error Mgs: " + e.Error.Message + " (code : " + e.Error.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + e.Error.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + e.Error.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + e.Error.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + e.Error.TargetSite);
                }

                UploadWorkerState = 8888;
                CustomMessageBox.Show("뷰어 등록 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
            }
            else
            {
                string result = e.Result as string;

                // Each "false:N" code sets the state to N and shows the message for that step. For
                // example, "false:6" sets the state to 6 and reports that the article information
                // failed to send.
                if (result != "true")
                {
                    if (result == "false:0")
                    {
                        UploadWorkerState = 0;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(폴더 정보 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:1")
                    {
                        UploadWorkerState = 1;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(페이지 정보 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:2")
                    {
                        UploadWorkerState = 2;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(소제목 정보 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:3")
                    {
                        UploadWorkerState = 3;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(기사 CRC 확인 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:4")
                    {
                        UploadWorkerState = 4;
                    }
                    else if (result == "false:5")
                    {
                        UploadWorkerState = 5;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(기사 정보 생성 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:6")
                    {
                        UploadWorkerState = 6;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(기사 정보 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:7")
                    {
                        UploadWorkerState = 7;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(기사 파일 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:8")
                    {
                        UploadWorkerState = 8;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(스크랩 편집 저장 파일 전송 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else if (result == "false:9")
                    {
                        UploadWorkerState = 9;
                        CustomMessageBox.Show("뷰어 등록 실패\r\n(뷰어 등록 최종 확인 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                    else
                    {
                        // Any unrecognised string falls back to the generic failure state and
                        // message.
                        UploadWorkerState = 8888;
                        CustomMessageBox.Show("뷰어 등록 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                    }
                }
                else
                {
                    UploadWorkerState = 1111;
                    
                    // Only success also closes the progress window explicitly, before the window
                    // itself closes.
                    Util.SendMessage(send_param, WM_PROGRESS_WINDOW_CLOSE, (IntPtr)0, (IntPtr)0);

                    CustomMessageBox.Show("뷰어 등록이 완료되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);

                    try
                    {
                        // Setting DialogResult throws when the window was not shown as a dialog;
                        // that is traced, and the window still closes.
                        DialogResult = true;
                    }
                    catch (Exception exception)
                    {
                        Trace.WriteLine(exception.ToString());
                    }

                    // Closing raises Window_Closing, which copies the date and book back into the
                    // public fields.
                    Close();
                }
            }
        }

        private void btnCancelUpload_Click(object sender, RoutedEventArgs e)
        {
            // 특정 작업을 하는 도중에..
            if (backgroundUploadWorker.IsBusy)
            {
                // Cancellation is only a request. DoWork never checks CancellationPending, so the
                // steps still run to their end.
                backgroundUploadWorker.CancelAsync(); // 백그라운드 작업 중지. 이 작업이 없으면 백그라운드는 계속 수행
            }
        }
        #endregion

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Called on the UI thread by buttonUpload_Click, and it blocks there until the server
        /// answers. Its writes to strScrapBookNo and nPreviousUploadedScrapPageCount feed the later
        /// upload steps.
        /// </summary>
        private int CheckScrapBook()
        {
            // The first request both checks for the book and sends its layout settings and
            // keywords. The result code decides which confirmation dialog the caller shows.
            int outValue = -1; // 0 신규등록, 1 재등록, -1 실패

            // Fixed layout values sent unchanged with every check request.
            String resizeString = "0";
            String rectString = "0.0.560.792";
            String zoomString = "0";
            String isUse = "1";

            // Plain HTTP to the address in strFtpAddr. The same base address is used for most
            // endpoints in this window.
            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapBook_v5.php";
            String param = "";
            param = param + "sizePaper=" + resizeString;
            param = param + "&rectPaper=" + rectString;
            param = param + "&zoom=" + zoomString;
            param = param + "&scrapDate=" + curSelectedDate;
            param = param + "&newsMe=" + curSelectedScrapBookID;
            param = param + "&userinfo=" + mainWindow.ui.strPremiumID;
            param = param + "&isUse=" + isUse;
            // version carries the premium version number and sm_version the application version,
            // so the server sees both.
            param = param + "&version=" + mainWindow.ui.nPremiumVersion.ToString();
            param = param + "&sm_version=" + mainWindow.ApplicationVersionInfo;

            // Keywords are sent only for versions above 5. The value was saved from the text box
            // just before this call.
            if (mainWindow.ui.nPremiumVersion > 5)
            {
                param = param + "&keywords=" + HttpUtility.UrlEncode(mainWindow.setting.PremiumHighlightKeywords);
            }

            param = param + "&ExInfo=" + HttpUtility.UrlEncode(ScrapExInfo);
            // A fresh GUID on every request means no two requests carry the same parameter string.
            // The same dummy field appears in most requests below.
            param = param + "&dummy=" + new Util().MakeGUID();

            try
            {
                string strRet = mainWindow.si.GetHttpData(url, param, 1);

                // A null or empty reply counts as a failed check, just like an exception.
                if (strRet == null || strRet == "")
                {
                    outValue = -1;
                }
                else
                {
                    // Double colons are collapsed before splitting. For example, "update::34::5"
                    // becomes "update:34:5", giving book number "34" and 5 pages already uploaded;
                    // "insert::12" gives book number "12".
                    String[] arrStr = strRet.Replace("::", ":").Split(new char[] { ':' });

                    // The reply is checked for "insert:" before "update:". A reply that contains
                    // neither leaves outValue at -1, and the caller then stops without a message.
                    if (strRet.IndexOf("insert:") > -1)
                    {
                        outValue = 0;
                        // A reply with nothing after the colon gives an empty book number, not an
                        // exception, because the split still yields two parts.
                        strScrapBookNo = arrStr[1];
                    }
                    else if (strRet.IndexOf("update:") > -1)
                    {
                        outValue = 1;
                        strScrapBookNo = arrStr[1];
                        // Int32.Parse throws on a missing or non-numeric page count. The catch
                        // below turns that into -1, and strScrapBookNo may already hold the new
                        // number by then.
                        nPreviousUploadedScrapPageCount = Int32.Parse(arrStr[2]);
                    }
                }
            }
            catch (Exception ex)
            {
                outValue = -1;

                Trace.WriteLine(ex.Message);
                return -1;
            }
            return outValue;
        }

        /// <summary>
        /// Step 0: registers one folder with the fixed ID 1000, named after the first media
        /// category, for the captured date and book. Only a reply containing "success" counts as
        /// success.
        /// </summary>
        private bool SendScrapFolder()
        {
            string strCategory = "1000";

            // The name is converted to system ANSI code-page bytes and then URL-encoded, so the
            // server receives code-page bytes, not UTF-8.
            String section_name = HttpUtility.UrlEncode(Encoding.Default.GetBytes(mainWindow.pi.FirstMediaCategoryName));

            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_folder_v2.php";
            String param = "scrapDate=" + curSelectedDate;
            param = param + "&newsMe=" + curSelectedScrapBookID;
            param = param + "&folderID=" + strCategory;
            param = param + "&folderName=" + section_name;
            param += "&FS=0";
            param = param + "&userinfo=" + mainWindow.ui.strPremiumID;

            try
            {
                // Uses a ServerInfo clone, as most worker-thread requests here do, so this call
                // does not share the main instance.
                string strRet = mainWindow.si.Clone().GetHttpData(url, param, 1);

                if (strRet == null || strRet == "")
                {
                    return false;
                }
                else if (strRet.IndexOf("success") > -1)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends one request per page, plus an extra first one using the first page's rotation and
        /// the bare previous page count. Any failed request makes the result false, but the loop
        /// continues.
        /// </summary>
        private bool SendScrapPages()
        {
            // Reads the calendar and combo directly instead of the captured fields, so this method
            // has to run on the UI thread.
            string szCurDate = this.dnSelectedDate.FocusedDate.ToString("yyyyMMdd");
            string szScrapMe = this.comboScrapBook.SelectedItem.ToString();
            String cat = dicCategoryID[szScrapMe];

            bool bRetFinal = true;
            bool bRequested = false;

            foreach (ScrapPage sp in scrapData.colScrapPage)
            {
                // bRequested makes the extra first request run exactly once, just before the first
                // page's own request.
                if (!bRequested)
                {
                    bRequested = true;

                    String url2 = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapPage_v2.php";
                    String param2 = "scrapDate=" + szCurDate;
                    param2 = param2 + "&newsMe=" + cat;
                    param2 = param2 + "&rotateInfo=" + sp.nRotate.ToString();
                    param2 = param2 + "&pageNum=" + nPreviousUploadedScrapPageCount.ToString();
                    param2 = param2 + "&userinfo=" + mainWindow.ui.strPremiumID;
                    param2 = param2 + "&dummy=" + new Util().MakeGUID();

                    try
                    {
                        string strRet2 = mainWindow.si.GetHttpData(url2, param2, 1);

                        if (strRet2 == null || strRet2 == "")
                            bRetFinal = false;
                        else if (strRet2.IndexOf("success") <= -1)
                            bRetFinal = false;
                    }
                    catch (Exception ex)
                    {
                        bRetFinal = false;

                        Trace.WriteLine(ex.Message);
                    }
                }

                String strRotateInfo = sp.nRotate.ToString();

                String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapPage_v2.php";
                String param = "scrapDate=" + szCurDate;
                param = param + "&newsMe=" + cat;
                param = param + "&rotateInfo=" + strRotateInfo;
                // For example, index "2" with an offset of 5 gives pageNum 7. A non-numeric index
                // makes Int32.Parse throw out of the method, because this line sits outside the
                // try.
                param = param + "&pageNum=" + (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString();
                param = param + "&userinfo=" + mainWindow.ui.strPremiumID;
                param = param + "&dummy=" + new Util().MakeGUID();

                try
                {
                    string strRet = mainWindow.si.GetHttpData(url, param, 1);

                    if (strRet == null || strRet == "")
                        bRetFinal = false;
                    else if (strRet.IndexOf("success") <= -1)
                        bRetFinal = false;
                }
                catch (Exception ex)
                {
                    bRetFinal = false;

                    Trace.WriteLine(ex.Message);
                }
            }
            return bRetFinal;
        }

        /// <summary>
        /// Before the pages, one extra row is sent using the first page's rotation with pageNum
        /// equal to the previous page count, as in SendScrapPages. Indexing [0] throws on an empty
        /// page list.
        /// </summary>
        private bool SendScrapPagesParallel()
        {
            bool bRet = true;

            if (scrapData.colScrapPage[0] != null)
            {
                ScrapPage sp = scrapData.colScrapPage[0];

                String url2 = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapPage_v2.php";
                String param2 = "scrapDate=" + curSelectedDate;
                param2 = param2 + "&newsMe=" + curSelectedScrapBookID;
                param2 = param2 + "&rotateInfo=" + sp.nRotate.ToString();
                param2 = param2 + "&pageNum=" + nPreviousUploadedScrapPageCount.ToString();
                param2 = param2 + "&userinfo=" + mainWindow.ui.strPremiumID;
                param2 = param2 + "&dummy=" + new Util().MakeGUID();

                try
                {
                    string strRet2 = mainWindow.si.Clone().GetHttpData(url2, param2, 1);

                    if (strRet2 == null || strRet2 == "")
                        bRet = false;
                    else if (strRet2.IndexOf("success") <= -1)
                        bRet = false;
                }
                catch (Exception ex)
                {
                    bRet = false;

                    Trace.WriteLine(ex.Message);
                }
            }

            if (!bRet)
                return bRet;

            // Each page request runs on a pool thread. bRet is shared across those threads and is
            // only ever set to false there.
            Parallel.ForEach(scrapData.colScrapPage, sp =>
            {
                String strRotateInfo = sp.nRotate.ToString();

                String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapPage_v2.php";
                String param = "scrapDate=" + curSelectedDate;
                param = param + "&newsMe=" + curSelectedScrapBookID;
                param = param + "&rotateInfo=" + strRotateInfo;
                param = param + "&pageNum=" + (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString();
                param = param + "&userinfo=" + mainWindow.ui.strPremiumID;
                param = param + "&dummy=" + new Util().MakeGUID();

                try
                {
                    // The parallel requests pass a 10000 timeout, which the single request above
                    // does not.
                    string strRet = mainWindow.si.Clone().GetHttpData(url, param, 1, false, 10000);

                    if (strRet == null || strRet == "")
                        bRet = false;
                    else if (strRet.IndexOf("success") <= -1)
                        bRet = false;
                }
                catch (Exception ex)
                {
                    bRet = false;

                    Trace.WriteLine(ex.Message);
                }
                // Each page task pauses 10 ms after its request before finishing.
                Thread.Sleep(10);
            });

            return bRet;
        }

        /// <summary>
        /// Version ≥ 5 page list: all pages are sent in one XML file. As in the request form, the
        /// first page is also listed once with pageNum "0".
        /// </summary>
        private bool SendScrapAllPageXML()
        {
            bool bRet = true;

            // The page list is saved to the temp folder under a GUID name and then posted as a
            // file.
            string Filepath = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".xml";
            // GUID names rarely collide; when one does, "_1" is appended.
            if (File.Exists(Filepath))
            {
                Filepath = Filepath.Replace(".xml", "_1.xml");
            }

            try
            {
                XmlUtil xmlUtil = new XmlUtil();

                var xmlDoc = new System.Xml.XmlDocument();

                XmlProcessingInstruction myPI = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                xmlDoc.AppendChild(myPI);

                var root = xmlDoc.CreateElement("root");
                xmlDoc.AppendChild(root);

                // scrapDate and newsMe appear once under the root, and one scrapPage element per
                // page follows them.
                xmlUtil.ParentNodeToAddXmlNodeElement("scrapDate", curSelectedDate, xmlDoc.DocumentElement, xmlDoc);
                xmlUtil.ParentNodeToAddXmlNodeElement("newsMe", curSelectedScrapBookID, xmlDoc.DocumentElement, xmlDoc);

                bool bMakedFirst = false;

                // Pages are written in collection order, each with its rotation and its shifted
                // page number.
                foreach (ScrapPage sp in scrapData.colScrapPage)
                {
                    if (!bMakedFirst)
                    {
                        bMakedFirst = true;

                        XmlNode nodeRotateInfo = xmlDoc.CreateNode(XmlNodeType.Element, "rotateInfo", null);
                        nodeRotateInfo.InnerText = sp.nRotate.ToString();
                        XmlNode nodePageNum = xmlDoc.CreateNode(XmlNodeType.Element, "pageNum", null);
                        nodePageNum.InnerText = "0";
                        XmlNode nodeScrapPage = xmlDoc.CreateNode(XmlNodeType.Element, "scrapPage", null);

                        nodeScrapPage.AppendChild(nodeRotateInfo);
                        nodeScrapPage.AppendChild(nodePageNum);

                        xmlDoc.DocumentElement.AppendChild(nodeScrapPage);
                    }

                    {
                        XmlNode nodeRotateInfo = xmlDoc.CreateNode(XmlNodeType.Element, "rotateInfo", null);
                        nodeRotateInfo.InnerText = sp.nRotate.ToString();
                        XmlNode nodePageNum = xmlDoc.CreateNode(XmlNodeType.Element, "pageNum", null);
                        // Page numbers are shifted by the count already on the server, so appended
                        // pages follow the existing ones.
                        nodePageNum.InnerText = (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString();
                        XmlNode nodeScrapPage = xmlDoc.CreateNode(XmlNodeType.Element, "scrapPage", null);

                        nodeScrapPage.AppendChild(nodeRotateInfo);
                        nodeScrapPage.AppendChild(nodePageNum);

                        xmlDoc.DocumentElement.AppendChild(nodeScrapPage);
                    }
                }
                // Any failure while building or saving returns false before the upload is
                // attempted.
                xmlDoc.Save(Filepath);
            }
            catch (Exception ex)
            {
                String strLogMessage = "SendScrapAllPageXML() XML Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                Trace.WriteLine(ex.Message);
                return false;
            }

            // Stops here if the save raised no error but no file exists, so UploadFile never gets
            // a missing path.
            if (!File.Exists(Filepath))
            {
                return false;
            }

            try
            {
                String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_scrapPage_v3.php";
                String param = "userinfo=" + mainWindow.ui.strPremiumID;
                param = param + "&dummy=" + new Util().MakeGUID();

                // Posted through a ServerInfo clone; only a reply containing "success" counts as
                // success.
                string strRet = mainWindow.si.Clone().UploadFile(url, param, Filepath, "xml", "xml", "", null, false);

                if(strRet == null || strRet == "")
                {
                    bRet = false;
                }
                else if(strRet.IndexOf("success") <= -1)
                {
                    bRet = false;
                }
            }
            catch (Exception ex)
            {
                bRet = false;

                String strLogMessage = "SendScrapAllPageXML() Send Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Used only below version 6. Unless appending, existing subtitles for the date and book
        /// are deleted first.
        /// </summary>
        private bool SendScrapSubTitle()
        {
            bool bRet = true;

            // The delete request and every subtitle request go to the same endpoint; the delete
            // differs only by carrying delete=1.
            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_v2/vm_sTitleInfo_v2.php";
            String param = "scrapDate=" + curSelectedDate;
            param = param + "&scrapMe=" + curSelectedScrapBookID;

            if (!bAppend)
            {
                param += "&delete=1";
                param = param + "&userinfo=" + mainWindow.ui.strPremiumID;
                param = param + "&dummy=" + new Util().MakeGUID();

                try
                {
                    string strRet = mainWindow.si.Clone().GetHttpData(url, param, 1);

                    if (strRet == null || strRet == "")
                        bRet = false;
                    else if (strRet.IndexOf("success") <= -1)
                        bRet = false;
                }
                catch (Exception ex)
                {
                    bRet = false;

                    Trace.WriteLine(ex.Message);
                }
            }

            int nCount = 0;

            // Walks the flat article list held by the owner window's scrapData, in that list's
            // order.
            ObservableCollection<FennevelArticle> col = mainWindow.scrapData.colOnScrapPageArticle;

            foreach (FennevelArticle da in col)
            {
                if (da.ParentArticle.nArticleMode != ArticleMode.SubTitle)
                {
                    // offset counts the non-subtitle articles seen so far, so each subtitle is
                    // placed before the next article's position.
                    nCount += 1;
                    continue;
                }

                String title = da.ParentArticle.strTitle;
                String appendStr = "";

                if (bAppend)
                    appendStr = "&appendBefore=10";

                // param is rebuilt from scratch for each subtitle, so the delete flag from the
                // first request is not carried over.
                param = "scrapDate=" + curSelectedDate;
                param = param + "&scrapMe=" + curSelectedScrapBookID;

                Encoding encCust = Encoding.Default;

                // Subtitle and folder names are converted to system ANSI code-page bytes before
                // URL encoding, matching the folder request in step 0.
                byte[] tmp = encCust.GetBytes(title);
                param = param + "&subtitle=" + HttpUtility.UrlEncode(tmp);

                byte[] tmp2 = encCust.GetBytes(mainWindow.pi.FirstMediaCategoryName);
                param = param + "&folderName=" + HttpUtility.UrlEncode(tmp2);
                // For example, with articles A and B followed by a subtitle, and a previous page
                // count of 0, the subtitle is sent with offset=2.
                param = param + "&offset=" + (nCount + nPreviousUploadedScrapPageCount).ToString();
                param = param + "&folderID=" + mainWindow.pi.FirstMediaCategoryID;
                param = param + "&userinfo=" + mainWindow.ui.strPremiumID;
                param = param + "&dummy=" + new Util().MakeGUID();
                param = param + appendStr;

                // Unlike the other requests, an exception here is not caught in this method and
                // reaches the worker's error path.
                string strRet = mainWindow.si.Clone().GetHttpData(url, param, 1);

                // Replies are traced only when the login ID equals this literal value.
                if (mainWindow.ui.strID == "sampleuser")
                    Trace.WriteLine(strRet);

                // Only the exact replies "success::insert" and "failed::" change the result. Any
                // other reply, including an empty one, leaves the previous value, and the last
                // subtitle decides.
                if ("success::insert" == strRet)
                {
                    bRet = true;
                }
                else if ("failed::" == strRet)
                {
                    bRet = false;
                }
            }
            return bRet;
        }

        private bool CheckArticleCRC()
        {
            return true;
        }

        /// <summary>
        /// Runs on the UI thread before the workers start. For each article it chooses server-side
        /// header XML, a local header image or the default scrap image, and records the choice in
        /// ServerMakeEnable, HeaderInfoString and ArticleInfoHeaderImagFilePath. The article-file
        /// uploaders later read those values to decide what to send for each article.
        /// </summary>
        private bool MakeScrapArticleToFile()
        {
            // bRet is set to false when an exception is thrown inside, so the caller stops.
            bool bRet = true;

            Window wnd = new Window();

            try
            {
                // Cleared first, so a path from an earlier upload cannot be reused when this run
                // writes no header XML.
                ScrapArticleImageMakeXMLFilePath = "";

                String filepath = mainWindow.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".xml";

                XmlUtil xmlUtil = new XmlUtil();

                var xmlDoc = new System.Xml.XmlDocument();

                XmlProcessingInstruction myPI = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                xmlDoc.AppendChild(myPI);

                // HeaderInfoToXML appends each article's header entry under this root.
                var root = xmlDoc.CreateElement("Fennevel");

                XmlNode nFennevel = xmlDoc.AppendChild(root);

                int nInsertCount = 0;

                // Pages are visited in collection order, and each page's articles in their stored
                // order.
                foreach (ScrapPage sp in scrapData.colScrapPage)
                {
                    foreach (FennevelArticle da in sp.colScrapArticle)
                    {
                        // An article counts as split when it has a non-empty cut rectangle, a
                        // single cut rectangle with nonzero size, or more than one cut rectangle.
                        bool bSplitArticle = false;

                        // Rect(0,0,0,0) means "not cut". Any other value, even one with zero size
                        // but a nonzero offset, counts as split.
                        if (da.rectArticleCut != new Rect(0, 0, 0, 0))
                            bSplitArticle = true;

                        if (!bSplitArticle && da.colCuttedRect.Count == 1)
                        {
                            if (da.colCuttedRect[0].Width != 0 && da.colCuttedRect[0].Height != 0)
                            {
                                bSplitArticle = true;
                            }
                        }
                        else if (da.colCuttedRect.Count > 1)
                        {
                            bSplitArticle = true;
                        }

                        bool bSaved = false;
                        bool bServerMaked = false;

                        // Reset for every article, so flags and header data from a previous upload
                        // do not carry into this one.
                        da.ServerMakeEnable = false;
                        da.HeaderInfoString = "";
                        da.HeaderHeightImgPixel = 0;

                        if (mainWindow.setting.PremiumUploadHeaderFileEnable || mainWindow.setting.PremiumUploadHeaderServerMakeEnable)
                        {
                            // Header generation applies only to uncut paper articles without
                            // merged children that show their header data, and only to serials of
                            // exactly 18 characters.
                            if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle && !bSplitArticle && da.colFennevelArticle.Count == 0 && da.bShowFennevelArticleData)
                            {
                                if (da.ParentArticle.strSerial.Length == 18)
                                {
                                    // Server-side header generation is preferred. A local header
                                    // image file is made only when the server route was not taken
                                    // for this article.
                                    if (mainWindow.setting.PremiumUploadHeaderServerMakeEnable && da.HeaderInfoToXML(xmlDoc, nFennevel))
                                    {
                                        da.ServerMakeEnable = true;
                                        bServerMaked = true;

                                        nInsertCount += 1;
                                    }

                                    if (bServerMaked == false && mainWindow.setting.PremiumUploadHeaderFileEnable && da.SaveArticleHeaderToImageFile())
                                    {
                                        bSaved = true;
                                    }
                                }
                            }
                        }

                        // Articles with no header go through the default scrap image, except
                        // online, user and broadcast articles when original-image upload is on;
                        // those are uploaded later as HTML plus image.
                        if (!bServerMaked && !bSaved)
                        {
                            // Cleared so the upload step does not pick up a header image path from
                            // an earlier run.
                            da.ArticleInfoHeaderImagFilePath = "";

                            if (mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable && (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle))
                            {

                            }
                            else
                            {
                                da.MakeDefaultScrapImageFile(false, false, true, false, 90);
                            }
                        }
                    }
                }

                // Reached only when the loops complete. On the error path, the catch below closes
                // the window instead.
                wnd.Close();
                if (wnd != null)
                    wnd = null;

                // The header XML is saved only if at least one article was added. An empty path
                // tells the upload step to skip the server-side header request.
                if (nInsertCount > 0)
                {
                    // The header XML is saved under a GUID name in the temp folder and posted
                    // later by the article-file upload step.
                    xmlDoc.Save(filepath);

                    if (File.Exists(filepath))
                    {
                        ScrapArticleImageMakeXMLFilePath = filepath;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                bRet = false;

                if (wnd != null)
                {
                    wnd.Close();
                    wnd = null;
                }
            }
            // Forces a collection after rendering many article images, before the archive is
            // saved.
            GC.Collect();
            return bRet;
        }

        /// <summary>
        /// The legacy text format writes each field as "key=value=". Every '&amp;' later becomes a
        /// line break, and a "★☆=★☆" line separates records.
        /// </summary>
        private bool MakeDBTextFile(String filepath)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // Fields are built by string concatenation. Each field has the form "&key=value=", for
            // example "&zorder=3=". Each '&' later becomes CRLF, so every field ends up on its own
            // line.
            String dbMakeStr = "";

            foreach (ScrapPage sp in scrapData.colScrapPage)
            {
                try
                {
                    // Articles are copied into a list and sorted by list order, just as in the XML
                    // builder.
                    List<FennevelArticle> list = new List<FennevelArticle>();

                    foreach (FennevelArticle da in sp.colScrapArticle)
                    {
                        list.Add(da);
                    }

                    list.Sort(new FennevelArticleOrderInListComparer());

                    foreach (FennevelArticle da in list)
                    {
                        int articleType = 0;

                        String str = "";
                        // Every record starts with insert_real_name carrying the article GUID,
                        // with no Base64 or URL encoding.
                        str = "insert_real_name=2;" + da.strGUID + ";=";

                        dbMakeStr += str;

                        // In this text format, paper and cropped paper articles get type 1 and
                        // every other type gets 3. Online, user and broadcast articles also write
                        // category, media name and time fields.
                        switch (da.ParentArticle.nArticleMode)
                        {
                            case ArticleMode.PaperArticle:
                            case ArticleMode.CropPaperArticle:
                                articleType = 1;
                                break;
                            case ArticleMode.OnlineArticle:
                            case ArticleMode.UserMakeArticle:
                            case ArticleMode.AirNewsArticle:
                                {
                                    String category = HttpUtility.UrlEncode(Encoding.Default.GetBytes(mainWindow.pi.FirstMediaCategoryName));
                                    str = "&category_name=" + category + "=";
                                    dbMakeStr += str;

                                    String medianame = HttpUtility.UrlEncode(Encoding.Default.GetBytes(da.medianame_table.Trim()));

                                    str = "&media_name=" + medianame + "=";
                                    dbMakeStr += str;

                                    Encoding enc = Encoding.Default;

                                    String newsTime = da.ParentArticle.strOnlineArticleDateTime;
                                    if (newsTime == "")
                                        newsTime = da.date_table;

                                    if (newsTime != "")
                                    {
                                        String newsTimeStr = HttpUtility.UrlEncode(enc.GetBytes(newsTime.Trim()));

                                        str = "&newsTime=" + newsTimeStr + "=";
                                        dbMakeStr += str;
                                    }
                                    articleType = 3;
                                }
                                break;
                            case ArticleMode.ImageArticle:
                            case ArticleMode.TextBoxArticle:
                            case ArticleMode.AefCompatibleArticle:
                                {
                                    if (da.medianame_table != "글상자" && da.medianame_table != "이미지")
                                    {
                                        String medianame = HttpUtility.UrlEncode(Encoding.Default.GetBytes(da.medianame_table.Trim()));
                                        str = "&media_name=" + medianame + "=";
                                        dbMakeStr += str;
                                    }

                                    Encoding enc = Encoding.Default;

                                    String newsTime = da.date_table;
                                    if (newsTime != "")
                                    {
                                        String newsTimeStr = HttpUtility.UrlEncode(enc.GetBytes(newsTime.Trim()));

                                        str = "&newsTime=" + newsTimeStr + "=";
                                        dbMakeStr += str;
                                    }
                                    articleType = 3;
                                }
                                break;
                            default:
                                articleType = 3;
                                break;
                        }

                        // scrappage is the page index shifted by the previous page count, while
                        // pageName below keeps the raw index.
                        str = "&scrappage=" + (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString() + "=";
                        dbMakeStr += str;

                        str = "&news_me=" + curSelectedScrapBookID + "=";
                        dbMakeStr += str;

                        str = "&zorder=" + da.nZOrder.ToString() + "=";
                        dbMakeStr += str;

                        int paddingSize = 2;

                        // Uses the same 346-pixel span and rotation rule as the XML builders, so
                        // the rect values match between the two formats.
                        double scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeWidth;

                        if (sp.nRotate == 1)
                        {
                            scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeHeight;
                        }

                        // Same rect formula as the XML builder, written here as "&rect=l,t,r,b=".
                        switch (da.nRotateArticle)
                        {
                            case 0:
                            case 2:
                                str = "&rect=" + ((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString() + "," +
                                                ((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString() + "," +
                                                ((int)((da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale)).ToString() + "," +
                                                ((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString() + "=";
                                break;
                            case 1:
                            case 3:
                                str = "&rect=" + ((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString() + "," +
                                                ((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString() + "," +
                                                ((int)(da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString() + "," +
                                                ((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale).ToString() + "=";
                                break;
                        }

                        dbMakeStr += str;

                        str = "&pageName=" + sp.index.ToString() + "=";
                        dbMakeStr += str;

                        // news_date ends with two '=' characters, unlike the other fields.
                        str = "&news_date=" + curSelectedDate + "=" + "=";
                        dbMakeStr += str;

                        String szCategory = HttpUtility.UrlEncode(Encoding.Default.GetBytes(da.category_table.Trim()));

                        str = "&news_group=" + szCategory + "=";
                        dbMakeStr += str;


                        str = "&articleGamma=0.000000=";
                        dbMakeStr += str;


                        str = "&paperGamma=" + "-100.000000" + "=";
                        dbMakeStr += str;


                        str = "&isGammaOn=" + "0" + "=";
                        dbMakeStr += str;


                        str = "&align=" + "0" + "=";
                        dbMakeStr += str;


                        str = "&isFullsize=" + "0" + "=";
                        dbMakeStr += str;


                        str = "&articleType=" + articleType.ToString() + "=";
                        dbMakeStr += str;


                        str = "&whSize=" + da.ParentArticle.sizeOrgArticlePixel.Width + "," + da.ParentArticle.sizeOrgArticlePixel.Height + "=";
                        dbMakeStr += str;


                        str = "&folder=1000=";
                        dbMakeStr += str;


                        String szTitle = HttpUtility.UrlEncode(Encoding.Default.GetBytes(da.title_table.Trim()));

                        str = "&news_title=" + szTitle + "=";
                        dbMakeStr += str;


                        str = "&guid=" + da.strGUID + "=";
                        dbMakeStr += str;

                        str = "&article_serial=" + da.ParentArticle.strSerial + "=";
                        dbMakeStr += str;


                        str = "&userinfo=" + mainWindow.ui.strPremiumID + "=";
                        dbMakeStr += str;

                        // The argument is true when highlights are enabled. Its output is appended
                        // as is, before the article area field.
                        str = da.MakePremiumText(!mainWindow.setting.bHighlightPremiumUploadDisable);
                        dbMakeStr += str;


                        str = "&articleArea=" + "=";
                        // articleArea stays empty for every type other than 1. For paper articles
                        // it becomes "area|WxH|0|0".
                        if (articleType == 1)
                        {
                            try
                            {
                                String szAreaStr = da.ParentArticle.PaperArticleRealArea + "|" + da.ParentArticle.PaperArticleRealWidth + "x" + da.ParentArticle.PaperArticleRealHeight + "|" + "0|0";
                                str = "&articleArea=" + szAreaStr + "=";
                            }
                            catch (Exception ex)
                            {
                                str = "&articleArea=" + "=";

                                Trace.WriteLine(ex.Message);
                            }
                        }

                        dbMakeStr += str;
                        dbMakeStr += "\r\n" + "★☆" + "=" + "★☆" + "\r\n";
                    }
                }
                catch (Exception ex)
                {
                    String strLogMessage = "MakeDBTextFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                    Trace.WriteLine(ex.Message);
                    return false;
                }
            }

            // This also turns any '&' inside unencoded values, such as MakePremiumText output,
            // into line breaks.
            dbMakeStr = dbMakeStr.Replace("&", "\r\n");
            // TrimEnd removes the trailing line break left after the last record's separator.
            dbMakeStr = dbMakeStr.TrimEnd();

            try
            {
                // Code page 949 is applied twice: the text is round-tripped through it, then
                // written with it. Characters that code page cannot hold become '?'.
                Encoding encodingKSC5601 = Encoding.GetEncoding(949);
                Encoding encodingUTF8 = Encoding.UTF8;

                byte[] utf8Bytes = encodingUTF8.GetBytes(dbMakeStr);
                byte[] ksc5601Bytes = Encoding.Convert(encodingUTF8, encodingKSC5601, utf8Bytes);
                string convertedString = encodingKSC5601.GetString(ksc5601Bytes);

                File.WriteAllText(filepath, convertedString, encodingKSC5601);
            }
            catch (Exception ex)
            {
                String strLogMessage = "MakeDBTextFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                Trace.WriteLine(ex.Message);
                return false;
            }

            stopWatch.Stop();
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "MakeDBTextFile Time : " +
                stopWatch.Elapsed.Minutes + ":" + stopWatch.Elapsed.Seconds + " " + stopWatch.Elapsed.Milliseconds);

            return true;
        }

        /// <summary>
        /// Builder for versions below 6. It walks pages in order, sorts each page's articles by
        /// list order, and writes one Article element per article with page, geometry, text,
        /// marker, cut, link and sentiment fields. Free-text fields go as Base64 of ANSI bytes. Any
        /// exception in a page returns false before the file is written.
        /// </summary>
        private bool MakeDBXMLStringFile(String filepath)
        {
#region for Fennevel xml

            XmlUtil xmlUtil = new XmlUtil();

            var xmlDoc = new System.Xml.XmlDocument();

            XmlProcessingInstruction myPI = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xmlDoc.AppendChild(myPI);

            var root = xmlDoc.CreateElement("ArticleList");

            // The root element; each Article is appended here only after all of its fields are
            // set.
            XmlNode nArticleList = xmlDoc.AppendChild(root);

            // Any exception for one page aborts the whole build and returns false, so a half-built
            // file is never written.
            foreach (ScrapPage sp in scrapData.colScrapPage)
            {
                try
                {
                    List<FennevelArticle> list = new List<FennevelArticle>();

                    foreach (FennevelArticle da in sp.colScrapArticle)
                    {
                        list.Add(da);
                    }

                    // Articles are sorted by list order before they are written, so the server
                    // receives them in the order shown in the list, not in z-order.
                    list.Sort(new FennevelArticleOrderInListComparer());

                    foreach (FennevelArticle da in list)
                    {
                        // Type codes sent to the server: 1 for paper and cropped paper, 10 for
                        // online, user and broadcast articles, and 3 for everything else.
                        int articleType = 0;

                        switch (da.ParentArticle.nArticleMode)
                        {
                            case ArticleMode.PaperArticle:
                            case ArticleMode.CropPaperArticle:
                                articleType = 1;
                                break;
                            case ArticleMode.OnlineArticle:
                            case ArticleMode.UserMakeArticle:
                            case ArticleMode.AirNewsArticle:
                                articleType = 10;
                                break;
                            case ArticleMode.ImageArticle:
                            case ArticleMode.TextBoxArticle:
                            case ArticleMode.AefCompatibleArticle:
                                articleType = 3;
                                break;
                            default:
                                articleType = 3;
                                break;
                        }

                        XmlNode nArticle = xmlDoc.CreateNode(XmlNodeType.Element, "Article", null);
                        // Keeps the same "insert_real_name=2;GUID" form as the text-file record.
                        xmlUtil.ParentNodeToAddXmlNodeElement("insert_real_name", "insert_real_name=2;" + da.strGUID, nArticle, xmlDoc);
                        // The page index is shifted by the previous page count. For example, index
                        // "1" with an offset of 0 gives scrappage 1.
                        xmlUtil.ParentNodeToAddXmlNodeElement("scrappage", (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("news_me", curSelectedScrapBookID, nArticle, xmlDoc);

                        String strName = mainWindow.pi.FirstMediaCategoryName;
                        // Free-text fields are sent as Base64 of the system ANSI code page bytes,
                        // not UTF-8. Characters outside that code page are lost before encoding.
                        strName = Convert.ToBase64String(Encoding.Default.GetBytes(strName));

                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("category_name", strName, nArticle, xmlDoc);

                        String part_name = "";
                        if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            if (mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable == true)
                            {
                                // "ht5" is written only for online-type articles while
                                // original-image upload is on; all other articles get an empty
                                // part_name.
                                part_name = "ht5"; //"html5";  
                            }
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("part_name", part_name, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("zorder", da.nZOrder.ToString(), nArticle, xmlDoc);

                        int paddingSize = 2;

                        StringBuilder sb = new StringBuilder();

                        // Page pixels are scaled into a 350-wide thumbnail with 2 px padding on
                        // each side. For example, a 2480 px wide page gives 346 / 2480 ≈ 0.1395,
                        // so an article at X = 1000 maps to (int)(139.5) + 2 = 141.
                        double scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeWidth;

                        // Rotated pages (nRotate 1) scale by height, so the long side still fits
                        // the 346 px span.
                        if (sp.nRotate == 1)
                        {
                            scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeHeight;
                        }

                        // For rotations 1 and 3 the article's width and height swap roles, so the
                        // cut height drives the right edge and the cut width drives the bottom
                        // edge. Only the left and top values get the 2 px padding.
                        switch (da.nRotateArticle)
                        {
                            case 0:
                            case 2:
                                sb.Append(((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString());
                                sb.Append(",");
                                sb.Append(((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString());
                                sb.Append(",");
                                // Right edge is the on-page X plus the uncut original width,
                                // converted to on-page pixels by the ratio sizeOnPagePixel /
                                // sizeOrgArticlePixel, then scaled. A zero original width makes
                                // the ratio infinite or NaN.
                                sb.Append(((int)((da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale)).ToString());
                                sb.Append(",");
                                // The article header height is added to the bottom edge, so the
                                // thumbnail rectangle covers header and body together.
                                sb.Append(((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString());
                                break;
                            case 1:
                            case 3:
                                sb.Append(((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString());
                                sb.Append(",");
                                sb.Append(((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString());
                                sb.Append(",");
                                sb.Append(((int)(da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString());
                                sb.Append(",");
                                sb.Append(((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale).ToString());
                                break;
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("rect", sb.ToString(), nArticle, xmlDoc);
                        sb = null;

                        // pageName is the raw page index string, without the previous-count
                        // offset.
                        xmlUtil.ParentNodeToAddXmlNodeElement("pageName", sp.index.ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("news_date", curSelectedDate, nArticle, xmlDoc);

                        String media_name = da.medianame_table.Trim();
                        media_name = Convert.ToBase64String(Encoding.Default.GetBytes(media_name));
                        xmlUtil.ParentNodeToAddXmlNodeElement("media_name", media_name, nArticle, xmlDoc);

                        String premiumMediaCode = "";

                        if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                        {
                            // Paper articles take the media code from characters 8–11 of the
                            // serial. A serial shorter than 12 characters throws, and the per-page
                            // catch then fails the whole XML build.
                            premiumMediaCode = da.ParentArticle.strSerial.Substring(8, 4);
                        }
                        else
                        {
                            premiumMediaCode = da.ParentArticle.strOnlineArticleMediaCode;
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("mediaCode", premiumMediaCode, nArticle, xmlDoc);

                        String mediaId = mainWindow.pi.FindPremiumMediaID(da.ParentArticle.strMediaData, premiumMediaCode);

                        xmlUtil.ParentNodeToAddXmlNodeElement("mediaId", mediaId, nArticle, xmlDoc);

                        String newsTime = "";

                        if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                        {
                            newsTime = da.ParentArticle.strOnlineArticleDateTime;

                            // A 12-digit online timestamp is padded to 14 digits with "00"
                            // seconds, so all newsTime values with a time part have the same
                            // length.
                            if (newsTime.Length == 12)
                                newsTime += "00";
                        }

                        // Falls back to the table date when no online time exists, which also
                        // covers paper and image articles.
                        if (newsTime == "")
                            newsTime = da.date_table;

                        xmlUtil.ParentNodeToAddXmlNodeElement("newsTime", newsTime, nArticle, xmlDoc);

                        String category_table = da.category_table.Trim();
                        category_table = Convert.ToBase64String(Encoding.Default.GetBytes(category_table));

                        xmlUtil.ParentNodeToAddXmlNodeElement("news_group", category_table, nArticle, xmlDoc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("articleGamma", "0.000000", nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("paperGamma", "-100.000000", nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("isGammaOn", "0", nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("align", "0", nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("isFullsize", "0", nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("articleType", articleType.ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("whSize", da.ParentArticle.sizeOrgArticlePixel.Width.ToString() + "," + da.ParentArticle.sizeOrgArticlePixel.Height.ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("folder", "1000", nArticle, xmlDoc);

                        String title_table = da.title_table.Trim();
                        title_table = Convert.ToBase64String(Encoding.Default.GetBytes(title_table));

                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("news_title", title_table, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("guid", da.strGUID, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("article_serial", da.ParentArticle.strSerial, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("userinfo", mainWindow.ui.strPremiumID, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("header_size", ((int)da.HeadHeightPixel).ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("coordinate", da.ParentArticle.strCoordinate, nArticle, xmlDoc);

                        // header_size truncates the header height to an integer, but isHeader
                        // tests the exact value. A height of 0.5 therefore gives header_size 0 and
                        // isHeader 1.
                        int isHeaderInt = 1;
                        if (da.HeadHeightPixel == 0)
                        {
                            isHeaderInt = 0;
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("isHeader", isHeaderInt.ToString(), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("rotateInfo", da.nRotateArticle.ToString(), nArticle, xmlDoc);

                        int headerX = (int)(da.pointOnPagePixel.X);
                        int headerY = (int)(da.pointOnPagePixel.Y);
                        int headerX2 = headerX + (int)(da.sizeOnPagePixel.Width);
                        // rectHeader has zero height (Y2 equals Y). It marks only the top edge of
                        // the article, in unscaled page pixels.
                        int headerY2 = headerY;

                        xmlUtil.ParentNodeToAddXmlNodeElement("rectHeader", headerX.ToString() + "," + headerY.ToString() + "," + headerX2.ToString() + "," + headerY2.ToString(), nArticle, xmlDoc);

                        switch (da.nRotateArticle)
                        {
                            case 0:
                            case 2:
                                // rectArticle uses the thumbnail scale but, unlike rect, adds no 2
                                // px padding. For rotations 0 and 2 its top edge starts below the
                                // header.
                                headerX = (int)(da.pointOnPagePixel.X * scale);
                                headerY = (int)((double)(da.pointOnPagePixel.Y + da.HeadHeightPixel) * scale);
                                // The right edge is scaled from the unscaled X plus the width,
                                // as in the rotated case.
                                headerX2 = (int)(((int)(da.pointOnPagePixel.X) + (int)(da.sizeOnPagePixel.Width)) * scale);
                                headerY2 = (int)(((int)(da.pointOnPagePixel.Y) + (int)(da.sizeOnPagePixel.Height)) * scale);
                                break;
                            case 1:
                            case 3:
                                headerX = (int)((double)(da.pointOnPagePixel.X) * scale);
                                headerY = (int)((double)(da.pointOnPagePixel.Y) * scale);
                                // For rotations 1 and 3 the header height widens the right edge
                                // instead of lowering the top edge.
                                headerX2 = (int)((da.pointOnPagePixel.X + da.HeadHeightPixel + da.sizeOnPagePixel.Height) * scale);
                                headerY2 = (int)(((int)(da.pointOnPagePixel.Y) + (int)(da.sizeOnPagePixel.Width)) * scale);
                                break;
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("rectArticle", headerX.ToString() + "," + headerY.ToString() + "," + headerX2.ToString() + "," + headerY2.ToString(), nArticle, xmlDoc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("articleSize", "0", nArticle, xmlDoc);

                        String reporter_table = da.reporter_table.Trim();
                        reporter_table = Convert.ToBase64String(Encoding.Default.GetBytes(reporter_table));

                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("news_reporter", reporter_table, nArticle, xmlDoc);

                        xmlUtil.ParentNodeToAddXmlNodeElement("scrapmake", "0", nArticle, xmlDoc);

                        // Paper contents are used first, and the online contents only when the
                        // paper contents are empty after trimming.
                        String tmpContents = da.ParentArticle.strContents.Trim();

                        if (tmpContents == "")
                            tmpContents = da.ParentArticle.strOnlineArticleContents.Trim();

                        // A user article's link is appended inside the content as a URL-encoded
                        // [LINK_URL=...] tag before Base64 encoding, so the receiver must strip it
                        // out of the decoded text.
                        if (da.ParentArticle.strUserMakeArticleLinkURL != "")
                            tmpContents = tmpContents + "[LINK_URL=" + HttpUtility.UrlEncode(da.ParentArticle.strUserMakeArticleLinkURL) + "]";

                        tmpContents = Convert.ToBase64String(Encoding.Default.GetBytes(tmpContents));

                        xmlUtil.ParentNodeToAddXmlNodeElement("news_content", tmpContents, nArticle, xmlDoc);

                        // With highlights disabled, etc1 is six zeros with no trailing colon. With
                        // highlights enabled but no markers inside, it is six zeros followed by
                        // ":".
                        if (mainWindow.setting.bHighlightPremiumUploadDisable == true)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("etc1", "0,0,0,0,0,0", nArticle, xmlDoc);
                        }
                        else
                        {
                            StringBuilder sbMarker = new StringBuilder();

                            // Each marker is written as "colorref,alpha,left,top,right,bottom:".
                            // For an article without merged children, the coordinates are in
                            // article-image pixels, shifted by the cut origin and moved down by
                            // the header image height.
                            if (da.colFennevelArticle.Count == 0)
                            {
                                foreach (Marker mk in da.colMarker)
                                {
                                    // Markers that lie outside the article's visible cut are
                                    // skipped.
                                    if (!da.MarkerIsIn(mk))
                                        continue;

                                    switch (mk.mode)
                                    {
                                        case Marker.MakerMode.FillMode:
                                            System.Windows.Media.Color markerFillColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                            int nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(markerFillColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);
                                            sbMarker.Append(",");
                                            break;
                                        case Marker.MakerMode.LineMode:
                                            System.Windows.Media.Color lineColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                            nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(lineColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);
                                            sbMarker.Append(",");
                                            break;
                                        case Marker.MakerMode.StrokeMode:
                                            System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerStrokeColor.R, mk.colorMarkerStrokeColor.G, mk.colorMarkerStrokeColor.B);
                                            // Stroke markers take their color from the stroke
                                            // color but their alpha from the fill color.
                                            nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(strokeColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);

                                            sbMarker.Append(",");
                                            break;
                                    }

                                    // Marker positions are in original article pixels. Subtracting
                                    // the cut's left and top makes them relative to the visible
                                    // cut, and the header image height shifts them down. For
                                    // example, a marker at Left 120, Top 40 in an article cut from
                                    // (100, 30) with a 50 px header image gives 20.000 and 60.000.
                                    sbMarker.Append((mk.Left - da.rectArticleCut.Left).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((mk.Top + da.HeaderHeightImgPixel - da.rectArticleCut.Top).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((mk.Left + mk.Width - da.rectArticleCut.Left).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((mk.Top + mk.Height + da.HeaderHeightImgPixel - da.rectArticleCut.Top).ToString("F3"));

                                    sbMarker.Append(":");
                                }
                            }
                            else
                            {
                                // For a merged article, each child's markers are first mapped to
                                // the child's on-page position and then scaled to the parent's
                                // scrap image.
                                foreach (FennevelArticle daChild in da.colFennevelArticle)
                                {
                                    foreach (Marker mk in daChild.colMarker)
                                    {
                                        if (!daChild.MarkerIsIn(mk))
                                            continue;

                                        switch (mk.mode)
                                        {
                                            case Marker.MakerMode.FillMode:
                                                System.Windows.Media.Color markerFillColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                                int nAlphaValue = mk.colorMarkerFillColor.A;

                                                sbMarker.Append(ColorToCOLORREF(markerFillColor));
                                                sbMarker.Append(",");
                                                sbMarker.Append(nAlphaValue);
                                                sbMarker.Append(",");
                                                break;
                                            case Marker.MakerMode.LineMode:
                                                System.Windows.Media.Color lineColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                                nAlphaValue = mk.colorMarkerFillColor.A;

                                                sbMarker.Append(ColorToCOLORREF(lineColor));
                                                sbMarker.Append(",");
                                                sbMarker.Append(nAlphaValue);
                                                sbMarker.Append(",");
                                                break;
                                            case Marker.MakerMode.StrokeMode:
                                                System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerStrokeColor.R, mk.colorMarkerStrokeColor.G, mk.colorMarkerStrokeColor.B);
                                                nAlphaValue = mk.colorMarkerFillColor.A;

                                                sbMarker.Append(ColorToCOLORREF(strokeColor));
                                                sbMarker.Append(",");
                                                sbMarker.Append(nAlphaValue);

                                                sbMarker.Append(",");
                                                break;
                                        }

                                        // When the parent shows its own header data, the vertical
                                        // scale includes the parent's header height and the
                                        // parent's header is added. Otherwise the child's header
                                        // is added and the height scale ignores headers.
                                        if (da.bShowFennevelArticleData)
                                        {
                                            // A zero on-page width or height gives an infinite or
                                            // NaN scale, which prints as text in the marker
                                            // string.
                                            double scaleItem = da.ScrapImageSize.Width / da.sizeOnPagePixel.Width;
                                            double scaleItemHeight = (da.ScrapImageSize.Height / (da.sizeOnPagePixel.Height + da.HeaderHeightPixel));

                                            // These ratios convert the child's original-image
                                            // pixels into on-page pixels, so child markers can be
                                            // placed on the parent's page area.
                                            double daWidthPixel = daChild.sizeOnPagePixel.Width / daChild.ParentArticle.sizeOrgArticlePixel.Width;
                                            double daHeightPixel = daChild.sizeOnPagePixel.Height / daChild.ParentArticle.sizeOrgArticlePixel.Height;

                                            // For example, a child at page X 50 drawn at half its
                                            // original width maps a marker 40 px into its cut to
                                            // 50 + 20 = 70 page pixels, and that value is then
                                            // multiplied by scaleItem.
                                            sbMarker.Append((((mk.Left - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Top - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + da.HeadHeightPixel) * scaleItemHeight).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Left + mk.Width - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Top + mk.Height - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + da.HeadHeightPixel) * scaleItemHeight).ToString("F3"));
                                        }
                                        else
                                        {
                                            // Without header data, the height scale uses only the
                                            // on-page height, and each child's own header height
                                            // shifts its markers down.
                                            double scaleItem = da.ScrapImageSize.Width / da.sizeOnPagePixel.Width;
                                            double scaleItemHeight = da.ScrapImageSize.Height / da.sizeOnPagePixel.Height;

                                            double daWidthPixel = daChild.sizeOnPagePixel.Width / daChild.ParentArticle.sizeOrgArticlePixel.Width;
                                            double daHeightPixel = daChild.sizeOnPagePixel.Height / daChild.ParentArticle.sizeOrgArticlePixel.Height;

                                            sbMarker.Append((((mk.Left - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Top - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + daChild.HeadHeightPixel) * scaleItemHeight).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Left + mk.Width - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                            sbMarker.Append(",");
                                            sbMarker.Append((((mk.Top + mk.Height - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + daChild.HeadHeightPixel) * scaleItemHeight).ToString("F3"));
                                        }

                                        sbMarker.Append(":");
                                    }
                                }
                            }

                            if (sbMarker.Length == 0)
                                sbMarker.Append("0,0,0,0,0,0" + ":");

                            xmlUtil.ParentNodeToAddXmlNodeElement("etc1", sbMarker.ToString(), nArticle, xmlDoc);
                        }

                        // etc2 carries the full serial only for paper and cropped paper articles;
                        // every other type sends "0".
                        if ((da.ParentArticle.nArticleMode == ArticleMode.PaperArticle) || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                            xmlUtil.ParentNodeToAddXmlNodeElement("etc2", da.ParentArticle.strSerial, nArticle, xmlDoc);
                        else
                            xmlUtil.ParentNodeToAddXmlNodeElement("etc2", "0", nArticle, xmlDoc);

                        // 프리미엄 뷰어 등록 숨김
                        if (da.IsHideInPremiumViewer == false)
                            xmlUtil.ParentNodeToAddXmlNodeElement("isUse", "0", nArticle, xmlDoc);
                        else
                            xmlUtil.ParentNodeToAddXmlNodeElement("isUse", "1", nArticle, xmlDoc);

                        // for sales info
                        StringBuilder sbSalesInfo = new StringBuilder();

                        if (articleType == 1)
                        {
                            try
                            {
                                // The sales field has the form "area|WxH|0|0". If reading the
                                // real-size properties throws, the field ends up partial or empty,
                                // not missing.
                                sbSalesInfo.Append(da.ParentArticle.PaperArticleRealArea);
                                sbSalesInfo.Append("|");
                                sbSalesInfo.Append(da.ParentArticle.PaperArticleRealWidth);
                                sbSalesInfo.Append("x");
                                sbSalesInfo.Append(da.ParentArticle.PaperArticleRealHeight);
                                sbSalesInfo.Append("|");
                                sbSalesInfo.Append("0|0"); // heigt, divideCount
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }

                        // articleArea is written for every article, but it is empty for every type
                        // other than 1.
                        xmlUtil.ParentNodeToAddXmlNodeElement("articleArea", sbSalesInfo.ToString(), nArticle, xmlDoc);

                        StringBuilder userCutInfo = new StringBuilder();

                        // UserCutInfo has the form "left,top,width,height#" followed by "l,t,w,h;"
                        // for each cut rectangle. The part before '#' is the cut in original-size
                        // pixels.
                        try
                        {
                            userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Left.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Top.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Width.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Height.ToString());

                            userCutInfo.Append("#");

                            // Each cut rectangle adds "l,t,w,h;". For example, two cuts give
                            // "0,0,500,300#0,0,250,300;250,0,250,300;".
                            foreach (FennevelArticle.CuttedRect rect in da.colCuttedRect)
                            {
                                userCutInfo.Append(rect.Left.ToString());
                                userCutInfo.Append(",");
                                userCutInfo.Append(rect.Top.ToString());
                                userCutInfo.Append(",");
                                userCutInfo.Append(rect.Width.ToString());
                                userCutInfo.Append(",");
                                userCutInfo.Append(rect.Height.ToString());

                                userCutInfo.Append(";");
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("UserCutInfo", userCutInfo.ToString(), nArticle, xmlDoc);

                        String headerInfoString = "";

                        // headerInfo is filled only for articles whose header XML was added in
                        // MakeScrapArticleToFile; otherwise an empty element is written.
                        if (da.ServerMakeEnable)
                        {
                            headerInfoString = da.HeaderInfoString;
                            headerInfoString = Convert.ToBase64String(Encoding.Default.GetBytes(headerInfoString));
                        }

                        xmlUtil.ParentNodeToAddXmlNodeElement("headerInfo", headerInfoString, nArticle, xmlDoc);

                        // An explicit split index wins. Otherwise a sequence is written only when
                        // the parent article has more than one split part.
                        if (da.nSplitIndex > -1)
                        {
                            xmlUtil.ParentNodeToAddXmlNodeElement("articleSequence", da.nSplitIndex, nArticle, xmlDoc);
                        }
                        else
                        {
                            if (da.ParentArticle.colFennevelArticle.Count > 1)
                            {
                                // For example, an article that is the third of three parts gets
                                // the sequence number 2.
                                int nSplitIndexCurArticle = da.ParentArticle.colFennevelArticle.IndexOf(da);

                                if (nSplitIndexCurArticle == -1)
                                {
                                    if (da.colFennevelArticle.Count > 0)
                                    {
                                        // nIdx starts at 0, and only indices ≤ nIdx replace it, so
                                        // only index 0 can be taken; the branch yields 0 when the
                                        // article itself is not one of the parent's parts.
                                        int nIdx = 0;

                                        foreach (FennevelArticle daChild in da.colFennevelArticle)
                                        {
                                            int nSplitIndex = da.ParentArticle.colFennevelArticle.IndexOf(daChild);

                                            if (nSplitIndex != -1)
                                            {
                                                if (nSplitIndex <= nIdx)
                                                {
                                                    nIdx = nSplitIndex;
                                                }
                                            }
                                        }

                                        nSplitIndexCurArticle = nIdx;
                                    }
                                    else
                                    {
                                        nSplitIndexCurArticle = 0;
                                    }
                                }

                                xmlUtil.ParentNodeToAddXmlNodeElement("articleSequence", nSplitIndexCurArticle, nArticle, xmlDoc);
                            }
                        }

                        // 키워드 정보
                        String tmpKeywords = da.ParentArticle.strSearchResultKeywords.Trim();
                        // An empty keyword string encodes to an empty Base64 value, so the
                        // keywords element is always present.
                        tmpKeywords = Convert.ToBase64String(Encoding.Default.GetBytes(tmpKeywords));
                        xmlUtil.ParentNodeToAddXmlNodeElement("keywords", tmpKeywords, nArticle, xmlDoc);

                        // Link 정보
                        String tmpOrgLink = "";

                        // A user-made link wins over the online URL. orgLink is left out entirely
                        // when neither one is set.
                        if (da.ParentArticle.strUserMakeArticleLinkURL != "")
                        {
                            tmpOrgLink = da.ParentArticle.strUserMakeArticleLinkURL;
                        }
                        else if (da.ParentArticle.strOnlineArticleURL != "")
                        {
                            tmpOrgLink = da.ParentArticle.strOnlineArticleURL;
                        }

                        if (tmpOrgLink != "")
                        {
                            tmpOrgLink = Convert.ToBase64String(Encoding.Default.GetBytes(tmpOrgLink));
                            xmlUtil.ParentNodeToAddXmlNodeElement("orgLink", tmpOrgLink, nArticle, xmlDoc);
                        }

                        // refLink is written only when a matching online URL exists.
                        if (da.ParentArticle.strMatchingOnlineArticleURL != "")
                        {
                            String tmpRefLink = Convert.ToBase64String(Encoding.Default.GetBytes(da.ParentArticle.strMatchingOnlineArticleURL));
                            xmlUtil.ParentNodeToAddXmlNodeElement("refLink", tmpRefLink, nArticle, xmlDoc);
                        }

                        // Sentiment rates are rounded and formatted to two decimals with the
                        // current culture's decimal separator.
                        xmlUtil.ParentNodeToAddXmlNodeElement("posRate", Math.Round(da.ParentArticle.SentimentRatePos, 2).ToString("F2"), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("midRate", Math.Round(da.ParentArticle.SentimentRateNeu, 2).ToString("F2"), nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("negRate", Math.Round(da.ParentArticle.SentimentRateNeg, 2).ToString("F2"), nArticle, xmlDoc);
                                                
                        // The element is appended only after every field has been added, so a
                        // failed article never leaves a partial entry in the list.
                        nArticleList.AppendChild(nArticle);
                    }
                }
                catch (Exception ex)
                {
                    String strLogMessage = "MakeDBXMLStringFile() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                    Trace.WriteLine(ex.Message);
                    return false;
                }
            }

            try
            {
                // InnerXml is written with File.WriteAllText's UTF-8 default, which matches the
                // UTF-8 declaration added above.
                File.WriteAllText(filepath, xmlDoc.InnerXml);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
#endregion  

            return true;
        }

        /// <summary>
        /// Version 6 build: walks the flat article list instead of going page by page, so subtitles
        /// can be placed between articles as type 4 entries.
        /// </summary>
        private bool MakeDBXMLStringFile_EX(String filepath)
        {
            #region for Fennevel xml

            XmlUtil xmlUtil = new XmlUtil();

            var xmlDoc = new System.Xml.XmlDocument();

            XmlProcessingInstruction myPI = xmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xmlDoc.AppendChild(myPI);

            var root = xmlDoc.CreateElement("ArticleList");

            XmlNode nArticleList = xmlDoc.AppendChild(root);

            // Articles are written in the flat list's own order; there is no per-page sort here,
            // unlike the page-by-page builder.
            foreach (FennevelArticle da in scrapData.colOnScrapPageArticle)
            {
                try
                {
                    // Same codes as the page-by-page builder, plus 4 for subtitles.
                    int articleType = 0;

                    switch (da.ParentArticle.nArticleMode)
                    {
                        case ArticleMode.PaperArticle:
                        case ArticleMode.CropPaperArticle:
                            articleType = 1;
                            break;
                        case ArticleMode.OnlineArticle:
                        case ArticleMode.UserMakeArticle:
                        case ArticleMode.AirNewsArticle:
                            articleType = 10;
                            break;
                        case ArticleMode.ImageArticle:
                        case ArticleMode.TextBoxArticle:
                        case ArticleMode.AefCompatibleArticle:
                            articleType = 3;
                            break;
                        case ArticleMode.SubTitle:
                            articleType = 4;
                            break;
                        default:
                            articleType = 3;
                            break;
                    }

                    XmlNode nArticle = xmlDoc.CreateNode(XmlNodeType.Element, "Article", null);

                    // A subtitle entry carries only book, GUID, name, level and date, and skips
                    // all page and geometry fields, since a subtitle has no page rectangle.
                    if (da.bIsSubtitle && articleType == 4)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("news_me", curSelectedScrapBookID, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("subtitle_guid", da.strGUID, nArticle, xmlDoc);
                        String strSubTitleName = da.se_subtitle.str_Name.Trim();
                        strSubTitleName = Convert.ToBase64String(Encoding.Default.GetBytes(strSubTitleName));

                        xmlUtil.ParentNodeToAddXmlNodeCDATAElement("subtitle_name", strSubTitleName, nArticle, xmlDoc);
                        // subtitle_level carries the subtitle's level number as is.
                        xmlUtil.ParentNodeToAddXmlNodeElement("subtitle_level", da.se_subtitle.nSubLevel, nArticle, xmlDoc);
                        xmlUtil.ParentNodeToAddXmlNodeElement("news_date", curSelectedDate, nArticle, xmlDoc);

                        nArticleList.AppendChild(nArticle);
                        continue;
                    }

                    // Non-subtitle articles take their page from ParentScrapPage; a null page
                    // throws here, and the catch fails the whole build.
                    ScrapPage sp = da.ParentScrapPage;

                    xmlUtil.ParentNodeToAddXmlNodeElement("insert_real_name", "insert_real_name=2;" + da.strGUID, nArticle, xmlDoc);
                    // Same page shift as the page-by-page builder, but the page comes from the
                    // article itself.
                    xmlUtil.ParentNodeToAddXmlNodeElement("scrappage", (Int32.Parse(sp.index) + nPreviousUploadedScrapPageCount).ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("news_me", curSelectedScrapBookID, nArticle, xmlDoc);

                    String strName = mainWindow.pi.FirstMediaCategoryName;
                    strName = Convert.ToBase64String(Encoding.Default.GetBytes(strName));

                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("category_name", strName, nArticle, xmlDoc);

                    String part_name = "";
                    if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        if (mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable == true)
                        {
                            part_name = "ht5"; //"html5";  
                        }
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("part_name", part_name, nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("zorder", da.nZOrder.ToString(), nArticle, xmlDoc);

                    int paddingSize = 2;

                    StringBuilder sb = new StringBuilder();

                    // Same 350-pixel thumbnail scale and rotation rule as the page-by-page
                    // builder, applied to the article's own page.
                    double scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeWidth;

                    if (sp.nRotate == 1)
                    {
                        scale = (double)(350 - paddingSize * 2) / (double)sp.nPageSizeHeight;
                    }

                    switch (da.nRotateArticle)
                    {
                        case 0:
                        case 2:
                            sb.Append(((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString());
                            sb.Append(",");
                            sb.Append(((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString());
                            sb.Append(",");
                            sb.Append(((int)((da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale)).ToString());
                            sb.Append(",");
                            sb.Append(((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString());
                            break;
                        case 1:
                        case 3:
                            sb.Append(((int)(da.pointOnPagePixel.X * scale) + paddingSize).ToString());
                            sb.Append(",");
                            sb.Append(((int)(da.pointOnPagePixel.Y * scale) + paddingSize).ToString());
                            sb.Append(",");
                            sb.Append(((int)(da.pointOnPagePixel.X + (da.ParentArticle.sizeOrgArticlePixel.Height - da.rectArticleCut.Y - da.rectArticleCut.Height) * (da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height) + da.HeadHeightPixel) * scale).ToString());
                            sb.Append(",");
                            sb.Append(((int)(da.pointOnPagePixel.Y + (da.ParentArticle.sizeOrgArticlePixel.Width - da.rectArticleCut.X - da.rectArticleCut.Width) * (da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width)) * scale).ToString());
                            break;
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("rect", sb.ToString(), nArticle, xmlDoc);
                    sb = null;

                    xmlUtil.ParentNodeToAddXmlNodeElement("pageName", sp.index.ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("news_date", curSelectedDate, nArticle, xmlDoc);

                    String media_name = da.medianame_table.Trim();
                    media_name = Convert.ToBase64String(Encoding.Default.GetBytes(media_name));
                    xmlUtil.ParentNodeToAddXmlNodeElement("media_name", media_name, nArticle, xmlDoc);

                    String premiumMediaCode = "";

                    if (da.ParentArticle.nArticleMode == ArticleMode.PaperArticle || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                    {
                        // Same serial slice as the page-by-page builder: characters 8 to 11. A
                        // serial shorter than 12 characters throws, and the catch fails the whole
                        // build.
                        premiumMediaCode = da.ParentArticle.strSerial.Substring(8, 4);
                    }
                    else
                    {
                        premiumMediaCode = da.ParentArticle.strOnlineArticleMediaCode;
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("mediaCode", premiumMediaCode, nArticle, xmlDoc);

                    String mediaId = mainWindow.pi.FindPremiumMediaID(da.ParentArticle.strMediaData, premiumMediaCode);

                    xmlUtil.ParentNodeToAddXmlNodeElement("mediaId", mediaId, nArticle, xmlDoc);

                    String newsTime = "";

                    if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                    {
                        // A 12-digit yyyyMMddHHmm value gains "00" and becomes yyyyMMddHHmmss.
                        // Other lengths are sent unchanged.
                        newsTime = da.ParentArticle.strOnlineArticleDateTime;

                        if (newsTime.Length == 12)
                            newsTime += "00";
                    }

                    if (newsTime == "")
                        newsTime = da.date_table;

                    xmlUtil.ParentNodeToAddXmlNodeElement("newsTime", newsTime, nArticle, xmlDoc);

                    String category_table = da.category_table.Trim();
                    category_table = Convert.ToBase64String(Encoding.Default.GetBytes(category_table));

                    xmlUtil.ParentNodeToAddXmlNodeElement("news_group", category_table, nArticle, xmlDoc);

                    xmlUtil.ParentNodeToAddXmlNodeElement("articleGamma", "0.000000", nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("paperGamma", "-100.000000", nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("isGammaOn", "0", nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("align", "0", nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("isFullsize", "0", nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("articleType", articleType.ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("whSize", da.ParentArticle.sizeOrgArticlePixel.Width.ToString() + "," + da.ParentArticle.sizeOrgArticlePixel.Height.ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("folder", "1000", nArticle, xmlDoc);

                    String title_table = da.title_table.Trim();
                    title_table = Convert.ToBase64String(Encoding.Default.GetBytes(title_table));

                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("news_title", title_table, nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("guid", da.strGUID, nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("article_serial", da.ParentArticle.strSerial, nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("userinfo", mainWindow.ui.strPremiumID, nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("header_size", ((int)da.HeadHeightPixel).ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("coordinate", da.ParentArticle.strCoordinate, nArticle, xmlDoc);

                    // As before, isHeader is 0 only when the header height is exactly zero.
                    int isHeaderInt = 1;
                    if (da.HeadHeightPixel == 0)
                    {
                        isHeaderInt = 0;
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("isHeader", isHeaderInt.ToString(), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("rotateInfo", da.nRotateArticle.ToString(), nArticle, xmlDoc);

                    int headerX = (int)(da.pointOnPagePixel.X);
                    int headerY = (int)(da.pointOnPagePixel.Y);
                    int headerX2 = headerX + (int)(da.sizeOnPagePixel.Width);
                    int headerY2 = headerY;

                    xmlUtil.ParentNodeToAddXmlNodeElement("rectHeader", headerX.ToString() + "," + headerY.ToString() + "," + headerX2.ToString() + "," + headerY2.ToString(), nArticle, xmlDoc);

                    switch (da.nRotateArticle)
                    {
                        case 0:
                        case 2:
                            headerX = (int)(da.pointOnPagePixel.X * scale);
                            headerY = (int)((double)(da.pointOnPagePixel.Y + da.HeadHeightPixel) * scale);
                            headerX2 = (int)(((int)(da.pointOnPagePixel.X) + (int)(da.sizeOnPagePixel.Width)) * scale);
                            headerY2 = (int)(((int)(da.pointOnPagePixel.Y) + (int)(da.sizeOnPagePixel.Height)) * scale);
                            break;
                        case 1:
                        case 3:
                            headerX = (int)((double)(da.pointOnPagePixel.X) * scale);
                            headerY = (int)((double)(da.pointOnPagePixel.Y) * scale);
                            headerX2 = (int)((da.pointOnPagePixel.X + da.HeadHeightPixel + da.sizeOnPagePixel.Height) * scale);
                            headerY2 = (int)(((int)(da.pointOnPagePixel.Y) + (int)(da.sizeOnPagePixel.Width)) * scale);
                            break;
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("rectArticle", headerX.ToString() + "," + headerY.ToString() + "," + headerX2.ToString() + "," + headerY2.ToString(), nArticle, xmlDoc);

                    xmlUtil.ParentNodeToAddXmlNodeElement("articleSize", "0", nArticle, xmlDoc);

                    String reporter_table = da.reporter_table.Trim();
                    reporter_table = Convert.ToBase64String(Encoding.Default.GetBytes(reporter_table));

                    xmlUtil.ParentNodeToAddXmlNodeCDATAElement("news_reporter", reporter_table, nArticle, xmlDoc);

                    xmlUtil.ParentNodeToAddXmlNodeElement("scrapmake", "0", nArticle, xmlDoc);

                    // Paper contents first, then online contents; a user article's link is
                    // appended as a [LINK_URL=...] tag.
                    String tmpContents = da.ParentArticle.strContents.Trim();

                    if (tmpContents == "")
                        tmpContents = da.ParentArticle.strOnlineArticleContents.Trim();

                    if (da.ParentArticle.strUserMakeArticleLinkURL != "")
                        tmpContents = tmpContents + "[LINK_URL=" + HttpUtility.UrlEncode(da.ParentArticle.strUserMakeArticleLinkURL) + "]";

                    tmpContents = Convert.ToBase64String(Encoding.Default.GetBytes(tmpContents));

                    xmlUtil.ParentNodeToAddXmlNodeElement("news_content", tmpContents, nArticle, xmlDoc);

                    // With highlights disabled, every article sends the zero marker string without
                    // a colon.
                    if (mainWindow.setting.bHighlightPremiumUploadDisable == true)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("etc1", "0,0,0,0,0,0", nArticle, xmlDoc);
                    }
                    else
                    {
                        StringBuilder sbMarker = new StringBuilder();

                        // Markers of a plain article are written relative to its cut and moved
                        // down by the header image height, as in the page-by-page builder.
                        if (da.colFennevelArticle.Count == 0)
                        {
                            foreach (Marker mk in da.colMarker)
                            {
                                if (!da.MarkerIsIn(mk))
                                    continue;

                                switch (mk.mode)
                                {
                                    case Marker.MakerMode.FillMode:
                                        System.Windows.Media.Color markerFillColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                        int nAlphaValue = mk.colorMarkerFillColor.A;

                                        sbMarker.Append(ColorToCOLORREF(markerFillColor));
                                        sbMarker.Append(",");
                                        sbMarker.Append(nAlphaValue);
                                        sbMarker.Append(",");
                                        break;
                                    case Marker.MakerMode.LineMode:
                                        System.Windows.Media.Color lineColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                        nAlphaValue = mk.colorMarkerFillColor.A;

                                        sbMarker.Append(ColorToCOLORREF(lineColor));
                                        sbMarker.Append(",");
                                        sbMarker.Append(nAlphaValue);
                                        sbMarker.Append(",");
                                        break;
                                    case Marker.MakerMode.StrokeMode:
                                        System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerStrokeColor.R, mk.colorMarkerStrokeColor.G, mk.colorMarkerStrokeColor.B);
                                        nAlphaValue = mk.colorMarkerFillColor.A;

                                        sbMarker.Append(ColorToCOLORREF(strokeColor));
                                        sbMarker.Append(",");
                                        sbMarker.Append(nAlphaValue);

                                        sbMarker.Append(",");
                                        break;
                                }

                                sbMarker.Append((mk.Left - da.rectArticleCut.Left).ToString("F3"));
                                sbMarker.Append(",");
                                sbMarker.Append((mk.Top + da.HeaderHeightImgPixel - da.rectArticleCut.Top).ToString("F3"));
                                sbMarker.Append(",");
                                sbMarker.Append((mk.Left + mk.Width - da.rectArticleCut.Left).ToString("F3"));
                                sbMarker.Append(",");
                                sbMarker.Append((mk.Top + mk.Height + da.HeaderHeightImgPixel - da.rectArticleCut.Top).ToString("F3"));

                                sbMarker.Append(":");
                            }
                        }
                        else
                        {
                            foreach (FennevelArticle daChild in da.colFennevelArticle)
                            {
                                foreach (Marker mk in daChild.colMarker)
                                {
                                    if (!daChild.MarkerIsIn(mk))
                                        continue;

                                    switch (mk.mode)
                                    {
                                        case Marker.MakerMode.FillMode:
                                            System.Windows.Media.Color markerFillColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                            int nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(markerFillColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);
                                            sbMarker.Append(",");
                                            break;
                                        case Marker.MakerMode.LineMode:
                                            System.Windows.Media.Color lineColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerFillColor.R, mk.colorMarkerFillColor.G, mk.colorMarkerFillColor.B);
                                            nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(lineColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);
                                            sbMarker.Append(",");
                                            break;
                                        case Marker.MakerMode.StrokeMode:
                                            System.Windows.Media.Color strokeColor = System.Windows.Media.Color.FromRgb(mk.colorMarkerStrokeColor.R, mk.colorMarkerStrokeColor.G, mk.colorMarkerStrokeColor.B);
                                            nAlphaValue = mk.colorMarkerFillColor.A;

                                            sbMarker.Append(ColorToCOLORREF(strokeColor));
                                            sbMarker.Append(",");
                                            sbMarker.Append(nAlphaValue);

                                            sbMarker.Append(",");
                                            break;
                                    }

                                    // Unlike the page-by-page builder, merged markers here always
                                    // use the children's header heights and ignore the parent's
                                    // header-data flag.
                                    double scaleItem = da.ScrapImageSize.Width / da.sizeOnPagePixel.Width;
                                    double scaleItemHeight = da.ScrapImageSize.Height / da.sizeOnPagePixel.Height;

                                    double daWidthPixel = daChild.sizeOnPagePixel.Width / daChild.ParentArticle.sizeOrgArticlePixel.Width;
                                    double daHeightPixel = daChild.sizeOnPagePixel.Height / daChild.ParentArticle.sizeOrgArticlePixel.Height;

                                    sbMarker.Append((((mk.Left - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((((mk.Top - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + daChild.HeadHeightPixel) * scaleItemHeight).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((((mk.Left + mk.Width - daChild.rectArticleCut.Left) * daWidthPixel + daChild.pointOnPagePixel.X) * scaleItem).ToString("F3"));
                                    sbMarker.Append(",");
                                    sbMarker.Append((((mk.Top + mk.Height - daChild.rectArticleCut.Top) * daHeightPixel + daChild.pointOnPagePixel.Y + daChild.HeadHeightPixel) * scaleItemHeight).ToString("F3"));

                                    sbMarker.Append(":");
                                }
                            }
                        }

                        if (sbMarker.Length == 0)
                            sbMarker.Append("0,0,0,0,0,0" + ":");

                        xmlUtil.ParentNodeToAddXmlNodeElement("etc1", sbMarker.ToString(), nArticle, xmlDoc);
                    }

                    // Serial for paper and cropped paper articles, "0" for all others, as in the
                    // page-by-page builder.
                    if ((da.ParentArticle.nArticleMode == ArticleMode.PaperArticle) || da.ParentArticle.nArticleMode == ArticleMode.CropPaperArticle)
                        xmlUtil.ParentNodeToAddXmlNodeElement("etc2", da.ParentArticle.strSerial, nArticle, xmlDoc);
                    else
                        xmlUtil.ParentNodeToAddXmlNodeElement("etc2", "0", nArticle, xmlDoc);

                    // 프리미엄 뷰어 등록 숨김
                    if (da.IsHideInPremiumViewer == false)
                        xmlUtil.ParentNodeToAddXmlNodeElement("isUse", "0", nArticle, xmlDoc);
                    else
                        xmlUtil.ParentNodeToAddXmlNodeElement("isUse", "1", nArticle, xmlDoc);

                    // for sales info
                    StringBuilder sbSalesInfo = new StringBuilder();

                    // Sales info "area|WxH|0|0" for paper articles only; a throwing property
                    // leaves the field partial or empty.
                    if (articleType == 1)
                    {
                        try
                        {
                            sbSalesInfo.Append(da.ParentArticle.PaperArticleRealArea);
                            sbSalesInfo.Append("|");
                            sbSalesInfo.Append(da.ParentArticle.PaperArticleRealWidth);
                            sbSalesInfo.Append("x");
                            sbSalesInfo.Append(da.ParentArticle.PaperArticleRealHeight);
                            sbSalesInfo.Append("|");
                            sbSalesInfo.Append("0|0"); // heigt, divideCount
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("articleArea", sbSalesInfo.ToString(), nArticle, xmlDoc);

                    // Same "left,top,width,height#" plus "l,t,w,h;" form as the page-by-page
                    // builder.
                    StringBuilder userCutInfo = new StringBuilder();

                    try
                    {
                        userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Left.ToString());
                        userCutInfo.Append(",");
                        userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Top.ToString());
                        userCutInfo.Append(",");
                        userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Width.ToString());
                        userCutInfo.Append(",");
                        userCutInfo.Append(da.rectArticleCut_For_sizeOrgPixel.Height.ToString());

                        userCutInfo.Append("#");

                        foreach (FennevelArticle.CuttedRect rect in da.colCuttedRect)
                        {
                            userCutInfo.Append(rect.Left.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(rect.Top.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(rect.Width.ToString());
                            userCutInfo.Append(",");
                            userCutInfo.Append(rect.Height.ToString());

                            userCutInfo.Append(";");
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("UserCutInfo", userCutInfo.ToString(), nArticle, xmlDoc);

                    String headerInfoString = "";

                    // Header info is sent only for articles that MakeScrapArticleToFile routed to
                    // the server-side header step.
                    if (da.ServerMakeEnable)
                    {
                        headerInfoString = da.HeaderInfoString;
                        headerInfoString = Convert.ToBase64String(Encoding.Default.GetBytes(headerInfoString));
                    }

                    xmlUtil.ParentNodeToAddXmlNodeElement("headerInfo", headerInfoString, nArticle, xmlDoc);

                    if (da.nSplitIndex > -1)
                    {
                        xmlUtil.ParentNodeToAddXmlNodeElement("articleSequence", da.nSplitIndex, nArticle, xmlDoc);
                    }
                    else
                    {
                        // Unlike the legacy build, there is no fallback when the article is not
                        // among the parent's parts, so IndexOf can write -1.
                        if (da.ParentArticle.colFennevelArticle.Count > 1)
                        {
                            int nSplitIndexCurArticle = da.ParentArticle.colFennevelArticle.IndexOf(da);

                            xmlUtil.ParentNodeToAddXmlNodeElement("articleSequence", nSplitIndexCurArticle, nArticle, xmlDoc);
                        }
                    }

                    // 키워드 정보
                    String tmpKeywords = da.ParentArticle.strSearchResultKeywords.Trim();
                    tmpKeywords = Convert.ToBase64String(Encoding.Default.GetBytes(tmpKeywords));
                    xmlUtil.ParentNodeToAddXmlNodeElement("keywords", tmpKeywords, nArticle, xmlDoc);

                    // Link 정보
                    String tmpOrgLink = "";

                    // The user link is preferred over the online URL, and orgLink is omitted when
                    // neither is set.
                    if (da.ParentArticle.strUserMakeArticleLinkURL != "")
                    {
                        tmpOrgLink = da.ParentArticle.strUserMakeArticleLinkURL;
                    }
                    else if (da.ParentArticle.strOnlineArticleURL != "")
                    {
                        tmpOrgLink = da.ParentArticle.strOnlineArticleURL;
                    }

                    if (tmpOrgLink != "")
                    {
                        tmpOrgLink = Convert.ToBase64String(Encoding.Default.GetBytes(tmpOrgLink));
                        xmlUtil.ParentNodeToAddXmlNodeElement("orgLink", tmpOrgLink, nArticle, xmlDoc);
                    }

                    if (da.ParentArticle.strMatchingOnlineArticleURL != "")
                    {
                        String tmpRefLink = Convert.ToBase64String(Encoding.Default.GetBytes(da.ParentArticle.strMatchingOnlineArticleURL));
                        xmlUtil.ParentNodeToAddXmlNodeElement("refLink", tmpRefLink, nArticle, xmlDoc);
                    }

                    // Sentiment rates are rounded to two decimals, as in the page-by-page builder.
                    xmlUtil.ParentNodeToAddXmlNodeElement("posRate", Math.Round(da.ParentArticle.SentimentRatePos, 2).ToString("F2"), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("midRate", Math.Round(da.ParentArticle.SentimentRateNeu, 2).ToString("F2"), nArticle, xmlDoc);
                    xmlUtil.ParentNodeToAddXmlNodeElement("negRate", Math.Round(da.ParentArticle.SentimentRateNeg, 2).ToString("F2"), nArticle, xmlDoc);

                    nArticleList.AppendChild(nArticle);
                }
                catch (Exception ex)
                {
                    String strLogMessage = "MakeDBXMLStringFile_EX() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);

                    Trace.WriteLine(ex.Message);
                    return false;
                }
            }

            try
            {
                // Reached only after every entry was built; any failure above has already returned
                // false.
                File.WriteAllText(filepath, xmlDoc.InnerXml);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
            #endregion  

            return true;
        }

        /// <summary>
        /// Posts a DB file with its uppercase CRC to a separate endpoint. Only a reply containing
        /// "success" counts as success.
        /// </summary>
        private bool UploadDB(string filepath)
        {
            bool bRet = true;

            Util util = new Util();
            String sCRC = util.GetCRCFromFile(filepath).ToUpper();

            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_upload_DB_vTest.php";
            String param = "userinfo=" + mainWindow.ui.strPremiumID;
            param = param + "&upcrc=" + sCRC;

            try
            {
                string strRet = mainWindow.si.UploadFile(url, param, filepath, "binary", "", "", null, false);

                if (strRet == null || strRet == "")
                    bRet = false;
                else if (strRet.IndexOf("success") <= -1)
                    bRet = false;
            }
            catch (Exception ex)
            {
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Step 6: posts the DB XML file built in step 5, together with its CRC and the captured
        /// date. The host can be redirected by a per-user INI setting.
        /// </summary>
        private bool UploadDBXMLString(string filepath)
        {
            bool bRet = true;

            Util util = new Util();
            // The CRC string from Util.GetCRCFromFile is uppercased before sending.
            String sCRC = util.GetCRCFromFile(filepath).ToUpper();

            // A per-user INI flag can redirect this upload to another host. The redirect applies
            // only when the flag is on and the API address is non-empty.
            INI ini = new INI("Setting", mainWindow.ui.strID);

            bool bUseTestUpload = ini.GetBoolean("Premium", "UseTestUpload", false);
            String sSmTestUploadAPI = ini.GetString("Premium", "UseTestUploadAPI");

            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_upload_DB_SM5.php";

            if (bUseTestUpload && sSmTestUploadAPI != "")
            {
                url = "http://" + sSmTestUploadAPI;
            }

            String param = "userinfo=" + mainWindow.ui.strPremiumID;
            param = param + "&pathDate=" + curSelectedDate;
            // The CRC of the file is sent with the upload so the server can check what it
            // received.
            param = param + "&upcrc=" + sCRC;

            try
            {
                string strRet = mainWindow.si.Clone().UploadFile(url, param, filepath, "binary", "", "", null, true);

                // Only a reply containing "success" counts; an empty reply or an exception fails
                // step 6.
                if (strRet == null || strRet == "")
                    bRet = false;
                else if (strRet.IndexOf("success") <= -1)
                    bRet = false;
            }
            catch (Exception ex)
            {
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

       /// <summary>
       /// Step 7, serial form. It posts the header XML first, then walks pages and articles in
       /// order. For each article it uploads either HTML plus the original image, a header image,
       /// or the scrap image. A per-article failure sets bRet false, but the loop goes on, so every
       /// article is still tried.
       /// </summary>
       private bool UploadArticleFile(BackgroundWorker worker)
       {
            bool bRet = true;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            bool ServerMakeSuccess = true;

            // The header XML is posted first. If that post fails, ServerMakeSuccess is false and
            // every article falls back to the client-side upload paths below.
            if (ScrapArticleImageMakeXMLFilePath != "")
            {
                // The header XML goes to the transfer server, not the premium server, with the
                // date and premium ID as parameters.
                String url = "http://" + mainWindow.si.GetServerAddress("SM_TRANS_SERVER") + "/paper_proc/paper_header_run.php";
                String param = "date=" + curSelectedDate + "&prid=" + mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();

                String filepath = ScrapArticleImageMakeXMLFilePath;

                try
                {
                    string strRet = mainWindow.si.Clone().UploadFile(url, param, filepath, "hd", "binary", "", null, true);

                    if (strRet == null || strRet == "")
                        ServerMakeSuccess = false;
                    else if (strRet.IndexOf("success") <= -1)
                    {
                        ServerMakeSuccess = false;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 이미지 생성용 XML 파일 업로드 실패 (" + strRet + " | " + filepath + ")");
                    }
                }
                catch (Exception ex)
                {
                    ServerMakeSuccess = false;

                    Trace.WriteLine(ex.Message);

                    String strLogMessage = "PremiumUploadWindow.UploadArticleFileParallel() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                }
            }

            // Local logo folders and their server URLs, used to rewrite image paths inside article
            // HTML. A path under the default logo folder, followed by the separator, becomes the
            // SM3_Logo URL prefix.
            String LogoLocalPath = mainWindow.li.strLogoPath;
            String CustomLogoLocalPath = mainWindow.li.strCustomLogoPath;

            String LogoServerPath = "http://" + mainWindow.si.GetServerAddress("PAPER_FILE_SERVER") + "/SM3_Logo/";
            String CustomLogoServerPath = "http://" + mainWindow.si.GetServerAddress("PAPER_FILE_SERVER") + "/download_ext.php?service=aef&uid=dauth&f=Logo/";

            // Serials already sent during this call, so each serial's HTML and image go up only
            // once.
            List<String> listup = new List<string>();

            // The progress label has the form "[current/total] title", for example "[3/12] "
            // followed by the shortened title.
            int nTotalCount = scrapData.colOnScrapPageArticle.Count;
            int nCurrentCount = 0;

                foreach (ScrapPage sp in scrapData.colScrapPage)
                {
                    // One clone per page, reused for every article on that page.
                    ServerInfo si = mainWindow.si.Clone();

                    foreach (FennevelArticle da in sp.colScrapArticle)
                    {
                        // Counted before any skip, so skipped articles still advance the progress
                        // label.
                        nCurrentCount += 1;

                        String ArticleTitle = da.title;
                        // Titles longer than 30 characters are cut to 27 plus "...", so the
                        // progress line stays 30 characters at most.
                        if (ArticleTitle.Length > 30)
                            ArticleTitle = ArticleTitle.Substring(0, 27) + "...";

                        // Progress code 70 carries the article line as UserState; the handler
                        // shows it as a second line under step 8.
                        worker.ReportProgress(70, "[" + nCurrentCount.ToString() + "/" + nTotalCount.ToString() + "] " + ArticleTitle);

                        // Only articles whose header the server successfully built are skipped;
                        // everything else uploads its own files.
                        if (!da.ServerMakeEnable || !ServerMakeSuccess)
                        {
                            // With original-image upload on, online, user and broadcast articles
                            // take the HTML path below and never reach the header or image
                            // uploads.
                            if (mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable)
                            {
                                if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                                {
                                    // Several parts of one split online article share a serial;
                                    // only the first uploads the HTML and image.
                                    if (listup.Exists(x => x == da.ParentArticle.strSerial))
                                    {
                                        continue;
                                    }

                                    listup.Add(da.ParentArticle.strSerial);

                                    String filepath = "";

                                    // A stored archive path that no longer exists on disk is
                                    // skipped, and the stored HTML is used instead.
                                    if (da.ParentArticle.strUserArticleEAZFilePath != "" && File.Exists(da.ParentArticle.strUserArticleEAZFilePath))
                                    {
                                        {
                                            String filePathOrigin = da.ParentArticle.strUserArticleEAZFilePath;

                                            // Each archive is unpacked into its own GUID folder
                                            // under the temp path, so concurrent or repeated
                                            // unpacks do not collide.
                                            String TempFullDirPath = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();

                                            // A fresh GUID folder rarely exists already; when it
                                            // does, it is deleted with its contents first.
                                            if (Directory.Exists(TempFullDirPath))
                                            {
                                                System.IO.Directory.Delete(TempFullDirPath, true);
                                            }

                                            System.IO.Directory.CreateDirectory(TempFullDirPath);

                                            try
                                            {
                                                string zipToUnpack = filePathOrigin;

                                                // The archive is opened with Ionic.Zip, and only the
                                                // data.html entry is extracted, using the archive
                                                // password and overwriting any existing file.
                                                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipToUnpack))
                                                {
                                                    foreach (var entry in zip)
                                                    {
                                                        // Only data.html is taken from the archive; other
                                                        // entries are ignored.
                                                        if (entry.FileName.Equals("data.html"))
                                                        {
                                                            entry.ExtractWithPassword(TempFullDirPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                                                            break;
                                                        }
                                                    }
                                                }

                                                // If data.html was not in the archive, this file
                                                // does not exist and filepath stays empty, which
                                                // sends the code to the stored-HTML fallback.
                                                String htmlFilepath = TempFullDirPath + Path.DirectorySeparatorChar + "data.html";

                                                if (File.Exists(htmlFilepath))
                                                {
                                                    bool bIsChanged = false;
                                                    String html_data = File.ReadAllText(htmlFilepath);

                                                    // Local logo folder paths in the HTML are rewritten
                                                    // to the file server's logo URLs so the viewer can
                                                    // load them. Only one of the two logo folders is
                                                    // replaced per file, the default one first.
                                                    if (html_data.IndexOf(LogoLocalPath) > -1)
                                                    {
                                                        // Only occurrences followed by the directory
                                                        // separator are replaced. For example, a path under
                                                        // the logo folder becomes the SM3_Logo URL plus the
                                                        // file name.
                                                        html_data = html_data.Replace(LogoLocalPath + Path.DirectorySeparatorChar, LogoServerPath);
                                                        bIsChanged = true;
                                                    }
                                                    else if (html_data.IndexOf(CustomLogoLocalPath) > -1)
                                                    {
                                                        html_data = html_data.Replace(CustomLogoLocalPath + Path.DirectorySeparatorChar, CustomLogoServerPath);
                                                        bIsChanged = true;
                                                    }

                                                    if (bIsChanged)
                                                    {
                                                        // The rewritten copy gets a millisecond suffix so it
                                                        // does not overwrite the extracted original.
                                                        String curFilepath = htmlFilepath.Replace(".html", "_" + DateTime.Now.Millisecond.ToString() + ".html");

                                                        try
                                                        {
                                                            if (File.Exists(curFilepath))
                                                                File.Delete(curFilepath);

                                                            File.WriteAllText(curFilepath, html_data);

                                                            htmlFilepath = curFilepath;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Trace.WriteLine(ex.Message);
                                                        }
                                                    }

                                                    // Either the extracted file or its rewritten copy
                                                    // becomes the file to upload.
                                                    filepath = htmlFilepath;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                filepath = "";
                                                Trace.WriteLine(ex.Message);
                                            }
                                        }
                                    }

                                    // Falls back to the stored online HTML when the archive gave
                                    // no file.
                                    if (filepath == "" && da.ParentArticle.strOnlineArticleHTML != "")
                                    {
                                        // The online HTML gets a GUID file name, and the
                                        // millisecond suffix is added only if that name already
                                        // exists.
                                        filepath = mainWindow.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".html";

                                        if (File.Exists(filepath))
                                        {
                                            filepath = filepath.Replace(".html", "_" + DateTime.Now.Millisecond.ToString() + ".html");
                                        }

                                        try
                                        {
                                            String html_data = da.ParentArticle.strOnlineArticleHTML;

                                            if (html_data.IndexOf(LogoLocalPath) > -1)
                                                html_data = html_data.Replace(LogoLocalPath + Path.DirectorySeparatorChar, LogoServerPath);
                                            else if (html_data.IndexOf(CustomLogoLocalPath) > -1)
                                                html_data = html_data.Replace(CustomLogoLocalPath + Path.DirectorySeparatorChar, CustomLogoServerPath);

                                            File.WriteAllText(filepath, html_data);
                                        }
                                        catch (Exception ex)
                                        {
                                            filepath = "";
                                            Trace.WriteLine(ex.Message);
                                        }
                                    }

                                    // With no HTML file from either source, neither the HTML nor
                                    // the image is uploaded for this serial, and bRet is
                                    // unchanged.
                                    if (filepath != "")
                                    {
                                        // The HTML and the image both go to the premium server's
                                        // file upload, tagged with the user, date and book.
                                        String imgUrl = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/jApi/pvFileUpload";
                                        String imgParam = "userinfo=" + mainWindow.ui.strPremiumID + "&date=" + curSelectedDate + "&scrapbook=" + curSelectedScrapBookID;

                                        try
                                        {
                                            // Uploaded under the serial name, so the viewer finds
                                            // the HTML as serial.html and the image as serial.png.
                                            String strSerialHtmlName = da.ParentArticle.strSerial + ".html";

                                            string strRet = si.UploadFile(imgUrl, imgParam, filepath, "", "", strSerialHtmlName, null, false);

                                            // bRetSub tracks only this file's attempts. It is
                                            // folded into bRet after the retries.
                                            bool bRetSub = true;

                                            if (strRet == null || strRet == "")
                                            {
                                                bRetSub = false;
                                            }
                                            else if (strRet.IndexOf("success") <= -1)
                                            {
                                                bRetSub = false;
                                            }

                                            // Each file is tried up to three times, 1 s apart.
                                            // Only the third failure marks the whole step as
                                            // failed.
                                            if (!bRetSub)
                                            {
                                                Thread.Sleep(1000);

                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (1)");

                                                // The second and third attempts send the same file
                                                // and name again. Only a reply containing "success"
                                                // clears the failure.
                                                strRet = si.UploadFile(imgUrl, imgParam, filepath, "", "", strSerialHtmlName, null, false);

                                                if (strRet == null || strRet == "")
                                                {
                                                    bRetSub = false;
                                                }
                                                else if (strRet.IndexOf("success") > -1)
                                                {
                                                    bRetSub = true;
                                                }
                                                else
                                                {
                                                    bRetSub = false;
                                                }

                                                if (!bRetSub)
                                                {
                                                    Thread.Sleep(1000);

                                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (2)");

                                                    strRet = si.UploadFile(imgUrl, imgParam, filepath, "", "", strSerialHtmlName, null, false);

                                                    if (strRet == null || strRet == "")
                                                    {
                                                        bRetSub = false;
                                                    }
                                                    else if (strRet.IndexOf("success") > -1)
                                                    {
                                                        bRetSub = true;
                                                    }
                                                    else
                                                    {
                                                        bRetSub = false;

                                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                                    }
                                                }
                                            }

                                            // A file that failed all three tries fails the step,
                                            // but the loop continues with the next article.
                                            if (!bRetSub)
                                                bRet = false;
                                        }
                                        catch (Exception ex)
                                        {
                                            bRet = false;

                                            Trace.WriteLine(ex.Message);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                                        }

                                        try
                                        {
                                            // After the HTML, the article's local image is sent as
                                            // serial.png with the same three-try rule.
                                            String strArticleImageFilePath = da.ParentArticle.strArticleImageLocalPath;
                                            String strSerialPngName = da.ParentArticle.strSerial + ".png";

                                            string strRet = si.UploadFile(imgUrl, imgParam, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                            bool bRetSub = true;

                                            if (strRet == null || strRet == "")
                                            {
                                                bRetSub = false;
                                            }
                                            else if (strRet.IndexOf("success") <= -1)
                                            {
                                                bRetSub = false;

                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                            }

                                            if (!bRetSub)
                                            {
                                                Thread.Sleep(1000);

                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (1)");

                                                strRet = si.UploadFile(imgUrl, imgParam, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                                if (strRet == null || strRet == "")
                                                {
                                                    bRetSub = false;
                                                }
                                                else if (strRet.IndexOf("success") > -1)
                                                {
                                                    bRetSub = true;
                                                }
                                                else
                                                {
                                                    bRetSub = false;
                                                }

                                                if (!bRetSub)
                                                {
                                                    Thread.Sleep(1000);

                                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (2)");

                                                    strRet = si.UploadFile(imgUrl, imgParam, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                                    if (strRet == null || strRet == "")
                                                    {
                                                        bRetSub = false;
                                                    }
                                                    else if (strRet.IndexOf("success") > -1)
                                                    {
                                                        bRetSub = true;
                                                    }
                                                    else
                                                    {
                                                        bRetSub = false;

                                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                                    }
                                                }
                                            }

                                            if (!bRetSub)
                                                bRet = false;
                                        }
                                        catch (Exception ex)
                                        {
                                            bRet = false;

                                            Trace.WriteLine(ex.Message);
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                                        }
                                    }

                                    // Online articles in this mode never go on to the header or
                                    // image upload below.
                                    continue;
                                }
                            }

                            // Paper and other articles reach this point, as do online articles
                            // when original-image upload is off.
                            bool bHeaderUploaded = false;

                            // A local header image replaces the plain image upload for this
                            // article; this endpoint answers "true" rather than "success".
                            if (da.ArticleInfoHeaderImagFilePath != "" && mainWindow.setting.PremiumUploadHeaderFileEnable && File.Exists(da.ArticleInfoHeaderImagFilePath))
                            {
                                String headerUrl = "http://" + mainWindow.si.GetServerAddress("SM_TRANS_SERVER") + "/paper_proc/paper_header_dev_off.php";
                                // g carries the article's gamma value and fnm its GUID, together
                                // with serial, date, user and premium IDs.
                                String headerParam = "serial=" + da.ParentArticle.strSerial + "&date=" + curSelectedDate + "&userid=" + mainWindow.ui.strID +
                                                      "&g=" + da.fGammaValue.ToString() + "&fnm=" + da.strGUID + "&prid=" + mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();
                                String headerFilepath = da.ArticleInfoHeaderImagFilePath;

                                try
                                {
                                    // The header image is sent under a .jpg name made by replacing
                                    // ".header" in the file name; for example, abc.header becomes
                                    // abc.jpg.
                                    string strRet = si.UploadFile(headerUrl, headerParam, headerFilepath, "hd", "image/jpeg", Path.GetFileName(headerFilepath).Replace(".header", ".jpg"), null, false);

                                    // This endpoint's reply is checked for "true", not "success".
                                    if (strRet == null || strRet == "")
                                        bRet = false;
                                    else if (strRet.IndexOf("true") <= -1)
                                    {
                                        bRet = false;

                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 헤더 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + headerFilepath + ")");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    bRet = false;

                                    Trace.WriteLine(ex.Message);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + headerFilepath);
                                }

                                // Set even when the header upload failed, so no plain-image
                                // fallback is tried.
                                bHeaderUploaded = true;
                            }

                            if (!bHeaderUploaded)
                            {
                                String url = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/jApi/pvFileUpload";
                                String param = "userinfo=" + mainWindow.ui.strPremiumID + "&date=" + curSelectedDate + "&scrapbook=" + curSelectedScrapBookID;
                                String filepath = "";

                                // Paper articles must have a rendered scrap image. Other types may
                                // fall back to their original local image.
                                if (da.strScrapImageFilePath == "")
                                {
                                    if (da.ParentArticle.nArticleMode != ArticleMode.PaperArticle)
                                    {
                                        if (da.ParentArticle.strArticleImageLocalPath != "" && File.Exists(da.ParentArticle.strArticleImageLocalPath))
                                        {
                                            filepath = da.ParentArticle.strArticleImageLocalPath;
                                        }
                                    }
                                }
                                else
                                {
                                    filepath = da.strScrapImageFilePath;
                                }

                                // An empty path is only logged; the upload is still attempted and
                                // its failure marks the step as failed.
                                if (filepath == "")
                                {
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 이미지 생성 실패 (" + da.title + ")");
                                }

                                try
                                {
                                    // Scrap images and local originals are posted under their own
                                    // file names, with no serial-based name.
                                    string strRet = si.UploadFile(url, param, filepath, "", "", "", null, false);

                                    if (strRet == null || strRet == "")
                                        bRet = false;
                                    else if (strRet.IndexOf("success") <= -1)
                                    {
                                        bRet = false;

                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    bRet = false;

                                    Trace.WriteLine(ex.Message);
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                                }
                            }

                            // Short pauses between articles and between pages space out the upload
                            // requests.
                            Thread.Sleep(10);
                        }
                    }

                    Thread.Sleep(10);
                }

            // The elapsed time is measured but not logged.
            stopWatch.Stop();

            return bRet;
        }

        /// <summary>
        /// Same rules as UploadArticleFile, but pages run concurrently with one ServerInfo clone
        /// per page, and no per-article progress is reported.
        /// </summary>
        private bool UploadArticleFileParallel()
        {
            bool bRet = true;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            bool ServerMakeSuccess = true;

            // Same header-XML post as the serial uploader; a failed post sends every article
            // through the client-side paths.
            if (ScrapArticleImageMakeXMLFilePath != "")
            {
                String url = "http://" + mainWindow.si.GetServerAddress("SM_TRANS_SERVER") + "/paper_proc/paper_header_run.php";
                String param = "date=" + curSelectedDate + "&prid=" + mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();

                String filepath = ScrapArticleImageMakeXMLFilePath;

                try
                {
                    string strRet = mainWindow.si.Clone().UploadFile(url, param, filepath, "hd", "binary", "", null, true);

                    if (strRet == null || strRet == "")
                        ServerMakeSuccess = false;
                    else if (strRet.IndexOf("success") <= -1)
                    {
                        ServerMakeSuccess = false;
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 이미지 생성용 XML 파일 업로드 실패 (" + strRet + " | " + filepath + ")");
                    }
                }
                catch (Exception ex)
                {
                    ServerMakeSuccess = false;

                    Trace.WriteLine(ex.Message);

                    String strLogMessage = "PremiumUploadWindow.UploadArticleFileParallel() Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")";

                    Log4NetUtil.LogMessageToFile(LogLevel.Error, strLogMessage);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite);
                }
            }

            String LogoLocalPath = mainWindow.li.strLogoPath;
            String CustomLogoLocalPath = mainWindow.li.strCustomLogoPath;

            String LogoServerPath = "http://" + mainWindow.si.GetServerAddress("PAPER_FILE_SERVER") + "/SM3_Logo/";
            String CustomLogoServerPath = "http://" + mainWindow.si.GetServerAddress("PAPER_FILE_SERVER") + "/download_ext.php?service=aef&uid=dauth&f=Logo/";

            // Serials already sent during this call, shared by every page task.
            List<String> listup = new List<string>();

            // One task per page through Parallel.ForEach, and the method returns only after every
            // page's task has finished.
            Parallel.ForEach(scrapData.colScrapPage, sp =>
            {
                // Each page works on its own ServerInfo copy, so concurrent uploads do not share
                // one connection object.
                ServerInfo si = mainWindow.si.Clone();

                foreach (FennevelArticle da in sp.colScrapArticle)
                {
                    // bRet and listup are shared by all page tasks; bRet is only ever set to false
                    // here.
                    if (!da.ServerMakeEnable || !ServerMakeSuccess)
                    {
                        if (mainWindow.setting.PremiumUploadExArticleOrgImageUploadEnable)
                        {
                            if (da.ParentArticle.nArticleMode == ArticleMode.UserMakeArticle || da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle || da.ParentArticle.nArticleMode == ArticleMode.AirNewsArticle)
                            {
                                if (listup.Exists(x => x == da.ParentArticle.strSerial))
                                {
                                    // continue inside the lambda moves on to the next article of
                                    // the same page.
                                    continue;
                                }

                                listup.Add(da.ParentArticle.strSerial);

                                String filepath = "";

                                // Same archive-then-stored-HTML order as the serial uploader.
                                if (da.ParentArticle.strUserArticleEAZFilePath != "" && File.Exists(da.ParentArticle.strUserArticleEAZFilePath))
                                {
                                    {
                                        String filePathOrigin = da.ParentArticle.strUserArticleEAZFilePath;

                                        String TempFullDirPath = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();

                                        if (Directory.Exists(TempFullDirPath))
                                        {
                                            System.IO.Directory.Delete(TempFullDirPath, true);
                                        }

                                        System.IO.Directory.CreateDirectory(TempFullDirPath);

                                        try
                                        {
                                            string zipToUnpack = filePathOrigin;

                                            // Same unpacking as the serial uploader: one GUID
                                            // folder per archive, with only data.html extracted,
                                            // using the archive password.
                                            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipToUnpack))
                                            {
                                                foreach (var entry in zip)
                                                {
                                                    if (entry.FileName.Equals("data.html"))
                                                    {
                                                        entry.ExtractWithPassword(TempFullDirPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently, "ARCHIVE_PASSWORD_PLACEHOLDER");
                                                        break;
                                                    }
                                                }
                                            }

                                            String htmlFilepath = TempFullDirPath + Path.DirectorySeparatorChar + "data.html";

                                            if (File.Exists(htmlFilepath))
                                            {
                                                bool bIsChanged = false;
                                                String html_data = File.ReadAllText(htmlFilepath);

                                                // Only one logo folder is rewritten per file, with
                                                // the default folder checked first.
                                                if (html_data.IndexOf(LogoLocalPath) > -1)
                                                {
                                                    html_data = html_data.Replace(LogoLocalPath + Path.DirectorySeparatorChar, LogoServerPath);
                                                    bIsChanged = true;
                                                }
                                                else if (html_data.IndexOf(CustomLogoLocalPath) > -1)
                                                {
                                                    html_data = html_data.Replace(CustomLogoLocalPath + Path.DirectorySeparatorChar, CustomLogoServerPath);
                                                    bIsChanged = true;
                                                }

                                                if (bIsChanged)
                                                {
                                                    String curFilepath = htmlFilepath.Replace(".html", "_" + DateTime.Now.Millisecond.ToString() + ".html");

                                                    try
                                                    {
                                                        if (File.Exists(curFilepath))
                                                            File.Delete(curFilepath);

                                                        File.WriteAllText(curFilepath, html_data);

                                                        htmlFilepath = curFilepath;
                                                    }
                                                    catch(Exception ex)
                                                    {
                                                        Trace.WriteLine(ex.Message);
                                                    }
                                                }

                                                filepath = htmlFilepath;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            filepath = "";
                                            Trace.WriteLine(ex.Message);
                                        }
                                    }
                                }

                                // Falls back to the stored online HTML when the archive gave no
                                // file.
                                if (filepath == "" && da.ParentArticle.strOnlineArticleHTML != "")
                                {
                                    filepath = mainWindow.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".html";

                                    if (File.Exists(filepath))
                                    {
                                        filepath = filepath.Replace(".html", "_" + DateTime.Now.Millisecond.ToString() + ".html");
                                    }

                                    try
                                    {
                                        String html_data = da.ParentArticle.strOnlineArticleHTML;

                                        if (html_data.IndexOf(LogoLocalPath) > -1)
                                            html_data = html_data.Replace(LogoLocalPath + Path.DirectorySeparatorChar, LogoServerPath);
                                        else if(html_data.IndexOf(CustomLogoLocalPath) > -1)
                                            html_data = html_data.Replace(CustomLogoLocalPath + Path.DirectorySeparatorChar, CustomLogoServerPath);

                                        File.WriteAllText(filepath, html_data);
                                    }
                                    catch (Exception ex)
                                    {
                                        filepath = "";
                                        Trace.WriteLine(ex.Message);
                                    }
                                }

                                // Without an HTML file from either source, nothing is uploaded for
                                // this serial.
                                if (filepath != "")
                                {
                                    String url = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/jApi/pvFileUpload";
                                    String param = "userinfo=" + mainWindow.ui.strPremiumID + "&date=" + curSelectedDate + "&scrapbook=" + curSelectedScrapBookID;

                                    try
                                    {
                                        String strSerialHtmlName = da.ParentArticle.strSerial + ".html";

                                        string strRet = si.UploadFile(url, param, filepath, "", "", strSerialHtmlName, null, false);

                                        bool bRetSub = true;

                                        if (strRet == null || strRet == "")
                                        {
                                            bRetSub = false;
                                        }
                                        else if (strRet.IndexOf("success") <= -1)
                                        {
                                            bRetSub = false;
                                        }

                                        // Up to three attempts, 1 s apart; only the third failure
                                        // sets bRet false.
                                        if (!bRetSub)
                                        {
                                            Thread.Sleep(1000);

                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (1)");

                                            strRet = si.UploadFile(url, param, filepath, "", "", strSerialHtmlName, null, false);

                                            if (strRet == null || strRet == "")
                                            {
                                                bRetSub = false;
                                            }
                                            else if (strRet.IndexOf("success") > -1)
                                            {
                                                bRetSub = true;
                                            }
                                            else
                                            {
                                                bRetSub = false;
                                            }

                                            if (!bRetSub)
                                            {
                                                Thread.Sleep(1000);

                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (2)");

                                                strRet = si.UploadFile(url, param, filepath, "", "", strSerialHtmlName, null, false);

                                                if (strRet == null || strRet == "")
                                                {
                                                    bRetSub = false;
                                                }
                                                else if (strRet.IndexOf("success") > -1)
                                                {
                                                    bRetSub = true;
                                                }
                                                else
                                                {
                                                    bRetSub = false;

                                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                                }
                                            }
                                        }

                                        if (!bRetSub)
                                            bRet = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        bRet = false;

                                        Trace.WriteLine(ex.Message);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                                    }

                                    // The original image follows as serial.png, with the same
                                    // three-try rule.
                                    try
                                    {
                                        String strArticleImageFilePath = da.ParentArticle.strArticleImageLocalPath;
                                        String strSerialPngName = da.ParentArticle.strSerial + ".png";

                                        string strRet = si.UploadFile(url, param, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                        bool bRetSub = true;

                                        if (strRet == null || strRet == "")
                                        {
                                            bRetSub = false;
                                        }
                                        else if (strRet.IndexOf("success") <= -1)
                                        {
                                            bRetSub = false;

                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                        }

                                        if (!bRetSub)
                                        {
                                            Thread.Sleep(1000);

                                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (1)");

                                            strRet = si.UploadFile(url, param, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                            if (strRet == null || strRet == "")
                                            {
                                                bRetSub = false;
                                            }
                                            else if (strRet.IndexOf("success") > -1)
                                            {
                                                bRetSub = true;
                                            }
                                            else
                                            {
                                                bRetSub = false;
                                            }

                                            if (!bRetSub)
                                            {
                                                Thread.Sleep(1000);

                                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패하여 재시도 (2)");

                                                strRet = si.UploadFile(url, param, strArticleImageFilePath, "", "", strSerialPngName, null, false);

                                                if (strRet == null || strRet == "")
                                                {
                                                    bRetSub = false;
                                                }
                                                else if (strRet.IndexOf("success") > -1)
                                                {
                                                    bRetSub = true;
                                                }
                                                else
                                                {
                                                    bRetSub = false;

                                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                                }
                                            }
                                        }

                                        if (!bRetSub)
                                            bRet = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        bRet = false;

                                        Trace.WriteLine(ex.Message);
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                                    }
                                }

                                // Online articles in this mode never reach the header or
                                // plain-image uploads.
                                continue;
                            }
                        }

                        bool bHeaderUploaded = false;

                        // A local header image replaces the plain image upload; this endpoint
                        // replies with "true".
                        if (da.ArticleInfoHeaderImagFilePath != "" && mainWindow.setting.PremiumUploadHeaderFileEnable && File.Exists(da.ArticleInfoHeaderImagFilePath))
                        {
                            String headerUrl = "http://" + mainWindow.si.GetServerAddress("SM_TRANS_SERVER") + "/paper_proc/paper_header_dev_off.php";
                            String headerParam = "serial=" + da.ParentArticle.strSerial + "&date=" + curSelectedDate + "&userid=" + mainWindow.ui.strID +
                                                  "&g=" + da.fGammaValue.ToString() + "&fnm=" + da.strGUID + "&prid=" + mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();
                            String headerFilepath = da.ArticleInfoHeaderImagFilePath;

                            try
                            {
                                string strRet = si.UploadFile(headerUrl, headerParam, headerFilepath, "hd", "image/jpeg", Path.GetFileName(headerFilepath).Replace(".header", ".jpg"), null, false);

                                if (strRet == null || strRet == "")
                                    bRet = false;
                                else if (strRet.IndexOf("true") <= -1)
                                {
                                    bRet = false;

                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 헤더 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + headerFilepath + ")");
                                }
                            }
                            catch (Exception ex)
                            {
                                bRet = false;

                                Trace.WriteLine(ex.Message);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + headerFilepath);
                            }

                            bHeaderUploaded = true;
                        }

                        // Paper articles need a rendered scrap image, while other types may fall
                        // back to their local original.
                        if (!bHeaderUploaded)
                        {
                            String url = "http://" + si.GetServerAddress("PREMIUM_SERVER") + "/jApi/pvFileUpload";
                            String param = "userinfo=" + mainWindow.ui.strPremiumID + "&date=" + curSelectedDate + "&scrapbook=" + curSelectedScrapBookID;
                            String filepath = "";

                            if (da.strScrapImageFilePath == "")
                            {
                                if (da.ParentArticle.nArticleMode != ArticleMode.PaperArticle)
                                {
                                    if (da.ParentArticle.strArticleImageLocalPath != "" && File.Exists(da.ParentArticle.strArticleImageLocalPath))
                                    {
                                        filepath = da.ParentArticle.strArticleImageLocalPath;
                                    }
                                }
                            }
                            else
                            {
                                filepath = da.strScrapImageFilePath;
                            }

                            if (filepath == "")
                            {
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 이미지 생성 실패 (" + da.title + ")");
                            }

                            try
                            {
                                string strRet = si.UploadFile(url, param, filepath, "", "", "", null, false);

                                if (strRet == null || strRet == "")
                                    bRet = false;
                                else if (strRet.IndexOf("success") <= -1)
                                {
                                    bRet = false;

                                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - 기사 파일 업로드 실패 (" + strRet + " | " + da.title + " | " + filepath + ")");
                                }
                            }
                            catch (Exception ex)
                            {
                                bRet = false;

                                Trace.WriteLine(ex.Message);
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, "UploadArticleFileParallel - " + ex.Message + " (Code : 0x" + ex.HResult.ToString("X8") + ")");
                                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - UploadFile :" + filepath);
                            }
                        }
                    }
                }
            }
            );

            // The elapsed time is measured but not logged.
            stopWatch.Stop();

            return bRet;
        }

        /// <summary>
        /// This endpoint answers "Success" with a capital S, so the check is case-sensitive and
        /// differs from the other requests.
        /// </summary>
        private bool Upload5mzFile()
        {
            bool bRet = true;

            // The archive goes to the same base address as the other requests, under a separate
            // upload path.
            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/file/API/upload.php";

            String param = "id=" + mainWindow.ui.strPremiumID;
            // scrapinfo is the date and the book ID joined without a separator, for example
            // "20xxMMdd" followed by "7".
            param = param + "&scrapinfo=" + curSelectedDate + curSelectedScrapBookID;

            try
            {
                // Runs on the archive worker's thread and uses the owner's ServerInfo directly,
                // not a clone.
                string strRet = mainWindow.si.UploadFile(url, param, cur5mzFilePath, "file", "5mz", "", null, true);

                if (strRet == null || strRet == "")
                    bRet = false;
                else if (strRet.IndexOf("Success") <= -1)
                    bRet = false;
            }
            catch(Exception ex)
            {
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            return bRet;
        }

        private void StartUpload5mz()
        {
            // Reset before every start, because the main worker's wait loop treats true as
            // "archive upload done".
            IsUpload5mzFinish = false;

            // Created and wired once, then reused by later uploads from the same window.
            if (Upload5mzWorker == null)
            {
                Upload5mzWorker = new BackgroundWorker();
                Upload5mzWorker.DoWork += Upload5mzWorker_DoWork;
                Upload5mzWorker.RunWorkerCompleted += Upload5mzWorker_RunWorkerCompleted;
            }

            // DoWork runs on a pool thread, and the completion handler runs on the UI thread that
            // called this method.
            Upload5mzWorker.RunWorkerAsync();
        }

        /// <summary>
        /// An exception thrown from DoWork or a false result from Upload5mzFile marks the archive
        /// upload as failed here.
        /// </summary>
        private void Upload5mzWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is tested first, because reading e.Result after a recorded error throws
            // instead of returning a value.
            if(e.Error == null && e.Result is bool && (bool)e.Result)
            {
                IsUpload5mzFail = false;
            }
            else
            {
                IsUpload5mzFail = true;
            }

            // Set last, so the main worker never sees the archive as finished before the failure
            // flag holds its final value.
            IsUpload5mzFinish = true;
        }

        /// <summary>
        /// The return value is stored in e.Result, so the completion handler sees it.
        /// </summary>
        private void Upload5mzWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = Upload5mzFile();
        }

        /// <summary>
        /// The archive is written to a temp file with a GUID name. The path is kept for the
        /// archive-upload worker.
        /// </summary>
        private bool Save5mzFile()
        {
            bool bRet = true;

            // The archive gets a fresh GUID name in the temp folder.
            String filepath = mainWindow.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".5mz";

            // FileSaveWindow.Save5mz writes the archive file. A false result clears the kept path,
            // so no earlier path can be uploaded.
            if(!FileSaveWindow.Save5mz(filepath, true))
            {
                cur5mzFilePath = "";
                return false;
            }

            // Kept only after a successful save, for Upload5mzFile to read on the worker thread.
            cur5mzFilePath = filepath;

            bRet = true;

            return bRet;
        }

        /// <summary>
        /// Step 9: tells the server the upload is complete for the book number returned by
        /// CheckScrapBook.
        /// </summary>
        private bool SendFinishMessage()
        {
            bool bRet = true;

            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_finish_v2.php";
            String param = "userinfo=" + mainWindow.ui.strPremiumID;
            // The book number was set by CheckScrapBook during this click.
            param = param + "&scrapBookNo=" + strScrapBookNo;

            // reWrite=1 is sent whenever not appending, so the server replaces existing data for
            // this book.
            if (!bAppend)
                param += "&reWrite=1";

            if (mainWindow.setting.strEditorName != "")
                param = param + "&editorname=" + HttpUtility.UrlEncode(mainWindow.setting.strEditorName);

            param = param + "&dummy=" + new Util().MakeGUID();

            try
            {
                // Only a reply containing "success" counts; an empty reply or an exception fails
                // step 9.
                string strRet = mainWindow.si.Clone().GetHttpData(url, param, 1);

                if (strRet == null || strRet == "")
                    bRet = false;
                else if (strRet.IndexOf("success") <= -1)
                    bRet = false;
            }
            catch (Exception ex)
            {
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            // The book number is cleared after one use, so a second finish call in the same
            // session sends it empty.
            strScrapBookNo = "";
            return bRet;
        }

        /// <summary>
        /// The thumbnail resize is requested after the finish message. Its reply is not checked,
        /// and only an exception makes it report false.
        /// </summary>
        private bool ResizeArticleThm()
        {
            bool bRet = true;

            // Scoped by date and premium ID only; no book is named.
            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/resizeArticleThm.php";
            String param = "isHttp=1";
            param = param + "&resizeDate=" + curSelectedDate;
            param = param + "&premiumID=" + mainWindow.ui.strPremiumID;

            try
            {
                mainWindow.si.Clone().GetHttpData(url, param, 1);
            }
            catch (Exception ex)
            {
                bRet = false;

                Trace.WriteLine(ex.Message);
            }

            // Clears the book number again, after SendFinishMessage has already cleared it.
            strScrapBookNo = "";

            return bRet;
        }

        /// <summary>
        /// Runs the finish and resize requests on the calling thread, then shows the result and
        /// closes the window.
        /// </summary>
        private void PremiumUploadFinish()
        {
            if (!SendFinishMessage())
            {
                CustomMessageBox.Show("뷰어 등록 실패\r\n(뷰어 등록 최종 확인 실패)", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand, true);
                return;
            }

            ResizeArticleThm();

            CustomMessageBox.Show("뷰어 등록이 완료되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk, true);

            try
            {
                DialogResult = true;
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }


            Close();

        }

        private Int32 ColorToCOLORREF(System.Windows.Media.Color col)
        {
            // Packs a Win32 COLORREF as 0x00BBGGRR. For example, pure red (255,0,0) gives 255 and
            // pure blue (0,0,255) gives 16711680. Alpha is sent as a separate field.
            return col.R | col.G << 8 | col.B << 16;
        }

        /// <summary>
        /// Binds the article list, shows the image-file notice when needed, then loads the book
        /// list and the current month's marks. GetNewsCategory runs first because the marks depend
        /// on the selected book.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list view shows the flat article list, which is the same collection the version
            // 6 XML build walks.
            lvScrapList.ItemsSource = scrapData.colOnScrapPageArticle;

            bool bFileExists = false;

            // Stops at the first article whose table title looks like an image file name.
            foreach(FennevelArticle da in scrapData.colOnScrapPageArticle)
            {
                // A table title ending in an image file extension means the article was added from
                // an image file, so a notice is shown.
                if (da.title_table.IndexOf(".jpg") != -1 || da.title_table.IndexOf(".png") != -1 || da.title_table.IndexOf(".JPG") != -1 || da.title_table.IndexOf(".PNG") != -1)
                {
                    bFileExists = true;
                    break;
                }
            }

            if (bFileExists)
            {
                lbTableNotice.Visibility = Visibility.Visible;
            }

            // Fills dicCategoryID and the combo. If this request fails, the upload button later
            // refuses to start.
            GetNewsCategory();
            // GetUploadedDate is async and is not awaited here, so the marks appear when the reply
            // arrives.
            GetUploadedDate();
        }

        /// <summary>
        /// Book names are de-duplicated. If the server lists a name twice, the first ID is kept.
        /// </summary>
        private void GetNewsCategory()
        {
            // The list is kept and cleared rather than replaced, so the reference held by the
            // combo stays the same.
            if (listCategory == null)
                listCategory = new List<String>();
            else
                listCategory.Clear();

            String newsCatUrl = "http://" + mainWindow.ui.strFtpAddr + "/server/vm_v2/vm_newsMe.php";
            String newsCatParam = "userinfo=" + mainWindow.ui.strPremiumID + "&dummy=" + new Util().MakeGUID();

            XmlDocument newsDoc1 = new XmlDocument();
            try
            {
                // A synchronous request on the UI thread. A malformed reply makes LoadXml throw,
                // and the method returns with the list left empty.
                string newsRet1 = mainWindow.si.GetHttpData(newsCatUrl, newsCatParam, 1);

                newsDoc1.LoadXml(newsRet1);

                // Each DISPLAY_INFO node gives a display name (SNAME) and the ID (LVALUE) that is
                // sent as newsMe.
                XmlNodeList list2 = newsDoc1.DocumentElement.SelectNodes("/viewer_manager/DISPLAY_INFO");

                foreach (XmlNode node in list2)
                {
                    XmlNode node1 = node.SelectSingleNode("LVALUE");
                    // A node without SNAME throws here and ends the loop; entries added before it
                    // stay in both the list and the map.
                    String newcat = node.SelectSingleNode("SNAME").InnerText;
                    string listvalue = node1.InnerText;

                    if (!listCategory.Contains(newcat))
                    {
                        listCategory.Add(newcat);

                        // The map is only added to, so it keeps IDs from any earlier loads in this
                        // window.
                        if (!dicCategoryID.ContainsKey(newcat))
                        {
                            dicCategoryID.Add(newcat, listvalue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("XML Load Error Message : " + ex.Message);
                return;
            }

            // ItemsSource points at the same List object, which does not raise change
            // notifications, so the combo does not see later changes to it.
            comboScrapBook.ItemsSource = listCategory;
            int cur = 0;

            // The book passed in by the caller is preselected when it still exists; otherwise the
            // first book is selected.
            if (CurPremiumScrapBook != "" && listCategory.Contains(CurPremiumScrapBook))
            {
                cur = listCategory.IndexOf(CurPremiumScrapBook);
            }

            // With an empty list, nothing is selected, and the upload button's dictionary check
            // stops the upload.
            if (listCategory.Count > cur)
                comboScrapBook.SelectedIndex = cur;
        }

        /// <summary>
        /// Writes straight into the shared settings, so the choice affects the XML builds in this
        /// upload and later ones.
        /// </summary>
        private void cbHighlightSendDisable_Click(object sender, RoutedEventArgs e)
        {
            // The action log entry is written on every click, before the setting changes.
            Log4NetUtil.ActionLogWriteToFile("E-008-B-0001");

            mainWindow.setting.bHighlightPremiumUploadDisable = cbHighlightSendDisable.IsChecked.Value;
        }

        /// <summary>
        /// Clicks on anything other than a day number or today's cell only refresh the month's
        /// marks and return. A real date click falls through to the action log.
        /// </summary>
        private void dnSelectedDate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // GetType equality matches only the exact type; subclasses of these controls fall
            // through to the last branch.
            if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.Button))
            {
                Button bt = (e.OriginalSource as System.Windows.Controls.Button);

                // The today button counts as a date click. Any other button refreshes the marks in
                // month view and returns.
                if (bt.Name != "PART_TodayButton")
                {
                    if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                    {
                        GetUploadedDate();
                    }

                    return;
                }
            }
            else if (e.OriginalSource.GetType() == typeof(Border))
            {
                Border br = (e.OriginalSource as Border);

                // The today, focused and selected borders count as a date click; any other border
                // refreshes the marks and returns.
                if(br.Name != "BorderToday" && br.Name != "BorderFocused" && br.Name != "BorderSelected")
                {
                    if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                    {
                        GetUploadedDate();
                    }

                    return;
                }
            }
            else if (e.OriginalSource.GetType() == typeof(TextBlock))
            {
                TextBlock tb = (e.OriginalSource as TextBlock);

                // Named text blocks are treated as non-day elements.
                if (tb.Name != String.Empty)
                {
                    if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                    {
                        GetUploadedDate();
                    }

                    return;
                }
                else
                {
                    int nDay = 0;

                    // For example, "15" passes as a day, while "0" or text that is not a number
                    // refreshes the marks and returns.
                    bool bRet = Int32.TryParse(tb.Text, out nDay);

                    // A nameless TextBlock counts as a day cell only when its text is a number
                    // from 1 to 31.
                    if (bRet == false || nDay < 1 || nDay > 31)
                    {
                        if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                        {
                            GetUploadedDate();
                        }

                        return;
                    }
                }
            }
            else
            {
                // In month view the refresh runs right away. In year view it waits for the timer,
                // and other views do nothing.
                if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                {
                    GetUploadedDate();
                    return;
                }
                else if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Year)
                {
                    // In year view the click switches the view to month, which happens after this
                    // handler; the 1 ms timer defers the refresh until then.
                    if (PremiumDataRefreshTimer == null)
                    {
                        PremiumDataRefreshTimer = new DispatcherTimer();
                        PremiumDataRefreshTimer.Interval = TimeSpan.FromMilliseconds(1);

                        PremiumDataRefreshTimer.Tick += new System.EventHandler(PremiumDataRefreshTimer_Tick);

                    }

                    if (PremiumDataRefreshTimer.IsEnabled)
                        PremiumDataRefreshTimer.Stop();

                    PremiumDataRefreshTimer.Start();
                }

                return;
            }

            // Reached only for a real day click.
            Log4NetUtil.ActionLogWriteToFile("E-008-B-0006");
        }

        private void comboScrapBook_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast gives null when nothing is selected; then no cached dates match, and all
            // marks are cleared.
            String selectedBook = comboScrapBook.SelectedItem as String;

            bool bExists = false;

            String YearMonth = "";

            // The displayed month comes from the header button text. For example, "Y년 M월" becomes
            // "Y-M-1" for parsing, and FocusedDate is used when the button is not found.
            Button btnMonthYear = MainWindow.FindVisualChildByNameT<Button>(dnSelectedDate, "PART_CurrentDateButton");

            if (btnMonthYear == null)
            {
                YearMonth = dnSelectedDate.FocusedDate.ToString("yyyy-MM");
            }
            else
            {
                DateTime mmDateTime;

                if (DateTime.TryParse(btnMonthYear.Content.ToString().Trim().Replace(" ", "").Replace("년", "-").Replace("월", "-") + "1", out mmDateTime))
                {
                    YearMonth = mmDateTime.ToString("yyyy-MM");
                }
            }

            if (YearMonth == "")
                return;

            // All marks are cleared and then rebuilt, so the marks of the previous book disappear.
            dnSelectedDate.SpecialDates.Clear();

            // Marks are rebuilt from the cache for the selected book. Only a month missing from
            // the cache triggers a new request.
            foreach (PremiumMonthData item in listPremiumData)
            {
                // bExists looks only for the displayed month, while marks are added from every
                // cached month of this book.
                if (item.YearMonth == YearMonth)
                {
                    bExists = true;
                }

                foreach (PremiumData pd in item.listUpCategory)
                {
                    if (pd.NewsCategoryName == selectedBook)
                    {
                        foreach(DateTime dt in pd.listUpDate)
                        {
                            if (!dnSelectedDate.SpecialDates.Contains(dt))
                            {
                                dnSelectedDate.SpecialDates.Add(dt);
                            }
                        }
                    }
                }
            }

            Log4NetUtil.ActionLogWriteToFile("E-008-M-0007");

            // A missing month is requested; its reply marks only the currently selected book.
            if (!bExists)
            {
                GetUploadedDate();
            }
        }
         
        /// <summary>
        /// Created on the first year-view click and reused. Each tick stops it, so it fires once
        /// per Start.
        /// </summary>
        DispatcherTimer PremiumDataRefreshTimer = null;

        private void PremiumDataRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each Start gives exactly one tick.
            PremiumDataRefreshTimer.Stop();

            try
            {
                // A hidden calendar needs no marks, so the tick ends at once.
                if (dnSelectedDate.Visibility == Visibility.Collapsed)
                {
                    return;
                }

                // Polls up to about 101 times, 10 ms apart, for the calendar to reach month view.
                // It stops early in years view or when the calendar is hidden.
                int nTimeSum = 0;

                while (true)
                {
                    if (nTimeSum > 100)
                        break;

                    nTimeSum += 1;

                    if (dnSelectedDate.Visibility == Visibility.Collapsed)
                    {
                        return;
                    }

                    if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Month)
                    {
                        GetUploadedDate();
                        break;
                    }
                    else if (dnSelectedDate.CalendarView == DevExpress.Xpf.Editors.DateNavigator.DateNavigatorCalendarView.Years)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Loads the upload dates of the displayed month for all books, caches them in
        /// listPremiumData, and marks the selected book's dates on the calendar. It returns true
        /// for a cached month; after a request it returns false whether or not parsing worked.
        /// </summary>
        private async Task<bool> GetUploadedDate()
        {
            bool ret = false;

            String YearMonth = "";

            // Same month detection as comboScrapBook_SelectionChanged: the header button text, or
            // FocusedDate when the button is absent.
            Button btnMonthYear = MainWindow.FindVisualChildByNameT<Button>(dnSelectedDate, "PART_CurrentDateButton");

            if (btnMonthYear == null)
            {
                YearMonth = dnSelectedDate.FocusedDate.ToString("yyyy-MM");
            }
            else
            {
                DateTime mmDateTime;

                if(DateTime.TryParse(btnMonthYear.Content.ToString().Trim().Replace(" ", "").Replace("년", "-").Replace("월", "-") + "1", out mmDateTime))
                {
                    YearMonth = mmDateTime.ToString("yyyy-MM");
                }
            }

            // An unparsable header text ends the method without a request.
            if (YearMonth == "")
                return false;

            // Results are cached per year-month, so each month is requested at most once per
            // window; a cached month returns true.
            foreach (PremiumMonthData item in listPremiumData)
            {
                if (item.YearMonth == YearMonth)
                {
                    return true;
                }
            }

            // The month object is built before the request, but it joins the cache only after a
            // fully parsed reply.
            PremiumMonthData new_pmd = new PremiumMonthData(YearMonth);

            String url = "http://" + mainWindow.ui.strFtpAddr + "/server/viewer_call/viewer_exist.php";
            String param = "premiumID=" + mainWindow.ui.strPremiumID + "&year_month=" + YearMonth + "&dummy=" + new Util().MakeGUID();

            // The continuation after await resumes on the UI thread's context, so the calendar and
            // combo can be read below.
            String ret1 = await mainWindow.si.GetHttpDataAsync(url, param, 1);

            #region for xml parsing
            // Only a reply that begins with exactly this XML declaration is parsed; anything else
            // leaves the month uncached, so it is requested again later.
            if (ret1.IndexOf("<?xml version='1.0' encoding='UTF-8'?>") == 0)
            {
                XmlDocument newsDoc = new XmlDocument();

                try
                {
                    newsDoc.LoadXml(ret1);

                    foreach (XmlNode node in newsDoc.DocumentElement.SelectNodes("/Exist/Scrap"))
                    {
                        // Each entry has the form "name|code|date". Empty parts are dropped, so a
                        // missing field shifts the later ones and throws on parsing.
                        String[] strSplits = node.InnerText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                        String newsCatName = strSplits[0];
                        Int32 newsCatCode = Int32.Parse(strSplits[1]);
                        String date = strSplits[2];

                        PremiumData pd = null;

                        bool bAlreadyHave = false;

                        foreach (PremiumData pdin in new_pmd.listUpCategory)
                        {
                            // Entries are matched on both name and code, so one name with two
                            // codes gives two entries.
                            if (pdin.NewsCategoryName == newsCatName && pdin.NewsCategoryCode == newsCatCode)
                            {
                                pd = pdin;
                                bAlreadyHave = true;
                                break;
                            }
                        }

                        if (pd == null)
                        {
                            pd = new PremiumData(newsCatName, newsCatCode);
                        }

                        // Dashes are removed, so the date must reduce to 8 digits in yyyyMMdd
                        // order.
                        date = date.Replace("-", "");

                        // A yyyy-MM-dd value becomes yyyyMMdd and is split into year, month and
                        // day.
                        String year = date.Substring(0, 4);
                        String month = date.Substring(4, 2);
                        String day = date.Substring(6, 2);

                        // Built as a date with no time part, matching the calendar's special
                        // dates.
                        DateTime dtPremiumUploaded = new DateTime(Int32.Parse(year), Int32.Parse(month), Int32.Parse(day));

                        // Only dates of the currently selected book are marked now; the others are
                        // kept in the cache for when the selection changes.
                        if ((string)comboScrapBook.SelectedItem == newsCatName)
                        {
                            if (!dnSelectedDate.SpecialDates.Contains(dtPremiumUploaded))
                                dnSelectedDate.SpecialDates.Add(dtPremiumUploaded);
                        }

                        if (!pd.listUpDate.Contains(dtPremiumUploaded))
                            pd.listUpDate.Add(dtPremiumUploaded);

                        if (!bAlreadyHave)
                            new_pmd.listUpCategory.Add(pd);
                    }

                    // The month is cached only after every entry was read without an XML error.
                    listPremiumData.Add(new_pmd);

                    // Forces a layout pass so the new marks are drawn right away.
                    dnSelectedDate.UpdateLayout();
                }
                catch (System.Xml.XmlException ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            #endregion

            // Still false here, even after a successful request and parse.
            return ret;
        }
        #region Window_Closing
        /// <summary>
        /// Hands the last date and book back through the public fields, so the caller can reopen
        /// the window at the same place.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            CurPremiumDate = dnSelectedDate.FocusedDate;

            // The book name is copied back only when one is selected; otherwise the value passed
            // in stays.
            if (comboScrapBook.SelectedItem != null)
                CurPremiumScrapBook = comboScrapBook.SelectedItem.ToString();
        }
        #endregion
    }
}
