/*
 * Fetches any missing paper logos as soon as the window is built, showing progress as it goes. The
 * constructor wires a BackgroundWorker and starts it. DoWork parses the code list held by the main
 * window, downloads each logo file that is absent and reports a percentage. ProgressChanged
 * updates the bar and the text, and RunWorkerCompleted turns the outcome into the dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

namespace TelriTix
{
    /// <summary>
    /// 신문 로고파일 다운로드 창. 로그인 후 코드 목록(codelist2.php)의 매체마다
    /// Logo\&lt;code&gt;.png 가 없으면 PAPER_FILE_SERVER/SM3_Logo/ 에서 받는다.
    /// ShowDialog 결과가 false 이면 MainWindow 는 프로그램을 닫는다.
    /// </summary>
    public partial class LogoCheckWindow : Window
    {
        private MainWindow window;

        /// <summary>
        /// Runs the downloads off the UI thread so the progress bar can repaint while files arrive.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        public LogoCheckWindow(MainWindow _window)
        {
            try
            {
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

            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            // Must be true, or ReportProgress in DoWork throws InvalidOperationException.
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;

            if (_backgroundWorker.IsBusy != true)
            {
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 코드 목록의 매체 코드들 (range|code|name|kind|ratio 의 두번째 값)
        /// </summary>
        private List<string> GetPaperCodeList()
        {
            List<string> listCode = new List<string>();

            XmlDocument doc = new XmlDocument();
            // Raw ampersands in paper names would otherwise make LoadXml throw.
            doc.LoadXml(window.strPaperXMLData.Replace("&", "&amp;"));

            foreach (XmlNode node in doc.SelectNodes("/CodeList/Code"))
            {
                // For "x|C1|n|k|r" the code taken is "C1". Entries with fewer than five fields or
                // an empty code are skipped, and a repeated code is kept once.
                string[] codelist = node.InnerText.Split(new char[] { '|' });
                if (codelist.Count() >= 5 && codelist[1] != "" && !listCode.Contains(codelist[1]))
                    listCode.Add(codelist[1]);
            }
            return listCode;
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Runs on the worker thread, reading the main window's fields directly.
            List<string> listCode = GetPaperCodeList();
            string strLogoServerPath = "http://" + window.si.GetServerAddress("PAPER_FILE_SERVER") + "/SM3_Logo/";

            int nCount = 0;
            int nDownCount = 0;
            foreach (string code in listCode)
            {
                nCount++;

                string fp = window.li.strLogoPath + Path.DirectorySeparatorChar + code + ".png";

                // 이미 있으면 다시 받을 필요는 없음
                if (!File.Exists(fp))
                {
                    // Success is judged only by whether the file exists afterwards. A download
                    // that fails quietly is neither counted nor treated as an error.
                    window.si.DownloadFile(strLogoServerPath + code + ".png", fp);

                    if (File.Exists(fp))
                        nDownCount++;
                }

                // Integer percent: the 3rd of 8 codes gives 300/8 = 37, and the last code gives
                // 100. An empty list never enters the loop, so there is no division by zero.
                worker.ReportProgress(nCount * 100 / listCode.Count);
            }

            // nDownCount counts only new files, not logos that were already present.
            Log4NetUtil.LogMessageToFile(LogLevel.Info, "LogoCheckWindow : " + listCode.Count + " codes, " + nDownCount + " logo files downloaded");
        }

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Raised on the UI thread, because the worker was started from the constructor there,
            // so the controls can be set directly.
            pbLogo.Value = e.ProgressPercentage;
            tbState.Text = "신문 로고파일 다운로드 중입니다... (" + e.ProgressPercentage + "%)";
        }

        /// <summary>
        /// 코드 목록을 읽지 못했거나 로고 폴더에 쓰지 못하면 false
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any exception thrown in DoWork, such as bad XML or a download or file error, arrives
            // here as e.Error.
            if (e.Error != null)
            {
                Exception ex = e.Error;
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "LogoCheckWindow Error Mgs: " + ex.Message + " (code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                this.DialogResult = false;
            }
            else if (e.Cancelled)
            {
                this.DialogResult = false;
            }
            else
            {
                // True even when some logos could not be downloaded.
                this.DialogResult = true;
            }
        }
    }
}
