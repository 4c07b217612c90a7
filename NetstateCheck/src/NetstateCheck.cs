/*
 * Runs a timed download check from a WPF window and logs the results. MainWindow reads Check.ini
 * on load, takes the server address and a pipe-separated list of test file names, and creates a
 * per-run folder named by a timestamp. The Start button opens CustomMSGbox as a modal dialog, and
 * its constructor starts a background thread. That thread downloads each listed file into the run
 * folder, times it, writes a log line and sends progress back to the UI thread through the
 * Dispatcher. When the run ends, the dialog enables its buttons, and either button closes the
 * dialog and then the main window through sendEvent.
 */
#pragma warning disable CS1591

namespace NetstateCheck {
    
    
    /// <summary>
    /// CustomMSGbox
    /// </summary>
    public partial class CustomMSGbox : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// GWL_STYLE is the Win32 index for the window style word, and WS_SYSMENU is the 0x80000
        /// style bit that gives the title bar its system menu and close box.
        /// </summary>
        private const int GWL_STYLE = -16;
        
        private const int WS_SYSMENU = 524288;
        
        /// <summary>
        /// Owning window; it supplies the file list, the logger, the run timestamp and the log
        /// folder path.
        /// </summary>
        private NetstateCheck.MainWindow wndMain;
        
        /// <summary>
        /// Text handed from the worker thread to the UI thread; Processing and WorkResult read it
        /// inside a synchronous Dispatcher.Invoke.
        /// </summary>
        private string strMSG;
        
        private int nCur;
        
        private int nTotal;
        
