/*
 * Runs the main window's save, print, viewer upload, premium download and shared-work actions for
 * the scrap editor. Saving checks that articles exist and offers to drop empty pages. It then
 * shows a custom save dialog whose format list grows with the Office programs registered on the
 * machine, and the chosen filter index routes the job to a PowerPoint or Word export helper or to
 * FileSaveWindow. PreviewPrintPage and CreatePrintDocumentAndPrintExecute fill shared page-count
 * fields for document_PrintPage, and the BeginPrint/EndPrint handlers snapshot and restore those
 * fields around a print run. Premium download either unpacks a password zip into a GUID temp
 * folder and loads its ScrapData.5mf, or opens an a.3mf file while a progress thread runs.
 * Convert3mf launches an external converter and polls for its output file.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Ionic.Zip;
using System.IO.Packaging;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.Diagnostics.Eventing.Reader;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Drawing.Printing;
using System.Windows.Forms;
using InkCanvas = System.Windows.Controls.InkCanvas;
using Path = System.IO.Path;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;
using TelriTix.WpfCustomFileDialog;
using DevExpress.XtraRichEdit;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

namespace TelriTix
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Save button handler. It does nothing when neither the placed-article collection nor the
        /// scrapped-article collection has entries. It offers to remove empty pages only when there
        /// is more than one page, so a single empty page is never offered for removal. It then logs
        /// the action and calls SaveScrapPageToFile, which repeats the empty check itself.
        /// </summary>
        private void ScrapEditSaveScrapButton_Click(object sender, RoutedEventArgs e)
        {
            if( this.scrapData.colOnScrapPageArticle.Count == 0 && this.scrapData.colScrapArticle.Count == 0 )
            {
                return;
            }
            bool emptyPageExists = false;
            // The loop keeps scanning after the first empty page is found; it only records whether
            // any page is empty.
            foreach(ScrapPage page in this.scrapData.colScrapPage)
            {
                if(page.colScrapArticle.Count == 0)
                {
                    emptyPageExists = true;
                }
            }
            if(emptyPageExists && this.scrapData.colScrapPage.Count > 1)
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("기사가 없는 빈 페이지가 있습니다. 삭제 후 저장 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    // Empty pages are collected into a separate list and removed in one call
                    // afterwards, so colScrapPage is not changed while it is being enumerated.
                    List<ScrapPage> _removePages = new List<ScrapPage>();
                    foreach (ScrapPage page in this.scrapData.colScrapPage)
                    {
                        if (page.colScrapArticle.Count == 0)
                        {
                            _removePages.Add(page);
                        }
                    }
                    // If the user answers No, the empty pages stay and saving continues anyway.
                    ScrapPageUtil.RemoveScrapPages(_removePages);
                }
            }
            Log4NetUtil.ActionLogWriteToFile("E-001-B-0002");

            this.SaveScrapPageToFile();
        }

        /// <summary>
        /// Asks for a file name and format, then exports. The dialog's FilterIndex picks the route:
        /// PowerPoint, ODT and Word go to PPTExportUtil or WordExportUtil, and every other index
        /// goes to FileSaveWindow.SaveFile, whose result and strOutput text drive the completion or
        /// failure message. A cancelled dialog returns without side effects beyond the INI write.
        /// </summary>
        private void SaveScrapPageToFile()
        {
            // The page count is captured here because it is written to the SaveOption INI before
            // the dialog opens.
            int pagecount = this.scrapData.colScrapPage.Count;
            int nOnScrapPageArticleCount = this.scrapData.colOnScrapPageArticle.Count;
            int nScrapArticleCount = this.scrapData.colScrapArticle.Count;
            if (nOnScrapPageArticleCount == 0 && nScrapArticleCount == 0)
            {
                return;
            }
            // A non-empty check result ends the save unless the user answers No. An empty result,
            // or a No, lets the save continue.
            if (this.setting.EnablePaperArticleUpdateCheck == true)
            {
                string _checkResult = this.scrapData.CheckPaperArticleUpdated(1);
                if (_checkResult != "" && MessageBoxResult.No != CustomMessageBox.Show(_checkResult, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning))
                {
                    return;
                }
            }

            // Starts in the last folder used for saving, and falls back to the Desktop when no
            // folder is stored or the stored folder no longer exists.
            string _dirPath = Properties.Settings.Default.LastFileSavePath;
            if (_dirPath == "")
            {
                _dirPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            else
            {
                if (Directory.Exists(_dirPath) == false)
                {
                    _dirPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
            }
            // Writes the current user ID and page count to the SaveOption INI before the save
            // dialog is shown.
            INI getoptions = new INI("SaveOption");
            getoptions.SetString("Option", "ID", this.ui.strID);
            getoptions.SetInteger("Option", "PageCount", pagecount);

            /* SaveFileDialog -> WpfCustomFileDialog 클래스사용으로 변경            */
            WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ScrapSaveOptionControl> saveFileDialog = new WpfCustomFileDialog.SaveFileDialog<WpfCustomFileDialog.ScrapSaveOptionControl>();
            saveFileDialog.ValidateNames = true;
            //ppt 파일로 저장 기능
            int nPPTIdx = 0;
            int nWordIdx = 0;
            int nODTIdx = 0;
            bool bPossiblePPT = false;
            bool bPossibleWord = false;
            // Base list, in order: 1 = .5mz, 2 = PDF, 3 = PNG, 4 = JPEG, 5 = HWP.
            saveFileDialog.Filter = "ScrapMater Save File (.5mz)|*.5mz|PDF File (.pdf)|*.pdf|PNG Image (.png)|*.png|JPEG Image (.jpg)|*.jpg|한글 HWP File (.hwp)|*.hwp";
            // Type.GetTypeFromProgID returns null when the ProgID is not registered. So these
            // flags reflect whether the program is installed, not whether it is running.
            if (Type.GetTypeFromProgID("PowerPoint.Application") != null)
            {
                bPossiblePPT = true;
            }
            if (Type.GetTypeFromProgID("Word.Application") != null)
            {
                bPossibleWord = true;
            }
            if (bPossiblePPT || bPossibleWord)
            {
                // Both programs are found. PowerPoint, Word and ODT take positions 6, 7 and 8. ODT
                // is listed only when Word exists, because ODT export also goes through
                // WordExportUtil.
                if (bPossibleWord && bPossiblePPT != false)
                {
                    nPPTIdx = 6;
                    nWordIdx = 7;
                    nODTIdx = 8;
                    saveFileDialog.Filter = "ScrapMater Save File (.5mz)|*.5mz|PDF File (.pdf)|*.pdf|PNG Image (.png)|*.png|JPEG Image (.jpg)|*.jpg|한글 HWP File (.hwp)|*.hwp|PowerPoint 프레젠테이션 (.pptx)|*.pptx|Word 문서 (.docx)|*.docx|ODT 텍스트 문서 (.odt)|*.odt";
                }
                else if (bPossibleWord && !bPossiblePPT)
                {
                    // Word only. Word and ODT move up to positions 6 and 7, and nPPTIdx stays 0.
                    nWordIdx = 6;
                    nODTIdx = 7;
                    saveFileDialog.Filter = "ScrapMater Save File (.5mz)|*.5mz|PDF File (.pdf)|*.pdf|PNG Image (.png)|*.png|JPEG Image (.jpg)|*.jpg|한글 HWP File (.hwp)|*.hwp|Word 문서 (.docx)|*.docx|ODT 텍스트 문서 (.odt)|*.odt";
                }
                else if (!bPossibleWord && bPossiblePPT)
                {
                    // PowerPoint only. PowerPoint takes position 6 and no Word or ODT entry is
                    // added.
                    nPPTIdx = 6;
                    saveFileDialog.Filter = "ScrapMater Save File (.5mz)|*.5mz|PDF File (.pdf)|*.pdf|PNG Image (.png)|*.png|JPEG Image (.jpg)|*.jpg|한글 HWP File (.hwp)|*.hwp|PowerPoint 프레젠테이션 (.pptx)|*.pptx";
                }
            }
            saveFileDialog.Title = "다른 이름으로 파일 저장";
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.DefaultExt = ".5mz";
            saveFileDialog.FileDlgStartLocation = AddonWindowLocation.Bottom;
            saveFileDialog.FileDlgDefaultViewMode = WpfCustomFileDialog.NativeMethods.FolderViewMode.Tiles;
            saveFileDialog.FileDlgOkCaption = "저장";
            saveFileDialog.InitialDirectory = _dirPath;
            // The suggested file name is today's date, for example a file name in the yyyy-MM-dd
            // pattern with the .5mz default extension.
            saveFileDialog.FileName = DateTime.Today.ToString("yyyy-MM-dd");
            saveFileDialog.FixedSize = false;
            // ShowDialog returns a nullable bool. Only true continues; false or null reaches the
            // final else and returns.
            bool? bSaveFileResult = saveFileDialog.ShowDialog(this);

            // These three locals keep their initial "" and 0 values and are passed unchanged to
            // the PowerPoint export. The local nCoverPageCountToPrint hides the field of the same
            // name that the print methods set.
            string strOutputFolderPath = "";

            int nPageToPrint = 0;
            int nCoverPageCountToPrint = 0;

            if (bSaveFileResult == true)
            {
                // Forces a garbage collection and waits for finalizers under a wait cursor before
                // saving. Any exception only resets the cursor and is traced.
                try
                {
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    Mouse.OverrideCursor = null;
                }
                catch (Exception ex)
                {
                    Mouse.OverrideCursor = null;
                    Trace.WriteLine(ex.Message);
                }
                int nFilterIndex = saveFileDialog.FilterIndex;
                string strFileName = saveFileDialog.FileName;
                _dirPath = Path.GetDirectoryName(strFileName);
                // Persists the chosen folder so the next save dialog opens there.
                Properties.Settings.Default.LastFileSavePath = _dirPath;
                Properties.Settings.Default.Save();
                // Reads the per-user OpenFile option, which only matters for HWP saves (index 5).
                INI useroptions = new INI("Setting", this.ui.strID);
                bool bOpenFile = useroptions.GetBoolean("SaveOption", "OpenFile");
                FileSaveWindow fileSaveWindow = new FileSaveWindow(this, this.scrapData);
                fileSaveWindow.Owner = this;

                // Takes the text after the last backslash. For "D:\work\scrap.pdf" this gives
                // "scrap.pdf"; with no backslash, LastIndexOf returns -1 and the whole string is
                // kept.
                string nameOnly = strFileName.Substring(strFileName.LastIndexOf('\\') + 1);

                // This wait cursor stays on while the route is chosen, and each early return below
                // clears it.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                bool bSeokganArticleExist = false;  //석간신문 기사 포함 여부 체크
                bool bKagpanArticleExist = false;   // 가판 기사 여부 체크
                // Scans only the articles placed on pages, and only those in PaperArticle mode.
                // The two flags are passed to every export route.
                foreach (var article in this.scrapData.colOnScrapPageArticle)
                {
                    if (article.ParentArticle.nArticleMode == ArticleMode.PaperArticle)
                    {
                        // Serial characters 10 to 11 equal to "01" mark an early-edition article. The
                        // serial must be at least 12 characters long or Substring throws, and
                        // nothing here catches that.
                        if (bKagpanArticleExist == false && article.ParentArticle.strSerial.Substring(10, 2) == "01")
                        {
                            bKagpanArticleExist = true;
                        }
                        else if (bSeokganArticleExist == false)
                        {
                            // Characters 8 to 11 of the serial are the media code. The two
                            // dictionary lookups throw KeyNotFoundException when the code or name
                            // is missing, and no handler here catches it.
                            string strMediaCode = article.ParentArticle.strSerial.Substring(8, 4);
                            string strMediaName = MediaData.dicCodeMediaName[strMediaCode];
                            string strMediaKind = MediaData.dicMediaNameKind[strMediaName];
                            // The article counts as an evening-edition article when the media kind
                            // contains the evening-paper word. Because of the else-if, the article
                            // that first sets the early-edition flag is not checked for this.
                            if (strMediaKind.IndexOf("석간") != -1)
                            {
                                bSeokganArticleExist = true;
                            }
                        }
                    }
                }
                // PowerPoint route. nPPTIdx holds 0 when PowerPoint was not added to the filter
                // list.
                if (nFilterIndex == nPPTIdx)
                {
                    // This export needs articles placed on pages; the earlier check also accepted
                    // scrapped articles that were not placed yet.
                    if (scrapData.colOnScrapPageArticle.Count == 0)
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("스크랩된 기사를 용지에 작업을 진행후 저장을 해주시기 바랍니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // When a "powerpnt" process exists, Yes kills the first one found and the
                    // export goes ahead even if the kill throws; No clears the cursor and ends the
                    // save.
                    System.Diagnostics.Process[] powerPointProcesses = System.Diagnostics.Process.GetProcessesByName("powerpnt");
                    if (powerPointProcesses.Length > 0)
                    {
                        if (CustomMessageBox.Show("PowerPoint 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 PowerPoint 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            try
                            {
                                powerPointProcesses[0].Kill();
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        else
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }
                    // Hands the whole export to PPTExportUtil, passing the filter index, file name
                    // and edition flags.
                    PPTExportUtil pptExport = new PPTExportUtil(this, scrapData);
                    pptExport.PPTFileOnBackground(nFilterIndex, strFileName, true, nPageToPrint, nCoverPageCountToPrint, strOutputFolderPath, bSeokganArticleExist, bKagpanArticleExist);
                }
                else if (nFilterIndex == nODTIdx)
                {
                    // ODT route. It uses the same article and running-Word checks as the Word
                    // route, and differs only in the "odt" format argument passed to
                    // WordFileOnBackground.
                    if (scrapData.colOnScrapPageArticle.Count == 0)
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("스크랩된 기사를 용지에 작업을 진행후 저장을 해주시기 바랍니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // Word is detected by its process name "WINWORD"; the kill and cancel handling
                    // matches the PowerPoint route.
                    System.Diagnostics.Process[] wordProcesses = System.Diagnostics.Process.GetProcessesByName("WINWORD");
                    if (wordProcesses.Length > 0)
                    {
                        if (CustomMessageBox.Show("Word 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 Word 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            try
                            {
                                wordProcesses[0].Kill();
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        else
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }
                    WordExportUtil wordExport = new WordExportUtil(this, scrapData);
                    // The literal 0, 0 and "odt" fill the page, cover and format arguments for ODT
                    // output.
                    wordExport.WordFileOnBackground(nFilterIndex, strFileName, true, 0, 0, "odt", bSeokganArticleExist, bKagpanArticleExist);
                }
                else if (nFilterIndex == nWordIdx && bPossibleWord != false)
                {
                    // Word (.docx) route. The extra bPossibleWord test keeps it from matching when
                    // nWordIdx was left at 0.
                    if (scrapData.colOnScrapPageArticle.Count == 0)
                    {
                        Mouse.OverrideCursor = null;
                        CustomMessageBox.Show("스크랩된 기사를 용지에 작업을 진행후 저장을 해주시기 바랍니다.", "스크랩마스터 5", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    System.Diagnostics.Process[] wordProcesses = System.Diagnostics.Process.GetProcessesByName("WINWORD");
                    if (wordProcesses.Length > 0)
                    {
                        if (CustomMessageBox.Show("Word 프로그램이 실행되어 있는 경우 저장할 수 없습니다.\n현재 실행된 Word 프로그램을 강제로 종료하고 저장을 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            try
                            {
                                wordProcesses[0].Kill();
                            }
                            catch (System.Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                            }
                        }
                        else
                        {
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }
                    WordExportUtil wordExport = new WordExportUtil(this, scrapData);
                    // The empty format string here, versus "odt" in the ODT route, is the only
                    // difference between the two Word calls.
                    wordExport.WordFileOnBackground(nFilterIndex, strFileName, true, 0, 0, "", bSeokganArticleExist, bKagpanArticleExist);
                }
                else
                {
                    // Indices 1 to 5, and any index not matched above, go through
                    // FileSaveWindow.SaveFile. Its bool result and strOutput text decide which
                    // message is shown.
                    try
                    {
                        // The window is closed and the main window reactivated before any message
                        // box, so the messages appear over the main window.
                        bool result = fileSaveWindow.SaveFile(nFilterIndex, strFileName, true, bSeokganArticleExist, bKagpanArticleExist);
                        string strMsgText = fileSaveWindow.strOutput;
                        fileSaveWindow.Close();
                        Mouse.OverrideCursor = null;
                        this.Activate();
                        if (result == true)
                        {
                            // Index 1 is the .5mz save file.
                            if (nFilterIndex == 1)
                            {
                                CustomMessageBox.Show(strMsgText + " 파일 저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER);
                            }
                            else if (nFilterIndex == 2 || nFilterIndex == 3 || nFilterIndex == 4)
                            {
                                // Indices 2 to 4 (PDF, PNG, JPEG) are reported as saved into a
                                // newly created folder named after the chosen file name.
                                CustomMessageBox.Show(strMsgText + "\"" + nameOnly + "\" 폴더 생성하여 저장 완료되었습니다.", Default.MESSAGEBOX_HEADER);
                                // Explorer is opened only when SaveFile left a non-empty
                                // OutFolderPath.
                                if (fileSaveWindow.OutFolderPath != "")
                                {
                                    // Open containing folder
                                    Process.Start("explorer.exe", "explorer.exe /open,\"" + fileSaveWindow.OutFolderPath + "\"");
                                }
                            }
                            else if (nFilterIndex == 5)
                            {
                                // HWP: without the OpenFile option only a completion message is
                                // shown.
                                if (bOpenFile == false)
                                {
                                    CustomMessageBox.Show(strMsgText + " 파일 저장이 완료되었습니다.", Default.MESSAGEBOX_HEADER);
                                }
                                else
                                {
                                    // For HWP, strOutput is the saved file's name (with "_new" when
                                    // the old file was in use); in the chosen folder it is handed to
                                    // the shell, so the registered HWP viewer opens it.
                                    Process.Start(Path.Combine(_dirPath, strMsgText));
                                }
                            }
                        }
                        else
                        {
                            // On failure, the save thread's close message is sent to the
                            // send_param handle first. An empty strOutput gives the plain failure
                            // text; otherwise strOutput is shown above it.
                            Util.SendMessage(fileSaveWindow.send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            if (fileSaveWindow.strOutput == "")
                            {
                                CustomMessageBox.Show("저장 실패", Default.MESSAGEBOX_HEADER);
                            }
                            else
                            {
                                CustomMessageBox.Show(fileSaveWindow.strOutput + "\r\n\r\n저장 실패", Default.MESSAGEBOX_HEADER);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // An exception from SaveFile or the message steps takes the same path as a
                        // false result: close message, window close, trace, then the failure text.
                        Util.SendMessage(fileSaveWindow.send_param, (uint)UserWindowsMessages.MSG_FILE_SAVE_THREAD_CLOSE, IntPtr.Zero, IntPtr.Zero);

                        if (fileSaveWindow != null) { fileSaveWindow.Close(); }
                        Trace.WriteLine(ex.Message);
                        Mouse.OverrideCursor = null;
                        if (fileSaveWindow.strOutput == "")
                        {
                            CustomMessageBox.Show("저장 실패", Default.MESSAGEBOX_HEADER);
                        }
                        else
                        {
                            CustomMessageBox.Show(fileSaveWindow.strOutput + "\r\n\r\n저장 실패", Default.MESSAGEBOX_HEADER);
                        }
                    }
                }
                // Reached by every route that did not return early, so the action log entry is
                // written after PowerPoint and Word exports too.
                fileSaveWindow = null;
                Log4NetUtil.ActionLogWriteToFile("E-003-B-0039");
            }
            else
            {
                // Cancelled dialog: nothing is saved and no log entry is written.
                return;
            }
        }
        //////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////////

        private void ScrapEditPrintScrapButton_Click(object sender, RoutedEventArgs e)
        {
            // Print button handler. It logs the action, works out the starting page, runs the
            // paper article update check, and opens CustomizePrintDialog.
            Log4NetUtil.ActionLogWriteToFile("E-001-B-0003");
            int nPrintFrom = -1;
            // nPrintFrom is -1 unless the single-page editor is visible; then it is the current
            // edit page's index string parsed as an int, and int.Parse throws if that string is
            // not numeric.
            if (this.FennevelSingleEditor.IsVisible)
            {
                nPrintFrom = int.Parse(ScrapPageUtil.CurrentEditPage.index);
            }
            if (this.setting.EnablePaperArticleUpdateCheck == true)
            {
                // Same update check as saving, with argument 2. A non-empty result ends printing
                // unless the user answers No.
                string _checkResult = this.scrapData.CheckPaperArticleUpdated(2);
                if (_checkResult != "" && MessageBoxResult.No != CustomMessageBox.Show(_checkResult, Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Warning))
                {
                    return;
                }
            }

            CustomizePrintDialog customizePrintDialog = new CustomizePrintDialog(this, nPrintFrom);
            customizePrintDialog.Owner = this;
            customizePrintDialog.ShowDialog();
        }

        // 이 메소드는 PreviewPrint 메서드에서 전달된 pntDlg파라메터와
        // 함께 모든 프린팅을 작업을 처리한다. 한페이지씩 출력할 때 
        // PrintPreviewDialog에 의해 동작한다.
        public void PreviewPrintPage(System.Windows.Forms.PrintDialog pntDlg, int nMode = 0, int nFrom = 0, int nTo = 0, int nCoverPageCount = 0, int tablefrom = 0, int tableto = 0, short copies = 1, bool bNoPage = false, bool bRotate = false)
        {
            // Stores the print options in fields that document_PrintPage reads while pages are
            // rendered.
            bPrintRotate = bRotate;
            nCoverPageCountToPrint = nCoverPageCount;
            // A -1 at either table bound means no table pages. Otherwise the range is inclusive:
            // tablefrom 2 and tableto 4 give 3 table pages.
            if (tableto == -1 || tablefrom == -1)
            {
                nTablePageCountToPrint = 0;
            }
            else
            {
                nTablePageCountToPrint = tableto - tablefrom + 1;
            }
            nTablePagePrintFrom = tablefrom;
            nTablePagePrintTo = tableto;

            nPageIndexToPrint = 0;
            // Default total: every scrap page plus cover and table pages. With 10 scrap pages, 1
            // cover page and 2 table pages this is 13.
            nPreviewPageCnt = this.scrapData.colScrapPage.Count + nCoverPageCountToPrint + nTablePageCountToPrint; // 미리보기 수정

            if (nMode == 1)
            {
                // Range mode starts at nFrom and counts nFrom..nTo inclusive. nFrom 3 and nTo 5
                // with 1 cover and 2 table pages gives 3 + 1 + 2 = 6.
                nPageIndexToPrint = nFrom;
                nPreviewPageCnt = nTo - nFrom + 1 + nCoverPageCountToPrint + nTablePageCountToPrint;
            }
            if (bNoPage)
            {
                // bNoPage overrides both counts above, so only cover and table pages remain (3 in
                // the example).
                nPreviewPageCnt = nCoverPageCountToPrint + nTablePageCountToPrint;
            }
            // Extends the printer's last page by the cover and table pages, so the page range
            // covers them. A ToPage of 5 with 1 cover and 2 table pages becomes 8.
            int nToPageTemp = pntDlg.PrinterSettings.ToPage + nCoverPageCountToPrint + nTablePageCountToPrint;
            pntDlg.PrinterSettings.ToPage = nToPageTemp;
            // 프린트 다큐먼트를 생성한다
            System.Drawing.Printing.PrintDocument printDocument1 = new System.Drawing.Printing.PrintDocument();

            // 팡리터 세팅해주기
            printDocument1.PrinterSettings = pntDlg.PrinterSettings;
            // 공백을 0으로 바꿔주기 (윈도우에서 기본으로 출력 용지에 최소한의 여백을 빼둠)
            printDocument1.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
            // The copy count from the caller replaces whatever the printer settings held.
            printDocument1.PrinterSettings.Copies = copies;

            // 프린트 가능한 용지크기 + 여백 사이즈 가지고 옴
            szPntbleArea = new System.Windows.Size(printDocument1.DefaultPageSettings.PrintableArea.Width, printDocument1.DefaultPageSettings.PrintableArea.Height);
            szPntbleAreaMargin = new System.Windows.Size(printDocument1.DefaultPageSettings.PrintableArea.X, printDocument1.DefaultPageSettings.PrintableArea.Y);

            // The preview uses its own Begin/End handlers. The End handler restores the counts
            // that the Begin handler saved, so the dialog can render the same document again from
            // the same starting values.
            printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.document_BeginPreviewPrint);
            printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.document_PrintPage);
            printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.document_EndPreviewPrint);


            // 프린트 프리뷰 다이얼로그 설정.
            System.Windows.Forms.PrintPreviewDialog printPreviewDlg = new System.Windows.Forms.PrintPreviewDialog();
            // The minimum size equals the initial client size, so the preview window cannot be
            // shrunk below it.
            printPreviewDlg.ClientSize = new System.Drawing.Size(560, 793);
            printPreviewDlg.Location = new System.Drawing.Point(100, 100);
            printPreviewDlg.MinimumSize = new System.Drawing.Size(560, 793);
            printPreviewDlg.UseAntiAlias = true;
            printPreviewDlg.Document = printDocument1;
            // The dialog is also kept in the printPreviewDialog field.
            this.printPreviewDialog = printPreviewDlg;
            // Exceptions from the preview dialog are only traced; the method still resets
            // IsBackPage afterwards.
            try
            {
                printPreviewDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

            this.IsBackPage = false;
        }
        ////////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////////

        private void ScrapEditUploadWindowOpen_Click(object sender, RoutedEventArgs e)
        {
            // Viewer upload handler. Only placed articles count here, so scrapped but unplaced
            // articles are not enough to open the window.
            if (this.scrapData.colOnScrapPageArticle.Count == 0)
            {
                return;
            }

            if (this.setting.EnablePaperArticleUpdateCheck == true)
            {
                // Unlike saving and printing, any non-empty update-check result stops the upload,
                // with only an OK warning and no choice.
                string _checkResult = this.scrapData.CheckPaperArticleUpdated(0);
                if (_checkResult != "")
                {
                    CustomMessageBox.Show(_checkResult, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            bool emptyPageExists = false;
            foreach (ScrapPage page in this.scrapData.colScrapPage)
            {
                if (page.colScrapArticle.Count == 0)
                {
                    emptyPageExists = true;
                }
            }
            // Here an empty page is offered for removal even when it is the only page, unlike the
            // save handler. Answering No still opens the upload window.
            if (emptyPageExists)
            {
                if (MessageBoxResult.Yes == CustomMessageBox.Show("기사가 없는 빈 페이지가 있습니다. 삭제 후 뷰어등록 하시겠습니까?", Default.MESSAGEBOX_HEADER, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    List<ScrapPage> _removePages = new List<ScrapPage>();
                    foreach (ScrapPage page in this.scrapData.colScrapPage)
                    {
                        if (page.colScrapArticle.Count == 0)
                        {
                            _removePages.Add(page);
                        }
                    }
                    ScrapPageUtil.RemoveScrapPages(_removePages);
                }
            }
            Log4NetUtil.ActionLogWriteToFile("E-001-B-0007");
            // The window receives the current premium date and scrapbook, and both are read back
            // after it closes whatever the dialog result, so the next upload or download starts
            // from them.
            PremiumUploadWindow window = new PremiumUploadWindow(this, this.scrapData, dtCurPremiumDate, strCurPremiumScrapBook);
            window.Owner = this;
            window.ShowDialog();
            dtCurPremiumDate = window.CurPremiumDate;
            strCurPremiumScrapBook = window.CurPremiumScrapBook;
        }
        ////////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////////

        private void PremiumDownloadWindowOpen_Click(object sender, RoutedEventArgs e)
        {
            Log4NetUtil.ActionLogWriteToFile("E-001-B-0008");
            // Premium download handler. The date and scrapbook chosen in the window are kept for
            // the next open. Open3mfMode decides between unpacking the downloaded file and opening
            // a.3mf from OutputFolder.
            PremiumDownloadWindow window = new PremiumDownloadWindow(this, dtCurPremiumDate, strCurPremiumScrapBook);
            window.Owner = this;
            var result = window.ShowDialog();
            dtCurPremiumDate = window.CurPremiumDate;
            strCurPremiumScrapBook = window.CurPremiumScrapBook;
            bool bOpen3mf = window.Open3mfMode;
            string strOutputFolder = window.OutputFolder;
            // Only a true dialog result does anything; the 3mf flag picks the branch.
            if (result == true && bOpen3mf == false)
            {
                string targetPath = window.strDownloadFilePath;
                // Nothing happens when the download path is empty or the file is missing.
                if (targetPath != "" && File.Exists(targetPath) == true)
                {
                    // Premium data and download date are copied from the window before extraction,
                    // so they are set even if unpacking then fails.
                    this.dicPremiumData = window.dicPremiumData;
                    this.strPremiumDownloadDate = window.strDownDate;

                    string sourcePath = targetPath;
                    Path.GetFileName(sourcePath);
                    // A fresh GUID folder under the temp path keeps each download's files apart.
                    string strTempPath = this.li.strTempPath + Path.DirectorySeparatorChar + new Util().MakeGUID();
                    string strSrapArticleTempPath = strTempPath + Path.DirectorySeparatorChar + "ScrapArticle";
                    try
                    {
                        if (Directory.Exists(strTempPath))
                        {
                            Directory.Delete(strTempPath, true);
                        }
                        Directory.CreateDirectory(strTempPath);
                        using (ZipFile zip = Ionic.Zip.ZipFile.Read(sourcePath))
                        {
                            // Builds the temp folder's full path with exactly one trailing
                            // separator, for use as a prefix. For a temp folder "D:\t\ab" the
                            // prefix is "D:\t\ab\", so a sibling folder "D:\t\abc" does not match
                            // it.
                            string strTempFullPath = Path.GetFullPath(strTempPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                            foreach (ZipEntry e1 in zip)
                            {
                                string strEntryFullPath = Path.GetFullPath(Path.Combine(strTempPath, e1.FileName));
                                // An entry whose combined full path falls outside the temp folder,
                                // such as one named "..\x", is skipped and not extracted.
                                if (!strEntryFullPath.StartsWith(strTempFullPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }
                                // Existing files are overwritten silently and every entry is
                                // extracted with the same password.
                                e1.ExtractWithPassword(strTempPath, ExtractExistingFileAction.OverwriteSilently, "ZIP_PASSWORD_PLACEHOLDER");
                            }
                        }
                        // The package is loaded only when it contains ScrapData.5mf. Otherwise
                        // nothing is loaded and the temp folder stays as extracted.
                        string strRestoredXmlFile = strTempPath + Path.DirectorySeparatorChar + "ScrapData.5mf";
                        if (File.Exists(strRestoredXmlFile))
                        {
                            // ScrapArticle 폴더 확인
                            if (Directory.Exists(strSrapArticleTempPath))
                            {
                                // Article files are copied into the scrap article folder only when
                                // no file of that name exists there, so files already present are
                                // kept.
                                string[] files = Directory.GetFiles(strSrapArticleTempPath);
                                foreach (string file in files)
                                {
                                    string name = Path.GetFileName(file);
                                    string dest = li.strScrapArticlePath + Path.DirectorySeparatorChar + name;
                                    if (File.Exists(dest) == false)
                                    {
                                        File.Copy(file, dest, false);
                                    }
                                }
                            }
                            XmlOpenTo5mf(strRestoredXmlFile, false, true, false, false);
                            // WM_USER is sent to the send_param handle after loading, and also
                            // from the catch below, so the receiver gets it whether or not loading
                            // succeeds.
                            Util.SendMessage(this.send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                            if (this.setting.EnablePaperArticleUpdateCheck == true)
                            {
                                // A non-empty update-check result after loading only shows a
                                // warning; the loaded data stays.
                                string _checkResult = this.scrapData.CheckPaperArticleUpdated(0);
                                if (_checkResult != "")
                                {
                                    CustomMessageBox.Show(_checkResult, Default.MESSAGEBOX_HEADER, MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in extraction, copying or loading is traced after the same
                        // WM_USER message; no message box is shown.
                        Util.SendMessage(this.send_param, Constants.WM_USER, IntPtr.Zero, IntPtr.Zero);
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            else if (result == true)
            {
                if (bOpen3mf == true)
                {
                    this.IsLoading3mf = true;
                    // The 3mf file is always read as a.3mf inside the folder the download window
                    // reported.
                    string open3mfPath = strOutputFolder + Path.DirectorySeparatorChar + "a.3mf";
                    // The progress bar runs on its own thread because Open3mf blocks the UI thread
                    // until loading is done; IsLoading3mf is cleared even if Open3mf throws.
                    Thread t = new Thread(ProgressBarShow);
                    t.Start();

                    try
                    {
                        // Open3mf runs here on the calling thread.
                        ConverFor3mf c3 = new ConverFor3mf(this);
                        c3.Open3mf(open3mfPath, true);
                    }
                    finally
                    {
                        this.IsLoading3mf = false;
                    }
                }
            }
        }
        ////////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////////

        private void ShareWorkFileWindowOpen_Click(object sender, RoutedEventArgs e)
        {
            // Opens the shared work file window as an owned modal dialog. Exceptions from
            // ShowDialog are only traced.
            ShareWorkFileWindow window = new ShareWorkFileWindow(this);
            window.Owner = this;

            Log4NetUtil.ActionLogWriteToFile("E-001-B-0006");
            try
            {
                window.ShowDialog();
            }
            catch (Exception ex)
            {

                Trace.WriteLine(ex.Message);
            }
        }
        ////////////////////////////////////////////////////////////////////////////

        private string Convert3mf(string folder)
        {
            // Input is a.3mf in the given folder. Output is a new GUID-named .5tz file in the same
            // folder, so a file found there later can only come from this run.
            string strOpenFilePath = folder + Path.DirectorySeparatorChar + "a.3mf";
            string strOutputFilePath = folder + Path.DirectorySeparatorChar + new Util().MakeGUID() + ".5tz";
            try
            {
                // Kills any leftover smConvert processes first, because the polling below watches
                // for the process by name; a kill failure is only traced.
                foreach (Process process in System.Diagnostics.Process.GetProcessesByName("smConvert"))
                {
                    process.Kill();
                }
            }
            catch (System.Exception ex1)
            {
                Trace.WriteLine(ex1.Message);
            }
            string strRunningFilePath = li.strAppPath + Path.DirectorySeparatorChar + "Converter" + Path.DirectorySeparatorChar + "smConvert.exe";
            // Waits 500 ms after the kills before launching the converter.
            Thread.Sleep(500);
            // Passes the quoted input and output paths and the fixed third argument to the
            // converter.
            Process.Start(strRunningFilePath, "\"" + strOpenFilePath + "\" \"" + strOutputFilePath + "\" " + "aef");
            int j = 0;
            bool bSuccessC = false;
            try
            {
                // Each pass sleeps 100 ms while an smConvert process exists. j goes from 0 to
                // 1000, so the converter gets about 1001 passes, roughly 100 seconds, before the
                // loop gives up with bSuccessC still false.
                while (true)
                {
                    if (j > 1000)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(100);
                        // The check is by process name, so any running smConvert process keeps the
                        // loop waiting.
                        if (System.Diagnostics.Process.GetProcessesByName("smConvert").Length == 0)
                        {
                            // Once no converter is running, the file is checked after 200 ms, then
                            // after another 500 ms, then once more after a further 500 ms. The
                            // loop always ends within about 1.2 s of the process disappearing.
                            Thread.Sleep(200);
                            if (File.Exists(strOutputFilePath))
                            {
                                bSuccessC = true;
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                                if (File.Exists(strOutputFilePath))
                                {
                                    bSuccessC = true;
                                    break;
                                }
                                else
                                {
                                    // After a final 500 ms wait the conversion is counted as
                                    // successful only when the output file exists.
                                    Thread.Sleep(500);
                                    bSuccessC = File.Exists(strOutputFilePath);
                                    break;
                                }
                            }
                        }
                        // j only advances while a converter process is still running.
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during polling counts as a failed conversion.
                Trace.WriteLine(ex.Message);
                bSuccessC = false;
            }

            try
            {
                // If the time limit ended the loop, the converter is still running and is killed
                // here.
                foreach (Process process in System.Diagnostics.Process.GetProcessesByName("smConvert"))
                {
                    process.Kill();
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // A failed kill returns an empty string even when the output file was written.
                return "";
            }

            // Returns an empty string on failure, otherwise the full path of the new .5tz file.
            if (bSuccessC == false)
            {
                return "";
            }
            return strOutputFilePath;
        }
        //////////////////////////////////////////////////////////////////////////

        //------------------------------------------------------------------
        public void CreatePrintDocumentAndPrintExecute(System.Windows.Forms.PrintDialog pntDlg, int nMode = 0, int nFrom = 0, int nTo = 0, int nCoverPageCount = 0, int tablefrom = 0, int tableto = 0, short copies = 1, bool bNoPage = false, bool bRotate = false)
        {
            // Sets the same fields and page counts as PreviewPrintPage (see the worked numbers
            // there), then prints directly. The differences are the handlers, the document name
            // and the Print call.
            bPrintRotate = bRotate;
            nCoverPageCountToPrint = nCoverPageCount;
            if (tableto == -1 || tablefrom == -1)
            {
                nTablePageCountToPrint = 0;
            }
            else
            {
                nTablePageCountToPrint = tableto - tablefrom + 1;
            }
            nTablePagePrintFrom = tablefrom;
            nTablePagePrintTo = tableto;

            nPageIndexToPrint = 0;
            nPreviewPageCnt = this.scrapData.colScrapPage.Count + nCoverPageCountToPrint + nTablePageCountToPrint; // 미리보기 수정

            if (nMode == 1)
            {
                nPageIndexToPrint = nFrom;
                nPreviewPageCnt = nTo - nFrom + 1 + nCoverPageCountToPrint + nTablePageCountToPrint;
            }
            if (bNoPage)
            {
                nPreviewPageCnt = nCoverPageCountToPrint + nTablePageCountToPrint;
            }
            int nToPageTemp = pntDlg.PrinterSettings.ToPage + nCoverPageCountToPrint + nTablePageCountToPrint;
            pntDlg.PrinterSettings.ToPage = nToPageTemp;
            // 프린트 다큐먼트를 생성한다
            System.Drawing.Printing.PrintDocument printDocument1 = new System.Drawing.Printing.PrintDocument();

            // 팡리터 세팅해주기
            printDocument1.PrinterSettings = pntDlg.PrinterSettings;

            // 공백을 0으로 바꿔주기 (윈도우에서 기본으로 출력 용지에 최소한의 여백을 빼둠)
            printDocument1.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
            printDocument1.PrinterSettings.Copies = copies;

            // 프린트 가능한 용지크기 + 여백 사이즈 가지고 옴
            szPntbleArea = new System.Windows.Size(printDocument1.DefaultPageSettings.PrintableArea.Width, printDocument1.DefaultPageSettings.PrintableArea.Height);
            szPntbleAreaMargin = new System.Windows.Size(printDocument1.DefaultPageSettings.PrintableArea.X, printDocument1.DefaultPageSettings.PrintableArea.Y);

            // The plain EndPrint handler only reactivates the window; unlike the preview, it does
            // not restore the saved counts.
            printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.document_BeginPrint);
            printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.document_PrintPage);
            printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.document_EndPrint);

            // 인쇄 로그 다큐먼트 이름 기입
            printDocument1.DocumentName = DateTime.Today.ToString("yyyy년 MM월 dd일") + " 스크랩";

            // The document prints straight to the printer chosen in pntDlg; no preview is shown.
            printDocument1.Print();

            this.IsBackPage = false;
        }
        //----------------------------------------------------

        //-----------------------------------------------------
        //테이블지면테이블페이지 출력관련
        private void document_BeginPrint(object sender, PrintEventArgs e)
        {
            // Saves the page-count fields at the start of a run, so document_EndPreviewPrint can
            // put them back. Both Begin handlers save the same five values.
            nCoverPageCountToPrint_temp = nCoverPageCountToPrint;
            nTablePageCountToPrint_temp = nTablePageCountToPrint;
            nTablePagePrintFrom_temp = nTablePagePrintFrom;
            nTablePagePrintTo_temp = nTablePagePrintTo;
            nPreviewPageCnt_temp = nPreviewPageCnt;
        }

        private void document_BeginPreviewPrint(object sender, PrintEventArgs e)
        {
            nCoverPageCountToPrint_temp = nCoverPageCountToPrint;
            nTablePageCountToPrint_temp = nTablePageCountToPrint;
            nTablePagePrintFrom_temp = nTablePagePrintFrom;
            nTablePagePrintTo_temp = nTablePagePrintTo;
            nPreviewPageCnt_temp = nPreviewPageCnt;
        }

        /// <summary>
        /// After a direct print the main window is brought back to the foreground.
        /// </summary>
        private void document_EndPrint(object sender, PrintEventArgs e)
        {
            this.Activate();
        }
        private void document_EndPreviewPrint(object sender, PrintEventArgs e)
        {
            // Resets the page index to 0 and restores the counts saved at BeginPrint. Any changes
            // made to these fields while pages were rendered are undone, so a later render of the
            // preview starts from the same state.
            nPageIndexToPrint = 0;
            nCoverPageCountToPrint = nCoverPageCountToPrint_temp;
            nTablePageCountToPrint = nTablePageCountToPrint_temp;
            nTablePagePrintFrom = nTablePagePrintFrom_temp;
            nTablePagePrintTo = nTablePagePrintTo_temp;
            nPreviewPageCnt = nPreviewPageCnt_temp;

        }
        //------------------------------------------------------------------
    }

}
