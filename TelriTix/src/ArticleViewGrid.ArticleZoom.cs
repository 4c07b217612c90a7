/*
 * Shows an article inside this grid as a zoomable image, as a web page or as a loading overlay,
 * and handles zooming, printing and closing it. SetArticleView decides which part is visible.
 * SetcolDoubleArticleViewRatio rebuilds the shared table of zoom steps and adds fit-to-width and
 * fit-to-height entries measured from the viewport. CalcArticleViewRatio turns nArticleViewMode
 * into a scale, resizes the image and restores or anchors the scroll position. The fit buttons,
 * the step buttons and Ctrl+wheel either set a mode or pick a neighbouring table step and then
 * call CalcArticleViewRatio, so the table must be filled before a step runs. The buttons and the
 * wheel zoom also write an action log code chosen by the window's view mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;
using static TelriTix.MainWindow;
using System.Windows.Media.Animation;

namespace TelriTix
{
    /// <summary>
    /// ArticleViewGrid.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ArticleViewGrid : Grid
    {
        #region 기사 보기 설정 메서드
        /// <summary>
        /// Switches the visible part of the grid for the current article. With bView true, the
        /// listed image-type modes and any article with a local image file show ArticleViewScroll,
        /// and the rest show the web browser. With bView false only the loading overlay shows.
        /// Every path hides the summary text and resets the summary button, so summary mode never
        /// survives a call. Exceptions are only traced.
        /// </summary>
        public void SetArticleView(bool bView) 
        {
            if (article == null)
            {
                return;
            }

            // The call is ignored when the main window's mode differs from lastviewMode, so
            // visibility is changed only for the mode this grid was set up for.
            if (this.lastviewMode != window.nMode)
            {
                return;
            }

            try
            {
                // SetcolDoubleArticleViewRatio reads bArticleView later: when it is false the fit
                // entries fall back to the 100 key.
                bArticleView = bView;

                if (bArticleView)
                {
                    loading.Visibility = Visibility.Hidden;
                    // These modes always get the image view, whether or not their local image file
                    // exists.
                    if (article.nArticleMode == ArticleMode.PaperArticle || article.nArticleMode == ArticleMode.ImageArticle || article.nArticleMode == ArticleMode.TextBoxArticle || article.nArticleMode == ArticleMode.CropPaperArticle || article.nArticleMode == ArticleMode.AefCompatibleArticle)
                    {
                        ArticleViewRatioVisible = true;

                        ArticleViewScroll.Visibility = Visibility.Visible;
                        OnlineArticleWB.Visibility = Visibility.Hidden;
                        wbFormHost.Visibility = Visibility.Hidden;
                        progressWebBrowser.Visibility = Visibility.Hidden;
                        URLLinkMenuPanel.Visibility = Visibility.Hidden;
                        IsSummaryViewMode = false;
                        btnSummaryView.Content = "요약 보기";
                        tbOnlineArticleSummary.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Online and any other unlisted mode land here, and the local image file
                        // decides between image view and web view.
                        bool bHasData = false;

                        //온라인 기사 형태는 소스변경상 기사가 있을 경우 긍정적임 왜냐? 소스에서는 이미지 다운로드 실패해서 없더라고 우선 본문을 보여주도록 되어 있기 때문
                        if (_article.strArticleImageLocalPath != "" && File.Exists(_article.strArticleImageLocalPath))
                        {
                            bHasData = true;
                        }

                        // In search mode an online article always goes to the web view, even when
                        // its image file is on disk.
                        if(bHasData && window.nMode == ViewMode.SearchMode && article.nArticleMode == ArticleMode.OnlineArticle)
                        {
                            bHasData = false;
                        }

                        // A paper article cannot reach this branch because the outer if catches
                        // it first, so in practice only bHasData selects the image view here.
                        if (bHasData ||  article.nArticleMode == ArticleMode.PaperArticle)
                        {
                            ArticleViewRatioVisible = true;

                            ArticleViewScroll.Visibility = Visibility.Visible;
                            OnlineArticleWB.Visibility = Visibility.Hidden;
                            wbFormHost.Visibility = Visibility.Hidden;
                            progressWebBrowser.Visibility = Visibility.Hidden;
                            URLLinkMenuPanel.Visibility = Visibility.Hidden;
                            IsSummaryViewMode = false;
                            btnSummaryView.Content = "요약 보기";
                            tbOnlineArticleSummary.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            // With no usable image, the web browser shows the article and
                            // ArticleViewRatioVisible is turned off.
                            ArticleViewRatioVisible = false;

                            ArticleViewScroll.Visibility = Visibility.Hidden;
                            OnlineArticleWB.Visibility = Visibility.Visible;
                            wbFormHost.Visibility = Visibility.Hidden;
                            progressWebBrowser.Visibility = Visibility.Hidden;
                            URLLinkMenuPanel.Visibility = Visibility.Hidden;
                            IsSummaryViewMode = false;
                            btnSummaryView.Content = "요약 보기";
                            tbOnlineArticleSummary.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else
                {
                    // bView false shows the loading overlay and hides both the image view and the
                    // web view.
                    loading.Visibility = Visibility.Visible;

                    ArticleViewRatioVisible = false;

                    ArticleViewScroll.Visibility = Visibility.Hidden;
                    OnlineArticleWB.Visibility = Visibility.Hidden;
                    wbFormHost.Visibility = Visibility.Hidden;
                    progressWebBrowser.Visibility = Visibility.Hidden;
                    URLLinkMenuPanel.Visibility = Visibility.Hidden;
                    IsSummaryViewMode = false;
                    btnSummaryView.Content = "요약 보기";
                    tbOnlineArticleSummary.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Rebuilds colDoubleArticleViewRatio, a table of zoom steps keyed by percent (15 to 180)
        /// with the scale as value. It then adds exact fit-to-width and fit-to-height entries and
        /// stores their keys in nWidthAdjust_colDoubleArticleViewRatioKey and
        /// nHeightAdjust_colDoubleArticleViewRatioKey. CalcArticleViewRatio resolves WIDTH, HEIGHT
        /// and FULL through these keys, and the zoom step methods scan the table's keys. The table
        /// is left untouched for a non-paper article without an image on disk.
        /// </summary>
        public void SetcolDoubleArticleViewRatio()
        { 
            try
            {
                if (_article == null)
                {
                    return;
                }

                // A paper article without the context view is always shown at scale 1 by
                // CalcArticleViewRatio, so it needs no table.
                if (_article.nArticleMode == ArticleMode.PaperArticle && !_article.ShowPaperSearchArticleContextViewEnable)
                {
                    return;
                }

                bool bHasData = false;

                //온라인 기사 형태는 소스변경상 기사가 있을 경우 긍정적임 왜냐? 소스에서는 이미지 다운로드 실패해서 없더라고 우선 본문을 보여주도록 되어 있기 때문
                if (_article.strArticleImageLocalPath != "")
                {
                    if (File.Exists(_article.strArticleImageLocalPath))
                    {
                        bHasData = true;
                    }
                    else
                    {
                        // For paper articles the image file may still be in the process of
                        // being written. This waits for it by polling about eleven times at 100
                        // ms, which blocks the calling thread for roughly 1.1 s when the file
                        // never appears.
                        if (article.nArticleMode == ArticleMode.PaperArticle)
                        { 
                            for(int i = 0; ; i++)
                            {
                                Thread.Sleep(100);
                                if (i > 10)
                                {
                                    break;
                                }
                                if (File.Exists(_article.strArticleImageLocalPath))
                                {
                                    bHasData = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Online and other non-paper articles with no local image are shown in the web
                // browser, so the image zoom table is left as it was.
                if (!bHasData && article.nArticleMode != ArticleMode.PaperArticle)
                {
                    return;
                }

                // Clearing drops the fit entries from the previous call, so a fit key computed for
                // an older viewport size does not stay behind as an extra step.
                colDoubleArticleViewRatio.Clear();

                colDoubleArticleViewRatio.Add(15, 0.15);
                colDoubleArticleViewRatio.Add(20, 0.2);
                colDoubleArticleViewRatio.Add(30, 0.3);
                colDoubleArticleViewRatio.Add(35, 0.35);
                colDoubleArticleViewRatio.Add(40, 0.4);
                colDoubleArticleViewRatio.Add(45, 0.45);
                colDoubleArticleViewRatio.Add(50, 0.5);
                colDoubleArticleViewRatio.Add(55, 0.55);
                colDoubleArticleViewRatio.Add(60, 0.6);
                colDoubleArticleViewRatio.Add(65, 0.65);
                colDoubleArticleViewRatio.Add(70, 0.7);
                colDoubleArticleViewRatio.Add(75, 0.75);
                colDoubleArticleViewRatio.Add(80, 0.8);
                colDoubleArticleViewRatio.Add(85, 0.85);
                colDoubleArticleViewRatio.Add(90, 0.9);
                colDoubleArticleViewRatio.Add(100, 1.0);
                colDoubleArticleViewRatio.Add(110, 1.1);
                colDoubleArticleViewRatio.Add(120, 1.2);
                colDoubleArticleViewRatio.Add(130, 1.3);
                colDoubleArticleViewRatio.Add(150, 1.5);
                colDoubleArticleViewRatio.Add(180, 1.8);

                if (bArticleView)
                {
                    //가로를 맞추기 위한 배율
                    double tempRatio = (ArticleViewScroll.ActualWidth - 20) / dArticleViewImageOgnWidth; //지연편집 상자 스크롤 바
                    // The 20 px leave room for the scroll bar. Example: a 1020 px viewport and a
                    // 1200 px image give 1000 / 1200 = 0.8333, key 83, and entry 83 becomes
                    // 0.8333. A viewport under 20 px gives a negative ratio, and the key falls
                    // back to 100, scale 1.0.
                    if (tempRatio < 0)
                    {
                        nWidthAdjust_colDoubleArticleViewRatioKey = 100;
                    }
                    else
                    {
                        // The key truncates the ratio to whole percent. The indexer adds the
                        // entry, or replaces a fixed step with the same key, so the stored value
                        // is the exact fit and not the rounded step; a fit of 0.503 overwrites
                        // entry 50 with 0.503.
                        nWidthAdjust_colDoubleArticleViewRatioKey = (int)(tempRatio * 100);

                        colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] = tempRatio;
                    }

                    //세로를 맞추기 위한 배율
                    tempRatio = (ArticleViewScroll.ActualHeight - 20) / dArticleViewImageOgnHeight;// 지연편집 상자 스크롤 바 높이
                    // Same rule for the height: a 720 px tall viewport and a 1400 px image give
                    // 700 / 1400 = 0.5, key 50.
                    if (tempRatio < 0)
                    {
                        nHeightAdjust_colDoubleArticleViewRatioKey = 100;
                    }
                    else
                    {
                        nHeightAdjust_colDoubleArticleViewRatioKey = (int)(tempRatio * 100);
                        colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey] = tempRatio;
                    }
                }
                else
                {
                    // Without the image view both fit keys point at the fixed 100 entry. WIDTH,
                    // HEIGHT and FULL all resolve to 1.0, and CalcArticleViewRatio rebuilds the
                    // table on its next call because both entries equal 1.
                    nWidthAdjust_colDoubleArticleViewRatioKey = 100;
                    nHeightAdjust_colDoubleArticleViewRatioKey = 100;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The fit ratios depend on the viewport size, so a resize rebuilds the table and applies
        /// the current mode again. It repeats the image check, including the wait for a paper
        /// article's file, before calling SetcolDoubleArticleViewRatio.
        /// </summary>
        private void ArticleViewGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_article == null)
            {
                return;
            }

            bool bHasData = false;

            //온라인 기사 형태는 소스변경상 기사가 있을 경우 긍정적임 왜냐? 소스에서는 이미지 다운로드 실패해서 없더라고 우선 본문을 보여주도록 되어 있기 때문
            if (_article.strArticleImageLocalPath != "")
            {
                if (File.Exists(_article.strArticleImageLocalPath))
                {
                    bHasData = true;
                }
                else
                {
                    // This is the same wait for a paper article image file as in
                    // SetcolDoubleArticleViewRatio. It runs on the UI thread during a resize.
                    if (article.nArticleMode == ArticleMode.PaperArticle)
                    {
                        for (int i = 0; ; i++)
                        {
                            Thread.Sleep(100);
                            if (i > 10)
                            {
                                break;
                            }
                            if (File.Exists(_article.strArticleImageLocalPath))
                            {
                                bHasData = true;
                                break;
                            }
                        }
                    }
                }
            }
            // Only an article with an image on disk, or a paper article, goes on to the
            // recalculation.
            if (!bHasData && article.nArticleMode != ArticleMode.PaperArticle)
            {
                return;
            }

            SetcolDoubleArticleViewRatio();

            // dRate 0 with bWheel false lets the mode alone pick the scale, and the old scroll
            // position is rescaled instead of being anchored to the mouse.
            CalcArticleViewRatio(false, 0, false);
        }


        /// <summary>
        /// Applies a zoom. It resolves the scale from nArticleViewMode, or from dRate when the mode
        /// is none of the four fit modes, and sizes ArticleImage and ArticleImagePanel to the
        /// original image size times that scale. With bWheel the image point under the mouse stays
        /// under the mouse; otherwise the previous scroll offset is scaled by the change in ratio.
        /// bOpenPage forces the work even when the requested ratio equals the current one.
        /// </summary>
        public void CalcArticleViewRatio(bool bWheel, double dRate = 0, bool bOpenPage = false)
        {
            try
            {
                if (_article == null)
                {
                    return;
                }

                // Same image check as above, but without the wait for a paper article's file.
                bool bHasData = false;

                //온라인 기사 형태는 소스변경상 기사가 있을 경우 긍정적임 왜냐? 소스에서는 이미지 다운로드 실패해서 없더라고 우선 본문을 보여주도록 되어 있기 때문
                if (_article.strArticleImageLocalPath != "" && File.Exists(_article.strArticleImageLocalPath))
                {
                    bHasData = true;
                }

                if (!bHasData && article.nArticleMode != ArticleMode.PaperArticle)
                {
                    return;
                }

                // A request for the ratio already in use does nothing. Calls passing dRate 0
                // always go on unless dArticleViewRatio is itself 0.
                if (dArticleViewRatio.Equals(dRate) && !bOpenPage)
                {
                    return;
                }

                //마우스의 현재 화면상 위치
                Point ptMouse;

                Point ptScaledScrollOffset;


                Size ogn;
                Size ignoreSize;

                double ignoreHratio = 0;
                double ignoreVratio = 0;

                double y;
                double x;

                // A paper article without the context view is always shown at its original size,
                // whatever the mode.
                if (_article.nArticleMode == ArticleMode.PaperArticle && !_article.ShowPaperSearchArticleContextViewEnable)
                {
                    dRate = 1;
                }
                else
                {
                    // Both fit entries equal to 1 is what the fallback to key 100 leaves, and an
                    // exact fit of 1.0 gives the same result. The table is rebuilt then, so the
                    // fits are measured from the viewport's current size.
                    if (colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] == 1 && colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey] == 1)
                    {
                        SetcolDoubleArticleViewRatio();
                    }

                    // NONE, and any other mode not tested below, keeps the dRate passed in. The
                    // zoom steps rely on this to apply a scale that has no mode of its own.
                    if (nArticleViewMode == (int)eArticleViewMode.WIDTH)
                    {
                        dRate = colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey];
                    }
                    else if (nArticleViewMode == (int)eArticleViewMode.HEIGHT)
                    {
                        dRate = colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey];
                    }
                    else if (nArticleViewMode == (int)eArticleViewMode.FULL)
                    {
                        // FULL takes the smaller of the two fits so the whole image is visible.
                        // Example: a width fit of 0.83 and a height fit of 0.5 give 0.5.
                        if (colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey] > colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey])
                        {
                            dRate = colDoubleArticleViewRatio[nHeightAdjust_colDoubleArticleViewRatioKey];
                        }
                        else
                        {
                            dRate = colDoubleArticleViewRatio[nWidthAdjust_colDoubleArticleViewRatioKey];
                        }
                    }
                    else if (nArticleViewMode == (int)eArticleViewMode.ZOOM)
                    {
                        // ZOOM reads entry 100. That entry is 1.0 unless a fit ratio truncated to
                        // key 100 replaced it; a fit of 1.005 does that.
                        dRate = colDoubleArticleViewRatio[100];
                    }
                }

                // A zero or infinite scale is never applied, and the method returns with the image
                // size and scroll unchanged.
                if (dRate == 0 || double.IsInfinity(dRate))
                {
                    return;
                }

                //현재의 위치를 저장
                ptScaledScrollOffset = new Point(ArticleViewScroll.HorizontalOffset * dRate / dArticleViewRatio, ArticleViewScroll.VerticalOffset * dRate / dArticleViewRatio);

                dArticleViewRatio = dRate;

                ArticleImage.Width = dArticleViewImageOgnWidth * dArticleViewRatio;
                ArticleImage.Height = dArticleViewImageOgnHeight * dArticleViewRatio;

                ArticleImagePanel.Width = dArticleViewImageOgnWidth * _dArticleViewRatio;
                ArticleImagePanel.Height = dArticleViewImageOgnHeight * _dArticleViewRatio;

                // Both mouse positions are read before layout runs: one relative to the viewport
                // and one relative to the panel at its old size.
                ptMouse = Mouse.GetPosition(ArticleViewScroll);

                Point ptPanelMouse = Mouse.GetPosition(ArticleImagePanel as IInputElement);

                // ActualWidth and ActualHeight still hold the last layout pass, so ogn is the
                // panel size before this zoom.
                ogn = new Size(ArticleImagePanel.ActualWidth, ArticleImagePanel.ActualHeight);
                ignoreSize = new Size(0, 0);

                // When the scaled image is wider than the viewport, the panel takes the image
                // width and that width becomes the scrollable extent. Otherwise NaN lets the panel
                // size itself. ignoreSize records only the axes that overflow.
                if (ArticleViewScroll.ActualWidth - ArticleImage.Width < 0)
                {
                    ArticleImagePanel.Width = ArticleImage.Width;
                    ignoreSize.Width = ArticleImage.Width;
                }
                else
                {
                    ArticleImagePanel.Width = double.NaN;
                }

                if (ArticleViewScroll.ActualHeight - ArticleImage.Height < 0)
                {
                    ArticleImagePanel.Height = ArticleImage.Height;
                    ignoreSize.Height = ArticleImage.Height;
                }
                else
                {
                    ArticleImagePanel.Height = double.NaN;
                }

                // ignoreHratio and ignoreVratio are the new panel size over the old one on
                // overflowing axes. They stay 0 on axes that fit, which turns mouse anchoring off
                // there.
                if (ignoreSize.Width > 0)
                {
                    ignoreHratio = ignoreSize.Width / ogn.Width;
                }
                if (ignoreSize.Height > 0)
                {
                    ignoreVratio = ignoreSize.Height / ogn.Height;
                }

                // Maps the mouse point in the old panel to the same image point in the new panel.
                // Example: old panel 1000 px, new 1500 px, ratio 1.5. The mouse at panel x 400
                // maps to 600, and with the mouse 200 px from the viewport's left edge the new
                // offset is 600 - 200 = 400.
                x = ptPanelMouse.X * ignoreHratio;
                y = ptPanelMouse.Y * ignoreVratio;

                // Layout runs now so the scroll viewer's extent matches the new panel size before
                // any offset is set.
                ArticleViewScroll.UpdateLayout();

                // Anchoring applies only to wheel zoom, and only on an axis where the mapped point
                // is positive.
                if (x > 0 & bWheel)
                {
                    x = x - ptMouse.X;
                    ArticleViewScroll.ScrollToHorizontalOffset(x);
                }

                if (y > 0 & bWheel)
                {
                    y = y - ptMouse.Y;
                    ArticleViewScroll.ScrollToVerticalOffset(y);
                }

                // Button, resize and mode changes keep the view position through the rescaled
                // offsets saved before the resize.
                if (!bWheel)
                {
                    ArticleViewScroll.ScrollToHorizontalOffset(ptScaledScrollOffset.X);
                    ArticleViewScroll.ScrollToVerticalOffset(ptScaledScrollOffset.Y);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        #endregion

        #region 기사 보기 기능
        /// <summary>
        /// The four fit buttons share one flow. Each sets nArticleViewMode and writes the action
        /// log code for the window mode; in scrap edit mode the code depends on whether
        /// dahamiarticle is set, and other modes log nothing. It then recalculates and returns to
        /// the top-left corner. In page view mode the paper page view is recalculated and scrolled
        /// instead.
        /// </summary>
        private void articleWidthButton_Click(object sender, RoutedEventArgs e)
        {
            nArticleViewMode = (int)eArticleViewMode.WIDTH;
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0005");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0005"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0005"); }
                    }
                    break;
                default:
                    {
                        
                    }
                    break;
            }

            // Default dRate 0 leaves the scale to the mode just set.
            if (!IsPageViewMode)
            {
                CalcArticleViewRatio(false);
                ArticleViewScroll.ScrollToVerticalOffset(0);
                ArticleViewScroll.ScrollToHorizontalOffset(0);
            }
            else
            {
                CalcPaperViewRatio(false);
                PaperViewPageScroll.ScrollToVerticalOffset(0);
                PaperViewPageScroll.ScrollToHorizontalOffset(0);
            }
        }

        /// <summary>
        /// Fits the article image to the viewport height, following the same flow as the width
        /// button.
        /// </summary>
        private void articleHeightButton_Click(object sender, RoutedEventArgs e)
        {
            nArticleViewMode = (int)eArticleViewMode.HEIGHT;
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0006");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0006"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0006"); }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            if (!IsPageViewMode)
            {
                CalcArticleViewRatio(false);
                ArticleViewScroll.ScrollToVerticalOffset(0);
                ArticleViewScroll.ScrollToHorizontalOffset(0);
            }
            else
            {
                CalcPaperViewRatio(false);
                PaperViewPageScroll.ScrollToVerticalOffset(0);
                PaperViewPageScroll.ScrollToHorizontalOffset(0);
            }
        }

        /// <summary>
        /// FULL fits the whole image, using the smaller of the width fit and the height fit.
        /// </summary>
        private void articleAreaButton_Click(object sender, RoutedEventArgs e)
        {
            nArticleViewMode = (int)eArticleViewMode.FULL;
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0007");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0007"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0007"); }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            if (!IsPageViewMode)
            {
                CalcArticleViewRatio(false);
                ArticleViewScroll.ScrollToVerticalOffset(0);
                ArticleViewScroll.ScrollToHorizontalOffset(0);
            }
            else
            {
                CalcPaperViewRatio(false);
                PaperViewPageScroll.ScrollToVerticalOffset(0);
                PaperViewPageScroll.ScrollToHorizontalOffset(0);
            }
        }

        /// <summary>
        /// Shows the image at the scale stored under key 100 through the ZOOM mode.
        /// </summary>
        private void article100PButton_Click(object sender, RoutedEventArgs e)
        {
            nArticleViewMode = (int)eArticleViewMode.ZOOM;
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0008");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0008"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0008"); }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            if (!IsPageViewMode)
            {
                CalcArticleViewRatio(false);
                ArticleViewScroll.ScrollToVerticalOffset(0);
                ArticleViewScroll.ScrollToHorizontalOffset(0);
            }
            else
            {
                CalcPaperViewRatio(false);
                PaperViewPageScroll.ScrollToVerticalOffset(0);
                PaperViewPageScroll.ScrollToHorizontalOffset(0);
            }
        }

        /// <summary>
        /// Zoom-in button. It logs in the same pattern, then moves one table step up on the article
        /// view, or on the paper page view in page view mode. bWheel false rescales the scroll
        /// position instead of anchoring it to the mouse.
        /// </summary>
        private void articleExpendButton_Click(object sender, RoutedEventArgs e)
        {
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0001");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0001"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0001"); }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            if (!IsPageViewMode)
            {
                ArticleViewZoomIn(false);
            }
            else
            {
                PaperViewZoomIn(false);
            }
        }

        /// <summary>
        /// Applies the first key, in the table's enumeration order, whose scale is above the
        /// current ratio. Landing on key 100 or on a fit key switches to ZOOM, HEIGHT or WIDTH, so
        /// a later resize keeps that fit. Any other step sets NONE and passes the scale directly;
        /// at 0.5 with entry 55 next, the ratio becomes 0.55. When no entry is larger, nothing
        /// happens.
        /// </summary>
        private void ArticleViewZoomIn(bool bWheel)
        {
            foreach (int key in colDoubleArticleViewRatio.Keys)
            {
                if (colDoubleArticleViewRatio[key] > dArticleViewRatio)
                {
                    if (key == 100)
                    {
                        nArticleViewMode = (int)eArticleViewMode.ZOOM;
                        CalcArticleViewRatio(bWheel);
                        return;
                    }
                    else if (key == nHeightAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.HEIGHT;
                        CalcArticleViewRatio(bWheel);

                        return;
                    }
                    else if (key == nWidthAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.WIDTH;
                        CalcArticleViewRatio(bWheel);
                        return;
                    }
                    else
                    {
                        nArticleViewMode = (int)eArticleViewMode.NONE;
                        CalcArticleViewRatio(bWheel, colDoubleArticleViewRatio[key]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Zoom-out button. It logs in the same pattern, then moves one table step down on the
        /// article view or on the paper page view.
        /// </summary>
        private void articleReduceButton_Click(object sender, RoutedEventArgs e)
        {
            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0002");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0002"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0002"); }
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            if (!IsPageViewMode)
            {
                ArticleViewZoomOut(false);
            }
            else
            {
                PaperViewZoomOut(false);
            }
        }

        /// <summary>
        /// Walks the keys, remembering the previous entry, until it reaches the first entry at or
        /// above the current ratio, then applies that previous entry. Example: at 0.55 the first
        /// entry at or above is 55, so the ratio becomes the 50 entry, 0.5. A previous fit key
        /// restores HEIGHT or WIDTH. Key 100 gets no special case here, so stepping down to it sets
        /// NONE with its scale. If every entry is below the current ratio, the loop ends with no
        /// change.
        /// </summary>
        private void ArticleViewZoomOut(bool bWheel)
        {
            double prevRatio = 0;
            int prevKeyValue = 0;
            foreach (int key in colDoubleArticleViewRatio.Keys)
            {
                if (colDoubleArticleViewRatio[key] >= dArticleViewRatio)
                {
                    if (prevRatio.Equals(0))
                    {
                        return; //최소 배율 이하로는 불가능
                    }
                    else if (prevKeyValue == nHeightAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.HEIGHT;
                        CalcArticleViewRatio(bWheel);
                        return;
                    }
                    else if (prevKeyValue == nWidthAdjust_colDoubleArticleViewRatioKey)
                    {
                        nArticleViewMode = (int)eArticleViewMode.WIDTH;
                        CalcArticleViewRatio(bWheel);
                        return;
                    }
                    else
                    {
                        nArticleViewMode = (int)eArticleViewMode.NONE;
                        CalcArticleViewRatio(bWheel, prevRatio);
                        return;
                    }
                }
                prevRatio = colDoubleArticleViewRatio[key];
                prevKeyValue = key;
            }
        }
        #endregion

        

        #region 기사 줌 관련 메서드
        private void ArticleImagePanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void ArticleImagePanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }



        /// <summary>
        /// Ctrl plus wheel zooms the article image one table step: out for a negative Delta, in
        /// otherwise. bWheel true keeps the point under the mouse in place. Without Ctrl the event
        /// is left unhandled.
        /// </summary>
        private void MainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel is ignored entirely while the image viewport is collapsed.
            if (ArticleViewScroll.Visibility == Visibility.Collapsed) { return; }
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (e.Delta < 0)
                {
                    switch (window.nMode)
                    {
                        case ViewMode.HomeMode:
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-011-M-0004");
                            }
                            break;
                        case ViewMode.ScrapEditMode:
                            {
                                if (dahamiarticle != null)
                                { Log4NetUtil.ActionLogWriteToFile("E-027-M-0004"); }
                                else
                                { Log4NetUtil.ActionLogWriteToFile("E-028-M-0004"); }
                            }
                            break;
                        default:
                            {

                            }
                            break;
                    }
                    ArticleViewZoomOut(true);
                }
                else
                {
                    switch (window.nMode)
                    {
                        case ViewMode.HomeMode:
                            {
                                Log4NetUtil.ActionLogWriteToFile("N-011-M-0003");
                            }
                            break;
                        case ViewMode.ScrapEditMode:
                            {
                                if (dahamiarticle != null)
                                { Log4NetUtil.ActionLogWriteToFile("E-027-M-0003"); }
                                else
                                { Log4NetUtil.ActionLogWriteToFile("E-028-M-0003"); }
                            }
                            break;
                        default:
                            {

                            }
                            break;
                    }
                    ArticleViewZoomIn(true);
                }

                // Marking the preview event handled stops the same wheel turn from also scrolling
                // the viewer.
                e.Handled = true;
               
                return;
            }
        }
        #endregion

        /// <summary>
        /// Clicking the loading overlay closes the article. This happens only when gridWindow is
        /// null and the current mode's panel has DockingMode.NONE, in home or scrap edit mode.
        /// </summary>
        private void loading_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (gridWindow == null) //임시사진창이 아니면 항상
            {
                if (window.nMode == ViewMode.HomeMode && DockingModeNewspaper == DockingMode.NONE)
                {
                    articleExit();
                }
                else if (window.nMode == ViewMode.ScrapEditMode && DockingModeScrapEdit == DockingMode.NONE)
                {
                    articleExit();
                }
            }
        }

        /// <summary>
        /// Prints the current article. Paper articles, and articles whose image is visible, go
        /// through PrintSingleArticle. A loaded web view is first rendered to a PNG in the temp
        /// folder and then printed as one image scaled to the printable area.
        /// </summary>
        private void articlePrintButton_Click(object sender, RoutedEventArgs e)
        {
            if (article == null)
            {
                return;
            }

            switch (window.nMode)
            {
                case ViewMode.HomeMode:
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-011-B-0009");
                    }
                    break;
                case ViewMode.ScrapEditMode:
                    {
                        if (dahamiarticle != null)
                        { Log4NetUtil.ActionLogWriteToFile("E-027-B-0009"); }
                        else
                        { Log4NetUtil.ActionLogWriteToFile("E-028-B-0009"); }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }

            // Paper articles and articles showing an image print directly. Web articles are
            // first rendered to a PNG in the temp folder.
            if (article.nArticleMode == ArticleMode.PaperArticle)
            {
                article.PrintSingleArticle();
            }
            else
            {
                if (ArticleImage.IsVisible == true)
                {
                    article.PrintSingleArticle();
                }
                else if (OnlineArticleWB.IsVisible == true && OnlineArticleWB.IsLoaded == true)
                {
                    // A GUID file name keeps each print's image separate in the temp folder.
                    string outputFilename = window.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".png";

                    string extension = ".png";

                    // The extension is passed without its dot. The result decides the next step:
                    // NO_DATA stops the print, an empty string hands the job to
                    // ExtendedArticleImageMakeWindow, and any other value goes straight to the
                    // file check.
                    string ext = ImageTools.ArticleHtmlToImageFile(article, extension.Replace(".", "").ToLower(), outputFilename);
                    if (ext == "NO_DATA")
                    {
                        return;
                    }
                    else if (ext == "")
                    {
                        // The window opens at Left 0, Top 5000. ShowDialog blocks until it closes,
                        // so the check below sees whatever file it wrote.
                        ExtendedArticleImageMakeWindow exti = new ExtendedArticleImageMakeWindow(window, article, extension.ToLower(), true, outputFilename)
                        {
                            WindowStartupLocation = WindowStartupLocation.Manual,
                            Left = 0,
                            Top = 5000,
                        };
                        exti.ShowDialog();
                    }

                    // Without the output file nothing is printed and no print dialog opens.
                    if (File.Exists(outputFilename))
                    {
                        BitmapImage bitmapData = ImageTools.BitmapImageFromUri(new Uri(outputFilename));
                        
                        PrintDialog printDialog = new PrintDialog();
                        // bIsDialogOpened stays set while the print dialog is open and is cleared
                        // after it closes, whether or not the user printed.
                        window.bIsDialogOpened = true;
                        if (printDialog.ShowDialog() == true)
                        {
                            /* 백그라운드 grid 처리해서 만들기*/
                            Grid printGrid = new Grid();
                            printGrid.Background = new SolidColorBrush(Colors.White);
                            Image printImage = new Image();
                            printImage.Margin = new Thickness(30);
                            // Top-aligned layout: a margin of 5 percent of the printable width on
                            // every side, one uniform scale, horizontal centring and the top edge
                            // at the margin. Example: printable 800 x 1100, margin 40, area 720 x
                            // 1020. A 1440 x 1000 bitmap gives min(0.5, 1.02) = 0.5 and a size of
                            // 720 x 500, with left (720 - 720) / 2 + 40 = 40 and top 40.
                            if (window.setting.bEnableOnlineArticlePrintAlignTop)
                            {
                                Size ignore = new Size(printDialog.PrintableAreaWidth * 0.05, printDialog.PrintableAreaWidth * 0.05);

                                Size ogn = new Size(printDialog.PrintableAreaWidth - (ignore.Width * 2), printDialog.PrintableAreaHeight - (ignore.Height * 2));

                                double ratio = Math.Min(ogn.Width / bitmapData.Width, ogn.Height / bitmapData.Height); //맞춰지는 축을 알아낸다

                                printImage.Width = bitmapData.Width * ratio; //비율 계산결과 축을 곱하여 크기를 구해준다
                                printImage.Height = bitmapData.Height * ratio;

                                printImage.VerticalAlignment = VerticalAlignment.Top;
                                printImage.HorizontalAlignment = HorizontalAlignment.Left;

                                double left = ((ogn.Width - printImage.Width) / 2) + ignore.Width;
                                double top = ignore.Height;

                                printImage.Margin = new Thickness(left, top, 0, 0);
                            }
                            else
                            {
                                // Otherwise the image box is the printable area less 60 on each
                                // axis. With the 30 margin set above and Stretch.Uniform, the
                                // bitmap fits inside without distortion.
                                printImage.Width = printDialog.PrintableAreaWidth - 60;
                                printImage.Height = printDialog.PrintableAreaHeight - 60;
                            }
                            printImage.Stretch = Stretch.Uniform;
                            printImage.Source = bitmapData;
                            printGrid.Children.Add(printImage);
                            // printGrid is never placed in a window, so Measure, Arrange and
                            // UpdateLayout give it a size and layout before PrintVisual renders
                            // it.
                            printGrid.Measure(new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
                            printGrid.Arrange(new Rect(new Point(0, 0), printGrid.DesiredSize));
                            printGrid.UpdateLayout();
                            printImage.UpdateLayout();

                            printDialog.PrintVisual(printGrid, "기사 인쇄");
                        }
                        window.bIsDialogOpened = false;
                    }
                }
            }
        }
    }
}
