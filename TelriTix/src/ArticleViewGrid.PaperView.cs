/*
 * Drives an article viewer panel: it re-collects an online article from a crawl server, and it
 * shows a newspaper page image with the article's outline drawn as a polygon. The page image can
 * be zoomed with Ctrl+wheel and panned by dragging. A page arrives through RefreshPage when its
 * download finishes, and DrawPage loads it, with optional gamma correction. DrawPage then rebuilds
 * the zoom table in SetcolDoublePaperViewRatio and lays out image and polygons in
 * CalcPaperViewRatio. The zoom handlers and the size-change handler share dArticlePageViewRatio,
 * nArticleViewMode and the two fit keys, so the table must be built before CalcPaperViewRatio uses
 * those keys.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using mshtml;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using static TelriTix.MainWindow;

namespace TelriTix
{
    public partial class ArticleViewGrid : System.Windows.Controls.Grid, INotifyPropertyChanged
    {
        /// <summary>
        /// Gives keyboard focus to the hovered grid so it gets key input without a click; if the
        /// sender is not an AntiAliasedGrid, the null reference is caught and only traced.
        /// </summary>
        private void ArticleImagePanel_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                AntiAliasedGrid grid = sender as AntiAliasedGrid;
                grid.Focus();
                Keyboard.Focus(grid);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Handler for an HTML event from the embedded browser that moves focus to the browser
        /// control and then to its document, so the page content takes keyboard input.
        /// </summary>
        private void MouseOverEventHandler(IHTMLEventObj e)
        {
            try
            {
                OnlineArticleWB.Focus();
                ((HTMLDocument)OnlineArticleWB.Document).focus();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Asks the crawl server to fetch the current online article again, showing a progress
        /// window meanwhile, and on result code "0" refreshes the locally cached article data;
        /// other article modes return at once.
        /// </summary>
        private void OnlineSearchArticleReCrawlButton_Click(object sender, RoutedEventArgs e)
        {
            if (article == null) { return; }

            string msg = "";
            RECT rt_window;
            Point pt = new Point();
            Object _lockobj;

            try
            {
                if (article.nArticleMode != ArticleMode.OnlineArticle) { return; }

                Mouse.OverrideCursor = Cursors.Wait;

                // The host comes from the server list entry "ONLINE_CRAWL_SERVER"; the body below
                // is built as form-encoded text, with the free-text fields URL-encoded.
                string httpurl = "http://" + window.si.GetServerAddress("ONLINE_CRAWL_SERVER") + "/API/re_crawl.php";
                string senddata = "";
                senddata += "id=" + window.ui.strID;
                senddata += "&media_code=" + article.strOnlineArticleMediaCode;
                senddata += "&media_name=" + System.Web.HttpUtility.UrlEncode(article.strMediaData);
                // When OnlineRefType is 1 and a reference link is set, that link is sent in place
                // of the article's own URL.
                if (article.OnlineRefType == 1 && article.OnlineRefLink != "")
                    senddata += "&url=" + System.Web.HttpUtility.UrlEncode(article.OnlineRefLink);
                else
                    senddata += "&url=" + System.Web.HttpUtility.UrlEncode(article.strOnlineArticleURL);
                // A fresh GUID makes every request body different.
                senddata += "&dummy=" + (new Util()).MakeGUID();

                string str_json = "";

                // The window's screen rectangle plus half its actual size gives the screen point
                // of its centre, where the progress window is placed.
                rt_window = new RECT();
                Util.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(window).Handle, out rt_window);

                msg = "기사 재수집 중입니다.";
                pt = new Point(window.ActualWidth / 2, window.ActualHeight / 2);

                _lockobj = rt_window;
                // The progress window runs on its own STA thread with its own dispatcher loop, so
                // it keeps drawing while this UI thread is blocked in the HTTP call below; it is
                // driven only through window messages sent to send_param.
                Thread _progressWindowThread = new Thread(
                    new ThreadStart(
                        () =>
                        {
                            ProgressWindow progressWindow = null;
                            progressWindow = new ProgressWindow(1, msg, "", null);
                            progressWindow.Left = rt_window.Left + (pt.X - (progressWindow.Width / 2));
                            progressWindow.Top = rt_window.Top + (pt.Y - (progressWindow.Height / 2));
                            progressWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                            progressWindow.Tag = _lockobj;
                            progressWindow.Show();
                            // send_param is set on the progress thread and read on this thread by
                            // each SendMessage below.
                            send_param = new System.Windows.Interop.WindowInteropHelper(progressWindow).Handle;
                            Util.SendMessage(send_param, (uint)E_MESSAGE.MOVE_WINODOW_CENTER, System.IntPtr.Zero, System.IntPtr.Zero);
                            System.Windows.Threading.Dispatcher.Run();
                        }
                    )
                );
                _progressWindowThread.SetApartmentState(ApartmentState.STA);
                _progressWindowThread.Start();

                // Waits up to 2000 ms for a pulse on the object also put in the progress window's
                // Tag; on timeout it logs an error and closes the window, but the request is still
                // sent.
                lock (_lockobj)
                {
                    if (!System.Threading.Monitor.Wait(_lockobj, 2000))
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                        Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);
                    }
                }

                // Passes the progress window two display strings as unmanaged UTF-16 pointers
                // under the MSG_FILE_SAVE_PDF message id.
                Util.SendMessage(send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_PDF
                                , System.Runtime.InteropServices.Marshal.StringToHGlobalUni("기사 재수집 중입니다.")
                                , System.Runtime.InteropServices.Marshal.StringToHGlobalUni("잠시만 기다려주세요."));

                // The request runs on the UI thread; the progress window is closed as soon as it
                // returns, whatever the result.
                str_json = window.si.GetHttpData(httpurl, senddata, 1, false, 30000);
                Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);

                if (str_json != "")
                {

                    string convert_xml = str_json;

                    byte[] bytes = Encoding.UTF8.GetBytes(convert_xml);

                    XmlDocument xmlDocument = new XmlDocument();
                    // The JSON reader exposes the response as XML under a "root" element, so
                    // {"rc":"0"} reads as <root><rc>0</rc></root> and the result code is picked
                    // from there.
                    XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(bytes, XmlDictionaryReaderQuotas.Max);
                    try
                    {
                        if (!reader.IsEmptyElement)
                        {
                            xmlDocument.Load(reader);
                            reader.Close();

                            string strreCrawlArticleResultCode = xmlDocument.SelectSingleNode("//root").SelectSingleNode("rc").InnerText.ToString().Trim();

                            // Only "0" counts as success; any other code, or a missing rc node
                            // (which throws and is caught below), ends in a failure path.
                            if (strreCrawlArticleResultCode == "0")
                            {
                                RefreshOnlineArticle();

                                Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);

                                CustomMessageBox.Show("기사 내용 재수집 및 갱신 했습니다.\r\n\r\n" +
                                                        "이미 용지에서 편집중인 기사는 용지에서 삭제 후 \r\n" +
                                                        "다시 용지에 올려야 갱신됩니다.", Default.MESSAGEBOX_HEADER, true);
                            }
                            else
                            {
                                Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);
                                CustomMessageBox.Show("기사 재수집 및 갱신을 실패했습니다.", Default.MESSAGEBOX_HEADER, true);
                            }
                        }
                        else
                            Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);
                    }
                    catch (Exception ex)
                    {
                        Util.SendMessage(send_param, (uint)E_MESSAGE.CLOSE_WINODOW, System.IntPtr.Zero, System.IntPtr.Zero);
                        Mouse.OverrideCursor = null;
                        Trace.WriteLine(ex.Message);
                        return;
                    }
                }
                else
                    CustomMessageBox.Show("기사 재수집 및 갱신을 완료하지 못했습니다.\r\n\r\n일부 매체의 기사는 재수집 하지 못합니다.", Default.MESSAGEBOX_HEADER, true);

                // Restores the normal cursor on the empty-response path and after the parse paths
                // that do not return early.
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Clears the article's cached data after a re-crawl so that the next view rebuilds it: it
        /// downloads the article data again, then deletes the cached article image and the edit
        /// files named after the article serial. Errors are only traced, so a locked file stops the
        /// remaining deletions.
        /// </summary>
        private void RefreshOnlineArticle()
        {
            try
            {
                // Resetting the in-progress flag lets the download below run again even though
                // data was fetched before.
                article.bWorkingDownloadOnlineArticleData = false;
                if (article.ShowOnlineSearchArticleContextViewEnable)
                {
                    article.DownloadOnlineSearchArticleDataNoThread(true, false);
                }
                else
                {
                    article.DownloadOnlineSearchArticleDataNoTextNoThread();
                }

                // Blanking the path after deleting the image means later code treats the article
                // as having no local image.
                string strArticleImageLocalPath = article.strArticleImageLocalPath;
                if (System.IO.File.Exists(strArticleImageLocalPath)) { System.IO.File.Delete(strArticleImageLocalPath); }
                article.strArticleImageLocalPath = "";

                // The .eaz edit file lives in the scrap folder and the HTML and RTF copies in a
                // temp subfolder named by serial; deleting them makes no difference to articles
                // already placed on a sheet, as the success message tells the user.
                string editFileName = window.li.strScrapArticlePath + System.IO.Path.DirectorySeparatorChar + article.strSerial + ".eaz";
                string editTempFileName = window.li.strTempPath + System.IO.Path.DirectorySeparatorChar + article.strSerial;
                string articleHtmlFileName = editTempFileName + System.IO.Path.DirectorySeparatorChar + "data.html";
                string articleRtfFileName = editTempFileName + System.IO.Path.DirectorySeparatorChar + "data.rtf";

                if (System.IO.File.Exists(editFileName)) { System.IO.File.Delete(editFileName); }
                if (System.IO.File.Exists(articleHtmlFileName)) { System.IO.File.Delete(articleHtmlFileName); }
                if (System.IO.File.Exists(articleRtfFileName)) { System.IO.File.Delete(articleRtfFileName); }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Binds the re-crawl button's visibility to the bOnlineSearchArticleReCrawlEnable setting,
        /// so toggling the setting shows or hides the button without further code.
        /// </summary>
        private void OnlineSearchArticleReCrawlButton_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
                Binding ReCrawl_bind = new Binding("bOnlineSearchArticleReCrawlEnable");
                ReCrawl_bind.Source = window.setting;
                ReCrawl_bind.Converter = new BoolToVisibilityConverter();
                btn.SetBinding(UIElement.VisibilityProperty, ReCrawl_bind);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        #region "뷰 용지 기사 보기 기능"

        /// <summary>
        /// Refits the page when the viewer is resized, but only once a page image has been loaded;
        /// bWheel false keeps the scroll position scaled rather than anchored to the mouse.
        /// </summary>
        private void LayerPaperView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (PaperViewPageImage is null) { return; }
            if (PaperViewPageImage.Source is null) { return; }
            CalcPaperViewRatio(false);
        }

        /// <summary>
        /// Rebuilds the zoom-step table (key = percent, value = scale factor) and adds the two
        /// fit-to-width and fit-to-height factors for the current viewer size.
        /// </summary>
        public void SetcolDoublePaperViewRatio()
        {
            try
            {
                if (_article == null) { return; }
                if (curPage == null) { return; }

                Page page = curPage;

                // Clearing first drops fit entries left over from an earlier page or viewer size.
                this.colDoubleArticleViewRatio.Clear();
                this.colDoubleArticleViewRatio.Add(15  , 0.150);
                this.colDoubleArticleViewRatio.Add(20  , 0.200);
                this.colDoubleArticleViewRatio.Add(30  , 0.300);
                this.colDoubleArticleViewRatio.Add(35  , 0.350);
                this.colDoubleArticleViewRatio.Add(40  , 0.400);
                this.colDoubleArticleViewRatio.Add(45  , 0.450);
                this.colDoubleArticleViewRatio.Add(50  , 0.500);
                this.colDoubleArticleViewRatio.Add(55  , 0.550);
                this.colDoubleArticleViewRatio.Add(60  , 0.600);
                this.colDoubleArticleViewRatio.Add(65  , 0.650);
                this.colDoubleArticleViewRatio.Add(70  , 0.700);
                this.colDoubleArticleViewRatio.Add(75  , 0.750);
                this.colDoubleArticleViewRatio.Add(80  , 0.800);
                this.colDoubleArticleViewRatio.Add(85  , 0.850);
                this.colDoubleArticleViewRatio.Add(90  , 0.900);
                this.colDoubleArticleViewRatio.Add(100 , 1.000);
                this.colDoubleArticleViewRatio.Add(110 , 1.100);
                this.colDoubleArticleViewRatio.Add(120 , 1.200);
                this.colDoubleArticleViewRatio.Add(130 , 1.300);
                this.colDoubleArticleViewRatio.Add(150 , 1.500);
                this.colDoubleArticleViewRatio.Add(180 , 1.800);

                // The 20 px margin leaves room for the scroll bar. Example: viewer 1020 px wide,
                // image 2000 px gives 0.51, stored under key 51. Viewer 620 px gives 0.3, which
                // overwrites key 30 in place.
                double dWidthRatio = (PaperViewPageScroll.ActualWidth - 20) / dArticlePageViewImageOgnWidth;

                // A negative factor only happens when the viewer is under 20 px; the fit key then
                // falls back to 100, whose value is 1.0.
                if (dWidthRatio < 0)
                {
                    nWidthAdjust_colDoubleArticleViewRatioKey = 100; // 기본값
                }
                else
                {
                    // The int cast truncates, so 0.519 becomes key 51; the stored value keeps the
                    // exact factor.
                    nWidthAdjust_colDoubleArticleViewRatioKey = (int)(dWidthRatio * 100);
                    this.colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] = dWidthRatio;
                }

                double dHeightRatio = (PaperViewPageScroll.ActualHeight - 20) / dArticlePageViewImageOgnHeight;

                if (dHeightRatio < 0)
                {
                    nHeightAdjust_colDoubleArticleViewRatioKey = 100; // 기본값
                }
                else
                {
                    nHeightAdjust_colDoubleArticleViewRatioKey = (int)(dHeightRatio * 100);
                    this.colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey] = dHeightRatio;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies a zoom factor. In WIDTH, HEIGHT, FULL and ZOOM modes the factor comes from the
        /// table, otherwise from dRate. It then resizes the image, redraws the article polygons at
        /// the new scale and scrolls. With bWheel the scroll keeps the point under the mouse in
        /// place; without it the scroll offset is scaled. bOpenPage forces the work even when the
        /// factor is unchanged.
        /// </summary>
        public void CalcPaperViewRatio(bool bWheel, double dRate = 0, bool bOpenPage = false)
        {
            try
            {
                if (_article == null) { return; }
                if (curPage == null) { return; }

                Page page = curPage;

                if (PaperViewPageImage is null) { return; }
                if (PaperViewPageImage.Source is null) { return; }

                // Skips redundant work when the requested factor is the current one; a newly
                // opened page passes bOpenPage to get past this.
                if (dArticlePageViewRatio.Equals(dRate) && !bOpenPage) { return; }

                // Both fit entries reading 1.0 is taken as the table not yet fitted to this page,
                // so it is rebuilt before the mode lookup.
                if (colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] == 1 && 
                    colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey] == 1)
                {
                    SetcolDoublePaperViewRatio();
                }

                // FULL takes the smaller of the two fit factors so the whole page shows. Example:
                // width fit 0.51, height fit 0.3 gives 0.3. ZOOM always means 100 percent.
                if (nArticleViewMode == (int)eArticleViewMode.WIDTH) { dRate = colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey]; }
                else if (nArticleViewMode == (int)eArticleViewMode.HEIGHT) { dRate = colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey]; }
                else if (nArticleViewMode == (int)eArticleViewMode.FULL)
                {
                    if (colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] > colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey])
                    {
                        dRate = colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey];
                    }
                    else
                    {
                        dRate = colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey];
                    }
                }
                else if (nArticleViewMode == (int)eArticleViewMode.ZOOM) { dRate = colDoubleArticleViewRatio[100]; }

                // A zero or infinite factor, such as from a zero image size, leaves the view
                // unchanged.
                if (dRate == 0 || double.IsInfinity(dRate)) { return; }

                // The offsets are scaled by new/old factor before the factor is replaced, so the
                // same image point stays at the top-left. Example: offset 300 at 0.5, going to
                // 1.0, gives 600.
                var ptScaledScrollOffset = new Point(PaperViewPageScroll.HorizontalOffset * dRate / dArticlePageViewRatio, PaperViewPageScroll.VerticalOffset * dRate / dArticlePageViewRatio);

                dArticlePageViewRatio = dRate;
                PaperViewPageImage.Width = dArticlePageViewImageOgnWidth * dArticlePageViewRatio;
                PaperViewPageImage.Height = dArticlePageViewImageOgnHeight * dArticlePageViewRatio;

                // Both polygons are recreated on every call because their points are baked in at
                // the current scale.
                PaperViewPagePolygon.Children.Clear();
                PaperViewPagePolygon.Width = PaperViewPageImage.Width;
                PaperViewPagePolygon.Height = PaperViewPageImage.Height;

                DoubleCollection colDoubleCollection = new System.Windows.Media.DoubleCollection();
                colDoubleCollection.Add(2);
                colDoubleCollection.Add(1);

                // The outline needs at least four points to be drawn; a shorter coordinate list
                // draws no polygon.
                PointCollection ptCollection = article.GetCoordinateCollection(dArticlePageViewRatio, 0, 0);

                if (ptCollection.Count > 3)
                {
                    Polygon polyMatch = new Polygon();
                    polyMatch.Name = "OrgPoly";
                    polyMatch.Tag = article;
                    polyMatch.Points = ptCollection;
                    polyMatch.StrokeDashArray = colDoubleCollection;
                    polyMatch.StrokeThickness = 4;
                    MultiBinding bind_stroke = new MultiBinding();
                    bind_stroke.Converter = new ArticlePolygonStrokeSolidColorBrush2();
                    Binding bind_1 = new Binding("colScrapArticle");
                    bind_1.Source = window.scrapData;
                    bind_stroke.Bindings.Add(bind_1);
                    Binding bind_2 = new Binding();
                    bind_2.Source = article;
                    bind_stroke.Bindings.Add(bind_2);
                    polyMatch.SetBinding(Polygon.StrokeProperty, bind_stroke);

                    Binding bind_visibility = new Binding("strLocalOgnPath");
                    bind_visibility.Source = page;
                    bind_visibility.Converter = new ArticleOrgPolygonVisibility();
                    polyMatch.SetBinding(Polygon.VisibilityProperty, bind_visibility);

                    PaperViewPagePolygon.Children.Add(polyMatch);
                }

                // A second outline at 0.7 of the scale is built for pages whose image is the
                // reduced "p70" version. The two visibility converters, bound to the page's local
                // path, are what keep only one outline visible.
                PointCollection p70PtCollection = article.GetCoordinateCollection(0.7 * dArticlePageViewRatio, 0, 0);

                if (p70PtCollection.Count > 3)
                {
                    Polygon polyMatch = new Polygon();
                    polyMatch.Name = "P70Poly";
                    polyMatch.Tag = article;
                    polyMatch.Points = p70PtCollection;
                    polyMatch.StrokeDashArray = colDoubleCollection;
                    polyMatch.StrokeThickness = 4;
                    MultiBinding bind_stroke = new MultiBinding();
                    bind_stroke.Converter = new ArticlePolygonStrokeSolidColorBrush2();
                    Binding bind_1 = new Binding("colScrapArticle");
                    bind_1.Source = window.scrapData;
                    bind_stroke.Bindings.Add(bind_1);
                    Binding bind_2 = new Binding();
                    bind_2.Source = article;
                    bind_stroke.Bindings.Add(bind_2);
                    polyMatch.SetBinding(Polygon.StrokeProperty, bind_stroke);

                    Binding bind_visibility = new Binding("strLocalOgnPath");
                    bind_visibility.Source = page;
                    bind_visibility.Converter = new ArticleP70PolygonVisibility();
                    polyMatch.SetBinding(Polygon.VisibilityProperty, bind_visibility);


                    PaperViewPagePolygon.Children.Add(polyMatch);
                }

                // Mouse positions are read before the canvas is resized, so the canvas position
                // refers to the old layout.
                var mousePosition = Mouse.GetPosition(PaperViewPageScroll);
                var posArticleGridMouse = Mouse.GetPosition(PaperViewPageCanvas);

                var CanvasAct = new Size(PaperViewPageCanvas.ActualWidth, PaperViewPageCanvas.ActualHeight);
                var curCanvasSize = new Size(0, 0);

                // When the image is larger than the viewer the canvas is fixed to the image size
                // so the scroll viewer can scroll; otherwise NaN leaves it auto-sized.
                if ((PaperViewPageScroll.ActualWidth - PaperViewPageImage.Width) < 0)
                {
                    double dAdjustValue = PaperViewPageImage.Width;
                    PaperViewPageCanvas.Width = dAdjustValue;
                    curCanvasSize.Width = dAdjustValue;
                }
                else
                {
                    PaperViewPageCanvas.Width = double.NaN;
                }

                if ((PaperViewPageScroll.ActualHeight - PaperViewPageImage.Height) < 0)
                {
                    double dAdjustValue = PaperViewPageImage.Height;
                    PaperViewPageCanvas.Height = dAdjustValue;
                    curCanvasSize.Height = dAdjustValue;
                }
                else
                {
                    PaperViewPageCanvas.Height = double.NaN;
                }

                // Each ratio is new canvas size over old, and stays 0 when the image fits that
                // axis, which turns off mouse anchoring on that axis.
                double dWidthRatio = 0;
                double dHeightRatio = 0;

                if (curCanvasSize.Width > 0)
                {
                    dWidthRatio = curCanvasSize.Width / CanvasAct.Width;
                }
                if (curCanvasSize.Height > 0)
                {
                    dHeightRatio = curCanvasSize.Height / CanvasAct.Height;
                }

                // Maps the mouse's canvas point to where it lands after scaling, then subtracts
                // its viewer position. Example: old canvas 1000, mouse at 400 in canvas and 200 in
                // viewer, new canvas 1500. The new offset is 400*1.5-200 = 400.
                double nX = posArticleGridMouse.X * dWidthRatio;
                double nY = posArticleGridMouse.Y * dHeightRatio;

                PaperViewPageScroll.UpdateLayout();

                if (nX > 0 & bWheel)
                {
                    nX = nX - mousePosition.X;
                    PaperViewPageScroll.ScrollToHorizontalOffset(nX);
                }

                if (nY > 0 & bWheel)
                {
                    nY = nY - mousePosition.Y;
                    PaperViewPageScroll.ScrollToVerticalOffset(nY);
                }

                // Without the wheel, the offsets scaled before the resize are applied instead.
                if (!bWheel)
                {
                    PaperViewPageScroll.ScrollToHorizontalOffset(ptScaledScrollOffset.X);
                    PaperViewPageScroll.ScrollToVerticalOffset(ptScaledScrollOffset.Y);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// PropertyChanged handler for pages. For the page currently shown it draws the page when
        /// the download finishes and requests the download again when it fails. A missing page or
        /// current page just clears the busy indicator.
        /// </summary>
        public void RefreshPage(object sender, PropertyChangedEventArgs e)
        {
            Page page = sender as Page;
            if (page == null || curPage == null)
            {
                try
                {
                    busyPaperViewMainGrid.IsBusy = false;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                return;
            }

            try
            {
                if (page.strSerial == curPage.strSerial && 
                    e.PropertyName.Equals("DownloadFileComplete"))
                {
                    // A page that fails to draw has its local file deleted; IO errors on the
                    // delete are only written to debug output.
                    if (DrawPage(page) == false)
                    {
                        try
                        {
                            System.IO.File.Delete(page.strLocalOgnPath);
                        }
                        catch (System.IO.IOException io)
                        {
                            Debug.Write(io.Message);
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
                else if (page.strSerial == curPage.strSerial &&
                         e.PropertyName.Equals("DownloadFileFailed"))
                {
                    try
                    {
                        busyPaperViewMainGrid.IsBusy = true;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    // The busy indicator is shown before asking the page to download again; it is
                    // cleared by a later completion event, through DrawPage.
                    page.DownloadPageFileEvent();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Loads the page image, gamma-corrected when the setting asks for it. It then records the
        /// pixel size, rebuilds the zoom table, forces a layout at the current factor and scrolls
        /// to the article. Returns false on any error and clears the busy indicator in both
        /// outcomes.
        /// </summary>
        private bool DrawPage(Page page)
        {
            try
            {
                string strFilePath = page.strLocalOgnPath;
                // Characters 8 to 11 of the serial select the gamma setting; a serial shorter than
                // 12 throws and the method returns false.
                string strLocationCode = page.strSerial.Substring(8, 4);
                float pageGamma = window.setting.GetPaperGamma(strLocationCode);

                System.Windows.Media.Imaging.BitmapImage bitmapImg = null;

                // A gamma of 0 or 1 means no correction, and the original file is shown as is.
                if (pageGamma != 0 && pageGamma != 1)     
                {
                    string gammaPath = strFilePath + ".gamma";

                    // The corrected image is cached beside the original with a ".gamma" suffix,
                    // saved as JPEG at quality 90. While that file exists it is reused as it is,
                    // whatever the current gamma value.
                    if (!System.IO.File.Exists(gammaPath))
                    {
                        Bitmap roadBitmap = ImageTools.BitmapImage2Bitmap(ImageTools.BitmapImageFromUri(new Uri(strFilePath)));
                        Bitmap roadGammaBitmap = ImageTools.AdjustGamma(roadBitmap, pageGamma, 1);
                        roadBitmap.Dispose();

                        System.Drawing.Imaging.ImageCodecInfo ici = ImageTools.GetEncoderInfo("image/jpeg");
                        System.Drawing.Imaging.EncoderParameters eps = new System.Drawing.Imaging.EncoderParameters(1);
                        System.Drawing.Imaging.EncoderParameter ep = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                        eps.Param[0] = ep;

                        roadGammaBitmap.Save(gammaPath, ici, eps);

                        bitmapImg = ImageTools.BitmapToImageSource(roadGammaBitmap);
                    }
                    else
                    {
                        bitmapImg = ImageTools.BitmapImageFromUri(new Uri(gammaPath));
                    }
                }
                else
                {
                    bitmapImg = ImageTools.BitmapImageFromUri(new Uri(strFilePath));
                }

                PaperViewPageImage.Source = bitmapImg;
                dArticlePageViewImageOgnWidth = bitmapImg.PixelWidth;
                dArticlePageViewImageOgnHeight = bitmapImg.PixelHeight;
                // The table must be rebuilt from the new pixel size before the layout call, which
                // reads the fit keys; bOpenPage gets past the same-factor check.
                SetcolDoublePaperViewRatio();
                CalcPaperViewRatio(false, dArticlePageViewRatio, true);

                PaperViewArticleFocus(article);
            }
            catch(Exception e)
            {
                Debug.WriteLine(e.Message);
                busyPaperViewMainGrid.IsBusy = false;
                return false;
            }

            busyPaperViewMainGrid.IsBusy = false;

            return true;
        }

        /// <summary>
        /// Picks the outline that matches the page file: "P70Poly" when the current page path
        /// contains "p70", otherwise "OrgPoly". Returns null when that one was not drawn.
        /// </summary>
        private Polygon GetPolygonByArticle()
        {
            Polygon polyMatch = null;
            foreach (Polygon poly in PaperViewPagePolygon.Children)
            {
                if (curPage.strLocalOgnPath.IndexOf("p70") != -1)
                {
                    if (poly.Name != "P70Poly") { continue; }
                    polyMatch = poly;
                    break;
                }
                else
                {
                    if (poly.Name != "OrgPoly") { continue; }
                    polyMatch = poly;
                    break;
                }
            }

            return polyMatch;
        }

        /// <summary>
        /// Scrolls the viewer to the top-left of the shown outline and sets bArticleFocus on the
        /// article stored in the outline's Tag; it does nothing when no outline is drawn.
        /// </summary>
        public void PaperViewArticleFocus(Article article)
        {
            Polygon polyMatch = GetPolygonByArticle();
            
            if (polyMatch is null) { return; }
            
            double dPolygonTop = GetPolygonTop(polyMatch);
            PaperViewPageScroll.ScrollToVerticalOffset(dPolygonTop);
            double dPolygonLeft = GetPolygonLeft(polyMatch);
            PaperViewPageScroll.ScrollToHorizontalOffset(dPolygonLeft);

            (polyMatch.Tag as Article).bArticleFocus = true;
        }

        /// <summary>
        /// Returns the smallest Y among the outline points minus a 5 px margin, or 0 for an outline
        /// with no points.
        /// </summary>
        private double GetPolygonTop(Polygon polygon)
        {
            double min_y = -1;

            foreach (Point point in polygon.Points)
            {
                // -1 marks "nothing seen yet", so the first point always sets the minimum.
                if (min_y > point.Y || min_y == -1) { min_y = point.Y; }
            }
            if (min_y == -1) { return 0; }
            return min_y - 5;
        }

        private double GetPolygonLeft(Polygon polygon)
        {
            double min_x = -1;

            foreach (Point point in polygon.Points)
            {
                if (min_x > point.X || min_x == -1) { min_x = point.X; }
            }
            if (min_x == -1) { return 0; }
            return min_x - 5;
        }

        /// <summary>
        /// Ctrl+wheel zooms one step, out for a negative delta and in otherwise, and is marked
        /// handled so the scroll viewer does not also scroll; a wheel without Ctrl scrolls
        /// normally.
        /// </summary>
        private void PaperViewMainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (e.Delta < 0)
                {
                    PaperViewZoomOut();
                }
                else
                {
                    PaperViewZoomIn();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Steps to the first table entry, in key enumeration order, whose factor is above the
        /// current one. Reaching the 100 entry or a fit entry switches to that mode so the factor
        /// is taken from the table; any other entry sets NONE with its factor.
        /// </summary>
        private void PaperViewZoomIn(bool bWheel = true)
        {
            foreach (int key in colDoubleArticleViewRatio.Keys)
            {
                if (colDoubleArticleViewRatio[key] > dArticlePageViewRatio)
                {
                    // Key 100 is tested before the fit keys, so a fit factor stored under key 100
                    // still gives ZOOM mode.
                    if (key == 100)
                    {
                        nArticleViewMode = (int)eArticleViewMode.ZOOM;

                        CalcPaperViewRatio(bWheel);

                        break;
                    }
                    else if (key == nHeightAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.HEIGHT;

                        CalcPaperViewRatio(bWheel);

                        break;
                    }
                    else if (key == nWidthAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.WIDTH;

                        CalcPaperViewRatio(bWheel);

                        break;
                    }

                    nArticleViewMode = (int)eArticleViewMode.NONE;

                    CalcPaperViewRatio(bWheel, colDoubleArticleViewRatio[key]);

                    break;
                }
            }
        }

        /// <summary>
        /// Steps back to the entry just before the first one whose factor is at least the current
        /// one. Example: at 0.5 with 0.45 before it, the view goes to 0.45 in NONE mode. Nothing
        /// happens when the current factor is at or below the first entry.
        /// </summary>
        private void PaperViewZoomOut(bool bWheel = true)
        {
            double dPreVal = 0;
            int nPreKey = 0;
            foreach (int key in colDoubleArticleViewRatio.Keys)
            {
                if (colDoubleArticleViewRatio[key] >= dArticlePageViewRatio)
                {
                    // A previous value of 0 means no entry came before the match, so there is no
                    // smaller step.
                    if (dPreVal.Equals(0)) { break; }

                    // Landing on a fit entry restores that fit mode, so later resizes keep
                    // refitting.
                    if (nPreKey == nHeightAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.HEIGHT;

                        CalcPaperViewRatio(bWheel);

                        break;
                    }
                    else if (nPreKey == nWidthAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.WIDTH;

                        CalcPaperViewRatio(bWheel);

                        break;
                    }

                    nArticleViewMode = (int)eArticleViewMode.NONE;

                    CalcPaperViewRatio(bWheel, dPreVal);

                    break;
                }

                dPreVal = colDoubleArticleViewRatio[key];
                nPreKey = key;
            }
        }

        /// <summary>
        /// Starts a drag-pan inside the viewport: it shows the move cursor, records the start point
        /// and captures the mouse so moves outside the viewer still arrive.
        /// </summary>
        private void PaperViewPageScroll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ScrollViewer)) { return; }

            Point point = e.GetPosition(PaperViewPageScroll);

            if (point.X <= PaperViewPageScroll.ViewportWidth && point.Y < PaperViewPageScroll.ViewportHeight) //make sure we still can use the scrollbars
            {
                Mouse.OverrideCursor = Cursors.SizeAll;
                lastDragPoint = point;
                Mouse.Capture(PaperViewPageScroll);
            }
        }

        /// <summary>
        /// While the left button is held, moves the scroll offsets opposite to the mouse so the
        /// page follows the cursor. Example: dragging 30 px right lowers the horizontal offset by
        /// 30.
        /// </summary>
        private void PaperViewPageScroll_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is ScrollViewer)) { return; }

            if (lastDragPoint.HasValue && e.LeftButton == MouseButtonState.Pressed)
            {
                Point arPt = e.GetPosition(PaperViewPageScroll);
                double dX = arPt.X - lastDragPoint.Value.X;
                double dY = arPt.Y - lastDragPoint.Value.Y;

                // The anchor moves each time, so each event scrolls only by the distance since the
                // last one.
                lastDragPoint = arPt;

                PaperViewPageScroll.ScrollToHorizontalOffset(PaperViewPageScroll.HorizontalOffset - dX);
                PaperViewPageScroll.ScrollToVerticalOffset(PaperViewPageScroll.VerticalOffset - dY);
            }
        }

        /// <summary>
        /// Ends the drag: restores the cursor, releases capture and clears the anchor so moves stop
        /// panning.
        /// </summary>
        private void PaperViewPageScroll_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ScrollViewer)) { return; }

            Mouse.OverrideCursor = null;
            PaperViewPageScroll.ReleaseMouseCapture();
            lastDragPoint = null;
        }

        /// <summary>
        /// Leaving the viewer ends a drag in the same way as releasing the button.
        /// </summary>
        private void PaperViewPageScroll_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
            PaperViewPageScroll.ReleaseMouseCapture();
            lastDragPoint = null;
        }

        #endregion

        #region "뷰 용지 기사 전체 보기 기능"

        /// <summary>
        /// Records where the left button went down and counts presses for the click timer logic.
        /// </summary>
        private void PaperViewMainGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseStartPt = e.GetPosition(this);
            ClickCount++;
        }

        /// <summary>
        /// On release, stops the click timer. A release outside the grid resets the count and both
        /// points to (-1,-1); otherwise it records the end point and restarts the timer from zero.
        /// </summary>
        private void PaperViewMainGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LeftClickTimer.Stop();
            if (!PaperViewMainGrid.IsMouseOver)
            {
                ClickCount = 0;
                mouseStartPt = new Point(-1, -1);
                mouseEndPt = new Point(-1, -1);
                return;
            }
            mouseEndPt = e.GetPosition(this);
            LeftClickTimer.Start();
        }

        #endregion

        /// <summary>
        /// When gridWindow is not set, the article view's own zoom table and factor are set up on
        /// load (the article-view counterparts of the paper-view methods here).
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (gridWindow is null)
            {
                SetcolDoubleArticleViewRatio();
                CalcArticleViewRatio(false, dArticleViewRatio, true);
            }
        }

        /// <summary>
        /// Writes an action log entry for the current mode, then copies the article image to the
        /// clipboard. Paper articles use their page image. Online and user-made articles use the
        /// local image file when it exists and otherwise the call with false and an empty path.
        /// </summary>
        private void articleClipboardButton_Click(object sender, RoutedEventArgs e)
        {
            if (article == null) { return; }

            switch (window.nMode)
            {
                case ViewMode.MainMode:
                    Log4NetUtil.ActionLogWriteToFile("N-011-B-0010");
                    break;

                case ViewMode.ScrapEditMode:
                    // In scrap edit mode the log code depends on whether dahamiarticle is set.
                    if (dahamiarticle != null)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-027-B-0010");
                    }
                    else
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-028-B-0010");
                    }

                    break;
            }

            if (article.nArticleMode == ArticleMode.PaperArticle)
            {
                article.CopyImageToClipboard(true, false);
            }

            if (article.nArticleMode == ArticleMode.OnlineArticle ||
                article.nArticleMode == ArticleMode.UserMakeArticle)
            {
                string strArticleOnlinePath = "";
                if (article.strArticleImageLocalPath != "" &&
                    System.IO.File.Exists(article.strArticleImageLocalPath))
                {
                    strArticleOnlinePath = article.strArticleImageLocalPath;
                }

                if (strArticleOnlinePath == "")
                {
                    article.CopyOnlineImageToClipboard(false, "");
                }

                if (System.IO.File.Exists(strArticleOnlinePath))
                {
                    article.CopyOnlineImageToClipboard(true, strArticleOnlinePath);
                }
            }
        }

        /// <summary>
        /// Opens the article in a modal large-view window sized to the working area of the monitor
        /// under the cursor, minus 50 px on each axis.
        /// </summary>
        private void articleNewWindowViewButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.Screen current = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position);

            int nNewWindowWidth = current.WorkingArea.Width - 50;
            int nNewWindowHeight = current.WorkingArea.Height - 50;

            ArticleLargeViewWindow newArticleLargeViewWindow = new ArticleLargeViewWindow(window, article, null);
            newArticleLargeViewWindow.Width = nNewWindowWidth;
            newArticleLargeViewWindow.Height = nNewWindowHeight;
            newArticleLargeViewWindow.ShowDialog();
        }
    }
}
