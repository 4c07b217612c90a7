/*
 * Shows a busy dialog while the program closes. A BackgroundWorker started in the constructor
 * calls three MainWindow upload methods in sequence, reporting progress codes 10 to 13 between
 * them. ProgressChanged turns the codes into status text on busyWait. RunWorkerCompleted sets
 * DialogResult, which is true only when the work was neither cancelled nor threw.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using DevExpress.Xpf.Core;

namespace TelriTix
{
    /// <summary>
    /// CloseProcessingWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CloseProcessingWindow : Window
    {
        private MainWindow window;
        /// <summary>
        /// Created as a field initialiser so the constructor can wire its events, and the public
        /// backgroundWorker property exposes and can replace this same instance.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        public CloseProcessingWindow(MainWindow _window)
        {
            // A failed theme load is only traced, so the window still opens with its default look.
            try
            {
                Theme theme = new Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";
                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception e)
            {
                //오류 발생시 Output창에 오류 메세지 출력
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            InitializeComponent();

            window = _window;

            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            // Goes through the property, which at this point returns the same _backgroundWorker,
            // so the completion handler is attached to the worker that actually runs.
            backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            // Must be true before RunWorkerAsync, because otherwise ReportProgress in DoWork
            // throws InvalidOperationException.
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
            // The work starts as soon as the window is constructed, before it is shown, and
            // RunWorkerAsync throws if the worker is busy, so it is only started when idle.
            if (!_backgroundWorker.IsBusy)
            {
                _backgroundWorker.RunWorkerAsync();
            }
    }

        public BackgroundWorker backgroundWorker
        {
            get
            {
                return _backgroundWorker;
            }
            set
            {
                _backgroundWorker = value;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, with the three MainWindow calls one after another. An
        /// exception from any of them skips the rest and arrives as e.Error in the completion
        /// handler.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            (sender as BackgroundWorker).ReportProgress(10);
            BackgroundWorker bgw = sender as BackgroundWorker;
            window.UploadSettingToServer();
            bgw.ReportProgress(11);
            window.SendLogoutInfoToServer();
            bgw.ReportProgress(12);
            window.SendLogXMLToServer();
            bgw.ReportProgress(13);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation or an exception yields false, and setting DialogResult on a window
            // opened with ShowDialog also closes it.
            if (e.Cancelled == true)
            {
                DialogResult = false;
            }
            else if (e.Error != null)
            {
                DialogResult = false;
            }
            else
            {
                DialogResult = true;
            }
        }


        /// <summary>
        /// Raised on the thread that started the worker, so busyWait can be updated directly. Code
        /// 13 has no case, so the last message stays until the completion handler closes the
        /// window.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int i = e.ProgressPercentage;
            switch (i)
            {
                case 10:
                    busyWait.BusyContent = "설정을 서버에 전송중입니다...";
                    break;
                case 11:
                    busyWait.BusyContent = "계정 정보를 서버에 전송중입니다...";
                    break;
                case 12:
                    busyWait.BusyContent = "스크랩 정보를 서버에 전송중입니다...";
                    break;
            }
        }
    }
}
