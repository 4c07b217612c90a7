/*
 * Exports a scrap collection to a presentation file. The file can hold a cover slide, a contents
 * slide, and one slide per page in a saved range, each page slide carrying its background image
 * and its placed articles. PPTFileOnBackground copies the export options into fields, shows the
 * main window's busy indicator and runs SavePPTFile on a BackgroundWorker; the completion handler
 * then reads the shared bSaveRet field to report the result or open the file. Work on scrap data,
 * windows or message boxes goes through this object's Dispatcher, while file moves, bitmap
 * resizing and the final save run on the worker thread. An existing target file is moved to a temp
 * path first and is moved back if the save does not succeed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace TelriTix
{
    /// <summary>
    /// Derives from Window, so it carries a Dispatcher bound to the thread that constructed it; the
    /// save code uses that Dispatcher to reach UI-thread objects from the worker thread.
    /// </summary>
    public class PPTExportUtil : Window
    {
		#region 멤버변수
		/// <summary>
		/// Supplies the busy indicator, the user id that selects the settings file, and the temp
		/// folder that receives moved originals and generated images.
		/// </summary>
		private MainWindow window;
        /// <summary>
        /// Target path of the background export. SavePPTFile may replace it with a "_new" variant
        /// when the original is locked, and the completion handler opens whatever path is left
        /// here.
        /// </summary>
        private string strFilePath;
        private bool urlInTitle = false;
		/// <summary>
		/// Written by SavePPTFile on the worker thread and read by the completion handler once the
		/// worker has finished; it is reset to false at the start of each background export.
		/// </summary>
		private bool bSaveRet = false;

		private int fileMode = 0;
		private Scrap scrapData;
		private int orgw = 0;
		private int orgh = 0;

        /// <summary>
        /// Set by PPTFileOnBackground, then overwritten with a fresh temp path when SavePPTFile
        /// renders the cover slide.
        /// </summary>
        private string CoverFilePath;

        /// <summary>
        /// Handed unchanged, together with gapan_exist, to the contents-table builders MakeSlides
        /// and MakePagesPPT.
        /// </summary>
        private bool sukgan_exist;
        private bool gapan_exist;

        /// <summary>
        /// Loaded from the "OpenFile" setting by either save method. When it is true, a successful
        /// background export opens the file instead of showing a completion message.
        /// </summary>
        private bool FileOpenEnable = false;
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        #endregion

        #region 생성자
        /// <summary>
        /// Only keeps the two references; every export option arrives later through
        /// PPTFileOnBackground.
        /// </summary>
        public PPTExportUtil(MainWindow _window, Scrap _scrapData)
		{
			window = _window;
			scrapData = _scrapData;
		}
		#endregion

		/// <summary>
		/// Entry point for an asynchronous export. DoWork takes no arguments, so every option is
		/// copied into fields first. The method then puts the UI into a busy state with a wait
		/// cursor, attaches the worker handlers and starts the worker. It returns at once, and the
		/// outcome arrives through _backgroundWorker_RunWorkerCompleted.
		/// </summary>
		public void PPTFileOnBackground(int _fileMode, string _strFilePath, bool _urlInTitle, int _orgw, int _orgH, string _CoverFilePath, bool _sukgan_exist, bool _gapan_exist)
        {
			strFilePath = _strFilePath;
			urlInTitle = _urlInTitle;
			fileMode = _fileMode;
			orgw = _orgw;
			orgh = _orgH;
            CoverFilePath = _CoverFilePath;
            sukgan_exist = _sukgan_exist;
            gapan_exist = _gapan_exist;

            window.busyMainWindow.BusyContent = "PowerPoint 파일 저장중...";
            window.busyMainWindow.IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            // Cleared here so a success left over from an earlier run cannot be reported if this
            // save returns early.
            bSaveRet = false;

            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;

            // If the worker is still running, no second run starts, but the options just stored in
            // the fields are the ones the running save reads from then on.
            if (_backgroundWorker.IsBusy != true)
            {
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Getter and setter share _backgroundWorker, so a worker assigned here before
        /// PPTFileOnBackground is the one that gets the handlers and is started.
        /// </summary>
        public BackgroundWorker backgroundWorker
        {
            get { return _backgroundWorker; }
            set { _backgroundWorker = value; }
        }

        #region -------------------------- 파워포인트 목차 저장
        /// <summary>
        /// Synchronous export that builds the contents slide and saves it through SaveOnlyPPTTable;
        /// it also walks the saved page range and renders each page background onto a slide object.
        /// The strFilePath parameter hides the field of the same name, so a "_new" rename made
        /// below stays local to this call. Returns false on an empty path, a cancelled prompt or a
        /// failed save.
        /// </summary>
        public bool SavePPTTable(string strFilePath, bool sukgan_exist, bool gapan_exist)
        {
            bool bRet = false;
            string strDelFilePath = "";

            #region 파일명 체크

            string fileExt = "";
            string fileName = "";
            string fileDir = "";

            // Settings come from a per-user INI selected by the logged-in id. Each lookup supplies
            // the default that is used when the key is missing.
            INI ini = new INI("Setting", window.ui.strID);

            int PdfPaperSizeMode = ini.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
            int nPDFCompressRatio = ini.GetInteger("SaveOption", "PDFCompressRatio", 100);
            FileOpenEnable = ini.GetBoolean("SaveOption", "OpenFile", false);

            int nSavePageFrom = ini.GetInteger("SaveOption", "SavePageFrom", 1);
            // The end defaults to the page count, so with no saved range pages 1 through Count are
            // used.
            int nSavePageTo = ini.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);

            // The saved range is 1-based and inclusive. Converting only the start to 0-based turns
            // it into a half-open loop range. Example: From 3 and To 5 with 4 pages give start
            // index 2 and an end clamped to 4, so the pages at indices 2 and 3 are used.
            nSavePageFrom--;
            if (nSavePageFrom < 0)
            {
                nSavePageFrom = 0;
            }
            if (nSavePageTo > scrapData.colScrapPage.Count)
            {
                nSavePageTo = scrapData.colScrapPage.Count;
            }

            int papersize = PdfPaperSizeMode;
            int nCompressRatio = nPDFCompressRatio;
            // Clamps the compression setting into 50..100; for example 120 becomes 100 and 30
            // becomes 50.
            if (nCompressRatio > 100)
            {
                nCompressRatio = 100;
            }
            else if (nCompressRatio < 50)
            {
                nCompressRatio = 50;
            }

            if (strFilePath != "")
            {
                fileExt = System.IO.Path.GetExtension(strFilePath);
                fileName = System.IO.Path.GetFileName(strFilePath);
                fileDir = System.IO.Path.GetDirectoryName(strFilePath);

                // Builds a fallback name by inserting "_new" before the extension. For example,
                // "report.pptx" with extension ".pptx" becomes "report_new.pptx".
                string fileName2 = fileName.Replace(fileExt, fileExt.Replace(".", "_new."));
                string strFilePath2 = fileDir + System.IO.Path.DirectorySeparatorChar + fileName2;

                // Keeps adding "_new", giving "report_new_new.pptx" and so on, until no file of
                // that name exists, so the fallback path is free when it is chosen.
                while (System.IO.File.Exists(strFilePath2) == true)
                {
                    fileName2 = fileName2.Replace(fileExt, fileExt.Replace(".", "_new."));
                    strFilePath2 = fileDir + System.IO.Path.DirectorySeparatorChar + fileName2;

                }

                // An existing target is moved aside to a GUID-named temp file instead of being
                // deleted, so it can be moved back if the save fails.
                if (System.IO.File.Exists(strFilePath))
                {
                    strDelFilePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();

                    try
                    {
                        System.IO.File.Move(strFilePath, strDelFilePath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);

                        // The move throws when another program holds the file. The user can
                        // cancel, which returns false, or switch to the free "_new" path found
                        // above.
                        if (CustomMessageBox.Show(fileName + " 파일을 다른 프로그램에서 사용중입니다.\n" + fileName2 + " 파일로 저장하시려면 '확인' 취소하시려면 '취소'를 클릭해주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                        {
                            return bRet;
                        }

                        fileName = fileName2;
                        strFilePath = strFilePath2;
                    }
                }
            }
            else
            {
                // An empty target path returns false before any slide is generated.
                return bRet;
            }

            // Asks before overwriting if a file is still at the chosen path; cancelling returns
            // false.
            if (System.IO.File.Exists(strFilePath))
            {
                // 파일이 존재할 때
                string strShortFileName = strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1);

                if (CustomMessageBox.Show("'" + strShortFileName + "' 파일이 존재합니다. 덮어 쓰시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true) == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            #endregion

            #region 파일 생성 처리
            // The paper-size setting fixes the slide dimensions. gen.m_vtPages collects the slides
            // in the order they will appear in the file.
            TelriTix.FileGenerator.PresentationGenerator gen = new TelriTix.FileGenerator.PresentationGenerator(window, papersize);
            
            gen.m_nPageSize = papersize;
            //기사표 첨부처리


            int startSlideindex = 0;
            try
            {
                // Runs on the Dispatcher thread because building the contents table reads the
                // scrap collection. The first page supplies the pixel size used for layout, and
                // the counters record one more slide and one contents slide in the generator.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    scrapData.MakeContentsTable(false, false);

                    TelriTix.FileGenerator.PresentationGenerator.CPPTSlide Slide;
                    ScrapPage scrapPage = scrapData.colScrapPage[0];

                    Slide = new TelriTix.FileGenerator.PresentationGenerator.CPPTSlide(++startSlideindex,
                       15,
                        papersize);

                    scrapData.ScrapContentsTable.MakeSlides(ref Slide, ref scrapData.ScrapContentsTable, sukgan_exist, gapan_exist);
                    scrapData.ScrapContentsTable.MakePagesPPT(ref Slide, scrapPage.nPageSizeWidth, scrapPage.nPageSizeHeight, sukgan_exist, gapan_exist);
                    gen.m_vtPages.Add(Slide);
                    gen.nTempPagesCount++;
                    gen.nTablePagesCount++;
                }
                ));

            }
            catch (Exception ex)
            {
                // When the table cannot be built, the error is only traced and nTablePagesCount
                // stays 0, which makes the save check below return false.
                Trace.WriteLine(ex.Message);
            }

            // Walks the clamped half-open page range; slide numbers continue after the contents
            // slide.
            for (int z = nSavePageFrom; z < nSavePageTo; z++)
            {
                ScrapPage sp = scrapData.colScrapPage[z];
                try
                {
                    TelriTix.FileGenerator.PresentationGenerator.CPPTSlide Slide;

                    // Page slides are created from the page's pixel width and its left-top and
                    // right-bottom offsets, while the contents slide uses only the paper size.
                    Slide = new TelriTix.FileGenerator.PresentationGenerator.CPPTSlide(++startSlideindex,
                        15,
                        papersize,
                        0,
                        0,
                        true,
                        sp.nPageSizeWidth,
                        sp.OffsetLeftTop.Width,
                        sp.OffsetLeftTop.Height,
                        sp.OffsetRightBottom.Width,
                        sp.OffsetRightBottom.Height
                        );


                    double pixelRatio = Slide.m_slideHeight / 1122d;

                    
                    try
                    {
                        int imagedrawtype = sp.scrapPageBackground.ImageDrawType;
                        string bgPath = "";
                        // The background path is chosen on the Dispatcher thread, using the same
                        // preference rules that SavePPTFile applies further down.
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            {
                                if (sp.nRotate != 0)
                                {
                                    if (sp.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageHorImagePath;

                                    }
                                    else if (sp.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageVerImagePath;
                                    }
                                }
                                else
                                {
                                    if (sp.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageVerImagePath;

                                    }
                                    else if (sp.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageHorImagePath;
                                    }
                                }
                            }
                        }
                        ));


                        // A background that is unset or whose file is missing is skipped, leaving
                        // the slide without a background picture.
                        if (bgPath != "")
                        {
                            if (System.IO.File.Exists(bgPath))
                            {
                                Bitmap img = new Bitmap(bgPath);
                                if (img != null)
                                {
                                    int imgWidth = img.Width;
                                    int imgHeight = img.Height;



                                    ImageCodecInfo myImageCodecInfo = ImageTools.GetEncoderInfo("image/jpeg");

                                    // Create an Encoder object based on the GUID

                                    // for the Quality parameter category.

                                    System.Drawing.Imaging.Encoder myEncoder =
                                        System.Drawing.Imaging.Encoder.Quality;

                                    // Create an EncoderParameters object.

                                    // An EncoderParameters object has an array of EncoderParameter

                                    // objects. In this case, there is only one

                                    // EncoderParameter object in the array.

                                    EncoderParameters myEncoderParameters = new EncoderParameters(1);

                                    EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long)90);
                                    myEncoderParameters.Param[0] = myEncoderParameter;

                                    string savePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                                    if (System.IO.File.Exists(savePath))
                                        System.IO.File.Delete(savePath);

                                    // The target bitmap has exactly the slide's size, so the image
                                    // is stretched to fill the slide whatever its own aspect
                                    // ratio.
                                    Bitmap resizeImg = new Bitmap(
                                        (int)Slide.m_slideWidth,
                                        (int)Slide.m_slideHeight
                                        );
                                    using (var graphics = Graphics.FromImage(resizeImg))
                                    {
                                        if (sp.nRotate != 0)
                                        {
                                            graphics.RotateTransform(90);
                                            graphics.ScaleTransform(Slide.m_slideHeight / Slide.m_slideWidth, Slide.m_slideWidth / Slide.m_slideHeight);
                                            graphics.TranslateTransform(0, Slide.m_slideHeight * -1);
                                        }
                                        graphics.DrawImage(
                                            img
                                            , 0, 0
                                            , (int)Slide.m_slideWidth,
                                        (int)Slide.m_slideHeight
                                            );
                                    }
                                    resizeImg.Save(savePath, myImageCodecInfo, myEncoderParameters);
                                    resizeImg.Dispose();
                                    img.Dispose();
                                    // The picture spans the whole slide and is given the source
                                    // image's pixel size; a zero-sized source adds no picture.
                                    if (imgWidth > 0 && imgHeight > 0)
                                    {
                                        Slide.AddPicture(savePath, new Rect(0, 0,
                                        Slide.m_slideWidth,
                                        Slide.m_slideHeight), imgWidth, imgHeight, "jpg",true, false, "", 0, false, 0);
                                    }

                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    { Trace.WriteLine(ex.Message); }
                   
                }
                catch (Exception ex)
                {
                    // A failure anywhere in a page is traced and the loop moves on to the next
                    // page.
                    Trace.WriteLine(ex.Message);
                }

            }
            
            #endregion

            // Unlike SavePPTFile, this method returns the save result directly. Without its table
            // slide nothing is written, so the save fails and the moved original file is put back.
            bSaveRet = gen.nTablePagesCount > 0 && gen.SaveOnlyPPTTable(strFilePath);
            try
            {
                // Runs only when an original was moved aside. If the save failed, whatever was
                // written at the target is deleted and the original is moved back; if it
                // succeeded, the moved copy is discarded.
                if (System.IO.File.Exists(strDelFilePath))
                {
                    if (!bSaveRet)
                    {
                        System.IO.File.Delete(strFilePath);
                        System.IO.File.Move(strDelFilePath, strFilePath);
                    }
                    else
                        System.IO.File.Delete(strDelFilePath);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return bSaveRet;
        }
        #endregion

        /// <summary>
        /// Worker-thread body of the background export. It builds the optional cover and contents
        /// slides, then one slide per page in the saved range with its background and every article
        /// picture or text box, and saves them with PPTSaveAS. It works on the strFilePath field,
        /// so a "_new" rename made here also changes the path the completion handler opens.
        /// </summary>
        public bool SavePPTFile()
        {
            
            bool bRet = false;
            string strDelFilePath = "";
            string fileExt = "";
			string fileName = "";
			string fileDir = "";

			INI ini = new INI("Setting", window.ui.strID);

			int nExportImageMode = ini.GetInteger("SaveOption", "ImageSaveMode", 0);
			int pageResolution = ini.GetInteger("SaveOption", "PageImageResolution", 0);
			ini.GetInteger("SaveOption", "ArticleImageCompressRatio", 100);
			int nImageRatio = ini.GetInteger("SaveOption", "ArticleImageSizeRatio", 100);
			// Highlight is applied when each article image is rendered; the outline flag is passed
			// to AddPicture for each picture article.
			bool EnableHighlight = ini.GetBoolean("SaveOption", "EnableHighlight", true);
			bool EnableArticleOutline = ini.GetBoolean("SaveOption", "EnableArticleOutline", true);
			// Cover, contents and page numbers are each enabled unless the settings turn them off.
			bool SaveCover = ini.GetBoolean("SaveOption", "EnableSaveCover", true);
			bool SaveTable = ini.GetBoolean("SaveOption", "EnableSaveTable", true);
			bool SavePageNum = ini.GetBoolean("SaveOption", "EnablePageNumber", true);

			int PdfPaperSizeMode = ini.GetInteger("SaveOption", "PdfPaperSizeMode", 0);
			int nPDFCompressRatio = ini.GetInteger("SaveOption", "PDFCompressRatio", 100);
            FileOpenEnable = ini.GetBoolean("SaveOption", "OpenFile", false);

            // Uses the same 1-based, end-inclusive range handling as SavePPTTable, so From 1 and
            // To Count cover every page.
            int nSavePageFrom = ini.GetInteger("SaveOption", "SavePageFrom", 1);
			int nSavePageTo = ini.GetInteger("SaveOption", "SavePageTo", scrapData.colScrapPage.Count);

			nSavePageFrom--;
			if (nSavePageFrom < 0)
			{
				nSavePageFrom = 0;
			}
			if (nSavePageTo > scrapData.colScrapPage.Count)
			{
				nSavePageTo = scrapData.colScrapPage.Count;
			}

			int papersize = PdfPaperSizeMode;
            int nCompressRatio = nPDFCompressRatio;
            if (nCompressRatio > 100)
            {
                nCompressRatio = 100;
            }
            else if (nCompressRatio < 50)
            {
                nCompressRatio = 50;
            }

            if (strFilePath != "")
            {
                fileExt = System.IO.Path.GetExtension(strFilePath);
                fileName = System.IO.Path.GetFileName(strFilePath);
                fileDir = System.IO.Path.GetDirectoryName(strFilePath);

                // Same fallback naming as in SavePPTTable: "_new" is inserted before the
                // extension, repeatedly, until the name is free.
                string fileName2 = fileName.Replace(fileExt, fileExt.Replace(".", "_new."));
                string strFilePath2 = fileDir + System.IO.Path.DirectorySeparatorChar + fileName2;

                while (System.IO.File.Exists(strFilePath2) == true)
                {
                    fileName2 = fileName2.Replace(fileExt, fileExt.Replace(".", "_new."));
                    strFilePath2 = fileDir + System.IO.Path.DirectorySeparatorChar + fileName2;

                }

                if (System.IO.File.Exists(strFilePath))
                {
                    // The original is moved to a GUID-named temp file so it can be restored when
                    // the save fails.
                    strDelFilePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();



                    try
                    {
                        System.IO.File.Move(strFilePath, strDelFilePath);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);

                        // The prompt goes through the Dispatcher because message boxes need the UI
                        // thread; Invoke blocks the worker until the user answers.
                        if (this.Dispatcher.Invoke(() => CustomMessageBox.Show(fileName + " 파일을 다른 프로그램에서 사용중입니다.\n" + fileName2 + " 파일로 저장하시려면 '확인' 취소하시려면 '취소'를 클릭해주세요", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true)) == MessageBoxResult.Cancel)
                        {
                            return bRet;
                        }

                        fileName = fileName2;
                        strFilePath = strFilePath2;
                    }

                    // The moved original is kept in the temp folder until the save finishes.
                }
            }
            else
            {
                // An empty target path returns before anything is generated, leaving bSaveRet
                // false.
                return bRet;
            }

            if (System.IO.File.Exists(strFilePath))
            {
                // 파일이 존재할 때
                string strShortFileName = strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1);

                // The overwrite prompt is shown on the UI thread as well; cancelling returns
                // false.
                if (this.Dispatcher.Invoke(() => CustomMessageBox.Show("'" + strShortFileName + "' 파일이 존재합니다. 덮어 쓰시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.OKCancel, true)) == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            #region 파일 생성 처리
            TelriTix.FileGenerator.PresentationGenerator gen = new TelriTix.FileGenerator.PresentationGenerator(window, papersize);
            gen.m_nPageSize = papersize;
            //기사표 첨부처리


            int startSlideindex = 0;
            // The cover editor window is opened at -2000,-2000, off the visible screen, rendered
            // to an image and then closed, all on the Dispatcher thread.
            if (SaveCover)
            {
                try
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        CoverEditWindow mWindow = new CoverEditWindow(window, false);

                        mWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                        mWindow.Left = -2000;
                        mWindow.Top = -2000;
                        mWindow.Show();

                        // Polls bInitWindow every 100 ms, at most 1001 times (about 100 seconds),
                        // and continues to the render step even if it never becomes true.
                        for (int i = 0; i <= 1000; i++)
                        {
                            if (mWindow.bInitWindow == true)
                                break;

                            System.Threading.Thread.Sleep(100);
                        }

                        // A fresh temp path replaces the CoverFilePath passed to
                        // PPTFileOnBackground.
                        CoverFilePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID();

                        bool isVideo = false;
                        // The cover is rendered into a file based on that temp path; the returned
                        // size is the pixel size handed to AddPicture.
                        System.Drawing.Size coverSaveSize = mWindow.SaveToImageFileRotate(CoverFilePath, ".jpg", 3, 80, 0, out isVideo);
                        mWindow.Close();
                        mWindow = null;

                        int imgWidth = coverSaveSize.Width;
                        int imgHeight = coverSaveSize.Height;

                        TelriTix.FileGenerator.PresentationGenerator.CPPTSlide Slide = new TelriTix.FileGenerator.PresentationGenerator.CPPTSlide(++startSlideindex,
                        15,
                         papersize);

                        // The cover spans the full slide, using the generator's slide size rather
                        // than the slide object's own fields.
                        Slide.AddPicture(CoverFilePath,
                             new Rect(0, 0, gen.m_slideWidth, gen.m_slideHeight)
                            , imgWidth, imgHeight, "png", false, false, "", 0, true, 0);


                        gen.m_vtPages.Add(Slide);
                        gen.nTempPagesCount++;
                        gen.nCoverPagesCount++;
                    }
                    ));

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            if (SaveTable)
            {

                try
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // The contents table is rebuilt from the current collection each time, and
                        // its size is taken from the first page. An empty page list throws here,
                        // and the catch then tells the user and skips the table.
                        scrapData.MakeContentsTable(false, false);

                        TelriTix.FileGenerator.PresentationGenerator.CPPTSlide Slide;
                        ScrapPage scrapPage = scrapData.colScrapPage[0];

                        // The ++ inside the lambda updates the method's local variable, so with
                        // both options on the cover is slide 1, the contents slide is slide 2, and
                        // page slides start at 3.
                        Slide = new TelriTix.FileGenerator.PresentationGenerator.CPPTSlide(++startSlideindex,
                           15,
                            papersize);

                        scrapData.ScrapContentsTable.MakeSlides(ref Slide, ref scrapData.ScrapContentsTable, sukgan_exist, gapan_exist);
                        scrapData.ScrapContentsTable.MakePagesPPT(ref Slide, scrapPage.nPageSizeWidth, scrapPage.nPageSizeHeight, sukgan_exist, gapan_exist);
                        gen.m_vtPages.Add(Slide);
                        gen.nTempPagesCount++;
                        gen.nTablePagesCount++;
                    }
                    ));

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);

                    // The user is told, on the UI thread, that the file has no contents slide.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        CustomMessageBox.Show("목차를 만들지 못해 목차 없이 저장합니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                    }));
                }
            }

            // Each iteration builds one slide. Any exception in the outer try drops that page's
            // slide, because the slide is added to the generator only at the very end.
            for (int z = nSavePageFrom; z < nSavePageTo; z++)
            {
                TelriTix.FileGenerator.PresentationGenerator.CPPTSlide pCPPTSlide;
                ScrapPage sp = scrapData.colScrapPage[z];
                try
                {

                    pCPPTSlide = new TelriTix.FileGenerator.PresentationGenerator.CPPTSlide(++startSlideindex,
                        15,
                        papersize,
                        0,
                        0,
                        true,
                        sp.nPageSizeWidth,
                        sp.OffsetLeftTop.Width,
                        sp.OffsetLeftTop.Height,
                        sp.OffsetRightBottom.Width,
                        sp.OffsetRightBottom.Height
                        );


                    // Scales text-box border thickness by the slide height divided by 1122; for
                    // example, a 2-pixel border on a slide 561 units tall becomes 1.
                    double pixelRatio = pCPPTSlide.m_slideHeight / 1122d;

                    try
                    {
                        int imagedrawtype = sp.scrapPageBackground.ImageDrawType;
                        string bgPath = "";
                        // A rotated page prefers the horizontal image and falls back to the
                        // vertical one; an unrotated page prefers the vertical image. If both
                        // paths are empty, bgPath stays "" and the slide gets no background.
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            {
                                if (sp.nRotate != 0)
                                {
                                    if (sp.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageHorImagePath;

                                    }
                                    else if (sp.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageVerImagePath;
                                    }
                                }
                                else
                                {
                                    if (sp.scrapPageBackground.strPageVerImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageVerImagePath;

                                    }
                                    else if (sp.scrapPageBackground.strPageHorImagePath != "")
                                    {
                                        bgPath = sp.scrapPageBackground.strPageHorImagePath;
                                    }
                                }
                            }
                        }
                        ));


                        if (bgPath != "")
                        {
                            if (System.IO.File.Exists(bgPath))
                            {
                                Bitmap img = new Bitmap(bgPath);
                                if (img != null)
                                {
                                    int imgWidth = img.Width;
                                    int imgHeight = img.Height;



                                    // The background is re-encoded as a JPEG at quality 90 into a
                                    // new GUID-named temp file, so the source image file is not
                                    // written to.
                                    ImageCodecInfo myImageCodecInfo = ImageTools.GetEncoderInfo("image/jpeg");

                                    // Create an Encoder object based on the GUID

                                    // for the Quality parameter category.

                                    System.Drawing.Imaging.Encoder myEncoder =
                                        System.Drawing.Imaging.Encoder.Quality;

                                    // Create an EncoderParameters object.

                                    // An EncoderParameters object has an array of EncoderParameter

                                    // objects. In this case, there is only one

                                    // EncoderParameter object in the array.

                                    EncoderParameters myEncoderParameters = new EncoderParameters(1);

                                    EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (long)90);
                                    myEncoderParameters.Param[0] = myEncoderParameter;

                                    string savePath = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + new Util().MakeGUID() + ".jpg";
                                    if (System.IO.File.Exists(savePath))
                                        System.IO.File.Delete(savePath);

                                    // The bitmap matches the slide size exactly, so the background
                                    // is stretched to fill the whole slide.
                                    Bitmap resizeImg = new Bitmap(
                                        (int)pCPPTSlide.m_slideWidth,
                                        (int)pCPPTSlide.m_slideHeight
                                        );
                                    using (var graphics = Graphics.FromImage(resizeImg))
                                    {
                                        // Each GDI+ transform call prepends, so a drawn point is
                                        // first shifted up by the slide height, then scaled by
                                        // height/width in x and width/height in y, then turned 90
                                        // degrees. Example with an 800x600 slide: the draw
                                        // rectangle becomes x 0..600 and y -800..0 after the shift
                                        // and scale, and the turn maps it onto 0..800 by 0..600,
                                        // filling the bitmap sideways.
                                        if (sp.nRotate != 0)
                                        {
                                            graphics.RotateTransform(90);
                                            graphics.ScaleTransform(pCPPTSlide.m_slideHeight / pCPPTSlide.m_slideWidth, pCPPTSlide.m_slideWidth / pCPPTSlide.m_slideHeight);
                                            graphics.TranslateTransform(0, pCPPTSlide.m_slideHeight * -1);
                                        }
                                        graphics.DrawImage(
                                            img
                                            , 0, 0
                                            , (int)pCPPTSlide.m_slideWidth,
                                        (int)pCPPTSlide.m_slideHeight
                                            );
                                    }
                                    // Both bitmaps are disposed right after saving, which releases
                                    // the lock GDI+ keeps on the source file.
                                    resizeImg.Save(savePath, myImageCodecInfo, myEncoderParameters);
                                    resizeImg.Dispose();
                                    img.Dispose();
                                    // The picture spans the whole slide and carries the source
                                    // image's pixel size; a zero-sized source adds no background.
                                    if (imgWidth > 0 && imgHeight > 0)
                                    {
                                        pCPPTSlide.AddPicture(savePath, new Rect(0, 0,
                                        pCPPTSlide.m_slideWidth,
                                        pCPPTSlide.m_slideHeight), imgWidth, imgHeight, "jpg", true, false, "", 0, false, 0);
                                    }

                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    { Trace.WriteLine(ex.Message); }
                    // Articles are placed on the Dispatcher thread because their images are
                    // rendered from UI-side objects. This step also runs when the background step
                    // failed.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // Page-to-slide scale factors; for example, a 1000-pixel-wide page on a
                        // 500-unit-wide slide gives ratioW 0.5.
                        double ratioW = pCPPTSlide.m_slideWidth / sp.nPageSizeWidth;
                        double ratioH = pCPPTSlide.m_slideHeight / sp.nPageSizeHeight;

                        foreach (FennevelArticle da in sp.colSortedScrapArticles)
                        {
                            string imgpath = "";
                            // Renders the article's scrap image, with highlight if enabled, and
                            // returns its path; an empty path means the article is skipped.
                            imgpath = da.MakeDefaultScrapImageFile(EnableHighlight, false);

                            Thread.Sleep(10); System.GC.Collect();

                            //기사가 없으면 종료
                            if (imgpath == "")
                            {
                            }
                            else
                            {
                                //기사사이즈 수정
                                System.Windows.Size szImage = da.ScrapImageSize;
                                // Articles whose parent has a zero original width or height are
                                // skipped, which keeps the later divisions by those sizes nonzero.
                                if (da.ParentArticle.sizeOrgArticlePixel.Width != 0)
                                {
                                    if (da.ParentArticle.sizeOrgArticlePixel.Height != 0)
                                    {
                                        // 기사의 회전여부
                                        int nRotate = 0;
                                        // On rotated pages the factors are swapped, so page width
                                        // maps to slide height and page height to slide width.
                                        // They stay swapped for the rest of this page's articles,
                                        // and nRotate 1 is passed to AddPicture or AddText.
                                        if (sp.nRotate != 0)
                                        {
                                            nRotate = 1;
                                            ratioH = pCPPTSlide.m_slideWidth / sp.nPageSizeHeight;
                                            ratioW = pCPPTSlide.m_slideHeight / sp.nPageSizeWidth;

                                        }

                                        double rRatioW;
                                        double rRatioH;
                                        // Articles with child articles compare their on-page size,
                                        // including the head height, with the rendered image size.
                                        // Other articles compare their on-page size with the
                                        // parent's original pixel size.
                                        if (da.colFennevelArticle.Count > 0)
                                        {
                                            rRatioW = da.sizeOnPagePixel.Width / szImage.Width;
                                            rRatioH = (da.sizeOnPagePixel.Height + da.dHeadHeightPixel) / szImage.Height;
                                        }
                                        else
                                        {
                                            rRatioW = da.sizeOnPagePixel.Width / da.ParentArticle.sizeOrgArticlePixel.Width;
                                            rRatioH = da.sizeOnPagePixel.Height / da.ParentArticle.sizeOrgArticlePixel.Height;
                                        }

                                        // Example: a 1000-pixel page on a 500-unit slide gives
                                        // ratioW 0.5. An article at x 200 with a 400-pixel image,
                                        // shown 300 wide out of an original 600 (rRatioW 0.5),
                                        // lands at left 100 with width 400×0.5×0.5 = 100.
                                        Rect r = new Rect(da.pointOnPagePixel.X * ratioW, da.pointOnPagePixel.Y * ratioH,
                                szImage.Width * ratioW * rRatioW, szImage.Height * rRatioH * ratioH);

                                        // Text-box articles are added as text with their font,
                                        // colours, alignment and border, instead of as a picture.
                                        if (da.ParentArticle.nArticleMode == ArticleMode.TextBoxArticle)
                                        {
                                            // Alignments become 0, 1 or 2: Left or Top give 0,
                                            // Center gives 1, Right or Bottom give 2, and any
                                            // other value falls back to 0.
                                            int horalign = 0;
                                            if (da.ParentArticle.alignHorTBTextBox == HorizontalAlignment.Right)
                                                horalign = 2;
                                            else if (da.ParentArticle.alignHorTBTextBox == HorizontalAlignment.Center)
                                                horalign = 1;

                                            int veralign = 0;
                                            if (da.ParentArticle.alignVerTBTextBox == VerticalAlignment.Bottom)
                                                veralign = 2;
                                            else if (da.ParentArticle.alignVerTBTextBox == VerticalAlignment.Center)
                                                veralign = 1;

                                            bool underline = da.ParentArticle.ftTBFont.Underline;
                                            bool italic = da.ParentArticle.ftTBFont.Italic;

                                            // Border thickness is converted from pixels to slide
                                            // units with the pixelRatio computed above.
                                            double tbborder = da.ParentArticle.dTBBorderLineThickness * pixelRatio;

                                            DateTime dt = DateTime.Today;

                                            string Text = da.ParentArticle.GetTextBoxArticleString("", da);

                                            // The font size is scaled by the horizontal
                                            // page-to-slide factor and divided by 100.
                                            pCPPTSlide.AddText(r,
                                                 da.ParentArticle.ftTBFont.Name, Text,
                                                 da.ParentArticle.colTBText.R,
                                                 da.ParentArticle.colTBText.G,
                                                 da.ParentArticle.colTBText.B,
                                                 da.ParentArticle.ftTBFont.Bold,
                                                 underline, italic,
                                                 da.ParentArticle.ftTBFont.Size * ratioW / 100d,
                                                 horalign, veralign,
                                                 true, nRotate, 0,
                                                 0, 0, new System.Windows.Thickness(tbborder),
                                                 da.ParentArticle.colTBBorder.R, da.ParentArticle.colTBBorder.G, da.ParentArticle.colTBBorder.B);
                                        }
                                        else
                                        {
                                            // The page's pixel size is stored on the slide before
                                            // each picture article is added.
                                            pCPPTSlide.m_norgPageSizeHeight = sp.nPageSizeHeight;
                                            pCPPTSlide.m_norgPageSizeWidth = sp.nPageSizeWidth;
                                            string url = "";
                                            // When both are set, the online article URL wins over
                                            // the user-made link. The chosen URL is URL-encoded
                                            // before it is attached, and an empty one stays empty.
                                            if (da.ParentArticle.strUserMakeArticleLinkURL.CompareTo("") != 0)
                                            {
                                                url = da.ParentArticle.strUserMakeArticleLinkURL;
                                            }
                                            if (da.ParentArticle.strOnlineArticleURL.CompareTo("") != 0)
                                            {
                                                url = da.ParentArticle.strOnlineArticleURL;

                                            }
                                            url = HttpUtility.UrlEncode(url);
                                            pCPPTSlide.AddPicture(da.strScrapImageFilePath, r, (int)szImage.Width, (int)szImage.Height, "png", false, EnableArticleOutline, url, da.nRotateArticle, false, nRotate);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    ));
                    // Int32.Parse throws when sp.index is not a whole number, and the outer catch
                    // then drops the whole slide.
                    if (SavePageNum == true)
                    {
                        pCPPTSlide.m_bStartPageNum = true;
                        pCPPTSlide.m_nPageNum = Int32.Parse(sp.index);
                    }

                    // The page slide joins the file only here, after its background, articles and
                    // page number have all been handled.
                    gen.m_vtPages.Add(pCPPTSlide);

                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }


            #endregion
            try
            {
                // The outcome is kept in the bSaveRet field for the completion handler. If
                // PPTSaveAS throws, the finally block still restores the original, bSaveRet keeps
                // its earlier value, and the exception reaches the completion handler as e.Error.
                bSaveRet = gen.PPTSaveAS(strFilePath);
            }
            finally
            {
                // Applies only when an original was moved aside: on success the moved copy is
                // deleted, otherwise any partial output is removed and the original is moved back
                // to the target path.
                if (System.IO.File.Exists(strDelFilePath))
                {
                    try
                    {
                        if (bSaveRet)
                        {
                            System.IO.File.Delete(strDelFilePath);
                        }
                        else
                        {
                            if (System.IO.File.Exists(strFilePath))
                                System.IO.File.Delete(strFilePath);
                            System.IO.File.Move(strDelFilePath, strFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            return bRet;
        }


        /// <summary>
        /// Waits 500 ms, then runs the whole save on the worker thread; the return value is not
        /// used, because the result travels through bSaveRet.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.Sleep(500);
            SavePPTFile();
        }

        /// <summary>
        /// Runs after DoWork ends, on the thread that started the worker. Every branch restores the
        /// cursor, clears the busy indicator and reactivates the main window. Each failure path
        /// shows an error message and ends a running powerpnt process.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;

            if (e.Cancelled)
            {
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();

                CustomMessageBox.Show("편집기사 PowerPoint 파일 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);

                // 저장 실패 후 powerpnt.exe가 실행되어 있는 경우 강제 종료
                // ".exe" 입력 시 해당 문자열 출력되지 않음
                Process[] process = Process.GetProcessesByName("powerpnt");

                // Only the first process with a matching name is ended; any others keep running.
                if (process.Length != 0)
                    process[0].Kill();
                return;

            }
            else if (e.Error != null)
            {
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();

                CustomMessageBox.Show("편집기사 PowerPoint 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);

                // 저장 실패 후 powerpnt.exe가 실행되어 있는 경우 강제 종료
                // ".exe" 입력 시 해당 문자열 출력되지 않음
                Process[] process = Process.GetProcessesByName("powerpnt");

                if (process.Length != 0)
                    process[0].Kill();
                return;
            }
            else
            {
                window.busyMainWindow.BusyContent = "잠시만 기다려주세요...";
                window.busyMainWindow.IsBusy = false;
                window.Activate();

                // Success is judged from bSaveRet, because nothing is placed in e.Result.
                if (bSaveRet == true)
				{
					if (FileOpenEnable == false)
					{
						CustomMessageBox.Show("편집기사 PowerPoint 저장 완료했습니다.", "스크랩마스터 5", MessageBoxButton.OK, true);
					}
					else
					{						
						// Opens the saved file with the application the system associates with it;
						// the path may be the "_new" variant chosen during the save.
						Process.Start(strFilePath);
					}
				}
				else
				{					
					CustomMessageBox.Show("편집기사 PowerPoint 저장 실패했습니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Error, true);

                    // 저장 실패 후 powerpnt.exe가 실행되어 있는 경우 강제 종료
                    // ".exe" 입력 시 해당 문자열 출력되지 않음
                    Process[] process = Process.GetProcessesByName("powerpnt");

                    if (process.Length != 0)
                        process[0].Kill();
                }
            }
        }

        /// <summary>
        /// Copies the reported percentage into a local variable only; nothing on screen changes.
        /// </summary>
        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int Progress = e.ProgressPercentage;

            if (Progress > 100)
            {
            }
            else
            {
                Progress = e.ProgressPercentage;
            }
        }
    }
}