        /// <summary>
        /// GetWindowLong and SetWindowLong read and write a native window's style word through
        /// user32.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError=true)]
        private static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);
        
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, int dwNewLong);
        
        /// <summary>
        /// CustomMSGbox Constructor
        /// </summary>
        public CustomMSGbox(NetstateCheck.MainWindow _wndMain) {
            // InitializeComponent must run first, because btnLog, btnClose and tbResult are
            // created from the XAML.
            this.InitializeComponent();
            
            try {
                this.wndMain = _wndMain;
                // Both buttons stay disabled until WorkResult enables them at the end of the run,
                // so the dialog cannot be left through them mid-download.
                this.btnLog.IsEnabled = false;
                this.btnClose.IsEnabled = false;

                // 네트워크 체크
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(WorkApiCheck));
                // The worker can start before ShowDialog runs. Its Dispatcher.Invoke calls wait
                // until the dialog's message loop is running and can execute them.
                thread.Start();
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// 이 서브루틴은 윈도우에서 강제 종료 명령(x 모양의 빨간색 버튼 클릭)을 사용하지 못하게 합니다. 알트 + F4는 여전히 작동합니다.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            
            try {
                // WindowInteropHelper 는 System.Windows.Interop 네임스페이스
                System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;

                // 닫기 버튼 비활성화(Alt+F4는 여전히 작동하므로 지우면 안됨)
                SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// Runs on the background thread. It downloads every entry in wndMain._FileInfoList in
        /// order and adds up the time each download takes. It posts progress after each file, then
        /// writes the average and signals completion.
        /// </summary>
        private void WorkApiCheck() {
            
            try {
                wndMain.myUtil.CreateLog(wndMain.strToday2);
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                long nTotalTime = 0;
                int nCount = 0;
                // nTotal is read once, before the loop, and serves as the denominator in the
                // progress text.
                nTotal = wndMain._FileInfoList.Count;
                foreach (NetstateCheck.DATA.FileInfo item in wndMain._FileInfoList)
                {
                    // MainWindow numbers the entries 0..n-1 with no gaps, so index+1 is the
                    // 1-based position. After the last item, nCount equals the file count; for
                    // three files it is 3.
                    nCur = nCount = item.nIndex + 1;

                    // Each entry's GUID goes into the dummy parameter, so every request URL is
                    // distinct even when file names repeat.
                    string strQuery = "filepath=" + item.strParaFilepath + "&userid=" + wndMain._FileInfoList.strParaUserid + "&dummy=" + item.strParaDummy;

                    // 저장 경로 체크
                    string strTempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp";
                    if (!System.IO.Directory.Exists(strTempPath))
                    {
                        System.IO.Directory.CreateDirectory(strTempPath);
                    }
                    // This rebuilds the same per-run folder path that MainWindow made, since
                    // strToday2 is fixed for the session. strLogPath is what btnLog_Click later
                    // opens.
                    wndMain.strLogPath = strTempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp/test_" + wndMain.strToday2;
                    if (!System.IO.Directory.Exists(strTempPath))
                    {
                        System.IO.Directory.CreateDirectory(strTempPath);
                    }
                    
                    // The downloaded file is saved as the test name plus .png inside the per-run
                    // folder.
                    string strFilePath = strTempPath + "/" + item.strParaFilepath + ".png";

                    sw.Start();
                    System.Net.WebClient client = new System.Net.WebClient();
                    // DownloadFile blocks this worker thread. If any download throws, the loop
                    // stops and the catch below shows the message through WorkResult.
                    client.DownloadFile(new System.Uri(wndMain._FileInfoList.strServer + "?" + strQuery), strFilePath);
                    sw.Stop();
                    nTotalTime = nTotalTime + sw.ElapsedMilliseconds;
                    // The file size is divided twice by 1024 to turn bytes into MB; for example,
                    // 3,145,728 bytes shows as 3.00 MB.
                    string strLog = string.Format("{0}.png( {1:f} MB ) : {2} ms", item.strParaFilepath, wndMain.myUtil.GetFileSize(strFilePath) / 1024f / 1024f, sw.ElapsedMilliseconds.ToString());
                    wndMain.myUtil.WriteLog(strLog);
                    // Reset brings the stopwatch back to zero. Without it, the next Start would
                    // add to the previous elapsed time, and each log line would include the
                    // earlier downloads.
                    sw.Reset();

                    strMSG = "파일다운중..... " + nCur + " / " + nTotal;
                    // Invoke blocks until Processing has run on the UI thread, so strMSG is shown
                    // before the next iteration overwrites it.
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Work(Processing));
                }

                float rsltTimes = 0;
                // With an empty list, nCount stays 0, and this guard skips a long division by
                // zero, leaving the average at 0.
                if (nCount > 0)
                {
                    rsltTimes = nTotalTime / nCount;
                }
                rsltTimes = rsltTimes / 1000;
                strMSG = nCount + " 개 파일의 다운로드 평균 속도는 " + rsltTimes.ToString() + " 초 입니다.";
                wndMain.myUtil.WriteLog("");
                wndMain.myUtil.WriteLog(strMSG);
                // The log is closed before WorkResult enables the buttons, so the log is already
                // closed when the Log button opens the folder.
                wndMain.myUtil.CloseLog();
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Work(WorkResult));
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                // On failure, the exception message becomes the final text shown, and the same
                // WorkResult path enables the buttons.
                strMSG = ex.Message;
                wndMain.myUtil.CloseLog();
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Work(WorkResult));
            }
        }
        
        private void Processing() {
            
            try {
                tbResult.Text = strMSG;
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// This is the only place that enables btnLog and btnClose, and it runs once per run,
        /// either on success or from the catch block.
        /// </summary>
        private void WorkResult() {
            
            try {
                tbResult.Text = strMSG;
                this.btnLog.IsEnabled = true;
                this.btnClose.IsEnabled = true;
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// ShellExecute with the open verb on the per-run folder path opens it in the Windows
        /// shell. The dialog then closes and raises sendEvent.
        /// </summary>
        private void btnLog_Click(object sender, System.Windows.RoutedEventArgs e) {
            
            try {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                info.Verb = "open";
                info.FileName = wndMain.strLogPath;
                info.UseShellExecute = true;
                System.Diagnostics.Process.Start(info);

                // 창닫기
                Close();

                // MainWindow.xaml.cs 호출
                sendEvent();
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e) {
            
            try {
                Close();

                // MainWindow.xaml.cs 호출
                sendEvent();
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// MainWindow subscribes receiveEvent to this event, so raising it after Close also closes
        /// the main window.
        /// </summary>
        public event SendDataHandler sendEvent;

        public delegate void SendDataHandler();

        private delegate void Work();
    }
}

namespace NetstateCheck {
    using System;
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
    }
}

namespace NetstateCheck {
    using System;
    using System.Diagnostics;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        private NetstateCheck.UTIL.INI myINI;

        /// <summary>
        /// myUtil, _FileInfoList, strToday2 and strLogPath are public because CustomMSGbox reads
        /// and writes them from its worker thread.
        /// </summary>
        public NetstateCheck.UTIL.Util myUtil;
        
        public NetstateCheck.DATA.FileInfoList _FileInfoList = new NetstateCheck.DATA.FileInfoList();

        private CustomMSGbox customMSG;

        public string strToday2;

        public string strLogPath;
        
        /// <summary>
        /// MainWindow Constructor
        /// </summary>
        public MainWindow() {
            try {
                InitializeComponent();
                myINI = new NetstateCheck.UTIL.INI("Check");
                myUtil = new NetstateCheck.UTIL.Util();
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            
            try {
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> datas;
                // ReadAll returns section name to key to value, read from Check.ini in the current
                // working directory.
                datas = myINI.ReadAll(Environment.CurrentDirectory + "/Check.ini");

                // The timestamp has no colons, so it can be used in a folder name. It names the
                // per-run folder and is passed to CreateLog.
                strToday2 = DateTime.Now.ToString("yyyy-MM-dd HHmmss");
                string strTempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp";
                if (!System.IO.Directory.Exists(strTempPath))
                {
                    System.IO.Directory.CreateDirectory(strTempPath);
                }
                strLogPath = strTempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp/test_" + strToday2;
                if (!System.IO.Directory.Exists(strTempPath))
                {
                    System.IO.Directory.CreateDirectory(strTempPath);
                }

                _FileInfoList.strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Fennevel/TelriTix/Temp/test_" + strToday2;
                _FileInfoList.strParaUserid = "testuser";

                foreach (string section in datas.Keys)
                {
                    if (section == "Server")
                    {
                        // Each key overwrites strServer, so if the Server section has several
                        // keys, the last one enumerated is used.
                        foreach (string key in datas[section].Keys)
                        {
                            _FileInfoList.strServer = datas[section][key];
                        }
                    }
                    if (section == "TESTCASE")
                    {
                        string strVal = "";
                        // Likewise only the last TESTCASE value is kept, and it holds the whole
                        // pipe-separated list.
                        foreach (string key in datas[section].Keys)
                        {
                            strVal = datas[section][key];
                        }
                        string[] arrVal = strVal.Split('|');
                        int nCount = 0;
                        foreach (string val in arrVal)
                        {
                            // Empty pieces are skipped, and nCount advances only for kept ones, so
                            // indices stay contiguous; "a||b|" gives a as 0 and b as 1.
                            if (val != "")
                            {
                                Guid guid = Guid.NewGuid();
                                _FileInfoList.Add(new NetstateCheck.DATA.FileInfo { nIndex = nCount, strParaFilepath = val, strParaDummy = guid.ToString() });
                                nCount++;
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
        
        /// <summary>
        /// Shows a message box that tells whether the current Windows identity is in the built-in
        /// Administrators role.
        /// </summary>
        public static bool IsAdministrator() {
            
            try {
                var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                if (identity != null)
                {
                    var principal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
                    if (!principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator))
                    {
                        System.Windows.MessageBox.Show("You need to run the application using the \"run as administrator\" option", "administrator right required", System.Windows.MessageBoxButton.OK);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("You are good to go - application running in elevated mode", "Good job", System.Windows.MessageBoxButton.OK);
                    }
                    return true;
                }

                return false;
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
                return false;
            }
        }
        
        private void btnStart_Click(object sender, System.Windows.RoutedEventArgs e) {
            
            try {
                // Start is disabled before the dialog opens, so a second run cannot begin.
                this.btnStart.IsEnabled = false;

                customMSG = new CustomMSGbox(this);
                customMSG.sendEvent += receiveEvent;
                // ShowDialog blocks this handler until the dialog closes.
                customMSG.ShowDialog();
                customMSG.btnLog.IsEnabled = false;
                customMSG.btnClose.IsEnabled = false;
            }
            catch (System.Exception ex) {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handler for CustomMSGbox.sendEvent; it closes the main window once the dialog has been
        /// dismissed through one of its buttons.
        /// </summary>
        public void receiveEvent()
        {
            try
            {
                Close();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        private delegate void Work();
    }
}

namespace NetstateCheck.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The ResourceManager is created on first access and then cached in resourceMan.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NetstateCheck.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // A null Culture leaves resource lookups to the current UI culture; setting it
            // overrides that for every lookup through this class.
            set {
                resourceCulture = value;
            }
        }
    }
}

namespace NetstateCheck.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single settings instance so its property access is thread-safe.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}

#pragma warning restore CS1591
