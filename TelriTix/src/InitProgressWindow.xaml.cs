/*
 * Shows a busy indicator while a BackgroundWorker runs the main window's start-up steps in a fixed
 * order: settings, search info, cover, table templates, tables, logo info, and a WebView2 runtime
 * check with an optional download. The worker starts in the constructor, so creating the window
 * starts the work. DoWork reports the codes 10 to 17 before its steps, and ProgressChanged turns
 * each code into status text in busyWait. The completion handler sets DialogResult to true only
 * when the work ended without cancellation or an exception. In WPF, setting DialogResult closes
 * the window and is allowed only for a window shown with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriTix
{
    /// <summary>
    /// InitProgressWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InitProgressWindow : Window
    {
        /// <summary>
        /// Main window whose setup and download methods DoWork calls. It is set once in the
        /// constructor.
        /// </summary>
        private MainWindow window;

        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// The handlers are attached and the work started on the instance present during the
        /// constructor, so a worker assigned later through this setter has none of them.
        /// </summary>
        public BackgroundWorker backgroundWorker
        {
            get { return _backgroundWorker; }
            set { _backgroundWorker = value; }
        }

        public InitProgressWindow(MainWindow _window)
        {
            try
            {
                // The theme is applied before InitializeComponent. If the theme assembly cannot be
                // loaded, the error is only traced and the window keeps its default look.
                var theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }

            InitializeComponent();

            window = _window;

            // Handlers are attached and WorkerReportsProgress is enabled before RunWorkerAsync,
            // because ReportProgress throws InvalidOperationException when progress reporting is
            // off.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;

            // The worker was just created by the field initializer, so IsBusy is false here and
            // the work starts as soon as the window is constructed.
            if (_backgroundWorker.IsBusy != true)
            {
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Each code is reported before the step it names, so the
        /// text on screen describes the step in progress. An exception from any step ends the work,
        /// and RunWorkerCompleted sees it through e.Error.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            (sender as BackgroundWorker).ReportProgress(10); //Init

            BackgroundWorker worker = sender as BackgroundWorker;

            window.InitSetting();

            worker.ReportProgress(11); //Init

            window.DownloadSearchInfoFile();
            window.DownloadManualSearchInfoFile();

            worker.ReportProgress(12); //DownCover

            window.DownloadCoverFile();

            worker.ReportProgress(13); //DownTableTemplate

            window.DownloadTableTemplateFile();

            worker.ReportProgress(14); //DownTable

            window.DownloadTableFile();

            worker.ReportProgress(15); //DownLogoInfo

            window.exlogoinfo.GetLogoInfo();

            worker.ReportProgress(16); //CheckWebView2Runtime

            // The runtime is downloaded only when it is missing and the main window's
            // ui.OnlineBlockOriginView is true. Otherwise this step does nothing.
            if (window.CheckWebView2RunTime() == false && window.ui.OnlineBlockOriginView == true)
                window.DownloadWebView2RunTime(false);

            // Code 17 has no case in ProgressChanged, so the previous message stays until the
            // window closes.
            worker.ReportProgress(17);
        }
        /// <summary>
        /// Runs on the UI thread after DoWork returns. Each branch sets DialogResult, which closes
        /// the window and becomes the value ShowDialog returns.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                this.DialogResult = false;
            }

            else if (e.Error != null)
            {
                this.DialogResult = false;
            }

            else
            {
                // Reached only when DoWork ran every step without throwing.
                this.DialogResult = true;
            }
        }
        /// <summary>
        /// Each case writes fixed text into busyWait.BusyContent. Code 16 shows a message with a
        /// note about a possibly long wait, and that text stays up while the runtime download runs.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string ProgressState;

            switch (e.ProgressPercentage)
            {
                case 10:
                    ProgressState = "설정파일 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 11:
                    ProgressState = "검색정보 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 12:
                    ProgressState = "표지 파일 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 13:
                    ProgressState = "기본 목차양식 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 14:
                    ProgressState = "사용자 목차양식 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 15:
                    ProgressState = "매체 로고 정보 다운로드 중입니다...";
                    busyWait.BusyContent = ProgressState;
                    break;
                case 16:
                    ProgressState = "WebView2 런타임 설치 중입니다...\r\n(네트워크 속도에 따라 최대 6분 정도 소요될 수 있습니다)\r\n";
                    busyWait.BusyContent = ProgressState;
                    break;
                // Other codes, including the final 17, leave the current text unchanged.
                default:
                    break;
            }
        }

    }
}
