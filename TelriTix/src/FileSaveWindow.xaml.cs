using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Ionic.Zip;
using System.Xml;
using PXCComLib5;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Serialization;
using Spire.Pdf;
using Spire.Pdf.Bookmarks;
using Spire.Pdf.Graphics;
using System.Security.Cryptography;
using System.Management;
using System.Threading;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace TelriTix
{
    /// <summary>
    /// FileSaveWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FileSaveWindow : Window
    {

        #region [ Data 멤버 선언 ]
        /// <summary>
        /// Main window given to the constructor; almost every method reads settings, temp and
        /// application paths, the user ID and the shared PDF state from it.
        /// </summary>
        private MainWindow window;
        /// <summary>
        /// Receives the chosen file name after a 5mz or HML save; PDF and image saves leave it
        /// unchanged.
        /// </summary>
        public string strOutput = "";
        public string strSave5mzPath = "";
        public string strSaveCovFileName = "";
        /// <summary>
        /// Folder the image save (modes 3 and 4) actually wrote into; set only when that save
        /// finished without an exception, so it may differ from the requested name, e.g. "scrap_2".
        /// </summary>
        public string OutFolderPath = "";

        /// <summary>
        /// Project whose pages, contents table and articles the instance methods save; the static
        /// Save5mz and XmlSaveTo5mf read mainWnd.scrapData instead.
        /// </summary>
        private Scrap scrapData;
        /// <summary>
        /// Printer-driver object created by InitPDFEx on the first driver save and set to null in
        /// Window_Closing.
        /// </summary>
        private CPXCPrinter PDFPrinter = null;
        /// <summary>
        /// True while the driver printer has been made the system default; every restore path
        /// checks and clears it, so RestoreDefaultPrinter runs once per save.
        /// </summary>
        private bool bPXCPrinterDefault = false;
        /// <summary>
        /// One-based output page numbers (cover and table pages included) that come out landscape;
        /// handed to PdfConverter.exe through the SavePdf INI. Cleared at the start of each driver
        /// save.
        /// </summary>
        private List<int> lstRotatedPage = null;
        /// <summary>
        /// Set only after the CPXCPrinter object was created; while false, SaveAsPdfOnPDFEX retries
        /// InitPDFEx and gives up with a message.
        /// </summary>
        private bool IsInitPDFEx = false;
        /// <summary>
        /// Set once the driver's COM control could be created; while false, each driver save
        /// repeats the check and may start the bundled installer.
        /// </summary>
        private bool bDriverCheck = false;
        /// <summary>
        /// Window handle of the progress window, used as the target of every progress and status
        /// message; IntPtr.Zero until the progress thread has created that window.
        /// </summary>
        public IntPtr send_param = IntPtr.Zero;
        #endregion

        #region [ 생성자 및 기본 오버라이드 ]
        /// <summary>
        /// Applies the custom DevExpress theme to this window before its XAML content is loaded,
        /// then keeps references to the main window and the project.
        /// </summary>
        public FileSaveWindow(MainWindow _window, Scrap _scrapData)
        {
            // Any exception while creating or applying the theme is only traced, so the window is
            // still built with its default look.
            try
            {
                DevExpress.Xpf.Core.Theme theme = new DevExpress.Xpf.Core.Theme("TelriTix", "DevExpress.Xpf.Themes.TelriTix.v16.1", "Standard Themes");
                theme.AssemblyName = "DevExpress.Xpf.Themes.TelriTix.v16.1";

                DevExpress.Xpf.Core.ThemeManager.SetTheme(this, theme);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            // Runs after SetTheme, so the controls are created with the theme already attached.
            InitializeComponent();
            window = _window;
            scrapData = _scrapData;
        }
        #endregion
        #region [ 스크랩물 파일 저장 함수 ]
        /// <summary>
        /// 스크랩물 저장
        /// </summary>
        /// <param name="filemode">저장포맷(*.5mz, *.PDF, JPG/PNG, HML)</param>    
        /// <param name="filepath">경로</param>    
        /// <returns>저장여부</returns>

        #region [ SaveFile ]
        public bool SaveFile(int filemode, string filepath, bool bIncludeAllArticleFile, bool sukgan_exist, bool gapan_exist)
        {
            // Screen rectangle of the main window; combined with the centre point below, it places
            // the progress window over the middle of the main window.
            RECT rt_window = new RECT();
            Util.GetWindowRect((new WindowInteropHelper(window)).Handle, out rt_window);

            // Cleared so that a handle from an earlier save is never used if the new progress
            // window is not up yet.
            send_param = IntPtr.Zero;

            // Centre of the main window in its own coordinates. Example: main window Left 100 and
            // ActualWidth 800, progress Width 400 → progress Left = 100 + (400 − 200) = 300.
            Point pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);
            // Boxes the RECT into one object that serves both as the lock and as the progress
            // window's Tag; whatever signals readiness must Pulse this exact instance, or the Wait
            // below runs into its timeout.
            object _lockobj = rt_window;
            // The progress window gets its own thread and dispatcher, so it keeps painting while
            // this thread is blocked in the long save work below.
            Thread progressThread = new Thread(
            () =>
            {
            
                ProgressWindow progressWindow = new ProgressWindow(1, "파일 저장중...");
                progressWindow.Left = rt_window.Left + (pt.X - (progressWindow.Width / 2));
                progressWindow.Top = rt_window.Top + (pt.Y - (progressWindow.Height / 2));
                progressWindow.WindowStartupLocation = WindowStartupLocation.Manual;

                // Hands the shared lock object to the progress window, its only link back to the
                // Monitor.Wait below.
                progressWindow.Tag = _lockobj;
                progressWindow.Show();

                // The handle is published both here and on the main window's send_param_pdf; it is
                // written on the progress thread, so this thread can rely on it only after the
                // wait below.
                window.send_param_pdf = send_param = (new WindowInteropHelper(progressWindow)).Handle;

                // First message to the new window, telling it that it has been shown.
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_SHOW_WINDOW, IntPtr.Zero, IntPtr.Zero);

                // Pumps messages for the progress window until its dispatcher is shut down; the
                // thread ends only then.
                System.Windows.Threading.Dispatcher.Run();
            });
            // WPF windows need a single-threaded apartment, so the thread is set to STA before it
            // starts.
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();

            // Waits at most 2000 ms for a Pulse on the shared object. On a timeout the error is
            // logged and a close message is sent, but the save below still goes ahead.
            lock (_lockobj)
            {
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");

                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }

            bool bResult = false;
            string ext = "";
            string fileName = "";
            string strPath = "";

            // Options come from the "SaveOption" section of the per-user "Setting" INI; each value
            // falls back to the default given when its key is missing.
            INI iniSetting = new INI("Setting", window.ui.strID);

            // ImageSaveMode 0 writes one image per scrap page and 1 writes one image per article;
            // any other value writes only cover and table images.
            int nImageMode = iniSetting.GetInteger("SaveOption", "ImageSaveMode", 0);
            // PageImageResolution 1 selects 96 for image saves; every other value selects 200.
            int nImageResolution = iniSetting.GetInteger("SaveOption", "PageImageResolution", 0);
            int nCompressRatio = iniSetting.GetInteger("SaveOption", "ArticleImageCompressRatio", 100);
            int nFileSizeRatio = iniSetting.GetInteger("SaveOption", "ArticleImageSizeRatio", 100);
            bool bEnableHighlight = iniSetting.GetBoolean("SaveOption", "EnableHighlight", true);
            bool bEnableArticleOutline = iniSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);
            bool bEnableSaveCover = iniSetting.GetBoolean("SaveOption", "EnableSaveCover", true);
            bool bEnableSaveTable = iniSetting.GetBoolean("SaveOption", "EnableSaveTable", true);
            bool bEnablePageNumber = iniSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
            int nPaperSize = iniSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
            int nCompressPdfRatio = iniSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
            // SavePageFrom and SavePageTo are one-based positions in colScrapPage; by default the
            // range covers all pages.
            int nPageFrom = iniSetting.GetInteger("SaveOption", "SavePageFrom", 1);
            int nPageTo = iniSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);
            // UseXChangeDriver picks the printer-driver PDF route instead of the Spire-based one.
            bool bUsePDFExDriver = iniSetting.GetBoolean("SaveOption", "UseXChangeDriver", false);
            bool bOpenFile = iniSetting.GetBoolean("SaveOption", "OpenFile", false);
            int nScrapOrient = iniSetting.GetInteger("SaveOption", "PageOrient", 1);
            int nArticleMarginTop = iniSetting.GetInteger("SaveOption", "ArticleImageMarginTop", 0);
            int nArticleMarginBottom = iniSetting.GetInteger("SaveOption", "ArticleImageMarginBottom", 0);
            int nArticleMarginLeft = iniSetting.GetInteger("SaveOption", "ArticleImageMarginLeft", 0);
            int nArticleMarginRight = iniSetting.GetInteger("SaveOption", "ArticleImageMarginRight", 0);
            bool bFileNamePageNumberEnable = iniSetting.GetBoolean("SaveOption", "FileNamePageNumberEnable", true);
            string strDeleteTry = "";

            // An empty path returns false before any file is touched.
            if (filepath != "")
            {
                ext = Path.GetExtension(filepath);
                fileName = Path.GetFileName(filepath);
                strPath = Path.GetDirectoryName(filepath);

                // Fallback name in case the existing file is locked: "_new" goes in before the
                // extension, so "a.pdf" becomes "a_new.pdf".
                string strNewName = fileName.Replace(ext, ext.Replace(".", "_new."));
                string strNewPath = strPath + System.IO.Path.DirectorySeparatorChar + strNewName;

                // Adds "_new" again until the name is free: if "a_new.pdf" exists, the loop tries
                // "a_new_new.pdf", and so on.
                while (true)
                {
                    if (!File.Exists(strNewPath))
                        break;

                    strNewName = strNewName.Replace(ext, ext.Replace(".", "_new."));
                    strNewPath = strPath + System.IO.Path.DirectorySeparatorChar + strNewName;
                }

                // The existing target is moved into the temp folder under a GUID name rather than
                // deleted, so the clean-up after the switch can put it back if the new save fails.
                if (File.Exists(filepath))
                {
                    // strDeleteTry stays empty when no file existed; the clean-up then finds
                    // nothing to restore or delete.
                    strDeleteTry = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());

                    try
                    {
                        // Fails when another program holds the file; the catch below then offers
                        // the "_new" name.
                        File.Move(filepath, strDeleteTry);
                    }
                    catch(Exception mex)
                    {
                        Trace.WriteLine(mex.Message);

                        // The user either accepts the fallback name, which replaces fileName and
                        // filepath for the rest of the save, or cancels and the method returns
                        // false.
                        MessageBoxResult rtn = CustomMessageBox.Show(fileName + " 파일을 다른 프로그램에서 사용중입니다.\n" + strNewName + " 파일로 저장하시려면 '확인' 취소하시려면 '취소'를 클릭해주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel);
                        if (rtn == MessageBoxResult.Cancel) 
                        {
                            return false;
                        }
                        else
                        {
                            fileName = strNewName;
                            filepath = strNewPath;
                        }
                    }
                }
            }
            else
            {
                return false;
            }

            // Result of the PDF write alone; the clean-up and the closing of the progress window
            // look at it for mode 2 instead of bResult.
            bool bImageSaveSuccess = false;

            switch (filemode)
            {
                case 1: // 5mz 파일 포멧
                    // The archive is written by the static Save5mz, which reads the main window's
                    // project rather than scrapData.
                    bResult = Save5mz(filepath, bIncludeAllArticleFile);
                    strOutput = fileName;
                    break;
                case 2: //PDF
                    // Forces a full collection before the memory-heavy PDF build.
                    GC.Collect();
                    GC.WaitForFullGCComplete();

                    if (bUsePDFExDriver)
                    {
                        // Prepares each article's merged or default image; SaveAsPdfOnPDFEX
                        // prefers ArticleTempImagFilePath set here over making a new image.
                        this.MakeScrapArticleToFile(bEnableHighlight);

                        SaveAsPdfOnPDFEX(filepath, send_param);

                        // SaveAsPdfOnPDFEX returns nothing and reports its own errors, so the
                        // driver route always counts as a success here.
                        bImageSaveSuccess = true;
                    }
                    else {
                        // Stored before the Spire save; SaveAsPdfOnSpire replaces it with the
                        // ".temp.pdf" name when recompression is on.
                        window.pdfState.PDFFilePath = filepath;
                        bImageSaveSuccess = SaveAsPdfOnSpire(filepath, send_param, sukgan_exist, gapan_exist);
                        // On success the file is either opened with its associated application or
                        // confirmed with a message box, depending on OpenFile.
                        if (bImageSaveSuccess)
                        {
                            if (bOpenFile)
                            {
                                Process.Start(filepath);
                            }
                            else 
                            {
                                CustomMessageBox.Show("PDF가 저장되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        }
                    }
                    
                    // Mode 2 returns true even when the Spire write failed; only bImageSaveSuccess
                    // decides the restore and the closing of the progress window below.
                    bResult = true;
                    break;
                // Modes 3 and 4 both write images; the image format follows the extension of the
                // chosen path.
                case 3: //JPG
                case 4:
                    {
                        try
                        {

                            // The output folder is the chosen path without its extension:
                            // "C:\out\scrap.jpg" → "C:\out\scrap".
                            string strPath2 = strPath + "\\" + fileName;
                            strPath2 = strPath2.Replace(ext, "");
                            string strPath3 = strPath2;
                            int nTryCnt = 1;
                            // 200 unless PageImageResolution is 1, which gives 96.
                            int nSaveResolution = 200;
                            if (nImageResolution == 1)
                            {
                                nSaveResolution = 96;
                            }
                            // Creates the first free folder among "scrap", "scrap_1", "scrap_2" …;
                            // when "scrap" through "scrap_99" all exist, nTryCnt passes 100 and
                            // the method returns false without writing.
                            while (true)
                            {
                                if (nTryCnt > 100)
                                {
                                    return false;
                                }
                                if (!Directory.Exists(strPath3))
                                {
                                    Directory.CreateDirectory(strPath3);
                                    break;
                                }
                                else
                                {
                                    strPath3 = strPath2 + "_" + nTryCnt.ToString();
                                }
                                nTryCnt++;
                            }
                            
                            if (!Directory.Exists(strPath3))
                            {
                                Directory.CreateDirectory(strPath3);
                            }

                            // The cover's paper size is inferred from the first page's width: 971
                            // → B4, 1122 → A3, any other → A4; colScrapPage must hold at least one
                            // page.
                            if (bEnableSaveCover)
                            {
                                PaperSize paperSize = PaperSize.A4;
                                if (scrapData.colScrapPage[0].nPageSizeWidth == 971)
                                {
                                    paperSize = PaperSize.B4;
                                }
                                else if (scrapData.colScrapPage[0].nPageSizeWidth == 1122)
                                {
                                    paperSize = PaperSize.A3;
                                }


                                // The cover window is shown far off-screen at (−2000, −2000), so
                                // it lays out and renders without being seen.
                                CoverEditWindow _tmpCover = new CoverEditWindow(window, false);
                                _tmpCover.WindowStartupLocation = WindowStartupLocation.Manual;
                                _tmpCover.Left = -2000;
                                _tmpCover.Top = -2000;
                                _tmpCover.Show();

                                // Fixed pause of 51 × 100 ms, about 5.1 s, before the cover is
                                // captured; unlike the PDF and HML paths it does not check
                                // bInitWindow.
                                for (int i = 0; i <= 50; ++i)
                                {
                                    Thread.Sleep(100);
                                }

                                // The cover is written as "_cover" plus the extension inside the
                                // output folder.
                                _tmpCover.SaveToImageFile(strPath3 + System.IO.Path.DirectorySeparatorChar + "_cover" + ext, ext, nSaveResolution, paperSize);

                                _tmpCover.Close();
                                _tmpCover = null;


                            }

                            // Table pages are numbered from 1 and zero-padded: "_table_001",
                            // "_table_002", …
                            int nTablePage = 1;
                            if (bEnableSaveTable)
                            {
                                // Builds the contents table first; true is passed when PageOrient
                                // is 0.
                                scrapData.MakeContentsTable(nScrapOrient.Equals(0) ? true : false);

                                foreach (ContentsTablePage _tablePage in scrapData.ScrapContentsTable.colTablePage)
                                {
                                    // Each table page's back canvas (if any) and main grid go onto
                                    // a new off-screen DummyCanvasWindow, which renders them to
                                    // "_table_NNN" plus the extension.
                                    DummyCanvasWindow _tmpDummy = new DummyCanvasWindow(window);
                                    if (_tablePage.backCanvas != null)
                                    {
                                        _tmpDummy.dummycanvas.Children.Add(_tablePage.backCanvas);
                                    }
                                    _tmpDummy.dummycanvas.Children.Add(_tablePage.mainGrid);
                                    _tmpDummy.Left = -4005;
                                    _tmpDummy.Top = -4005;
                                    _tmpDummy.Show();

                                    _tmpDummy.SaveToImageFile(strPath3 + System.IO.Path.DirectorySeparatorChar + "_table_" + nTablePage.ToString("D3") + ext, ext, nSaveResolution);

                                    ++nTablePage;

                                    _tmpDummy = null;
                                }
                            }

                            if (nImageMode == 0)
                            {
                                // k is the one-based position in colScrapPage that the range check
                                // uses, not the page's own index.
                                int k = 1;
                                
                                Stopwatch stopWatch = Stopwatch.StartNew();

                                foreach(ScrapPage scrapPage in scrapData.colScrapPage)
                                {
                                    // Only pages whose position lies in SavePageFrom..SavePageTo
                                    // are written; the progress message further down is still sent
                                    // for every page.
                                    if (nPageFrom <= k && nPageTo >= k)
                                    {
                                        // A page holding exactly one article can be named after
                                        // that article when the setting is on; otherwise the file
                                        // is named by page index alone.
                                        if (window.setting.bEnableScrapPageSaveToArticleTitle && scrapPage.colScrapArticle.Count == 1)
                                        {
                                            string _filename = "";
                                            FennevelArticle _article = scrapPage.colScrapArticle[0];
                                            // nTypeArticleSaveFileName 2: padded page index plus
                                            // the article's title.
                                            if (window.setting.nTypeArticleSaveFileName == 2)
                                            {
                                                string filenameTemp = "";
                                                filenameTemp = filenameTemp + _article.title_table;
                                                filenameTemp = new Util().CleanFileName(filenameTemp);

                                                // The page index is parsed as an integer and padded
                                                // to four digits, e.g. "7" → "0007"; a non-numeric
                                                // index throws and the outer catch makes the whole
                                                // image save return false.
                                                _filename = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else if (window.setting.nTypeArticleSaveFileName == 0)
                                            {
                                                string filenameTemp = "";
                                                filenameTemp = filenameTemp + _article.medianame_table + "_";
                                                filenameTemp = filenameTemp + _article.title_table + "_";
                                                filenameTemp = filenameTemp + _article.date_table;
                                                filenameTemp = new Util().CleanFileName(filenameTemp);

                                                _filename = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else if (window.setting.nTypeArticleSaveFileName == 1)
                                            {
                                                string filenameTemp = "";
                                                filenameTemp = filenameTemp + _article.date_table;
                                                filenameTemp = filenameTemp + _article.medianame_table + "_";
                                                if (_article.pagename_table != "")
                                                {
                                                    filenameTemp = filenameTemp + _article.pagename_table;
                                                }
                                                else
                                                {
                                                    filenameTemp = filenameTemp + _article.title_table;
                                                }
                                                filenameTemp = new Util().CleanFileName(filenameTemp);

                                                _filename = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else if (window.setting.nTypeArticleSaveFileName == 3)
                                            {
                                                string filenameTemp = window.setting.strCustomArticleSaveFileName;
                                                string _dt = _article.date_table;
                                                // Only the first 10 characters of the date are
                                                // parsed as yyyy-MM-dd; an unparsable date falls
                                                // back to today instead of failing the save.
                                                if (_dt.Length > 10) _dt = _dt.Substring(0, 10);
                                                var dt_culture = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                                                DateTime saveDt;
                                                try
                                                {
                                                    saveDt = DateTime.ParseExact(_dt, "yyyy-MM-dd", dt_culture);
                                                }
                                                catch (Exception ex)
                                                {
                                                    saveDt = DateTime.Today;
                                                    Trace.WriteLine(ex.Message);
                                                }

                                                // %%TITLE_LINK%% is rewritten to %%TITLE%% first, so
                                                // the next line fills both tokens with the title.
                                                filenameTemp = filenameTemp.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                                filenameTemp = filenameTemp.Replace("%%TITLE%%", _article.title_table);
                                                filenameTemp = filenameTemp.Replace("%%MEDIA%%", _article.medianame_table);
                                                filenameTemp = filenameTemp.Replace("%%CATEGORY%%", _article.category_table);
                                                filenameTemp = filenameTemp.Replace("%%PAGE%%", _article.pagename_table);
                                                filenameTemp = filenameTemp.Replace("%%REPORTER%%", _article.reporter_table);
                                                filenameTemp = filenameTemp.Replace("%%DATE%%", saveDt.ToString("yyyy-MM-dd"));

                                                // The date tokens use the parsed date. For March,
                                                // %%MM%% → "03", %%M%% → "3" (the "%M" custom
                                                // format) and %%MMM%% → "Mar", because of the en-US
                                                // culture.
                                                filenameTemp = filenameTemp.Replace("%%YYYY%%", saveDt.ToString("yyyy"));
                                                filenameTemp = filenameTemp.Replace("%%YY%%", saveDt.ToString("yy"));
                                                filenameTemp = filenameTemp.Replace("%%MM%%", saveDt.ToString("MM"));
                                                filenameTemp = filenameTemp.Replace("%%MMM%%", saveDt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                                filenameTemp = filenameTemp.Replace("%%M%%", saveDt.ToString("%M"));
                                                filenameTemp = filenameTemp.Replace("%%DD%%", saveDt.ToString("dd"));
                                                filenameTemp = filenameTemp.Replace("%%D%%", saveDt.ToString("%d"));

                                                // %%SAVETIME%% is the wall-clock time as HHmmss, so
                                                // two saves a few seconds apart get different names.
                                                filenameTemp = filenameTemp.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                                                filenameTemp = filenameTemp.Replace("%%SIZE_WIDTH%%", _article.ParentArticle.PaperArticleRealWidth_mm);
                                                filenameTemp = filenameTemp.Replace("%%SIZE_HEIGHT%%", _article.ParentArticle.PaperArticleRealHeight_mm);

                                                filenameTemp = new Util().CleanFileName(filenameTemp);
                                                // A cleaned name shorter than 3 characters is
                                                // replaced by the parent article's serial, so the
                                                // file never ends up as just the index.
                                                if (filenameTemp.Length < 3)
                                                {
                                                    filenameTemp = _article.ParentArticle.strSerial;
                                                }

                                                _filename = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }

                                            // SaveAsImageFile adds the extension itself, so the
                                            // name goes in without it.
                                            scrapPage.SaveAsImageFile(_filename.Replace(ext, ""), ext, bEnableHighlight, bEnableArticleOutline,
                                                    bEnablePageNumber, nSaveResolution, nCompressRatio);
                                        }
                                        else
                                        {
                                            // Default page name: padded index only, e.g. "0007";
                                            // SaveAsImageFile appends the extension.
                                            scrapPage.SaveAsImageFile(strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4"), ext, bEnableHighlight, bEnableArticleOutline,
                                                bEnablePageNumber, nSaveResolution, nCompressRatio);
                                        }
                                    }

                                    // Progress is k against nPageTo, so pages skipped by the range
                                    // check still move the bar.
                                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(k), new IntPtr(nPageTo));

                                    k++;
                                    // A 1 ms sleep on every page briefly yields the thread.
                                    Thread.Sleep(1);
                                }

                                // Total time of the per-page loop goes to the info log.
                                Log4NetUtil.LogMessageToFile(LogLevel.Info, "FileSaveWindow.SaveFile() NoParallel Time :" + stopWatch.Elapsed.TotalMilliseconds.ToString());
                                stopWatch.Stop();
                            }
                            else if (nImageMode == 1)
                            {
                                // Per-article mode: k is advanced on both the skip path and the
                                // work path, so the range check always sees the one-based page
                                // position.
                                int k = 1;
                                foreach(ScrapPage scrapPage in scrapData.colScrapPage)
                                {
                                    if (nPageFrom > k || nPageTo < k)
                                    {
                                        k++;
                                        continue;
                                    }
                                    k++;

                                    // l numbers the articles within one page from 1; it feeds the
                                    // type-2 names and the per-page progress.
                                    int l = 1;
                                    foreach (FennevelArticle theArticle in scrapPage.colScrapArticle)
                                    {
                                        string filenamesave = "";
                                        // Type 2 names the file by padded page index and
                                        // three-digit article number, e.g. the second article on
                                        // page 7 → "0007_002.jpg", with either value of
                                        // FileNamePageNumberEnable.
                                        if (window.setting.nTypeArticleSaveFileName == 2)
                                        {
                                            if (bFileNamePageNumberEnable)
                                            {
                                                filenamesave = strPath3 +
                                                    System.IO.Path.DirectorySeparatorChar +
                                                    int.Parse(scrapPage.index).ToString("D4") + "_" +
                                                     l.ToString("D3") + ext;
                                            }
                                            else
                                            {
                                                filenamesave = strPath3 +
                                                    System.IO.Path.DirectorySeparatorChar +
                                                    int.Parse(scrapPage.index).ToString("D4") + "_" +
                                                     l.ToString("D3") + ext;
                                            }
                                            
                                        }
                                        else if(window.setting.nTypeArticleSaveFileName == 0)
                                        {
                                            string filenameTemp = "";
                                            filenameTemp = filenameTemp + theArticle.medianame_table + "_";
                                            filenameTemp = filenameTemp + theArticle.title_table + "_";
                                            filenameTemp = filenameTemp + theArticle.date_table;
                                            filenameTemp = new Util().CleanFileName(filenameTemp);
                                            // FileNamePageNumberEnable adds the four-digit page
                                            // index as a prefix; without it, only the
                                            // article-based name remains.
                                            if (bFileNamePageNumberEnable)
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + filenameTemp + ext;
                                            }
                                            
                                        }
                                        else if (window.setting.nTypeArticleSaveFileName == 1)
                                        {
                                            string filenameTemp = "";
                                            filenameTemp = filenameTemp + theArticle.date_table;
                                            filenameTemp = filenameTemp + theArticle.medianame_table + "_";
                                            if (theArticle.pagename_table != "")
                                            {
                                                filenameTemp = filenameTemp + theArticle.pagename_table;
                                            }
                                            else
                                            {
                                                filenameTemp = filenameTemp + theArticle.title_table;
                                            }
                                            filenameTemp = new Util().CleanFileName(filenameTemp);
                                            if (bFileNamePageNumberEnable)
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + filenameTemp + ext;
                                            }
                                            
                                        }
                                        else if (window.setting.nTypeArticleSaveFileName == 3)
                                        {
                                            string filenameTemp = window.setting.strCustomArticleSaveFileName;
                                            string _dt = theArticle.date_table;
                                            if (_dt.Length > 10) _dt = _dt.Substring(0, 10);
                                            var dt_culture = System.Globalization.CultureInfo.CreateSpecificCulture("ko-KR");
                                            DateTime saveDt;
                                            try
                                            {
                                                saveDt = DateTime.ParseExact(_dt, "yyyy-MM-dd", dt_culture);
                                            }
                                            catch (Exception ex)
                                            {
                                                saveDt = DateTime.Today;
                                                Trace.WriteLine(ex.Message);
                                            }

                                            filenameTemp = filenameTemp.Replace("%%TITLE_LINK%%", "%%TITLE%%");
                                            filenameTemp = filenameTemp.Replace("%%TITLE%%", theArticle.title_table);
                                            filenameTemp = filenameTemp.Replace("%%MEDIA%%", theArticle.medianame_table);
                                            filenameTemp = filenameTemp.Replace("%%CATEGORY%%", theArticle.category_table);
                                            filenameTemp = filenameTemp.Replace("%%PAGE%%", theArticle.pagename_table);
                                            filenameTemp = filenameTemp.Replace("%%REPORTER%%", theArticle.reporter_table);
                                            filenameTemp = filenameTemp.Replace("%%DATE%%", saveDt.ToString("yyyy-MM-dd"));

                                            filenameTemp = filenameTemp.Replace("%%YYYY%%", saveDt.ToString("yyyy"));
                                            filenameTemp = filenameTemp.Replace("%%YY%%", saveDt.ToString("yy"));
                                            filenameTemp = filenameTemp.Replace("%%MM%%", saveDt.ToString("MM"));
                                            filenameTemp = filenameTemp.Replace("%%MMM%%", saveDt.ToString("MMM", new System.Globalization.CultureInfo("en-US")));
                                            filenameTemp = filenameTemp.Replace("%%M%%", saveDt.ToString("%M"));
                                            filenameTemp = filenameTemp.Replace("%%DD%%", saveDt.ToString("dd"));
                                            filenameTemp = filenameTemp.Replace("%%D%%", saveDt.ToString("%d"));

                                            filenameTemp = filenameTemp.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                                            filenameTemp = filenameTemp.Replace("%%SIZE_WIDTH%%", theArticle.ParentArticle.PaperArticleRealWidth_mm);
                                            filenameTemp = filenameTemp.Replace("%%SIZE_HEIGHT%%", theArticle.ParentArticle.PaperArticleRealHeight_mm);

                                            filenameTemp = new Util().CleanFileName(filenameTemp);
                                            if (filenameTemp.Length < 3)
                                            {
                                                filenameTemp = theArticle.ParentArticle.strSerial;
                                            }
                                            if (bFileNamePageNumberEnable)
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(scrapPage.index).ToString("D4") + "_" + filenameTemp + ext;
                                            }
                                            else
                                            {
                                                filenamesave = strPath3 + System.IO.Path.DirectorySeparatorChar + filenameTemp + ext;
                                            }
                                            
                                        }

                                        // On a name clash the candidates are name_1 through
                                        // name_101; once past 100 a GUID suffix is used, so the
                                        // loop always ends.
                                        if (File.Exists(filenamesave))
                                        {
                                            int f = 1;
                                            string filenameNew = filenamesave.Replace(ext, "_" + f.ToString() + ext);
                                            while (File.Exists(filenameNew))
                                            {
                                                if (f > 100)
                                                {
                                                    filenameNew = filenamesave.Replace(ext, "_" + new Util().MakeGUID() + ext);
                                                    break;
                                                }

                                                f++;
                                                filenameNew = filenamesave.Replace(ext, "_" + f.ToString() + ext);
                                            }
                                            filenamesave = filenameNew;
                                        }

                                        // Percent to factor: ArticleImageSizeRatio 80 → 0.8.
                                        double sizeRatio = nFileSizeRatio / 100.0;

                                        // The format goes without its dot (".jpg" → "jpg").
                                        // Compression, highlight, size ratio, the four margins and
                                        // the outline setting come from the options read above.
                                        theArticle.SaveToImageFile(filenamesave, ext.Replace(".", ""), nCompressRatio,
                                            bEnableHighlight, true, false, sizeRatio, nArticleMarginTop, nArticleMarginBottom, nArticleMarginLeft, nArticleMarginRight, window.setting.bArticleSaveOutlineEnable);

                                        // Progress here counts articles within the current page (l
                                        // of the page's article count), so the bar starts over on
                                        // each page.
                                        Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(l), new IntPtr(scrapPage.colScrapArticle.Count));

                                        l++;
                                        Thread.Sleep(1);
                                    }
                                }
                            }

                            OutFolderPath = strPath3;

                            bResult = true;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            bResult = false;
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        }
                    }

                    break;

                case 5: // HML 파일 포멧

                    // HML writing deletes any file at filepath itself before it starts.
                    bResult = SaveAsHML(filepath, sukgan_exist, gapan_exist);
                    strOutput = fileName;

                    break;
            }
            // The moved copy is deleted after a successful save and put back after a failed one.
            try
            {
                // Runs only when an earlier file was actually moved aside; File.Exists returns
                // false for the empty strDeleteTry.
                if (File.Exists(strDeleteTry))
                {
                    // Mode 2 is judged by bImageSaveSuccess and every other mode by bResult. On
                    // failure the new output is deleted and the moved original goes back to
                    // filepath; on success the moved copy is deleted.
                    if (!(filemode.Equals(2) ? bImageSaveSuccess : bResult))
                    {
                        File.Delete(filepath);
                        File.Move(strDeleteTry, filepath);
                    }
                    else
                        File.Delete(strDeleteTry);
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            // The progress window is closed here except after a failed PDF; the Spire path sends
            // its own close message when it fails.
            if ((filemode.Equals(2) && bImageSaveSuccess) || (!filemode.Equals(2)))
            {
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }

            return bResult;

            #endregion
        }


        #endregion
        #region [ SaveSelectedScrapPage ]
        /// <summary>
        /// Writes only the pages selected in the editor
        /// (ScrapPageUtil.CurrentEditPage_SelectedPages) as images, then opens the output folder in
        /// Explorer. Only modes 3 and 4 do anything; any other mode returns false.
        /// </summary>
        public bool SaveSelectedScrapPage(int filemode, string filepath, bool bMakeFolder)
        {
            bool bResult = false;

            string ext = "";
            string fileName = "";
            string strPath = "";

            // Reads the same option set as SaveFile, but the images below use a fixed 200 and 100
            // and only the highlight, outline and page-number flags from the INI.
            INI iniSetting = new INI("Setting", window.ui.strID);

            int nImageResolution = iniSetting.GetInteger("SaveOption", "PageImageResolution", 0);
            int nCompressRatio = iniSetting.GetInteger("SaveOption", "ArticleImageCompressRatio", 100);
            int nFileSizeRatio = iniSetting.GetInteger("SaveOption", "ArticleImageSizeRatio", 100);
            bool bEnableHighlight = iniSetting.GetBoolean("SaveOption", "EnableHighlight", true);
            bool bEnableArticleOutline = iniSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);
            bool bEnablePageNumber = iniSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
            int nPaperSize = iniSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
            int nCompressPdfRatio = iniSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
            int nPageFrom = iniSetting.GetInteger("SaveOption", "SavePageFrom", 1);
            int nPageTo = iniSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);

            // With an empty path, ext, fileName and strPath stay empty.
            if (filepath != "")
            {
                ext = Path.GetExtension(filepath);
                fileName = Path.GetFileName(filepath);
                strPath = Path.GetDirectoryName(filepath);
            }

            switch (filemode)
            {
                case 3: //JPG
                case 4:
                    {
                        try
                        {

                            // bMakeFolder creates a free folder the same way as SaveFile ("name",
                            // "name_1", … up to "name_99") and names each page by its three-digit
                            // index, e.g. "007".
                            if (bMakeFolder)
                            {
                                string strPath2 = strPath + "\\" + fileName;
                                strPath2 = strPath2.Replace(ext, "");
                                string strPath3 = strPath2;
                                int nTryCnt = 1;
                                while (true)
                                {
                                    if (nTryCnt > 100)
                                    {
                                        return false;
                                    }
                                    if (!Directory.Exists(strPath3))
                                    {
                                        Directory.CreateDirectory(strPath3);
                                        break;
                                    }
                                    else
                                    {
                                        strPath3 = strPath2 + "_" + nTryCnt.ToString();
                                    }
                                    nTryCnt++;
                                }
                                
                                if (!Directory.Exists(strPath3))
                                {
                                    Directory.CreateDirectory(strPath3);
                                }

                                foreach (ScrapPage theScrapPage in ScrapPageUtil.CurrentEditPage_SelectedPages)
                                {
                                    theScrapPage.SaveAsImageFile(strPath3 + System.IO.Path.DirectorySeparatorChar + int.Parse(theScrapPage.index).ToString("D3"), ext, bEnableHighlight, bEnableArticleOutline,
                                        bEnablePageNumber, 200, 100);
                                }

                                //폴더 BROWSE
                                Process.Start("explorer.exe", "explorer.exe /open,\"" + strPath3 + "\"");

                                bResult = true;

                            }
                            else
                            {
                                // Without a folder, every selected page gets the same base name:
                                // the chosen path without its extension.
                                foreach (ScrapPage theScrapPage in ScrapPageUtil.CurrentEditPage_SelectedPages)
                                {
                                    theScrapPage.SaveAsImageFile(filepath.Replace(ext, ""), ext, bEnableHighlight, bEnableArticleOutline,
                                        bEnablePageNumber, 200, 100);
                                }

                                //폴더 BROWSE
                                Process.Start("explorer.exe", "explorer.exe /open,\"" + strPath + "\"");

                                bResult = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            bResult = false;
                        }
                    }

                    break;
            }

            return bResult;

        }

        #endregion

        #region [ Save5mz ]
        /// <summary>
        /// Static, so it works from the main window found through mainWnd, not from this window's
        /// fields. It writes the project XML and copies of the referenced files into a fresh temp
        /// folder, then zips that folder to strFilePath.
        /// </summary>
        public static bool Save5mz(string strFilePath, bool bIncludeExArticleImageFile = false)
        {
            // mainWnd returns the first open MainWindow; if none is open, the next access through
            // windowMain throws.
            MainWindow windowMain = mainWnd;
            // The backup timer is stopped for the whole save and restarted before each return
            // below.
            ScrapBackUpUtil.StopBackupTimer();

            bool bResult = true;
            List<String> fileList = new List<string>();
            string xmlFileName = "ScrapData.5mf";
            string tempFolderPath = windowMain.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());
            // Picks a GUID-named folder under the temp path, drawing a new GUID while the name is
            // taken.
            while (true)
            {
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                    break;
                }
                else
                {
                    tempFolderPath = windowMain.li.strTempPath + "\\" + (new Util().MakeGUID());
                }
            }
            // Every copied article, HTML and background file goes into the "ScrapArticle"
            // subfolder.
            string path = tempFolderPath + @"\ScrapArticle";
            Directory.CreateDirectory(path);

            // If the XML cannot be written, the archive is not made and the temp folder is left as
            // it is.
            if (!XmlSaveTo5mf(tempFolderPath + System.IO.Path.DirectorySeparatorChar + xmlFileName))
            {
                ScrapBackUpUtil.StartBackupTimer();

                return false;
            }

            // First pass, over colScrapArticle. For online, user-made and AirNews articles the
            // article image is copied only when bIncludeExArticleImageFile is set; the EAZ file is
            // always copied when present; otherwise the HTML body is written.
            foreach (Article scrapData_articles in windowMain.scrapData.colScrapArticle)
            {
                if (scrapData_articles.nArticleMode == ArticleMode.OnlineArticle || scrapData_articles.nArticleMode == ArticleMode.UserMakeArticle || scrapData_articles.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath))
                        {
                            if (bIncludeExArticleImageFile)
                            {
                                // Overwrite is true here, so a later article with the same file
                                // name replaces the earlier copy.
                                File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                            }
                        }

                        imageFileNameAndPath = Path.GetFileName(scrapData_articles.strUserArticleEAZFilePath);
                        saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                        if (File.Exists(scrapData_articles.strUserArticleEAZFilePath))
                        {
                            File.Copy(scrapData_articles.strUserArticleEAZFilePath, saveDestPath, true);
                        }
                        else if (scrapData_articles.strOnlineArticleHTML != "")
                        {
                            // In this first pass the HTML file is named after the article's
                            // serial; the later passes derive it from the EAZ file name.
                            imageFileNameAndPath = scrapData_articles.strSerial + ".html";
                            string dest = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                            File.WriteAllBytes(dest, Encoding.UTF8.GetBytes(scrapData_articles.strOnlineArticleHTML));
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for one article is swallowed, so the remaining articles
                        // still go into the archive.
                        string err = ex.Message;
                    }
                }
                else if (scrapData_articles.nArticleMode == ArticleMode.ImageArticle || scrapData_articles.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath))
                        {
                            File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
            }

            // Second pass, over the temp-box articles, with the same rules, except that files
            // already present in the folder are not copied again.
            foreach (Article scrapData_articles in windowMain.scrapData.colScrapTempBoxArticle)
            {
                if (scrapData_articles.nArticleMode == ArticleMode.OnlineArticle || scrapData_articles.nArticleMode == ArticleMode.UserMakeArticle || scrapData_articles.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath) && (!File.Exists(saveDestPath)))
                        {
                            if (bIncludeExArticleImageFile)
                            {
                                File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                            }
                        }

                        imageFileNameAndPath = Path.GetFileName(scrapData_articles.strUserArticleEAZFilePath);
                        saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                        // When the EAZ copy already exists in the folder, this test fails and the
                        // else branch writes the HTML body instead, if the article has one.
                        if (File.Exists(scrapData_articles.strUserArticleEAZFilePath) && (!File.Exists(saveDestPath)))
                        {
                            File.Copy(scrapData_articles.strUserArticleEAZFilePath, saveDestPath, true);
                        }
                        else if (scrapData_articles.strOnlineArticleHTML != "")
                        {
                            // HTML name comes from the EAZ file name: "x.eaz" → "x.html".
                            imageFileNameAndPath = imageFileNameAndPath.Replace(".eaz", ".html");
                            string dest = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                            File.WriteAllBytes(dest, Encoding.UTF8.GetBytes(scrapData_articles.strOnlineArticleHTML));
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
                else if (scrapData_articles.nArticleMode == ArticleMode.ImageArticle || scrapData_articles.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath) && (!File.Exists(saveDestPath)))
                        {
                            File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
            }

            // Covers the parent articles of the articles placed on pages. A placed article with no
            // parent is skipped.
            foreach (FennevelArticle da in windowMain.scrapData.colOnScrapPageArticle)
            {
                // Articles placed on pages are reached through their parent; the rules follow the
                // first pass, with the HTML named after the EAZ file.
                Article scrapData_articles = da.ParentArticle;

                if (scrapData_articles == null)
                    continue;

                if (scrapData_articles.nArticleMode == ArticleMode.OnlineArticle || scrapData_articles.nArticleMode == ArticleMode.UserMakeArticle || scrapData_articles.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                        if (File.Exists(scrapData_articles.strArticleImageLocalPath))
                        {
                            if (bIncludeExArticleImageFile)
                            {
                                File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                            }
                        }

                        imageFileNameAndPath = Path.GetFileName(scrapData_articles.strUserArticleEAZFilePath);
                        saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                        if (File.Exists(scrapData_articles.strUserArticleEAZFilePath))
                        {
                            File.Copy(scrapData_articles.strUserArticleEAZFilePath, saveDestPath, true);
                        }
                        else if (scrapData_articles.strOnlineArticleHTML != "")
                        {
                            imageFileNameAndPath = imageFileNameAndPath.Replace(".eaz", ".html");
                            string dest = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                            File.WriteAllBytes(dest, Encoding.UTF8.GetBytes(scrapData_articles.strOnlineArticleHTML));
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
                else if (scrapData_articles.nArticleMode == ArticleMode.ImageArticle || scrapData_articles.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath))
                        {
                            File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
            }

            // Articles on the scrap canvas: same rules, plus one exception for edited articles
            // (below).
            foreach (FennevelArticle da in windowMain.scrapData.colOnScrapCanvasArticle)
            {
                Article scrapData_articles = da.ParentArticle;

                if (scrapData_articles == null)
                    continue;

                if (scrapData_articles.nArticleMode == ArticleMode.OnlineArticle || scrapData_articles.nArticleMode == ArticleMode.UserMakeArticle || scrapData_articles.nArticleMode == ArticleMode.AirNewsArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;


                        bool bArticleInside = false;

                        // A cut rectangle with any width or height, or any cut list entry, marks
                        // the article as edited inside. Example: rectArticleCut 120 wide →
                        // bArticleInside true → the image is copied even when
                        // bIncludeExArticleImageFile is false.
                        if (da.rectArticleCut.Width > 0 || da.rectArticleCut.Height > 0 ||
                            da.colCuttedRect.Count > 0)
                        {
                            bArticleInside = true;
                            //내부가 수정된 기사이므로 무조건 백업하자!
                        }

                        if (File.Exists(scrapData_articles.strArticleImageLocalPath))
                        {
                            if (bArticleInside || bIncludeExArticleImageFile)
                            {
                                File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                            }
                        }

                        imageFileNameAndPath = Path.GetFileName(scrapData_articles.strUserArticleEAZFilePath);
                        saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                        if (File.Exists(scrapData_articles.strUserArticleEAZFilePath))
                        {
                            File.Copy(scrapData_articles.strUserArticleEAZFilePath, saveDestPath, true);
                        }
                        else if (scrapData_articles.strOnlineArticleHTML != "")
                        {
                            imageFileNameAndPath = imageFileNameAndPath.Replace(".eaz", ".html");
                            string dest = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;

                            File.WriteAllBytes(dest, Encoding.UTF8.GetBytes(scrapData_articles.strOnlineArticleHTML));
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
                else if (scrapData_articles.nArticleMode == ArticleMode.ImageArticle || scrapData_articles.nArticleMode == ArticleMode.AefCompatibleArticle)
                {
                    try
                    {
                        string imageFileNameAndPath;
                        imageFileNameAndPath = System.IO.Path.GetFileName(scrapData_articles.strArticleImageLocalPath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        // Image and AEF-compatible canvas articles skip files already copied by an
                        // earlier pass.
                        if (File.Exists(scrapData_articles.strArticleImageLocalPath) && (!File.Exists(saveDestPath)))
                        {
                            File.Copy(scrapData_articles.strArticleImageLocalPath, saveDestPath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        string err = ex.Message;
                    }
                }
            }

            // Both the vertical and the horizontal page background are copied, but only when
            // bIncludeExArticleImageFile is set; each copy has its own try, so a failure on one
            // still lets the other through.
            foreach (ScrapPage p in windowMain.scrapData.colScrapPage)
            {
                try
                {
                    if (p.scrapPageBackground.strPageVerImagePath != "")
                    {
                        string imageFileNameAndPath = System.IO.Path.GetFileName(p.scrapPageBackground.strPageVerImagePath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(p.scrapPageBackground.strPageVerImagePath))
                        {
                            if (bIncludeExArticleImageFile)
                            {
                                File.Copy(p.scrapPageBackground.strPageVerImagePath, saveDestPath, true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }

                try
                {
                    if (p.scrapPageBackground.strPageHorImagePath != "")
                    {
                        string imageFileNameAndPath = System.IO.Path.GetFileName(p.scrapPageBackground.strPageHorImagePath);
                        string saveDestPath = path + System.IO.Path.DirectorySeparatorChar + imageFileNameAndPath;
                        if (File.Exists(p.scrapPageBackground.strPageHorImagePath))
                        {
                            if (bIncludeExArticleImageFile)
                            {
                                File.Copy(p.scrapPageBackground.strPageHorImagePath, saveDestPath, true);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            // Zips the whole temp folder, the XML and the ScrapArticle subfolder, into
            // strFilePath.
            using (ZipFile zip = new ZipFile())
            {
                // The password is set before AddDirectory, so DotNetZip protects every entry added
                // afterwards with it.
                zip.Password = "ZIP_PASSWORD_PLACEHOLDER";
                zip.AddDirectory(tempFolderPath);
                zip.Save(strFilePath);
            }

            // bResult is never changed after its initialisation, so this path always returns true.
            ScrapBackUpUtil.StartBackupTimer();
            return bResult;
        }
        #endregion
        #region [ SaveAsPdfOnPDFEX ]
        /// <summary>
        /// Driver route: builds a WPF FixedDocument of cover, table and scrap pages and prints it
        /// to the PDF driver printer, set up to save straight to filepath. If any page came out
        /// landscape, it prints to a "_temp.pdf" file, hands that file to PdfConverter.exe with the
        /// list of rotated pages, and waits for the final file.
        /// </summary>
        private void SaveAsPdfOnPDFEX(string filepath, IntPtr send_param)
        {
            // The driver check and the printer-object creation run once per instance, as soon as
            // they succeed; a failed check is repeated on the next save.
            if (!bDriverCheck)
                PDFXChangeDriverCheck();

            if (!IsInitPDFEx)
                InitPDFEx();

            // Without a printer object the user gets an error message and nothing is printed;
            // SaveFile still counts the driver route as a success.
            if (!IsInitPDFEx)
            {
                CustomMessageBox.Show("PDF를 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            try
            {
                INI iniSetting = new INI("Setting", window.ui.strID);
                bool bEnableHighlight = iniSetting.GetBoolean("SaveOption", "EnableHighlight", true);
                bool bEnableArticleOutline = iniSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);
                bool bEnableSaveCover = iniSetting.GetBoolean("SaveOption", "EnableSaveCover", true);
                bool bEnableSaveTable = iniSetting.GetBoolean("SaveOption", "EnableSaveTable", true);
                bool bEnablePageNumber = iniSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
                int nPaperSize = iniSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
                int nCompressRatio = iniSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
                int nPageFrom = iniSetting.GetInteger("SaveOption", "SavePageFrom", 1);
                int nPageTo = iniSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);
                bool bUsePaperRotateAPI = iniSetting.GetBoolean("SaveOption", "PaperRotateUseAPI", true);
                bool bOpenFile = iniSetting.GetBoolean("SaveOption", "OpenFile", false);
                int nScrapOrient = iniSetting.GetInteger("SaveOption", "PageOrient", 1);

                // Rotation through the API is forced off, so nEnumPage stays 0 (the 793 × 1122
                // layout) and landscape pages always take the converter route below.
                bUsePaperRotateAPI = false;

                // Making the driver the system default lets the PrintDialog below print to it; the
                // flag tells every restore path that the old default must come back.
                PDFPrinter.SetAsDefaultPrinter();
                bPXCPrinterDefault = true;

                //<<< 기본 애플리케이션 설정 
                PDFPrinter["General.Specification"] = (int)PXCOptionSpecification.capsOption;
                // Options are set by name through the printer's indexer and take effect only with
                // ApplyOptions below.
                PDFPrinter["General.CenterWindow"] = true;

                //<<< 저장 설정 (가능한 경우 Save.File 옵션이 설정)
                PDFPrinter["Save.SaveType"] = (int)PXCOptionSaveType.capsTypePDF;
                // Saves without a dialog to filepath and overwrites an existing file there.
                PDFPrinter["Save.ShowSaveDialog"] = "No";
                PDFPrinter["Save.File"] = filepath;
                PDFPrinter["Save.WhenExists"] = "Overwrite";
                PDFPrinter["Save.RunApp"] = false;
                PDFPrinter["Save.RunCustom"] = "No";

                //<<< 최적화
                try
                {
                    // Optimisation and colour downsampling settings have their own try, so a
                    // rejected option is logged and printing goes on without it.
                    PDFPrinter["Optimizations.UseMaskedImages"] = false;
                    PDFPrinter["Optimizations.DeTesselation"] = (int)PXCOptionDeTesselation.capsTessDeTesselate;
                    PDFPrinter["Optimizations.ImagesOptimization"] = false;
                    PDFPrinter["Optimizations.SwapToDiskLimit"] = (int)PXCOptionSwapToDisk.capsSwapTo8MB;

                    PDFPrinter["Graphics.Color.Downsample.Method"] = (int)PXCOptionGraphicsMethod.capsGraphicsMethodAverage;
                    PDFPrinter["Graphics.Color.Downsample.To"] = (int)PXCOptionGraphicsResolution.capsGraphicsResolution300dpi;
                    PDFPrinter["Graphics.Color.Downsample.IfAbove"] = (int)PXCOptionGraphicsResolution.capsGraphicsResolution600dpi;

                    PDFPrinter["Graphics.Color.Convert.Method"] = (int)PXCOptionGraphicsMethod.capsGraphicsMethodAverage;
                    PDFPrinter["Graphics.Color.Convert.Dither"] = true;

                    PDFPrinter["Graphics.Indexed.Downsample.Method"] = (int)PXCOptionGraphicsMethod.capsGraphicsMethodAverage;
                    PDFPrinter["Graphics.Indexed.Downsample.To"] = (int)PXCOptionGraphicsResolution.capsGraphicsResolution300dpi;
                    PDFPrinter["Graphics.Indexed.Downsample.IfAbove"] = (int)PXCOptionGraphicsResolution.capsGraphicsResolution600dpi;

                    PDFPrinter["Graphics.Indexed.Convert.Method"] = (int)PXCOptionGraphicsMethod.capsGraphicsMethodAverage;
                    PDFPrinter["Graphics.Indexed.Convert.Dither"] = true;
                }
                catch (Exception ex)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                    Trace.WriteLine(ex.Message);
                }


                //<<< 압축
                try
                {
                    // Compression has its own try: graphics compressed, text not; colour and
                    // indexed images use JPEG and mono uses Flate with lossy JBIG2.
                    PDFPrinter["Compression.Graphics"] = true;
                    PDFPrinter["Compression.Text"] = false;

                    PDFPrinter["Compression.Color.Enabled"] = true;
                    PDFPrinter["Compression.Color.Method"] = (int)PXCOptionCompressionMethod.capsCompressionMethodJPEG;
                    // The JPEG quality is PDFCompressRatio passed as a string.
                    PDFPrinter["Compression.Color.JPEGQuality"] = nCompressRatio.ToString();

                    PDFPrinter["Compression.Indexed.Enabled"] = true;
                    PDFPrinter["Compression.Indexed.Method"] = (int)PXCOptionCompressionMethod.capsCompressionMethodJPEG;

                    PDFPrinter["Compression.Mono.Enabled"] = true;
                    PDFPrinter["Compression.Mono.Method"] = (int)PXCOptionCompressionMethod.capsCompressionMethodFlate;
                    PDFPrinter["Compression.Mono.JBIG2Method"] = (int)PXCOptionCompressionJBIG2Method.capsCompressionJBIG2Lossy;
                }
                catch (Exception ex)
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                    Trace.WriteLine(ex.Message);
                }

                //<<< 오버레이 (워터마크)
                PDFPrinter["Overlay.Enabled"] = false;

                //<<< 페이지 옵션
                if (nPaperSize == 0)
                {
                    // Paper modes 0, 1 and 2 select the A4, B4 and A3 presets; any other value
                    // leaves Paper.SheetSizeIndex unset.
                    PDFPrinter["Paper.SheetSizeIndex"] = (int)PXCOptionPaperSizePreset.capsPaperIndexA4;
                }
                else if (nPaperSize == 1)
                {
                    PDFPrinter["Paper.SheetSizeIndex"] = (int)PXCOptionPaperSizePreset.capsPaperIndexB4;
                }
                else if (nPaperSize == 2)
                {
                    PDFPrinter["Paper.SheetSizeIndex"] = (int)PXCOptionPaperSizePreset.capsPaperIndexA3;
                }



                // Applies every option set above in the global context; it must run before
                // PrintDocument for the save path and settings to take effect.
                PDFPrinter.ApplyOptions((int)PXCOptionContext.capsContextGlobal);

                // nEnumPage follows the paper mode only when API rotation is on; otherwise the
                // layout size stays at mode 0.
                int nEnumPage = 0;
                if (bUsePaperRotateAPI)
                {
                    nEnumPage = nPaperSize;
                }

                // Layout sizes per mode: 0 → 793 × 1122, 1 → 971 × 1375, 2 → 1122 × 1587; any
                // other value keeps the mode-0 size.
                int pagewidth = 793;
                int pageheight = 1122;
                if (nEnumPage == 0)
                {
                    pagewidth = 793;
                    pageheight = 1122;
                }
                else if (nEnumPage == 1)
                {
                    pagewidth = 971;
                    pageheight = 1375;
                }
                else if (nEnumPage == 2)
                {
                    pagewidth = 1122;
                    pageheight = 1587;
                }

                Size sizePortrait = new Size(pagewidth, pageheight);
                // sizeLandscape is the same sheet with width and height swapped, used for landscape
                // pages.
                Size sizeLandscape = new Size(pageheight, pagewidth);

                // The document's page size is portrait; landscape content gets its own FixedPage
                // size below.
                FixedDocument saveDoc = new FixedDocument();
                saveDoc.DocumentPaginator.PageSize = sizePortrait;

                // pageNo numbers the output pages from 1, cover and table included; it goes into
                // lstRotatedPage and the progress messages.
                int pageNo = 1;

                // The list is created on the first driver save and cleared on each later one, so
                // pages from an earlier run never leak in.
                if (lstRotatedPage == null)
                {
                    lstRotatedPage = new List<int>();
                }
                lstRotatedPage.Clear();

                ///<<<<<<< 표지 포멧 >>>>>>
                if (bEnableSaveCover)
                {
                    // The cover window is built off-screen and polled until bInitWindow is true,
                    // for up to 1001 × 100 ms (about 100 s), before it is captured.
                    CoverEditWindow _cover = new CoverEditWindow(window, false);
                    _cover.WindowStartupLocation = WindowStartupLocation.Manual;
                    _cover.Left = -2000;
                    _cover.Top = -2000;
                    _cover.Show();

                    for (int j = 0; j <= 1000; ++j)
                    {
                        if (_cover.bInitWindow)
                            break;

                        Thread.Sleep(100);
                    }

                    string coverfilepath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());
                    bool IsRotated = false;
                    // Renders the cover into a temp file; IsRotated reports whether it came out
                    // rotated, which puts page 1 into the rotated list.
                    _cover.SaveToImageFileRotate(coverfilepath, ".jpg", 3.0, 80, nScrapOrient, out IsRotated);
                    _cover.Close();
                    _cover = null;

                    if (IsRotated)
                    {
                        lstRotatedPage.Add(pageNo);
                    }

                    // Every full-page image follows this pattern: a white FixedPage of the
                    // portrait size, with the image stretched to fill it.
                    PageContent pageContent01 = new PageContent();
                    FixedPage fixedPage01 = new FixedPage();
                    fixedPage01.Measure(new Size(sizePortrait.Width, sizePortrait.Height));
                    fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), new Size(sizePortrait.Width, sizePortrait.Height)));
                    fixedPage01.Background = System.Windows.Media.Brushes.White;
                    fixedPage01.Width = sizePortrait.Width;
                    fixedPage01.Height = sizePortrait.Height;

                    System.Windows.Controls.Image imgH11 = new System.Windows.Controls.Image();
                    // ImageSourceConverter loads the picture straight from the temp file path.
                    imgH11.Source = new ImageSourceConverter().ConvertFromString(coverfilepath) as ImageSource;
                    imgH11.Width = sizePortrait.Width;
                    imgH11.Height = sizePortrait.Height;
                    imgH11.Stretch = Stretch.Fill;

                    fixedPage01.Children.Add(imgH11);

                    fixedPage01.UpdateLayout();
                    pageContent01.Child = fixedPage01;
                    saveDoc.Pages.Add(pageContent01);

                    ++pageNo;
                }


                // Table pages are rendered to bitmaps (landscape when PageOrient is 0), saved as
                // temp JPEGs at quality 80, and placed full-page like the cover.
                if (bEnableSaveTable)
                {
                    scrapData.MakeContentsTable(nScrapOrient.Equals(0) ? true : false);

                    foreach (ContentsTablePage _tablePage in scrapData.ScrapContentsTable.colTablePage)
                    {
                        PageContent pageContent01 = new PageContent();
                        FixedPage fixedPage01 = new FixedPage();
                        fixedPage01.Measure(new Size(sizePortrait.Width, sizePortrait.Height));
                        fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), new Size(sizePortrait.Width, sizePortrait.Height)));
                        fixedPage01.Background = System.Windows.Media.Brushes.White;
                        fixedPage01.Width = sizePortrait.Width;
                        fixedPage01.Height = sizePortrait.Height;

                        DummyCanvasWindow _tmpDummy = new DummyCanvasWindow(window);
                        if (_tablePage.backCanvas != null)
                        {
                            _tmpDummy.dummycanvas.Children.Add(_tablePage.backCanvas);
                        }
                        _tmpDummy.dummycanvas.Children.Add(_tablePage.mainGrid);
                        _tmpDummy.Left = -4005;
                        _tmpDummy.Top = -4005;
                        _tmpDummy.Show();

                        // The dummy window is closed right after rendering; the bitmap is all that
                        // is needed.
                        var rtb = _tmpDummy.DrawOnRenderTargetBitmap(3, nScrapOrient.Equals(0) ? true : false);
                        _tmpDummy.Close();
                        _tmpDummy = null;

                        // With PageOrient 0, every table page counts as rotated for the converter.
                        if (nScrapOrient.Equals(0))
                        {
                            //가로 섞지 처리
                            lstRotatedPage.Add(pageNo);
                        }

                        string strTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = 80;
                        encoder.Frames.Add(BitmapFrame.Create(rtb));
                        using (Stream stm = File.Create(strTempPath))
                        {
                            encoder.Save(stm);
                        }

                        // The bitmap reference is dropped and a collection forced before the next
                        // table page is rendered.
                        rtb = null;
                        GC.Collect();

                        System.Windows.Controls.Image img11 = new System.Windows.Controls.Image();
                        img11.Source = new ImageSourceConverter().ConvertFromString(strTempPath) as ImageSource;
                        img11.Width = sizePortrait.Width;
                        img11.Height = sizePortrait.Height;
                        img11.Stretch = Stretch.Fill;

                        fixedPage01.Children.Add(img11);

                        fixedPage01.UpdateLayout();
                        pageContent01.Child = fixedPage01;
                        saveDoc.Pages.Add(pageContent01);

                        ++pageNo;
                    }
                }



                // k is the one-based page position tested against SavePageFrom..SavePageTo,
                // advanced on both paths.
                int k = 1;
                foreach (ScrapPage scrapPage in scrapData.colScrapPage)
                {
                    if (nPageFrom > k || nPageTo < k)
                    {
                        k++;
                        continue;
                    }
                    k++;

                    try
                    {
                        // nRotate 0 is a portrait scrap page, built on a portrait FixedPage; any
                        // other value takes the landscape branches further down.
                        if (scrapPage.nRotate == 0)
                        {
                            //세로전지 처리

                            double scaleFactor = (double)pagewidth / (double)scrapPage.nPageSizeWidth;

                            PageContent pageContent01 = new PageContent();
                            FixedPage fixedPage01 = new FixedPage();
                            fixedPage01.Measure(new Size(sizePortrait.Width, sizePortrait.Height));
                            fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), new Size(sizePortrait.Width, sizePortrait.Height)));
                            fixedPage01.Background = System.Windows.Media.Brushes.White;
                            fixedPage01.Width = sizePortrait.Width;
                            fixedPage01.Height = sizePortrait.Height;

                            // Articles are placed in colSortedScrapArticles order, so later ones
                            // are drawn over earlier ones where they overlap.
                            foreach (FennevelArticle da in scrapPage.colSortedScrapArticles)
                            {
                                string _filename = "";
                                // Uses the merged image from MakeScrapArticleToFile when there is
                                // one; otherwise a default scrap image is made now. An empty
                                // result skips the article.
                                if (da.ArticleTempImagFilePath != "")
                                {
                                    _filename = da.ArticleTempImagFilePath;
                                }

                                if (_filename == "")
                                {
                                    _filename = da.MakeDefaultScrapImageFile(bEnableHighlight, false, true);
                                }

                                if (_filename == "")
                                {

                                }
                                else
                                {
                                    System.Windows.Controls.Image img11 = new System.Windows.Controls.Image();
                                    img11.Source = new ImageSourceConverter().ConvertFromString(_filename) as ImageSource;

                                    // Natural size of the loaded picture, the base for the resize
                                    // factors below.
                                    Size picturesize = new Size(img11.Source.Width, img11.Source.Height);

                                    // An article whose parent has a zero original width or height
                                    // gets no image at all, which also keeps the divisions below
                                    // away from zero.
                                    if (da.ParentArticle.sizeOrgArticlePixel.Width != 0 && da.ParentArticle.sizeOrgArticlePixel.Height != 0)
                                    {
                                        double resizeX, resizeY;
                                        // With child articles (colFennevelArticle non-empty), the
                                        // target size is taken relative to the picture itself;
                                        // otherwise relative to the parent's original pixel size.
                                        if (da.colFennevelArticle.Count > 0)
                                        {
                                            resizeX = da.sizeOnPagePixel.Width / picturesize.Width;
                                            resizeY = da.sizeOnPagePixel.Height / picturesize.Height;
                                        }
                                        else
                                        {
                                            resizeX = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                            resizeY = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                        }

                                        img11.Stretch = Stretch.Fill;
                                        // Final size = picture size × page scale × resize, where
                                        // the page scale is layout width / scrap page width.
                                        // Example: 793 / 1586 = 0.5, picture 400 wide, resizeX 1.5
                                        // → 300.
                                        img11.Width = picturesize.Width * scaleFactor * resizeX;
                                        img11.Height = picturesize.Height * scaleFactor * resizeY;

                                        // The rotation turns the image about its top-left corner,
                                        // and the translation moves it back into the article's
                                        // box: by the scaled height (head included) for 90°, width
                                        // and height for 180°, width for 270°.
                                        switch (da.nRotateArticle)
                                        {
                                            default:
                                                break;
                                            case 1:
                                                TransformGroup transgroup = new TransformGroup();
                                                transgroup.Children.Add(new RotateTransform(90));
                                                double curImgWidh = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactor;
                                                double curImgHeigth = (0);
                                                transgroup.Children.Add(new TranslateTransform(curImgWidh, curImgHeigth));
                                                img11.RenderTransform = transgroup;
                                                break;
                                            case 2:
                                                TransformGroup transgroup1 = new TransformGroup();
                                                transgroup1.Children.Add(new RotateTransform(180));
                                                double curImgWidh1 = da.ArticleWidthOnPage * scaleFactor;
                                                double curImgHeigth1 = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactor;
                                                transgroup1.Children.Add(new TranslateTransform(curImgWidh1, curImgHeigth1));
                                                img11.RenderTransform = transgroup1;
                                                break;
                                            case 3:
                                                TransformGroup transgroup2 = new TransformGroup();
                                                transgroup2.Children.Add(new RotateTransform(270));
                                                double curImgWidh2 = (0);
                                                double curImgHeigth2 = da.ArticleWidthOnPage * scaleFactor;
                                                transgroup2.Children.Add(new TranslateTransform(curImgWidh2, curImgHeigth2));
                                                img11.RenderTransform = transgroup2;
                                                break;
                                        }

                                        // Position is the article's point on the page times the
                                        // same page scale.
                                        FixedPage.SetLeft(img11, da.pointOnPagePixel.X * scaleFactor);
                                        FixedPage.SetTop(img11, da.pointOnPagePixel.Y * scaleFactor);

                                        //===============add 배경
                                        string strBackground = "";
                                        // Background choice: on a rotated page the horizontal
                                        // image first, otherwise the vertical one first, each
                                        // falling back to the other. In this branch nRotate is 0,
                                        // so the vertical image wins.
                                        if (scrapPage.nRotate != 0)
                                        {
                                            if (scrapPage.scrapPageBackground.strPageHorImagePath != "")
                                            {
                                                strBackground = scrapPage.scrapPageBackground.strPageHorImagePath;
                                            }
                                            else if (scrapPage.scrapPageBackground.strPageVerImagePath != "")
                                            {
                                                strBackground = scrapPage.scrapPageBackground.strPageVerImagePath;
                                            }
                                        }
                                        else
                                        {
                                            if (scrapPage.scrapPageBackground.strPageVerImagePath != "")
                                            {
                                                strBackground = scrapPage.scrapPageBackground.strPageVerImagePath;
                                            }
                                            else if (scrapPage.scrapPageBackground.strPageHorImagePath != "")
                                            {
                                                strBackground = scrapPage.scrapPageBackground.strPageHorImagePath;
                                            }
                                        }

                                        // With no background path, File.Exists("") is false and
                                        // the page stays white.
                                        if (File.Exists(strBackground))
                                        {
                                            System.Windows.Controls.Image img1t = new System.Windows.Controls.Image();
                                            img1t.Source = new ImageSourceConverter().ConvertFromString(strBackground) as ImageSource;

                                            fixedPage01.Background = new ImageBrush(img1t.Source);
                                        }

                                        fixedPage01.Children.Add(img11);

                                        // The outline Border is 2 plus twice the margin larger
                                        // than the image and starts 1 plus the margin up and to
                                        // the left. Example: image 300 × 200, margin 4 → border
                                        // 310 × 210 at (x − 5, y − 5).
                                        if (bEnableArticleOutline)
                                        {
                                            System.Drawing.Color articleOutlineColor = window.setting.colorArticleOutline;
                                            double articleOutlineThickness = window.setting.fArticleOutlineThickness;
                                            double articleOutlineMargin = window.setting.nArticleOutlineMargin;

                                            System.Windows.Controls.Border border1 = new System.Windows.Controls.Border();
                                            border1.BorderThickness = new System.Windows.Thickness(articleOutlineThickness, articleOutlineThickness, articleOutlineThickness, articleOutlineThickness);
                                            border1.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(articleOutlineColor.A, articleOutlineColor.R, articleOutlineColor.G, articleOutlineColor.B));
                                            border1.Background = null;

                                            // For 90° and 270° the image is turned, so the border
                                            // swaps its width and height to keep enclosing it.
                                            switch (da.nRotateArticle)
                                            {
                                                case 0:
                                                case 2:
                                                    border1.Width = img11.Width + 2 + articleOutlineMargin + articleOutlineMargin;
                                                    border1.Height = img11.Height + 2 + articleOutlineMargin + articleOutlineMargin;
                                                    break;
                                                case 1:
                                                case 3:
                                                    border1.Width = img11.Height + 2 + articleOutlineMargin + articleOutlineMargin;
                                                    border1.Height = img11.Width + 2 + articleOutlineMargin + articleOutlineMargin;
                                                    break;
                                            }

                                            FixedPage.SetLeft(border1, (da.pointOnPagePixel.X * scaleFactor) - 1 - articleOutlineMargin);
                                            FixedPage.SetTop(border1, (da.pointOnPagePixel.Y * scaleFactor) - 1 - articleOutlineMargin);

                                            fixedPage01.Children.Add(border1);
                                        }
                                    }
                                }
                            }

                            // Page number "- 7 -", bottom-centred. Example at scale 0.5: margin
                            // 12.5, font 6.5, height 21.5, width 793 − 25 = 768, top 1122 − 21.5 −
                            // 12.5 + 15 = 1103; its left offset is set to the label's height.
                            if (bEnablePageNumber)
                            {
                                double margin = (25) * scaleFactor;
                                System.Windows.Controls.Label label = new System.Windows.Controls.Label();
                                label.Content = "- " + scrapPage.index + " -";
                                label.VerticalContentAlignment = VerticalAlignment.Bottom;
                                label.HorizontalContentAlignment = HorizontalAlignment.Center;
                                label.FontSize = (13) * scaleFactor;
                                label.Height = ((13) * scaleFactor) + 15;
                                label.Width = sizePortrait.Width - (margin * 2);

                                FixedPage.SetLeft(label, label.Height);
                                FixedPage.SetTop(label, sizePortrait.Height - label.Height - margin + 15);

                                fixedPage01.Children.Add(label);
                            }

                            // A page with no elements at all gets its index in white text, which
                            // does not show on the white page but keeps the page from being empty.
                            if (fixedPage01.Children.Count == 0)
                            {
                                double margin = (25) * scaleFactor;
                                System.Windows.Controls.TextBlock textblock = new System.Windows.Controls.TextBlock();
                                textblock.Text = "- " + scrapPage.index + " -";
                                textblock.TextAlignment = TextAlignment.Center;
                                textblock.FontSize = (13) * scaleFactor;
                                textblock.Height = ((13) * scaleFactor);
                                textblock.Width = sizePortrait.Width - (margin * 2);
                                textblock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff));

                                FixedPage.SetLeft(textblock, textblock.Height);
                                FixedPage.SetTop(textblock, sizePortrait.Height - textblock.Height - margin);

                                fixedPage01.Children.Add(textblock);

                            }

                            // Measured and arranged again at the final size, after all children
                            // are in, before the page goes into the document.
                            fixedPage01.Measure(sizePortrait);
                            fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), sizePortrait));
                            fixedPage01.UpdateLayout();
                            pageContent01.Child = fixedPage01;
                            saveDoc.Pages.Add(pageContent01);
                            // Progress sends the output page number, which includes cover and
                            // table pages, against nPageTo.
                            Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(pageNo), new IntPtr(nPageTo));
                            ++pageNo;
                        }
                        else
                        {
                            //--가로전지 처리
                            lstRotatedPage.Add(pageNo);
                            // Landscape page with API rotation: a landscape-sized FixedPage, with
                            // everything placed using scaleFactorHor = layout height / scrap page
                            // height.
                            if (bUsePaperRotateAPI)
                            {
                                double scaleFactor = (double)pagewidth / (double)scrapPage.nPageSizeHeight;
                                double scaleFactorHor = (double)pageheight / (double)scrapPage.nPageSizeHeight;

                                PageContent pageContent01 = new PageContent();
                                FixedPage fixedPage01 = new FixedPage();
                                fixedPage01.Measure(new Size(sizeLandscape.Width, sizeLandscape.Height));
                                fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), new Size(sizeLandscape.Width, sizeLandscape.Height)));
                                fixedPage01.Background = System.Windows.Media.Brushes.White;
                                fixedPage01.Width = sizeLandscape.Width;
                                fixedPage01.Height = sizeLandscape.Height;

                                foreach (FennevelArticle da in scrapPage.colSortedScrapArticles)
                                {
                                    string _filename = "";
                                    if (da.ArticleTempImagFilePath != "")
                                    {
                                        _filename = da.ArticleTempImagFilePath;
                                    }

                                    if (_filename == "")
                                    {
                                        _filename = da.MakeDefaultScrapImageFile(bEnableHighlight, false, true);
                                    }

                                    // After each article image is prepared, a 10 ms pause and a
                                    // full collection keep memory down on large landscape pages.
                                    System.Threading.Thread.Sleep(10);
                                    GC.Collect();

                                    if (_filename == "")
                                    {

                                    }
                                    else
                                    {
                                        System.Windows.Controls.Image img11 = new System.Windows.Controls.Image();
                                        img11.Source = new ImageSourceConverter().ConvertFromString(_filename) as ImageSource;

                                        Size picturesize = new Size(img11.Source.Width, img11.Source.Height);

                                        if (da.ParentArticle.sizeOrgArticlePixel.Width != 0 && da.ParentArticle.sizeOrgArticlePixel.Height != 0)
                                        {
                                            double resizeX, resizeY;
                                            if (da.colFennevelArticle.Count > 0)
                                            {
                                                resizeX = da.sizeOnPagePixel.Width / picturesize.Width;
                                                resizeY = da.sizeOnPagePixel.Height / picturesize.Height;
                                            }
                                            else
                                            {
                                                resizeX = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                                resizeY = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                            }

                                            img11.Stretch = Stretch.Fill;
                                            img11.Width = picturesize.Width * scaleFactorHor * resizeX;
                                            img11.Height = picturesize.Height * scaleFactorHor * resizeY;


                                            switch (da.nRotateArticle)
                                            {
                                                default:
                                                    break;
                                                case 1:
                                                    TransformGroup transgroup = new TransformGroup();
                                                    transgroup.Children.Add(new RotateTransform(90));
                                                    double curImgWidh = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactorHor;
                                                    double curImgHeigth = (0);
                                                    transgroup.Children.Add(new TranslateTransform(curImgWidh, curImgHeigth));
                                                    img11.RenderTransform = transgroup;
                                                    break;
                                                case 2:
                                                    TransformGroup transgroup1 = new TransformGroup();
                                                    transgroup1.Children.Add(new RotateTransform(180));
                                                    double curImgWidh1 = da.ArticleWidthOnPage * scaleFactorHor;
                                                    double curImgHeigth1 = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactorHor;
                                                    transgroup1.Children.Add(new TranslateTransform(curImgWidh1, curImgHeigth1));
                                                    img11.RenderTransform = transgroup1;
                                                    break;
                                                case 3:
                                                    TransformGroup transgroup2 = new TransformGroup();
                                                    transgroup2.Children.Add(new RotateTransform(270));
                                                    double curImgWidh2 = (0);
                                                    double curImgHeigth2 = da.ArticleWidthOnPage * scaleFactorHor;
                                                    transgroup2.Children.Add(new TranslateTransform(curImgWidh2, curImgHeigth2));
                                                    img11.RenderTransform = transgroup2;
                                                    break;
                                            }

                                            FixedPage.SetLeft(img11, da.pointOnPagePixel.X * scaleFactorHor);
                                            FixedPage.SetTop(img11, da.pointOnPagePixel.Y * scaleFactorHor);

                                            fixedPage01.Children.Add(img11);

                                            if (bEnableArticleOutline)
                                            {
                                                System.Drawing.Color articleOutlineColor = window.setting.colorArticleOutline;
                                                double articleOutlineThickness = window.setting.fArticleOutlineThickness;
                                                double articleOutlineMargin = window.setting.nArticleOutlineMargin;

                                                System.Windows.Controls.Border border1 = new System.Windows.Controls.Border();
                                                border1.BorderThickness = new System.Windows.Thickness(articleOutlineThickness, articleOutlineThickness, articleOutlineThickness, articleOutlineThickness);
                                                border1.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(articleOutlineColor.A, articleOutlineColor.R, articleOutlineColor.G, articleOutlineColor.B));
                                                border1.Background = null;
                                                // In this branch the outline does not swap its sides
                                                // for 90°/270° articles, unlike the portrait branch.
                                                border1.Width = img11.Width + 2 + articleOutlineMargin + articleOutlineMargin;
                                                border1.Height = img11.Height + 2 + articleOutlineMargin + articleOutlineMargin;

                                                FixedPage.SetLeft(border1, (da.pointOnPagePixel.X * scaleFactorHor) - 1 - articleOutlineMargin);
                                                FixedPage.SetTop(border1, (da.pointOnPagePixel.Y * scaleFactorHor) - 1 - articleOutlineMargin);

                                                fixedPage01.Children.Add(border1);
                                            }
                                        }
                                    }
                                }

                                if (bEnablePageNumber)
                                {
                                    double margin = (25) * scaleFactorHor;
                                    System.Windows.Controls.Label label = new System.Windows.Controls.Label();
                                    label.Content = "- " + scrapPage.index + " -";
                                    label.VerticalContentAlignment = VerticalAlignment.Bottom;
                                    label.HorizontalContentAlignment = HorizontalAlignment.Center;
                                    label.FontSize = (13) * scaleFactorHor;
                                    label.Height = ((13) * scaleFactorHor) + 15;
                                    label.Width = sizeLandscape.Width - (margin * 2);

                                    FixedPage.SetLeft(label, label.Height);
                                    FixedPage.SetTop(label, sizeLandscape.Height - label.Height - margin + 15);

                                    fixedPage01.Children.Add(label);
                                }


                                fixedPage01.Measure(sizeLandscape);
                                fixedPage01.Arrange(new Rect(new System.Windows.Point(), sizeLandscape));
                                fixedPage01.UpdateLayout();
                                pageContent01.Child = fixedPage01;
                                saveDoc.Pages.Add(pageContent01);
                                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(pageNo), new IntPtr(nPageTo));
                                ++pageNo;

                            }
                            else
                            {
                                // Landscape page handled by the external converter: the page is
                                // landscape-sized, but each article is drawn turned a further
                                // −90°, and the page number is already in lstRotatedPage.
                                double scaleFactor = (double)pagewidth / (double)scrapPage.nPageSizeHeight;

                                PageContent pageContent01 = new PageContent();
                                FixedPage fixedPage01 = new FixedPage();
                                fixedPage01.Measure(new Size(sizeLandscape.Width, sizeLandscape.Height));
                                fixedPage01.Arrange(new System.Windows.Rect(new System.Windows.Point(), new Size(sizeLandscape.Width, sizeLandscape.Height)));
                                fixedPage01.Background = System.Windows.Media.Brushes.White;
                                fixedPage01.Width = sizeLandscape.Width;
                                fixedPage01.Height = sizeLandscape.Height;

                                foreach (FennevelArticle da in scrapPage.colSortedScrapArticles)
                                {
                                    string _filename = "";
                                    if (da.ArticleTempImagFilePath != "")
                                    {
                                        _filename = da.ArticleTempImagFilePath;
                                    }

                                    if (_filename == "")
                                    {
                                        _filename = da.MakeDefaultScrapImageFile(bEnableHighlight, false, true);
                                    }

                                    System.Threading.Thread.Sleep(10);
                                    GC.Collect();


                                    if (_filename == "")
                                    {

                                    }
                                    else
                                    {
                                        System.Windows.Controls.Image img11 = new System.Windows.Controls.Image();
                                        img11.Source = new ImageSourceConverter().ConvertFromString(_filename) as ImageSource;

                                        Size picturesize = new Size(img11.Source.Width, img11.Source.Height);
                                        double resizeX, resizeY;

                                        // Same resize rule as the portrait branch, but without the
                                        // check on the parent's original size.
                                        if (da.colFennevelArticle.Count > 0)
                                        {
                                            resizeX = da.sizeOnPagePixel.Width / picturesize.Width;
                                            resizeY = da.sizeOnPagePixel.Height / picturesize.Height;
                                        }
                                        else
                                        {
                                            resizeX = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                            resizeY = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                        }

                                        img11.Stretch = Stretch.Fill;
                                        img11.Width = picturesize.Width * scaleFactor * resizeX;
                                        img11.Height = picturesize.Height * scaleFactor * resizeY;

                                        // Position is zero here and comes entirely from the
                                        // translation added after the −90° turn below.
                                        FixedPage.SetLeft(img11, 0);
                                        FixedPage.SetTop(img11, 0);

                                        // transgroup is for the image and transgroup2 for its
                                        // outline; both get the same article rotation so that the
                                        // border follows the image.
                                        TransformGroup transgroup = new TransformGroup();
                                        TransformGroup transgroup2 = new TransformGroup();

                                        
                                        switch (da.nRotateArticle)
                                        {
                                            default:
                                                break;
                                            case 1:
                                                transgroup.Children.Add(new RotateTransform(90));
                                                transgroup2.Children.Add(new RotateTransform(90));
                                                double curImgWidh = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactor;
                                                double curImgHeigth = (0);
                                                transgroup.Children.Add(new TranslateTransform(curImgWidh, curImgHeigth));
                                                transgroup2.Children.Add(new TranslateTransform(curImgWidh, curImgHeigth));
                                                break;
                                            case 2:
                                                transgroup.Children.Add(new RotateTransform(180));
                                                transgroup2.Children.Add(new RotateTransform(180));
                                                double curImgWidh1 = da.ArticleWidthOnPage * scaleFactor;
                                                double curImgHeigth1 = (da.ArticleHeightOnPage + da.dHeadHeightPixel) * scaleFactor;
                                                transgroup.Children.Add(new TranslateTransform(curImgWidh1, curImgHeigth1));
                                                transgroup2.Children.Add(new TranslateTransform(curImgWidh1, curImgHeigth1));
                                                break;
                                            case 3:
                                                transgroup.Children.Add(new RotateTransform(270));
                                                transgroup2.Children.Add(new RotateTransform(270));
                                                double curImgWidh2 = (0);
                                                double curImgHeigth2 = da.ArticleWidthOnPage * scaleFactor;
                                                transgroup.Children.Add(new TranslateTransform(curImgWidh2, curImgHeigth2));
                                                transgroup2.Children.Add(new TranslateTransform(curImgWidh2, curImgHeigth2));
                                                break;
                                        }
                                        //===============add 배경
                                        string strBackground = "";
                                        // The horizontal background is preferred, with the
                                        // vertical one as fallback.
                                        if (scrapPage.scrapPageBackground.strPageHorImagePath != "")
                                        {
                                            strBackground = scrapPage.scrapPageBackground.strPageHorImagePath;
                                        }
                                        else if (scrapPage.scrapPageBackground.strPageVerImagePath != "")
                                        {
                                            strBackground = scrapPage.scrapPageBackground.strPageVerImagePath;
                                        }

                                        if (File.Exists(strBackground))
                                        {
                                            System.Windows.Controls.Image img1t = new System.Windows.Controls.Image();
                                            img1t.Source = new ImageSourceConverter().ConvertFromString(strBackground) as ImageSource;
                                            TransformGroup transgroupBG = new TransformGroup();
                                            transgroupBG.Children.Add(new RotateTransform(-90));

                                            // The background brush is turned −90°, rescaled by the
                                            // page's aspect ratios (width/height and height/width)
                                            // and moved down by the page height, so it fills the
                                            // landscape page.
                                            transgroupBG.Children.Add(new ScaleTransform(fixedPage01.Width / fixedPage01.Height, fixedPage01.Height / fixedPage01.Width));

                                            double curImgWidh3 = (0);
                                            double curImgHeigth3 = fixedPage01.Height;
                                            transgroupBG.Children.Add(new TranslateTransform(curImgWidh3, curImgHeigth3));
                                            fixedPage01.Background = new ImageBrush(img1t.Source) { Transform = transgroupBG };
                                        }
                                        // After its own rotation the image is turned −90° and
                                        // moved so that scrap point (x, y) lands at (y·s,
                                        // pageHeight − x·s). Example: s 0.5, height 793, point
                                        // (100, 40) → (20, 743).
                                        transgroup.Children.Add(new RotateTransform(-90));
                                        double curImgWidh4 = da.pointOnPagePixel.Y * scaleFactor;
                                        double curImgHeigth4 = fixedPage01.Height - (da.pointOnPagePixel.X * scaleFactor);
                                        transgroup.Children.Add(new TranslateTransform(curImgWidh4, curImgHeigth4));
                                        img11.RenderTransform = transgroup;

                                        fixedPage01.Children.Add(img11);

                                        if (bEnableArticleOutline)
                                        {
                                            System.Drawing.Color articleOutlineColor = window.setting.colorArticleOutline;
                                            double articleOutlineThickness = window.setting.fArticleOutlineThickness;
                                            double articleOutlineMargin = window.setting.nArticleOutlineMargin;

                                            System.Windows.Controls.Border border1 = new System.Windows.Controls.Border();
                                            border1.BorderThickness = new System.Windows.Thickness(articleOutlineThickness, articleOutlineThickness, articleOutlineThickness, articleOutlineThickness);
                                            border1.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(articleOutlineColor.A, articleOutlineColor.R, articleOutlineColor.G, articleOutlineColor.B));
                                            border1.Background = null;
                                            // The border uses the same scaled picture size as the
                                            // image, plus 2 and twice the margin.
                                            border1.Width = picturesize.Width * scaleFactor * resizeX + 2 + articleOutlineMargin + articleOutlineMargin;
                                            border1.Height = picturesize.Height * scaleFactor * resizeY + 2 + articleOutlineMargin + articleOutlineMargin;

                                            FixedPage.SetLeft(border1, 0);
                                            FixedPage.SetTop(border1, 0);

                                            // The border's start point is pushed out by 1 plus the
                                            // margin, then moved by 1 plus the margin again, with
                                            // a sign that depends on nRotateArticle.
                                            double curX = (da.pointOnPagePixel.X * scaleFactor) - 1 - articleOutlineMargin;
                                            double curY = fixedPage01.Height - (da.pointOnPagePixel.Y * scaleFactor) + 1 + articleOutlineMargin;
                                            switch (da.nRotateArticle)
                                            {
                                                case 0:
                                                    curX = curX - 1 - articleOutlineMargin;
                                                    curY = curY + 1 + articleOutlineMargin;
                                                    break;
                                                case 1:
                                                    curX = curX - 1 - articleOutlineMargin;
                                                    curY = curY - 1 - articleOutlineMargin;
                                                    break;
                                                case 2:
                                                    curX = curX + 1 + articleOutlineMargin;
                                                    curY = curY - 1 - articleOutlineMargin;
                                                    break;
                                                case 3:
                                                    curX = curX + 1 + articleOutlineMargin;
                                                    curY = curY + 1 + articleOutlineMargin;
                                                    break;
                                            }

                                            transgroup2.Children.Add(new RotateTransform(-90));
                                            transgroup2.Children.Add(new TranslateTransform(curX, curY));
                                            border1.RenderTransform = transgroup2;

                                            fixedPage01.Children.Add(border1);
                                        }
                                    }
                                }
                                // The page number is a TextBlock turned −90° near the right edge;
                                // it spans the page height. Example, s 0.5: width 793 − 13 = 780,
                                // moved to (1122 − 13, 793 − 6.5).
                                if (bEnablePageNumber)
                                {
                                    double margin = (13);
                                    double marginScale = margin * scaleFactor;
                                    System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock();
                                    label.Text = "- " + scrapPage.index + " -";
                                    label.TextAlignment = TextAlignment.Center;
                                    label.FontSize = (13) * scaleFactor;
                                    label.Height = ((13) * scaleFactor) + 12;
                                    label.Width = sizeLandscape.Height - (marginScale * 2);

                                    FixedPage.SetLeft(label, 0);
                                    FixedPage.SetTop(label, 0);

                                    TransformGroup transgroup = new TransformGroup();
                                    transgroup.Children.Add(new RotateTransform(-90));
                                    transgroup.Children.Add(new TranslateTransform(sizeLandscape.Width - margin * scaleFactor - margin * scaleFactor, sizeLandscape.Height - marginScale));
                                    label.RenderTransform = transgroup;

                                    fixedPage01.Children.Add(label);
                                }

                                // An empty landscape page gets a white "_" in the same turned
                                // position, so it still has an element.
                                if (fixedPage01.Children.Count == 0)
                                {
                                    double margin = (13);
                                    double marginScale = margin * scaleFactor;
                                    System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock();
                                    label.Text = "_";
                                    label.TextAlignment = TextAlignment.Center;
                                    label.FontSize = (13) * scaleFactor;
                                    label.Height = ((13) * scaleFactor);
                                    label.Width = sizeLandscape.Height - (marginScale * 2);
                                    label.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff));
                                    FixedPage.SetLeft(label, 0);
                                    FixedPage.SetTop(label, 0);

                                    TransformGroup transgroup = new TransformGroup();
                                    transgroup.Children.Add(new RotateTransform(-90));
                                    transgroup.Children.Add(new TranslateTransform(sizeLandscape.Width - margin * scaleFactor - margin * scaleFactor, sizeLandscape.Height - marginScale));
                                    label.RenderTransform = transgroup;

                                    fixedPage01.Children.Add(label);

                                }

                                fixedPage01.Measure(sizeLandscape);
                                fixedPage01.Arrange(new Rect(new System.Windows.Point(), sizeLandscape));
                                fixedPage01.UpdateLayout();
                                pageContent01.Child = fixedPage01;
                                saveDoc.Pages.Add(pageContent01);
                                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(pageNo), new IntPtr(nPageTo));
                                ++pageNo;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing page is logged and left out of the document; pageNo is not
                        // advanced for it, and the loop goes on.
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        Trace.WriteLine(ex.Message);
                    }
                }

                // When pages need rotating, the driver writes to a temporary name ("out.pdf" →
                // "out_temp.pdf"), and the options are applied again so the new name is used.
                if ((!bUsePaperRotateAPI)&&(lstRotatedPage.Count > 0))
                {
                    filepath = filepath.Replace(".pdf", "_temp.pdf");
                    PDFPrinter["Save.File"] = filepath;
                    PDFPrinter.ApplyOptions((int)PXCOptionContext.capsContextGlobal);
                }

                // The status text is pinned and its address passed in the message; SendMessage
                // returns only after the target handled it, so the pin is freed right after.
                var strPDFSave = GCHandle.Alloc("PDF 처리중입니다.", GCHandleType.Pinned);
                IntPtr pStr_PDFSave = strPDFSave.AddrOfPinnedObject();
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, pStr_PDFSave, IntPtr.Zero);
                strPDFSave.Free();

                // The dialog is never shown; PrintDocument sends the paginated document to the
                // default queue, which is now the driver printer.
                PrintDialog printDialog = new PrintDialog();
                double pageWidth = printDialog.PrintableAreaWidth;
                double pageHeight = printDialog.PrintableAreaHeight;

                printDialog.PrintDocument(saveDoc.DocumentPaginator, "스크랩마스터 5 PDF 저장");

                // The old default printer is restored as soon as the job has been handed over, and
                // the flag cleared so the callbacks and Window_Closing do not restore it again.
                PDFPrinter.RestoreDefaultPrinter();
                bPXCPrinterDefault = false;

                int i = 0;

                if ((!bUsePaperRotateAPI) && (lstRotatedPage.Count > 0))
                {

                    Mouse.OverrideCursor = Cursors.Wait;

                    // Polls for the temporary PDF every 100 ms, up to 100001 times (about 2.8
                    // hours), and waits one more second once it appears.
                    for (i = 0; i <= 100000; i++)
                    {
                        if (File.Exists(filepath))
                        {
                            System.Threading.Thread.Sleep(1000);
                            break;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                        }


                    }

                    // The converter gets its input through the "SavePdf" INI: the temp file path
                    // and the rotated page numbers joined with "_", e.g. pages 1, 3, 4 → "1_3_4_".
                    INI iniData = new INI("SavePdf");

                    iniData.SetString("OPTION", "FilePath", filepath);

                    string _str = "";

                    foreach (int element in lstRotatedPage)
                    {
                        _str += element.ToString() + "_";
                    }

                    iniData.SetString("OPTION", "RotatedPages", _str);

                    // Starts the converter from the application's base folder without waiting for
                    // it; the loop below polls for its result.
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + Path.DirectorySeparatorChar + "PdfConverter.exe");

                    // The final name is the temp name without "_temp"; it is polled every 100 ms
                    // with the same limit and becomes filepath for the wait and open below.
                    string _newfile = filepath.Replace("_temp.pdf", ".pdf");
                    for (i = 0; i <= 100000; i++)
                    {
                        if (File.Exists(_newfile))
                        {
                            System.Threading.Thread.Sleep(100);
                            break;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    filepath = _newfile;
                    Mouse.OverrideCursor = null;
                }

                // Waits again for filepath (the converted final name when pages were rotated)
                // before the file is opened.
                for (i = 0; i <= 100000; i++)
                {
                    // Polls every 200 ms until the final file exists, with the same limit, before
                    // it may be opened.
                    if (File.Exists(filepath))
                    {
                        System.Threading.Thread.Sleep(200);
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(200);
                    }


                }

                // Opens the PDF with its associated application only if OpenFile is set and the
                // file is really there.
                if (bOpenFile)
                {
                    if (File.Exists(filepath))
                    {
                        Process.Start(filepath);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception bPXCPrinterDefault may still be true, so a later printer
                // callback or Window_Closing puts the old default printer back.
                CustomMessageBox.Show("PDF를 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                Trace.WriteLine(ex.Message);
            }

        }
        #endregion

        #region [ SavePdfTable ]
        /// <summary>
        /// Writes a PDF that holds only the contents table, through PDFGenerator. Returns true once
        /// SavePDF and the optional recompression have run; any exception shows a message, closes
        /// the progress window and returns false.
        /// </summary>
        public bool SavePdfTable(string _filepath, bool sukgan_exist, bool gapan_exist)
        {
            string filepath = _filepath;
            bool bResult = false;
            try
            {
                INI iniSetting = new INI("Setting", window.ui.strID);
                int nCompressRatio = iniSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
                bool bPDFUseOrgImageFile = iniSetting.GetBoolean("SaveOption", "PDFUseOrgImageFile", true);
                bool bMoveToTableEnable = iniSetting.GetBoolean("SaveOption", "PDFMoveToTableEnable", false);

                // When PDFUseOrgImageFile is off, the generator writes "x.temp.pdf" first; the
                // recompression pass below writes "x.pdf" and deletes the temp file.
                if (!bPDFUseOrgImageFile)
                {
                    filepath = filepath.Replace(".pdf", ".temp.pdf");
                }
                int nPage = 1;
                SizeF pageSize = PdfPageSize.A4;

                PDFGenerator pdfg = new PDFGenerator(window, pageSize);

                string strMessage = "PDF (목차) 저장중...";
                // The status text is passed as an unmanaged copy made by StringToHGlobalUni.
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);

                int AddPageForTable = pdfg.SaveOnlyPDFTable(sukgan_exist, gapan_exist);

                GC.Collect();
                // nPage moves past the table pages, e.g. 2 table pages → nPage 3.
                nPage = nPage + AddPageForTable;


                string strMessage2 = "PDF (편집 용지) 저장중...";
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage2), IntPtr.Zero);
                // Count of pages before the edit pages, here the table pages only (3 − 1 = 2 in
                // the example above); PDFPageCount restarts at 1.
                window.pdfState.PDFCoverTablePageCount = nPage - 1;
                window.pdfState.PDFPageCount = 1;

                {
                    var strPDFSave = GCHandle.Alloc("PDF 처리중입니다.", GCHandleType.Pinned);
                    IntPtr pStr_PDFSave = strPDFSave.AddrOfPinnedObject();
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, pStr_PDFSave, IntPtr.Zero);
                    strPDFSave.Free();

                    pdfg.SavePDF(filepath, 0);

                    if (!bPDFUseOrgImageFile)
                    {
                        string strMessage3 = "PDF 압축 처리중...";
                        Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, Marshal.StringToHGlobalUni(strMessage3), IntPtr.Zero);

                        //compress>>
                        PdfDocument doc = new PdfDocument(filepath);
                        // With incremental update off, SaveToFile rewrites the whole document
                        // instead of appending changes.
                        doc.FileInfo.IncrementalUpdate = false;
                        foreach (PdfPageBase page in doc.Pages)
                        {
                            try
                            {
                                // Each image on each page is re-encoded at PDFCompressRatio and
                                // swapped in by its index; a failure on one image or page is
                                // traced and leaves the original image in place.
                                System.Drawing.Image[] images = page.ExtractImages();
                                if ((images != null) && (images.Length > 0))
                                {
                                    for (int i = 0; i < images.Length; i++)
                                    {
                                        try
                                        {
                                            System.Drawing.Image img = images[i];
                                            PdfBitmap pdfBitmap = new PdfBitmap(img);
                                            pdfBitmap.Quality = nCompressRatio;

                                            page.ReplaceImage(i, pdfBitmap);

                                            img.Dispose();
                                            pdfBitmap.Dispose();
                                            pdfBitmap = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            Trace.WriteLine(ex.Message);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }

                        // The recompressed document goes to the final name: "x.temp.pdf" →
                        // "x.pdf".
                        doc.SaveToFile(filepath.Replace(".temp.pdf", ".pdf"));
                        doc.Close();

                        try
                        {
                            // Deletes the uncompressed temp file; a failure only gets logged,
                            // since the final PDF is already written.
                            File.Delete(filepath);
                        }
                        catch (Exception ex)
                        {
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    bResult = true;
                }

            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("PDF를 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                // Closes the progress window here, because SaveFile sends no close message after a
                // failed PDF.
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
                Trace.WriteLine(ex.Message);
            }

            return bResult;

        }
        #endregion
        #region [ InitPDFEx ]
        /// <summary>
        /// Makes the driver's printer object once. IsInitPDFEx stays false when it can't be made,
        /// and the save then stops with a message.
        /// </summary>
        private void InitPDFEx()
        {
            try
            {
                // Creation throws when the driver's COM class cannot be made; the catch leaves
                // IsInitPDFEx false.
                PDFPrinter = new CPXCPrinter();
                IsInitPDFEx = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion
        #region [ PDFXChangeDriverCheck ]
        /// <summary>
        /// Checks whether the PDF driver's COM control can be created and, if not, starts the
        /// bundled installer silently.
        /// </summary>
        private void PDFXChangeDriverCheck()
        {
            try
            {
                // The class is looked up by its CLSID; if it cannot be created, the exception is
                // traced and bDriverCheck stays false.
                var driverType = Type.GetTypeFromCLSID(new Guid("24DFB749-780D-41B4-9BE3-8894D202B944"));
                var driverControl = (CPXCControlEx)Activator.CreateInstance(driverType);
                if (driverControl != null)
                {
                    bDriverCheck = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            try
            {
                // The installer runs only if the check failed and its executable sits in the
                // application folder; Process.Start does not wait, so the current save goes on and
                // may still fail in InitPDFEx.
                if (!bDriverCheck)
                {
                    if (File.Exists(window.li.strAppPath + Path.DirectorySeparatorChar + "PDFX5SA_sm.exe"))
                    {
                        System.Diagnostics.Process.Start(window.li.strAppPath + Path.DirectorySeparatorChar + "PDFX5SA_sm.exe", "/VERYSILENT /NORESTART /COMPONENTS=\"pdfSaver,PDF-XChange driver,Help,Languagess\" /PName=\"TelriTix PDF Driver\" /Lang=ko");
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        #endregion

        #region [ SaveAsPdfOnSpire ]
        /// <summary>
        /// Spire route: PDFGenerator receives cover, contents table and each scrap page in range
        /// with its articles, then SavePDF writes the file, optionally followed by an image
        /// recompression pass. Returns true only when every article placement succeeded and no
        /// exception escaped; otherwise it closes the progress window and returns false.
        /// </summary>
        private bool SaveAsPdfOnSpire(string _filepath, IntPtr send_param, bool sukgan_exist, bool gapan_exist)
        {
            string filepath = _filepath;
            bool bResult = false;
            try
            {
                INI iniSetting = new INI("Setting", window.ui.strID);
                bool bEnableHighlight = iniSetting.GetBoolean("SaveOption", "EnableHighlight", true);
                bool bEnableArticleOutline = iniSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);
                bool bEnableSaveCover = iniSetting.GetBoolean("SaveOption", "EnableSaveCover", true);
                bool bEnableSaveTable = iniSetting.GetBoolean("SaveOption", "EnableSaveTable", true);
                bool bEnablePageNumber = iniSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
                int nPaperSize = iniSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
                int nCompressRatio = iniSetting.GetInteger("SaveOption", "PDFCompressRatio", 100);
                bool bPDFUseOrgImageFile = iniSetting.GetBoolean("SaveOption", "PDFUseOrgImageFile", true);
                int nPageFrom = iniSetting.GetInteger("SaveOption", "SavePageFrom", 1);
                int nPageTo = iniSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);
                bool bUsePaperRotateAPI = iniSetting.GetBoolean("SaveOption", "PaperRotateUseAPI", true);
                bool bEnableTextBoxToImage = iniSetting.GetBoolean("SaveOption", "EnableTextBoxToImage", false);
                bool bPDFHeaderMerge = iniSetting.GetBoolean("SaveOption", "PDFHeaderMerge", false);
                bool bPDFBookmarkMake = iniSetting.GetBoolean("SaveOption", "PDFBookmarkMake", false);
                bool bPDFUseHighResImage = iniSetting.GetBoolean("SaveOption", "PDFUseHighResImage", false);
                bool bMoveToTableEnable = iniSetting.GetBoolean("SaveOption", "PDFMoveToTableEnable", false);
                bool bOpenFile = iniSetting.GetBoolean("SaveOption", "OpenFile", false);

                // With PDFUseOrgImageFile off, the output goes to the temp name first: "scrap.pdf"
                // → "scrap.temp.pdf".
                if (!bPDFUseOrgImageFile)
                {
                    filepath = filepath.Replace(".pdf", ".temp.pdf");
                    // A retry after running out of memory merges into this name, and only a
                    // ".temp.pdf" output is recompressed by the merge.
                    window.pdfState.PDFFilePath = filepath;
                }

                // Paper modes 0, 1 and 2 become Spire's A4, B4 and A3; any other value keeps A4.
                int pdfSizeMode = nPaperSize;

                int nPage = 1;
                SizeF pageSize = Spire.Pdf.PdfPageSize.A4;
                switch (pdfSizeMode)
                {
                    case 0:
                        pageSize = PdfPageSize.A4;
                        break;
                    case 1:
                        pageSize = PdfPageSize.B4;
                        break;
                    case 2:
                        pageSize = PdfPageSize.A3;
                        break;
                }

                // The generator adds pages in call order: cover, table pages, then edit pages.
                PDFGenerator pdfg = new PDFGenerator(window, pageSize);

                if (bEnableSaveCover)
                {

                    string strMessage = "PDF (표지) 저장중...";
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);
                    pdfg.PlaceCover(bEnableTextBoxToImage, bPDFBookmarkMake, sukgan_exist, gapan_exist);
                    GC.Collect();
                    // nPage is one more than the number of pages added so far; the cover makes it
                    // 2.
                    nPage++;
                }

                // moveIndex stays −1 unless table pages were added and PDFMoveToTableEnable is on;
                // it is then nPage − 1 at that moment, i.e. 1 with a cover and 0 without, and is
                // passed to every article placement.
                int moveIndex = -1;
                if (bEnableSaveTable)
                {

                    string strMessage = "PDF (목차) 저장중...";
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);
                    int AddPageForTable = pdfg.AddScrapTablePage(bPDFBookmarkMake, sukgan_exist, gapan_exist);
                    if (AddPageForTable > 0)
                    {
                        if (bMoveToTableEnable)
                        {
                            moveIndex = nPage - 1; //목차 바로 전페이지(표지)
                        }
                    }
                    GC.Collect();
                    nPage = nPage + AddPageForTable;
                }

                string strMessage2 = "PDF (편집 용지) 저장중...";
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage2), IntPtr.Zero);
                // Pages before the edit pages (cover plus table). PDFPageCount then serves as the
                // one-based scrap page position in the range check.
                window.pdfState.PDFCoverTablePageCount = nPage-1;
                window.pdfState.PDFPageCount = 1;
                // Progress total is the range size, e.g. pages 3 to 7 → 5; IterationCnt counts the
                // pages actually written.
                int TotalPageCnt = nPageTo - nPageFrom + 1;
                int IterationCnt = 1;
                int IterationPageNum = 1;

                bool bProcessStop = false;

                foreach (ScrapPage scrapPage in scrapData.colScrapPage)
                {
                    if (bProcessStop)
                        break;

                    // Pages outside the range still advance PDFPageCount, so it always matches the
                    // page's position in colScrapPage.
                    if (nPageFrom > window.pdfState.PDFPageCount || nPageTo < window.pdfState.PDFPageCount)
                    {
                        window.pdfState.PDFPageCount++;
                        continue;
                    }

                    // The page is added before its articles are placed on it.
                    pdfg.AddPage(scrapPage);

                    try
                    {
                        foreach (FennevelArticle da in scrapPage.colSortedScrapArticles)
                        {
                            // With PDFHeaderMerge, every article except text boxes is drawn by the
                            // direct-draw placement; text boxes always use the normal placement.
                            if (bPDFHeaderMerge && da.ParentArticle.nArticleMode != ArticleMode.TextBoxArticle)
                            {
                                // A false return from a placement stops everything: the inner loop
                                // breaks here and the outer loop breaks at its next pass.
                                bProcessStop = !(pdfg.PlaceFennevelArticleOnPageDirectDraw(da, scrapPage, bEnableHighlight, bEnableArticleOutline, bEnablePageNumber, bEnableTextBoxToImage, bPDFBookmarkMake, window.setting,
                                    filepath, 0, IterationPageNum, scrapData.colScrapPage.Count, bPDFUseHighResImage, moveIndex));
                            }
                            else
                            {
                                bProcessStop = !(pdfg.PlaceFennevelArticleOnPage(da, scrapPage, bEnableHighlight, bEnableArticleOutline, bEnablePageNumber, bEnableTextBoxToImage, bPDFBookmarkMake, window.setting,
                                    filepath, 0, IterationPageNum, scrapData.colScrapPage.Count, bPDFUseHighResImage, moveIndex));
                            }

                            if (bProcessStop)
                            {
                                break;
                            }

                            // IterationPageNum counts placed articles across the whole document,
                            // not pages.
                            IterationPageNum++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        Trace.WriteLine(ex.Message);
                        // After an exception, continue skips the counter updates below, so
                        // PDFPageCount, IterationCnt and nPage are not advanced for this page.
                        continue;
                    }

                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(IterationCnt), new IntPtr(TotalPageCnt));
                    window.pdfState.PDFPageCount++;
                    IterationCnt++;
                    nPage++;
                }

            // Saving and recompression happen only when no placement asked to stop.
            if (!bProcessStop)
            {
                string strMessage = "PDF 처리중입니다.";
                var strAlias1 = GCHandle.Alloc(strMessage, GCHandleType.Pinned);
                IntPtr pStr1 = strAlias1.AddrOfPinnedObject();
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, pStr1, IntPtr.Zero);
                strAlias1.Free();
                // Writes to filepath, which is the ".temp.pdf" name when recompression follows.
                pdfg.SavePDF(filepath, 0);

                if (!bPDFUseOrgImageFile)
                {
                    string strMessage3 = "PDF 압축 처리중...";
                    var strAlias2 = GCHandle.Alloc(strMessage3, GCHandleType.Pinned);
                    IntPtr pStr2 = strAlias2.AddrOfPinnedObject();
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF, pStr2, IntPtr.Zero);
                    strAlias2.Free();
                    //compress>>
                    PdfDocument doc = new PdfDocument(filepath);
                    // Same recompression as SavePdfTable: every page image is re-encoded at
                    // PDFCompressRatio, the result saved under the final name, and the temp file
                    // deleted.
                    doc.FileInfo.IncrementalUpdate = false;
                    foreach (PdfPageBase page in doc.Pages)
                    {
                        try
                        {
                            System.Drawing.Image[] images = page.ExtractImages();
                            if ((images != null) && (images.Length > 0))
                            {
                                for (int i = 0; i < images.Length; i++)
                                {
                                    try
                                    {
                                        System.Drawing.Image img = images[i];
                                        PdfBitmap pdfBitmap = new PdfBitmap(img);
                                        pdfBitmap.Quality = nCompressRatio;

                                        page.ReplaceImage(i, pdfBitmap);

                                        img.Dispose();
                                        pdfBitmap.Dispose();
                                        pdfBitmap = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLine(ex.Message);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }

                    doc.SaveToFile(filepath.Replace(".temp.pdf", ".pdf"));
                    doc.Close();

                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        Trace.WriteLine(ex.Message);
                    }

                }
                bResult = true;
            }
            else
            {
                // A stopped run closes the progress window here, and bResult stays false.
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show("PDF를 정상적으로 저장하지 못했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
                Trace.WriteLine(ex.Message);
            }
           
            return bResult;
        }
        #endregion
        #region [ SaveAsHML ]
        /// <summary>
        /// Builds an HML document: an optional cover image, an optional contents table, and one
        /// page per scrap page in range with its background, article images and text boxes. An
        /// existing target is deleted first; if any page or article fails, no file is written and
        /// false is returned.
        /// </summary>
        private bool SaveAsHML(string filepath, bool sukgan_exist, bool gapan_exist)
        {
            INI iniSetting = new INI("Setting", window.ui.strID);
            bool bEnableHighlight = iniSetting.GetBoolean("SaveOption", "EnableHighlight", true);
            bool bEnableArticleOutline = iniSetting.GetBoolean("SaveOption", "EnableArticleOutline", true);
            bool bEnableSaveCover = iniSetting.GetBoolean("SaveOption", "EnableSaveCover", true);
            bool bEnableSaveTable = iniSetting.GetBoolean("SaveOption", "EnableSaveTable", true);
            bool bEnablePageNumber = iniSetting.GetBoolean("SaveOption", "EnablePageNumber", true);
            int nPaperSize = iniSetting.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
            // HML uses its own compression key, default 90, clamped to 5..100 below (120 → 100, 2
            // → 5).
            int nCompressRatio = iniSetting.GetInteger("SaveOption", "HWPCompressRatio", 90);
            int nPageFrom = iniSetting.GetInteger("SaveOption", "SavePageFrom", 1);
            int nPageTo = iniSetting.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);

            bool bFirstPageTableInsert = iniSetting.GetBoolean("SaveOption", "FirstPageTableInsert", false);
            // HWPUseHighResImage turns on high-resolution images for online articles (bHighResImage below).
            bool bUseHighResImage = iniSetting.GetBoolean("SaveOption", "HWPUseHighResImage", false);

            bool bOpenFile = iniSetting.GetBoolean("SaveOption", "OpenFile", false);

            int nScrapOrient = iniSetting.GetInteger("SaveOption", "PageOrient", 1);


            // Turns the one-based SavePageFrom into a zero-based start; SavePageTo, capped at the
            // page count, is the exclusive end. Example: From 2, To 4 → k = 1, 2, 3, which are
            // pages 2 to 4.
            nPageFrom = nPageFrom - 1;
            if (nPageFrom < 0) nPageFrom = 0;
            if (nPageTo > scrapData.colScrapPage.Count) nPageTo = scrapData.colScrapPage.Count;



            int nPaperSizeType = nPaperSize;
            int nImgCompressRatio = nCompressRatio;
            if (nImgCompressRatio > 100) nImgCompressRatio = 100; else if (nImgCompressRatio < 5) nImgCompressRatio = 5;

            {
                // A file that cannot be deleted stops the save with a message naming the text
                // after the last backslash.
                if (File.Exists(filepath))
                {
                    // 기존에 파일이 존재하면 삭제
                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    if (File.Exists(filepath))
                    {
                        string filename = filepath.Substring((filepath.LastIndexOf('\\') + 1));
                        CustomMessageBox.Show("'" + filename + "' 파일을 삭제할 수 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK);
                        return false;
                    }
                }
            }
            FileGenerator.HMLGenerator _hml = new FileGenerator.HMLGenerator(window);
            _hml.m_nPageSize = nPaperSizeType;

            // Page dimensions for modes 0, 1 and 2; any other mode keeps the mode-0 values.
            int pagewidth = 59528;
            int pageheight = 84188;
            if (nPaperSizeType == 0)
            {
                pagewidth = 59528;
                pageheight = 84188;
            }
            else if (nPaperSizeType == 1)
            {
                pagewidth = 72852;
                pageheight = 103180;
            }
            else if (nPaperSizeType == 2)
            {
                pagewidth = 84188;
                pageheight = 119052;
            }

            List<string> lstFalsePages = new List<string>();
            List<string> lstFalseArticles = new List<string>();

            try
            {
                ///<<<<<<< 표지 포멧 >>>>>>
                if (bEnableSaveCover)
                {

                        // The cover window is built off-screen, polled until bInitWindow for up to
                        // about 100 s, then captured.
                        string strMessage = "HWP (표지) 저장중...";
                        Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);

                        CoverEditWindow _tmpCover = new CoverEditWindow(window, false);
                        _tmpCover.WindowStartupLocation = WindowStartupLocation.Manual;
                        _tmpCover.Left = -2000;
                        _tmpCover.Top = -2000;
                        _tmpCover.Show();

                        for (int i = 0; i <= 1000; ++i)
                        {
                            if (_tmpCover.bInitWindow)
                                break;

                            Thread.Sleep(100);
                        }

                        int orient = 0;
                        // orient, reported by the cover renderer, becomes the orientation of the
                        // cover page.
                        RenderTargetBitmap rtb = _tmpCover.DrawOnRenderTargetBitmap(2, out orient);
                        _tmpCover.Close();
                        _tmpCover = null;

                        string strTempPath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID());

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.QualityLevel = 80;
                        encoder.Frames.Add(BitmapFrame.Create(rtb));
                        using (Stream stm = File.Create(strTempPath))
                        {
                            encoder.Save(stm);
                        }

                        // The pixel size is read before the bitmap is released, because AddImg
                        // needs it.
                        int width = rtb.PixelWidth;
                        int height = rtb.PixelHeight;

                        rtb = null;
                        GC.Collect();



                        FileGenerator.HMLGenerator.cHMLPage coverHMLPage = new FileGenerator.HMLGenerator.cHMLPage(orient,
                            pagewidth, pageheight, false, 0, 0, 0, 0, 0, _hml);

                        // The cover image fills the whole page rectangle.
                        coverHMLPage.AddImg(strTempPath, new System.Windows.Rect(0, 0, (double)coverHMLPage.m_nWidth, (double)coverHMLPage.m_nHeight),
                            width, height, "jpg", false, false, "", 0);

                        _hml.m_vtPages.Add(coverHMLPage);
                    
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "SaveAsHML cover Error : " + ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }

            try
            {
                ///<<<<<<< 목차 포멧 >>>>>>

                if (bEnableSaveTable)
                {
                    string strMessage = "HWP (목차) 저장중...";
                    Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);
                    // The table is always built with false here, while its page orientation
                    // follows PageOrient: 1 → 0, any other value → 1.
                    scrapData.MakeContentsTable(false);

                    int nTableBaseWidth = 0;
                    ScrapPage firstPage = scrapData.colScrapPage[0];
                    // The table's base width is the first page's width when that page's rotation
                    // matches the chosen orientation, and its height otherwise. Example:
                    // PageOrient 1 wants nRotate 0, so a first page with nRotate 0 gives its
                    // width.
                    if (firstPage.nRotate == (nScrapOrient.Equals(1) ? 0 : 1))
                    {
                        nTableBaseWidth = firstPage.nPageSizeWidth;
                    }
                    else
                    {
                        nTableBaseWidth = firstPage.nPageSizeHeight;
                    }

                    FileGenerator.HMLGenerator.cHMLPage tableHMLPage = new FileGenerator.HMLGenerator.cHMLPage(nScrapOrient.Equals(1) ? 0 : 1, pagewidth, pageheight, true, nTableBaseWidth, firstPage.OffsetLeftTop.Width, firstPage.OffsetLeftTop.Height, firstPage.OffsetRightBottom.Width, firstPage.OffsetRightBottom.Height, _hml);

                    // MakePages fills the table page; it takes the page by ref, so it may also
                    // hand back a different object, and whatever it leaves there is added.
                    scrapData.ScrapContentsTable.MakePages(ref tableHMLPage, _hml, sukgan_exist, gapan_exist);

                    _hml.m_vtPages.Add(tableHMLPage);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, "SaveAsHML table Error : " + ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                // A table failure shows a warning and the save goes on without a table.
                CustomMessageBox.Show("목차를 만들지 못해 목차 없이 저장합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            {
                string strMessage = "HWP (편집 용지) 저장중...";
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_CHANGE_STATUS_MESSAGE, Marshal.StringToHGlobalUni(strMessage), IntPtr.Zero);


                // Progress total for the page loop.
                int cnt = nPageTo - nPageFrom + 1;
                int PrintIndex = 1;
                for (int k = nPageFrom; k < nPageTo; k++)
                {
                    ScrapPage scrapPage = scrapData.colScrapPage[k];

                    try
                    {
                        // Each HML page takes the scrap page's rotation, width and offsets;
                        // docScale below maps scrap pixels into the page's width.
                        FileGenerator.HMLGenerator.cHMLPage hmlPage = new FileGenerator.HMLGenerator.cHMLPage(scrapPage.nRotate, pagewidth, pageheight, true, scrapPage.nPageSizeWidth, scrapPage.OffsetLeftTop.Width, scrapPage.OffsetLeftTop.Height, scrapPage.OffsetRightBottom.Width, scrapPage.OffsetRightBottom.Height, _hml);

                        string _bg_filename = "";

                        try
                        {
                            {
                                _bg_filename = "";
                                // Background choice matches the PDF path: horizontal first on
                                // rotated pages, vertical first otherwise.
                                if (scrapPage.nRotate != 0)
                                {
                                    if (scrapPage.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        _bg_filename = scrapPage.scrapPageBackground.strPageHorImagePath;
                                    }
                                    else if (scrapPage.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        _bg_filename = scrapPage.scrapPageBackground.strPageVerImagePath;
                                    }
                                }
                                else
                                {
                                    if (scrapPage.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        _bg_filename = scrapPage.scrapPageBackground.strPageVerImagePath;
                                    }
                                    else if (scrapPage.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        _bg_filename = scrapPage.scrapPageBackground.strPageHorImagePath;
                                    }
                                }
                                
                                if (_bg_filename != "")
                                {

                                    if (System.IO.File.Exists(_bg_filename))
                                    {
                                        // The background is re-encoded to a temp JPEG at quality
                                        // 90 and added full-page with the page's rotation, and
                                        // only if its width and height are positive.
                                        Bitmap bg = new Bitmap(_bg_filename);
                                        int w = 0;
                                        int h = 0;
                                        if (bg != null)
                                        {
                                            w = bg.Width;
                                            h = bg.Height;

                                            ImageCodecInfo jgpEncoder = ImageTools.GetEncoderInfo("image/jpeg");
                                            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

                                            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 90L);

                                            EncoderParameters myEncoderParameters = new EncoderParameters(1);
                                            myEncoderParameters.Param[0] = myEncoderParameter;

                                            string filenametmp = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + (new Util().MakeGUID()) + ".jpg";
                                            if (File.Exists(filenametmp))
                                            {
                                                File.Delete(filenametmp);
                                            }

                                            bg.Save(filenametmp, jgpEncoder, myEncoderParameters);
                                            bg.Dispose();
                                            bg = null;
                                            if (w > 0 && h > 0)
                                            {
                                                hmlPage.AddImg(filenametmp, new System.Windows.Rect(0, 0, pagewidth, pageheight),
                                                   w, h, "jpg", true, false, "",scrapPage.nRotate);
                                            }
                                        }
                                    }
                                }
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, "SaveAsHML cover Error : " + ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                        }

                        // For the user ID "archives", the top margin shrinks by 1300 when it is
                        // larger than that, and a line "title [media date]" from the first article
                        // opens the page, the date cut to 10 characters.
                        if (window.ui.strID == "archives")
                        {
                            if (hmlPage.m_nMargin_Top > 1300)
                            {
                                hmlPage.m_nMargin_Top -= 1300;
                            }

                            if (scrapPage.colSortedScrapArticles.Count > 0)
                            {
                                FennevelArticle firstArticle = scrapPage.colSortedScrapArticles[0];
                                string firstdate = firstArticle.date;

                                if (firstdate.Length > 10)
                                    firstdate = firstdate.Substring(0, 10);

                                hmlPage.AddTextToPara(firstArticle.title + " [" + firstArticle.medianame + " " + firstdate + "]");
                            }
                        }

                        // Scale from scrap page pixels to HML page width. Example: m_nWidth 50000
                        // and page width 1000 → 50.
                        double docScale = (double)hmlPage.m_nWidth / (double)scrapPage.nPageSizeWidth;

                        // With FirstPageTableInsert, the page whose index parses to 1 gets the
                        // first-page form.
                        if(bFirstPageTableInsert && int.Parse(scrapPage.index) == 1)
                        {
                            hmlPage.AddGardetorFirstPageForm();

                        }


                        foreach (FennevelArticle da in scrapPage.colSortedScrapArticles)
                        {
                            bool bHighResImage = false;
                            // High-resolution images are used only for online articles, and only
                            // with HWPUseHighResImage on.
                            if (bUseHighResImage && da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle) bHighResImage = true;

                            // An empty file name skips the article without marking it as failed.
                            string filename = da.MakeDefaultScrapImageFile(bEnableHighlight, false, true, bHighResImage, nImgCompressRatio);

                            System.Threading.Thread.Sleep(10);
                            GC.Collect();
                            if (filename == "")
                            {

                            }
                            else
                            {
                                // Image size comes from the article, the doubled size when high
                                // resolution is used, and is read from the file itself if either
                                // side is zero.
                                System.Windows.Size da_size = da.ScrapImageSize;
                                if (bHighResImage)
                                {
                                    da_size = da.ScrapImageSizeX2;
                                }

                                if(da_size.Width == 0 || da_size.Height == 0)
                                {
                                    using (var img = System.Drawing.Image.FromFile(filename))
                                    {
                                        da_size = new System.Windows.Size(img.Width, img.Height);
                                    }
                                }

                                double resizeX, resizeY;
                                System.Windows.Rect articleRect;


                                // Resize factors follow the PDF path, but in high-resolution mode
                                // they are always relative to the image, with the header height
                                // added to the on-page height.
                                if (da.colFennevelArticle.Count > 0)
                                {
                                    resizeX = da.sizeOnPagePixel.Width / da_size.Width;
                                    resizeY = da.sizeOnPagePixel.Height / da_size.Height;
                                }
                                else
                                {
                                    if (!bHighResImage)
                                    {
                                        resizeX = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                        resizeY = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                    }
                                    else
                                    {
                                        resizeX = da.sizeOnPagePixel.Width / da_size.Width;
                                        resizeY = (da.sizeOnPagePixel.Height + da.HeaderHeightPixel) / da_size.Height;
                                    }

                                }

                                // The article rectangle is its point times docScale, sized image
                                // size × resize × docScale. Example: on-page width 300, image 600
                                // → resizeX 0.5, and with docScale 50 the width is 600 × 0.5 × 50
                                // = 15000.
                                articleRect = new System.Windows.Rect(da.pointOnPagePixel.X * docScale, da.pointOnPagePixel.Y * docScale, da_size.Width * docScale * resizeX, (da_size.Height) * resizeY * docScale);




                                // Text boxes become HML text rather than images: alignment codes
                                // 0, 1, 2 stand for left/top, centre, right/bottom.
                                if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                                {
                                    int htmlAlign = 0;
                                    if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Right)
                                    {
                                        htmlAlign = 2;
                                    }
                                    else if (da.ParentArticle.alignHorTBTextBox == System.Windows.HorizontalAlignment.Center)
                                    {
                                        htmlAlign = 1;
                                    }

                                    int htmlVerAlign = 0;
                                    if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Bottom)
                                    {
                                        htmlVerAlign = 2;
                                    }
                                    else if (da.ParentArticle.alignVerTBTextBox == System.Windows.VerticalAlignment.Center)
                                    {
                                        htmlVerAlign = 1;
                                    }


                                    string TBBorderLine = "None";
                                    int htmlBorderLineThickness = 75;
                                    // Border thickness 1 to 5 maps to 75 × n with a "Solid" line;
                                    // any other value means "None".
                                    if (da.ParentArticle.dTBBorderLineThickness == 1)
                                    {
                                        htmlBorderLineThickness = 75;
                                        TBBorderLine = "Solid";
                                    }
                                    else if (da.ParentArticle.dTBBorderLineThickness == 2)
                                    {
                                        htmlBorderLineThickness = 150;
                                        TBBorderLine = "Solid";
                                    }
                                    else if (da.ParentArticle.dTBBorderLineThickness == 3)
                                    {
                                        htmlBorderLineThickness = 225;
                                        TBBorderLine = "Solid";
                                    }
                                    else if (da.ParentArticle.dTBBorderLineThickness == 4)
                                    {
                                        htmlBorderLineThickness = 300;
                                        TBBorderLine = "Solid";
                                    }
                                    else if (da.ParentArticle.dTBBorderLineThickness == 5)
                                    {
                                        htmlBorderLineThickness = 375;
                                        TBBorderLine = "Solid";
                                    }


                                    DateTime targetArticleDate = DateTime.Today;

                                    string textBoxString = da.ParentArticle.GetTextBoxArticleString("", da, false);
                                    // The font size is scaled by docScale / 100, e.g. 12 × 50 /
                                    // 100 = 6.
                                    hmlPage.AddText(articleRect, da.ParentArticle.ftTBFont.Name, textBoxString, da.ParentArticle.colTBText.R, da.ParentArticle.colTBText.G, da.ParentArticle.colTBText.B,
                                        da.ParentArticle.ftTBFont.Bold, da.ParentArticle.ftTBFont.Italic, false, (da.ParentArticle.ftTBFont.Size * docScale) / 100.0,
                                        htmlAlign, htmlVerAlign,
                                        TBBorderLine, htmlBorderLineThickness,
                                        da.ParentArticle.colTBBorder.R, da.ParentArticle.colTBBorder.G, da.ParentArticle.colTBBorder.B);

                                }
                                else if (!hmlPage.AddImg(filename, articleRect,
                                    (int)da_size.Width, (int)da_size.Height, "png", false, bEnableArticleOutline, (new XmlUtil()).XMLCharacterEscape(da.ParentArticle.strUserMakeArticleLinkURL), da.nRotateArticle))
                                {
                                    // If AddImg rejects an image, its page index is recorded once
                                    // and the article title is recorded; either list being
                                    // non-empty fails the save after the loop.
                                    if (lstFalsePages.IndexOf(scrapPage.index) == -1)
                                    {
                                        lstFalsePages.Add(scrapPage.index);
                                    }

                                    lstFalseArticles.Add(da.title);
                                }
                            }


                        }

                        // Page numbering starts at the parsed page index.
                        if (bEnablePageNumber)
                        {
                            hmlPage.m_bStartPageNum = true;
                            hmlPage.m_nPageNum = int.Parse(scrapPage.index);

                        }
                        _hml.m_vtPages.Add(hmlPage);

                        // Progress is PrintIndex against cnt, advanced only for pages that were
                        // added.
                        Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_UPDATE_PROGRESSBAR, new IntPtr(PrintIndex), new IntPtr(cnt));
                        PrintIndex++;


                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        // A page that throws is recorded as failed and not added to the document.
                        if (lstFalsePages.IndexOf(scrapPage.index) == -1)
                        {
                            lstFalsePages.Add(scrapPage.index);
                        }

                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "SaveAsHML page Error : " + ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                    }
                }

                // Any failed page or article shows a message and returns false; Generate is never
                // called, so no file is written.
                if (lstFalsePages.Count > 0)
                {

                    CustomMessageBox.Show("일부 기사 및 페이지가 정상적으로 저장되지 않습니다. 스크랩마스터 재시작 후 다시 시도해 보시기 바랍니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Hand);

                    return false;
                }

                // Writes the collected pages to filepath and returns the generator's result.
                return _hml.Generate(filepath);
            }
        }
        #endregion

        #region [ SaveArticleListAsHML ]
        /// <summary>
        /// Writes an HML holding only the contents table, on a portrait page of the given paper
        /// size. A table failure is traced and returns false without writing the file.
        /// </summary>
        public bool SaveArticleListAsHML(string filepath, int papersize, bool sukgan_exist, bool gapan_exist)
        {
            int nPaperSize = papersize;

            {
                // Deletes an existing target first, and stops with a message if the file is still
                // there.
                if (File.Exists(filepath))
                {
                    // 기존에 파일이 존재하면 삭제
                    try
                    {
                        File.Delete(filepath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    if (File.Exists(filepath))
                    {
                        string filename = filepath.Substring((filepath.LastIndexOf('\\') + 1));
                        CustomMessageBox.Show("'" + filename + "' 파일을 삭제할 수 없습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK);
                        return false;
                    }
                }
            }
            FileGenerator.HMLGenerator _hml = new FileGenerator.HMLGenerator(window);
            _hml.m_nPageSize = nPaperSize;

            // Page dimensions per paper mode, as in SaveAsHML; any other mode keeps the mode-0
            // values.
            int pagewidth = 59528;
            int pageheight = 84188;
            if (nPaperSize == 0)
            {
                pagewidth = 59528;
                pageheight = 84188;
            }
            else if (nPaperSize == 1)
            {
                pagewidth = 72852;
                pageheight = 103180;
            }
            else if (nPaperSize == 2)
            {
                pagewidth = 84188;
                pageheight = 119052;
            }

            try
            {
                scrapData.MakeContentsTable(false);
                ///<<<<<<< 목차 포멧 >>>>>>

                FileGenerator.HMLGenerator.cHMLPage hmlPage = new FileGenerator.HMLGenerator.cHMLPage(0,
                    pagewidth, pageheight, false, 0, 0, 0, 0, 0, _hml);

                // MakePages fills the single portrait page by ref, which is then the only page of
                // the document.
                scrapData.ScrapContentsTable.MakePages(ref hmlPage, _hml, sukgan_exist, gapan_exist);

                _hml.m_vtPages.Add(hmlPage);
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return _hml.Generate(filepath);
        }
        #endregion
        #region [ 페이지 저장 ]
        private void prn_OnStartPage(int JobID, int nPageNumber)
        {
        }

        private void prn_OnEndPage(int JobID, int nPageNumber)
        {
        }

        private void prn_OnEndDoc(int JobID, int nOK)
        {
        }

        /// <summary>
        /// After a driver error, the old default printer comes back, once, while the flag is set.
        /// </summary>
        private void prn_OnError(int JobID, int dwErrorCode)
        {
            if (bPXCPrinterDefault)
            {
                PDFPrinter.RestoreDefaultPrinter();
                bPXCPrinterDefault = false;
            }
        }

        private void prn_OnDocSpooled(int JobID, string lpszDocName, string lpszAppName)
        {
        }

        /// <summary>
        /// Once the driver reports the file as saved, the default printer is restored, if that has
        /// not already been done.
        /// </summary>
        private void prn_OnFileSaved(int JobID, string lpszFileName)
        {

            if (bPXCPrinterDefault)
            {
                PDFPrinter.RestoreDefaultPrinter();
                bPXCPrinterDefault = false;
            }
        }

        private void prn_OnStartDoc(int JobID, string lpszDocName, string lpszAppName)
        {
        }
        #endregion

        #region [ 5mz 생성 ]
        /// <summary>
        /// Scans the application's open windows on each access and returns the first MainWindow, or
        /// null if none is open.
        /// </summary>
        private static MainWindow mainWnd
        {
            get
            {
                foreach (object wnd in System.Windows.Application.Current.Windows)
                {
                    if (wnd is MainWindow)
                    {
                        return (MainWindow)wnd;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the whole project as XML: root "Fennevel" with version, then "Scrap" holding
        /// groups, lists, the project box, canvas, pages and subtitles. Any exception returns false
        /// and leaves a partial file or none.
        /// </summary>
        public static bool XmlSaveTo5mf(string strFilePath, bool bIsBackUp = false)
        {
            try
            {
                XmlUtil cXmlUtil = new XmlUtil();

                XmlDocument objXmlDoc = new XmlDocument();

                XmlProcessingInstruction objXmlPrcIns = objXmlDoc.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");

                objXmlDoc.AppendChild(objXmlPrcIns);

                objXmlDoc.AppendChild(objXmlDoc.CreateElement("Fennevel"));

                // The version element goes directly under the root, before the "Scrap" node.
                cXmlUtil.ParentNodeToAddXmlNodeElement("version", "1.0.0.0", objXmlDoc.DocumentElement, objXmlDoc);

                XmlNode rootNode;

                rootNode = objXmlDoc.CreateNode(XmlNodeType.Element, "Scrap", null);

                ////스크랩그룹 (Not Initial Value)
                XmlNode scrapGroupData;

                // Only the names of the groups are written here, one strName element per group.
                scrapGroupData = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapGroup", null);

                foreach (ScrapGroup group in mainWnd.scrapData.colScrapGroup)
                {
                    cXmlUtil.ParentNodeToAddXmlNodeElement("strName", group.strName, scrapGroupData, objXmlDoc);
                }

                rootNode.AppendChild(scrapGroupData);

                //// 스크랩리스트 (List<ScrapGroup>)

                XmlNode scrapListData;
                scrapListData = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapList", null);

                // The articles of every group go into one flat ScrapList node, in group order.
                foreach (ScrapGroup group in mainWnd.scrapData.colScrapGroup)
                {
                    foreach (Article artileData in group.colScrapArticle)
                    {
                        cXmlUtil.ParentNodeToAddArticle(artileData, scrapListData, objXmlDoc);
                    }
                }
                rootNode.AppendChild(scrapListData);

                //// 스크랩임시(프로젝트)창 (List<Article>)
                XmlNode ScrapTempBox;
                ScrapTempBox = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapTempBox", null);
                foreach (Article artileData in mainWnd.scrapData.colScrapTempBoxArticle)
                {
                    cXmlUtil.ParentNodeToAddArticle(artileData, ScrapTempBox, objXmlDoc);
                }

                rootNode.AppendChild(ScrapTempBox);

                //// 스크랩 임시(프로젝트) 기사 List<FennevelArticle>

                XmlNode ScrapTempBoxFennevelArticle;
                ScrapTempBoxFennevelArticle = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapTempBoxFennevelArticle", null);

                foreach (FennevelArticle fennevelArticle in mainWnd.scrapData.colScrapTempBoxFennevelArticle)
                {
                    // bIsBackUp is passed through to each placed-article writer.
                    cXmlUtil.ParentNodeToAddFennevelArticle(fennevelArticle, ScrapTempBoxFennevelArticle, objXmlDoc, bIsBackUp);
                }
                rootNode.AppendChild(ScrapTempBoxFennevelArticle);

                //// 스크랩임시공간 > 스크랩마스터캔버스페이지 기사 List<FennevelArticle>
                XmlNode ScrapCanvas;
                ScrapCanvas = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapCanvas", null);

                foreach (FennevelArticle onFennevelArticle in mainWnd.scrapData.colOnScrapCanvasArticle)
                {
                    cXmlUtil.ParentNodeToAddFennevelArticle(onFennevelArticle, ScrapCanvas, objXmlDoc, bIsBackUp);
                }

                rootNode.AppendChild(ScrapCanvas);

                //// 스크랩페이지 설정(함수 하나로 통합)


                XmlNode scrapPages;
                scrapPages = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapPages", null);
                foreach (ScrapPage scrapPage in mainWnd.scrapData.colScrapPage)
                {
                    // Per page: rotation, template flag, size, offsets and background, then its
                    // non-null articles.
                    XmlNode scrapPageData = objXmlDoc.CreateNode(XmlNodeType.Element, "ScrapPage", null);

                    cXmlUtil.ParentNodeToAddXmlNodeElement("nRotate", scrapPage.nRotate, scrapPageData, objXmlDoc);

                    cXmlUtil.ParentNodeToAddXmlNodeElement("IsPageTemplateApply", scrapPage.IsPageTemplateApply.ToString(),
                        scrapPageData, objXmlDoc);

                    cXmlUtil.ParentNodeToAddXmlNodeElement("nPageSizeWidth", scrapPage.nPageSizeWidth, scrapPageData, objXmlDoc);
                    cXmlUtil.ParentNodeToAddXmlNodeElement("nPageSizeHeight", scrapPage.nPageSizeHeight, scrapPageData, objXmlDoc);
                    cXmlUtil.ParentNodeToAddXmlNodeElement("OffsetLeftTop", scrapPage.OffsetLeftTop, scrapPageData, objXmlDoc);
                    cXmlUtil.ParentNodeToAddXmlNodeElement("OffsetRightBottom", scrapPage.OffsetRightBottom, scrapPageData, objXmlDoc);

                    cXmlUtil.ParentNodeToAddScrapBackground(scrapPage.scrapPageBackground, scrapPageData, objXmlDoc);

                    // Null entries in colScrapArticle are filtered out before writing.
                    List<FennevelArticle> articlesNoFennevelTemp = new List<FennevelArticle>();

                    foreach (FennevelArticle da in scrapPage.colScrapArticle)
                    {
                        if (da != null)
                        {
                            articlesNoFennevelTemp.Add(da);
                        }
                    }

                    foreach (FennevelArticle da in articlesNoFennevelTemp)
                    {
                        cXmlUtil.ParentNodeToAddFennevelArticle(da, scrapPageData, objXmlDoc, bIsBackUp);
                    }

                    scrapPages.AppendChild(scrapPageData);
                }
                rootNode.AppendChild(scrapPages);

                {
                    XmlNode subtitleNodes;
                    subtitleNodes = objXmlDoc.CreateNode(XmlNodeType.Element, "Subtitles", null);

                    foreach (FennevelArticle subtitle in mainWnd.scrapData.colSubtitle)
                    {
                        // Null subtitles are skipped.
                        if(subtitle == null)
                        {
                            continue;
                        }

                        cXmlUtil.ParentNodeToAddSubtitle(subtitle, subtitleNodes, objXmlDoc, mainWnd);
                    }
                    rootNode.AppendChild(subtitleNodes);
                }
                objXmlDoc.DocumentElement.AppendChild(rootNode);

                // Writes the document to strFilePath; any exception, including one from here,
                // returns false.
                objXmlDoc.Save(strFilePath);

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }
        #endregion


        #region [ 이동관리용 ]

        private void Window_Closed(object sender, EventArgs e)
        {

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If the window closes while the driver is still the default printer, the old default
            // is put back; a failure is only traced, and the printer object is dropped either way.
            if (PDFPrinter != null)
            {
                if (bPXCPrinterDefault)
                {
                    try
                    {
                        PDFPrinter.RestoreDefaultPrinter();

                        bPXCPrinterDefault = false;
                    }
                    catch(Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    
                }

                PDFPrinter = null;
            }
        }
        #endregion

        /// <summary>
        /// Prepares an image file for every article on every page before the driver PDF. Uncut
        /// online articles with a header and an 18-character serial get a header image and a queued
        /// merge, unless a matching scrap image can be reused; every other article gets its image
        /// paths cleared and a default image made. Always returns true.
        /// </summary>
        private bool MakeScrapArticleToFile(bool EnableHighlight)
        {
            bool bResult = true;
            List<FennevelArticle> TargetScrapsForTempPrintMake = new List<FennevelArticle>();

            try
            {
                foreach (ScrapPage scrapPage in scrapData.colScrapPage)
                {
                    foreach (FennevelArticle da in scrapPage.colScrapArticle)
                    {
                        bool bIsArticleIsCutted = false;
                        // An article counts as cut when rectArticleCut is non-empty, when its
                        // single cut rectangle has non-zero width and height, or when it has more
                        // than one cut rectangle.
                        if (da.rectArticleCut != new System.Windows.Rect(0, 0, 0, 0))
                        {
                            bIsArticleIsCutted = true;
                        }

                        if (!bIsArticleIsCutted && da.colCuttedRect.Count == 1)
                        {
                            if (da.colCuttedRect[0].Width != 0 && da.colCuttedRect[0].Height != 0)
                            {
                                bIsArticleIsCutted = true;
                            }
                        }
                        else if (da.colCuttedRect.Count > 1)
                        {
                            bIsArticleIsCutted = true;
                        }

                        bool jobCreated = false;

                        // Only online articles that are uncut, have no children, show their header
                        // data and have an 18-character serial get the header merge.
                        if (da.ParentArticle.nArticleMode == ArticleMode.OnlineArticle && !bIsArticleIsCutted
                            && da.colFennevelArticle.Count == 0 && da.bShowFennevelArticleData
                            && da.ParentArticle.strSerial.Length == 18
                            )
                        {
                            try
                            {
                                if (da.strScrapImageFilePath != "" && File.Exists(da.strScrapImageFilePath))
                                {
                                    // A stored image is reused only if it was made with
                                    // compression 90, the fixed value compared here.
                                    int nCompressRatio = 90;
                                    FileInfo fileInfo = new FileInfo(da.strScrapImageFilePath);
                                    // Files of 1000 bytes or less are never reused.
                                    if (fileInfo.Length > 1000)
                                    {
                                        string infoPath = da.strScrapImageFilePath + ".set";
                                        if (File.Exists(infoPath))
                                        {
                                            // The ".set" file holds '+'-separated fields: [0]
                                            // highlight flag, [2] compression, [3] file length,
                                            // optional [4] "count|rect" cut info; [1] is not
                                            // checked. Example: True, …, 90, 52340 matches when
                                            // highlight is on and the file is 52340 bytes.
                                            string[] splitedText = File.ReadAllText(infoPath).Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);

                                            bool bKeepScrap = false;
                                            if (EnableHighlight == bool.Parse(splitedText[0])
                                                && nCompressRatio == int.Parse(splitedText[2])
                                                && fileInfo.Length == int.Parse(splitedText[3])
                                                )
                                            {
                                                if (splitedText.Length > 4)
                                                {
                                                    string[] article_cut_info = splitedText[4].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                                                    if (article_cut_info.Length == 2)
                                                    {
                                                        // The cut info must have exactly two parts, and both
                                                        // the cut count and the cut rectangle must match;
                                                        // otherwise the image is rebuilt.
                                                        if (da.colCuttedRect.Count == int.Parse(article_cut_info[0])
                                                            && da.rectArticleCut == System.Windows.Rect.Parse(article_cut_info[1])
                                                            )
                                                        {
                                                            bKeepScrap = true;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    bKeepScrap = true;
                                                }
                                            }

                                            if (bKeepScrap)
                                            {
                                                // On reuse the article is skipped, and its image
                                                // paths stay as they are.
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A malformed ".set" file throws in the parsing and falls through
                                // to rebuilding the header image.
                                Trace.WriteLine(ex.Message);
                            }
                            // Only a successfully written header image queues the article;
                            // otherwise it gets the default image below.
                            if (da.SaveArticleHeaderToImageFile())
                            {
                                jobCreated = true;
                                TargetScrapsForTempPrintMake.Add(da);
                            }
                        }

                        if (!jobCreated)
                        {
                            da.ArticleInfoHeaderImagFilePath = "";
                            da.ArticleTempImagFilePath = "";
                            da.MakeDefaultScrapImageFile(EnableHighlight, false, true);
                        }

                    }
                }

                // The queued merges run in parallel; each call writes only the
                // ArticleTempImagFilePath of the article it was given.
                System.Threading.Tasks.Parallel.ForEach(TargetScrapsForTempPrintMake, da => {
                    da.ArticleTempImagFilePath = da.MergeHeaderAndArticleToFile(EnableHighlight);
                });

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            // A full collection after all images are made, before the PDF build uses them.
            GC.Collect();

            return bResult;
        }
    }
}
