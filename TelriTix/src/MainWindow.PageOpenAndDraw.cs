/*
 * Opens online articles and newspaper pages in the main window, and handles clicks and hovering on
 * article shapes drawn over a page. OnlineArticleRefresh downloads the current article's view data
 * on a BackgroundWorker, then calls OpenOnlineArticle, which switches to the single-article panels
 * and rebuilds image and text blocks from the article's content strings. OpenPage picks which
 * local image to show for a page (a validated cut file, then the original, then P70), starts a
 * download and subscribes RefreshPage when no image is usable, builds article polygons bound to
 * the page's strLocalOgnPath, and calls DrawPage. DrawPage applies the per-code gamma through a
 * cached ".gamma" JPEG. OpenPage only accepts a cut file for page codes present in dicCodeMargin,
 * which SettingCodeList fills from the PaperSetting INI. Left-clicking a polygon toggles the
 * article's scrap state and relinks its scrap group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Media;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Microsoft.Web.WebView2.Core;
using WpfScreenHelper;
using System.Windows.Interop;
using System.Net.Http.Headers;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Re-downloads CurOnlineArticle's view data off the UI thread and redraws the article when
        /// that succeeds. It returns at once when no article is current. The UI shows a busy
        /// indicator from just before the worker starts until the worker completes.
        /// </summary>
        private void OnlineArticleRefresh()
        {
            if (CurOnlineArticle == null)
            {
                return;
            }

            // Written by DoWork on the worker thread and read in RunWorkerCompleted, which runs
            // after DoWork has finished. The codes are 1 for success, 0 when the download reports
            // false, and -1 for an exception. Only 1 leads to a redraw.
            int return_value = 0;
            {
                try
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    // DoWork runs on a thread-pool thread, so it only calls the download and
                    // touches no UI control. Any exception is logged with its HResult, help link,
                    // source, stack trace and target site rather than left to escape.
                    worker.DoWork += (o, ea) =>
                    {
                        try
                        {
                            if (!CurOnlineArticle.DownloadOnlineArticleViewData())
                            {
                                return_value = 0;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + string.Format(" (Error Code : 0x{0:X8})", ex.HResult));
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                            Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());

                            return_value = -1;
                            return;
                        }
                        return_value = 1;
                    };
                    // The worker is started from the UI thread, so RunWorkerCompleted is raised
                    // back on it and can safely touch controls. The busy indicator is cleared on
                    // every outcome, but the "updated" message box appears only on success.
                    worker.RunWorkerCompleted += (o, ea) =>
                    {
                        busyMainLayerWait.IsBusy = false;

                        if (return_value == 1)
                        {
                            try
                            {
                                // A failure while rebuilding the view is only traced, so the
                                // "updated" message still follows it.
                                OpenOnlineArticle(CurOnlineArticle);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                            CustomMessageBox.Show("해당 기사 내용이 갱신되었습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, true);
                        }
                    };
                    // The busy flag is set before RunWorkerAsync so it is already showing when the
                    // completed handler clears it.
                    busyMainLayerWait.IsBusy = true;
                    worker.RunWorkerAsync();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + string.Format(" (Error Code : 0x{0:X8})", ex.HResult));
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                }
            }
        }

        /// <summary>
        /// Stores the article as CurOnlineArticle first, which is the article a later
        /// OnlineArticleRefresh re-downloads. It then shows the online article view, hides the
        /// paper and air-news views, and rebuilds the content panel. A null argument leaves the
        /// view open but empty.
        /// </summary>
        public void OpenOnlineArticle(Article _ar)
        {
            CurOnlineArticle = _ar;

            OnlineViewParentGrid.Visibility = Visibility.Visible;
            PaperViewParentGrid.Visibility = Visibility.Collapsed;
            AirNewsViewParentGrid.Visibility = Visibility.Collapsed;

            OnlineArticleViewGrid.Visibility = Visibility.Visible;
            OnlineArticleListViewGrid.Visibility = Visibility.Collapsed;

            OnlineViewMenuBarPanel.Visibility = Visibility.Collapsed;
            OnlineArticleViewMenuBarPanel.Visibility = Visibility.Visible;

            OnlineArticleListInfoPanel.Visibility = Visibility.Collapsed;

            // Resets both the vertical and horizontal scroll offsets so a newly opened article
            // starts at its top-left corner.
            svOnlineArticleContents.ScrollToTop();
            svOnlineArticleContents.ScrollToHome();

            // Clears the previous article's title, date, reporter, scrap binding and content
            // first, so a null article or a failed image never leaves stale content behind.
            tbOnlineArticleTitle.Text = "";
            tbOnlineArticlePubDateTime.Text = "";
            tbOnlineArticleReporterName.Text = "";
            OnlineArticleScrapButton.DataContext = null;
            OnlineArticleContentsPanel.Children.Clear();

            if (CurOnlineArticle != null)
            {
                OnlineArticleScrapButton.DataContext = CurOnlineArticle;
                tbOnlineArticleTitle.Text = CurOnlineArticle.strTitle;
                tbOnlineArticlePubDateTime.Text = CurOnlineArticle.strMediaDate;
                tbOnlineArticleReporterName.Text = CurOnlineArticle.strReporter;

                // Hides the separator only when the reporter is exactly the empty string. A null
                // reporter still shows it.
                if (CurOnlineArticle.strReporter == "")
                {
                    tbOnlineArticleSeparator.Visibility = Visibility.Collapsed;
                }
                else
                {
                    tbOnlineArticleSeparator.Visibility = Visibility.Visible;
                }

                // Each content string becomes one child, in order. A string beginning with "<img>"
                // is an image whose URI is the rest of the string, for example "<img>" followed by
                // an absolute image address. Any other string becomes a wrapped 720-wide
                // paragraph.
                foreach (string str in CurOnlineArticle.colOnlineArticleViewContents)
                {
                    if (str.IndexOf("<img>") == 0)
                    {
                        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                        img.MaxWidth = 610;
                        img.HorizontalAlignment = HorizontalAlignment.Left;
                        img.VerticalAlignment = VerticalAlignment.Top;

                        // A malformed URI or a failed image load only skips that image; the
                        // remaining paragraphs and images are still added.
                        try
                        {
                            img.Source = ImageTools.BitmapImageFromUri(new Uri(str.Replace("<img>", "")));
                            OnlineArticleContentsPanel.Children.Add(img);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    else
                    {
                        TextBlock txt = new TextBlock();
                        txt.Width = 720;
                        txt.HorizontalAlignment = HorizontalAlignment.Left;
                        txt.LineHeight = 25;
                        txt.FontSize = 14;
                        txt.TextWrapping = TextWrapping.Wrap;
                        txt.Text = str;

                        try
                        {
                            OnlineArticleContentsPanel.Children.Add(txt);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }

                // Forces a layout pass so the content panel and its scroll viewer have their new
                // size right away.
                OnlineArticleContentsPanel.UpdateLayout();
            }
        }

        /// <summary>
        /// Returns from the single-article view to the online article list by reversing the panel
        /// toggles of OpenOnlineArticle. The article content and CurOnlineArticle are left in
        /// place.
        /// </summary>
        void CloseOnlineArticleView()
        {
            OnlineArticleListViewGrid.Visibility = Visibility.Visible;

            OnlineViewMenuBarPanel.Visibility = Visibility.Visible;

            OnlineArticleViewGrid.Visibility = Visibility.Collapsed;
            OnlineArticleViewMenuBarPanel.Visibility = Visibility.Collapsed;

            OnlineArticleListInfoPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Asks every paper medium to stop its page downloads. An exception from one medium is
        /// traced, and the loop carries on with the rest.
        /// </summary>
        public void StopAllMediumDownloadThread()
        {
            foreach(PaperMedium medium in mediaData.colPaperMedium)
            {
                try
                {
                    medium.StopDownloadPageFile();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        //신문보기 이미지 박스 위치, 마진값 매체별&호별 표시
        private Dictionary<string, int[]> dicCodeMargin = new Dictionary<string, int[]>();
        /// <summary>
        /// Read-only property over dicCodeMargin so the cut-polygon MultiBinding in OpenPage can
        /// bind to it by name with this window as its source.
        /// </summary>
        public Dictionary<string, int[]> DicCodeMargin
        {
            get { return dicCodeMargin; }
        }
        /// <summary>
        /// Fills dicCodeMargin from the "Article" key of the "Paper" section, creating an empty INI
        /// file first if none exists. For example "A001|10,20,30,40|B002|5,5,5,5" gives A001 →
        /// [10,20,30,40] and B002 → [5,5,5,5]. A repeated code keeps its last margin. A non-numeric
        /// value, or fewer than four numbers, throws out of this method.
        /// </summary>
        private void SettingCodeList()
        {
            INI Paper = new INI("PaperSetting");
            // File.Create returns an open stream, which is closed at once so the file is not left
            // locked.
            if (!File.Exists(Paper.FileName)) File.Create(Paper.FileName).Close();
            string[] strCode = Paper.GetString("Paper", "Article").Split('|');
            // Entries alternate between a code and its "left,top,right,bottom"-style four-number
            // margin, so i steps by 2 over every pair; a code without its margin is left out.
            for (int i = 0; i < strCode.Length - 1; i += 2)
            {
                string code = strCode[i];
                string[] strPoint = strCode[i + 1].Split(',');
                int[] nMargin = new int[] {
                    Convert.ToInt32(strPoint[0])
                    ,Convert.ToInt32(strPoint[1])
                    ,Convert.ToInt32(strPoint[2])
                    ,Convert.ToInt32(strPoint[3])};
                if (!dicCodeMargin.ContainsKey(strCode[i]))
                {
                    dicCodeMargin.Add(code,nMargin);
                }
                else
                {
                    dicCodeMargin[code] = nMargin;
                }
            }
        }

        /// <summary>
        /// Shows a newspaper page and returns 1, or returns 0 for a null page or a page whose name
        /// contains "통판". The article view is closed, the cut mode is reset to Scrap and the
        /// highlight canvas is cleared before those checks, so this reset also happens when 0 is
        /// returned.
        /// </summary>
        public int OpenPage(Page page)
        {
            if(articleViewGrid != null)
            {
                articleViewGrid.articleExit();
            }

            try
            {
                busyPaperViewMainGrid.IsBusy = false;
                if(nCustomCut != CustomCut.Scrap)
                {
                    nCustomCut = CustomCut.Scrap;
                }

                PaperViewHighlightCanvas.Children.Clear();
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            if (page == null) return 0;

            if(page.strName.Contains("통판"))
            {
                return 0;
            }

            // A downloaded file counts as usable only if it exists and is larger than 1000 bytes.
            // Anything smaller is treated as an incomplete download.
            bool bOgnComplete = false;
            if (File.Exists(page.strLocalOgnPathTemp) && new FileInfo(page.strLocalOgnPathTemp).Length > 1000)
                bOgnComplete = true;
            bool bP70Complete = false;
            // The P70 file is considered only while the setting to use the original image by
            // default is off. With that setting on, only the original file can make the page
            // drawable.
            if (File.Exists(page.strLocalP70PathTemp) && !setting.PaperViewUseOgnImageDefault && new FileInfo(page.strLocalP70PathTemp).Length > 1000)
                bP70Complete = true;

            bool bCutComplete = false;
            // A cut file is checked only when the page code, the four characters at index 8 of the
            // serial, has a margin entry. The rectangle it was cut with is read from the Info
            // folder, from a file named after the cut file up to its first dot. The Info file is
            // opened even when the cut file is under 1000 bytes.
            if (dicCodeMargin.ContainsKey(page.strSerial.Substring(8, 4)) && File.Exists(page.strLocalCutPathTemp))
            {
                if (new FileInfo(page.strLocalCutPathTemp).Length > 1000)
                    bCutComplete = true;

                using (StreamReader stream = new StreamReader(li.strPagePath + Path.DirectorySeparatorChar
                    + "Info" + Path.DirectorySeparatorChar
                    + Path.GetFileName(page.strLocalCutPathTemp).Split('.')[0]))
                {
                    // The Info file must hold at least as many "|"-separated integers as the
                    // margin array has entries, four from SettingCodeList. Each one is compared in
                    // order with the margin values.
                    string[] strRect = stream.ReadToEnd().Split('|');
                    int[] nPoint = dicCodeMargin[page.strSerial.Substring(8, 4)];
                    // When the cut path contains "org", each margin is scaled by
                    // 1.428571428571429, which is 1/0.7, before comparing. For example, margin 70
                    // gives Convert.ToInt32(100.00000000000003) = 100, so an Info value of 100
                    // matches. Other paths compare the margins unscaled.
                    if (page.strLocalCutPathTemp.IndexOf("org") != -1)
                    {
                        for (int i = 0; i < nPoint.Length; i++)
                        {
                            if (Convert.ToInt32(strRect[i]) != Convert.ToInt32(nPoint[i] * 1.428571428571429))
                            {
                                bCutComplete = false;
                                // A mismatch means the cut file was made with different margins,
                                // so it is rejected. Its cached gamma image is also deleted so
                                // that DrawPage cannot reuse an image made from the stale cut.
                                string strGammaFile = page.strLocalCutPathTemp + ".gamma";
                                if (File.Exists(strGammaFile))
                                {
                                    File.Delete(strGammaFile);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < nPoint.Length; i++)
                        {
                            if (Convert.ToInt32(strRect[i]) != nPoint[i])
                            {
                                bCutComplete = false;
                                string strGammaFile = page.strLocalCutPathTemp + ".gamma";
                                if (File.Exists(strGammaFile))
                                {
                                    File.Delete(strGammaFile);
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // When a source image exists but no valid cut does, and the page has articles,
            // PageFileCutSetting is asked to produce the cut. Its true result makes the cut the
            // displayed image below.
            if( (bP70Complete || bOgnComplete) 
                && !bCutComplete 
                && page.colArticle.Count > 0)
            {
                if(page.PageFileCutSetting(false))
                {
                    bCutComplete = true;
                }
            }

            // With neither source image usable, the polygons are cleared, the busy overlay is
            // shown and a download starts. RefreshPage then redraws the page when the page raises
            // DownloadFileComplete.
            if (!bP70Complete && !bOgnComplete)
            {
                PaperViewPagePolygon.Children.Clear();
                busyPaperViewMainGrid.IsBusy = true;
                page.DownloadPageFileEvent();
                page.PropertyChanged += RefreshPage;
            }
            // The priority is cut, then original, then P70. strLocalOgnPath drives both DrawPage
            // and the visibility converters of the three polygon kinds. When none is usable,
            // strLocalOgnPath keeps its previous value.
            if (bCutComplete)
            {
                page.strLocalOgnPath = page.strLocalCutPathTemp;
            }
            else if (bOgnComplete)
            {
                page.strLocalOgnPath = page.strLocalOgnPathTemp;
            }
            else if (bP70Complete)
            {
                page.strLocalOgnPath = page.strLocalP70PathTemp;
            }

            // Dash pattern of 2 units on and 1 unit off, measured in stroke thicknesses. The same
            // collection is shared by every polygon on the page.
            DoubleCollection dc = new DoubleCollection();
            dc.Add(2);
            dc.Add(1);

            PaperViewPagePolygon.Children.Clear();
            // Each article gets up to three polygons: one for the original image, one for the P70
            // image and one for the cut image. Each polygon's visibility is bound through its own
            // converter, so only the set matching the displayed file shows. The P70 and cut
            // polygons are created only when the original polygon had at least four points, and
            // the cut polygon only when the P70 one did too.
            foreach (Article th in page.colArticle)
            {
                if (th == null) continue;
                string strPageCode = page.strSerial.Substring(8, 4);
                // The indexer throws KeyNotFoundException for a page code with no media name, and
                // nothing in OpenPage catches it.
                string strMedia = mediaData.dicCodeMediaName[strPageCode];

                #region 원본지면 기사폴리곤생성
                Polygon orgPolygon = new Polygon();
                th.strMediaData = strMedia;
                orgPolygon.Tag = th;

                // Stroke colour comes from three inputs: the polygon's own IsMouseOver, the scrap
                // collection and the article. The converter therefore runs again when the pointer
                // enters or leaves the polygon and when the bound sources raise change
                // notifications.
                MultiBinding bindingStroke = new MultiBinding();

                Binding bindStrokeMouseOver = new Binding("IsMouseOver");
                bindStrokeMouseOver.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                bindingStroke.Bindings.Add(bindStrokeMouseOver);

                Binding bindStrokeScrapArticles = new Binding("colScrapArticle");
                bindStrokeScrapArticles.Source = scrapData;
                bindingStroke.Bindings.Add(bindStrokeScrapArticles);

                Binding bindStrokeThArticle = new Binding();
                bindStrokeThArticle.Source = th;
                bindingStroke.Bindings.Add(bindStrokeThArticle);

                bindingStroke.Converter = new ArticlePolygonStrokeSolidColorBrush();

                orgPolygon.SetBinding(Polygon.StrokeProperty, bindingStroke);



                // Visibility follows the page's strLocalOgnPath, so reassigning that path, for
                // example in DrawPage failure handling, switches which polygon set is shown
                // without rebuilding them.
                Binding bindingVisibility = new Binding("strLocalOgnPath");
                bindingVisibility.Source = page;
                bindingVisibility.Converter = new ArticleOrgPolygonVisibility();

                orgPolygon.SetBinding(Polygon.VisibilityProperty, bindingVisibility);



                // Fill colour comes from the article's focus flag and its keyword flag.
                MultiBinding bindingFill = new MultiBinding();

                Binding bindFillArFocus = new Binding("bArticleFocus");
                bindFillArFocus.Source = th;
                bindingFill.Bindings.Add(bindFillArFocus);

                Binding bindFillArHasKeyword = new Binding("bIsPaperKeywordExist");
                bindFillArHasKeyword.Source = th;
                bindingFill.Bindings.Add(bindFillArHasKeyword);

                bindingFill.Converter = new ArticlePolygonFillSolidColorBrush();
                orgPolygon.SetBinding(Polygon.FillProperty, bindingFill);



                orgPolygon.StrokeThickness = 3;
                orgPolygon.StrokeDashArray = dc;

                // Points come from the article at factor 1.0, against 0.7 for the P70 polygon. An
                // article with fewer than four points gets no polygon at all, so it cannot be
                // hovered or clicked on this page.
                PointCollection polygonPoints = th.GetCoordinateCollection(1.0, 0, 0);

                if (polygonPoints.Count >= 4)
                {
                    orgPolygon.Points = polygonPoints;
                    orgPolygon.ContextMenu = new ArticleContextMenu();
                    orgPolygon.MouseMove += ArticlePolygonMouseOver;
                    orgPolygon.MouseLeftButtonDown += ArticlePolygonMouseLBDown;
                    PaperViewPagePolygon.Children.Add(orgPolygon);

                    #endregion

                    #region P70폴리곤생성
                    Polygon p70Polygon = new Polygon();
                    th.strMediaData = strMedia;
                    p70Polygon.Tag = th;

                    bindingStroke = new MultiBinding();

                    bindStrokeMouseOver = new Binding("IsMouseOver");
                    bindStrokeMouseOver.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                    bindingStroke.Bindings.Add(bindStrokeMouseOver);

                    bindStrokeScrapArticles = new Binding("colScrapArticle");
                    bindStrokeScrapArticles.Source = scrapData;
                    bindingStroke.Bindings.Add(bindStrokeScrapArticles);

                    bindStrokeThArticle = new Binding();
                    bindStrokeThArticle.Source = th;
                    bindingStroke.Bindings.Add(bindStrokeThArticle);

                    bindingStroke.Converter = new ArticlePolygonStrokeSolidColorBrush();

                    p70Polygon.SetBinding(Polygon.StrokeProperty, bindingStroke);



                    bindingVisibility = new Binding("strLocalOgnPath");
                    bindingVisibility.Source = page;
                    bindingVisibility.Converter = new ArticleP70PolygonVisibility();

                    p70Polygon.SetBinding(Polygon.VisibilityProperty, bindingVisibility);



                    bindingFill = new MultiBinding();

                    bindFillArFocus = new Binding("bArticleFocus");
                    bindFillArFocus.Source = th;
                    bindingFill.Bindings.Add(bindFillArFocus);

                    bindFillArHasKeyword = new Binding("bIsPaperKeywordExist");
                    bindFillArHasKeyword.Source = th;
                    bindingFill.Bindings.Add(bindFillArHasKeyword);

                    bindingFill.Converter = new ArticlePolygonFillSolidColorBrush();
                    p70Polygon.SetBinding(Polygon.FillProperty, bindingFill);



                    p70Polygon.StrokeThickness = 3;
                    p70Polygon.StrokeDashArray = dc;

                    // The same coordinates at factor 0.7. They must also have at least four points
                    // before the P70 and cut polygons are added.
                    PointCollection p70PolygonPoints = th.GetCoordinateCollection(0.7, 0, 0);

                    if (p70PolygonPoints.Count >= 4)
                    {
                        p70Polygon.Points = p70PolygonPoints;
                        p70Polygon.ContextMenu = new ArticleContextMenu();
                        p70Polygon.MouseMove += ArticlePolygonMouseOver;
                        p70Polygon.MouseLeftButtonDown += ArticlePolygonMouseLBDown;
                        PaperViewPagePolygon.Children.Add(p70Polygon);
                        #endregion

                        #region 기사컷폴리곤생성
                        Polygon cutPolygon = new Polygon();
                        th.strMediaData = strMedia;
                        cutPolygon.Tag = th;

                        bindingStroke = new MultiBinding();

                        bindStrokeMouseOver = new Binding("IsMouseOver");
                        bindStrokeMouseOver.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                        bindingStroke.Bindings.Add(bindStrokeMouseOver);

                        bindStrokeScrapArticles = new Binding("colScrapArticle");
                        bindStrokeScrapArticles.Source = scrapData;
                        bindingStroke.Bindings.Add(bindStrokeScrapArticles);

                        bindStrokeThArticle = new Binding();
                        bindStrokeThArticle.Source = th;
                        bindingStroke.Bindings.Add(bindStrokeThArticle);

                        bindingStroke.Converter = new ArticlePolygonStrokeSolidColorBrush();
                        cutPolygon.SetBinding(Polygon.StrokeProperty, bindingStroke);



                        bindingVisibility = new Binding("strLocalOgnPath");
                        bindingVisibility.Source = page;
                        bindingVisibility.Converter = new ArticleCutPolygonVisibility();

                        cutPolygon.SetBinding(Polygon.VisibilityProperty, bindingVisibility);



                        bindingFill = new MultiBinding();

                        bindFillArFocus = new Binding("bArticleFocus");
                        bindFillArFocus.Source = th;
                        bindingFill.Bindings.Add(bindFillArFocus);

                        bindFillArHasKeyword = new Binding("bIsPaperKeywordExist");
                        bindFillArHasKeyword.Source = th;
                        bindingFill.Bindings.Add(bindFillArHasKeyword);

                        bindingFill.Converter = new ArticlePolygonFillSolidColorBrush();
                        cutPolygon.SetBinding(Polygon.FillProperty, bindingFill);


                        cutPolygon.StrokeThickness = 3;
                        cutPolygon.StrokeDashArray = dc;

                        // The cut polygon's points are computed by ArticleCutPolygonPoints from
                        // the page serial, the margin dictionary, the article and the cut path.
                        // Unlike the other two kinds, they are not checked for a minimum count.
                        MultiBinding bindingPoints = new MultiBinding();

                        Binding bindrSerial = new Binding("strSerial");
                        bindrSerial.Source = page;
                        bindingPoints.Bindings.Add(bindrSerial);

                        Binding bindCodeMargin = new Binding("DicCodeMargin");
                        bindCodeMargin.Source = this;
                        bindingPoints.Bindings.Add(bindCodeMargin);

                        Binding bindingArticle = new Binding();
                        bindingArticle.Source = th;
                        bindingPoints.Bindings.Add(bindingArticle);

                        Binding bindrPath = new Binding("strLocalCutPathTemp");
                        bindrPath.Source = page;
                        bindingPoints.Bindings.Add(bindrPath);


                        bindingPoints.Converter = new ArticleCutPolygonPoints();
                        cutPolygon.SetBinding(Polygon.PointsProperty, bindingPoints);

                        cutPolygon.ContextMenu = new ArticleContextMenu();
                        cutPolygon.MouseMove += ArticlePolygonMouseOver;
                        cutPolygon.MouseLeftButtonDown += ArticlePolygonMouseLBDown;
                        PaperViewPagePolygon.Children.Add(cutPolygon);
                        #endregion
                    }
                }
            }
            // The page combo box's SelectionChanged handler is detached while its selection is
            // set, because that handler calls OpenPage. Without this the page would be opened a
            // second time.
            CurrentViewPage = page;
            if (newspaperPageComboBox.ItemsSource != null && newspaperPageComboBox.SelectedItem != page)
            {
                newspaperPageComboBox.SelectionChanged -= newspaperPageComboBox_SelectionChanged;
                newspaperPageComboBox.SelectedItem = page;
                newspaperPageComboBox.SelectionChanged += newspaperPageComboBox_SelectionChanged;
            }

            // When the chosen image cannot be drawn, the page is pointed at the skin's
            // Download.png and the failed file is deleted. The next OpenPage then finds no usable
            // file and downloads it again. The check on the name keeps the skin image itself from
            // being deleted.
            if (!DrawPage(page, false))
            {
                try
                {
                    if(page.strLocalOgnPath.IndexOf("Download.png") == -1)
                    {
                        string strBrokenFilePath = page.strLocalOgnPath;
                        page.strLocalOgnPath = li.strSkinPath + Path.DirectorySeparatorChar + "Download.png";
                        File.Delete(strBrokenFilePath);
                    }
                }
                catch (IOException iex)
                {
                    string e = iex.Message;
                }
            }

            PaperViewPageScroll.ScrollToHome();

            // GetTreeViewItem finds only containers that have already been generated. When it
            // returns null, the virtualized search is used to locate the page in the article tree.
            ItemsControl pageItem = GetTreeViewItem(page, treeArticleList);
            if(pageItem == null)
            {
                GetVirtualTreeViewItem(treeArticleList, page);
            }
            else
            {
                pageItem.BringIntoView();
            }

            MakeHighlightMakerOnPaperView();

            si.SendScrapNPageViewLog(ui.nMemberNumber.ToString(), ui.strID, page.strSerial.Substring(8, 4), page.strSerial, ApplicationVersionInfo, 0);

            // In inspection mode, the page serial is recorded once unless CurPaperCode is "1111".
            // Every article on the page is then flagged (bLoop true, bDownSate false) and its
            // background download restarted.
            if (IsInspectionModeOn)
            {
                if (!listInspectionPageSerials.Contains(CurrentViewPage.strSerial) && CurPaperCode != "1111")
                {
                    listInspectionPageSerials.Add(CurrentViewPage.strSerial);
                }

                foreach (Article ar in CurrentViewPage.colArticle)
                {
                    ar.bLoop = true;
                    ar.bDownSate = false;
                    ar.DownloadArticleFileInBackground(false);
                }
            }

            // Keeps listViewedPaperPage free of duplicates; each serial is added only the first
            // time its page is viewed.
            if (!listViewedPaperPage.Contains(CurrentViewPage.strSerial))
            {
                listViewedPaperPage.Add(CurrentViewPage.strSerial);
            }

            return 1;
        }

        /// <summary>
        /// Searches depth-first for the container of item under an ItemsControl. It returns null
        /// for a null, invisible, not-yet-generated or empty control, so collapsed or virtualized
        /// branches that have no containers yet are never searched.
        /// </summary>
        private ItemsControl GetTreeViewItem(object item, ItemsControl treeViewItem)
        {
            if (treeViewItem == null) return null;
            if (treeViewItem.IsVisible == false) return null;
            if (treeViewItem.ItemContainerGenerator.Status !=
            System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                return null;
            }
            if (treeViewItem.Items.Count == 0) return null;
            ItemsControl item1 = treeViewItem.ItemContainerGenerator.ContainerFromItem(item) as ItemsControl;
            if (item1 == null)
            {
                for (int i = 0; i < treeViewItem.Items.Count; ++i)
                {
                    var item2 = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as ItemsControl;
                    item2 = GetTreeViewItem(item, item2);
                    if (item2 != null) return item2;
                }
            }
            return item1;
        }

        /// <summary>
        /// PropertyChanged handler attached to a page by OpenPage when a download starts. Events
        /// from a page other than the one now viewed, matched by serial, are ignored.
        /// DownloadFileComplete redraws the page. DownloadFileFailed shows the busy overlay and
        /// starts another download, so each failure leads to a new attempt.
        /// </summary>
        private void RefreshPage(object sender, PropertyChangedEventArgs e)
        {
            Page thePage = sender as Page;

            // A null sender or no current page only clears the busy overlay.
            if (thePage == null || CurrentViewPage == null)
            {
                try
                {
                    busyPaperViewMainGrid.IsBusy = false;
                    return;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                return;
            }

            try
            {
                if (thePage.strSerial == CurrentViewPage.strSerial && e.PropertyName.Equals("DownloadFileComplete"))
                {
                    // If the downloaded file cannot be drawn, it is deleted and bRefreshPage is
                    // reset. On success, a pending refresh shows a message and makes the polygon
                    // layer visible again.
                    if (!DrawPage(thePage))
                    {
                        try
                        {
                            File.Delete(thePage.strLocalOgnPath);
                        }
                        catch (IOException iex)
                        {
                            string ems = iex.Message;
                        }
                        bRefreshPage = false;
                    }
                    else
                    {
                        if (bRefreshPage)
                        {
                            CustomMessageBox.Show("현재 지면을 갱신하였습니다.", Default.MESSAGEBOX_HEADER, true);
                            bRefreshPage = false;
                            PaperViewPagePolygon.Visibility = Visibility.Visible;
                        }
                    }
                    try
                    {
                        busyPaperViewMainGrid.IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                else if (thePage.strSerial == CurrentViewPage.strSerial && e.PropertyName.Equals("DownloadFileFailed"))
                {
                    try
                    {
                        busyPaperViewMainGrid.IsBusy = true;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                    thePage.DownloadPageFileEvent();
                }
            }catch(Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Loads strLocalOgnPath into the page image and returns false on any exception. If the
        /// page code's gamma is neither 0 nor 1, a sibling file named "&lt;path&gt;.gamma" is used
        /// instead, written on first use as a JPEG at quality 90. For example, ".../p1.jpg" with
        /// gamma 1.2 becomes ".../p1.jpg.gamma". OpenPage deletes that cache whenever it rejects a
        /// cut file.
        /// </summary>
        private bool DrawPage(Page page, bool refresh = false)
        {
            try
            {
                string filepath = page.strLocalOgnPath;
                string strPageCode = page.strSerial.Substring(8, 4);
                float gamma = setting.GetPaperGamma(strPageCode);
                BitmapImage img = null;
                if (gamma != 0.0f && gamma != 1f)
                {
                    string strGammaFile = filepath + ".gamma";
                    if (!File.Exists(strGammaFile))
                    {
                        Bitmap bitmap = ImageTools.BitmapImage2Bitmap(ImageTools.BitmapImageFromUri(new Uri(filepath)));
                        Bitmap bitmap_adjust = ImageTools.AdjustGamma(bitmap, gamma, 1);
                        // The unadjusted bitmap is disposed as soon as the adjusted copy exists.
                        // The adjusted copy is then both saved as the cache and converted for
                        // display.
                        bitmap.Dispose();
                        ImageCodecInfo jpgeEncoder = ImageTools.GetEncoderInfo("image/jpeg");
                        EncoderParameters myEncoderParameters = new EncoderParameters(1);
                        EncoderParameter myEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        bitmap_adjust.Save(strGammaFile, jpgeEncoder, myEncoderParameters);
                        img = ImageTools.BitmapToImageSource(bitmap_adjust);
                    }
                    else
                    {
                        img = ImageTools.BitmapImageFromUri(new Uri(strGammaFile));
                    }
                }
                else
                {
                    img = ImageTools.BitmapImageFromUri(new Uri(filepath));
                }

                PaperViewPageImage.Source = img;


                // The image's pixel size is stored on the page before the two ratio methods run
                // with the page and the current dPaperViewRatio.
                page.sizOrgImage = new Size(img.PixelWidth, img.PixelHeight);
                SetcolDoublePaperViewRatio(page);
                CalcPaperViewRatio(false, dPaperViewRatio, true);
            }
            catch (Exception ex)
            {
                string exm = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the last page added to the selection and first writes an action log whose code
        /// depends on the parent medium's headline mode. OpenPage detaches this handler while it
        /// sets the selection itself, so programmatic changes do not come back here.
        /// </summary>
        private void newspaperPageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                Page changedPage = e.AddedItems[e.AddedItems.Count - 1] as Page;
                if (changedPage != null)
                {
                    if (changedPage.Parent_medium != null)
                    {
                        if (changedPage.Parent_medium.IsHeadlineMode == true)
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-002-M-0006");
                        }
                        else
                        {
                            Log4NetUtil.ActionLogWriteToFile("N-002-M-0005");
                        }
                    }

                    OpenPage(changedPage);
                }
            }
        }

        private void PaperViewPageCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            PaperViewOverMenuPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Places the hover menu at the polygon's leftmost point, using the smaller Y on a tie,
        /// scaled by dPaperViewRatio into canvas coordinates. For example, points (50,80), (50,20),
        /// (120,20) give (50,20): the first point seeds the search because the start value has X 0.
        /// The article in the polygon's Tag is handed to the menu, which shows unless
        /// bPaperOverMenuHide is set.
        /// </summary>
        private void ArticlePolygonMouseOver(object sender, MouseEventArgs e)
        {

            Polygon polygon = sender as Polygon;

            if (polygon == null)
            {
                return;
            }

            Point boundingTopLeft = new Point(0, 0);


            foreach (Point p in polygon.Points)
            {
                if (boundingTopLeft.X == 0)
                {
                    boundingTopLeft = p;
                }
                else if (boundingTopLeft.X == p.X)
                {
                    if (boundingTopLeft.Y > p.Y)
                    {
                        boundingTopLeft = p;
                    }
                }
                else if (boundingTopLeft.X > p.X)
                {
                    boundingTopLeft = p;
                }

            }

            Rect bounding_rect = VisualTreeHelper.GetContentBounds(polygon);

            Panel parentPanel = polygon.Parent as Panel;


            PaperViewOverMenuPanel.Tag = polygon.Tag;

            Canvas.SetLeft(PaperViewOverMenuPanel, boundingTopLeft.X * dPaperViewRatio);
            Canvas.SetTop(PaperViewOverMenuPanel, boundingTopLeft.Y * dPaperViewRatio);

            if (setting.bPaperOverMenuHide == false)
            {
                PaperViewOverMenuPanel.Visibility = Visibility.Visible;
            }

            return;
        }

        /// <summary>
        /// A left click scraps an unscrapped article. Clicking a scrapped article unscraps it only
        /// when duplicate scraps are disabled; otherwise nothing changes. The media name comes from
        /// the page code and falls back to btnSetMedia's content when the lookup fails.
        /// </summary>
        private void ArticlePolygonMouseLBDown(object sender, MouseButtonEventArgs e)
        {
            //polygon를 찾는다.
            Polygon polygon = sender as Polygon;

            if (polygon == null)
            {
                return;
            }

            //polygon에 할당된 기사를 찾는다.
            Article select_article = (Article)polygon.Tag;

            string strMedia = "";
            try
            {
                //기사의 타입을 정한다(스크랩마스터에서 미디어 타입 : 기사 타입)
                string pageCode = select_article.strSerial.Substring(8, 4);
                strMedia = mediaData.dicCodeMediaName[pageCode];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                strMedia = "";
            }


            if (strMedia == "") strMedia = btnSetMedia.Content.ToString();
            select_article.strMediaData = strMedia;


            //폴리곤을 좌클릭하면 스크랩이 된다...
            if (!select_article.bIsScrapped)
            {
                select_article.bIsScrapped = true;
            }
            else
            { // 스크랩 해제

                if (setting.ArticleDuplicateScrapEnable == false)
                {

                    // The article is swapped for its group entry in the scrap tree. A sub-article
                    // is detached from its top article. A top article hands its role to its first
                    // sub, which takes the remaining subs. For example, top T with [A,B] becomes A
                    // with [B], and B's primary serial becomes A's serial.
                    select_article = this.ScrapListTreeViewGrid.GetScrapGroupArticle(select_article.strSerial);
                    if (select_article.TopArticle != null)
                    {
                        // 상위기사의 서브리스트에서 제거하고 하위기사의 상위정보와 서브정보 제거후 리스트 화면 갱신
                        Article topArticle = select_article.TopArticle;
                        topArticle.SubArticle.Remove(select_article);
                        // An emptied sub-list is set to null, so elsewhere a non-null SubArticle
                        // always means the article has subs.
                        if (topArticle.SubArticle.Count == 0)
                        {
                            topArticle.SubArticle = null;
                        }
                        select_article.TopArticle = null;
                        select_article.strPrimaryArticleSerial = "";
                    }
                    else if (select_article.SubArticle != null)
                    {
                        Article newTopArticle = select_article.SubArticle[0];
                        select_article.SubArticle.RemoveAt(0);
                        newTopArticle.TopArticle = null;
                        newTopArticle.SubArticle = select_article.SubArticle;
                        newTopArticle.strPrimaryArticleSerial = "";

                        foreach (Article sub in newTopArticle.SubArticle)
                        {
                            sub.TopArticle = newTopArticle;
                            sub.strPrimaryArticleSerial = newTopArticle.strSerial;
                        }
                        if (newTopArticle.SubArticle.Count == 0)
                        {
                            newTopArticle.SubArticle = null;
                        }
                        select_article.SubArticle = null;

                        this.ScrapListTreeViewGrid.TyeScrapArticleSort(select_article);
                    }

                    // The scrap flag is cleared only after the group links are rebuilt, so
                    // anything reacting to the flag sees the final grouping.
                    select_article.bIsScrapped = false;
                }
            }
        }
    }
}
