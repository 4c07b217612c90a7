/*
 * Handles the paper view toolbar and menu actions. RefreshMedium reloads the current edition from
 * the server while a progress window runs on its own STA thread. That window is closed through
 * WM_THREAD_STOP sent to the shared send_param handle, and the wait cursor is cleared with it.
 * RefreshCurrentPage deletes the cached page images so that OpenPage rebuilds them. The save-all
 * menu picks a folder and hands the path, extension and page count through fields to a reused
 * BackgroundWorker, which writes one image per page and reports progress back to the busy
 * indicator. The remaining handlers set the cut mode, draw a whole-page selection polygon whose
 * fill a one-shot timer clears, and debounce gamma edits through one-second timers.
 */
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace TelriTix
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region 신문 지면 오른쪽 상단 상세 버튼 기능
        /// <summary>
        /// Reloads the current edition from the server. With CheckArticleCountEnable false it
        /// always reapplies the data and reopens the paper. Otherwise it compares the new data with
        /// the loaded pages and asks before replacing them. Every exit path must send
        /// WM_THREAD_STOP and clear the wait cursor.
        /// </summary>
        public void RefreshMedium(bool CheckArticleCountEnable = true)
        {
            // The wait cursor is set before anything else, and each branch below resets
            // Mouse.OverrideCursor to null, including the catch block.
            Mouse.OverrideCursor = Cursors.Wait;

            // Fills rt_window with this window's bounds so the progress window can be centred over
            // it from the other thread.
            RECT rt_window = new RECT();
            Util.GetWindowRect(new WindowInteropHelper(this).Handle, out rt_window);

            // Cleared before the thread starts. It holds the progress window handle only after the
            // thread has created that window, so a message sent before then goes to IntPtr.Zero.
            send_param = IntPtr.Zero;
            // Centre of this window in its own units, added to the window's screen Left/Top. For
            // example, ActualWidth 1200 gives p.X 600, and a 300-wide progress window then gets
            // Left = rt_window.Left + 450.
            Point p = new Point(this.ActualWidth / 2, this.ActualHeight / 2);

            // RECT is a struct, so assigning it to object boxes a copy. That gives one reference
            // object that both threads can lock and pulse, and it is handed to the progress window
            // through its Tag.
            object _lockobj = rt_window;
            // The progress window is built on a separate thread because this UI thread stays
            // blocked by the HTTP call and parsing until the refresh ends.
            Thread progressThread = new Thread(() =>
            {
                ProgressWindow progressWindow = null;
                progressWindow = new ProgressWindow(0, "지면 새로고침 중...", "");
                progressWindow.Left = rt_window.Left + (p.X - progressWindow.Width / 2);
                progressWindow.Top = rt_window.Top + (p.Y - progressWindow.Height / 2);
                progressWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                progressWindow.Tag = _lockobj;
                progressWindow.Show();

                send_param = new WindowInteropHelper(progressWindow).Handle;
                // WM_THREAD_START is sent to the progress window as soon as it has a handle.
                // WM_THREAD_STOP, sent on every exit path below, is what this method uses to close
                // it.
                Util.SendMessage(send_param, Default.WM_THREAD_START, IntPtr.Zero, IntPtr.Zero);
                // Pumps messages for the progress window on this thread. Without it the window
                // would neither render nor receive WM_THREAD_STOP.
                System.Windows.Threading.Dispatcher.Run();
            });
            // WPF windows can only be created on an STA thread, so this must be set before Start.
            progressThread.SetApartmentState(ApartmentState.STA);
            progressThread.Start();

            // Monitor.Wait may only be called while holding the lock on the same object, and Wait
            // releases it while waiting.
            lock (_lockobj)
            {
                // Waits up to 2000 ms for the progress window thread to pulse the lock object,
                // which it receives through its Tag. On timeout the refresh still goes ahead and
                // only an error is logged, after which WM_THREAD_STOP is posted to whatever handle
                // is set at that point.
                if (!Monitor.Wait(_lockobj, 2000))
                {
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Timeout Error");
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                }
            }


            try
            {
                // Which branch runs depends on the selected page. With a page, its parent medium
                // is reloaded. Without one, the medium is rebuilt from CurPaperCode and CurDate.
                Page curpage = newspaperPageComboBox.SelectedItem as Page;
                if (curpage != null)
                {
                    PaperMedium curMedium = curpage.Parent_medium;
                    // A page without a medium cannot be reloaded, so the progress window and
                    // cursor are cleared and nothing else happens.
                    if (curMedium == null)
                    {
                        Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                        Mouse.OverrideCursor = null;
                        return;
                    }
                    var curpageCount = curMedium.colPage.Count;
                    var curarticleCount = 0;
                    foreach (Page _page in curMedium.colPage)
                    {
                        curarticleCount += _page.colArticle.Count;
                    }

                    // The first eight serial characters are the edition date in yyyyMMdd form. If
                    // they do not parse, ParseExact throws FormatException, which the catch below
                    // logs after closing the progress window.
                    string strDate = curpage.strSerial.Substring(0, 8);
                    string medCode = curMedium.strMediumCode;
                    string pagenName = curpage.strName;

                    DateTime viewDate = DateTime.Today;

                    CultureInfo provider = CultureInfo.InvariantCulture;
                    DateTime d = DateTime.ParseExact(strDate, "yyyyMMdd", provider);                    
                    TimeSpan span = viewDate.Subtract(d);
                    string resData = "";

                    // The POST body joins date and medium code into one serial, for example
                    // 20240105 plus a four-character code. It adds the user id and a newly
                    // generated GUID, so no two calls send the same body.
                    string url = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/all_info_new2.php";
                    string postdata = "serial=" + strDate + medCode + "&id=" + ui.strID + "&dummy=" + new Util().MakeGUID();
                    resData = si.GetHttpData(url, postdata);


                    // 새로고침만 하는 경우에는 개수 상관없이 무조건 다시 불러와야 하고, 
                    // 스크랩, 라인, 사이드, 레이어 인 경운 기사개수가 변경된경우에만 새로고침 한다.
                    if (CheckArticleCountEnable == false)
                    {
                        // On parse failure nothing is reopened, but the progress window is still
                        // closed below.
                        if (curMedium.SetMediumFromString(resData))
                        {
                            // Reopens the same page by name so the user stays on the page they
                            // were viewing.
                            OpenPaper(medCode, strDate, pagenName);
                            RefreshInspectionArticleList();
                        }

                        Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                        Mouse.OverrideCursor = null;
                    }
                    else
                    {
                        // New data goes into a throwaway medium first, so the loaded pages stay
                        // unchanged unless the user confirms.
                        PaperMedium _tempPaperMedium = new PaperMedium(this);
                        _tempPaperMedium.si = si;

                        if (_tempPaperMedium.SetMediumFromString(resData))
                        {
                            List<string> _newPageList = new List<string>();
                            List<string> _modPageList = new List<string>();
                            // Each new page is matched to an old page by name. Every new article
                            // must then find some old article with the same serial, some with the
                            // same title and some with the same bound rect. These are three
                            // independent searches, not one matching article. The first miss marks
                            // the page modified and stops that page's check. Old pages missing
                            // from the new data are not reported.
                            foreach (Page _newPage in _tempPaperMedium.colPage)
                            {
                                // 기존 데이터 중에 페이지 이름이 같은 페이지가 존재하면 기사를 비교. 아니면 새로 생성된 페이지
                                bool _isFind = false;
                                foreach (Page _oldPage in curMedium.colPage)
                                {
                                    if (_newPage.strName == _oldPage.strName)
                                    {
                                        // 페이지 이름은 동일하다면 비교 시작
                                        foreach (Article _newArt in _newPage.colArticle)
                                        {
                                            // Serial 체크
                                            if (!_oldPage.colArticle.Any(oldar => oldar.strSerial == _newArt.strSerial))
                                            {
                                                _modPageList.Add(_newPage.strName);
                                                break;
                                            }
                                            // Title 체크
                                            if (!_oldPage.colArticle.Any(oldar => oldar.strTitle == _newArt.strTitle))
                                            {
                                                _modPageList.Add(_newPage.strName);
                                                break;
                                            }
                                            // boundRect 체크
                                            if (!_oldPage.colArticle.Any(oldar => oldar.GetBoundRect() == _newArt.GetBoundRect()))
                                            {
                                                _modPageList.Add(_newPage.strName);
                                                break;
                                            }
                                        }
                                        _isFind = true;
                                        break;
                                    }
                                }
                                // No old page had this name, so the page counts as added.
                                if (!_isFind)
                                    _newPageList.Add(_newPage.strName);
                            }


                            // Asks the user only if at least one page was added or modified.
                            // Otherwise the current page is just redrawn.
                            if (_newPageList.Count > 0 || _modPageList.Count > 0)
                            {
                                string _msg = "신문정보가 변경되었습니다. 현재 보고있는 신문을 갱신하시겠습니까?\r\n";
                                // Builds a comma-separated list with a closing parenthesis after
                                // the last name. For example, added pages A1 and A2 append "(A1,
                                // A2)".
                                if (_newPageList.Count > 0)
                                {
                                    _msg += "\r\n▷추가된 페이지 (";
                                    int i = 1;
                                    foreach (string _name in _newPageList)
                                    {
                                        if (i == _newPageList.Count)
                                            _msg += _name + ")";
                                        else
                                            _msg += _name + ", ";
                                        i++;
                                    }
                                }

                                // Same list format for modified pages, started on a new line after
                                // any added-page list.
                                if (_modPageList.Count > 0)
                                {
                                    _msg += "\r\n▷수정된 페이지 (";
                                    int j = 1;
                                    foreach (string _name in _modPageList)
                                    {
                                        if (j == _modPageList.Count)
                                            _msg += _name + ")";
                                        else
                                            _msg += _name + ", ";
                                        j++;
                                    }
                                }

                                // The progress window and wait cursor are removed before the modal
                                // question is shown.
                                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                                Mouse.OverrideCursor = null;
                                if (MessageBoxResult.Yes == CustomMessageBox.Show(_msg, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo))
                                {
                                    // On Yes the same response text is parsed a second time, now
                                    // into the live medium. A No leaves the loaded data untouched.
                                    if (curMedium.SetMediumFromString(resData))
                                    {
                                        OpenPaper(medCode, strDate, pagenName);
                                        RefreshInspectionArticleList();
                                    }
                                }
                            }
                            else
                            {
                                // With no detected change the data is not reapplied. The user is
                                // told so, and the current page images are regenerated instead.
                                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                                Mouse.OverrideCursor = null;
                                CustomMessageBox.Show("신문정보가 변경되지 않았습니다.", Default.MESSAGEBOX_HEADER);
                                RefreshCurrentPage();
                            }
                        }
                        else
                        {
                            // The new data could not be parsed into the temporary medium, so the
                            // refresh ends silently with the old data kept.
                            Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                            Mouse.OverrideCursor = null;
                        }
                    }
                }
                else
                {
                    // Without a selected page, a refresh is possible only when a paper code is
                    // set. With an empty code, the method just closes the progress window.
                    if (CurPaperCode != "")
                    {
                        // The date comes from CurDate in the same yyyyMMdd form the request
                        // expects.
                        string strDate = CurDate.ToString("yyyyMMdd");
                        string medCode = CurPaperCode;
                        DateTime viewDate = DateTime.Today;

                        CultureInfo provider = CultureInfo.InvariantCulture;
                        DateTime d = CurDate;
                        TimeSpan span = viewDate.Subtract(d);
                        string resData = "";

                        string url = "http://" + si.GetServerAddress("SM_SERVICE_DB_SERVER") + "/prescrap/all_info_new2.php";
                        string postdata = "serial=" + strDate + medCode + "&id=" + ui.strID + "&dummy=" + new Util().MakeGUID();
                        resData = si.GetHttpData(url, postdata);

                        // Reuses the medium already loaded for this code and date if there is one.
                        // Otherwise a new medium is created to receive the parsed data.
                        PaperMedium curMedium = mediaData.GetPaperMediumByCode(medCode, strDate);
                        if (curMedium == null)
                        {
                            curMedium = new PaperMedium(this);
                            curMedium.si = si;
                        }
                        if (curMedium.SetMediumFromString(resData))
                        {
                            // Opened with an empty page name, since no page was selected before
                            // the refresh.
                            OpenPaper(medCode, strDate, "");
                        }
                    }

                    // Runs whether or not a paper code was set, so this branch always closes the
                    // progress window.
                    Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the refresh ends here. The progress window and cursor are
                // cleared first, then the details are logged.
                Util.SendMessage(send_param, Default.WM_THREAD_STOP, IntPtr.Zero, IntPtr.Zero);
                Mouse.OverrideCursor = null;
                Trace.WriteLine(ex.Message);
                // HResult is written as eight hex digits. For example, -2146233088 is written as
                // 80131500.
                Log4NetUtil.LogMessageToFile(LogLevel.Error, ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
            }
        }

        /// <summary>
        /// Regenerates the selected page's images by deleting the cached temp files and reopening
        /// the page. If no page is selected it does nothing, and errors are only traced.
        /// </summary>
        public void RefreshCurrentPage()
        {
            try
            {
                Page curpage = newspaperPageComboBox.SelectedItem as Page;
                if (curpage != null)
                {
                    #region 원본, 기사 이미지 재생성 후 그리기

                    try
                    {
                        // Removes the cached original image and its .gamma variant so that
                        // OpenPage has to create them again.
                        if (File.Exists(curpage.strLocalOgnPathTemp))
                        {
                            File.Delete(curpage.strLocalOgnPathTemp);
                        }

                        if (File.Exists(curpage.strLocalOgnPathTemp + ".gamma"))
                        {
                            File.Delete(curpage.strLocalOgnPathTemp + ".gamma");
                        }
                    }
                    catch (Exception ex1)
                    {
                        // If deletion fails, for example because the file is locked, the page
                        // switches to a new file name so the new image is not written over the old
                        // one. For example, page.png becomes page_1.png. A path without ".png"
                        // stays unchanged.
                        curpage.strLocalOgnPathTemp = curpage.strLocalOgnPathTemp.Replace(".png", "_1.png");
                        Trace.WriteLine(ex1.Message);
                    }

                    try
                    {
                        // The same delete-or-rename handling applies to the p70 image and its
                        // .gamma variant.
                        if (File.Exists(curpage.strLocalP70PathTemp))
                        {
                            File.Delete(curpage.strLocalP70PathTemp);
                        }

                        if (File.Exists(curpage.strLocalP70PathTemp + ".gamma"))
                        {
                            File.Delete(curpage.strLocalP70PathTemp + ".gamma");
                        }
                    }
                    catch (Exception ex2)
                    {
                        curpage.strLocalP70PathTemp = curpage.strLocalP70PathTemp.Replace(".png", "_1.png");
                        Trace.WriteLine(ex2.Message);
                    }

                    // The flag is set before OpenPage is called and is not cleared in this method.
                    bRefreshPage = true;

                    // The old image and the polygon and menu overlays are cleared before the page
                    // is reopened.
                    PaperViewPageImage.Source = null;
                    PaperViewPagePolygon.Visibility = Visibility.Hidden;
                    PaperViewOverMenuPanel.Visibility = Visibility.Hidden;

                    OpenPage(curpage);

                    // The inspection article list is rebuilt after the page reopens.
                    RefreshInspectionArticleList();

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 현재 페이지 재다운로드, 재저장, 지면 오픈
        /// </summary>
        private void RefreshCurPage_Click(object sender, RoutedEventArgs e)
        {
            // Writes this action's code to the action log before the refresh.
            Log4NetUtil.ActionLogWriteToFile("N-003-C-0014");

            RefreshCurrentPage();
        }

        /// <summary>
        /// Sets the context menu items whenever the menu opens. Refresh needs a page with a medium.
        /// Save-all also needs the medium not to be in headline mode.
        /// </summary>
        private void menuPaperViewPageScroll_Opened(object sender, RoutedEventArgs e)
        {
            if (CurrentViewPage != null)
            {
                if (CurrentViewPage.Parent_medium != null)
                {
                    RefreshCurPage.IsEnabled = true;

                    // Both medium cases return here, so the final line that disables save-all runs
                    // only when the page or medium is missing.
                    if (!CurrentViewPage.Parent_medium.IsHeadlineMode)
                    {
                        menuAllPageSave.IsEnabled = true;
                        return;
                    }
                    else
                    {
                        // 헤드라인 모드일경우 (전체지면 저장 x)
                        menuAllPageSave.IsEnabled = false;
                        return;
                    }
                }
                else
                {
                    RefreshCurPage.IsEnabled = false;
                }
            }
            else
            {
                RefreshCurPage.IsEnabled = false;
            }

            // Reached only when there is no current page or it has no medium, so both items end up
            // disabled.
            menuAllPageSave.IsEnabled = false;
        }

        /// <summary>
        /// 전체 지면 저장
        /// </summary>
        private void menuAllPageSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 폴더명 설정

                // Without a current page and medium there is nothing to save.
                if (CurrentViewPage == null)
                    return;

                if (CurrentViewPage.Parent_medium == null)
                    return;

                // A save-file dialog is used to pick a folder. The chosen file name, minus its
                // extension, becomes the directory that receives one image per page.
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.Filter = "PNG Image (.png)|*.png|JPEG Image (.jpg)|*.jpg";
                saveFileDialog.DefaultExt = ".png";
                saveFileDialog.FileName = "";

                if (saveFileDialog.ShowDialog() == true)
                {
                    string foldername = saveFileDialog.FileName;
                    // For example, D:\save\paper.png becomes D:\save\paper.
                    foldername = foldername.Replace(System.IO.Path.GetExtension(foldername), "");

                    int i = 1;
                    // Adds numbered suffixes until the name is free. The suffixes build on each
                    // other: if paper exists it becomes paper_1, and if paper_1 exists too it
                    // becomes paper_1_2.
                    while (true)
                    {
                        if (Directory.Exists(foldername))
                        {
                            foldername += "_" + i;
                        }
                        if (!Directory.Exists(foldername))
                            break;
                        i++;
                    }
                    if (!Directory.Exists(foldername))
                        Directory.CreateDirectory(foldername);

                    // Checked again after creating it, so a failed create is reported to the user
                    // before any work starts.
                    if (!Directory.Exists(foldername))
                    {
                        CustomMessageBox.Show("저장 폴더 생성 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    #endregion

                    // Logged only after the folder exists, so cancelled or failed attempts are not
                    // recorded.
                    Log4NetUtil.ActionLogWriteToFile("N-003-C-0015");

                    // FilterIndex is 1-based and follows the filter order, so 1 is PNG and 2 is
                    // JPEG. Any other value saves nothing.
                    switch (saveFileDialog.FilterIndex)
                    {
                        // PNG 선택했을 경우
                        case 1:
                            AllPageSaveToImage(foldername, "png");
                            break;

                        // JPG 선택했을 경우
                        case 2:
                            AllPageSaveToImage(foldername, "jpg");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Activates the main window before the error box is shown.
                Activate();

                CustomMessageBox.Show("지면 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 전체 지면 저장 준비
        /// </summary>
        /// <param name="path"></param>
        private void AllPageSaveToImage(string path, string ext)
        {
            // The busy overlay and wait cursor stay on until RunWorkerCompleted clears them.
            busyMainWindow.BusyContent = "파일 저장 중입니다...";
            busyMainWindow.IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;

            // The worker is created once and then reused. Handlers are attached only when it is
            // created, so repeated saves do not subscribe twice.
            if (allPageSaveWorker == null)
            {
                allPageSaveWorker = new BackgroundWorker();
                allPageSaveWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(AllPageSaveWorker_DoWork);
                allPageSaveWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(AllPageSaveWorker_ProgressChanged);
                allPageSaveWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(AllPageSaveWorker_RunWorkerCompleted);
                allPageSaveWorker.WorkerReportsProgress = true;
            }

            // These fields pass the job to DoWork, which runs on another thread and takes no
            // argument here.
            AllPageSavePath = path;
            AllPageSaveExt = ext;
            try
            {
                // The page count is used only for the progress text. If it cannot be read, the
                // value from a previous save remains.
                AllPageCount = CurrentViewPage.Parent_medium.colPage.Count;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            // BackgroundWorker throws InvalidOperationException if a previous run is still busy.
            allPageSaveWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 전체 지면 저장
        /// </summary>
        private void AllPageSaveWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Runs on a worker thread. It reads the current medium once and saves its pages in
                // collection order.
                PaperMedium curPaperMedium = CurrentViewPage.Parent_medium;
                string ext = AllPageSaveExt;

                (sender as BackgroundWorker).ReportProgress(0);


                int pageProgress = 1;
                string paperDate = "";
                string mediaName = "";
                foreach (Page _page in curPaperMedium.colPage)
                {
                    #region 파일명 설정

                    // The date and media name are taken once, from the first page. Serial characters
                    // 0 to 7 give the date, for example 20240105 becomes 2024-01-05. Characters 8
                    // to 11 are the medium code, and an unknown code throws KeyNotFoundException,
                    // which ends the whole save.
                    if (paperDate == "")
                        paperDate = _page.strSerial.Substring(0, 4) + "-" + _page.strSerial.Substring(4, 2) + "-" + _page.strSerial.Substring(6, 2);
                    // The medium name is looked up only once, on the first page.
                    if (mediaName == "")
                        mediaName = MediaData.dicCodeMediaName[_page.strSerial.Substring(8, 4)];

                    string _path = AllPageSavePath;
                    string _filename = "";
                    // Sets the file name pattern. 0 gives media_date_PAGE and 1 gives
                    // date_media_PAGE. For example, media X, date 2024-01-05 and page a1 give
                    // X_2024-01-05_A1. 3 uses the custom template, and any other value leaves the
                    // name empty.
                    if (setting.nTypeArticleSaveFileName == 0)
                    {
                        string pageFileName = mediaName + "_";
                        pageFileName += paperDate + "_";
                        pageFileName += _page.strName.ToUpper();
                        pageFileName = new Util().CleanFileName(pageFileName);
                        _filename = pageFileName;
                    }
                    else if (setting.nTypeArticleSaveFileName == 1)
                    {
                        string pageFileName = paperDate + "_";
                        pageFileName += mediaName + "_";
                        pageFileName += _page.strName.ToUpper();
                        pageFileName = new Util().CleanFileName(pageFileName);
                        _filename = pageFileName;
                    }
                    else if (setting.nTypeArticleSaveFileName == 3)
                    {
                        string tempFilename = "";
                        bool chkPaperPage = true;
                        // Notes whether the template already contains the page placeholder. If it
                        // does not, the page name is appended later so each page gets a different
                        // file.
                        if (setting.strCustomArticleSaveFileName.IndexOf("%%PAGE%%") == -1)
                            chkPaperPage = false;

                        tempFilename += setting.strCustomArticleSaveFileName;

                        // paperDate is always ten characters (yyyy-MM-dd) here, so the cut does
                        // nothing. If parsing fails, today's date is used.
                        string articleDate = paperDate;
                        if (articleDate.Length > 10)
                            articleDate = articleDate.Substring(0, 10);
                        CultureInfo artDetailProvider = CultureInfo.CreateSpecificCulture("ko-KR");
                        DateTime curValue;
                        try
                        {
                            curValue = DateTime.ParseExact(articleDate, "yyyy-MM-dd", artDetailProvider);
                        }
                        catch (Exception ex)
                        {
                            curValue = DateTime.Today;
                            Trace.WriteLine(ex.Message);
                        }

                        // Placeholders that have no value for a whole page are replaced with
                        // nothing.
                        tempFilename = tempFilename.Replace("%%TITLE%%", "");
                        tempFilename = tempFilename.Replace("%%MEDIA%%", mediaName);
                        tempFilename = tempFilename.Replace("%%CATEGORY%%", _page.strCategory);
                        tempFilename = tempFilename.Replace("%%PAGE%%", _page.strName.ToUpper());
                        tempFilename = tempFilename.Replace("%%PAPERPAGE%%", "");
                        tempFilename = tempFilename.Replace("%%REPORTER%%", "");
                        tempFilename = tempFilename.Replace("%%INDEX%%", "");
                        tempFilename = tempFilename.Replace("%%DATE%%", curValue.ToString("yyyy-MM-dd"));
                        tempFilename = tempFilename.Replace("%%YYYY%%", curValue.ToString("yyyy"));
                        tempFilename = tempFilename.Replace("%%YY%%", curValue.ToString("yy"));
                        tempFilename = tempFilename.Replace("%%MM%%", curValue.ToString("MM"));
                        // The month abbreviation uses en-US, so January becomes Jan. %%M%% and
                        // %%D%% use single custom specifiers and give 1 rather than 01.
                        tempFilename = tempFilename.Replace("%%MMM%%", curValue.ToString("MMM", new CultureInfo("en-US")));
                        tempFilename = tempFilename.Replace("%%M%%", curValue.ToString("%M"));
                        tempFilename = tempFilename.Replace("%%DD%%", curValue.ToString("dd"));
                        tempFilename = tempFilename.Replace("%%D%%", curValue.ToString("%d"));
                        // The save time is taken for each page, so pages saved in different
                        // seconds get different values.
                        tempFilename = tempFilename.Replace("%%SAVETIME%%", DateTime.Now.ToString("HHmmss"));
                        tempFilename = tempFilename.Replace("%%SIZE_WIDTH%%", "");
                        tempFilename = tempFilename.Replace("%%SIZE_HEIGHT%%", "");

                        // For example, template %%DATE%%_%%MEDIA%% with page a1 becomes
                        // 2024-01-05_X_A1.
                        if (chkPaperPage == false)
                            tempFilename += "_" + _page.strName.ToUpper();

                        tempFilename = new Util().CleanFileName(tempFilename);
                        _filename = tempFilename;
                    }

                    // Any case that leaves the name empty falls back to the page serial.
                    if (_filename == "")
                        _filename = _page.strSerial;

                    _filename += "." + ext;

                    // The file is placed directly inside the folder chosen by the user.
                    _path += System.IO.Path.DirectorySeparatorChar + _filename;

                    #endregion

                    try
                    {
                        // A failed page is only traced and the loop goes on. The save can
                        // therefore report success with some files missing.
                        _page.DownloadPageOgnFile(_path, ext);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }

                    (sender as BackgroundWorker).ReportProgress(pageProgress);
                    // The next report is this page's position, counted from 1 up to the page
                    // count.
                    pageProgress++;

                }
                // Set only after every page has been attempted. An exception outside the per-page
                // try leaves Result null, and the completion handler reports that as failure.
                e.Result = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 전체 지면 저장 진행상황
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllPageSaveWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

            // Runs on the UI thread. ProgressPercentage holds a page position rather than a
            // percentage, giving for example "(3/12)".
            string msg = "지면 저장 중입니다... ";
            msg += "(" + e.ProgressPercentage.ToString() + "/" + AllPageCount.ToString() + ")";
            busyMainWindow.BusyContent = msg;

        }

        /// <summary>
        /// 전체 지면 저장 종료시(완료시, 오류시)
        /// </summary>
        private void AllPageSaveWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The busy overlay and cursor are cleared in both the success and failure cases, and
            // the default busy text is restored.
            Mouse.OverrideCursor = null;
            busyMainWindow.IsBusy = false;
            busyMainWindow.BusyContent = "잠시만 기다려 주세요...";

            // Only a boxed true counts as success. A null Result from an aborted DoWork shows the
            // failure message.
            if ((e.Result as bool?) == true)
            {
                CustomMessageBox.Show("전체 지면 저장 완료했습니다.", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);

                Activate();

                // Opens the saved folder in Explorer after the success message is closed.
                System.Diagnostics.Process.Start("explorer.exe", "explorer.exe /open,\"" + AllPageSavePath + "\"");
            }
            else
            {
                CustomMessageBox.Show("전체 지면 저장 실패", Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


        /// <summary>
        /// 현재 지면 p70 재생성
        /// </summary>
        private void RefreshCurPage70PImageFile_Click(object sender, RoutedEventArgs e)
        {
            // Regenerates the p70 image of the current page.
            ReMakeCurPage70PImageFile();
        }
        #endregion

        /// <summary>
        /// 신문 지면 왼쪽 상단 상세 버튼 기능
        /// </summary>
        #region 신문 지면 왼쪽 상단 상세 버튼 기능


        /// <summary>
        /// 지면 최신정보 다운로드
        /// </summary>
        private void newspaperRefreshButton_Click(object sender, RoutedEventArgs e)
        {

            Log4NetUtil.ActionLogWriteToFile("N-002-B-0024");

            // Uses the default, so changes are compared and the user is asked before any data is
            // replaced.
            RefreshMedium();
        }

        /// <summary>
        /// 스크랩 버튼
        /// </summary>
        private void newspaperScrapButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0025");
            // Only sets the cut mode used by later drawing on the page. Nothing is drawn here.
            nCustomCut = CustomCut.Scrap;
        }

        /// <summary>
        /// 라인 버튼
        /// </summary>
        private void newspaperLineButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0026");
            nCustomCut = CustomCut.Line;
        }

        /// <summary>
        /// 사이드 버튼
        /// </summary>
        private void newspaperSideButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0027");
            nCustomCut = CustomCut.Side;
        }

        /// <summary>
        /// 레이어 버튼
        /// </summary>
        private void newspaperLayerButton_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0028");
            nCustomCut = CustomCut.Layer;
        }

        /// <summary>
        /// 신문지면 전체선택 버튼
        /// </summary>
        private void newspaperSelectallButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects the whole page as one custom cut and shows it as a red dashed polygon that
            // fades after two seconds.
            if (CurrentViewPage == null)
                return;

            Size orgSize = CurrentViewPage.sizOrgImage;
            double ratio = 1;
            double bigratio = 1;
            // For image paths containing p70, the coordinates sent to the cut are scaled by this
            // ratio. The drawn overlay below is not scaled.
            if (CurrentViewPage.strLocalOgnPath.IndexOf("p70.") != -1 || CurrentViewPage.strLocalOgnPath.IndexOf("p70") != -1)
            {
                ratio = 1.4285714285714286;
            }
            PaperViewPageScroll.ScrollToHome();
            PointCollection masterpoints = new PointCollection();
            PointCollection detailpoints = new PointCollection();
            double tmpx = 0, tmpy = 0, tmpw = 0, tmph = 0;

            // Characters 8 to 11 of the image file name are the key for the per-code margin table.
            string paperCode = System.IO.Path.GetFileName(CurrentViewPage.strLocalOgnPath).Substring(8,4);
            int marginX = 0, marginY = 0;
            if (DicCodeMargin.ContainsKey(paperCode))
            {
                // "_cut" 문자가 들어 있는 파일명
                if (CurrentViewPage.strLocalOgnPath.IndexOf("_cut") != -1 ||
                    CurrentViewPage.strLocalOgnPath.IndexOf("cut.") != -1)
                {
                    int[] margin = DicCodeMargin[paperCode];
                    // For file names containing "org", the stored margin is scaled by the same
                    // ratio before use. It is scaled again below when the p70 ratio also applies.
                    if (CurrentViewPage.strLocalOgnPath.IndexOf("org") != -1)
                    {
                        double ogdnRatio = 1.4285714285714286;
                        marginX = Convert.ToInt32(margin[0] * ogdnRatio);
                        marginY = Convert.ToInt32(margin[1] * ogdnRatio);
                    }
                    else
                    {
                        marginX = margin[0];
                        marginY = margin[1];
                    }
                }
            }

            // Cut rectangle in image coordinates. For example, a 1000 by 1500 image with no margin
            // and no p70 gives corners (0,0) and (1000,1500).
            tmpx = 0 + marginX * ratio; tmpy = 0 + marginY * ratio;
            tmpw = CurrentViewPage.sizOrgImage.Width * ratio;
            tmph = CurrentViewPage.sizOrgImage.Height * ratio;
            masterpoints.Add(new Point(tmpx, tmpy));
            masterpoints.Add(new Point(tmpx + tmpw, tmpy));
            masterpoints.Add(new Point(tmpx + tmpw, tmpy + tmph));
            masterpoints.Add(new Point(tmpx, tmpy + tmph));
            masterpoints.Add(new Point(tmpx, tmpy));

            // The drawn outline is inset 4 units on every side, so the same image gives (4,4) to
            // (996,1496) and the thick stroke stays inside the page.
            tmpx = 4; tmpy = 4;
            tmpw = (CurrentViewPage.sizOrgImage.Width - 8) * bigratio;
            tmph = (CurrentViewPage.sizOrgImage.Height - 8) * bigratio;
            detailpoints.Add(new Point(tmpx, tmpy));
            detailpoints.Add(new Point(tmpx + tmpw, tmpy));
            detailpoints.Add(new Point(tmpx + tmpw, tmpy + tmph));
            detailpoints.Add(new Point(tmpx, tmpy + tmph));
            detailpoints.Add(new Point(tmpx, tmpy));

            // If the cut is not created, nothing is drawn and the fade timer and action log are
            // skipped.
            if (!NewspaperCustomCutGrid.CustomCutArticle(this, CurrentViewPage, masterpoints, listPaperViewMarker))
            {
                return;
            }

            // The AllSelPoly_ prefix is how the timer tick finds these polygons later. The four
            // GUID characters only vary the name.
            string polyname = "AllSelPoly_" + new Util().MakeGUID().Substring(0, 4);
            Polygon newpoly = new Polygon();
            newpoly.Points = detailpoints;
            newpoly.ContextMenu = new ArticleContextMenu();
            newpoly.Stroke = new SolidColorBrush(Colors.Red);
            // Dash of 2 and gap of 1, in multiples of the 3-unit stroke thickness.
            DoubleCollection dashes = new DoubleCollection();
            dashes.Add(2);
            dashes.Add(1);
            newpoly.StrokeThickness = 3;
            newpoly.StrokeDashArray = dashes;
            newpoly.Name = polyname;
            // Red fill at alpha 50 out of 255, shown until the timer makes it transparent.
            newpoly.Fill = new SolidColorBrush(Color.FromArgb(50, 255, 0, 0));
            PaperViewPagePolygon.Children.Add(newpoly);

            CalcPaperViewRatio(false);

            // The timer is created once and restarted on each click, so the fade comes 2000 ms
            // after the latest selection.
            if (AllSelectPolyFillRefreshTimer == null)
            {
                AllSelectPolyFillRefreshTimer = new DispatcherTimer();
                AllSelectPolyFillRefreshTimer.Interval = TimeSpan.FromMilliseconds(2000);
                AllSelectPolyFillRefreshTimer.Tick += AllSelectPolyFillRefreshTimer_Tick;
            }
            if (AllSelectPolyFillRefreshTimer.IsEnabled)
            {
                AllSelectPolyFillRefreshTimer.Stop();
            }
            Log4NetUtil.ActionLogWriteToFile("N-002-B-0029");
            AllSelectPolyFillRefreshTimer.Start();
        }

        private void AllSelectPolyFillRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stops itself first, so each start produces exactly one tick.
            AllSelectPolyFillRefreshTimer.Stop();

            try
            {
                // Every polygon whose name starts with the prefix becomes transparent, including
                // ones from earlier clicks. They stay in the panel and keep their outline.
                foreach (var polyvisual in PaperViewPagePolygon.Children)
                {
                    if (polyvisual is Polygon)
                    {
                        if (((Polygon)polyvisual).Name.IndexOf("AllSelPoly_") == 0)
                        {
                            ((Polygon)polyvisual).Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 신문지면 보정 버튼
        /// </summary>
        private void newspaperBrightnessButton_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles the panel, so a second click only hides it.
            if (PaperViewBrightnessGrid.Visibility.Equals(Visibility.Visible))
            {
                PaperViewBrightnessGrid.Visibility = Visibility.Hidden;
                return;
            }

            try
            {
                Page curpage = newspaperPageComboBox.SelectedItem as Page;
                if (curpage != null)
                {
                    PaperViewBrightnessGrid.Visibility = Visibility.Visible;

                    // Loads the gamma stored for the page's medium code, taken from serial
                    // characters 8 to 11.
                    float gamma = setting.GetPaperGamma(curpage.strSerial.Substring(8, 4));
                    // Handlers are removed while the values are set, so loading a value does not
                    // start a gamma refresh. For example, 0.8 is shown as 0.8.
                    tbPaperGammaValue.TextChanged -= tbPaperGammaValue_TextChanged;
                    tbPaperGammaValue.Text = gamma.ToString("F1");
                    tbPaperGammaValue.TextChanged += tbPaperGammaValue_TextChanged;
                    PaperGammaSlider.ValueChanged -= PaperGammaSlider_ValueChanged;
                    PaperGammaSlider.Value = gamma;
                    PaperGammaSlider.ValueChanged += PaperGammaSlider_ValueChanged;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 강조 키워드 설정 버튼
        /// </summary>
        private void newspaperHighlightKeywordSetButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NewsPaperViewHighlightKeywordSetWindow _newsPaperViewHighlightKeywordSetWindow = new NewsPaperViewHighlightKeywordSetWindow(this);
                // Highlight markers are rebuilt only when the dialog returns true.
                if (_newsPaperViewHighlightKeywordSetWindow.ShowDialog() == true)
                    MakeHighlightMakerOnPaperView();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        #endregion

        #region 신문 보정 이벤트


        /// <summary>
        /// Hides any Grid it is attached to when the mouse leaves it. Other senders are ignored.
        /// </summary>
        private void Grid_MouseLeave_Visibility_Collapsed(object sender, MouseEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid != null)
                grid.Visibility = Visibility.Hidden;
        }

        private void tbPaperGammaValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Return or Escape closes the panel and leaves the typed value as it is.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                PaperViewBrightnessGrid.Visibility = Visibility.Hidden;
            }
        }

        private void tbPaperGammaValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Each keystroke restarts a debounce timer instead of applying the gamma at once.
                PageGammaRefreshTimerStart(IsDefaultGamma);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Debounce with two separate one-second timers for default and non-default gamma. Each
        /// call restarts its timer, so typing 1, . and 5 less than a second apart gives a single
        /// tick one second after the 5.
        /// </summary>
        public void PageGammaRefreshTimerStart(bool _IsDefault)
        {
            if (_IsDefault == false)
            {
                if (PageGammaRefreshTimer == null)
                {
                    PageGammaRefreshTimer = new DispatcherTimer();
                    PageGammaRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                    PageGammaRefreshTimer.Tick += PageGammaRefreshTimer_Tick;
                }
                if (PageGammaRefreshTimer.IsEnabled)
                {
                    PageGammaRefreshTimer.Stop();
                }
                PageGammaRefreshTimer.Start();
            }
            else
            {
                if (PageDefaultGammaRefreshTimer == null)
                {
                    PageDefaultGammaRefreshTimer = new DispatcherTimer();
                    PageDefaultGammaRefreshTimer.Interval = TimeSpan.FromMilliseconds(1000);
                    PageDefaultGammaRefreshTimer.Tick += PageDefaultGammaRefreshTimer_Tick;
                }
                if (PageDefaultGammaRefreshTimer.IsEnabled)
                {
                    PageDefaultGammaRefreshTimer.Stop();
                }
                // Cleared before the timer starts, so the next text change goes through the
                // non-default timer.
                IsDefaultGamma = false;
                PageDefaultGammaRefreshTimer.Start();
            }
        }

        #endregion
    }
}
