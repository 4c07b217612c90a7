/*
 * Handles the clipboard for articles on scrap pages, resets the editing workspace and opens saved
 * scrap files. Copy and cut store a snapshot of the selection in listCopiedFennevelArticle or
 * listCroppedFennevelArticle, and these methods leave at most one of the two filled. Paste reads
 * whichever list is filled, and EditPasteButtonCheck mirrors that state onto the editors' paste
 * buttons. Opening a .5mz archive, from the dialog or by path through Open5tzFile, extracts it
 * into a fresh GUID-named temp folder, copies new article files into the scrap article folder,
 * loads ScrapData.5mf through XmlOpenTo5mf and sends WM_USER. Older .3mf and .vmf files go through
 * ConverFor3mf, while a worker thread shows the busy indicator until IsLoading3mf clears.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace TelriTix
{
    public partial class MainWindow
    {
        /// <summary>
        /// Articles left over from an earlier cut get Cutted cleared, so copying cancels a pending
        /// cut; the current selection is then copied into the copy list.
        /// </summary>
        private void CopySelectedFennevelArticle()
        {
            listCopiedFennevelArticle.Clear();
            foreach (var tmpFennevelArticle in listCroppedFennevelArticle)
            {
                tmpFennevelArticle.Cutted = false;
            }
            listCroppedFennevelArticle.Clear();
            foreach (var tmpFennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                listCopiedFennevelArticle.Add(tmpFennevelArticle);
            }

            EditPasteButtonCheck();
        }

        /// <summary>
        /// Clears the copy list and un-marks any earlier cut, then marks every selected article
        /// Cutted and stores it in the cut list.
        /// </summary>
        public void CropSelectedFennevelArticle()
        {
            listCopiedFennevelArticle.Clear();

            foreach (var tmpFennevelArticle in listCroppedFennevelArticle)
            {
                tmpFennevelArticle.Cutted = false;
            }
            listCroppedFennevelArticle.Clear();
            foreach (var tmpFennevelArticle in ScrapPageUtil.colSelectedFennevelArticles)
            {
                listCroppedFennevelArticle.Add(tmpFennevelArticle);
                tmpFennevelArticle.Cutted = true;
            }

            EditPasteButtonCheck();
        }

        /// <summary>
        /// The copy list wins when both are filled. Copied articles stay in their list, so the same
        /// set can be pasted again and again. Cut articles are moved to CurrentEditPage once and
        /// the list is emptied. With no current edit page, a cut stays pending and nothing moves.
        /// </summary>
        public void PasteSelectedFennevelArticle()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (listCopiedFennevelArticle.Count > 0)
            {
                foreach (var tmpFennevelArticle in listCopiedFennevelArticle)
                {
                    ScrapPageUtil.PasteFennevelArticleToPage(tmpFennevelArticle);
                }
            }
            else if (listCroppedFennevelArticle.Count > 0 && ScrapPageUtil.CurrentEditPage != null)
            {
                foreach (var tmpFennevelArticle in listCroppedFennevelArticle)
                {
                    ScrapPageUtil.MovePageArticle(ScrapPageUtil.CurrentEditPage, tmpFennevelArticle);
                    tmpFennevelArticle.Cutted = false;
                }
                listCroppedFennevelArticle.Clear();
            }

            EditPasteButtonCheck();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Paste is enabled in both editors whenever either list holds articles; an editor that is
        /// null or not loaded is left alone.
        /// </summary>
        private void EditPasteButtonCheck()
        {
            bool bCanPaste = false;

            if (listCopiedFennevelArticle.Count > 0 || listCroppedFennevelArticle.Count > 0)
                bCanPaste = true;

            if (FennevelSingleEditor != null && FennevelSingleEditor.IsLoaded)
            {
                FennevelSingleEditor.ScrapEditArticlePasteButton.IsEnabled = bCanPaste;
                FennevelSingleEditor.ScrapEditArticlePasteButton.IsEnabled = bCanPaste;
                // The V button is touched only while it is visible, so a hidden one keeps whatever
                // state it had.
                if(FennevelSingleEditor.ScrapEditArticlePasteButtonV.Visibility == Visibility.Visible)
                {
                    FennevelSingleEditor.ScrapEditArticlePasteButtonV.IsEnabled = bCanPaste;
                }
            }

            if (FennevelMultiEditor != null && FennevelMultiEditor.IsLoaded)
            {
                FennevelMultiEditor.ScrapEditArticlePasteButton.IsEnabled = bCanPaste;
                FennevelMultiEditor.ScrapEditArticlePasteButton.IsEnabled = bCanPaste;
                if (FennevelMultiEditor.ScrapEditArticlePasteButtonV.Visibility == Visibility.Visible)
                {
                    FennevelMultiEditor.ScrapEditArticlePasteButtonV.IsEnabled = bCanPaste;
                }
            }
        }

        /// <summary>
        /// The toolbar path both asks the user and allows the default 5mz file to load afterwards.
        /// </summary>
        private void ScrapEditNewScrapButton_Click(object sender, RoutedEventArgs e)
        {
            ScrapEditNewScrap(true, true);
        }

        /// <summary>
        /// bResetScrapState decides whether scrapped articles lose their bIsScrapped mark; the
        /// pages themselves are removed in every case that gets past the prompts. With cloud sync
        /// on, the mark is kept. Without cloud sync, the three-way prompt chooses: Yes resets
        /// everything and No only the pages. Without asking, the mark is reset. bReplace forces the
        /// mark to stay and also keeps the temp box and canvas collections.
        /// </summary>
        public void ScrapEditNewScrap(bool ask = true, bool load5mz = false, bool bReplace = false)
        {
            bool bResetScrapState = true;

            if (ask)
            {
                if (setting.ScrapListCloudSyncEnable)
                {
                    if (CustomMessageBox.Show("편집 용지 및 용지상의 기사를 모두 삭제하고 초기화 하시겠습니까?", Default.MESSAGEBOX_HEADER,
                        MessageBoxButton.YesNo, true) == MessageBoxResult.No)
                    {
                        return;
                    }
                    bResetScrapState = false;
                }
                else
                {
                    MessageBoxResult result = CustomMessageBox.ShowYesNoCancel("스크랩목록 및 편집 상태를 삭제하고 초기화 하시겠습니까?", Default.MESSAGEBOX_HEADER,
                   "모두 초기화 (목록 포함)", "편집 용지 초기화", "취소", true);
                    if (result == MessageBoxResult.Yes)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-002-B-0001");
                        bResetScrapState = true;
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        Log4NetUtil.ActionLogWriteToFile("E-002-B-0002");
                        bResetScrapState = false;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                if (setting.ScrapListCloudSyncEnable)
                {
                    bResetScrapState = false;
                }
            }
            if (bReplace)
                bResetScrapState = false;

            // Raised for the duration of the teardown and lowered before ScrapWorkUtil.InitValues
            // runs.
            NewScrapProcessing = true;

            // Each subtitle is detached from its parent before colSubtitle is emptied.
            foreach (var tmpSubTitleArticle in scrapData.colSubtitle)
            {
                if (tmpSubTitleArticle != null)
                {
                    if (tmpSubTitleArticle.ParentArticle != null)
                    {
                        tmpSubTitleArticle.ParentArticle = null;
                    }
                }
            }
            scrapData.colSubtitle.Clear();

            if (!bReplace)
            {
                scrapData.colScrapTempBoxArticle.Clear();
                scrapData.colScrapTempBoxFennevelArticle.Clear();
                scrapData.colOnScrapCanvasArticle.Clear();
            }

            // RemoveScrapPages is handed a separate list holding the pages, not colScrapPage
            // itself.
            System.Collections.Generic.List<ScrapPage> listScrapPage = new System.Collections.Generic.List<ScrapPage>();

            foreach (var tmpScrapPage in scrapData.colScrapPage)
            {
                listScrapPage.Add(tmpScrapPage);
            }
            ScrapPageUtil.RemoveScrapPages(listScrapPage);


            if (bResetScrapState)
            {
                // The bIsScrapped flags are cleared over a copy of colScrapArticle rather than
                // over the collection itself.
                System.Collections.Generic.List<Article> listScrapArticle = new System.Collections.Generic.List<Article>();
                foreach (var tmpScrapArticle in scrapData.colScrapArticle)
                {
                    listScrapArticle.Add(tmpScrapArticle);
                }
                foreach (var tmpScrapArticle in listScrapArticle)
                {
                    tmpScrapArticle.bIsScrapped = false;
                }
            }

            NewScrapProcessing = false;

            ScrapWorkUtil.InitValues();

            // The default 5mz file loads only when both the setting and the caller's load5mz are
            // true; the 3mf open path calls with load5mz left false.
            if (setting.bLoadDefault5mzFileEnable)
            {
                if (load5mz)
                {
                    LoadDefault5mzFile();
                }
            }

        }

        /// <summary>
        /// Runs on its own thread, so UI changes go through Dispatcher.Invoke; between them it
        /// polls IsLoading3mf every 50 ms. The loop is capped at 100000 polls, about 5000 seconds
        /// (roughly 83 minutes). After that the indicator is hidden even if loading goes on.
        /// </summary>
        private void ProgressBarShow()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                busyMainWindow.IsBusy = true;

                busyMainWindow.BusyContent = "스크랩 내용을 불러오는 중입니다...";
            }));

            for (int i = 0; i < 100000; i++)
            {
                Thread.Sleep(50);

                if (!IsLoading3mf)
                    break;
            }

            Dispatcher.Invoke(new Action(() =>
            {
                busyMainWindow.IsBusy = false;

                busyMainWindow.BusyContent = "잠시만 기다려주세요...";
            }));
        }
        /// <summary>
        /// The last open folder is reused if it still exists, otherwise the desktop.
        /// </summary>
        private void ScrapEditOpenButton_Click(object sender, RoutedEventArgs e)
        {
            string filePath = Properties.Settings.Default.LastFileOpenPath;

            if (filePath == "")
                filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            else if (!Directory.Exists(filePath))
                filePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            Log4NetUtil.ActionLogWriteToFile("E-001-B-0009");
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Filter index 1 is the 5mz archive, index 2 the older 3mf and vmf files.
            dlg.Filter = "ScrapMater5 Save File (*.5mz)|*.5mz|ScrapMater3 Save File(*.3mf,*.vmf)|*.3mf;*.vmf";
            dlg.InitialDirectory = filePath;

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog(this);

            // Process open file dialog box results
            if (result == true)
            {
                try
                {

                    // Open document
                    string fileName = dlg.FileName;
                    string originalFileName = Path.GetFileName(fileName);

                    filePath = Path.GetDirectoryName(fileName);

                    // The folder is saved as soon as a file is chosen, before any loading, so it
                    // is remembered even when the open then fails.
                    Properties.Settings.Default.LastFileOpenPath = filePath;
                    Properties.Settings.Default.Save();

                    // The checks below compare case-sensitively, so only lowercase .3mf and .vmf
                    // take the converter path; anything else is read as a zip archive.
                    string tmpExt = Path.GetExtension(originalFileName);

                    // The older 3mf/vmf saves go through a converter. A non-empty workspace must
                    // be reset first, and declining cancels the open. IsLoading3mf is cleared
                    // even if Open3mf throws, so the busy indicator then closes.
                    if (tmpExt == ".3mf" || tmpExt == ".vmf")
                    {
                        if (scrapData.colScrapArticle.Count > 0 || scrapData.colOnScrapPageArticle.Count > 0 || scrapData.colOnScrapCanvasArticle.Count > 0)
                        {
                            if (CustomMessageBox.Show("현재 스크랩 상태를 모두 초기화 하고 저장 파일을 불러오시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question, true) == MessageBoxResult.Yes)
                            {
                                // Resets without a second prompt and without loading the default
                                // 5mz file; articles lose their scrapped mark unless cloud sync is
                                // on.
                                ScrapEditNewScrap(false);
                            }
                            else
                            {
                                return;
                            }
                        }
                        IsLoading3mf = true;
                        // The indicator thread starts before Open3mf runs on the UI thread, and it
                        // stops polling once IsLoading3mf is cleared in the finally block.
                        Thread thrProgressBarShow = new Thread(new ThreadStart(ProgressBarShow));
                        thrProgressBarShow.Start();
                        try
                        {
                            ConverFor3mf conver3mf = new ConverFor3mf(this);
                            conver3mf.Open3mf(fileName);
                        }
                        finally
                        {
                            IsLoading3mf = false;
                        }
                        return;
                    }

                    // With cloud sync the user picks a loading mode: Yes sets bLoadMemo, No leaves
                    // it false and Cancel abandons the open. Without cloud sync it stays false.
                    bool bLoadMemo = false;
                    if (setting.ScrapListCloudSyncEnable)
                    {
                        MessageBoxResult resultMemo = CustomMessageBox.ShowYesNoCancel("스크랩 불러오기 방식을 선택해주세요.", Default.MESSAGEBOX_HEADER
                           , "기사목록 불러오기", "편집내용 불러오기", "취소", true);
                        if (resultMemo == MessageBoxResult.Yes)
                        {
                            bLoadMemo = true;
                        }
                        else if (resultMemo == MessageBoxResult.No)
                        {
                            bLoadMemo = false;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // A new GUID names the extraction folder, so each open unpacks into its own
                    // folder under the temp path; an existing folder of that name is deleted
                    // first.
                    string filePathUnzip = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                    string filePathUnzipArticle = filePathUnzip + Path.DirectorySeparatorChar + "ScrapArticle";

                    if (Directory.Exists(filePathUnzip))
                    {
                        //임시폴더가 있는경우
                        Directory.Delete(filePathUnzip, true);
                    }
                    Directory.CreateDirectory(filePathUnzip);
                    Mouse.OverrideCursor = Cursors.Wait;
                    // Each entry is checked against the extraction folder and skipped if its path
                    // resolves outside it; files already there are overwritten without asking.
                    using (ZipFile zipFile = ZipFile.Read(fileName))
                    {
                        foreach (ZipEntry zipEntry in zipFile)
                        {
                            if (!IsZipEntryInsideFolder(filePathUnzip, zipEntry.FileName))
                                continue;
                            zipEntry.ExtractWithPassword(filePathUnzip, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                        }
                    }

                    string strFilePath5mf = filePathUnzip + Path.DirectorySeparatorChar + "ScrapData.5mf";
                    // ScrapData.5mf at the archive root is required; without it the open stops
                    // with a failure message.
                    if (!File.Exists(strFilePath5mf))
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("파일 열기 실패", Default.MESSAGEBOX_HEADER, true);
                        return;
                    }


                    // Article files from the archive are copied into the scrap article folder only
                    // when no file of that name exists there, so existing files are not replaced.
                    if (Directory.Exists(filePathUnzipArticle))
                    {
                        string[] fileNameList = Directory.GetFiles(filePathUnzipArticle);

                        foreach (string file in fileNameList)
                        {
                            string filename = Path.GetFileName(file);
                            string newFilePath = li.strScrapArticlePath + Path.DirectorySeparatorChar + filename;
                            if (!File.Exists(newFilePath))
                            {
                                System.IO.File.Copy(file, newFilePath, false);
                            }
                        }
                    }

                    Mouse.OverrideCursor = null;
                    // bLoadMemo is passed as the last argument; the three false flags match the
                    // ones Open5tzFile uses.
                    XmlOpenTo5mf(strFilePath5mf, false, false, false, bLoadMemo);
                    // WM_USER is sent on both success and failure.
                    Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);

                    // The update check runs after the load with 0 as its argument, and an empty
                    // message means there is nothing to report.
                    if (setting.EnablePaperArticleUpdateCheck)
                    {
                        string infoMessage = scrapData.CheckPaperArticleUpdated(0);
                        if (infoMessage != "")
                        {
                            CustomMessageBox.Show(infoMessage, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in extraction, loading or the 3mf converter all arrive here; the
                    // cursor is reset and WM_USER is still sent.
                    Mouse.OverrideCursor = null;
                    Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                    CustomMessageBox.Show("열기 실패 " + ex.Message, Default.MESSAGEBOX_HEADER, true);
                }
            }
        }

        /// <summary>
        /// Builds the base path with exactly one trailing separator and resolves the entry against
        /// it; the entry is accepted only if the result starts with that base, ignoring case. With
        /// base C:\tmp\g, entry a/b.xml resolves to C:\tmp\g\a\b.xml and passes, while ../x.xml
        /// resolves to C:\tmp\x.xml and fails. A sibling like C:\tmp\g2 fails because of the
        /// trailing separator. A rooted entry name replaces the base in Path.Combine, and any
        /// exception while resolving returns false, so that entry is skipped.
        /// </summary>
        private static bool IsZipEntryInsideFolder(string baseFolder, string entryName)
        {
            try
            {
                string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string targetPath = Path.GetFullPath(Path.Combine(baseFolder, entryName));
                return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing when the file is missing; otherwise Open5tzFile runs on the main window's
        /// dispatcher and this method awaits it. Being async void, it cannot itself be awaited by
        /// callers.
        /// </summary>
        public async void Open5mzFileAsync(string filepath)
        {
            if (System.IO.File.Exists(filepath))
            {
                await Application.Current.MainWindow.Dispatcher.InvokeAsync(
                    new Action(delegate
                    {
                        Open5tzFile(filepath);
                    }));
            }
        }

        /// <summary>
        /// Unlike the dialog path, this asks nothing, shows no wait cursor and runs no update
        /// check, and it works on a temp copy of the file.
        /// </summary>
        public void Open5tzFile(string _filepath)
        {
            string zipFilePath = _filepath;

            // The copy gets its own GUID-based name with the .5tz extension under the temp path.
            string zipFilePathTmp = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".5tz";

            int retryCnt = 0;

            // A failed copy is retried every 100 ms. The give-up test sees retryCnt before it is
            // incremented, so attempts go on until the 52nd fails (retryCnt 51), after about 5.1
            // seconds of sleeping. Then the failure message is shown and no WM_USER is sent.
            while (true)
            {
                bool bSuccess = false;
                try
                {
                    File.Copy(zipFilePath, zipFilePathTmp);
                    // From here on the archive is read from the copy, not from the path the caller
                    // passed.
                    zipFilePath = zipFilePathTmp;
                    bSuccess = true;
                }
                catch (Exception ex)
                {
                    bSuccess = false;
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }

                if (bSuccess)
                {
                    break;
                }
                else
                {
                    if (retryCnt > 50)
                    {
                        Log4NetUtil.LogMessageToFile(LogLevel.Error, "Open5tzFile Error : File Copy Error" + _filepath);
                        CustomMessageBox.Show("파일 열기 실패", Default.MESSAGEBOX_HEADER, true);
                        return;
                    }
                    Thread.Sleep(100);
                    retryCnt++;
                }
            }

            try
            {
                string filePathUnzip = li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                string filePathUnzipArticle = filePathUnzip + Path.DirectorySeparatorChar + "ScrapArticle";
                if (Directory.Exists(filePathUnzip))
                {
                    Directory.Delete(filePathUnzip, true);
                }

                Directory.CreateDirectory(filePathUnzip);
                using (ZipFile zipFile = ZipFile.Read(zipFilePath))
                {
                    foreach (ZipEntry zipEntry in zipFile)
                    {
                        if (!IsZipEntryInsideFolder(filePathUnzip, zipEntry.FileName))
                            continue;
                        zipEntry.ExtractWithPassword(filePathUnzip, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                    }
                }
                // A missing ScrapData.5mf ends the open with a message but, unlike the catch
                // below, sends no WM_USER.
                string filePath = filePathUnzip + Path.DirectorySeparatorChar + "ScrapData.5mf";

                if (!File.Exists(filePath))
                {
                    CustomMessageBox.Show("파일 열기 실패", Default.MESSAGEBOX_HEADER, true);
                    return;
                }

                // Same no-overwrite copy of article files as in the dialog path.
                if (Directory.Exists(filePathUnzipArticle))
                {
                    string[] fileNameList = Directory.GetFiles(filePathUnzipArticle);

                    foreach (string file in fileNameList)
                    {
                        string filename = Path.GetFileName(file);
                        string newFilePath = li.strScrapArticlePath + Path.DirectorySeparatorChar + filename;
                        if (!File.Exists(newFilePath))
                        {
                            System.IO.File.Copy(file, newFilePath, false);
                        }
                    }
                }

                // Called without the fifth argument that the dialog path passes as bLoadMemo.
                XmlOpenTo5mf(filePath, false, false, false);
                Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                if (ex != null)
                {
                    // The log records the message, the HResult as eight hex digits and the path
                    // the caller passed, not the temp copy.
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, "Open5tzFile Error : " + ex.Message + " (Error Code : 0x" + ex.HResult.ToString("X8") + ")");
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - 5tzFilePath : " + _filepath);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - HelpLink : " + ex.HelpLink);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - Source : " + ex.Source);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - StackTrace  : " + ex.StackTrace);
                    Log4NetUtil.LogMessageToFile(LogLevel.Error, " - TargetSite  : " + ex.TargetSite?.ToString());
                }
                // WM_USER is sent on this failure path as well, before the message box.
                Util.SendMessage(send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                CustomMessageBox.Show("열기 실패\r\n" + ex.Message, Default.MESSAGEBOX_HEADER, true);
            }
        }
    }
}
