/*
 * Handles the main window's newspaper page view: the overlay menu shown on an article (scrap
 * toggle, open, print, copy, save image), selection in the article tree, saving every listed
 * page's original image to a folder, page navigation and zoom. Zoom is driven by the shared table
 * colDoublePaperViewRatio, which SetcolDoublePaperViewRatio rebuilds for the current page with
 * fixed steps plus fit-to-width and fit-to-height entries. The zoom methods pick an entry and set
 * nPaperViewMode, and CalcPaperViewRatio applies the resulting dPaperViewRatio to the page image,
 * the article polygons, the canvas size and the scroll offsets. Navigation only moves
 * newspaperPageComboBox.SelectedIndex. The save-all routine runs a progress window on its own STA
 * thread and waits on a lock object for it with Monitor.
 */
#pragma warning disable SYSLIB1054

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Threading;
using System.Diagnostics;
using Ionic.Zip;
using System.ComponentModel;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using DevExpress.Xpf.RichEdit;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using DevExpress.Xpf.Core;
using System.Timers;
using System.Windows.Interop;
using Microsoft.Web.WebView2.Core;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Toggles the scrap state of the article behind the overlay menu: an article outside any
        /// scrap group is scrapped, and one already in a group is unscrapped only when duplicate
        /// scrapping is disabled; with duplicate scrapping enabled, a grouped article is left
        /// unchanged.
        /// </summary>
        private void btnPaperViewOverMenuScrap_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            StackPanel sp = btn.Parent as StackPanel;
            if (sp == null)
            {
                return;
            }
            // The overlay menu's StackPanel carries the article it was shown for in its Tag; every
            // overlay button handler in this file reads it the same way and quietly returns when
            // it is missing.
            Article article = (Article)sp.Tag;
            if (article == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-005-B-0001");

            // 부속기사인지 확인
            Article scrap_group_article = this.ScrapListTreeViewGrid.GetScrapGroupArticle(article.strSerial);
            // When the scrap list returns an article for this serial, the rest of the handler
            // works on that returned article instead of the clicked one.
            if (scrap_group_article != null)
            {
                article = scrap_group_article;
            }

            if (article.Parent_ScrapGroup == null)
            {
                // With the group selection window enabled, the user picks a target group;
                // otherwise the article is simply marked scrapped.
                if (article.window.setting.bScrapGroupSelectWindowEnable)
                {
                    try
                    {
                        ManageScrapGroupWindow toScrapGroupWindow =
                            new ManageScrapGroupWindow(this, true);
                        toScrapGroupWindow.Topmost = true;
                        toScrapGroupWindow.Owner = this;

                        // 윈도우 표시 위치 설정
                        System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;

                        // MousePosition is in device pixels, so it is converted to WPF
                        // device-independent units before being used as window coordinates; at
                        // 150% scaling a cursor at (300, 300) becomes (200, 200), then (170, 170)
                        // after the 30-unit offset below.
                        Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
                        Point mouse = m.Transform(new Point(pt.X, pt.Y));
                        mouse.X = mouse.X - 30;
                        mouse.Y = mouse.Y - 30;

                        // Clamps only the right and bottom edges so a 230 by 520 area starting at
                        // the cursor stays inside the main window's bounds; no lower bound is
                        // applied, so the dialog can still start left of or above the main window.
                        double dMaxLeft = this.Left + this.Width - 230;
                        double dMaxTop = this.Top + this.Height - 520;

                        if (mouse.X > dMaxLeft) { mouse.X = dMaxLeft; }
                        if (mouse.Y > dMaxTop) { mouse.Y = dMaxTop; }

                        toScrapGroupWindow.Left = mouse.X;
                        toScrapGroupWindow.Top = mouse.Y;

                        // Only a confirmed dialog with a chosen group marks the article;
                        // cancelling leaves it unchanged, and any exception here is only traced.
                        if (toScrapGroupWindow.ShowDialog() == true && toScrapGroupWindow.SelectedScrapGroup != null)
                        {
                            article.Temp_ScrapGroup = toScrapGroupWindow.SelectedScrapGroup;
                            article.bIsScrapped = true;
                            // 툴팁 내용을 '스크랩 해제'로 수정해준다.
                            btnPaperViewOverMenuScrap.ToolTip = "스크랩 해제";
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                else
                {
                    // No group is chosen on this path, so only the flag changes; the tooltip
                    // switches to the unscrap text only when duplicate scrapping is off, since
                    // only then can the next click unscrap.
                    article.bIsScrapped = true;
                    // 툴팁 내용을 '스크랩 해제'로 수정해준다.
                    if (setting.ArticleDuplicateScrapEnable == false)
                    {
                        btnPaperViewOverMenuScrap.ToolTip = "스크랩 해제";
                    }
                }

            }
            else if (!setting.ArticleDuplicateScrapEnable)
            {
                // The article is a sub-article: it is detached from its top article, and the top
                // article's list is replaced by null once it is empty so later checks can test
                // SubArticle against null.
                if (article.TopArticle != null)
                {
                    Article primary = article.TopArticle;
                    primary.SubArticle.Remove(article);
                    if (primary.SubArticle.Count == 0)
                        primary.SubArticle = null;
                    article.TopArticle = null;
                    article.strPrimaryArticleSerial = "";
                }
                else if (article.SubArticle != null)
                {
                    // The article is a top article with sub-articles: the first sub-article is
                    // promoted. For top A with subs [B, C, D], B becomes the top with subs [C, D],
                    // and C and D get B as TopArticle and B's serial as primary serial; if B was
                    // the only sub, its empty list becomes null.
                    Article primary = article.SubArticle[0];
                    article.SubArticle.RemoveAt(0);

                    primary.TopArticle = null;
                    primary.SubArticle = article.SubArticle;
                    primary.strPrimaryArticleSerial = "";

                    foreach (Article sub in primary.SubArticle)
                    {
                        sub.TopArticle = primary;
                        sub.strPrimaryArticleSerial = primary.strSerial;
                    }
                    if (primary.SubArticle.Count == 0)
                        primary.SubArticle = null;
                    article.SubArticle = null;

                    // Runs only after a promotion, once the links between the articles have been
                    // rebuilt.
                    this.ScrapListTreeViewGrid.TyeScrapArticleSort(article);
                }

                // Reached on every path through this branch, including an article with neither a
                // top article nor sub-articles, so the button always returns to the plain scrap
                // state.
                article.bIsScrapped = false;
                btnPaperViewOverMenuScrap.ToolTip = "스크랩";
            }
        }

        private void btnPaperViewOverMenuArticleView_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            StackPanel sp = btn.Parent as StackPanel;
            if (sp == null)
            {
                return;
            }
            Article article = (Article)sp.Tag;
            if (article == null)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("N-005-B-0002");

            // Opens the article in the article view using the window's current nMode.
            articleViewGrid.OpenArticle(article, nMode, null, false);
        }

        private void btnPaperViewOverMenuArticlePrint_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            StackPanel sp = btn.Parent as StackPanel;
            if (sp == null)
            {
                return;
            }
            Article article = (Article)sp.Tag;
            if (article == null)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("N-005-B-0003");
            article.PrintSingleArticle();
        }

        private void btnPaperViewOverMenuArticleClip_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            StackPanel sp = btn.Parent as StackPanel;
            if (sp == null)
            {
                return;
            }
            Article article = (Article)sp.Tag;
            if (article == null)
            {
                return;
            }
            Log4NetUtil.ActionLogWriteToFile("N-005-B-0004");
            // Passes fixed flags to the article's own clipboard copy.
            article.CopyImageToClipboard(true, false);
        }

        private void btnPaperViewOverMenuArticleImageSave_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            StackPanel sp = btn.Parent as StackPanel;
            if (sp == null)
            {
                return;
            }
            Article article = (Article)sp.Tag;
            if (article == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-005-B-0005");
            article.SaveToImageFileWithSaveWindow();
        }

        /// <summary>
        /// Opens the page for whatever tree item becomes selected; the item kind is chosen by its
        /// runtime type name, so only items whose type is named exactly Article or Page are
        /// handled.
        /// </summary>
        private void treeArticleList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            string strType;
            Type type = e.NewValue.GetType();
            strType = type.Name;

            // 기사단위로 클릭
            if (strType.Equals("Article"))
            {
                Article article = e.NewValue as Article;
                if (article == null)
                {
                    return;
                }
                // An article with no parent page has nothing to show and is ignored.
                if (article.Parent_Page == null)
                {
                    return;
                }

                // bUp and bDown mark a selection that came from the arrow keys, choosing which
                // action log code is written; they are cleared at the end of this method only when
                // an Article or Page branch completes, and the early returns leave them set.
                if (bUp)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-001-K-0026");
                }
                else if (bDown)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-001-K-0027");
                }

                // OpenPage runs before PaperViewArticleFocus, which then scrolls
                // PaperViewPageScroll to the article's polygon at the current zoom ratio.
                OpenPage(article.Parent_Page);
                e.Handled = true;

                PaperViewArticleFocus(article);

            }
            // 지면단위로 클릭
            else if (strType.Equals("Page"))
            {
                Page page = e.NewValue as Page;
                if (page == null)
                {
                    return;
                }
                // 종합일간지인가
                if (page.Parent_medium != null && page.Parent_medium.IsHeadlineMode)
                {
                    if (bUp)
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-001-K-0020");
                    }
                    else if (bDown)
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-001-K-0021");
                    }
                }
                // 일반 신문
                else
                {
                    if (bUp)
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-001-K-0023");
                    }
                    else if (bDown)
                    {
                        Log4NetUtil.ActionLogWriteToFile("N-001-K-0024");
                    }
                }

                OpenPage(page);
                e.Handled = true;
            }
            else
            {
                return;
            }
            bUp = bDown = false;
        }

        // 지면보기의 모든 지면을 이미지 파일로 저장
        private void SaveAllPagesToImageFile(object sender, RoutedEventArgs e)
        {
            // 윈도우 핸들 잡기
            RECT rt_window = new RECT();
            // The main window's screen rectangle is taken here so the progress window, created
            // later on another thread, can be centred over this window.
            Util.GetWindowRect((new WindowInteropHelper(this)).Handle, out rt_window);

            string strSaveDir = "";
            bool bPngOrJpg = false;

            // 저장할 경로 설정하기
            try
            {
                // The menu item named SavePng selects PNG and any other name selects JPG; a sender
                // that is not a MenuItem throws here and is caught, ending the method without
                // saving.
                if ((sender as MenuItem).Name == "SavePng")
                {
                    bPngOrJpg = true;
                }

                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.Description = "저장하실 폴더를 선택해 주세요";
                dialog.ShowNewFolderButton = true;

                // Cancelling the folder dialog returns before the wait cursor is set, so nothing
                // needs restoring.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                strSaveDir = dialog.SelectedPath;

                if (!System.IO.Directory.Exists(strSaveDir))
                {
                    System.IO.Directory.CreateDirectory(strSaveDir);
                }
            }
            catch(Exception ex)
            {
                return;
            }

            // Cleared before the progress thread starts; that thread writes the progress window's
            // handle here, and every later progress or stop message is sent to this value.
            send_param = IntPtr.Zero;
            Mouse.OverrideCursor = Cursors.Wait;

            Point pt = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
            object _lockobj = rt_window;
            // The progress window lives on its own STA thread with its own Dispatcher.Run loop, so
            // it can keep drawing while this thread is busy in the save loop below.
            Thread th = new Thread(() =>
            {
                ProgressWindow pw = new ProgressWindow(0, "모든 1면 지면 저장 중..." ,"", null);
                pw.Left = rt_window.Left + (pt.X - (pw.Width / 2));
                pw.Top = rt_window.Top + (pt.Y - (pw.Height / 2));
                pw.WindowStartupLocation = WindowStartupLocation.Manual;
                // The window's Tag carries the lock object that the waiting code below uses with
                // Monitor.Wait.
                pw.Tag = _lockobj;
                pw.Show();

                send_param = (new WindowInteropHelper(pw)).Handle;
                // WM_THREAD_START to the progress window is expected to lead to a Pulse on the lock
                // object passed in Tag. That releases the Wait below.
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);

                System.Windows.Threading.Dispatcher.Run();
            });
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            // Monitor.Wait releases the lock while waiting, which lets the progress side take the
            // same lock in order to pulse it.
            lock (_lockobj)
            {
                // Waits up to 2 seconds for the progress window to signal readiness. On timeout,
                // WM_THREAD_STOP, which is also sent when saving ends, is sent to send_param, and
                // saving continues anyway.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }
            try
            {
                // Walks the top-level items of the article tree and casts each one to Page; any
                // item that is not a Page throws, and the catch below stops the progress window
                // and restores the cursor.
                ItemCollection items = treeArticleList.Items;
                int nAllCnt = items.Count;
                int nPageCnt = 1;
                foreach (var item in items)
                {
                    string strChangeText = "모든 1면 지면 저장 중... (" + nPageCnt.ToString() + "/" + nAllCnt.ToString() + ")";
                    // The progress text, for example "(1/3)" for the first of three items, is
                    // copied to unmanaged UTF-16 memory and its pointer sent to the progress
                    // window.
                    Util.SendMessage(send_param, (int)UserWindowsMessages.MSG_FILE_SAVE_PDF, Marshal.StringToHGlobalUni(strChangeText), IntPtr.Zero);

                    // Page 형식
                    Page page = (Page)item;

                    string strSaveExtension = "png";
                    if (bPngOrJpg == false)
                    {
                        strSaveExtension = "jpg";
                    }

                    // The file name joins the first eight characters of the page serial, an
                    // underscore, the page name and the fixed suffix; serial "ABCDEFGH12" and name
                    // "A1" with PNG give "ABCDEFGH_A1_001면.png". A serial shorter than eight
                    // characters makes Substring throw, which ends the whole loop through the
                    // catch.
                    string strSaveFileName = page.strSerial.Substring(0, 8) + "_" + page.strName + "_001면." + strSaveExtension;
                    string strSaveFullName = strSaveDir + System.IO.Path.DirectorySeparatorChar + strSaveFileName;

                    page.DownloadPageOgnFile(strSaveFullName, strSaveExtension);

                    nPageCnt++;
                }

                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                Mouse.OverrideCursor = null;

                CustomMessageBox.Show("저장 완료", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information, true);
                
                // Opens the target folder after the user dismisses the completion message.
                Process.Start(strSaveDir);
            }
            catch(Exception ex)
            {
                // On failure the progress window is stopped and the cursor restored, but no
                // message is shown to the user.
                Trace.WriteLine(ex.Message);
                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                Mouse.OverrideCursor = null;
            }
        }

        private void treeArticleList_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        #region newspaperCategoryComboBox
        /// <summary>
        /// Changing the category moves the page combo box back to its first entry whenever it has
        /// entries.
        /// </summary>
        private void newspaperCategoryComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-M-0004");
            if (newspaperPageComboBox.Items.Count > 0)
            {
                newspaperPageComboBox.SelectedIndex = 0;
            }
        }
        #endregion

        /// <summary>
        /// Scrolls the page view so the article's polygon starts at the top of the viewport;
        /// bArticleFocus is set on the article held in the polygon's Tag.
        /// </summary>
        public void PaperViewArticleFocus(Article article)
        {
            Polygon p = GetPolygonByArticle(article);
            if (p != null)
            {
                double dTop = GetPolygonTop(p);
                this.PaperViewPageScroll.ScrollToVerticalOffset(dTop);
                (p.Tag as Article).bArticleFocus = true;
            }
        }

        /// <summary>
        /// Returns the polygon's topmost Y in display units: the points are in original image
        /// coordinates, since CalcPaperViewRatio scales polygons only through a RenderTransform, so
        /// the minimum is multiplied by the current ratio. Points at Y 120, 80 and 200 with ratio
        /// 0.5 give 40; -1 marks that nothing has been seen yet, so a polygon without points gives
        /// 0.
        /// </summary>
        private double GetPolygonTop(Polygon polygon)
        {
            double dMinY = -1;
            foreach (var pt in polygon.Points)
            {
                if (dMinY > pt.Y || dMinY == -1)
                {
                    dMinY = pt.Y;
                }
            }
            if (dMinY == -1)
            {
                return 0;
            }

            return (dMinY * this.dPaperViewRatio);
        }

        private void btnPageViewArticleListExpand_Click(object sender, RoutedEventArgs e)
        {
            // Only Page items at the top level of the tree are expanded; articles are reached
            // through their pages.
            for (int i = 0; i < this.treeArticleList.Items.Count; i++)
            {
                if (this.treeArticleList.Items[i].GetType().Name.Equals("Page") == true)
                {
                    ((Page)this.treeArticleList.Items[i]).bIsExpanded = true;
                }
            }
            Log4NetUtil.ActionLogWriteToFile("N-001-B-0012");
        }

        private void btnPageViewArticleListCollapse_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < this.treeArticleList.Items.Count; i++)
            {
                if (this.treeArticleList.Items[i].GetType().Name.Equals("Page") == true)
                {
                    ((Page)this.treeArticleList.Items[i]).bIsExpanded = false;
                }
            }
            Log4NetUtil.ActionLogWriteToFile("N-001-B-0013");
        }

        #region LayerPaperViewButton 지면비율 조정 버튼

        private void newspaperHeightButton_Click(object sender, RoutedEventArgs e) // 지면기준 보기
        {
            // The mode is set before the image checks, so it is kept even when no image is loaded
            // and applies the next time the ratio is recalculated.
            nPaperViewMode = 2;

            if (PaperViewPageImage == null)
            {
                return;
            }
            if (PaperViewPageImage.Source == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-002-B-0023");

            // Passing 0 works because modes 1 and 2 take their ratio from the fit entries of the
            // table instead of from the argument.
            this.CalcPaperViewRatio(false, 0, false);
        }

        private void newspaperWidthButton_Click(object sender, RoutedEventArgs e) // 가로폭 기준 보기
        {
            nPaperViewMode = 1;

            if (PaperViewPageImage == null)
            {
                return;
            }
            if (PaperViewPageImage.Source == null)
            {
                return;
            }

            Log4NetUtil.ActionLogWriteToFile("N-002-B-0022");

            this.CalcPaperViewRatio(false, 0, false);
            // Unlike fit-to-height, fit-to-width also returns to the top of the page.
            this.PaperViewPageScroll.ScrollToVerticalOffset(0); // 항상 맨 위로 이동
        }

        private void LayerPaperView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (CurrentViewPage == null)
            {
                return;
            }

            if (PaperViewPageImage == null)
            {
                return;
            }
            if (PaperViewPageImage.Source == null)
            {
                return;
            }

            // The fit entries depend on the viewport size, so the table is rebuilt before the
            // ratio is applied again.
            this.SetcolDoublePaperViewRatio(CurrentViewPage);
            this.CalcPaperViewRatio(false, 0, false);
        }
        #endregion

        #region LayerPaperViewSharpenEffectButton 보기 효과 설정 버튼
        private void btnPaperViewSharpenEffect_Click(object sender, RoutedEventArgs e)
        {
            if (PaperViewSharpenEffectGrid.Visibility.Equals(System.Windows.Visibility.Visible) == true)
            {
                PaperViewSharpenEffectGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                PaperViewSharpenEffectGrid.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the zoom table for a page: fixed steps from 15% to 100% keyed by percent, plus
        /// the fit-to-width and fit-to-height ratios keyed by their truncated percent.
        /// </summary>
        private void SetcolDoublePaperViewRatio(Page page)
        {
            colDoublePaperViewRatio.Clear();

            double dWidthAdjustRatio = this.PaperViewPageScroll.ActualWidth / page.sizOrgImage.Width;
            double dHeightAdjustRatio = this.PaperViewPageScroll.ActualHeight / page.sizOrgImage.Height;

            // 그래도 세로 스크롤이 나오면
            if ((dWidthAdjustRatio * page.sizOrgImage.Height) > this.PaperViewPageScroll.ActualHeight)
            {
                // If fitting the width still leaves the page taller than the viewport, 18 units
                // are held back for the vertical scroll bar. With a 900 by 700 viewport and an
                // 1800 by 2400 image, 0.5 times 2400 is 1200, more than 700, so the width ratio
                // becomes 882 / 1800 = 0.49.
                dWidthAdjustRatio = (this.PaperViewPageScroll.ActualWidth - 18) / page.sizOrgImage.Width;
            }

            this.nWidthAdjust_colDoublePaperViewRatioKey = (int)(dWidthAdjustRatio * 100.0);
            this.nHeightAdjust_colDoublePaperViewRatioKey = (int)(dHeightAdjustRatio * 100.0);

            this.colDoublePaperViewRatio.Add(15, 0.15);
            this.colDoublePaperViewRatio.Add(20, 0.2);
            this.colDoublePaperViewRatio.Add(30, 0.3);
            this.colDoublePaperViewRatio.Add(40, 0.4);
            this.colDoublePaperViewRatio.Add(50, 0.5);
            this.colDoublePaperViewRatio.Add(60, 0.6);
            this.colDoublePaperViewRatio.Add(80, 0.8);
            this.colDoublePaperViewRatio.Add(100, 1.0);

            // The indexer adds the fit entries or overwrites a fixed step with the same key; in
            // the example above, key 49 holds 0.49 and key 29 holds about 0.2917. When both fit
            // keys are equal the height ratio remains, since it is written last.
            this.colDoublePaperViewRatio[nWidthAdjust_colDoublePaperViewRatioKey] = dWidthAdjustRatio;
            this.colDoublePaperViewRatio[nHeightAdjust_colDoublePaperViewRatioKey] = dHeightAdjustRatio;
        }

        /// <summary>
        /// Applies a zoom ratio: mode 1 or 2 replaces dRate with the fit-to-width or fit-to-height
        /// entry, and mode 0 uses dRate as given. bWheel keeps the point under the cursor in place;
        /// otherwise the previous scroll position is scaled to the new ratio. bOpenPage forces the
        /// update even when the ratio is unchanged.
        /// </summary>
        private void CalcPaperViewRatio(bool bWheel, double dRate = 0.0, bool bOpenPage = false)
        {
            if (PaperViewPageImage == null) // source 가 널인 이유는 모르겠다
            {
                return;
            }
            if (PaperViewPageImage.Source == null) // source 가 널인 이유는 모르겠다
            {
                return;
            }

            // This compares the ratio passed in, before the mode substitution below, so a call
            // with 0 still goes on whenever the current ratio is not 0.
            if(this.dPaperViewRatio.Equals(dRate) && !bOpenPage)
            {
                return;
            }

            if (nPaperViewMode == 1)
            {
                dRate = colDoublePaperViewRatio[nWidthAdjust_colDoublePaperViewRatioKey];
            }
            else if (nPaperViewMode == 2)
            {
                dRate = colDoublePaperViewRatio[nHeightAdjust_colDoublePaperViewRatioKey];
            }
            // A zero ratio, passed in mode 0 or found in the table, leaves the view unchanged.
            if (dRate == 0)
            {
                return;
            }
            ///////////////////////// 현재 view 기준
            Point ptOldScrollOffset = new Point(this.PaperViewPageScroll.HorizontalOffset * dRate / this.dPaperViewRatio,
                                                this.PaperViewPageScroll.VerticalOffset * dRate / this.dPaperViewRatio);

            /////////////////////////

            this.dPaperViewRatio = dRate;
            // The ratio is shown as a percentage with one decimal place, for example 0.49 as
            // 49.0%.
            this.newspaperViewRatio.Text = (this.dPaperViewRatio * 100).ToString("F1") + "%";

            // The displayed image size is the original image size times the ratio; the article
            // polygons stay in original coordinates and are scaled by the transform below.
            PaperViewPageImage.Width = (CurrentViewPage.sizOrgImage.Width * this.dPaperViewRatio);
            PaperViewPageImage.Height = (CurrentViewPage.sizOrgImage.Height * this.dPaperViewRatio);

            foreach (var item in this.PaperViewPagePolygon.Children)
            {
                if (item.GetType().Name.Equals("Polygon") == true)
                {
                    Polygon p = item as Polygon;
                    TransformGroup transform_group = new TransformGroup();
                    ScaleTransform scale_transform = new ScaleTransform(this.dPaperViewRatio, this.dPaperViewRatio);
                    transform_group.Children.Add(scale_transform);
                    p.RenderTransform = transform_group;
                }
            }

            #region 이미지 화면을 넘어가면 캔버스의 너비를 지정

            Point ptMouse = Mouse.GetPosition(PaperViewPageScroll);  // 스크롤 화면 내의 마우스 위치
            Point ptScrollCanvas = Mouse.GetPosition(PaperViewPageCanvas);  // 캔버스 안의 마우스 위치
            Size oldCanvasSize = new Size(this.PaperViewPageCanvas.ActualWidth, this.PaperViewPageCanvas.ActualHeight);  // 캔버스 폭

            Size newCanvasSize = new Size(0, 0);
            // When the scaled image is wider or taller than the viewport, the canvas is given the
            // image size in that direction so the ScrollViewer can scroll over it; otherwise that
            // side is set back to automatic sizing with NaN.
            if (PaperViewPageScroll.ActualWidth - PaperViewPageImage.Width < 0)
            {
                PaperViewPageCanvas.Width = PaperViewPageImage.Width;
                newCanvasSize.Width = PaperViewPageImage.Width;
            }
            else
            {
                PaperViewPageCanvas.Width = Double.NaN;
            }

            if (PaperViewPageScroll.ActualHeight - PaperViewPageImage.Height < 0)
            {
                PaperViewPageCanvas.Height = PaperViewPageImage.Height;
                newCanvasSize.Height = PaperViewPageImage.Height;
            }
            else
            {
                PaperViewPageCanvas.Height = Double.NaN;
            }

            // Growth factors of the canvas, left at 0 on a side where the image fits, which later
            // turns off the cursor-anchored scrolling on that side.
            double rateDiffWidth = 0;
            if (newCanvasSize.Width > 0)
            {
                rateDiffWidth = newCanvasSize.Width / oldCanvasSize.Width;
            }
            double rateDiffHeight = 0;
            if (newCanvasSize.Height > 0)
            {
                rateDiffHeight = newCanvasSize.Height / oldCanvasSize.Height;
            }

            // 확대된 캔버스 위에서의 커서 상대 위치
            double x = ptScrollCanvas.X * rateDiffWidth;
            // The cursor's canvas position on the resized canvas. A cursor at canvas X 500 and
            // viewport X 200, with the canvas growing from 1000 to 1500, gives 750, and the scroll
            // offset then becomes 750 - 200 = 550 so the same spot stays under the cursor.
            double y = ptScrollCanvas.Y * rateDiffHeight;

            // The layout is updated first so the ScrollViewer already knows the new canvas size;
            // otherwise the offsets set below would be limited to the old, smaller extent.
            this.PaperViewPageScroll.UpdateLayout();
            // 마우스 휠시에는 마우스가 위치하는곳으로 포커스를 옮기는 동작을 수행
            if (x > 0 && bWheel)
            {
                x = x - ptMouse.X; // 마우스 커서 위치발 오프셋 보정

                this.PaperViewPageScroll.ScrollToHorizontalOffset(x);
            }
            if (y > 0 && bWheel)
            {
                y = y - ptMouse.Y; // 마우스 커서 위치발 오프셋 보정

                this.PaperViewPageScroll.ScrollToVerticalOffset(y);
            }

            #endregion

            if (bWheel == false)
            {
                // Without the wheel the view keeps the same content at its top-left: the old
                // offsets scaled by new ratio over old ratio, so an offset of 400 at 0.5 becomes
                // 640 at 0.8.
                this.PaperViewPageScroll.ScrollToHorizontalOffset(ptOldScrollOffset.X);
                this.PaperViewPageScroll.ScrollToVerticalOffset(ptOldScrollOffset.Y);
            }
        }

        #region 지면보기 줌 컨트롤 버튼들

        private void newspaperFirstButton_Click(object sender, RoutedEventArgs e) // 첫지면으로 이동
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0018");
            GoFirstPage();
        }

        /// <summary>
        /// Selects the first entry of the page combo box; the guards skip navigation while no page
        /// with a medium is shown.
        /// </summary>
        private void GoFirstPage()
        {
            if (CurrentViewPage == null)
            {
                return;
            }
            if(CurrentViewPage.Parent_medium == null)
            {
                return;
            }
            this.newspaperPageComboBox.SelectedIndex = 0;
        }

        private void btnPaperViewPreviousPage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-003-B-0006");
            GoPrevPage();
        }

        private void newspaperPrevButton_Click(object sender, RoutedEventArgs e) // 이전지면으로 이동
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0019");
            GoPrevPage();
        }

        private void GoPrevPage()
        {
            if (CurrentViewPage == null)
            {
                return;
            }
            if (CurrentViewPage.Parent_medium == null)
            {
                return;
            }

            // At the first page only a message is shown, and only when the first category is
            // selected.
            if (0 < newspaperPageComboBox.SelectedIndex)
            {
                newspaperPageComboBox.SelectedIndex = newspaperPageComboBox.SelectedIndex - 1;
            }
            else
            {
                if(newspaperCategoryComboBox.SelectedIndex == 0)
                {
                    CustomMessageBox.Show("처음 지면입니다.           ", Default.MESSAGEBOX_HEADER, true);
                }
            }
        }

        private void btnPaperViewNextPage_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-003-B-0007");
            GoNextPage();
        }

        private void newspaperNextButton_Click(object sender, RoutedEventArgs e) // 다음지면으로 이동
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0020");
            GoNextPage();
        }

        private void GoNextPage()
        {
            if (CurrentViewPage == null)
            {
                return;
            }
            if (CurrentViewPage.Parent_medium == null)
            {
                return;
            }

            // Moves to the next page until the last entry; at the end, with the first category
            // selected, either reports the last page or, in inspection mode and for paper codes
            // other than "1111", offers to send the inspection data.
            if (newspaperPageComboBox.Items.Count > (newspaperPageComboBox.SelectedIndex + 1))
            {
                newspaperPageComboBox.SelectedIndex = (newspaperPageComboBox.SelectedIndex + 1);
            }
            else
            {
                if (newspaperCategoryComboBox.SelectedIndex == 0)
                {
                    if (IsInspectionModeOn == false || CurPaperCode == "1111")
                    {
                        CustomMessageBox.Show("마지막 지면입니다.           ", Default.MESSAGEBOX_HEADER, true);
                    }
                    // 검수 완료버튼 누르고 전송
                    else
                    {
                        if (MessageBoxResult.Yes == CustomMessageBox.Show("마지막 지면입니다.\r\n검수정보를 전송하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true))
                        {
                            this.SendInspectionData();
                        }
                    }
                }
            }
        }

        private void newspaperEndButton_Click(object sender, RoutedEventArgs e) // 마지막지면으로 이동
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0021");
            GoEndPage();
        }

        private void GoEndPage()
        {
            if (CurrentViewPage == null)
            {
                return;
            }
            if (CurrentViewPage.Parent_medium == null)
            {
                return;
            }
            // Selects the last entry; with an empty combo box this becomes -1, which clears the
            // selection.
            this.newspaperPageComboBox.SelectedIndex = newspaperPageComboBox.Items.Count - 1;
        }

        private void newspaperExpendButton_Click(object sender, RoutedEventArgs e) // 지면확대
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0002");
            PaperViewZoomIn(false);
        }

        /// <summary>
        /// Takes the first entry, in the order the table's Keys are returned, whose ratio is larger
        /// than the current one. A fit entry is applied through its mode so the ratio is read again
        /// from the table, and any other entry is applied directly in mode 0; nothing changes if no
        /// entry is larger.
        /// </summary>
        private void PaperViewZoomIn(bool bWheel)
        {
            foreach (var key in colDoublePaperViewRatio.Keys)
            {
                if (colDoublePaperViewRatio[key] > this.dPaperViewRatio)
                {
                    if (key == this.nHeightAdjust_colDoublePaperViewRatioKey)
                    {
                        this.nPaperViewMode = 2;
                        this.CalcPaperViewRatio(bWheel, 0, false);
                    }
                    else if (key == this.nWidthAdjust_colDoublePaperViewRatioKey)
                    {
                        this.nPaperViewMode = 1;
                        this.CalcPaperViewRatio(bWheel, 0, false);
                    }
                    else
                    {
                        this.nPaperViewMode = 0;
                        this.CalcPaperViewRatio(bWheel, colDoublePaperViewRatio[key], false);
                    }
                    break;
                }
            }
        }

        private void newspaperReduceButton_Click(object sender, RoutedEventArgs e) // 지면축소
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0003");
            PaperViewZoomOut(false);
        }

        /// <summary>
        /// Walks the entries in Keys order, keeping the previous one, and stops at the first entry
        /// whose ratio is at least the current one, then applies the previous entry. With steps 15,
        /// 20 and 30 and a current ratio of 0.3 it applies 0.2; if the first entry already
        /// qualifies, there is no smaller step and nothing changes.
        /// </summary>
        private void PaperViewZoomOut(bool bWheel)
        {
            double dOldRatio = 0.0;
            double dOldKey = 0;
            foreach (var key in colDoublePaperViewRatio.Keys)
            {
                if (colDoublePaperViewRatio[key] >= this.dPaperViewRatio)
                {
                    if (dOldRatio.Equals(0))
                    {
                        return;
                    }
                    if (dOldKey == this.nHeightAdjust_colDoublePaperViewRatioKey)
                    {
                        this.nPaperViewMode = 2;
                        this.CalcPaperViewRatio(bWheel, 0, false);
                    }
                    else if (dOldKey == this.nWidthAdjust_colDoublePaperViewRatioKey)
                    {
                        this.nPaperViewMode = 1;
                        this.CalcPaperViewRatio(bWheel, 0, false);
                    }
                    else
                    {
                        this.nPaperViewMode = 0;
                        this.CalcPaperViewRatio(bWheel, dOldRatio, false);
                    }
                    break;
                }
                dOldRatio = colDoublePaperViewRatio[key];
                dOldKey = key;
            }
        }

        #endregion

        private void PaperViewPageCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        private void PaperViewMainGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl with the wheel zooms, down out and up in, and marks the event handled so the
            // ScrollViewer does not also scroll; without Ctrl the event passes through unchanged.
            if((Keyboard.Modifiers & ModifierKeys.Control) != 0) // 컨트롤키를 누르고서 마우스 휠을 조작할때
            {
                if (e.Delta < 0)
                {
                    Log4NetUtil.ActionLogWriteToFile("N-003-M-0008");
                    PaperViewZoomOut(true);
                }
                else
                {
                    Log4NetUtil.ActionLogWriteToFile("N-003-M-0009");
                    PaperViewZoomIn(true);
                }
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Scrolls the page view by the wheel delta while the cursor is over the previous-page
        /// button, so a notch of +120 moves the view up 120 units; the event is not marked handled.
        /// </summary>
        private void btnPaperViewPreviousPage_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                int nDelta = e.Delta;
                double dTo = this.PaperViewPageScroll.VerticalOffset - nDelta;
                this.PaperViewPageScroll.ScrollToVerticalOffset(dTo);
                
            }
            catch(Exception ex) { Trace.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Scrolls the page view by the wheel delta while the cursor is over the next-page button,
        /// the same way as the previous-page button.
        /// </summary>
        private void btnPaperViewNextPage_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                int nDelta = e.Delta;
                double dTo = this.PaperViewPageScroll.VerticalOffset - nDelta;
                this.PaperViewPageScroll.ScrollToVerticalOffset(dTo);
            }
            catch (Exception ex) { Trace.WriteLine(ex.Message); }
        }
    }
}
