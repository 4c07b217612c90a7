/*
 * Saves scrap content to a Word or ODT file in one of two ways. WordFileOnBackground stores the
 * export options in fields, shows the main window's busy indicator and runs the save on a
 * BackgroundWorker, then reports the outcome when the worker completes. SaveWordTable saves only
 * the contents table on the calling thread and returns the result. Both paths reset bSaveRet to
 * false before saving and read it afterwards.
 */
namespace TelriTix {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Office.Utils;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraRichEdit.API.Native;

    public partial class WordExportUtil : Window {
        MainWindow window;
        string strFilePath;
        bool urlInTitle = false;
        bool bSaveRet = false;
        int fileMode = 0;
        int orgw = 0;
        int orgh = 0;
        string CoverFilePath;
        string strFileFomat;
        bool sukgan_exist = false;
        bool gapan_exist = false;
        bool FileOpenEnable = false;
        // SaveWordTable: 표지와 편집 용지 없이 목차만 저장
        bool bTableOnly = false;
        Scrap scrapData;

        BackgroundWorker _backgroundWorker = new BackgroundWorker();

        readonly int max = 100;


        public WordExportUtil(
                                MainWindow _window,
                                Scrap _scrapData
                              ) {
            window = _window;
            scrapData = _scrapData;
        }

        /// <summary>
        /// The arguments are kept in fields because the worker's DoWork handler takes no parameters
        /// and reads them from there.
        /// </summary>
        public void WordFileOnBackground(
                                        int _fileMode,
                                        string _strFilePath,
                                        bool _urlInTitle,
                                        int _orgw,
                                        int _orgH,
                                        string _strFileFomat,
                                        bool _sukgan_exist, 
                                        bool _gapan_exist
                                        ) {
            strFilePath = _strFilePath;
            urlInTitle = _urlInTitle;
            fileMode = _fileMode;
            orgw = _orgw;
            orgh = _orgH;
            strFileFomat = _strFileFomat;
            sukgan_exist = _sukgan_exist;
            gapan_exist = _gapan_exist;

            // CompareTo returns 0 only for an exact match with "odt", so any other format gets the
            // Word message; a null format throws here.
            if (strFileFomat.CompareTo("odt") == 0) {
                window.busyMainWindow.BusyContent = "ODT 파일 저장중...";
            } else {
                window.busyMainWindow.BusyContent = "Word 파일 저장중...";
            }
            window.busyMainWindow.IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;

            // Resetting before the run means a save that throws in DoWork leaves false, so the
            // completion handler shows the failure message.
            bSaveRet = false;

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted); // event handler called when the background process finishes
            // This must be true before any ReportProgress call, or BackgroundWorker throws
            // InvalidOperationException.
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);

            // If a save is already running, no second run starts, though the busy indicator and
            // fields have already been set above.
            if (!_backgroundWorker.IsBusy) {
                _backgroundWorker.RunWorkerAsync();
            }
        }


        /// <summary>
        /// Writes only the contents table to a Word ("word") or ODT ("odt") file, on the calling
        /// thread, and returns whether the file was saved.
        /// </summary>
        public bool SaveWordTable(string _strFilePath, string _strFileFomat, bool _sukgan_exist, bool _gapan_exist) {
            strFilePath = _strFilePath;
            strFileFomat = _strFileFomat;
            sukgan_exist = _sukgan_exist;
            gapan_exist = _gapan_exist;
            bTableOnly = true;
            bSaveRet = false;

            // Runs synchronously, so no busy indicator or completion message is shown for this
            // path.
            SaveWordFile();
            return bSaveRet;
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            // SaveWordFile leaves its result in bSaveRet.
            SaveWordFile();
        }

        void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            // For example, 40% progress on an ODT save gives the ODT saving message with " 40%"
            // appended.
            window.busyMainWindow.BusyContent = (strFileFomat.CompareTo("odt") == 0 ? "ODT" : "Word") + " 파일 저장중... " + e.ProgressPercentage + "%";
        }

        /// <summary>
        /// Clears the busy state first so the cursor and indicator are restored even when the save
        /// failed.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            window.busyMainWindow.IsBusy = false;
            Mouse.OverrideCursor = null;

            // Exceptions from DoWork are only traced here; the user sees the generic failure
            // message below.
            if (e.Error != null) {
                Trace.WriteLine(e.Error.Message);
            }

            if (bSaveRet) {
                if (FileOpenEnable) {
                    // Opens the saved file with the program the system associates with its
                    // extension.
                    Process.Start(strFilePath);
                } else {
                    CustomMessageBox.Show(Path.GetFileName(strFilePath) + " 파일 저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER);
                }
            } else {
                CustomMessageBox.Show("저장 실패", Default.MESSAGEBOX_HEADER);
            }
        }

        /// <summary>
        /// Exposes the worker so callers can reach or replace it; the handlers are attached when
        /// WordFileOnBackground runs.
        /// </summary>
        public BackgroundWorker backgroundWorker {
            get { return _backgroundWorker; }
            set { _backgroundWorker = value; }
        }

    }
}
